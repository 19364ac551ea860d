/*
 * Configures one Revit pick to accept either sprinklers or duct terminals, chosen by the flag
 * given to the constructor, and only family instances in that category; references are refused.
 */
using System;
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 过滤喷淋或风口
    public class SprinklerOrAirTerminalFilter : ISelectionFilter
    {
        /// <summary>
        /// The only constructor sets this field, so the default true is always replaced before
        /// AllowElement reads it.
        /// </summary>
        private Boolean bIsSprinkler = true;//是否为喷淋

        #region 土方法
        /// <summary>
        /// 构造函数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SprinklerOrAirTerminalFilter(Boolean isSprinkler)
        {
            bIsSprinkler = isSprinkler;
        }
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            if (elem is FamilyInstance)
            {
                // Exactly one of these two tests can succeed for a given flag: true admits only
                // sprinklers and false admits only duct terminals, so an air terminal is rejected
                // by a filter in sprinkler mode.
                if (true == bIsSprinkler && (int)BuiltInCategory.OST_Sprinklers == (int)((FamilyInstance)elem).Category.Id.IntegerValue)
                {
                    return true;
                }

                if (false == bIsSprinkler && (int)BuiltInCategory.OST_DuctTerminal == (int)((FamilyInstance)elem).Category.Id.IntegerValue)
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
