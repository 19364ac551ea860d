using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// The two forms of SoldeDexorHelper.TPipeConnectRPipe that 040 calls and 030's helper does not
    /// hold: with the tee type and the tee window's style (030's join, the style as its mode), and the
    /// elbow join of two picked pipes, both cut back to where their lines meet, each kept on its picked
    /// side. A failure is told in message and nothing is joined.
    /// </summary>
    public static class SoldeDexorHelperRiser
    {
        /// <summary>Tee join with the tee type; style is the tee window's placement (030's mode), and
        /// the tee takes the pipes' sizes.</summary>
        public static bool TPipeConnectRPipe(this SoldeDexorHelper helper, Pipe riser, Pipe pipe, FamilySymbol tee, int style, ref string message, bool regenerate, int diameter)
        {
            return helper.TPipeConnectRPipe(riser, pipe, riser.Document, tee, true, style, ref message, regenerate).Count > 0;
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
        /// Sets the pipe from its end farthest on the pick's side to the point, and answers the connector at
        /// the point (null when the pick's side is shorter than nothing).
        /// </summary>
        private static Connector CutBack(Pipe pipe, XYZ pick, XYZ point)
        {
            HYPiping<Pipe> hyPipe = new HYPiping<Pipe>(pipe);
            XYZ start = hyPipe.StartConnector.Origin;
            XYZ end = hyPipe.EndConnector.Origin;
            XYZ onPipe = hyPipe.GetProject(pick, true);
            XYZ kept = (onPipe - point).DotProduct(start - end) > 0 ? start : end;
            if (kept.DistanceTo(point) < 0.01)
            {
                return null;
            }
            (pipe.Location as LocationCurve).Curve = Line.CreateBound(kept, point);
            pipe.Document.Regenerate();
            return new HYPiping<Pipe>(pipe).GetCloseConnector(point);
        }

    }
}
