using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Joins of a horizontal pipe to a riser (or of two pipes that meet): with a tee, the riser is
    /// split where the horizontal pipe's line meets it and the horizontal pipe is brought to that
    /// point; with an elbow, both pipes are cut back to where their lines meet, keeping the part
    /// on the picked side. A failure is told in message and nothing is joined.
    /// </summary>
    public static class SoldeDexorHelperRiser
    {
        /// <summary>Tee join with the tee type; style and diameter are the tee window's placement
        /// and size (the tee takes the pipes' sizes).</summary>
        public static bool TPipeConnectRPipe(this SoldeDexorHelper helper, Pipe riser, Pipe pipe, FamilySymbol tee, int style, ref string message, bool regenerate, int diameter)
        {
            return TeeJoin(riser, pipe, riser.Document, tee, ref message, regenerate);
        }

        /// <summary>Tee join with the tee type.</summary>
        public static bool TPipeConnectRPipe(this SoldeDexorHelper helper, Pipe riser, Pipe pipe, Document doc, FamilySymbol tee, bool isTee, ref string message, bool regenerate = true, int diameter = 0)
        {
            return TeeJoin(riser, pipe, doc, tee, ref message, regenerate);
        }

        /// <summary>Tee join with the tee type; style is the placement code of the caller.</summary>
        public static bool TPipeConnectRPipe(this SoldeDexorHelper helper, Pipe riser, Pipe pipe, Document doc, FamilySymbol tee, bool isTee, int style, ref string message, bool regenerate = true)
        {
            return TeeJoin(riser, pipe, doc, tee, ref message, regenerate);
        }

        /// <summary>Elbow join of two pipes, each kept on the side of its pick point.</summary>
        public static bool TPipeConnectRPipe(this SoldeDexorHelper helper, Pipe first, XYZ firstPick, Pipe second, XYZ secondPick, Document doc, ref string message, bool regenerate)
        {
            Line firstLine = (first.Location as LocationCurve).Curve as Line;
            Line secondLine = (second.Location as LocationCurve).Curve as Line;
            XYZ onFirst = BradaDor.GetDLineP(secondLine.GetEndPoint(0), secondLine.GetEndPoint(1), firstLine.GetEndPoint(0), firstLine.GetEndPoint(1));
            XYZ onSecond = BradaDor.GetDLineP(firstLine.GetEndPoint(0), firstLine.GetEndPoint(1), secondLine.GetEndPoint(0), secondLine.GetEndPoint(1));
            Connector firstEnd = CutBack(first, firstPick, onFirst);
            Connector secondEnd = CutBack(second, secondPick, onSecond);
            if (firstEnd == null || secondEnd == null)
            {
                message = "管道太短，无法连接";
                return false;
            }
            if (doc.Create.NewElbowFitting(firstEnd, secondEnd) == null)
            {
                message = "弯头连接失败";
                return false;
            }
            if (regenerate)
            {
                doc.Regenerate();
            }
            return true;
        }

        /// <summary>
        /// Sets the pipe from its end on the pick's side to the point, and answers the connector at
        /// the point (null when the pick's side is shorter than nothing).
        /// </summary>
        private static Connector CutBack(Pipe pipe, XYZ pick, XYZ point)
        {
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            XYZ start = hyPipe.StartConnector.Origin;
            XYZ end = hyPipe.EndConnector.Origin;
            XYZ onPipe = hyPipe.GetProject(pick, true);
            XYZ kept = (onPipe - point).DotProduct(start - point) > 0 ? start : end;
            if (kept.DistanceTo(point) < 0.01)
            {
                return null;
            }
            (pipe.Location as LocationCurve).Curve = Line.CreateBound(kept, point);
            pipe.Document.Regenerate();
            return new HYPiping<Pipe>(pipe).GetCloseConnector(point);
        }

        private static bool TeeJoin(Pipe riser, Pipe pipe, Document doc, FamilySymbol tee, ref string message, bool regenerate)
        {
            Line riserLine = (riser.Location as LocationCurve).Curve as Line;
            Line pipeLine = (pipe.Location as LocationCurve).Curve as Line;
            XYZ point = BradaDor.GetDLineP(pipeLine.GetEndPoint(0), pipeLine.GetEndPoint(1), riserLine.GetEndPoint(0), riserLine.GetEndPoint(1));
            HYPiping<Pipe> hyRiser = new HYPiping<Pipe>(riser);
            if (!hyRiser.IsPointOnPipingCurve(point) || point.DistanceTo(hyRiser.StartConnector.Origin) < 0.01 || point.DistanceTo(hyRiser.EndConnector.Origin) < 0.01)
            {
                message = "支管与立管的交点不在立管上";
                return false;
            }
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            XYZ far = hyPipe.GetDistanceConnector(point).Origin;
            if (far.DistanceTo(point) < 0.01)
            {
                message = "支管太短，无法连接";
                return false;
            }
            if (tee != null)
            {
                hyRiser.ChangeFirstTee(tee);
            }
            List<Pipe> parts = hyRiser.Separate(point);
            (pipe.Location as LocationCurve).Curve = Line.CreateBound(far, point);
            doc.Regenerate();
            Connector lower = new HYPiping<Pipe>(parts[0]).GetCloseConnector(point);
            Connector upper = new HYPiping<Pipe>(parts[1]).GetCloseConnector(point);
            Connector branch = new HYPiping<Pipe>(pipe).GetCloseConnector(point);
            if (doc.Create.NewTeeFitting(lower, upper, branch) == null)
            {
                message = "三通连接失败";
                return false;
            }
            if (regenerate)
            {
                doc.Regenerate();
            }
            return true;
        }
    }
}
