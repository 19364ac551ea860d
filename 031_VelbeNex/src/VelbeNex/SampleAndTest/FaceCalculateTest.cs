/*
 * Runs the face-calculation managers on every wall in the document and draws their results as
 * model curves. ElementFaceCalculateManager first works on the wall elements.
 * SolidFaceCalculateManager then works on each wall's top-level solids, mapped to the wall they
 * came from. Calculate must run before a manager's packer lists are read, and each stage draws its
 * output in a separate transaction through bllPlanarFacePacker.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;

using VelbeNex.FaceCalculateUtility;

namespace VelbeNex.SampleAndTest
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class FaceCalculateTest : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document doc = commandData.Application.ActiveUIDocument.Document;

            FilteredElementCollector collector = new FilteredElementCollector(doc);
            // OfClass(Wall) returns wall instances, so every wall in the document becomes input
            // for both stages.
            List<Element> lstBound = collector.OfClass(typeof(Autodesk.Revit.DB.Wall)).ToList();

            DateTime time1 = DateTime.Now;

            ElementFaceCalculateManager manager = new ElementFaceCalculateManager(lstBound, 1, 1, 1);

            DateTime time2 = DateTime.Now;

            manager.Calculate();

            using (Transaction trans = new Transaction(doc))
            {
                trans.Start("AdawdT");

                foreach (ElementPacker item in manager.LstElementPacker)
                {
                    foreach (PlanarFacePacker item2 in item.ThisLstFace)
                    {
                        bllPlanarFacePacker(doc, item2);
                    }
                }

                trans.Commit();
            }

            DateTime time3 = DateTime.Now;

            // period1 covers only the construction of the element manager; period2 covers
            // Calculate plus the first drawing transaction.
            var period1 = time2 - time1;
            var period2 = time3 - time2;

            // Only top-level Solid objects are kept; other geometry objects, such as instances or
            // curves, are skipped, and each solid maps back to its wall.
            Dictionary<Autodesk.Revit.DB.Solid, Object> dicSolidObject = new Dictionary<Solid, object>();
            foreach (Element item in lstBound)
            {
                Autodesk.Revit.DB.Options options = new Options();
                foreach (GeometryObject item2 in item.get_Geometry(options))
                {
                    if (item2 as Autodesk.Revit.DB.Solid != null)
                    {
                        dicSolidObject.Add(item2 as Autodesk.Revit.DB.Solid, item);
                    }
                }
            }

            SolidFaceCalculateManager solidCalManager = new SolidFaceCalculateManager(dicSolidObject, 1, 1, 1);

            // Calculate fills LstSolidPacker, which the transaction below reads.
            solidCalManager.Calculate();

            using (Transaction trans = new Transaction(doc))
            {
                trans.Start("AdawdT");

                foreach (SolidPacker item in solidCalManager.LstSolidPacker)
                {
                    foreach (PlanarFacePacker item2 in item.ThisLstFace)
                    {
                        bllPlanarFacePacker(doc, item2);
                    }
                }

                trans.Commit();
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Creates a sketch plane from the face's origin and X/Y vectors, then draws every shell
        /// curve and any hole curves of each polygon on it. Model curves are created here, so the
        /// caller must have a transaction open.
        /// </summary>
        private static void bllPlanarFacePacker(Document doc, PlanarFacePacker item2)
        {
            Plane plane = Plane.CreateByOriginAndBasis(item2.ThisFace.Origin, item2.ThisFace.XVector, item2.ThisFace.YVector);
            SketchPlane sketchPlane = SketchPlane.Create(doc, plane);

            foreach (var itemPolygon in item2.ThisPolygon)
            {
                foreach (var item in itemPolygon.ShellCurveLoop)
                {
                    // Each curve is moved by the inverse of the packer's transform before
                    // placement, because NewModelCurve throws for a curve that does not lie in the
                    // sketch plane.
                    var modifyCurve = item.CreateTransformed(item2.GetTransform().Inverse);
                    doc.Create.NewModelCurve(modifyCurve, sketchPlane);
                }
                // Hole curves are optional; a polygon with a null hole list draws only its shell.
                if (itemPolygon.LstlstHolesCurves != null)
                {
                    foreach (var item in itemPolygon.LstlstHolesCurves)
                    {
                        foreach (var lstitem in item)
                        {
                            var modifyCurve = lstitem.CreateTransformed(item2.GetTransform().Inverse);
                            doc.Create.NewModelCurve(modifyCurve, sketchPlane);
                        }
                    }
                }
            }
        }
    }
}
