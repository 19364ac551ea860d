/*
 * Connects the free end of one pipe (the proper pipe) to an existing pipe in a Revit model. Each
 * Connect method first projects that free end onto the infinite line of the old pipe. It then
 * compares the vertical and horizontal offsets with a 5 mm tolerance and a minimum clearance to
 * choose a single straight pipe, a vertical drop, or a two-pipe bend. When no case fits, it writes
 * the no-space message into finish and returns an empty list. New pipes take the proper pipe's
 * diameter and are elbow-joined back to it, then handed to SeparatePipeAtPoint or
 * SeparatePipeAndFit, which split the old pipe for a tee where there is room. Split halves are
 * kept in the shared separatedPipes field, and some new pipes are recorded in createdPipes.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public partial class RadiatorConnHelper
    {
        /// <summary>
        /// Joins the proper pipe's free end to the old pipe, then runs NewUnionFittings on the
        /// branch pipe and abcNewPipe. Returns the two split halves, or the old pipe when it was
        /// only elbow-joined, or an empty list when finish gets the no-space message. 未知参数 is only
        /// forwarded to ConnectElbowOrJoin.
        /// </summary>
        private List<Pipe> ConnectPipesWithUnion(Pipe abcProperPipe, Pipe abcOldPipe, ref string finish, Pipe abcNewPipe, Pipe 未知参数)
        {
            HYPiping<Pipe> ProperPipe = new HYPiping<Pipe>(abcProperPipe);
            HYPiping<Pipe> oldPipe = new HYPiping<Pipe>(abcOldPipe);
            // Built from the old pipe's connector origins; made unbounded below so the projection
            // can fall past the pipe's ends, while the separate step rechecks against the real
            // segment.
            ObmeMex oldLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);
            List<Pipe> newPipes = new List<Pipe>();
            XYZ startPoint = null;
            Document doc = abcOldPipe.Document;

            //获取推荐程序段方向
            startPoint = ProperPipe.StartConnector.Connector.IsConnected ? ProperPipe.EndConnector.Origin : ProperPipe.StartConnector.Origin;

            //计算管径D1He D2
            double D1 = ProperPipe.GetDiameter();
            double D2 = oldPipe.GetDiameter();

            oldLine.MakeUnBound();//线无限长
            XYZ Point1 = oldLine.GetProject(startPoint);//推荐管段最近的点
            // Point2 shares startPoint's X and Y and Point1's elevation, so h1 is the pure
            // vertical gap and l1 the horizontal gap measured at the old pipe's level.
            XYZ Point2 = new XYZ(startPoint.X, startPoint.Y, Point1.Z);//过startPoint只改变Z坐标的点
            var h1 = startPoint.DistanceTo(Point2);
            var l1 = Point2.DistanceTo(Point1);
            // Revit lengths are in feet, so 5 / 304.8 is 5 mm, the tolerance for treating an
            // offset as zero.
            var l2 = 1 / 304.8 * 5;
            // Minimum clearance is twice the summed diameters; for example, D1 = 20 mm and D2 = 25
            // mm give 90 mm.
            var l3 = (D1 + D2) * 2;

            Pipe newPipe1 = null;
            Pipe newPipe2 = null;
            //若推荐程序管段在连接管段延长线上，则用一根新管段联通，断开原管段
            if (h1 <= l2)
            {
                // Same elevation within 5 mm: a single straight pipe to Point1 is allowed only
                // when it is at least l3 long; an l1 of 60 mm against 90 mm is rejected here.
                if (l1 < l3)
                {
                    finish = "没有足够空间避让";
                    return newPipes;
                }

                // The branch runs from the free end to the projection point, is elbow-joined to
                // the proper pipe, and then meets the old pipe at Point1.
                newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point1);
                SetPipeDiameter(newPipe2, D1);
                JoinPipesWithElbowFitting(newPipe2, ProperPipe.Piping);
                newPipes = SeparatePipeAtPoint(oldLine, oldPipe, Point1, newPipe2);

                SoldeDex pc = new SoldeDex();
                List<Pipe> pipes = new List<Pipe>();
                XYZ vec = new XYZ(0, 0, -1);
                // The downward vector and finish, passed by reference, go to NewUnionFittings
                // together with the new branch and abcNewPipe.
                pc.NewUnionFittings(newPipe2, abcNewPipe, doc, vec, ref finish, ref pipes);//切改
            }
            //若推荐程序管段标高大于原连接管段标高
            else if (h1 >= l3)
            {
                // Vertical gap is at least l3 and the free end sits within 5 mm horizontally of
                // the old line. MovePipeToLine takes both points by reference. oldPipe and oldLine
                // are then rebuilt from abcOldPipe so that later steps read its current connector
                // positions.
                if (l1 <= l2)
                {
                    MovePipeToLine(ref Point2, ref Point1, startPoint, abcOldPipe);
                    oldPipe = new HYPiping<Pipe>(abcOldPipe);
                    oldLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);

                    newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point1);
                    SetPipeDiameter(newPipe2, D1);
                    JoinPipesWithElbowFitting(newPipe2, ProperPipe.Piping);
                    newPipes = SeparatePipeAtPoint(oldLine, oldPipe, Point1, newPipe2);
                    createdPipes.Add(newPipe2);
                }
                else if (l1 >= l3)//（将边1，边2用两跟水平直管段和一个90度,接在从新设置的连接点上）（方式4b3另法）
                {
                    // Two-pipe bend: newPipe1 goes vertically from the free end to Point2, and
                    // newPipe2 runs horizontally from Point2 to Point1. For example, h1 = 400 mm
                    // and l1 = 300 mm both clear a 90 mm l3.
                    newPipe1 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point2);
                    SetPipeDiameter(newPipe1, D1);
                    JoinPipesWithElbowFitting(newPipe1, ProperPipe.Piping);
                    newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, Point2, Point1);
                    SetPipeDiameter(newPipe2, D1);
                    // The joint between the two new pipes is made at Point2 by ConnectElbowOrJoin;
                    // finish is passed so the call can report into it.
                    ConnectElbowOrJoin(Point2, 未知参数, newPipe2, newPipe1, ref finish);
                    newPipes = SeparatePipeAtPoint(oldLine, oldPipe, Point1, newPipe2);
                    createdPipes.Add(newPipe1);

                    SoldeDex pc = new SoldeDex();
                    List<Pipe> pipes = new List<Pipe>();
                    XYZ vec = new XYZ(0, 0, -1);
                    pc.NewUnionFittings(newPipe2, abcNewPipe, doc, vec, ref finish, ref pipes);//切改
                }
                else
                {
                    // Horizontal offset between 5 mm and l3 leaves room for neither a straight
                    // drop nor a bend.
                    finish = "没有足够空间避让";
                    return newPipes;
                }
            }
            else
            {
                // Vertical gap between 5 mm and l3 is rejected in the same way; newPipes is still
                // empty at this point.
                finish = "没有足够空间避让";
            }

            return newPipes;
        }

        /// <summary>
        /// Uses the same case selection as ConnectPipesWithUnion, but the clearance comes from
        /// elbow sizes. The two-pipe case is joined by NewElbowConnect using abcNewPipe, and no
        /// union fittings are added.
        /// </summary>
        private List<Pipe> ConnectPipesWithElbow(Pipe abcProperPipe, Pipe abcOldPipe, ref string finish, Pipe abcNewPipe, Pipe 未知参数)
        {
            HYPiping<Pipe> ProperPipe = new HYPiping<Pipe>(abcProperPipe);
            HYPiping<Pipe> oldPipe = new HYPiping<Pipe>(abcOldPipe);
            // abcNewPipe is wrapped here only to read its outer diameter for the clearance
            // calculation.
            HYPiping<Pipe> baseElbow = new HYPiping<Pipe>(abcNewPipe);
            ObmeMex oldLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);
            List<Pipe> newPipes = new List<Pipe>();
            XYZ startPoint = null;
            Document doc = abcOldPipe.Document;

            //获取推荐程序段方向
            startPoint = ProperPipe.StartConnector.Connector.IsConnected ? ProperPipe.EndConnector.Origin : ProperPipe.StartConnector.Origin;

            //计算管径D1He D2
            double D1 = ProperPipe.GetDiameter();
            double D2 = oldPipe.GetDiameter();
            // Radii are half the outer diameters, whereas D1 and D2 come from GetDiameter.
            double R2 = ProperPipe.GetOuterDiameter() / 2;
            double Rold = oldPipe.GetOuterDiameter() / 2;
            double R3 = baseElbow.GetOuterDiameter() / 2;

            oldLine.MakeUnBound();//线无限长
            XYZ Point1 = oldLine.GetProject(startPoint);//推荐管段最近的点
            XYZ Point2 = new XYZ(startPoint.X, startPoint.Y, Point1.Z);//过startPoint只改变Z坐标的点
            var h1 = startPoint.DistanceTo(Point2);
            var l1 = Point2.DistanceTo(Point1);
            var l2 = 1 / 304.8 * 5;
            // This replaces the (D1 + D2) * 2 rule and plays the same threshold role in every
            // comparison below.
            var l3 = GetMinDoubleElbowLength(R3, Rold, R2);

            Pipe newPipe1 = null;
            Pipe newPipe2 = null;
            if (h1 <= l2)
            {
                if (l1 < l3)
                {
                    finish = "没有足够空间避让";
                    return newPipes;
                }

                newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point1);
                SetPipeDiameter(newPipe2, D1);
                JoinPipesWithElbowFitting(newPipe2, ProperPipe.Piping);
                newPipes = SeparatePipeAtPoint(oldLine, oldPipe, Point1, newPipe2);
            }
            else if (h1 >= l3)
            {
                if (l1 <= l2)
                {
                    // Vertical drop case: the old pipe wrapper and line are rebuilt after
                    // MovePipeToLine, as in the union variant.
                    MovePipeToLine(ref Point2, ref Point1, startPoint, abcOldPipe);
                    oldPipe = new HYPiping<Pipe>(abcOldPipe);
                    oldLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);

                    newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point1);
                    SetPipeDiameter(newPipe2, D1);
                    JoinPipesWithElbowFitting(newPipe2, ProperPipe.Piping);
                    newPipes = SeparatePipeAtPoint(oldLine, oldPipe, Point1, newPipe2);
                    createdPipes.Add(newPipe2);
                }
                else if (l1 >= l3)//（将边1，边2用两跟水平直管段和一个90度,接在从新设置的连接点上）（方式4b3另法）
                {
                    // newPipe1 is vertical from the free end to Point2, and newPipe2 is horizontal
                    // from Point2 to Point1.
                    newPipe1 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point2);
                    SetPipeDiameter(newPipe1, D1);
                    JoinPipesWithElbowFitting(newPipe1, ProperPipe.Piping);
                    newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, Point2, Point1);
                    SetPipeDiameter(newPipe2, D1);
                    SoldeDex pc = new SoldeDex();
                    // NewElbowConnect receives both new pipes, abcNewPipe and the document; finish
                    // is passed by reference.
                    pc.NewElbowConnect(newPipe1, newPipe2, abcNewPipe, doc, ref finish);
                    newPipes = SeparatePipeAtPoint(oldLine, oldPipe, Point1, newPipe2);
                    createdPipes.Add(newPipe1);
                }
                else
                {
                    finish = "没有足够空间避让";
                    return newPipes;
                }
            }
            else
            {
                finish = "没有足够空间避让";
            }

            return newPipes;
        }

        /// <summary>
        /// Variant whose bent case uses a sloped second pipe instead of a horizontal one, with the
        /// clearance taken from GetMinSingleElbowLength on the proper pipe's and abcNewPipe's outer
        /// radii.
        /// </summary>
        private List<Pipe> ConnectPipesWithSingleElbow(Pipe abcProperPipe, Pipe abcOldPipe, ref string finish, Pipe abcNewPipe, Pipe 未知参数)
        {
            HYPiping<Pipe> ProperPipe = new HYPiping<Pipe>(abcProperPipe);
            HYPiping<Pipe> oldPipe = new HYPiping<Pipe>(abcOldPipe);
            HYPiping<Pipe> baseElbow = new HYPiping<Pipe>(abcNewPipe);
            ObmeMex oldLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);
            List<Pipe> newPipes = new List<Pipe>();
            XYZ startPoint = null;
            _ = abcOldPipe.Document;

            //获取推荐程序段方向
            startPoint = ProperPipe.StartConnector.Connector.IsConnected ? ProperPipe.EndConnector.Origin : ProperPipe.StartConnector.Origin;

            //计算管径
            double D1 = ProperPipe.GetDiameter();
            _ = oldPipe.GetDiameter();
            double R1 = ProperPipe.GetOuterDiameter() / 2;
            double R3 = baseElbow.GetOuterDiameter() / 2;

            oldLine.MakeUnBound();//线无限长
            XYZ Point1 = oldLine.GetProject(startPoint);//推荐管段最近的点
            XYZ Point2 = new XYZ(startPoint.X, startPoint.Y, Point1.Z);//过startPoint只改变Z坐标的点
            var h1 = startPoint.DistanceTo(Point2);
            var l1 = Point2.DistanceTo(Point1);
            var l2 = 1 / 304.8 * 5;
            // d1 is the single threshold used for horizontal and vertical clearance in this
            // method.
            var d1 = GetMinSingleElbowLength(R1, R3);

            // part points from the old pipe's elevation toward the free end. Point3 is Point2
            // moved l1 that way, so newPipe2 from Point3 to Point1 falls l1 over a horizontal run
            // of l1, which is 45 degrees.
            var part = new XYZ(0, 0, startPoint.Z - Point1.Z);
            XYZ Point3 = Point2.Add(part.Normalize() * l1);


            Pipe newPipe1 = null;
            Pipe newPipe2 = null;
            if (h1 <= l2)
            {
                if (l1 < d1)
                {
                    finish = "没有足够空间避让";
                    return newPipes;
                }

                newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point1);
                SetPipeDiameter(newPipe2, D1);
                JoinPipesWithElbowFitting(newPipe2, ProperPipe.Piping);
                newPipes = SeparatePipeAtPoint(oldLine, oldPipe, Point1, newPipe2);
            }
            else if (h1 >= d1)
            {
                if (l1 <= l2)
                {
                    MovePipeToLine(ref Point2, ref Point1, startPoint, abcOldPipe);
                    oldPipe = new HYPiping<Pipe>(abcOldPipe);
                    oldLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);

                    newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point1);
                    SetPipeDiameter(newPipe2, D1);
                    JoinPipesWithElbowFitting(newPipe2, ProperPipe.Piping);
                    newPipes = SeparatePipeAtPoint(oldLine, oldPipe, Point1, newPipe2);
                    createdPipes.Add(newPipe2);
                }
                else if (l1 >= d1 && h1 - l1 > l2)//（将边1，边2用两跟水平直管段和一个90度,接在从新设置的连接点上）（方式4b3另法）
                {
                    // Needs h1 - l1 > 5 mm so that Point3 stays between startPoint and Point2 and
                    // newPipe1 has length. With h1 = 1000 mm and l1 = 300 mm, newPipe1 is 700 mm;
                    // with h1 = l1 = 300 mm the difference is 0 and the case falls to no-space.
                    newPipe1 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point3);
                    SetPipeDiameter(newPipe1, D1);
                    JoinPipesWithElbowFitting(newPipe1, ProperPipe.Piping);
                    newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, Point3, Point1);
                    SetPipeDiameter(newPipe2, D1);
                    //切改
                    ConnectElbowOrJoin(Point2, 未知参数, newPipe2, newPipe1, ref finish);
                    newPipes = SeparatePipeAtPoint(oldLine, oldPipe, Point1, newPipe2);
                    createdPipes.Add(newPipe1);
                }
                else
                {
                    finish = "没有足够空间避让";
                    return newPipes;
                }
            }
            else
            {
                finish = "没有足够空间避让";
            }

            return newPipes;
        }

        /// <summary>
        /// 在连接点打断原管段并用三通连接新管段，无法打断时用弯头连接
        /// </summary>
        private List<Pipe> SeparatePipeAtPoint(ObmeMex line, HYPiping<Pipe> oldPipe, XYZ second, Pipe newpipe)
        {
            List<Pipe> pipes = new List<Pipe>();
            double v = oldPipe.GetDiameter();
            ObmeMex pipeLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);
            // Uses a bounded line rebuilt from the old pipe's own connectors: the point must lie
            // on the segment and be at least 1.5 diameters from each end. A 25 mm pipe therefore
            // needs 37.5 mm clear at both ends.
            if (pipeLine.IsPointOnLine(second) && pipeLine.StartPoint.DistanceTo(second) >= (v * 1.5) && pipeLine.EndPoint.DistanceTo(second) >= (v * 1.5))
            {
                // The split result is stored in the class field separatedPipes. The document is
                // regenerated before the tee so the two new pieces are current in the model when
                // the fitting is placed.
                separatedPipes = oldPipe.Separate(second);
                oldPipe.Piping.Document.Regenerate();
                // The two halves are passed first and the branch pipe last.
                JoinPipesWithTeeFitting(separatedPipes[0], separatedPipes[1], newpipe);
                pipes.Add(separatedPipes[0]);
                pipes.Add(separatedPipes[1]);
            }
            else
            {
                // Fallback: the new pipe is elbow-joined to the whole old pipe, and only that pipe
                // is returned.
                JoinPipesWithElbowFitting(newpipe, oldPipe.Piping);
                pipes.Add(oldPipe.Piping);
            }

            return pipes;
        }

        /// <summary>
        /// Passes both pipes through MovePiping, then asks NewElbowFitting for one elbow on the
        /// pair, with the new pipe listed first.
        /// </summary>
        private void JoinPipesWithElbowFitting(Pipe newpipe, Pipe old)
        {
            IList<Pipe> p = new List<Pipe>();
            HYRotateFamilyInstance hy = new HYRotateFamilyInstance();
            SoldeDex hy3up = new SoldeDex();
            hy.MovePiping(newpipe);
            hy.MovePiping(old);
            p.Add(newpipe);
            p.Add(old);
            hy3up.NewElbowFitting(p, true);
        }

        /// <summary>
        /// Passes all three pipes through MovePiping before NewTeeFitting; the list is passed by
        /// reference, so the call may replace it.
        /// </summary>
        private void JoinPipesWithTeeFitting(Pipe new1, Pipe new2, Pipe old)
        {
            IList<Pipe> p = new List<Pipe>();
            HYRotateFamilyInstance hy = new HYRotateFamilyInstance();
            SoldeDex hy3up = new SoldeDex();
            hy.MovePiping(new1);
            hy.MovePiping(new2);
            hy.MovePiping(old);
            p.Add(new1);
            p.Add(new2);
            p.Add(old);
            hy3up.NewTeeFitting(ref p, true);
        }

        /// <summary>
        /// Unlike the other routines, the vertical leg here lands on the old pipe instead of
        /// leaving the free end. Fittings are built directly with SoldeDex, and only the vertical
        /// gap is checked.
        /// </summary>
        private List<Pipe> ConnectPipeToSegment(Pipe abcProperPipe, Pipe abcOldPipe, ref string finish)
        {
            HYPiping<Pipe> ProperPipe = new HYPiping<Pipe>(abcProperPipe);
            HYPiping<Pipe> oldPipe = new HYPiping<Pipe>(abcOldPipe);
            List<Pipe> newPipes = new List<Pipe>();
            _ = oldPipe.Piping;
            XYZ startPoint = null;
            Document doc = ProperPipe.Piping.Document;

            //获取推荐程序段方向
            startPoint = ProperPipe.StartConnector.Connector.IsConnected ? ProperPipe.EndConnector.Origin : ProperPipe.StartConnector.Origin;

            //计算管径
            double D1 = ProperPipe.GetDiameter();
            double D2 = oldPipe.GetDiameter();

            //原连接管段转变成直线
            ObmeMex oldLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);
            // Two lines from the same points: oldLine is unbounded for the projection, while
            // pipeLine stays bounded for the on-segment and end-distance tests.
            ObmeMex pipeLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);
            //线无限长
            oldLine.MakeUnBound();
            //推荐管段最近的点
            XYZ Point1 = oldLine.GetProject(startPoint);
            //过Point1只改变Z坐标到startPoint标高的点
            XYZ Point2 = new XYZ(Point1.X, Point1.Y, startPoint.Z);
            // Point2 sits above or below Point1 at the free end's elevation, so h1 is the vertical
            // gap at the old pipe.
            double h1 = Point1.DistanceTo(Point2);
            List<Pipe> pipeSeperated = null;
            IList<Pipe> pipes = new List<Pipe>();
            HYRotateFamilyInstance hy = new HYRotateFamilyInstance();
            SoldeDex pc = new SoldeDex();

            // Within 5 mm vertically, one straight pipe goes from the free end to Point1 and is
            // elbow-joined to the proper pipe; there is no minimum horizontal length in this
            // method.
            if (h1 <= 1 / 304.8 * 5)
            {
                //加入管段
                Pipe newPipe = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point1);
                SetPipeDiameter(newPipe, D1);
                pipes.Add(newPipe);
                pipes.Add(ProperPipe.Piping);
                pc.NewElbowFitting(pipes, true);

                // Same split rule as SeparatePipeAtPoint: Point1 must lie on the old segment and
                // be at least 1.5 × D2 from each end.
                if (pipeLine.IsPointOnLine(Point1) && pipeLine.StartPoint.DistanceTo(Point1) >= (D2 * 1.5) && pipeLine.EndPoint.DistanceTo(Point1) >= (D2 * 1.5))
                {
                    //对原管段打断操作
                    pipeSeperated = oldPipe.Separate(Point1);
                    hy.MovePiping(pipeSeperated[0]);
                    hy.MovePiping(pipeSeperated[1]);
                    hy.MovePiping(newPipe);
                    doc.Regenerate();
                    // The pipes list is replaced before each fitting call so only the intended
                    // pair or triple is passed.
                    pipes = new List<Pipe>();
                    pipes.Add(pipeSeperated[0]);
                    pipes.Add(pipeSeperated[1]);
                    pipes.Add(newPipe);
                    pc.NewTeeFitting(ref pipes, true);
                    newPipes.Add(pipeSeperated[0]);
                    newPipes.Add(pipeSeperated[1]);
                }
                else
                {
                    pipes = new List<Pipe>();
                    pipes.Add(oldPipe.Piping);
                    pipes.Add(newPipe);
                    pc.NewElbowFitting(pipes, true);
                    newPipes.Add(oldPipe.Piping);
                }
            }
            else if (h1 >= (D1 + D2) * 1.5)
            {
                //将两根管段用90度弯头接在连接点上
                Pipe newPipe1 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point2);
                // Vertical gap of at least 1.5 × (D1 + D2), which is 67.5 mm for 20 mm and 25 mm
                // pipes. newPipe1 runs level from the free end to Point2, and newPipe2 drops from
                // Point2 to Point1.
                SetPipeDiameter(newPipe1, D1);
                pipes.Add(newPipe1);
                pipes.Add(ProperPipe.Piping);
                pc.NewElbowFitting(pipes, true);

                Pipe newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, Point2, Point1);
                SetPipeDiameter(newPipe2, D1);
                pipes = new List<Pipe>();
                pipes.Add(newPipe1);
                pipes.Add(newPipe2);
                // newPipe2 goes through MovePiping before the elbow between the two new pipes is
                // requested.
                hy.MovePiping(newPipe2);
                pc.NewElbowFitting(pipes, true);

                if (pipeLine.IsPointOnLine(Point1) && pipeLine.StartPoint.DistanceTo(Point1) >= (D2 * 1.5) && pipeLine.EndPoint.DistanceTo(Point1) >= (D2 * 1.5))
                {
                    //对原管段打断操作
                    pipeSeperated = oldPipe.Separate(Point1);
                    hy.MovePiping(pipeSeperated[0]);
                    hy.MovePiping(pipeSeperated[1]);
                    hy.MovePiping(newPipe2);
                    doc.Regenerate();
                    pipes = new List<Pipe>();
                    pipes.Add(pipeSeperated[0]);
                    pipes.Add(pipeSeperated[1]);
                    pipes.Add(newPipe2);
                    pc.NewTeeFitting(ref pipes, true);
                    newPipes.Add(pipeSeperated[0]);
                    newPipes.Add(pipeSeperated[1]);
                }
                else
                {
                    pipes = new List<Pipe>();
                    pipes.Add(oldPipe.Piping);
                    pipes.Add(newPipe2);
                    pc.NewElbowFitting(pipes, true);
                    newPipes.Add(oldPipe.Piping);
                }
            }
            else
            {
                // A vertical gap between 5 mm and 1.5 × (D1 + D2) creates no pipes.
                finish = "没有足够空间避让";
            }
            return newPipes;
        }

        /// <summary>
        /// Uses the same case selection and thresholds as ConnectPipesWithUnion, but the old pipe
        /// is joined through SeparatePipeAndFit using refPoint and pickOption, and no union
        /// fittings are added.
        /// </summary>
        private List<Pipe> ConnectPipesAlongLine(Pipe abcProperPipe, Pipe abcOldPipe, XYZ refPoint, int pickOption, ref string finish, Pipe 未知参数)
        {
            HYPiping<Pipe> ProperPipe = new HYPiping<Pipe>(abcProperPipe);
            HYPiping<Pipe> oldPipe = new HYPiping<Pipe>(abcOldPipe);
            ObmeMex oldLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);
            List<Pipe> newPipes = new List<Pipe>();
            XYZ startPoint = null;
            _ = abcOldPipe.Document;

            //获取推荐程序段方向
            startPoint = ProperPipe.StartConnector.Connector.IsConnected ? ProperPipe.EndConnector.Origin : ProperPipe.StartConnector.Origin;

            //计算管径D1He D2
            double D1 = ProperPipe.GetDiameter();
            double D2 = oldPipe.GetDiameter();

            oldLine.MakeUnBound();//线无限长
            XYZ Point1 = oldLine.GetProject(startPoint);//推荐管段最近的点
            XYZ Point2 = new XYZ(startPoint.X, startPoint.Y, Point1.Z);//过startPoint只改变Z坐标的点
            var h1 = startPoint.DistanceTo(Point2);
            var l1 = Point2.DistanceTo(Point1);
            var l2 = 1 / 304.8 * 5;
            // Clearance rule matches the union variant: twice the summed diameters.
            var l3 = (D1 + D2) * 2;

            Pipe newPipe1 = null;
            Pipe newPipe2 = null;
            if (h1 <= l2)
            {
                if (l1 < l3)
                {
                    finish = "没有足够空间避让";
                    return newPipes;
                }

                newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point1);
                SetPipeDiameter(newPipe2, D1);
                JoinPipesWithElbowFitting(newPipe2, ProperPipe.Piping);
                // refPoint and pickOption are forwarded so the split step can choose which half
                // receives the elbow.
                newPipes = SeparatePipeAndFit(oldLine, oldPipe, Point1, newPipe2, refPoint, pickOption);
            }
            else if (h1 >= l3)
            {
                if (l1 <= l2)
                {
                    MovePipeToLine(ref Point2, ref Point1, startPoint, abcOldPipe);
                    oldPipe = new HYPiping<Pipe>(abcOldPipe);
                    oldLine = new ObmeMex(oldPipe.StartConnector.Origin, oldPipe.EndConnector.Origin);

                    newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point1);
                    SetPipeDiameter(newPipe2, D1);
                    JoinPipesWithElbowFitting(newPipe2, ProperPipe.Piping);
                    newPipes = SeparatePipeAndFit(oldLine, oldPipe, Point1, newPipe2, refPoint, pickOption);
                    createdPipes.Add(newPipe2);
                }
                else if (l1 >= l3)
                {
                    newPipe1 = BradaDor.NewPipe(ProperPipe.Piping, startPoint, Point2);
                    SetPipeDiameter(newPipe1, D1);
                    JoinPipesWithElbowFitting(newPipe1, ProperPipe.Piping);
                    newPipe2 = BradaDor.NewPipe(ProperPipe.Piping, Point2, Point1);
                    SetPipeDiameter(newPipe2, D1);
                    ConnectElbowOrJoin(Point2, 未知参数, newPipe2, newPipe1, ref finish);
                    newPipes = SeparatePipeAndFit(oldLine, oldPipe, Point1, newPipe2, refPoint, pickOption);
                    // newPipe1 is recorded in createdPipes after the old pipe has been handled.
                    createdPipes.Add(newPipe1);
                }
                else
                {
                    finish = "没有足够空间避让";
                    return newPipes;
                }
            }
            else
            {
                finish = "没有足够空间避让";
            }

            return newPipes;
        }

        /// <summary>
        /// Splits the old pipe at second when the point lies on the given line and is at least 1.5
        /// diameters from both ends. One half is then chosen by PickPipeByDistance from refPoint
        /// and pickOption, and only that half is elbow-joined to newpipe. Both halves are returned;
        /// when the test fails, nothing is joined and the list comes back empty.
        /// </summary>
        private List<Pipe> SeparatePipeAndFit(ObmeMex line, HYPiping<Pipe> oldPipe, XYZ second, Pipe newpipe, XYZ refPoint, int pickOption)
        {
            List<Pipe> pipes = new List<Pipe>();
            double v = oldPipe.GetDiameter();
            if (line.IsPointOnLine(second) && line.StartPoint.DistanceTo(second) >= (v * 1.5) && line.EndPoint.DistanceTo(second) >= (v * 1.5))
            {
                separatedPipes = oldPipe.Separate(second);
                // Regenerating after the split lets the halves be measured and joined against the
                // updated model.
                oldPipe.Piping.Document.Regenerate();
                Pipe pickedPipe = PickPipeByDistance(separatedPipes, refPoint, pickOption);
                JoinPipesWithElbowFitting(pickedPipe, newpipe);
                pipes.Add(separatedPipes[0]);
                pipes.Add(separatedPipes[1]);
            }
            return pipes;
        }
    }
}
