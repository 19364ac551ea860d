using System.Runtime;
using Autodesk.Revit.DB;
using WelviVio.Revit;

namespace WelviVio.MEP
{
    /// <summary>
    /// 变径管组件。
    /// </summary>
    public class HYTaper
    {
    }
}
