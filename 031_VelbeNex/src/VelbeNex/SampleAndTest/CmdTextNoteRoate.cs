/*
 * Asks the user to pick an element, casts it to TextNote, and hands it to
 * TextNoteRoateUtility.TryRoateTextNote. The call passes the angle that UnitUtility.AngleToRadian
 * returns for 135, plus two boolean arguments whose meaning lies in that utility. No transaction
 * is opened in this method.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using ZalreNor.Math;
using VelbeNex.ElementEditUtility.TextNoteEditUtility;

namespace VelbeNex.SampleAndTest
{
    /// <summary>
    /// 文字旋转组件
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class CmdTextNoteRoate : IExternalCommand
    {
        /// <summary>
        /// 命令执行主方法
        /// </summary>
        /// <param name="commandData">Revit传入的的命令数据 </param>
        /// <param name="message">输出参数</param>
        /// <param name="elements">即将进行操作的元素</param>
        /// <returns>命令运行结果</returns>
        public Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            //获取当前应用程序
            UIApplication uiApp = commandData.Application;
            //获取Application对象
            Autodesk.Revit.ApplicationServices.Application app = commandData.Application.Application;
            //获取活动文档
            UIDocument uidoc = uiApp.ActiveUIDocument;
            //获取当前文档
            Document doc = uidoc.Document;
            //选取文字注释
            Reference refer = uidoc.Selection.PickObject(ObjectType.Element, "选择一个文字注释");
            //获取文字注释
            TextNote textNote = doc.GetElement(refer.ElementId) as TextNote;

            ///旋转文字注释
            double angle = UnitUtility.AngleToRadian(135);
            //开始旋转
            TextNoteRoateUtility.TryRoateTextNote(textNote, angle, false, true);
            // Succeeded is returned whatever the Try call does, and a picked element that is not a
            // TextNote reaches the utility as null.
            return Result.Succeeded;
        }
    }
}
