/*
 * Declares the state a tab dialog shares: the Revit UI application, the current subject, category
 * and object, a category tree view and a family list view.
 */
using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace LevelDatabase
{
    /// <summary>
    /// 选项卡接口
    /// </summary>
    public interface IDlgBase
    {
        /// <summary>
        /// 相关属性
        /// </summary>
        UIApplication UiApp { get; set; }
        DbSubject CurrentSubject { get; set; }
        DbCategory CurrentCategory { get; set; }
        TreeView TrCategory { get; }
        ListView LvFamily { get; }
        DbObject CurrentObject { get; set; }
        void ShowType();
    }
}
