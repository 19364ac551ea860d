/*
 * Finds the first intersecting pipe or duct pair in a selection of Revit elements and reroutes one
 * member of that pair around the other. Nested index loops test pairs with
 * BradaDor.IsElementIntersectsElement, and the matching type case picks which element moves. It
 * then finds the crossing point on the moving element's line through ObmeMex, and derives a signed
 * offset and a run distance dis from the two sizes and the angle. Both values are checked before
 * any reroute, and a failed check calls BelbeTec.Show and leaves the method. Passing values go to
 * PipeRoundBeam or HYDuctAlignment.DuctRoundBeam, after which both indices are pushed to Count, so
 * each call reroutes at most one pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Controls;
using WelviVio.Revit;


namespace WelviVio.HVAC
{
    public partial class SoldeDex
    {
        /// <summary>
        /// newangle is used as radians, since it is compared with Math.PI / 2 and passed to
        /// Math.Tan. offset is signed: its sign is kept while its size grows by half the combined
        /// sizes of the two elements. The parameter is reassigned inside the loop, but only in a
        /// branch that then ends the scan, so the enlargement is applied at most once per call.
        /// </summary>
        public void AutoPipeRoundBeam(IList<Element> listElement, double newangle, double offset)
        {
            // Every index i is paired with each j from 1 upward. Pairs that do not intersect, or
            // whose element types fit none of the four branches, fall through and the scan
            // continues.
            for (int i = 0; i < listElement.Count; i++)
            {
                for (int j = 1; j < listElement.Count; j++)
                {  //对第1选中的管段
                    XYZ point = null;
                    // Only pairs that BradaDor reports as intersecting go on to any geometry or
                    // size reads.
                    if (BradaDor.IsElementIntersectsElement(listElement.ElementAt(i), listElement.ElementAt(j)))
                    { //如果两个构件是相交
                        // Pipe against duct: the pipe is always the element rerouted, and the duct
                        // supplies the width and height to clear.
                        if (listElement.ElementAt(i) is Pipe && listElement.ElementAt(j) is Duct)
                        {
                            // The crossing point lies on the pipe's line. getIntersectLine
                            // receives the pipe line and the duct line, and its result is handed
                            // to the pipe line's IntersectionPoint.
                            ObmeMex runLine = new ObmeMex(BradaDor.getDuctOrPipeLine(listElement.ElementAt(i) as Pipe));
                            //获取管道线并进行标识
                            point = runLine.IntersectionPoint(BradaDor.getIntersectLine(BradaDor.getDuctOrPipeLine(listElement.ElementAt(i) as Pipe), BradaDor.getDuctOrPipeLine(listElement.ElementAt(j) as Duct)));
                            SoldeDex pipealignment = new SoldeDex();
                            IList<XYZ> xyzlist = new List<XYZ>();
                            IList<Pipe> listpipe = new List<Pipe>();
                            // The duct width feeds the side clearance through dis, and the duct
                            // height feeds both the offset enlargement and the minimum offset
                            // check.
                            double duct_width = GetDuctWidth(listElement.ElementAt(j) as Duct);
                            double duct_height = GetDuctHeight(listElement.ElementAt(j) as Duct);
                            double pipe_Diameter = GetPipeDiameter(listElement.ElementAt(i) as Pipe);
                            // The same pipe is added twice, so PipeRoundBeam receives a two-item
                            // list whose items are one element.
                            listpipe.Add(listElement.ElementAt(i) as Pipe);
                            listpipe.Add(listElement.ElementAt(i) as Pipe);
                            // Worked example: offset 1.0, duct height 0.5 and pipe diameter 0.1
                            // give 1.0 + (0.5 + 0.1) / 2 = 1.3, and an entered -1.0 gives -1.3. A
                            // zero offset is left unchanged here.
                            if (offset > 0)
                            {
                                offset = offset + (duct_height + pipe_Diameter) / 2;
                            }
                            else if (offset < 0)
                            {
                                offset = offset - (duct_height + pipe_Diameter) / 2;
                            }
                            double dis = 0;
                            // The exact equality is a shortcut for the limit of the other formula.
                            // As newangle nears a right angle, Math.Tan grows without bound, the
                            // first term tends to zero, and both formulas approach duct_width / 2
                            // + pipe_Diameter.
                            if (newangle == (Math.PI / 2))
                            {
                                dis = (duct_width + 2 * pipe_Diameter) / 2;
                            }
                            else
                            {
                                // With offset 1.3, duct width 0.8, diameter 0.1 and newangle
                                // Math.PI / 4 (tangent 1), dis = 1.3 + 0.4 + 0.1 = 1.8. A smaller
                                // angle lengthens dis, because the offset is divided by a smaller
                                // tangent.
                                dis = Math.Abs(offset) / Math.Tan(newangle) + duct_width / 2 + pipe_Diameter;
                            }
                            // dis is compared with half the width. In the right-angle case it
                            // always passes, for example 0.7 >= 0.5 above, so the method goes on
                            // to the offset check.
                            if (dis < duct_width / 2)
                            {
                                // This is reached when newangle lies beyond a right angle, because
                                // Math.Tan is then negative and the first term subtracts. For
                                // example, offset 1.3 at tangent -1 gives dis = -1.3 + 0.4 + 0.1 =
                                // -0.8, which is below the half width 0.4.
                                BelbeTec.Show("偏移距离过小,请重新选择避让距离");
                                return;
                            }
                            // The enlarged offset must reach the full duct height. An entered 0.1
                            // with height 0.5 and diameter 0.1 becomes 0.4, which is below 0.5 and
                            // ends the method with the second message. An entered zero stays zero
                            // and also fails here whenever the height is above zero.
                            if (Math.Abs(offset) < duct_height)
                            {
                                BelbeTec.Show("偏移距离过小,请重新选择偏移值");
                                return;
                            }
                            // GetLineXYZList receives the crossing point and dis. Its points, the
                            // enlarged offset and the angle go to PipeRoundBeam, called on a new
                            // SoldeDex rather than on this instance.
                            xyzlist = runLine.GetLineXYZList(point, dis);
                            pipealignment.PipeRoundBeam(listpipe, xyzlist, offset, newangle);
                            // Setting both indices to Count makes both loop conditions false after
                            // this iteration, so no later pair is examined.
                            i = listElement.Count;
                            j = listElement.Count;
                        }
                        else if (listElement.ElementAt(i) is Duct && listElement.ElementAt(j) is Pipe)
                        {
                            // Same steps as the pipe-against-duct case with i and j swapped, so
                            // the pipe at index j is rerouted and the duct at index i is the
                            // obstacle.
                            ObmeMex runLine = new ObmeMex(BradaDor.getDuctOrPipeLine(listElement.ElementAt(j) as Pipe));
                            //获取管道线并进行标识
                            point = runLine.IntersectionPoint(BradaDor.getIntersectLine(BradaDor.getDuctOrPipeLine(listElement.ElementAt(j) as Pipe), BradaDor.getDuctOrPipeLine(listElement.ElementAt(i) as Duct)));
                            SoldeDex pipealignment = new SoldeDex();
                            IList<XYZ> xyzlist = new List<XYZ>();
                            IList<Pipe> listpipe = new List<Pipe>();
                            double duct_width = GetDuctWidth(listElement.ElementAt(i) as Duct);
                            double duct_height = GetDuctHeight(listElement.ElementAt(i) as Duct);
                            double pipe_Diameter = GetPipeDiameter(listElement.ElementAt(j) as Pipe);
                            listpipe.Add(listElement.ElementAt(j) as Pipe);
                            listpipe.Add(listElement.ElementAt(j) as Pipe);
                            if (offset > 0)
                            {
                                offset = offset + (duct_height + pipe_Diameter) / 2;
                            }
                            else if (offset < 0)
                            {
                                offset = offset - (duct_height + pipe_Diameter) / 2;
                            }
                            double dis = 0;
                            if (newangle == (Math.PI / 2))
                            {
                                dis = (duct_width + 2 * pipe_Diameter) / 2;
                            }
                            else
                            {
                                // Same angle formula as above, with the size values read from the
                                // swapped indices.
                                dis = Math.Abs(offset) / Math.Tan(newangle) + duct_width / 2 + pipe_Diameter;
                            }
                            if (dis < duct_width / 2)
                            {
                                BelbeTec.Show("偏移距离过小,请重新选择避让距离");
                                return;
                            }
                            if (Math.Abs(offset) < duct_height)
                            {
                                BelbeTec.Show("偏移距离过小,请重新选择偏移值");
                                return;
                            }
                            xyzlist = runLine.GetLineXYZList(point, dis);
                            pipealignment.PipeRoundBeam(listpipe, xyzlist, offset, newangle);
                            // As in the case above, pushing both indices to Count ends the scan
                            // after this single reroute.
                            i = listElement.Count;
                            j = listElement.Count;
                        }
                        else if (listElement.ElementAt(i) is Pipe && listElement.ElementAt(j) is Pipe)
                        {
                            // Of two crossing pipes, the one with the smaller diameter moves, and
                            // on equal diameters the pipe at index i moves. For example, diameters
                            // 0.1 at i and 0.2 at j take this branch and reroute the pipe at i.
                            if (GetPipeDiameter(listElement.ElementAt(i) as Pipe) <= GetPipeDiameter(listElement.ElementAt(j) as Pipe))
                            {
                                ObmeMex runLine = new ObmeMex(BradaDor.getDuctOrPipeLine(listElement.ElementAt(i) as Pipe));
                                //获取管道线并进行标识
                                point = runLine.IntersectionPoint(BradaDor.getIntersectLine(BradaDor.getDuctOrPipeLine(listElement.ElementAt(i) as Pipe), BradaDor.getDuctOrPipeLine(listElement.ElementAt(j) as Pipe)));
                                SoldeDex pipealignment = new SoldeDex();
                                IList<XYZ> xyzlist = new List<XYZ>();
                                IList<Pipe> listpipe = new List<Pipe>();
                                // The larger pipe's diameter is used as both the obstacle width
                                // and the obstacle height in the formulas below.
                                double cross_width = GetPipeDiameter(listElement.ElementAt(j) as Pipe);
                                double cross_height = GetPipeDiameter(listElement.ElementAt(j) as Pipe);
                                double pipe_height = GetPipeDiameter(listElement.ElementAt(i) as Pipe);
                                listpipe.Add(listElement.ElementAt(i) as Pipe);
                                listpipe.Add(listElement.ElementAt(i) as Pipe);
                                if (offset > 0)
                                {
                                    offset = offset + (cross_height + pipe_height) / 2;
                                }
                                else if (offset < 0)
                                {
                                    offset = offset - (cross_height + pipe_height) / 2;
                                }
                                double dis = 0;
                                if (newangle == (Math.PI / 2))
                                {
                                    // At a right angle, cross diameter 0.2 and moving diameter 0.1
                                    // give dis = (0.2 + 2 * 0.1) / 2 = 0.2, which is not below the
                                    // half width 0.1.
                                    dis = (cross_width + 2 * pipe_height) / 2;
                                }
                                else
                                {
                                    dis = Math.Abs(offset) / Math.Tan(newangle) + cross_width / 2 + pipe_height;
                                }
                                if (dis < cross_width / 2)
                                {
                                    BelbeTec.Show("偏移距离过小,请重新选择避让距离");
                                    return;
                                }
                                // Here the offset has to reach the larger pipe's diameter rather
                                // than a duct height.
                                if (Math.Abs(offset) < cross_height)
                                {
                                    BelbeTec.Show("偏移距离过小,请重新选择偏移值");
                                    return;
                                }
                                xyzlist = runLine.GetLineXYZList(point, dis);
                                pipealignment.PipeRoundBeam(listpipe, xyzlist, offset, newangle);
                                i = listElement.Count;
                                j = listElement.Count;
                            }
                            else
                            {
                                // Reached when the pipe at i is strictly larger, so the pipe at j
                                // is rerouted around it and the roles of the indices swap
                                // throughout.
                                ObmeMex runLine = new ObmeMex(BradaDor.getDuctOrPipeLine(listElement.ElementAt(j) as Pipe));
                                //获取管道线并进行标识
                                point = runLine.IntersectionPoint(BradaDor.getIntersectLine(BradaDor.getDuctOrPipeLine(listElement.ElementAt(j) as Pipe), BradaDor.getDuctOrPipeLine(listElement.ElementAt(i) as Pipe)));
                                SoldeDex pipealignment = new SoldeDex();
                                IList<XYZ> xyzlist = new List<XYZ>();
                                IList<Pipe> listpipe = new List<Pipe>();
                                double cross_width = GetPipeDiameter(listElement.ElementAt(i) as Pipe);
                                double cross_height = GetPipeDiameter(listElement.ElementAt(i) as Pipe);
                                double pipe_height = GetPipeDiameter(listElement.ElementAt(j) as Pipe);
                                listpipe.Add(listElement.ElementAt(j) as Pipe);
                                listpipe.Add(listElement.ElementAt(j) as Pipe);
                                if (offset > 0)
                                {
                                    offset = offset + (cross_height + pipe_height) / 2;
                                }
                                else if (offset < 0)
                                {
                                    offset = offset - (cross_height + pipe_height) / 2;
                                }
                                double dis = 0;
                                if (newangle == (Math.PI / 2))
                                {
                                    dis = (cross_width + 2 * pipe_height) / 2;
                                }
                                else
                                {
                                    dis = Math.Abs(offset) / Math.Tan(newangle) + cross_width / 2 + pipe_height;
                                }
                                if (dis < cross_width / 2)
                                {
                                    BelbeTec.Show("偏移距离过小,请重新选择避让距离");
                                    return;
                                }
                                if (Math.Abs(offset) < cross_height)
                                {
                                    BelbeTec.Show("偏移距离过小,请重新选择偏移值");
                                    return;
                                }
                                xyzlist = runLine.GetLineXYZList(point, dis);
                                pipealignment.PipeRoundBeam(listpipe, xyzlist, offset, newangle);
                                i = listElement.Count;
                                j = listElement.Count;
                            }
                        }
                        else if ((listElement.ElementAt(i) is Duct) && (listElement.ElementAt(j) is Duct))
                        {
                            // Two ducts are compared by height rather than width. The lower one
                            // moves, and on equal heights the duct at index i moves.
                            if (GetDuctHeight(listElement.ElementAt(i) as Duct) <= GetDuctHeight(listElement.ElementAt(j) as Duct))
                            {
                                ObmeMex runLine = new ObmeMex(BradaDor.getDuctOrPipeLine(listElement.ElementAt(i) as Duct));
                                //获取管道线并进行标识
                                point = runLine.IntersectionPoint(BradaDor.getIntersectLine(BradaDor.getDuctOrPipeLine(listElement.ElementAt(i) as Duct), BradaDor.getDuctOrPipeLine(listElement.ElementAt(j) as Duct)));
                                // Duct reroutes go through HYDuctAlignment.DuctRoundBeam instead
                                // of PipeRoundBeam, with the same kind of point list, offset and
                                // angle.
                                HYDuctAlignment pipealignment = new HYDuctAlignment();
                                IList<XYZ> xyzlist = new List<XYZ>();
                                IList<Duct> listpipe = new List<Duct>();
                                // The obstacle duct supplies its own width and height, while only
                                // the moving duct's height enters the formulas, both in the offset
                                // enlargement and in dis.
                                double cross_width = GetDuctWidth(listElement.ElementAt(j) as Duct);
                                double cross_height = GetDuctHeight(listElement.ElementAt(j) as Duct);
                                double duct_height = GetDuctHeight(listElement.ElementAt(i) as Duct);
                                listpipe.Add(listElement.ElementAt(i) as Duct);
                                listpipe.Add(listElement.ElementAt(i) as Duct);
                                if (offset > 0)
                                {
                                    offset = offset + (cross_height + duct_height) / 2;
                                }
                                else if (offset < 0)
                                {
                                    offset = offset - (cross_height + duct_height) / 2;
                                }
                                double dis = 0;
                                if (newangle == (Math.PI / 2))
                                {
                                    dis = (cross_width + 2 * duct_height) / 2;
                                }
                                else
                                {
                                    // Example: offset 1.3, cross width 1.0, moving height 0.3 and
                                    // tangent 1 give dis = 1.3 + 0.5 + 0.3 = 2.1, well above the
                                    // half width 0.5.
                                    dis = Math.Abs(offset) / Math.Tan(newangle) + cross_width / 2 + duct_height;
                                }
                                if (dis < cross_width / 2)
                                {
                                    BelbeTec.Show("偏移距离过小,请重新选择避让距离");
                                    return;
                                }
                                // The enlarged offset must at least equal the obstacle duct's
                                // height.
                                if (Math.Abs(offset) < cross_height)
                                {
                                    BelbeTec.Show("偏移距离过小,请重新选择偏移值");
                                    return;
                                }
                                xyzlist = runLine.GetLineXYZList( point, dis);
                                pipealignment.DuctRoundBeam(listpipe, xyzlist, offset, newangle);
                                i = listElement.Count;
                                j = listElement.Count;
                            }
                            else
                            {
                                // Mirror of the branch above, taken when the duct at i is strictly
                                // taller, so the duct at j is rerouted.
                                ObmeMex runLine = new ObmeMex(BradaDor.getDuctOrPipeLine(listElement.ElementAt(j) as Duct));
                                //获取管道线并进行标识
                                point = runLine.IntersectionPoint(BradaDor.getIntersectLine(BradaDor.getDuctOrPipeLine(listElement.ElementAt(j) as Duct), BradaDor.getDuctOrPipeLine(listElement.ElementAt(i) as Duct)));
                                HYDuctAlignment pipealignment = new HYDuctAlignment();
                                IList<XYZ> xyzlist = new List<XYZ>();
                                IList<Duct> listpipe = new List<Duct>();
                                double cross_width = GetDuctWidth(listElement.ElementAt(i) as Duct);
                                double cross_height = GetDuctHeight(listElement.ElementAt(i) as Duct);
                                double duct_height = GetDuctHeight(listElement.ElementAt(j) as Duct);
                                listpipe.Add(listElement.ElementAt(j) as Duct);
                                listpipe.Add(listElement.ElementAt(j) as Duct);
                                if (offset > 0)
                                {
                                    offset = offset + (cross_height + duct_height) / 2;
                                }
                                else if (offset < 0)
                                {
                                    offset = offset - (cross_height + duct_height) / 2;
                                }
                                double dis = 0;
                                if (newangle == (Math.PI / 2))
                                {
                                    dis = (cross_width + 2 * duct_height) / 2;
                                }
                                else
                                {
                                    dis = Math.Abs(offset) / Math.Tan(newangle) + cross_width / 2 + duct_height;
                                }
                                if (dis < cross_width / 2)
                                {
                                    BelbeTec.Show("偏移距离过小,请重新选择避让距离");
                                    return;
                                }
                                if (Math.Abs(offset) < cross_height)
                                {
                                    BelbeTec.Show("偏移距离过小,请重新选择偏移值");
                                    return;
                                }
                                xyzlist = runLine.GetLineXYZList(point, dis);
                                pipealignment.DuctRoundBeam(listpipe, xyzlist, offset, newangle);
                                // As in every handled branch, forcing i and j to Count ends both
                                // loops once this pair has been passed on.
                                i = listElement.Count;
                                j = listElement.Count;
                            }
                        }
                    }
                }
            }
        }
    }
}
