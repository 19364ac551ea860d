/*
 * Restricts a Revit pick to three kinds of family instance: sprinklers, fire alarm devices, and
 * mechanical equipment whose family name contains one of two listed substrings. The checks run in
 * that order with early returns, so the name test only runs for mechanical equipment, and
 * references are refused.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.Plumbing;


namespace WelviVio.Revit
{
    // 过滤喷淋
    public class SprinklerFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                FamilyInstance famIns = elem as FamilyInstance;
                BuiltInCategory tempCategory = (BuiltInCategory)elem.Category.Id.IntegerValue;
                if ((int)BuiltInCategory.OST_Sprinklers == (int)tempCategory)
                {
                    return true;
                }
                if ((int)BuiltInCategory.OST_FireAlarmDevices == (int)tempCategory)
                {
                    return true;
                }                
                // Example: a mechanical equipment instance whose family name contains neither
                // listed substring skips the inner return and ends at false, as does an instance
                // of any other category.
                if ((int)BuiltInCategory.OST_MechanicalEquipment == (int)tempCategory)
                {
                    if (famIns.Symbol.Family.Name.Contains("RB05_208C_房间单溶剂集") ||
                        famIns.Symbol.Family.Name.Contains("RB05_932K_房间多溶剂集"))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// 是否允许选择构件引用
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowReference(Reference reference, XYZ position)
        {
            return false;
        }
        #endregion
    }
}
