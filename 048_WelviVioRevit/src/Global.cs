/*
 * Declares enums for search methods, system filters, major system categories and element shapes.
 */
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.Revit
{
    /// <summary>
    /// 构件搜索方式
    /// </summary>
    public enum SearchMethod
    {
        ByPosition = 0,
        ByConnect = 1,
    }

    /// <summary>
    /// 搜索系统过滤
    /// </summary>
    public enum SearchSystemFilter
    {
        None = 0,
        ByName = 1,
        ByType
    }
    
    public enum MajorSystemType
    {
        PlumbingSystem = 1,
        DuctOfHVACSystem,
        PipeOfHVACSystem,
        /// <summary>
        /// Zero despite being listed last, so a default-initialized value reads as UndefinedSystem.
        /// </summary>
        UndefinedSystem = 0,
    }

    public enum HYUpdateElementShape
    {
        Invalid = -1,
        /// <summary>
        /// Follows Invalid at -1, so Round is 0 and a default value reads as Round.
        /// </summary>
        Round,
        Rectangular,
        Oval,
    }
}
