using System;
using System.IO;
using Autodesk.Revit.DB;
using TalreTor;
using Xunit;

namespace WelviVio.Tests
{
    /// <summary>001_TalreTor: the jig test command, and the edges its dragged block is drawn from.</summary>
    public class TalreTorTests
    {
        private static readonly string Model = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(StartTests.BinDir)), "tests", "models", "talretor-CmdTestJig.xml");

        private static string Run(string picks = null) => StartTests.RunThroughHost("CmdTestJig", Model, picks);

        [Fact]
        public void CmdTestJigTakesTheBlockAndBasePointThenStopsWithoutAFamilyTemplate()
        {
            // The family template's path is made of hidden strings (answered with their keys), so no
            // template is found, no block is dragged and no cross is drawn; the command still succeeds.
            string output = Run();
            Assert.Contains("[Pick] 请选择插入点", output);
            Assert.Contains("TalreTor.CmdTestJig: Succeeded", output);
            Assert.Contains("5 elements", output);
            Assert.DoesNotContain("ModelLine", output);
        }

        [Fact]
        public void CmdTestJigEndsAtTheFirstCancelledPick()
        {
            string output = Run("<picks/>");
            Assert.Contains("TalreTor.CmdTestJig: Succeeded", output);
            Assert.DoesNotContain("[Pick] 请选择插入点", output);
        }

        [Fact]
        public void AnArcEdgeKeepsItsBulgeAndIsDrawnBackThroughItsMiddle()
        {
            Arc arc = Arc.Create(new XYZ(1, 0, 0), new XYZ(-1, 0, 0), new XYZ(0, 1, 0));
            var edge = new JigEdgeInfo(arc);
            Assert.True(edge.IsArc);
            edge.TransformSelf(Transform.CreateTranslation(new XYZ(10, 5, 3)));
            Curve curve = edge.ConvertTo(new Autodesk.Revit.UI.UIApplication(new Document()).Application);
            Assert.IsType<Arc>(curve);
            // Drawn flat on Z = 0, through the top of the half circle moved by (10, 5).
            Assert.True(curve.Evaluate(0.5, true).IsAlmostEqualTo(new XYZ(10, 6, 0)));
        }

        [Fact]
        public void AStraightEdgeIsDrawnFlatAndAVerticalOneNotAtAll()
        {
            Curve line = new JigEdgeInfo(Line.CreateBound(new XYZ(0, 0, 2), new XYZ(3, 0, 5))).ConvertTo(null);
            Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(3, 0, 0)));
            Assert.Null(new JigEdgeInfo(Line.CreateBound(new XYZ(1, 1, 0), new XYZ(1, 1, 4))).ConvertTo(null));
        }
    }
}
