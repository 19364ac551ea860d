using Autodesk.Revit.DB;

namespace WelviVio.Revit.MEP.Opening
{
    /// <summary>
    /// 开洞件类型
    /// </summary>
    public enum CutType
    {
        /// <summary>
        /// 风管开洞件
        /// </summary>
        eDuct = 0,
        /// <summary>
        /// 水管开洞件
        /// </summary>
        ePipe = 1,
        /// <summary>
        /// 桥架
        /// </summary>
        eBridge = 2,
        /// <summary>
        /// 预留的，可以加填充墙，栏杆，幕墙什么的，暂时合并到风管
        /// </summary>
        eOther = 3,
    }
}
