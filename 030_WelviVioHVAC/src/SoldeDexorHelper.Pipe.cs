using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// The pipe joins SoldeDex hands to its helper: a branch pipe brought onto a main (riser or level)
    /// by a tee where it meets the main between its ends, by an elbow where it meets it at an end; and
    /// two runs joined through a piece with an elbow at each end.
    /// </summary>
    public partial class SoldeDexorHelper
    {
        /// <summary>
        /// Brings the branch onto the main: the branch's near end is laid to where the two lines meet
        /// (within 0.03 ft), or to the foot across on the main's line. Returns the pieces of the main
        /// at the joint (two for a tee, one for an elbow; empty when refused, with the reason in
        /// message). The fitting goes in first among the main's junctions when given. The mode and
        /// flags are taken as the callers pass them; the join is the same for each.
        /// </summary>
        public List<Pipe> TPipeConnectRPipe(Pipe mainPipe, Pipe branchPipe, Document doc, FamilySymbol fs, bool otConnect, int mode, ref string message, bool flag = false)
        {
            List<Pipe> result = new List<Pipe>();
            try
            {
                HYPiping<Pipe> main = new HYPiping<Pipe>(mainPipe);
                HYPiping<Pipe> branch = new HYPiping<Pipe>(branchPipe);
                if (main.IsParallel(branchPipe))
                {
                    message = "平行管道不能三通连接";
                    return result;
                }
                XYZ point = main.IntersectionPoint(branchPipe, 0.03) ?? main.GetDefferentPlaneInstersection(branchPipe);
                if (point == null)
                {
                    message = "管道没有交点";
                    return result;
                }
                XYZ branchFar = branch.GetDistanceConnector(point).Origin;
                branch.Extend(branchFar, point);
                Connector branchEnd = branch.GetCloseConnector(point);
                double clearance = Math.Max(mainPipe.Diameter, branchPipe.Diameter);
                if (main.IsPointOnPipingCurve(point) && point.DistanceTo(main.StartConnector.Origin) > clearance && point.DistanceTo(main.EndConnector.Origin) > clearance)
                {
                    if (fs != null)
                    {
                        main.ChangeFirstTee(fs);
                    }
                    List<Pipe> pieces = main.Separate(point);
                    doc.Regenerate();
                    Connector first = new HYPiping<Pipe>(pieces[0]).GetCloseConnector(point);
                    Connector second = new HYPiping<Pipe>(pieces[1]).GetCloseConnector(point);
                    doc.Create.NewTeeFitting(first, second, branchEnd);
                    result.AddRange(pieces);
                }
                else
                {
                    XYZ mainFar = main.GetDistanceConnector(point).Origin;
                    main.Extend(mainFar, point);
                    doc.Create.NewElbowFitting(main.GetCloseConnector(point), branchEnd);
                    result.Add(mainPipe);
                }
                doc.Regenerate();
            }
            catch (Exception ex)
            {
                message = ex.Message;
                result.Clear();
            }
            return result;
        }

        /// <summary>TPipeConnectRPipe with no mode given.</summary>
        public List<Pipe> TPipeConnectRPipe(Pipe mainPipe, Pipe branchPipe, Document doc, FamilySymbol fs, bool otConnect, ref string message, bool flag = false, double diameter = 0)
        {
            return TPipeConnectRPipe(mainPipe, branchPipe, doc, fs, otConnect, 0, ref message, flag);
        }

        /// <summary>
        /// Joins two runs through a new piece from one end point to the other, with an elbow at each end.
        /// Where the end points meet, each run is first drawn back two diameters from them, so the piece
        /// cuts across the corner.
        /// </summary>
        public void connect45Elbow(Pipe firstPipe, XYZ firstPoint, Pipe secondPipe, XYZ secondPoint, Document doc)
        {
            if (firstPoint.IsAlmostEqualTo(secondPoint))
            {
                double back = 2.0 * Math.Max(firstPipe.Diameter, secondPipe.Diameter);
                firstPoint = DrawBack(firstPipe, firstPoint, back);
                secondPoint = DrawBack(secondPipe, secondPoint, back);
            }
            Pipe piece = BradaDor.NewPipe(firstPipe, firstPoint, secondPoint);
            doc.Regenerate();
            HYPiping<Pipe> link = new HYPiping<Pipe>(piece);
            doc.Create.NewElbowFitting(new HYPiping<Pipe>(firstPipe).GetCloseConnector(firstPoint), link.GetCloseConnector(firstPoint));
            doc.Create.NewElbowFitting(new HYPiping<Pipe>(secondPipe).GetCloseConnector(secondPoint), link.GetCloseConnector(secondPoint));
            doc.Regenerate();
        }

        /// <summary>Moves the run's end at the point the given length along it, keeping its far end; returns the new end.</summary>
        private static XYZ DrawBack(Pipe pipe, XYZ point, double length)
        {
            HYPiping<Pipe> piping = new HYPiping<Pipe>(pipe);
            XYZ start = piping.StartConnector.Origin;
            XYZ end = piping.EndConnector.Origin;
            bool startNear = start.DistanceTo(point) < end.DistanceTo(point);
            XYZ drawn = point + ((startNear ? end : start) - point).Normalize() * length;
            piping.Extend(startNear ? drawn : start, startNear ? end : drawn);
            return drawn;
        }
    }
}
