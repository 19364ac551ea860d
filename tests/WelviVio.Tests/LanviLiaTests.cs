/*
 * Drives the area-selection code through small plan models written to temporary XML files. Detail
 * lines in a plan are gathered into closed areas, and bulged edges become arcs. Offset edges stay
 * joined, the search box's top comes from the next level up by elevation, and boundary lines drawn
 * below zero keep their level's height. Open and Line build the model text, and private members
 * are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using LanviLia;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>019_LanviLia: the area selection's operations on detail curves, and its edges with bulges.</summary>
    public class LanviLiaTests
    {
        private static UIApplication Open(string elements, int elevation = 0)
        {
            // A fresh file name for each call keeps tests that run in parallel from sharing or
            // overwriting one model.
            string path = Path.Combine(Path.GetTempPath(), "lanvilia-" + Guid.NewGuid().ToString("N") + ".xml");
            // The model is in millimetres; elevation sets its one level, and floor plan 301 on
            // that level is the active view, so detail lines passed in elements land in that plan.
            File.WriteAllText(path, "<model title='Area' units='mm'><element id='11' class='Level' name='Level 1' elevation='" + elevation + "'/>"
                + "<element id='301' class='ViewPlan' viewType='FloorPlan' level='11' scale='100' name='Level 1'/>" + elements + "<activeView id='301'/></model>");
            return RevitHost.CommandDataFactory.Create(path).Application;
        }

        /// <summary>
        /// Builds a detail line in plan 301 from (x1,y1) to (x2,y2) in millimetres, with both ends
        /// at z 0.
        /// </summary>
        private static string Line(int id, int x1, int y1, int x2, int y2)
        {
            return "<element id='" + id + "' class='DetailLine' view='301'><curve x1='" + x1 + "' y1='" + y1 + "' z1='0' x2='" + x2 + "' y2='" + y2 + "' z2='0'/></element>";
        }

        [Fact]
        public void DetailCurvesClosingAnAreaGiveItsCornerPoints()
        {
            UIApplication app = Open(Line(401, 0, 0, 3000, 0) + Line(402, 3000, 0, 3000, 2000) + Line(403, 3000, 2000, 0, 2000) + Line(404, 0, 2000, 0, 0));
            var areas = new CollectSelAreaElement(app).GetAreaPointArr(new List<ElementId> { new ElementId(401), new ElementId(402), new ElementId(403), new ElementId(404) });
            List<XYZ> area = Assert.Single(areas);
            // Four closing curves give eight points, two for each curve.
            Assert.Equal(8, area.Count);
            // Coordinates come back in feet: 3000 mm / 304.8 is about 9.843.
            Assert.Equal(3000 / 304.8, area.Max(p => p.X), 6);
            Assert.Equal(2000 / 304.8, area.Max(p => p.Y), 6);
        }

        [Fact]
        public void DetailCurvesLeftOpenGiveNoArea()
        {
            UIApplication app = Open(Line(401, 0, 0, 3000, 0) + Line(402, 3000, 0, 3000, 2000) + Line(403, 3000, 2000, 0, 2000));
            // The loop lacks its fourth side, from (0,2000) back to (0,0), so no area closes and
            // none is returned.
            Assert.Empty(new CollectSelAreaElement(app).GetAreaPointArr(new List<ElementId> { new ElementId(401), new ElementId(402), new ElementId(403) }));
        }

        [Fact]
        public void AnEdgeWithABulgeIsAnArcAboutTheCentreItsBulgeGives()
        {
            // A bulge of 1 is a half circle: the centre is the middle of the chord.
            var half = new SelAreaEdgeInfo(XYZ.Zero, new XYZ(2, 0, 0), 1.0);
            Assert.True(half.IsArc);
            Assert.True(half.Center.IsAlmostEqualTo(new XYZ(1, 0, 0)));
            // With radius 1 and half a turn, the arc is pi long, while the straight edge below
            // measures just its chord, 2.
            Assert.Equal(Math.PI, half.Length(), 6);
            var straight = new SelAreaEdgeInfo(XYZ.Zero, new XYZ(2, 0, 0), 0.0);
            Assert.False(straight.IsArc);
            Assert.Null(straight.Center);
            Assert.Equal(2.0, straight.Length(), 9);
        }

        [Fact]
        public void OffsettingALoopOfLinesAndAnArcKeepsItsEdgesJoined()
        {
            // Counter-clockwise: a bottom side, a half circle round (2,1) and the top side. Offset by 0.5 to the left
            // (inward), the arc's ends must stay on the sides' ends.
            var bottom = SelAreaEdgeInfo.Offset(new SelAreaEdgeInfo(XYZ.Zero, new XYZ(2, 0, 0), 0.0), 0.5);
            var arc = SelAreaEdgeInfo.Offset(new SelAreaEdgeInfo(new XYZ(2, 0, 0), new XYZ(2, 2, 0), 1.0), 0.5);
            var top = SelAreaEdgeInfo.Offset(new SelAreaEdgeInfo(new XYZ(2, 2, 0), new XYZ(0, 2, 0), 0.0), 0.5);
            // Traced: the bottom moves up to (0,0.5)-(2,0.5) and the top moves down to
            // (2,1.5)-(0,1.5). The arc bulges right round (2,1) and shrinks to radius 0.5, so its
            // ends are (2,0.5) and (2,1.5), which meet them.
            Assert.True(arc.StartPoint.IsAlmostEqualTo(bottom.EndPoint));
            Assert.True(arc.EndPoint.IsAlmostEqualTo(top.StartPoint));
        }

        /// <summary>Levels made out of elevation order (0, 6000, then 3000): the search box of the plan at 0 reaches the
        /// level next above it, 3000 (it took 6000, the next one made).</summary>
        [Fact]
        public void TheSearchBoxReachesTheNextLevelAboveByElevation()
        {
            UIApplication app = Open("<element id='12' class='Level' name='Level 3' elevation='6000'/><element id='13' class='Level' name='Level 2' elevation='3000'/>");
            // GetHeight is non-public, so it is called by reflection with the plan's elevation, 0.
            double top = (double)typeof(CollectSelAreaElement).GetMethod("GetHeight", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(new CollectSelAreaElement(app), new object[] { 0.0 });
            Assert.Equal(3000 / 304.8, top, 6);
        }

        [Fact]
        public void BoundaryLinesDrawnInAPlanBelowZeroStayOnItsLevel()
        {
            // The only level, and so the active plan, sits at -3000 mm.
            UIApplication app = Open("", -3000);
            var manager = new SelectAreaManager(app);
            // The edge's ends are placed at the level's height in feet.
            double z = -3000 / 304.8;
            typeof(SelectAreaManager).GetMethod("DrawSelAreaBoundaries", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(manager, new object[] { new List<SelAreaEdgeInfo> { new SelAreaEdgeInfo(new XYZ(0, 0, z), new XYZ(10, 0, z), 0.0) } });
            // m_lstDetailCurveId collects the ids of the curves the manager drew; one edge gives
            // exactly one.
            var line = (DetailCurve)app.ActiveUIDocument.Document.GetElement(Assert.Single(manager.m_lstDetailCurveId));
            // Both ends keep the level's negative height.
            Assert.Equal(z, line.GeometryCurve.GetEndPoint(0).Z, 9);
            Assert.Equal(z, line.GeometryCurve.GetEndPoint(1).Z, 9);
        }
    }
}
