/*
 * Sets the elevation of a placed Revit instance to a given offset in metres. It tries the instance
 * elevation parameter first and the free-host offset parameter second.
 */
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WelviVio.DataModel
{
    public class SetParaForInstance
    {
        /// <summary>
        /// The offset is multiplied by 1000 and converted from millimetres, so 2.5 becomes 2500 mm
        /// before conversion. Parameter changes on doc need an open transaction.
        /// </summary>
        public static void SetOffsetForInstance(Element elem, double offset, Document doc)
        {
            Parameter OffsetParam = null;
            Parameter OffsetAtEndParam = null;
            
            double curParam = 0.0;
            /// 对系统创建的管道而言，此参数为空
            if (elem.GetParameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM) != null)
            {
                OffsetAtEndParam = elem.GetParameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM);
            }
            else
            {
                // When there is no elevation parameter, the element's level is set to the level of
                // the active view, if that view has one (a 3D view has none).
                Parameter level = elem.GetParameter(BuiltInParameter.FAMILY_LEVEL_PARAM);
                if (level != null && doc.ActiveView.GenLevel != null)
                {
                    level.Set(doc.ActiveView.GenLevel.Id);
                }
            }
            if (OffsetAtEndParam != null)
            {
                //智能创建的管道才需要设置该参数
                OffsetAtEndParam.Set(UnitConvert.CovertToAPI(offset * 1000, DisplayUnitType.DUT_MILLIMETERS));

                curParam = OffsetAtEndParam.AsDouble();
            }

            // Falls back to the free-host offset when the elevation write did not produce the
            // target value, or when no elevation parameter exists, because curParam then stays
            // 0.0. With an offset of 0 and no elevation parameter, the two values are equal and
            // the fallback is skipped.
            if (curParam != UnitConvert.CovertToAPI(offset * 1000, DisplayUnitType.DUT_MILLIMETERS))
            {
                //智能创建的管道才需要设置该参数
                if (elem.GetParameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM) != null)
                {
                    OffsetParam = elem.GetParameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM);
                }
                if (OffsetParam != null)
                {
                    OffsetParam.Set(UnitConvert.CovertToAPI(offset * 1000, DisplayUnitType.DUT_MILLIMETERS));
                }
            }
        }  

    }
}
