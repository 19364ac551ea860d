/*
 * Implements a Revit command that copies selected detail curves by dragging them. The user picks
 * elements and a base point with Revit's own selection calls, then an XCurvesJig previews the
 * curves while the end point is chosen. The displacement from the base point to the end point
 * becomes a translation applied to each collected curve. The copies go into the active view in one
 * transaction and the originals stay in place.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using TelviNex.Jig;
using Autodesk.Revit.Attributes;

namespace TelviNex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class JigCurves : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData,
                              ref string message, ElementSet elements)
        {
            UIDocument uidoc = cmdData.Application.ActiveUIDocument;
            ViewAssist.ViewValidating(uidoc.Document, uidoc.ActiveView);
            XYZ p0 = null;
            List<Curve> crvs_org = new List<Curve>();
            //选择起始线
            try
            {
                // PickObjects and PickPoint throw when the user cancels, so both sit in this try,
                // and the bare catch turns any failure into a quiet Succeeded.
                var infos = uidoc.Selection.PickObjects(ObjectType.Element);

                foreach (var info in infos)
                {
                    DetailCurve wall = uidoc.Document.GetElement(info) as DetailCurve;
                    // Picks that are not DetailCurve elements are skipped, so crvs_org holds only
                    // detail-curve geometry and may be empty.
                    if (wall != null)
                    {
                        crvs_org.Add(wall.GeometryCurve);
                    }
                }
                p0 = uidoc.Selection.PickPoint("选择起始点");
            }
            catch
            {
                return Result.Succeeded;
            }

            XCurvesJig m_Jig = new XCurvesJig(uidoc,false);
            //选择结束点
            XYZ p1 = m_Jig.DragCurves(crvs_org,  p0,"选择结束点");
            if (p1 == null)
            {
                m_Jig.Dispose();
                return Result.Succeeded;
            }

            //创建线
            Transform transform = Transform.CreateTranslation(p1 - p0);
            Transaction trans_create = new Transaction(uidoc.Document);
            trans_create.Start("创建线");
            // Each curve is copied with the translation p1 - p0 applied. For example, base (0,0,0)
            // and end (10,5,0) shift every copy by (10,5,0). CreateTransformed yields a new curve,
            // so the selected elements are not moved.
            foreach (Curve crv in crvs_org)
            {
                Curve crv_org = crv.CreateTransformed(transform);
                uidoc.Document.Create.NewDetailCurve(uidoc.ActiveView, crv_org);
            }
            trans_create.Commit();
            m_Jig.Dispose();
            return Result.Succeeded;
        }
    }
}
