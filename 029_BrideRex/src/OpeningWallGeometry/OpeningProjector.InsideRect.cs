using Autodesk.Revit.DB;
using ElementModels;
using WelviVio.LIB;
using WelviVio.Revit;

namespace OpeningWallGeometry
{
    internal partial class OpeningProjector
    {
        /// <summary>
        /// Draws the opening's inner rectangle round the point in the plan view: the host's plan extent (its bounding
        /// box) plus the margin in millimetres, with both diagonals, grouped.
        /// </summary>
        private void DrawInSideRect(HostElementLink hostLink, ViewPlan view, XYZ point, double margin)
        {
            BoundingBoxXYZ box = hostLink.HostElement.get_BoundingBox(null);
            if (box == null)
            {
                return;
            }
            double halfX = (box.Max.X - box.Min.X + NumbericTools.mmToFeet(margin)) / 2.0;
            double halfY = (box.Max.Y - box.Min.Y + NumbericTools.mmToFeet(margin)) / 2.0;
            XYZ one = point + new XYZ(-halfX, -halfY, 0);
            XYZ two = point + new XYZ(halfX, -halfY, 0);
            XYZ three = point + new XYZ(halfX, halfY, 0);
            XYZ four = point + new XYZ(-halfX, halfY, 0);
            ElementSet set = new ElementSet();
            foreach (Line line in new[] { Line.CreateBound(one, two), Line.CreateBound(two, three), Line.CreateBound(three, four),
                Line.CreateBound(four, one), Line.CreateBound(one, three), Line.CreateBound(two, four) })
            {
                set.Insert(RevitDocument.Create.NewDetailCurve(view, line));
            }
            RevitDocument.CreatHYGroup(set);
        }
    }
}
