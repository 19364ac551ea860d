/*
 * Wraps one picked point as a single-entry input packet: it checks the parameter dictionary, then
 * fills each inherited list (family index, point, converted parameters) with exactly one entry and
 * sets the corner kind, replacing whatever those lists held.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace ValteNia
{
    /// <summary>
    /// 生成一个构建头的数据包
    /// </summary>
   public class OneInputDataPacker:InputDataPackerBase
    {
        /// <summary>
        /// 生成一个构建头的数据包
        /// </summary>
        /// <param name="inputPoint">构建点</param>
        /// <param name="cornerKindIndex">构建类型 <see cref="CornerKindEnum"/></param>
        /// <param name="inputParameter">构建参数 <see cref="UseParameterEnum"/></param>
        /// <param name="familyFileIndex">构建族index</param>
        public OneInputDataPacker(XYZ inputPoint, int cornerKindIndex, Dictionary<int, double> inputParameter,int familyFileIndex=-1)
        {
            // Every parameter except OffsetValue must be positive, e.g. a Thickness of 0 throws;
            // the check runs before any list is changed, so a rejected packet stores nothing.
            foreach (var item in inputParameter)
            {
                if (item.Key!=(int)UseParameterEnum.OffsetValue)
                {
                    if (item.Value <=0)
                    {
                        throw new CornerMakerException(StaticRescource.StrError_WrongParameter);
                    }
                }
            }  
            useFamilyFileIndexs.Clear();
            useFamilyFileIndexs.Add(familyFileIndex);
            lstPoints.Clear();
            lstPoints.Add(inputPoint);
            cornerKind = (CornerKindEnum)cornerKindIndex;
            lstInputParameter.Clear();
            lstInputParameter.Add(TransDicParam(inputParameter));
        }
    }
   
}
