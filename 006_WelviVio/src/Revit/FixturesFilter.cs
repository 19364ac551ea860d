/*
 * Restricts a Revit pick to two kinds of family instance: plumbing fixtures, and pipe accessories
 * whose family name contains either of two given substrings. Plumbing fixtures return early, so
 * the name test only runs for pipe accessories, and references are always refused.
 */
using System;
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 过滤选择卫生器具和水管附件
    public class FixturesFilter : ISelectionFilter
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
                if ((int)BuiltInCategory.OST_PlumbingFixtures == (int)tempCategory)
                {
                    return true;
                }

                // Example: a pipe accessory whose family name contains "洗浴设备" passes, while one
                // with neither substring falls through to false.
                if ((int)BuiltInCategory.OST_PipeAccessory == (int)tempCategory &&
                    (famIns.Symbol.Family.Name.Contains("卫生器具_卫生器具") || famIns.Symbol.Family.Name.Contains("洗浴设备")))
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
