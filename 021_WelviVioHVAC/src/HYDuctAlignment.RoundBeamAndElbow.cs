/*
 * Reroutes ducts in a Revit model. DuctRoundBeam lifts the stretch of one duct between two picked
 * points by splitting it, adding raised segments and joining them with elbows. NewDuctElbowPIANYI
 * cuts two different ducts at picked points and runs each on to the point where their lines cross.
 * Each edit runs inside a SubTransaction, so an outer Transaction must already be open. Changes
 * are rolled back if the work does not reach a commit. CopyParameters gives each new duct the
 * writable values of the duct it replaces, and CollectNodes gathers an element-node tree into one
 * list.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Controls;
using WelviVio.HVAC;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using static WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Mechanical.Duct>;
using HYDuctPiping = WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Mechanical.Duct>;

namespace WelviVio.HVAC
{
    public partial class HYDuctAlignment
    {
        #region Geometry
        /// <summary>
        /// 두 점의 중간점을 반환
        /// </summary>
        XYZ MidPoint(XYZ xyz1, XYZ xyz2)
        {
            // Averages each coordinate, e.g. (0,0,0) and (2,4,6) give (1,2,3).
            return new XYZ((xyz1.X + xyz2.X) / 2, (xyz1.Y + xyz2.Y) / 2, (xyz1.Z + xyz2.Z) / 2);
        }

        /// <summary>
        /// 요소의 중심점을 반환    
        /// </summary>
        XYZ DuctMidPoint(Duct duct1)
        {
            // Assumes the duct is placed by a LocationCurve. It averages the two end points, which
            // is the true middle only for a straight duct.
            XYZ start = ((duct1.Location as LocationCurve).Curve).GetHYEndPoint(0);
            XYZ end = ((duct1.Location as LocationCurve).Curve).GetHYEndPoint(1);
            return new XYZ((start.X + end.X) / 2, (start.Y + end.Y) / 2, (start.Z + end.Z) / 2);
        }

        /// <summary>
        /// 선택한 두 점 사이의 덕트를 수직으로 오프셋하여 엘보로 우회
        /// </summary>
        public bool DuctRoundBeam(IList<Duct> ducts, IList<XYZ> xyzs, double offSet, double angle)
        {
            SubTransaction subTrans = null;
            try
            {
                // Both picks must name the same duct and two points must be given. Otherwise an
                // exception is thrown before any model change.
                if (ducts.Count < 2 || xyzs.Count < 2) { throw new ArgumentNullException(FunctionName.DuctRoundBeam); }
                if (ducts[0].Id != ducts[1].Id) { throw new ArgumentNullException(FunctionName.DuctRoundBeam); }
                // A zero offset leaves the model untouched but still reports success.
                if (0 == offSet) { return true; }

                double tan = Math.Tan(angle);
                // The slope length is the horizontal run needed to climb offSet at the given
                // angle. A tangent below 0.0001 sets length to 0, giving a straight vertical jog.
                // For example, offSet 2 at π/4 gives tan 1 and length 2.
                if (tan < 0.0001) { tan = 0; }
                double length = 0;
                if (0 != tan) { length = Math.Abs(offSet / tan); }
                if (Math.Abs(length) < 0.0001) { length = 0; }
                // Both slopes must fit between the picks. With length 2, picks 3 apart fail
                // because 2*2 >= 3, and the method returns false before any transaction exists.
                if (length * 2 >= xyzs[0].DistanceTo(xyzs[1])) { return false; }

                Document doc = ducts[0].Document;
                HYDuctPiping piping = new HYDuctPiping(ducts[0]);
                subTrans = new SubTransaction(doc);
                subTrans.Start();
                // The picks are projected onto the duct's curve. If neither projection lands on it
                // there is nothing to reroute, and the throw is rolled back in finally.
                if (!piping.IsPointOnPipingCurve(piping.GetProject(xyzs[0], true)) && !piping.IsPointOnPipingCurve(piping.GetProject(xyzs[1], true)))
                {
                    throw new Exception(XYMessage.NotSelectPipeLine);
                }

                // Only the second pick lies on the duct. The jog starts there and runs toward
                // whichever connector end is nearer the first pick.
                if (!piping.IsPointOnPipingCurve(piping.GetProject(xyzs[0], true)) && piping.IsPointOnPipingCurve(piping.GetProject(xyzs[1], true)))
                {
                    XYZ xyz1 = piping.StartConnector.Origin;
                    XYZ xyz2 = piping.EndConnector.Origin;
                    var size = piping.Piping.DuctType;
                    XYZ pos1 = piping.GetGlobalOnCenterLinePoint(xyzs[1]);
                    XYZ xyzo1 = null;
                    // xyzo1 is the connector closer to xyzs[0]. direct1 points from the split
                    // point toward it.
                    if (xyzs[0].DistanceTo(xyz2) > xyzs[0].DistanceTo(xyz1)) { xyzo1 = xyz1; }
                    else { xyzo1 = xyz2; }
                    XYZ direct1 = (xyzo1 - pos1).Normalize();
                    XYZ pos2 = new XYZ();
                    XYZ pos3 = new XYZ();
                    // pos2 is the top of the rise and pos3 lies past the chosen end, both lifted
                    // by offSet. For example, pos1 at x=0, end at x=10, length 2 and offSet 3 give
                    // pos2 (2,0,3) and pos3 (12,0,3).
                    pos2 = pos1 + direct1 * length + offSet * XYZ.BasisZ;
                    pos3 = xyzo1 + direct1 * length + offSet * XYZ.BasisZ;
                    var ducts2 = piping.Separate(pos1);
                    // Regenerate so the split pieces have current geometry before they are used as
                    // templates.
                    doc.Regenerate();
                    Duct duct1 = BradaDor.NewDuct(ducts2[0], pos1, pos2);
                    Duct duct2 = BradaDor.NewDuct(ducts2[1], pos2, pos3);

                    // CopyParameters takes the source first and the target second.
                    this.CopyParameters(ducts2[0], duct1, doc);
                    this.CopyParameters(ducts2[1], duct2, doc);

                    HYDuctPiping pip1 = new HYDuctPiping(duct1);
                    HYDuctPiping pip2 = new HYDuctPiping(duct2);
                    // Handles a rectangular rise (pip1 vertical). If the raised run lies along X,
                    // the rise is turned 90°. Otherwise, unless the run lies along Y, it is turned
                    // by π/2 minus the run's angle to X; a run at 30° gives 60°.
                    if (pip1.IsZAxis() && pip1.IsRect() && pip2.IsXAxis()) { pip1.Rotate90(); }
                    else if (pip1.IsZAxis() && pip1.IsRect() && !pip2.IsYAxis())
                    {
                        double theta1 = pip2.GetXAxisAngle();
                        pip1.Rotate((Math.PI / 2) - theta1);
                    }

                    HYDuctConnect pipCon = new HYDuctConnect();
                    Duct fisty = null;
                    Duct second = null;
                    // D and S compare X only: the X of the midpoint of ducts2[0] (for D) or of
                    // duct2 (for S), minus the X where duct1 starts. For example, a start at X=5,
                    // ducts2[0] mid at X=2 (D=-3) and duct2 mid at X=7 (S=2) give a negative
                    // product, so ducts2[0] is kept and ducts2[1] is deleted.
                    double D = ((ducts2[0].Location as LocationCurve).Curve).GetHYEndPoint(0).X / 2 + ((ducts2[0].Location as LocationCurve).Curve).GetHYEndPoint(1).X / 2 - ((duct1.Location as LocationCurve).Curve).GetHYEndPoint(0).X;
                    double S = ((duct2.Location as LocationCurve).Curve).GetHYEndPoint(0).X / 2 + ((duct2.Location as LocationCurve).Curve).GetHYEndPoint(1).X / 2 - ((duct1.Location as LocationCurve).Curve).GetHYEndPoint(0).X;
                    if (D * S < 0)
                    {
                        fisty = ducts2[0];
                        second = ducts2[1];
                    }
                    else
                    {
                        fisty = ducts2[1];
                        second = ducts2[0];
                    }
                    // Elbows are placed in order: kept piece to rise, then rise to raised run.
                    pipCon.NewElbowFitting(new List<Duct>() { fisty, duct1 });
                    pipCon.NewElbowFitting(new List<Duct>() { duct1, duct2 });

                    // Deleted only after the elbows exist, so the fittings join the kept pieces.
                    doc.Delete(second.Id);

                    subTrans.Commit();
                    doc.Regenerate();
                    return true;
                }

                // Mirrors the branch above with the picks' roles swapped: the jog starts at the
                // first pick and heads toward the connector nearer the second pick.
                if (piping.IsPointOnPipingCurve(piping.GetProject(xyzs[0], true)) && !piping.IsPointOnPipingCurve(piping.GetProject(xyzs[1], true)))
                {
                    XYZ xyz1 = piping.StartConnector.Origin;
                    XYZ xyz2 = piping.EndConnector.Origin;
                    var size = piping.Piping.DuctType;
                    XYZ pos1 = piping.GetGlobalOnCenterLinePoint(xyzs[0]);
                    XYZ xyzo1 = null;
                    if (xyzs[1].DistanceTo(xyz2) > xyzs[1].DistanceTo(xyz1)) { xyzo1 = xyz1; }
                    else { xyzo1 = xyz2; }
                    XYZ direct1 = (xyzo1 - pos1).Normalize();
                    XYZ pos2 = new XYZ();
                    XYZ pos3 = new XYZ();
                    pos2 = pos1 + direct1 * length + offSet * XYZ.BasisZ;
                    pos3 = xyzo1 + direct1 * length + offSet * XYZ.BasisZ;
                    var ducts2 = piping.Separate(pos1);
                    doc.Regenerate();
                    Duct duct1 = BradaDor.NewDuct(ducts2[0], pos1, pos2);
                    Duct duct2 = BradaDor.NewDuct(ducts2[1], pos2, pos3);

                    this.CopyParameters(ducts2[0], duct1, doc);
                    this.CopyParameters(ducts2[1], duct2, doc);

                    HYDuctPiping pip1 = new HYDuctPiping(duct1);
                    HYDuctPiping pip2 = new HYDuctPiping(duct2);
                    if (pip1.IsZAxis() && pip1.IsRect() && pip2.IsXAxis()) { pip1.Rotate90(); }
                    else if (pip1.IsZAxis() && pip1.IsRect() && !pip2.IsYAxis()) { var theta1 = pip2.GetXAxisAngle(); pip1.Rotate((Math.PI / 2) - theta1); }

                    HYDuctConnect pipCon = new HYDuctConnect();
                    Duct fisty = null;
                    Duct second = null;
                    double D = ((ducts2[0].Location as LocationCurve).Curve).GetHYEndPoint(0).X / 2 + ((ducts2[0].Location as LocationCurve).Curve).GetHYEndPoint(1).X / 2 - ((duct1.Location as LocationCurve).Curve).GetHYEndPoint(0).X;
                    double S = ((duct2.Location as LocationCurve).Curve).GetHYEndPoint(0).X / 2 + ((duct2.Location as LocationCurve).Curve).GetHYEndPoint(1).X / 2 - ((duct1.Location as LocationCurve).Curve).GetHYEndPoint(0).X;
                    if (D * S < 0)
                    {
                        fisty = ducts2[0];
                        second = ducts2[1];
                    }
                    else
                    {
                        fisty = ducts2[1];
                        second = ducts2[0];
                    }

                    pipCon.NewElbowFitting(new List<Duct>() { fisty, duct1 });
                    pipCon.NewElbowFitting(new List<Duct>() { duct1, duct2 });
                    doc.Delete(second.Id);

                    subTrans.Commit();
                    doc.Regenerate();
                    return true;
                }
                else
                {
                    // Reached when both picks project onto the duct. The raised run sits between
                    // them, with a rise at pos1 and a drop at pos2.
                    XYZ xyz1 = piping.StartConnector.Origin;
                    XYZ xyz2 = piping.EndConnector.Origin;
                    var size = piping.Piping.DuctType;
                    XYZ pos1 = piping.GetGlobalOnCenterLinePoint(xyzs[0]);
                    XYZ pos2 = piping.GetGlobalOnCenterLinePoint(xyzs[1]);
                    XYZ direct1 = (pos2 - pos1).Normalize();
                    XYZ pos4 = new XYZ();
                    XYZ pos5 = new XYZ();
                    pos4 = pos1 + direct1 * length + offSet * XYZ.BasisZ;
                    // pos5 steps back from pos2 by the slope length. For example, pos1 x=0, pos2
                    // x=10, length 2 and offSet 3 give pos4 (2,0,3) and pos5 (8,0,3).
                    pos5 = pos2 - direct1 * length + offSet * XYZ.BasisZ;

                    var ducts2 = piping.Separate(pos1);
                    doc.Regenerate();
                    HYDuctPiping pipe3 = null;
                    HYDuctPiping pipe4 = null;
                    HYDuctPiping pipe5 = null;
                    // After the first split, either piping still contains pos2 or the piece
                    // ducts2[1] does. The second split is made on whichever contains it.
                    if (piping.IsPointOnPipingCurve(pos2))
                    {
                        pipe3 = new HYDuctPiping(ducts2[1]);
                        var ducts3 = piping.Separate(pos2);
                        doc.Regenerate();
                        // If the split duct still has a connector at one of the original ends,
                        // ducts3[0] becomes the outer run pipe4 and ducts3[1] is deleted.
                        // Otherwise the two roles swap.
                        if (piping.StartConnector.Origin.IsAlmostEqualTo(xyz1) || piping.StartConnector.Origin.IsAlmostEqualTo(xyz2)
                            || piping.EndConnector.Origin.IsAlmostEqualTo(xyz1) || piping.EndConnector.Origin.IsAlmostEqualTo(xyz2))
                        {
                            pipe4 = new HYDuctPiping(ducts3[0]);
                            pipe5 = new HYDuctPiping(ducts3[1]);

                            doc.DeleteElement(pipe5.Piping);
                            doc.Regenerate();
                        }
                        else
                        {
                            pipe4 = new HYDuctPiping(ducts3[1]);
                            pipe5 = new HYDuctPiping(ducts3[0]);
                            doc.DeleteElement(pipe5.Piping);
                            doc.Regenerate();
                        }
                    }
                    else
                    {
                        // pos2 lies on the other piece, so that piece is split, and ducts2[0]
                        // serves as the run before the rise.
                        HYDuctPiping pipe10 = new HYDuctPiping(ducts2[1]);
                        pipe3 = new HYDuctPiping(ducts2[0]);
                        var ducts3 = pipe10.Separate(pos2);
                        doc.Regenerate();
                        if (pipe10.StartConnector.Origin.IsAlmostEqualTo(xyz1) || pipe10.StartConnector.Origin.IsAlmostEqualTo(xyz2)
                            || pipe10.EndConnector.Origin.IsAlmostEqualTo(xyz1) || pipe10.EndConnector.Origin.IsAlmostEqualTo(xyz2))
                        {
                            pipe4 = new HYDuctPiping(ducts3[0]);
                            pipe5 = new HYDuctPiping(ducts3[1]);
                            doc.DeleteElement(pipe5.Piping);
                            doc.Regenerate();
                        }
                        else
                        {
                            pipe4 = new HYDuctPiping(ducts3[1]);
                            pipe5 = new HYDuctPiping(ducts3[0]);
                            doc.DeleteElement(pipe5.Piping);
                            doc.Regenerate();
                        }
                    }
                    // pipe3's duct is passed to every new segment, and its parameters are copied
                    // onto all three: rise, raised run and drop.
                    Duct duct1 = BradaDor.NewDuct(pipe3.Piping, pos1, pos4);
                    Duct duct2 = BradaDor.NewDuct(pipe3.Piping, pos4, pos5);
                    Duct duct3 = BradaDor.NewDuct(pipe3.Piping, pos5, pos2);

                    this.CopyParameters(pipe3.Piping, duct1, doc);
                    this.CopyParameters(pipe3.Piping, duct2, doc);
                    this.CopyParameters(pipe3.Piping, duct3, doc);
                    doc.Regenerate();

                    HYDuctPiping pip1 = new HYDuctPiping(duct1);
                    HYDuctPiping pip2 = new HYDuctPiping(duct2);
                    HYDuctPiping pip3 = new HYDuctPiping(duct3);
                    // The rise and the drop get the same rotation, so both rectangular verticals
                    // match the raised run.
                    if (pip1.IsZAxis() && pip1.IsRect() && pip2.IsXAxis())
                    {
                        pip1.Rotate90();
                        pip3.Rotate90();
                    }
                    else if (pip1.IsZAxis() && pip1.IsRect() && !pip2.IsYAxis())
                    {
                        double theta1 = pip2.GetXAxisAngle();
                        pip1.Rotate((Math.PI / 2) - theta1);
                        pip3.Rotate((Math.PI / 2) - theta1);
                    }

                    doc.Regenerate();
                    HYDuctConnect pipCon = new HYDuctConnect();
                    // Four elbows chain the new route in order: pipe3, rise, raised run, drop,
                    // pipe4.
                    pipCon.NewElbowFitting(new List<Duct>() { pipe3.Piping, pip1.Piping });
                    pipCon.NewElbowFitting(new List<Duct>() { pip1.Piping, pip2.Piping });
                    pipCon.NewElbowFitting(new List<Duct>() { pip2.Piping, pip3.Piping });
                    pipCon.NewElbowFitting(new List<Duct>() { pip3.Piping, pipe4.Piping });
                    doc.Regenerate();

                    subTrans.Commit();
                    doc.Regenerate();
                    return true;
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Runs on every exit. Anything not committed, such as after a throw, is rolled
                // back. Nothing is rolled back after success.
                if (subTrans != null && subTrans.GetStatus() != TransactionStatus.Committed) { subTrans.RollBack(); }
            }
        }

        /// <summary>
        /// 파라미터 데이터 복사 -> 기존 요소에서 새로 생성한 요소로 파라미터 값 복사
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void CopyParameters(Duct duct, Duct ducts, Document doc)
        {
            // Opens its own nested SubTransaction, so it needs an open transaction around it, as
            // DuctRoundBeam provides.
            SubTransaction subTrans = new SubTransaction(doc);
            subTrans.Start();
            // Walks the target's parameters and reads the source's parameter with the same
            // Definition. Read-only targets are skipped.
            foreach (Parameter param in ducts.Parameters)
            {
                switch (param.StorageType)
                {
                    case StorageType.Double:
                        // A Double parameter with this exact id is never copied.
                        if (param.Id.IntegerValue == -1114132) { continue; }
                        if (param.IsReadOnly == false)
                        {
                            param.Set(duct.get_Parameter(param.Definition).AsDouble());
                        }
                        break;
                    case StorageType.ElementId:
                        var ele = param.AsElementId();
                        if (param.IsReadOnly == false)
                        {
                            param.Set(duct.get_Parameter(param.Definition).AsElementId());
                        }
                        break;
                    case StorageType.Integer:
                        if (param.IsReadOnly == false)
                        {
                            param.Set(duct.get_Parameter(param.Definition).AsInteger());
                        }
                        break;
                    case StorageType.String:
                        // String values are copied only for shared parameters. Built-in text stays
                        // as the new duct created it.
                        if (param.IsReadOnly == false && param.IsShared == true)
                        {
                            param.Set(duct.get_Parameter(param.Definition).AsString());
                        }
                        break;
                }
            }
            // If the commit reports an error, the nested changes are rolled back. The caller's
            // transaction stays open.
            if (subTrans.Commit() == TransactionStatus.Error)
            {
                subTrans.RollBack();
            }
        }

        /// <summary>
        /// 하위 Node 요소 수집
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        List<ElementNode> CollectNodes(ElementNode elementNode, ref List<ElementNode> fileNodes)
        {
            // A null node leaves the list unchanged. Otherwise the node is appended, then its Next
            // and each sub node are passed to CollectAlignmentNodes with the same list. The list
            // returned is the same object passed by ref.
            if (elementNode == null) { return fileNodes; }
            fileNodes.Add(elementNode);
            CollectAlignmentNodes(elementNode.Next, ref fileNodes);
            if (elementNode.SubElementNode != null)
            {
                foreach (ElementNode fileNode in elementNode.SubElementNode)
                {
                    CollectAlignmentNodes(fileNode, ref fileNodes);
                }
            }
            return fileNodes;
        }
        #endregion

        #region Duct Align
        /// <summary>
        /// 두 덕트를 교차점까지 연장하여 연결
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NewDuctElbowPIANYI(Duct duct1, XYZ ptPick1, Duct duct2, XYZ ptPick2, double distance, double angle)
        {
            // Works only on two different ducts. If both picks hit the same duct, a message is
            // shown through BelbeTec and nothing is changed.
            Document doc = duct1.Document;
            SubTransaction subTrans = new SubTransaction(doc);
            try
            {
                subTrans.Start();
                if (duct1.Id != duct2.Id)
                {
                    HYDuctPiping pipe1 = new HYDuctPiping(duct1, ptPick1);
                    HYDuctPiping pipe2 = new HYDuctPiping(duct2, ptPick2);
                    // The picks are projected onto their ducts and each duct is split there. The
                    // piece to keep is the one pointing away from the corner.
                    XYZ pos1 = pipe1.GetProject(ptPick1);
                    XYZ pos2 = pipe2.GetProject(ptPick2);
                    var ducts1 = pipe1.Separate(pos1);
                    var ducts2 = pipe2.Separate(pos2);
                    Duct ductBridge1 = null;
                    Duct ductBridge2 = null;
                    Duct ductBridge1o = null;
                    Duct ductBridge2o = null;

                    // For each split, the piece whose midpoint has the larger summed distance to
                    // both split points is kept. With sums of 12 and 8, the piece scoring 12 is
                    // kept and the one scoring 8 is deleted.
                    if (DuctMidPoint(ducts1.ElementAt(0)).DistanceTo(pos1) + DuctMidPoint(ducts1.ElementAt(0)).DistanceTo(pos2) >
                        DuctMidPoint(ducts1.ElementAt(1)).DistanceTo(pos1) + DuctMidPoint(ducts1.ElementAt(1)).DistanceTo(pos2))
                    {
                        ductBridge1 = ducts1.ElementAt(0);
                        ductBridge2 = ducts1.ElementAt(1);
                    }
                    else { ductBridge1 = ducts1.ElementAt(1); ductBridge2 = ducts1.ElementAt(0); }

                    if (DuctMidPoint(ducts2.ElementAt(0)).DistanceTo(pos2) + DuctMidPoint(ducts2.ElementAt(0)).DistanceTo(pos1) >
                        DuctMidPoint(ducts2.ElementAt(1)).DistanceTo(pos2) + DuctMidPoint(ducts2.ElementAt(1)).DistanceTo(pos1))
                    {
                        ductBridge1o = ducts2.ElementAt(0);
                        ductBridge2o = ducts2.ElementAt(1);
                    }
                    else { ductBridge1o = ducts2.ElementAt(1); ductBridge2o = ducts2.ElementAt(0); }

                    doc.DeleteElement(ductBridge2);
                    doc.DeleteElement(ductBridge2o);
                    doc.Regenerate();

                    // Each unbound line passes through one split point along the other kept duct's
                    // direction. Where they cross is the corner that both new segments reach.
                    Line line1 = Line.CreateUnbound(pos1, ((ductBridge1o.Location as LocationCurve).Curve as Line).Direction);
                    Line line2 = Line.CreateUnbound(pos2, ((ductBridge1.Location as LocationCurve).Curve as Line).Direction);

                    IntersectionResultArray array = new IntersectionResultArray();
                    SetComparisonResult setComparisonResult = line1.Intersect(line2, out array);
                    XYZ xyzPt = new XYZ();
                    // If the lines do not meet, or no point comes back, no corner exists and the
                    // changes are rolled back.
                    if (SetComparisonResult.Disjoint != setComparisonResult && array != null && !array.IsEmpty)
                    {
                        xyzPt = array.get_Item(0).XYZPoint;
                    }
                    else
                    {
                        subTrans.RollBack();
                        return;
                    }

                    // New segments run from each split point to the corner. Elbows then join each
                    // kept piece to its segment and the two segments at the corner.
                    Duct duct1n = BradaDor.NewDuct(ductBridge1, pos1, xyzPt);
                    Duct duct2n = BradaDor.NewDuct(ductBridge1o, pos2, xyzPt);
                    this.ConnectDuctsWithElbow(ductBridge1, duct1n, pos1, pos1);
                    this.ConnectDuctsWithElbow(ductBridge1o, duct2n, pos2, pos2);
                    this.ConnectDuctsWithElbow(duct1n, duct2n, xyzPt, xyzPt);
                }
                else { BelbeTec.Show(XYMessage.NotSelectPipeLine); }
            }
            catch (Exception)
            {
                // The exception is swallowed after FinishSubTransaction is passed false. The
                // finally block then calls it again with true.
                FinishSubTransaction(subTrans, false);
            }
            finally
            {
                FinishSubTransaction(subTrans, true);
            }
        }
        #endregion
    }
}
