/*
 * Decides how two ducts line up and places tee or cross fittings among three or four ducts.
 * judgeTwoDuctAlignmentModel compares the start elevations, section sizes and spacing of two
 * straight ducts and returns a numeric alignment code. CreateTeeFittings is the fitting path: it
 * passes the ducts and their placement points to ReorderConnectedDucts, which rewrites both lists
 * in step through a ref parameter. It then picks a ConnectDuctStyle by shape, direction and size
 * and hands the lists and that style's fitting names to HYDuctConnect. The duct list and the point
 * list must stay index-aligned throughout, because each reorder moves a duct and its point
 * together.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using AD2DLine = Autodesk.Revit.DB.Line;
using AD2DPoint = Autodesk.Revit.DB.XYZ;

using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using WelviVio.Revit;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 两个风管的里面或外面对齐
    /// </summary>
    public partial class HYDuctAlignment
    {
        /// <summary>
        /// Empty constructor; the methods shown read no fields and work only from their arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public HYDuctAlignment()
        {
        }

        /// <summary>
        /// 警示弹窗
        /// </summary>
        /// <param name="warnings">警示</param>
        /// <returns>修改或删除</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private DialogResult AskYesNoCancel(string warnings)
        {
            // Appends the MessageTR.Button text to the warning and returns whichever of Yes, No or
            // Cancel the user picks; closing a YesNoCancel box from the title bar also returns
            // Cancel.
            return MessageBox.Show(warnings + MessageTR.Button, MessageTR.Title, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// 获取风管截面高或直径
        /// </summary>
        /// <param name="item">风管</param>
        /// <returns>结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetDiameterOrHeight(Duct item)
        {
            double result = 0;
            // Shape is read from the start connector only. A Round connector gives the Diameter
            // and any other shape gives the Height, so callers get one vertical size whatever the
            // section.
            if (new HYPiping<Duct>(item).StartConnector.Connector.Shape == ConnectorSharp.Round)
            {
                result = item.Diameter;
            }
            else
            {
                result = item.Height;
            }
            return result;
        }

        /// <summary>
        /// 获取风管截面宽或直径
        /// </summary>
        /// <param name="item">风管</param>
        /// <returns>结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetDiameterOrWidth(Duct item)
        {
            double result = 0;
            // Mirrors GetDiameterOrHeight, so a round duct reports its Diameter for both size
            // queries and counts as square in the alignment tests.
            if (new HYPiping<Duct>(item).StartConnector.Connector.Shape == ConnectorSharp.Round)
            {
                result = item.Diameter;
            }
            else
            {
                result = item.Width;
            }
            return result;
        }

        /// <summary>
        /// 判断两根风管的对齐方式
        /// </summary>
        /// <param name="duct1">风管1</param>
        /// <param name="duct2">风管2</param>
        /// <returns>对齐方式编号，0为未对齐</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int judgeTwoDuctAlignmentModel(Duct duct1, Duct duct2)
        {
            // Codes: 0 no match, 1 coincident centerlines, 2 side faces flush, 3 to 8 top or
            // bottom faces level, 9 non-parallel at one level.
            int result = 0;
            // The as casts give null when a location is not a straight Line, so both ducts are
            // expected to be straight.
            AD2DLine line1 = (duct1.Location as LocationCurve).Curve as AD2DLine;
            AD2DLine line2 = (duct2.Location as LocationCurve).Curve as AD2DLine;
            // Only the start point elevation of each duct is used below; the far ends are not
            // compared.
            AD2DPoint pointL11 = line1.GetHYEndPoint(0);
            AD2DPoint pointL21 = line2.GetHYEndPoint(0);
            double point1Z = pointL11.Z;
            double point3Z = pointL21.Z;
            double duct1Height = GetDiameterOrHeight(duct1);
            double duct1Width = GetDiameterOrWidth(duct1);
            double duct2Height = GetDiameterOrHeight(duct2);
            double duct2Width = GetDiameterOrWidth(duct2);
            // Sizes are sorted rather than kept per duct: each first ...Line value holds the
            // smaller size and each second holds the larger, whichever duct they come from. The
            // flush tests below therefore give the same answer in either argument order.
            double duct1WidthLine = duct1Width > duct2Width ? duct2Width : duct1Width;
            double duct2WidthLine = duct1Width < duct2Width ? duct2Width : duct1Width;
            double duct1HeightLine = duct1Height > duct2Height ? duct2Height : duct1Height;
            double duct2HeightLine = duct1Height < duct2Height ? duct2Height : duct1Height;
            ObmeMex obmemex = new ObmeMex(line1);
            // Same start elevation within 1e-06, so only horizontal alignment is tested in this
            // branch.
            if (Math.Abs(point1Z - point3Z) < 1e-06)
            {
                if (obmemex.IsParallel(line2, 0.0001))
                {
                    // Parallel with a GetDistance value under 0.0001 means the centerlines
                    // coincide, which is code 1.
                    if (obmemex.GetDistance(line2) < 0.0001)
                    {
                        result = 1;
                    }
                    else
                    {
                        // A side face is flush when half the smaller width plus the centre gap
                        // equals half the larger width. Example: widths 2 and 3 with a gap of 0.5
                        // give 1 + 0.5 - 1.5 = 0, so the result is 2.
                        if (Math.Abs(duct1WidthLine / 2 + obmemex.GetDistance(line2) - duct2WidthLine / 2) < 0.0001)
                        {
                            result = 2;
                        }
                    }
                }
                else
                {
                    // Non-parallel ducts at the same level report code 9.
                    if (Math.Abs(point1Z - point3Z) < 0.0001)
                    {
                        result = 9;
                    }
                }
            }
            else
            {
                if (obmemex.IsParallel(line2, 0.0001))
                {
                    // Treats the GetDistance value as the full gap between the centerlines and
                    // removes the elevation difference by Pythagoras to get the horizontal offset,
                    // then applies the side-face test. Example: gap 5 and elevation difference 3
                    // give an offset of 4; widths 2 and 10 then give 1 + 4 - 5 = 0.
                    if (Math.Abs(duct1WidthLine / 2 + Math.Sqrt((obmemex.GetDistance(line2) * obmemex.GetDistance(line2)) - ((Math.Abs(point1Z - point3Z) * Math.Abs(point1Z - point3Z)))) - duct2WidthLine / 2) < 0.0001)
                    {
                        // Vertical face test: half the smaller height plus the elevation
                        // difference must equal half the larger height. Example: heights 4 and 2
                        // at elevations 0 and 1 give 2/2 + 1 - 4/2 = 0.
                        if (Math.Abs(duct1HeightLine / 2 + Math.Abs(point1Z - point3Z) - duct2HeightLine / 2) < 0.0001)
                        {
                            // A lower duct that is also the taller one means the top faces share a
                            // level (code 3). In the example, duct1 at 0 with height 4 tops out at
                            // 2, and duct2 at 1 with height 2 also tops out at 2. A lower duct
                            // that is the shorter one means the bottoms share a level (code 4).
                            // Equal heights match neither test and leave 0.
                            if ((point1Z < point3Z && GetDiameterOrHeight(duct1) > GetDiameterOrHeight(duct2)) || (point1Z > point3Z && GetDiameterOrHeight(duct1) < GetDiameterOrHeight(duct2)))
                            {
                                result = 3;
                            }
                            else if ((point1Z < point3Z && GetDiameterOrHeight(duct1) < GetDiameterOrHeight(duct2)) || (point1Z > point3Z && GetDiameterOrHeight(duct1) > GetDiameterOrHeight(duct2)))
                            {
                                result = 4;
                            }
                        }
                        else
                        {
                            // Side faces flush without a vertical face match still reports code 2,
                            // as in the same-level branch.
                            result = 2;
                        }
                    }
                    else if (Math.Abs(duct1HeightLine / 2 + Math.Abs(point1Z - point3Z) - duct2HeightLine / 2) < 0.0001)
                    {
                        if ((point1Z < point3Z && GetDiameterOrHeight(duct1) > GetDiameterOrHeight(duct2)) || (point1Z > point3Z && GetDiameterOrHeight(duct1) < GetDiameterOrHeight(duct2)))
                        {
                            result = 5;
                        }
                        else if ((point1Z < point3Z && GetDiameterOrHeight(duct1) < GetDiameterOrHeight(duct2)) || (point1Z > point3Z && GetDiameterOrHeight(duct1) > GetDiameterOrHeight(duct2)))
                        {
                            result = 6;
                        }
                    }
                }
                else
                {
                    // Non-parallel ducts at different levels use the GetDPLineDistance value where
                    // the elevation difference was used before. The result is 7 when the lower
                    // duct is taller and 8 when it is shorter.
                    if (Math.Abs(duct1HeightLine / 2 + obmemex.GetDPLineDistance(line2) - duct2HeightLine / 2) < 0.0001)
                    {
                        if ((point1Z < point3Z && GetDiameterOrHeight(duct1) > GetDiameterOrHeight(duct2)) || (point1Z > point3Z && GetDiameterOrHeight(duct1) < GetDiameterOrHeight(duct2)))
                        {
                            result = 7;
                        }
                        else if ((point1Z < point3Z && GetDiameterOrHeight(duct1) < GetDiameterOrHeight(duct2)) || (point1Z > point3Z && GetDiameterOrHeight(duct1) > GetDiameterOrHeight(duct2)))
                        {
                            result = 8;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// 通过主风管修改连接cadapter的风管位置和放置点
        /// </summary>
        /// <param name="ductList">3根或4根风管</param>
        /// <param name="xyzList">连接端口的默认放置点</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Duct> ReorderConnectedDucts(List<Duct> ductList, ref List<XYZ> xyzList)
        {
            // Builds new lists instead of reordering in place. When no match is found for three or
            // four ducts, the input lists themselves are returned.
            List<Duct> reResultDuctList = new List<Duct>();
            List<XYZ> reResultxyzList = new List<XYZ>();
            // Indexes 0 to 2 are read before the count is checked, so at least three ducts and
            // three points are required. Each wrapper is built with its own duct's point, and its
            // GlobalPoint is what gets written out, so ducts and points move as pairs.
            HYPiping<Duct> duct1 = new HYPiping<Duct>(ductList[0], xyzList[0]);
            HYPiping<Duct> duct2 = new HYPiping<Duct>(ductList[1], xyzList[1]);
            HYPiping<Duct> duct3 = new HYPiping<Duct>(ductList[2], xyzList[2]);
            if (3 == ductList.Count)
            {
                // Three ducts: the duct that is on line with or parallel to duct1 forms the run
                // with it. The remaining duct is put first, followed by duct1 and its partner.
                // Example: if duct1 lines up with duct3, the order becomes duct2, duct1, duct3.
                if (duct1.IsPipingOnLine(duct2.Piping) || duct1.IsParallel(duct2.Piping))
                {
                    reResultDuctList.Add(duct3.Piping);
                    reResultDuctList.Add(duct1.Piping);
                    reResultDuctList.Add(duct2.Piping);
                    reResultxyzList.Add(duct3.GlobalPoint);
                    reResultxyzList.Add(duct1.GlobalPoint);
                    reResultxyzList.Add(duct2.GlobalPoint);
                }
                else
                {
                    if (duct1.IsPipingOnLine(duct3.Piping) || duct1.IsParallel(duct3.Piping))
                    {
                        reResultDuctList.Add(duct2.Piping);
                        reResultDuctList.Add(duct1.Piping);
                        reResultDuctList.Add(duct3.Piping);

                        reResultxyzList.Add(duct2.GlobalPoint);
                        reResultxyzList.Add(duct1.GlobalPoint);
                        reResultxyzList.Add(duct3.GlobalPoint);
                    }
                    else
                    {
                        // If duct1 has no partner the order is left untouched, even when duct2 and
                        // duct3 line up with each other.
                        reResultDuctList = ductList;
                        reResultxyzList = xyzList;
                    }
                }
            }
            else if (4 == ductList.Count)
            {
                HYPiping<Duct> duct4 = new HYPiping<Duct>(ductList[3], xyzList[3]);
                // Four ducts: only IsPipingOnLine is used here, not the parallel test. duct1 stays
                // first and its on-line partner moves to second place, and the other two follow in
                // their old relative order.
                if (duct1.IsPipingOnLine(duct2.Piping))
                {
                    reResultDuctList = ductList;
                    reResultxyzList = xyzList;
                }
                else if (duct1.IsPipingOnLine(duct3.Piping))
                {
                    reResultDuctList.Add(duct1.Piping);
                    reResultDuctList.Add(duct3.Piping);
                    reResultDuctList.Add(duct2.Piping);
                    reResultDuctList.Add(duct4.Piping);

                    reResultxyzList.Add(duct1.GlobalPoint);
                    reResultxyzList.Add(duct3.GlobalPoint);
                    reResultxyzList.Add(duct2.GlobalPoint);
                    reResultxyzList.Add(duct4.GlobalPoint);
                }
                else if (duct1.IsPipingOnLine(duct4.Piping))
                {
                    reResultDuctList.Add(duct1.Piping);
                    reResultDuctList.Add(duct4.Piping);
                    reResultDuctList.Add(duct2.Piping);
                    reResultDuctList.Add(duct3.Piping);

                    reResultxyzList.Add(duct1.GlobalPoint);
                    reResultxyzList.Add(duct4.GlobalPoint);
                    reResultxyzList.Add(duct2.GlobalPoint);
                    reResultxyzList.Add(duct3.GlobalPoint);
                }
                else
                {
                    reResultDuctList = ductList;
                    reResultxyzList = xyzList;
                }
            }
            // The caller's point list is replaced by the reordered one. For counts other than
            // three or four, both the returned ducts and the points come back empty.
            xyzList = reResultxyzList;
            return reResultDuctList;
        }

        /// <summary>
        /// 风管是否经过逻辑判断后放置连接端口
        /// </summary>
        /// <param name="ductList">风管数组</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateTeeFittings(List<Duct> ductList, List<XYZ> xyzList, ElementNode dctConnectElementNode)
        {
            // Nothing is placed when the first connector of the first duct is oval; the shapes of
            // the other ducts are not checked here.
            if (BradaDor.GetConnectorAll(ductList.ElementAt(0)).ElementAt(0).Shape != ConnectorProfileType.Oval)
            {
                ConnectDuctManage connectDuctStyleobj = new ConnectDuctManage();
                ConnectDuctStyle dctConnectStyle = ConnectDuctStyle.RectRectRect;
                List<string> dctConnectNameList = new List<string>();
                HYDuctConnect dctConnect = new HYDuctConnect();
                List<Duct> reResultDuctList = new List<Duct>();
                List<Duct> dctConnectDuctList = new List<Duct>();
                List<XYZ> dctConnectxyzList = new List<XYZ>();
                // Reordering has to come first: the ref call replaces xyzList, and every index
                // below relies on the order set there.
                reResultDuctList = ReorderConnectedDucts(ductList, ref xyzList);
                HYPiping<Duct> item1 = new HYPiping<Duct>(reResultDuctList.ElementAt(0));
                HYPiping<Duct> item2 = new HYPiping<Duct>(reResultDuctList.ElementAt(1));
                HYPiping<Duct> item3 = new HYPiping<Duct>(reResultDuctList.ElementAt(2));
                // Sizes and equivalent diameters are read up front. The three-duct tee branches
                // recompute them after a second reorder, and the four-duct branch reuses the first
                // three EQD values.
                double item1Height = item1.GetHeightOrDiameter();
                double item2Height = item2.GetHeightOrDiameter();
                double item3Height = item3.GetHeightOrDiameter();
                double item1Width = item1.GetWeightOrDiameter();
                double item2Width = item2.GetWeightOrDiameter();
                double item3Width = item3.GetWeightOrDiameter();
                double item1EQD = item1.GetDuctEQDiameter();
                double item2EQD = item2.GetDuctEQDiameter();
                double item3EQD = item3.GetDuctEQDiameter();
                // Sets that mix round and rectangular ducts match neither shape branch below, so
                // no tee is placed for them.
                if (reResultDuctList.Count == 3 && xyzList.Count == 3)
                {
                    if (item1.IsRect() && item2.IsRect() && item3.IsRect())
                    {
                        // No two ducts are on line or parallel, so a Y tee is placed with the
                        // RectRectRect3 fitting names.
                        if (!item1.IsPipingOnLine(item2.Piping) && !item1.IsParallel(item2.Piping) && !item1.IsPipingOnLine(item3.Piping) && !item1.IsParallel(item3.Piping) && !item3.IsPipingOnLine(item2.Piping) && !item3.IsParallel(item2.Piping))
                        {
                            dctConnectStyle = ConnectDuctStyle.RectRectRect3;
                            dctConnectNameList = connectDuctStyleobj.GetFittingNames(dctConnectStyle);
                            string tempdctConnectSubInstancePath = "";
                            dctConnect.NewTeeFittingY(reResultDuctList, xyzList, dctConnectNameList, ref tempdctConnectSubInstancePath);
                        }
                        else
                        {
                            // Rotates the list so that the two lined-up ducts come first and the
                            // branch, which ReorderConnectedDucts put at index 0, goes last. The
                            // points are rotated the same way.
                            dctConnectDuctList.Add(reResultDuctList.ElementAt(1));
                            dctConnectDuctList.Add(reResultDuctList.ElementAt(2));
                            dctConnectDuctList.Add(reResultDuctList.ElementAt(0));
                            dctConnectxyzList.Add(xyzList.ElementAt(1));
                            dctConnectxyzList.Add(xyzList.ElementAt(2));
                            dctConnectxyzList.Add(xyzList.ElementAt(0));
                            // The "T" seed is passed by ref to ReorderDuctsForAlignment, which
                            // returns the ducts in its own order. The string it leaves behind
                            // chooses NewTeeFittingT or NewTeeFittingF, and any other value places
                            // nothing.
                            string tempSubInstancePath = "T";
                            List<Duct> tempDctConnduct = ReorderDuctsForAlignment(dctConnectElementNode, dctConnectDuctList, ref dctConnectxyzList, ref tempSubInstancePath);
                            if ("T" == tempSubInstancePath)
                            {
                                item1 = new HYPiping<Duct>(tempDctConnduct.ElementAt(0));
                                item2 = new HYPiping<Duct>(tempDctConnduct.ElementAt(1));
                                item3 = new HYPiping<Duct>(tempDctConnduct.ElementAt(2));
                                item1Height = item1.GetHeightOrDiameter();
                                item2Height = item2.GetHeightOrDiameter();
                                item3Height = item3.GetHeightOrDiameter();
                                item1Width = item1.GetWeightOrDiameter();
                                item2Width = item2.GetWeightOrDiameter();
                                item3Width = item3.GetWeightOrDiameter();
                                item1EQD = item1.GetDuctEQDiameter();
                                item2EQD = item2.GetDuctEQDiameter();
                                item3EQD = item3.GetDuctEQDiameter();
                                // All three heights equal selects RectRectRect, otherwise
                                // RectRectRect2. The comparison is exact, so heights that differ
                                // only by rounding count as different.
                                if (item1Height == item2Height && item2Height == item3Height && item1Height == item3Height)
                                {
                                    dctConnectStyle = ConnectDuctStyle.RectRectRect;
                                    dctConnectNameList = connectDuctStyleobj.GetFittingNames(dctConnectStyle);
                                    string tempdctConnectSubInstancePath = "";
                                    dctConnect.NewTeeFittingT(tempDctConnduct, dctConnectxyzList, dctConnectNameList, ref tempdctConnectSubInstancePath);
                                }
                                else
                                {
                                    dctConnectStyle = ConnectDuctStyle.RectRectRect2;
                                    dctConnectNameList = connectDuctStyleobj.GetFittingNames(dctConnectStyle);
                                    string tempdctConnectSubInstancePath = "";
                                    dctConnect.NewTeeFittingT(tempDctConnduct, dctConnectxyzList, dctConnectNameList, ref tempdctConnectSubInstancePath);
                                }
                            }
                            else if ("F" == tempSubInstancePath)
                            {
                                item1 = new HYPiping<Duct>(tempDctConnduct.ElementAt(0));
                                item2 = new HYPiping<Duct>(tempDctConnduct.ElementAt(1));
                                item3 = new HYPiping<Duct>(tempDctConnduct.ElementAt(2));
                                item1Height = item1.GetHeightOrDiameter();
                                item2Height = item2.GetHeightOrDiameter();
                                item3Height = item3.GetHeightOrDiameter();
                                item1Width = item1.GetWeightOrDiameter();
                                item2Width = item2.GetWeightOrDiameter();
                                item3Width = item3.GetWeightOrDiameter();
                                item1EQD = item1.GetDuctEQDiameter();
                                item2EQD = item2.GetDuctEQDiameter();
                                item3EQD = item3.GetDuctEQDiameter();
                                // Equal heights select RectRect2Rect, otherwise Rect2RectRect;
                                // both are placed through NewTeeFittingF.
                                if (item1Height == item3Height && item1Height == item2Height && item3Height == item2Height)
                                {
                                    dctConnectStyle = ConnectDuctStyle.RectRect2Rect;
                                    dctConnectNameList = connectDuctStyleobj.GetFittingNames(dctConnectStyle);
                                    string tempdctConnectSubInstancePath = "";
                                    dctConnect.NewTeeFittingF(tempDctConnduct, dctConnectxyzList, dctConnectNameList, ref tempdctConnectSubInstancePath);
                                }
                                else
                                {
                                    dctConnectStyle = ConnectDuctStyle.Rect2RectRect;
                                    dctConnectNameList = connectDuctStyleobj.GetFittingNames(dctConnectStyle);
                                    string tempdctConnectSubInstancePath = "";
                                    dctConnect.NewTeeFittingF(tempDctConnduct, dctConnectxyzList, dctConnectNameList, ref tempdctConnectSubInstancePath);
                                }
                            }
                        }
                    }
                    else if (!item1.IsRect() && !item2.IsRect() && !item3.IsRect())
                    {
                        if (!item1.IsPipingOnLine(item2.Piping) && !item1.IsParallel(item2.Piping) && !item1.IsPipingOnLine(item3.Piping) && !item1.IsParallel(item3.Piping) && !item3.IsPipingOnLine(item2.Piping) && !item3.IsParallel(item2.Piping))
                        {
                            dctConnectStyle = ConnectDuctStyle.RoundRoundRound;
                            dctConnectNameList = connectDuctStyleobj.GetFittingNames(dctConnectStyle);
                            string tempdctConnectSubInstancePath = "";
                            dctConnect.NewTeeFittingY(reResultDuctList, xyzList, dctConnectNameList, ref tempdctConnectSubInstancePath);
                        }
                        else
                        {
                            // Round ducts with a lined-up pair choose between RoundRoundRound2 and
                            // RoundRoundRound3 by the IsVertical test on the first two location
                            // lines. Both styles use NewTeeFittingT with the lists from
                            // ReorderConnectedDucts, with no second reorder.
                            ObmeMex tempitem1 = new ObmeMex(item1.GetLocationCurve() as AD2DLine);
                            ObmeMex tempitem2 = new ObmeMex(item2.GetLocationCurve() as AD2DLine);
                            if (tempitem1.IsVertical(tempitem2.Line))
                            {
                                dctConnectStyle = ConnectDuctStyle.RoundRoundRound2;
                                dctConnectNameList = connectDuctStyleobj.GetFittingNames(dctConnectStyle);
                                string tempdctConnectSubInstancePath = "";
                                dctConnect.NewTeeFittingT(reResultDuctList, xyzList, dctConnectNameList, ref tempdctConnectSubInstancePath);
                            }
                            else
                            {
                                dctConnectStyle = ConnectDuctStyle.RoundRoundRound3;
                                dctConnectNameList = connectDuctStyleobj.GetFittingNames(dctConnectStyle);
                                string tempdctConnectSubInstancePath = "";
                                dctConnect.NewTeeFittingT(reResultDuctList, xyzList, dctConnectNameList, ref tempdctConnectSubInstancePath);
                            }
                        }
                    }
                }
                // This is a separate check rather than an else, but the two counts exclude each
                // other, so at most one of the two blocks runs.
                if (reResultDuctList.Count == 4 && xyzList.Count == 4)
                {
                    HYPiping<Duct> item4 = new HYPiping<Duct>(reResultDuctList.ElementAt(3));
                    double item4EQD = item4.GetDuctEQDiameter();
                    List<double> eqdList = new List<double>();
                    eqdList.Add(item1EQD);
                    eqdList.Add(item2EQD);
                    eqdList.Add(item3EQD);
                    eqdList.Add(item4EQD);
                    List<Duct> crossDuctList = new List<Duct>();
                    List<XYZ> crossXyzList = new List<XYZ>();
                    // The duct with the largest equivalent diameter goes first, followed by the
                    // other duct of its index pair (0-1 or 2-3), then the remaining two. Ties are
                    // settled by testing item4, item3, item2, item1 in that order. Example: EQDs
                    // 1, 1, 2, 2 select item4 and give the order 4, 3, 2, 1.
                    if (item4EQD == eqdList.Max())
                    {
                        crossDuctList.Add(reResultDuctList.ElementAt(3));
                        crossDuctList.Add(reResultDuctList.ElementAt(2));
                        crossDuctList.Add(reResultDuctList.ElementAt(1));
                        crossDuctList.Add(reResultDuctList.ElementAt(0));
                        crossXyzList.Add(xyzList.ElementAt(3));
                        crossXyzList.Add(xyzList.ElementAt(2));
                        crossXyzList.Add(xyzList.ElementAt(1));
                        crossXyzList.Add(xyzList.ElementAt(0));
                    }
                    else if (item3EQD == eqdList.Max())
                    {
                        crossDuctList.Add(reResultDuctList.ElementAt(2));
                        crossDuctList.Add(reResultDuctList.ElementAt(3));
                        crossDuctList.Add(reResultDuctList.ElementAt(1));
                        crossDuctList.Add(reResultDuctList.ElementAt(0));
                        crossXyzList.Add(xyzList.ElementAt(2));
                        crossXyzList.Add(xyzList.ElementAt(3));
                        crossXyzList.Add(xyzList.ElementAt(1));
                        crossXyzList.Add(xyzList.ElementAt(0));
                    }
                    else if (item2EQD == eqdList.Max())
                    {
                        crossDuctList.Add(reResultDuctList.ElementAt(1));
                        crossDuctList.Add(reResultDuctList.ElementAt(0));
                        crossDuctList.Add(reResultDuctList.ElementAt(2));
                        crossDuctList.Add(reResultDuctList.ElementAt(3));
                        crossXyzList.Add(xyzList.ElementAt(1));
                        crossXyzList.Add(xyzList.ElementAt(0));
                        crossXyzList.Add(xyzList.ElementAt(2));
                        crossXyzList.Add(xyzList.ElementAt(3));
                    }
                    else if (item1EQD == eqdList.Max())
                    {
                        crossDuctList.Add(reResultDuctList.ElementAt(0));
                        crossDuctList.Add(reResultDuctList.ElementAt(1));
                        crossDuctList.Add(reResultDuctList.ElementAt(2));
                        crossDuctList.Add(reResultDuctList.ElementAt(3));
                        crossXyzList.Add(xyzList.ElementAt(0));
                        crossXyzList.Add(xyzList.ElementAt(1));
                        crossXyzList.Add(xyzList.ElementAt(2));
                        crossXyzList.Add(xyzList.ElementAt(3));
                    }
                    string dctConnectSubInstancePath = "";
                    // Only the first three ducts decide the shape: all rectangular gives
                    // RectRectRect4, and anything else gives RoundRoundRound4.
                    if (item1.IsRect() && item2.IsRect() && item3.IsRect())
                    {
                        dctConnectStyle = ConnectDuctStyle.RectRectRect4;
                    }
                    else
                    {
                        dctConnectStyle = ConnectDuctStyle.RoundRoundRound4;
                    }
                    dctConnectNameList = connectDuctStyleobj.GetFittingNames(dctConnectStyle);
                    // crossDuctList and crossXyzList stay index-aligned because each branch adds
                    // ducts and points in the same order.
                    dctConnect.NewCrossFitting(crossDuctList, crossXyzList, dctConnectNameList, ref dctConnectSubInstancePath);
                }
            }
        }
    }
}
