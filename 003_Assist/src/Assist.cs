/*
 * Makes three VelbeNex utility types available under the Assist namespace by subclassing each one
 * and adding only constructors, so all behaviour comes from the base classes.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using VelbeNex.XYZUtility;
using VelbeNex.ElementFilterUtility;

namespace Assist
{
    /// <summary>
    /// 组过滤器
    /// </summary>
    public class GroupFilter : VelbeNex.ElementFilterUtility.GroupFilter
    {
        public GroupFilter() { }
    }
    /// <summary>
    /// 曲线参数点类型
    /// </summary>
    public class CurveParamPoint : VelbeNex.XYZUtility.CurveParamPoint
    {
        /// <summary>
        /// Hands the point straight to the base constructor without storing any extra state.
        /// </summary>
        public CurveParamPoint(XYZ ptOnCurve) : base(ptOnCurve) { }
    }
    /// <summary>
    /// 曲线参数点比较器
    /// </summary>
    public class CurveParamPointComparer : VelbeNex.XYZUtility.CurveParamPointComparer
    {
        public CurveParamPointComparer() { }
    }  
}
