/*
 * Implements a Revit command that copies selected text notes by dragging them. For each selected
 * TextNote, the center of its bounding box in the active view is recorded alongside the note. Both
 * lists go to an XTextsJig that previews them while the end point is picked. The displacement from
 * the base point to the end point then places a new note with the same text and type for each
 * original, all in one transaction, leaving the originals unchanged.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using TelviNex.Jig;
using System.Collections.Generic;
using System.Windows;
using Autodesk.Revit.Attributes;

namespace TelviNex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class JigTexts : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData,
                              ref string message, ElementSet elements)
        {
            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            ViewAssist.ViewValidating(uidoc.Document, uidoc.ActiveView);

            XYZ p0 = null;
            List<TextNote> txts = new List<TextNote>();
            List<XYZ> points = new List<XYZ>();
            // Cancelling either pick makes Revit throw, and the bare catch turns that into a quiet
            // Succeeded with nothing changed.
            try
            {
                var infos = uidoc.Selection.PickObjects(ObjectType.Element);

                foreach (var info in infos)
                {
                    TextNote textNote = uidoc.Document.GetElement(info) as TextNote;
                    if (textNote != null)
                    {
                        BoundingBoxXYZ boundingBoxXYZ = textNote.get_BoundingBox(uidoc.ActiveView);
                        // Center = Min + (Max − Min) / 2, so Min (0,0,0) and Max (4,2,0) give
                        // (2,1,0).
                        XYZ point = boundingBoxXYZ.Min + (boundingBoxXYZ.Max - boundingBoxXYZ.Min) / 2;

                        // txts and points grow together, so index i in one list matches index i in
                        // the other when both are handed to the jig.
                        txts.Add(textNote);
                        points.Add(point);
                    }
                }
                p0 = uidoc.Selection.PickPoint("选择起始点");
            }
            catch
            {
                return Result.Succeeded;
            }

            XTextsJig m_Jig = new XTextsJig(uidoc);
            //选择结束点
            XYZ p1 = m_Jig.DragTexts(txts,points,p0,  "选择结束点" );
            if (p1 == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }

            Transform transform = Transform.CreateTranslation(p1 - p0);
            Transaction trans_create = new Transaction(uidoc.Document);
            trans_create.Start("创建线");
            foreach (TextNote txt in txts)
            {
                // The copy is anchored at the note's Coord shifted by p1 - p0, not at the
                // bounding-box center collected for the preview.
                XYZ point = transform.OfPoint(txt.Coord);
                TextNote textNote = TextNote.Create(uidoc.Document, uidoc.ActiveView.Id, point, txt.Text, txt.TextNoteType.Id);

            }
            trans_create.Commit();
            m_Jig.Dispose();
            return Result.Succeeded;
        }
    }
}
