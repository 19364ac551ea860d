/*
 * Places the same one-line test text at three centre points along the X axis of the active view
 * through MultilineText.CreateMultilintText, all inside one transaction. The text note type is
 * chosen from the document's existing types. The height and width outputs are overwritten on each
 * call, so only the last call's values remain.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VelbeNex.ElementCreatUtility.MultilineTextCreat;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.SampleAndTest.MultilineTextTest
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdMultilintTextTest : IExternalCommand
    {
        #region Methods
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document document = commandData.Application.ActiveUIDocument.Document;
            using (Transaction transaction = new Transaction(document))
            {
                transaction.Start("创建多行文字测试");
                List<XYZ> cenList = new List<XYZ>();
                // Because i runs from 0 to 2 inclusive, the centres are at x = 0, 100 and 200
                // internal units on y = 0.
                for (int i = 0; i <= 2; i++)
                    cenList.Add(new XYZ(i * 100.0, 0.0, 0.0));
                FilteredElementCollector filteredElementCollector = new FilteredElementCollector(document);
                List<Element> textNoteTypeList = filteredElementCollector.OfClass(typeof(TextNoteType)).ToElements().ToList();
                // Takes the fourth text note type found, or the last one found if there are fewer
                // than four.
                TextNoteType textNoteType = textNoteTypeList[System.Math.Min(3, textNoteTypeList.Count - 1)] as TextNoteType;
                double textHeigth = 0.0;
                double textWidth = 0.0;
                foreach (XYZ cen in cenList)
                {
                    // TextLocation pairs each centre with AlignType.Center.
                    MultilineText.CreateMultilintText(document, document.ActiveView, new TextLocation(cen, AlignType.Center), textNoteType, 0.0, new List<string> { "这是一段测试文本" }, out textHeigth, out textWidth, false, true);
                }
                transaction.Commit();
            }
            return Result.Succeeded;
        }
        #endregion
    }
}
