/*
 * Contract that accepts or rejects Revit points, a corner kind and named numeric parameters.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ValteNia
{
    // 检查坐标系输入是否符合要求
    public interface IChecker
    {
        bool IfCanUse(List<XYZ> inputPoints, CornerKindEnum cornerKindEnum, Dictionary<UseParameterEnum, double> inputValues);
    }
}
