/*
 * Filters a Revit pick to family instances of three kinds: pipe accessories of any family, and
 * mechanical equipment or plumbing fixtures whose family name contains "卫生器具_卫生器具". The category
 * is read once as an integer and tested against all three in a single condition, and references
 * are never allowed.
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
    // 过滤设备、卫生器具和水管附件
    public class EquipmentAccesoryFilter : ISelectionFilter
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
                BuiltInCategory tempCategory = (BuiltInCategory)elem.Category.Id.IntegerValue;
                // Example: a plumbing fixture whose family name lacks that text is rejected, while
                // a pipe accessory is accepted without any name check.
                if (((int)BuiltInCategory.OST_MechanicalEquipment == (int)tempCategory && (elem as FamilyInstance).Symbol.Family.Name.Contains("卫生器具_卫生器具")) ||
                    ((int)BuiltInCategory.OST_PlumbingFixtures == (int)tempCategory && (elem as FamilyInstance).Symbol.Family.Name.Contains("卫生器具_卫生器具")) ||
                    (int)BuiltInCategory.OST_PipeAccessory == (int)tempCategory)
                {
                    return true;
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
