/*
 * Partial part of the duct alignment class that holds its alignment operations. The vertical
 * alignments (top, middle, bottom) read the offset and half height of a reference duct, then set
 * the offset of each target duct inside one sub-transaction. The horizontal alignments (edge,
 * wall) flatten a line through the duct and a target line to Z = 0, take their XY distance and
 * direction from ObmeMex, and move the duct's location curve by that amount. Most public methods
 * catch any exception and return false, and their finally block rolls back a sub-transaction left
 * started. Private helpers build a duct direction line, search a wall's solid edges, and
 * recursively collect straight fittings from an element-node tree.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管对齐类
    /// </summary>
    public partial class HYDuctAlignment
    {


        /// <summary>
        /// Walks an ElementNode tree depth-first, following Next and then each SubElementNode, and
        /// appends only duct fittings that have exactly two connectors, all lying flat in XY, that
        /// the helper reports as aligned. A fitting that fails these tests returns at once, so its
        /// Next and sub-nodes are never visited. Non-fitting nodes add nothing but are still
        /// traversed. The same list object is filled at every level and returned.
        /// </summary>
        private List<ElementNode> CollectAlignedElements(ElementNode e, ref List<ElementNode> eleList)
        {
            SoldeDexorHelper helper = new SoldeDexorHelper();
            if (e == null)
            {
                return eleList;
            }
            // Reading Category throws for an element without a category. That includes the null
            // node's Element, but the guard above stops a null node.
            BuiltInCategory category = (BuiltInCategory)e.Element.Category.Id.IntegerValue;
            int count = 0;
            if (category == BuiltInCategory.OST_DuctFitting)
            {
                List<Connector> connectors = BradaDor.GetElementAllConnector(e.Element);
                bool isXYVertical = true;
                bool isAlign = false;
                foreach (Connector c in connectors)
                {
                    count++;
                    // A non-zero Z in a connector's BasisZ means the connector does not face
                    // horizontally. One such connector rejects the fitting and ends this branch of
                    // the walk.
                    if (c.CoordinateSystem.BasisZ.Z != 0)
                    {
                        isXYVertical = false;
                        return eleList;
                    }
                }
                // Only a two-connector fitting is tested for alignment. With 0 or 1 connectors
                // isAlign stays false, so the next check rejects it just as it rejects tees and
                // crosses with more than 2.
                if (count == 2)
                {
                    isAlign = helper.twoConnectorIsAlign(connectors.ElementAt(0), connectors.ElementAt(1));
                }
                if (count > 2 || !isAlign)
                {
                    return eleList;
                }
                if (isXYVertical & isAlign)
                {
                    eleList.Add(e);
                }
            }
            // Traversal order is the Next chain first, then each sub-node in order, so the list is
            // filled in that order.
            if (e.Next != null)
            {
                CollectAlignedElements(e.Next, ref eleList);
            }
            if (e.SubElementNode != null)
            {
                foreach (ElementNode c in e.SubElementNode)
                {
                    CollectAlignedElements(c, ref eleList);
                }
            }
            return eleList;
        }
        /// <summary>
        /// 风管中心线对齐到一个点
        /// </summary>
        public bool DuctAlignmentCentLine(Duct duct, double high)
        {
            bool result = false;
            SubTransaction subTransaction = null;
            try
            {
                // The ArgumentNullException is thrown inside the try, so the catch below turns a
                // null duct into a false result instead of passing the exception up.
                if (duct == null)
                {
                    throw new ArgumentNullException("参数不能为空（参数为null）");
                }
                Document mDoc = duct.Document;
                HYPiping<Duct> ductFromDoc = new HYPiping<Duct>(duct);
                subTransaction = new SubTransaction(mDoc);
                subTransaction.Start();
                subTransaction.Commit();
                return result;
            }
            catch (Exception ex)
            {
                result = false;
                return result;
            }
            finally
            {
                // A sub-transaction is still Started here only when an exception came after Start
                // and before Commit. Rolling it back leaves the enclosing transaction without
                // partial changes.
                if (subTransaction != null && TransactionStatus.Started == subTransaction.GetStatus())
                {
                    subTransaction.RollBack();
                }
            }


        }
        /// <summary>
        /// 同侧对齐
        /// </summary>
        public bool DuctAlignmentEdge(Line line, Duct listDuct, XYZ xyz)
        {
            // Moves the duct sideways so that a unit-length line through xyz, running in the
            // duct's direction, lands on the given line in plan.
            SubTransaction subTransaction = null;
            try
            {
                if (listDuct == null)
                {
                    throw new ArgumentNullException("参数不能为空（参数为null）");
                }
                subTransaction = new SubTransaction(listDuct.Document);
                subTransaction.Start();
                HYPiping<Duct> pipe = new HYPiping<Duct>(listDuct);
                // The direction runs from the end connector to the start connector. Only its line
                // matters here, since the offset vector comes from ObmeMex.
                XYZ v = (pipe.StartConnector.Origin - pipe.EndConnector.Origin).Normalize();
                Line middleLine = new ObmeMex(xyz, xyz + 1 * v).Line;
                ObmeMex middle = new ObmeMex(middleLine.GetHYEndPoint(0), middleLine.GetHYEndPoint(1));
                ObmeMex tempLine = new ObmeMex(line);
                XYZ middleP1 = middle.Line.GetEndPoint(0);
                XYZ middleP2 = middle.Line.GetEndPoint(1);
                XYZ lP1 = tempLine.Line.GetEndPoint(0);
                XYZ lP2 = tempLine.Line.GetEndPoint(1);
                // Both lines are dropped to Z = 0 so that distance and direction are measured in
                // plan only. The duct keeps its elevation because the move vector comes from these
                // flattened lines.
                XYZ middleP1Global = new XYZ(middleP1.X, middleP1.Y, 0);
                XYZ middleP2Global = new XYZ(middleP2.X, middleP2.Y, 0);
                XYZ lineP1Global = new XYZ(lP1.X, lP1.Y, 0);
                XYZ lineP2Global = new XYZ(lP2.X, lP2.Y, 0);
                ObmeMex middleGlobal = new ObmeMex(middleP1Global, middleP2Global);
                ObmeMex lineGlobal = new ObmeMex(lineP1Global, lineP2Global);
                double d = middleGlobal.GetXYDistance(lineGlobal.Line, 0.0001);
                XYZ xYVector = lineGlobal.GetXYVector(middleGlobal.Line, 0.0001);
                // Move shifts the whole location curve rigidly by d times the XY vector. Its
                // result is what the method returns after the commit.
                bool result = (pipe.Piping.Location as LocationCurve).Move(d * xYVector);
                subTransaction.Commit();
                return result;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (subTransaction != null && TransactionStatus.Started == subTransaction.GetStatus())
                {
                    subTransaction.RollBack();
                }
            }
        }
        /// <summary>
        /// 顶部对齐
        /// </summary>
        /// <param name="duct">当前风管</param>
        /// <param name="ducts">以该风管的为对齐的参考</param>
        public bool DuctAlignmentTop(Duct duct, IList<Duct> ducts)
        {
            SubTransaction subTransaction = null;
            try
            {
                // A null ducts list throws NullReferenceException on Count. Like the explicit
                // throw, it is caught and gives false.
                if (ducts.Count < 1 || duct == null)
                {
                    throw new ArgumentNullException("参数不能为空（参数为null）");
                }
                Document mDoc = ducts[0].Document;
                // The reference duct only supplies values. The same duct may also appear in ducts,
                // and then it is set to its own offset again.
                HYPiping<Duct> swapDuct = new HYPiping<Duct>(duct);
                double swapOffSet = swapDuct.GetOffSet();
                double swapHeight = swapDuct.GetHeightOrDiameter() / 2;
                double ductHeight = 0d;
                HYPiping<Duct>[] dcs = new HYPiping<Duct>[ducts.Count];
                for (int i = 0; i < ducts.Count; i++)
                {
                    dcs[i] = new HYPiping<Duct>(ducts[i]);
                }
                subTransaction = new SubTransaction(mDoc);
                subTransaction.Start();
                for (int i = 0; i < dcs.Count(); i++)
                {
                    // Keeps offset plus half height equal to the reference's. Example: reference
                    // offset 10 and height 2 (half 1), target height 1 (half 0.5), giving 10 + (1
                    // − 0.5) = 10.5, so 10.5 + 0.5 = 10 + 1.
                    ductHeight = swapOffSet + (swapHeight - dcs[i].GetHeightOrDiameter() / 2);
                    dcs[i].SetOffSet(ductHeight);
                }
                bool result = true;
                subTransaction.Commit();
                return result;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (subTransaction != null && TransactionStatus.Started == subTransaction.GetStatus())
                {
                    subTransaction.RollBack();
                }
            }
        }

        /// <summary>
        /// 中部对齐
        /// </summary>
        /// <param name="duct">当前风管</param>
        /// <param name="ducts">以该风管的为对齐的参考</param>
        public bool DuctAlignmentMiddle(Duct duct, IList<Duct> ducts)
        {
            SubTransaction subTransaction = null;
            try
            {

                if (ducts.Count < 1 || duct == null)
                {
                    throw new ArgumentNullException("参数不能为空（参数为null）");
                }
                Document mDoc = ducts[0].Document;
                HYPiping<Duct> swapDuct = new HYPiping<Duct>(duct);
                double swapOffSet = swapDuct.GetOffSet();
                double swapHeight = swapDuct.GetHeightOrDiameter() / 2;
                double ductHeight = 0d;
                HYPiping<Duct>[] dcs = new HYPiping<Duct>[ducts.Count];
                for (int i = 0; i < ducts.Count; i++)
                {
                    dcs[i] = new HYPiping<Duct>(ducts[i]);
                }
                subTransaction = new SubTransaction(mDoc);
                subTransaction.Start();
                for (int i = 0; i < dcs.Count(); i++)
                {
                    // Every target gets the reference's offset unchanged, whatever its own height.
                    ductHeight = swapOffSet;
                    dcs[i].SetOffSet(ductHeight);
                }
                bool result = true;
                subTransaction.Commit();
                return result;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (subTransaction != null && TransactionStatus.Started == subTransaction.GetStatus())
                {
                    subTransaction.RollBack();
                }


            }
        }

        /// <summary>
        /// 底部对齐
        /// </summary>
        public bool DuctAlignmentBottom(Duct duct, IList<Duct> ducts)
        {
            SubTransaction subTransaction = null;
            try
            {
                if (ducts.Count < 1 || duct == null)
                {
                    throw new ArgumentNullException("参数不能为空（参数为null）");
                }
                Document mDoc = ducts[0].Document;
                HYPiping<Duct> swapDuct = new HYPiping<Duct>(duct);
                double swapOffSet = swapDuct.GetOffSet();
                double swapHeight = swapDuct.GetHeightOrDiameter() / 2;
                double ductHeight = 0d;
                HYPiping<Duct>[] dcs = new HYPiping<Duct>[ducts.Count];
                for (int i = 0; i < ducts.Count; i++)
                {
                    dcs[i] = new HYPiping<Duct>(ducts[i]);
                }
                subTransaction = new SubTransaction(mDoc);
                subTransaction.Start();
                for (int i = 0; i < dcs.Count(); i++)
                {
                    // Keeps offset minus half height equal to the reference's. Example: reference
                    // offset 10, half height 1, target half height 0.5, giving 10 − (1 − 0.5) =
                    // 9.5, so 9.5 − 0.5 = 10 − 1.
                    ductHeight = swapOffSet - (swapHeight - dcs[i].GetHeightOrDiameter() / 2);
                    dcs[i].SetOffSet(ductHeight);
                }
                bool result = true;
                subTransaction.Commit();
                return result;
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                if (subTransaction != null && TransactionStatus.Started == subTransaction.GetStatus())
                {
                    subTransaction.RollBack();
                }
            }
        }

        /// <summary>
        /// Moves the duct in plan toward a wall point so that it ends up width short of it. Unlike
        /// the other public methods it opens no sub-transaction and catches nothing, so the caller
        /// must already have a transaction open for Move to modify the document.
        /// </summary>
        public bool DuctAlignmentWall(Duct duct, XYZ ductGlobal, XYZ wallGlobal, double width)
        {
            bool result = false;

            // This constructor also takes the picked point on the duct, which is later read back
            // as GlobalPoint to anchor the reference line.
            HYPiping<Duct> pipe = new HYPiping<Duct>(duct, ductGlobal);

            XYZ v = (pipe.StartConnector.Origin - pipe.EndConnector.Origin).Normalize();

            Line mline = Line.CreateBound(pipe.GlobalPoint, pipe.GlobalPoint + 1 * v);
            ObmeMex middle = new ObmeMex(mline.GetHYEndPoint(0), mline.GetHYEndPoint(1));
            // The wall-side line runs through wallGlobal parallel to the duct, so both lines share
            // one direction and their XY distance is the gap between them.
            Curve curve2 = CreateDuctDirectionLine(duct, wallGlobal);
            ObmeMex tempLine = new ObmeMex(curve2.GetHYEndPoint(0), curve2.GetHYEndPoint(1));
            double d = tempLine.GetXYDistance(middle.Line, 0.0001);
            XYZ xyV = tempLine.GetXYVector(middle.Line, 0.0001);
            // Subtracting width stops the duct short of the wall line. For example, d = 3 and
            // width = 0.5 moves it 2.5 along xyV.
            bool moveResult = (pipe.Piping.Location as LocationCurve).Move((d - width) * xyV);
            if (moveResult)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Returns an edge of the wall's solids that passes within 0.0001 of the point, lifted to
        /// the wall's base height, or null when none does.
        /// </summary>
        private Curve FindWallEdgeCurve(Wall wall, XYZ xyz)
        {
            Curve targetCurve = null;
            // The search point uses the level elevation plus the wall base offset as Z. Only edges
            // that pass within 0.0001 of that point match.
            double elevation = wall.get_Parameter(BuiltInParameter.WALL_BASE_OFFSET).AsDouble();
            // Without a resolvable level, only the base offset is used as Z.
            Level baseLevel = wall.Document.GetElement(wall.LevelId) as Level;
            if (baseLevel != null)
            {
                elevation += baseLevel.ProjectElevation;
            }
            XYZ p = new XYZ(xyz.X, xyz.Y, elevation);
            // ComputeReferences is set so the returned geometry carries references that the edges
            // can be tied back to.
            Options opt = new Options
            {
                ComputeReferences = true
            };
            foreach (GeometryObject gObject in new HYElement(wall).GetGeometry(opt))
            {
                if (gObject is Solid)
                {
                    foreach (Edge edge in (gObject as Solid).Edges)
                    {

                        if (edge.AsCurve().Distance(p) < 0.0001)
                        {
                            targetCurve = edge.AsCurve();
                            // This break leaves only the edge loop. A later solid with a matching
                            // edge overwrites targetCurve, so the result comes from the last solid
                            // that has a match.
                            break;
                        }
                    }
                }
            }
            return targetCurve;
        }

        /// <summary>
        /// Builds a line of length 1 from the given point in the duct's end-to-start direction,
        /// used as a plan-view line parallel to the duct.
        /// </summary>
        private Curve CreateDuctDirectionLine(Duct duct, XYZ ductGlobal)
        {
            HYPiping<Duct> pipe = new HYPiping<Duct>(duct);

            XYZ v = (pipe.StartConnector.Origin - pipe.EndConnector.Origin).Normalize();

            XYZ end = ductGlobal + 1 * v;
            return Line.CreateBound(ductGlobal, end);
        }
    }
}
