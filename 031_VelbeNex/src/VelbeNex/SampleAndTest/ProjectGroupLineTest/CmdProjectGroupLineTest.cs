/*
 * Replaces a rectangle-picked set of model lines with the lines that
 * LineGroupManger.ProjectGroupLine derives from them against a boundary of walls or a room.
 * Execute first shows ProjectToWallOrRoomForm to choose between walls and a room. HaveClass stops
 * the command early when the document lacks curve elements or elements of the chosen kind. Each
 * picked line is wrapped as an ILineGeter, and GetCloseLine supplies the boundary lines. After
 * grouping, the originals are deleted and each non-null UseLine becomes a new model curve, all in
 * one transaction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using VelbeNex.CurveUtility.LineGroupSuite;
using VelbeNex.ElementFilterUtility;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.SampleAndTest.ProjectGroupLineTest
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdProjectGroupLineTest : IExternalCommand
    {
        #region Methods
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document document = commandData.Application.ActiveUIDocument.Document;
            ProjectToWallOrRoomForm projectToWallOrRoomForm = new ProjectToWallOrRoomForm();
            projectToWallOrRoomForm.ShowDialog();
            // Only a confirmed dialog continues; Confirm sets DialogResult to true.
            if (projectToWallOrRoomForm.DialogResult.Value)
            {
                bool hasData = false;
                if (projectToWallOrRoomForm.IfWall)
                {
                    hasData = CmdProjectGroupLineTest.HaveClass<Wall>(document);
                }
                else
                {
                    // The room path checks for any SpatialElement, while GetCloseLine later
                    // accepts only a Room.
                    hasData = CmdProjectGroupLineTest.HaveClass<SpatialElement>(document);
                }
                if (!hasData)
                {
                    return Result.Succeeded;
                }
                ModelLineFilter content = new ModelLineFilter();
                List<Element> modelLines = commandData.Application.ActiveUIDocument.Selection.PickElementsByRectangle(content, "拾取要聚的平行线").ToList();
                List<ILineGeter> ilineList = new List<ILineGeter>();
                foreach (Element line in modelLines)
                {
                    // A location curve that is not a Line, such as an arc, gives null here.
                    Line openline = ((line.Location as LocationCurve).Curve as Line);
                    ilineList.Add(new CmdLineGroupTest.LineGeter(openline));
                }
                List<Line> closeline = new List<Line>();
                CmdProjectGroupLineTest.GetCloseLine(commandData, out closeline, projectToWallOrRoomForm.IfWall);
                uint num = 3;
                List<Line> closedCurves = closeline;
                double testAngle = 60.0;
                double? longLimit = null;
                bool? bCloseTest = null;
                // ilineList is passed by ref, so the loop below reads whatever list the call
                // leaves in it.
                LineGroupManger.ProjectGroupLine(ref ilineList, num, closedCurves, testAngle, longLimit, bCloseTest);
                using (Transaction transaction = new Transaction(document, "归并平行线"))
                {
                    transaction.Start();
                    // Every picked original is deleted before the results are added, so a line
                    // whose UseLine is null is removed without replacement.
                    foreach (Element deline in modelLines)
                    {
                        document.Delete(deline.Id);
                    }
                    foreach (ILineGeter iline in ilineList)
                    {
                        if (null != iline.UseLine)
                        {
                            document.Create.NewModelCurve(iline.UseLine, commandData.Application.ActiveUIDocument.ActiveView.SketchPlane);
                        }
                    }
                    transaction.Commit();
                }
            }
            return Result.Succeeded;
        }
        private static void GetCloseLine(ExternalCommandData commandData, out List<Line> closedCurves, bool ifWall)
        {
            closedCurves = new List<Line>();
            if (ifWall)
            {
                foreach (Element wall in commandData.Application.ActiveUIDocument.Selection.PickElementsByRectangle(new WallFilter(), "拾取边界墙").ToList())
                {
                    // Each picked wall contributes its location line; a curved wall adds null.
                    closedCurves.Add((wall.Location as LocationCurve).Curve as Line);
                }
            }
            else
            {
                Room room = null;
                // Picking anything other than a room prompts again until a room is picked.
                while (null == room)
                {
                    // Pressing Esc makes PickObject throw an OperationCanceledException, which
                    // leaves this loop without a room.
                    Reference reference = commandData.Application.ActiveUIDocument.Selection.PickObject(ObjectType.Element, "拾取房间,将以房间边界为参照");
                    Element element = commandData.Application.ActiveUIDocument.Document.GetElement(reference);
                    room = element as Room;
                }
                // All boundary loops are flattened into one list, and segments that are not
                // straight lines are added as null.
                IList<IList<BoundarySegment>> wallList = room.GetBoundarySegments(new SpatialElementBoundaryOptions());
                foreach (IList<BoundarySegment> seg in wallList)
                {
                    closedCurves.AddRange(from p in seg select p.GetCurve() as Line);
                }
            }
        }
        /// <summary>
        /// Returns true only when the document holds at least one CurveElement and at least one
        /// element of class T. A count of zero for either gives false.
        /// </summary>
        private static bool HaveClass<T>(Document document)
        {
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(document);
            FilteredElementCollector filteredElementCollector2 = new FilteredElementCollector(document);
            List<Element> curveElementId = filteredElementCollector.OfClass(typeof(CurveElement)).ToElements().ToList();
            List<ElementId> objList = filteredElementCollector2.OfClass(typeof(T)).ToElementIds().ToList();
            if (curveElementId.Count.Equals(0) || objList.Count.Equals(0))
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
