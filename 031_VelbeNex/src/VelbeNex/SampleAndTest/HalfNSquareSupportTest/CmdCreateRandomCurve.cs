/*
 * Fills the active view's sketch plane with random straight model curves for the pairwise tests to
 * work on. Execute asks LineCalculation for 1000 lines. LineCalculation draws 2000 random points
 * through PointCalculation and RandomDouble and pairs them in order. Execute then adds one model
 * curve per line inside a single transaction.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.SampleAndTest.HalfNSquareSupportTest
{
    [Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public class CmdCreateRandomCurve : IExternalCommand
    {
        #region Method
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            Document document = commandData.Application.ActiveUIDocument.Document;
            // X and y coordinates fall in the range from 200 to 800 internal units, so every line
            // lies inside that square at z = 0.
            List<Curve> lines = LineCalculation(document, 1000, 200.0, 800.0);
            using (Transaction tran = new Transaction(document, "测试"))
            {
                tran.Start();
                foreach (Curve l in lines)
                {
                    document.Create.NewModelCurve(l, document.ActiveView.SketchPlane);
                }
                tran.Commit();
            }
            return Result.Succeeded;
        }
        private static List<Curve> LineCalculation(Document document, int number, double min = -100.0, double max = 100.0)
        {
            List<XYZ> points = new List<XYZ>();
            for (int i = 0; i < number * 2; i++)
            {
                points.Add(PointCalculation(min, max));
            }
            List<Curve> lines = new List<Curve>();
            using (Transaction tran = new Transaction(document, "测试"))
            {
                tran.Start();
                // Points are taken two at a time from the front: points 0 and 1 make the first
                // line, 2 and 3 the next, so 2 × number points give at most number lines.
                while (points.Count >= 2)
                {
                    XYZ startPoint = points.First();
                    points.RemoveAt(0);
                    XYZ endPoint = points.First();
                    points.RemoveAt(0);
                    try
                    {
                        // Line.CreateBound throws when the endpoints are too close together. Such
                        // pairs are dropped, so the result can hold fewer lines than requested.
                        Curve line = Line.CreateBound(startPoint, endPoint);
                        lines.Add(line);
                    }
                    catch (Exception)
                    {
                        ;
                    }
                }
                tran.Commit();
            }
            return lines;
        }
        private static XYZ PointCalculation(double min = -100.0, double max = 100.0)
        {
            List<double> coordinate = new List<double>();
            for (int i = 0; i < 3; i++)
            {
                coordinate.Add(RandomDouble(min, max));
            }
            // Z is fixed at 0, which keeps every point in the XY plane.
            return new XYZ(coordinate.ElementAt(0), coordinate.ElementAt(1), 0);
        }
        private static double RandomDouble(double min = -100.0, double max = 100.0)
        {
            // Each call seeds from a fresh GUID hash, so Random instances created in quick
            // succession do not repeat the same sequence.
            Random rd = new Random(Guid.NewGuid().GetHashCode());
            // NextDouble returns t in [0, 1), so the result runs from max down toward min. With
            // min 200, max 800 and t 0.25: 800 + 0.25 × (−600) = 650.
            return rd.NextDouble() * (min - max) + max;
        }
        #endregion
    }
}
