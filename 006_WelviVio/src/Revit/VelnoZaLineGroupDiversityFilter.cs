/*
 * Holds three Revit pick filters built from two tests: membership in the model groups category,
 * and mechanical equipment whose "YJCQ" parameter reads "MAIN_AREA". HYMlLGroupDiversityFilter
 * accepts either, VelnoZaLineGroupFilter only the first and HYDiverstyFilter only the second; all
 * three refuse references.
 */
using System.Windows.Forms;

using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    // 模型线组和支架平面车间过滤器
    public class HYMlLGroupDiversityFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            BuiltInCategory tempCategory = (BuiltInCategory)elem.Category.Id.IntegerValue;
            // Groups are matched by category, so any model group is accepted whatever its
            // contents.
            if (tempCategory == BuiltInCategory.OST_IOSModelGroups)
            {
                return true;
            }

            if (tempCategory == BuiltInCategory.OST_MechanicalEquipment)
            {
                // The parameter comes from the GetParameter helper, and a null result rejects the
                // element. The string compare is exact and case-sensitive, so "main_area" fails.
                Parameter para = elem.GetParameter("YJCQ");
                if (null != para && para.AsString() == "MAIN_AREA")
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
    };

    // 模型线组过滤器
    public class VelnoZaLineGroupFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // Only the group category test is applied, so mechanical equipment marked "MAIN_AREA"
            // is refused here.
            if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_IOSModelGroups)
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

    // 支架平面车间过滤器
    public class HYDiverstyFilter : ISelectionFilter
    {
        #region 土方法
        /// <summary>
        /// 是否允许选择构件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AllowElement(Element elem)
        {
            // This is the same test as the second branch of HYMlLGroupDiversityFilter: the element
            // must be in the mechanical equipment category and its "YJCQ" string must equal
            // "MAIN_AREA"; model groups are refused.
            if (elem.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
            {
                Parameter para = elem.GetParameter("YJCQ");
                if (null != para && para.AsString() == "MAIN_AREA")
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
    };

}
