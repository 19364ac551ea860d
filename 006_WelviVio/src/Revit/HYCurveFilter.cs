/*
 * Holds four Revit selection filters for line-like elements, each deciding through AllowElement
 * alone and refusing every reference. They differ in breadth: one takes model lines, one takes any
 * model curve, one takes model curves that are not group members, and one takes anything in the
 * Lines category without a type check.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 模型线过滤器
    public class VelnoZaLineFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // ModelLine is one subtype of ModelCurve, so this accepts straight model lines only.
            // VelnoZaCurveFilter also accepts arcs and other model curves.
            if (elem is ModelLine)
            {
                return true;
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
    };

    // 模型曲线过滤器
    public class VelnoZaCurveFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // The test is by type only, with no category or group check, so curves inside groups
            // can also be picked here.
            if (elem is ModelCurve)
            {
                return true;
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
    };

    // 模型曲线过滤器（不含构件组中构件）
    public class HYDefineModelCurveFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // isSelect starts false, so every non-curve element and every grouped curve reaches
            // the single return with false.
            bool isSelect = false;
            if (elem is ModelCurve)
            {
                ModelCurve mc = elem as ModelCurve;
                // Revit reports an invalid id (-1) as the GroupId of an element outside any group,
                // so the negative test keeps ungrouped curves, and a curve in a group carries the
                // group's id and is rejected. Example: GroupId -1 sets isSelect to true, while
                // GroupId 123456 leaves it false.
                if (mc.GroupId == null || mc.GroupId.IntegerValue < 0)
                {
                    isSelect = true;
                }
            }
            return isSelect;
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
    };

    // 详图线过滤器
    public class HYCurveLineFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
			// The category is read without a type test, so any element in the Lines category
			// passes.
			if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Lines)
            {
                return true;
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
    };
}
