/*
 * Wraps a late-bound COM workbook object. It reads the workbook's path and full name, hands out
 * its worksheet collection, saves, closes, and adds a clustered column chart. Method calls go
 * through ComInvoker's retrying invoke, while property reads use InvokeMember directly. Path and
 * FullName return an empty string whenever the COM call yields something other than a string.
 */
using ComInterop;
using Microsoft.Office.Interop.Excel;

namespace ZalreNor.ExcelUtility.ModelLayer
{
    /// <summary>
    /// 包含 Worksheet对象的集合
    /// </summary>
    public class Workbook
    {
        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        internal Workbook(object thisObject)
        {
            _objectRef = thisObject;
        }
        #endregion

        #region 基础属性
        /// <summary>
        /// 工作簿文档全路径
        /// </summary>
        public string Path
        {
            get { var dr = _objectRef.GetType().InvokeMember("Path", System.Reflection.BindingFlags.GetProperty, null, _objectRef, null);
                    // Any non-string result, such as null, falls through to the empty string.
                    if(dr is string)
                    {
                        return (string)dr;
                    }
                    return string.Empty;
                }
        }
        #endregion

        #region API
        #region 子页面
        /// <summary>
        /// 子页面
        /// </summary>
        public Worksheets Worksheets
        {
            // A new Worksheets wrapper is created on every read.
            get { return new Worksheets(this._objectRef.GetType().InvokeMember("Worksheets", System.Reflection.BindingFlags.GetProperty, null, this._objectRef, null)); }
        }
        #endregion

        #region 保存
        /// <summary>
        /// 保存
        /// </summary>
        public void Save()
        {
            ComInvoker.InvokeMethodWithRetry(this._objectRef, "Save", null);
        }
        /// <summary>
        /// 另存为
        /// </summary>
        /// <param name="strpath">全路径</param>
        public void SaveAs(string strpath)
        {
            // Only the target path is passed, so every other SaveAs option takes the application's
            // default.
            ComInvoker.InvokeMethodWithRetry(this._objectRef, "SaveAs", new object[] { strpath });
        }
        #endregion

        #region 添加图表
        /// <summary>
        /// 添加图表
        /// </summary>
        /// <returns>图表</returns>
        public Chart AddChart()
        {
            XlChartType myChartType = XlChartType.xlColumnClustered;
            XlChartLocation chartlocation = XlChartLocation.xlLocationAutomatic;

            // Charts.Add takes Before, After and Count. Both positions are left as Missing, and a
            // count of 1 adds one chart.
            object myChart = ComInvoker.InvokeMethodWithRetry(this._objectRef.GetType().InvokeMember("Charts", System.Reflection.BindingFlags.GetProperty, null, this._objectRef, null), "Add", new object[] { System.Type.Missing, System.Type.Missing, 1 });
            // The chart type is set right after creation, before the chart is placed.
            myChart.GetType().InvokeMember("ChartType", System.Reflection.BindingFlags.SetProperty, null, myChart, new object[] { myChartType });
            // The chart is then placed with the automatic location value before the wrapper is
            // returned.
            ComInvoker.InvokeMethodWithRetry(myChart, "Location", new object[] { chartlocation });
            return new Chart(myChart);
        }

        #endregion

        #region 其它信息
        /// <summary>
        /// 工作簿名称
        /// 
        /// </summary>
        public string FullName()
        {
            // FullName is invoked as a method through the retrying invoke and then filtered to a
            // string, the same way as Path.
            var dr = ComInvoker.InvokeMethodWithRetry(this._objectRef, "FullName", null);
            if(dr is string)
            {
                return (string)dr;
            }
            return string.Empty;
        }


        #endregion

        #region 关闭
        /// <summary>
        /// 关闭对象
        /// </summary>
        public void Close()
        {
            // Close receives three positional arguments, each left null.
            var paraBuf = new object[3];

            ComInvoker.InvokeMethodWithRetry(this._objectRef, "Close", paraBuf);
        }
        #endregion
        #endregion

        #region 取得隐藏对象
        /// <summary>
        /// （内部类）未处理类型 UnderlyingObjectRef
        /// </summary>
        private object _objectRef;
        #endregion
    }
}
