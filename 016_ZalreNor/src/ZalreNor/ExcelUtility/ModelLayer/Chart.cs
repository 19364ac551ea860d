/*
 * Wraps a late-bound COM chart object. It reads and writes the title settings and passes data
 * source and label commands through ComInvoker's retrying invoke. The reference is fixed at
 * construction, and every member finds its COM member by name at run time. ChartTitle works on the
 * chart's ChartTitle sub-object, so HasTitle must be true before it is used.
 */
using ComInterop;
using Microsoft.Office.Interop.Excel;

namespace ZalreNor.ExcelUtility.ModelLayer
{
    /// <summary>
    /// Chart（图表）对象表示Worksheet上图表
    /// </summary>
    public class Chart
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="thisObject">Chart（图表）对象表示Worksheet上图表</param>
        internal Chart(object thisObject)
        {
            // The reference is stored as given and is the target of every member below.
            _objectRef = thisObject;
        }

        #region API

        /// <summary>
        /// 图表是否含有标题
        /// </summary>
        public bool HasTitle
        {
            // The unboxing cast requires the COM call to return a boxed bool.
            get { return (bool)_objectRef.GetType().InvokeMember("HasTitle", System.Reflection.BindingFlags.GetProperty, null, _objectRef, null); }
            set { _objectRef.GetType().InvokeMember("HasTitle", System.Reflection.BindingFlags.SetProperty, null, _objectRef, new object[] { value }); }
        }

        /// <summary>
        /// 从给出的Range作为数据源产生图表
        /// </summary>
        /// <param name="input">产生图表的数据源</param>
        public void SetSourceData(Range input)
        {
            // xlColumns makes each column of the range its own series.
            XlRowCol byRow = XlRowCol.xlColumns;
            // The raw COM range from input.UnderlyingObjectRef is passed, not the wrapper itself.
            ComInvoker.InvokeMethodWithRetry(_objectRef, "SetSourceData", new object[] { input.UnderlyingObjectRef, byRow });
        }
        /// <summary>
        /// 对图表系列显示数据标签
        /// </summary>
        public void ApplyDataLabels()
        {
            // A null argument array calls the method with no arguments.
            ComInvoker.InvokeMethodWithRetry(_objectRef, "ApplyDataLabels", null);
        }

        /// <summary>
        /// 图表附带的标题,如果HasTitle为False，内部设置标题将引发异常
        /// </summary>
        public string ChartTitle
        {
            // Two late-bound steps: fetch the ChartTitle object, then read its Text.
            get { return (string)this._objectRef.GetType().InvokeMember("Text", System.Reflection.BindingFlags.GetProperty, null, _objectRef.GetType().InvokeMember("ChartTitle", System.Reflection.BindingFlags.GetProperty, null, _objectRef, null), new object[] { }); }
            set
            {
                // The ChartTitle sub-object is fetched again on every set and its Text is replaced
                // with value.
                this._objectRef.GetType().InvokeMember("Text", System.Reflection.BindingFlags.SetProperty, null, _objectRef.GetType().InvokeMember("ChartTitle", System.Reflection.BindingFlags.GetProperty, null, _objectRef, null), new object[] { value });
            }
        }

        #endregion

        #region 取得隐藏对象

        /// <summary>
        /// （内部类）未处理类型 UnderlyingObjectRef
        /// 封装当前对象
        /// </summary>
        private object _objectRef;
        #endregion
    }
}
