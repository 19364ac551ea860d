/*
 * Same shape as IChecker, but its parameter values are keyed by PipeUseParameterEnum instead of
 * UseParameterEnum.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace ValteNia
{
    // 管廊坐标系每个场景_检查_版本类
    public interface PipeIChecker
    {
        bool PipeIfCanUse(List<XYZ> inputPoints, CornerKindEnum cornerKindEnum, Dictionary<PipeUseParameterEnum, double> inputValues);
    }
}
