/*
 * Collects the model curves in the active document and passes their geometry to
 * ColinearGroupManager, which returns the curves as groups. It then redraws each grouped curve as
 * a new model curve inside one transaction, after deleting the model curves it collected. Every
 * curve's sketch plane is read before that transaction, because the elements no longer exist once
 * it has deleted them. A new curve is placed on the first original plane that holds both of its
 * endpoints, and one SketchPlane is created for each such plane and reused.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using VelbeNex.CurveUtility.ColinearCurveGroup;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.SampleAndTest
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdColinearGroup : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            List<Element> lstElem = fec
                .OfClass(typeof(CurveElement))
                .ToElements()
                .ToList();

            List<Curve> curves = new List<Curve>();
            List<Plane> planes = new List<Plane>();

            foreach (Element elem in lstElem)
            {
                // Only ModelCurve instances are used; any other CurveElement found by the
                // collector is neither grouped nor deleted.
                if (elem is ModelCurve)
                {
                    curves.Add((elem as ModelCurve).GeometryCurve);
                    // The planes list is searched as a whole by FindPlane, so its order does not
                    // need to match the curves list.
                    planes.Add((elem as ModelCurve).SketchPlane.GetPlane());

                }
            }
            ColinearGroupManager groupManager = new ColinearGroupManager(curves);

            List<List<Curve>> allGroup=groupManager.GetColinearGroup();


            using (Transaction t=new Transaction(doc, "Test"))
            {
                t.Start();
                // The collected model curves are deleted before the grouped curves are redrawn.
                foreach (Element elem in lstElem)
                {
                    if (elem is ModelCurve)
                        doc.Delete(elem.Id);
                }
                // This cache is keyed by the Plane objects in the planes list. FindPlane returns
                // the same instance for every curve that lies on it, so those curves share one
                // created SketchPlane.
                Dictionary<Plane, SketchPlane> sketchPlanes = new Dictionary<Plane, SketchPlane>();
                foreach (List<Curve> lst in allGroup)
                {
                    foreach (Curve curve in lst)
                    {

                        // Curves are redrawn on a plane of the original curves that contains them,
                        // falling back to the active view's sketch plane.
                        Plane pl = FindPlane(planes, curve, doc.Application.VertexTolerance);
                        SketchPlane sp = doc.ActiveView.SketchPlane;
                        if (pl != null)
                        {
                            // On a cache miss a SketchPlane is created from the plane and stored,
                            // so later curves on that plane skip the creation.
                            if (!sketchPlanes.TryGetValue(pl, out sp))
                            {
                                sp = SketchPlane.Create(doc, pl);
                                sketchPlanes[pl] = sp;
                            }
                        }
                        doc.Create.NewModelCurve(curve, sp);

                    }
                }
                t.Commit();
            }
           

            TaskDialog.Show("Test", "Done");
            return Result.Succeeded;
        }

        /// <summary>
        /// Checks each plane in list order and returns the first one whose distance to both curve
        /// endpoints, measured along its normal, is within tol. Example: for a plane with origin
        /// (0,0,0) and normal (0,0,1), endpoints at z = 0 match, while an endpoint at z = 1 does
        /// not. Only the endpoints are tested, and null is returned when no plane fits.
        /// </summary>
        private static Plane FindPlane(List<Plane> planes, Curve curve, double tol)
        {
            foreach (Plane p in planes)
            {
                if (Math.Abs(p.Normal.DotProduct(curve.GetEndPoint(0) - p.Origin)) <= tol
                    && Math.Abs(p.Normal.DotProduct(curve.GetEndPoint(1) - p.Origin)) <= tol)
                    return p;
            }
            return null;
        }
    }
}
