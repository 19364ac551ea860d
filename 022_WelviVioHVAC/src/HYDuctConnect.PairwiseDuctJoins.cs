/*
 * Joins Revit ducts two at a time by working out how each pair lies relative to each other and
 * placing transition, elbow, tee or cross fittings, adding short linking ducts where the pair does
 * not meet. The two public entry points check the input, take the document from the first duct,
 * order or group the ducts into a flat list that is read as consecutive pairs, and pass it to
 * ConnectPipings. For each pair, ConnectPipings asks the first wrapper for a relation code, builds
 * any new ducts with BradaDor.NewDuct, regenerates the document, and hands small duct lists to the
 * fitting helpers. It also reads the bIsRect and dAngle fields and may set bIsYZW, so those fields
 * must be set before a call. GetConnectPoints and IsSameSize are helpers for finding points and
 * comparing sizes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
// RevitAPI
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Attributes;
using WelviVio;
using WelviVio.Revit;

using System.Collections;
using static MessageCatalog.StringTable;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        #region 法兰自动连接
        /// <summary>
        /// 法兰两两连接
        /// </summary>
        /// <param name="nowDuctInfos"></param>
        /// <param name="doc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool ConnectPipings(IList<HYPiping<Duct>> nowDuctInfos, Document doc)
        {
            // Walks the list as pairs and places fittings for each pair according to the relation
            // code from CheckPipingsPosition, with the even-indexed entry as J and the odd-indexed
            // one as I. Fittings are built by filling the reusable Ducts list in the order each
            // helper expects and then calling NewElbowFitting, NewTeeFitting, NewCrossFitting or
            // NewTransitionFitting. It returns false early when bIsRect is set and a pair reaches
            // the Verticle fallback branch or the End_Intersect_YZW case. It throws when the list
            // has fewer than two entries.
            bool bIsOn = false;

            IList<HYPiping<Duct>> ductInfos = nowDuctInfos;

            // Fewer than two entries means no pair can be formed, so the else branch throws with
            // ERROR_ZNDP_OR_NODUCT instead of returning false.
            if (ductInfos.Count > 1)
            {
                try
                {
                    IList<Duct> Ducts = new List<Duct>();

                    // Entries i and i+1 form one pair and the step is 2, so the list is read as
                    // consecutive pairs. With four entries the pairs are (0,1) and (2,3), never
                    // (1,2).
                    for (int i = 0; i < ductInfos.Count; i += 2)
                    {
                        HYPiping<Duct> ductInfoJ = new HYPiping<Duct>(ductInfos[i].Piping);
                        HYPiping<Duct> ductInfoI = new HYPiping<Duct>(ductInfos[i + 1].Piping);

                        // Ducts is shared by all pairs and all fitting calls. It is cleared here
                        // and again between fitting calls, because each helper takes the whole
                        // list and would otherwise also get the ducts from the previous step.
                        Ducts.Clear();
                        // tDucts holds the same pair, J first, for the helpers that take wrappers
                        // (ConnectDuctPair, FindJoinPoints, GetConnectPoints) and for building
                        // mepList.
                        IList<HYPiping<Duct>> tDucts = new List<HYPiping<Duct>>();
                        tDucts.Add(ductInfoJ);
                        tDucts.Add(ductInfoI);

                        List<HYPiping<Duct>> tempDuctInfos = null;

                        // One rotator per pair. Its MovePiping is called on each duct this pair
                        // creates, before fittings are attached to it.
                        HYRotateFamilyInstance hyRotateFamilyInstance = new HYRotateFamilyInstance();

                        // The switch compares this integer with the PipingRelation constants. An
                        // unrecognised value reaches default and adds no fittings, but the pair
                        // still counts as processed.
                        int nPosition = ductInfoJ.CheckPipingsPosition(ductInfoI.Piping);

                        // 检测到两个风管的关系 然后放置法兰
                        switch (nPosition)
                        {
                            // Collinear pair: when shape and size both match, J's Combine is given
                            // I's duct. Any mismatch in shape or size is bridged with a transition
                            // fitting instead.
                            case PipingRelation.Parallel:
                                {
                                    // 同一直线  连接形状
                                    if (ductInfoJ.StartConnector.Connector.Shape == ductInfoI.StartConnector.Connector.Shape)
                                    {
                                        // 连接尺寸
                                        bool bIsThesizeOK = true;
                                        // 圆形
                                        if ((ductInfoJ.Piping.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM)) != null)
                                        {
                                            // The diameter parameter on J's duct marks the pair as
                                            // round; only J is checked because the shapes already
                                            // matched. Radii are compared with exact
                                            // floating-point equality, so 0.5 against 0.5000001
                                            // counts as a different size and gets a transition.
                                            if (ductInfoJ.StartConnector.Connector.Radius == ductInfoI.StartConnector.Connector.Radius)
                                            {
                                                bIsThesizeOK = true;
                                            }
                                            else
                                            {
                                                bIsThesizeOK = false;
                                            }
                                        }
                                        // 矩形
                                        else
                                        {
                                            // Rectangular case: width and height must both match
                                            // exactly. A 400×200 duct against a 200×400 one counts
                                            // as different and gets a transition, even though the
                                            // cross-sections have the same area.
                                            if (ductInfoJ.StartConnector.Connector.Width == ductInfoI.StartConnector.Connector.Width && ductInfoJ.StartConnector.Connector.Height == ductInfoI.StartConnector.Connector.Height)
                                            {
                                                bIsThesizeOK = true;
                                            }
                                            else
                                            {
                                                bIsThesizeOK = false;
                                            }
                                        }

                                        if (bIsThesizeOK)
                                        {
                                            // No fitting is placed in this branch; the joining is
                                            // left to Combine, with I's duct as its argument.
                                            ductInfoJ.Combine(ductInfoI.Piping);
                                        }
                                        else
                                        {
                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(ductInfoI.Piping);
                                            NewTransitionFitting(Ducts);
                                            // Regenerate after the transition so that later pairs
                                            // which read geometry or connectors see the new
                                            // fitting in the model.
                                            doc.Regenerate();
                                        }
                                    }
                                    // 连接变型
                                    else
                                    {
                                        // Different connector shapes, such as round against
                                        // rectangular, always get a transition, whatever their
                                        // sizes.
                                        Ducts.Add(ductInfoJ.Piping);
                                        Ducts.Add(ductInfoI.Piping);
                                        NewTransitionFitting(Ducts);
                                        doc.Regenerate();
                                    }
                                }
                                break;
                            // Perpendicular pair. When two points are found and a double bend is
                            // needed, a new duct is run between those points and joined by an
                            // elbow at one end and a tee or a second elbow at the other. Otherwise
                            // the bIsRect check and the fallback built from the connector midpoint
                            // apply.
                            case PipingRelation.Verticle:
                                {
                                    // ptStartEnd is indexed at [0] and [1] below, so a non-null,
                                    // non-empty result is taken to hold at least two points: the
                                    // start of the new duct and its end.
                                    IList<XYZ> ptStartEnd = ductInfoJ.GetAppAndEndPoint(ductInfoI.Piping);
                                    // 50.0 / 304.8 is 50 mm in feet, Revit's internal length unit
                                    // (about 0.164 ft). It is passed as the tolerance for the
                                    // double-bend test.
                                    bool needYZW = ductInfoJ.IsTwoPipeNeedYZWConnect(ductInfoI.Piping, 50.0 / 304.8);

                                    if (ptStartEnd != null && ptStartEnd.Count > 0 && needYZW)
                                    {
                                        Duct newduct = null;

                                        // The tee into J is used only when the end point lies on
                                        // J's curve and matches neither of J's connector origins,
                                        // so it is a mid-run point. End points fall through to the
                                        // later branches.
                                        if (ductInfoJ.IsPointOnPipingCurve(ptStartEnd[1])
                                            && (!ductInfoJ.StartConnector.Origin.IsAlmostEqualTo(ptStartEnd[1]))
                                            && (!ductInfoJ.EndConnector.Origin.IsAlmostEqualTo(ptStartEnd[1]))
                                            )
                                        {
                                            // The new duct is created with I's duct as its first
                                            // argument and runs from ptStartEnd[0] to the mid-run
                                            // point on J.
                                            newduct = BradaDor.NewDuct(ductInfoI.Piping, ptStartEnd[0], ptStartEnd[1]);
                                            // Regenerate before MovePiping and the rotation test,
                                            // so that the new element's location and connectors
                                            // are current in the model.
                                            doc.Regenerate();
                                            hyRotateFamilyInstance.MovePiping(newduct);
                                            // BeRotateDuct compares the new duct with J. When it
                                            // returns true, the new duct is turned with Rotate90
                                            // before any fitting touches it, so fittings are made
                                            // against its final orientation.
                                            if (ductInfoJ.BeRotateDuct(newduct))
                                            {
                                                new HYPiping<Duct>(newduct).Rotate90();
                                            }
                                            Ducts.Add(newduct as Duct);
                                            Ducts.Add(ductInfoI.Piping);
                                            // Elbow between the new duct and I, with the new duct
                                            // listed first.
                                            NewElbowFitting(Ducts);

                                            // Ducts is cleared so the elbow's pair does not carry
                                            // into the tee. The tee list then has three entries
                                            // with J repeated, because the new duct meets J in the
                                            // middle of its run.
                                            Ducts.Clear();
                                            Ducts.Add(newduct as Duct);
                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(ductInfoJ.Piping);
                                            NewTeeFitting(Ducts);
                                        }
                                        else if (ductInfoI.IsPointOnPipingCurve(ptStartEnd[1])
                                            && (!ductInfoI.StartConnector.Origin.IsAlmostEqualTo(ptStartEnd[1]))
                                            && (!ductInfoI.EndConnector.Origin.IsAlmostEqualTo(ptStartEnd[1]))
                                            )
                                        {
                                            // Mirror of the previous branch: the end point is
                                            // mid-run on I, so the new duct takes J's duct as its
                                            // first argument, gets an elbow to J, and tees into I.
                                            newduct = BradaDor.NewDuct(ductInfoJ.Piping, ptStartEnd[0], ptStartEnd[1]);
                                            doc.Regenerate();
                                            hyRotateFamilyInstance.MovePiping(newduct);
                                            if (ductInfoJ.BeRotateDuct(newduct))
                                            {
                                                new HYPiping<Duct>(newduct).Rotate90();
                                            }
                                            Ducts.Add(newduct as Duct);
                                            Ducts.Add(ductInfoJ.Piping);
                                            NewElbowFitting(Ducts);

                                            Ducts.Clear();
                                            Ducts.Add(newduct as Duct);
                                            Ducts.Add(ductInfoI.Piping);
                                            Ducts.Add(ductInfoI.Piping);
                                            NewTeeFitting(Ducts);


                                        }
                                        else
                                        {
                                            // Neither duct has the end point mid-run, so the new
                                            // duct is closed off with an elbow at each side, first
                                            // to J and then to I.
                                            newduct = BradaDor.NewDuct(ductInfoJ.Piping, ptStartEnd[0], ptStartEnd[1]);
                                            doc.Regenerate();
                                            hyRotateFamilyInstance.MovePiping(newduct);
                                            if (ductInfoJ.BeRotateDuct(newduct))
                                            {
                                                new HYPiping<Duct>(newduct).Rotate90();
                                            }
                                            Ducts.Add(newduct as Duct);
                                            Ducts.Add(ductInfoJ.Piping);
                                            NewElbowFitting(Ducts);

                                            Ducts.Clear();
                                            Ducts.Add(newduct as Duct);
                                            Ducts.Add(ductInfoI.Piping);
                                            NewElbowFitting(Ducts);
                                        }
                                    }
                                    else
                                    {
                                        /*
                                        需求更改，取消对矩形风管的双90度连接方式
                                        通过IsYZW判断是否需要双90度，然后进行单90度
                                        */
                                        if (bIsRect)
                                        {
                                            // bIsYZW is set before returning so the caller can tell
                                            // this pair was skipped and report it. Returning here
                                            // also abandons any later pairs in the list, and
                                            // earlier pairs stay connected.
                                            bIsYZW = true;
                                            return false;
                                        }

                                        // Fallback when no double bend applies.
                                        // GetAppropriateConnector returns connectors from the two
                                        // ducts, and at least two are needed because their
                                        // midpoint anchors the link duct.
                                        IList<Connector> ptWCon = ductInfoJ.GetAppropriateConnector(ductInfoI.Piping);
                                        if (ptWCon != null && ptWCon.Count > 1)
                                        {
                                            //如果两个风管不相交，并且存在可用连接件  转换连接
                                            List<MEPCurve> mepList = new List<MEPCurve>();
                                            // mepList holds J's duct and then I's duct as
                                            // MEPCurve. The same list is cast back to Duct for
                                            // IsOffsetRequired and passed unchanged to
                                            // TransiationConnect.
                                            mepList.Add((MEPCurve)tDucts.First().Piping);
                                            mepList.Add((MEPCurve)tDucts.Last().Piping);

                                            //风管特殊情况转换连接
                                            if (IsOffsetRequired(mepList.Cast<Duct>().ToList()))
                                            {
                                                // When IsOffsetRequired reports a special offset
                                                // case, the whole pair goes to
                                                // MepCurveTransiationConnect and nothing else is
                                                // built here.
                                                MepCurveTransiationConnect.TransiationConnect(mepList);
                                            }
                                            else
                                            {
                                                // 连接水平风管为基准
                                                XYZ center = (ptWCon[0].Origin + ptWCon[1].Origin) / 2;
                                                // Both ends of the link come from the connector
                                                // midpoint. For connectors at (0,0,0) and (4,2,0)
                                                // the center is (2,1,0), and jStart and iStart are
                                                // the points GetLineProject returns for that center
                                                // on J and on I.
                                                XYZ jStart = ductInfoJ.GetLineProject(center);
                                                XYZ iStart = ductInfoI.GetLineProject(center);

                                                // The link duct is first built straight from jStart
                                                // to iStart, with J's duct as its first argument,
                                                // and is then tilted about center.
                                                Duct zndp = BradaDor.NewDuct(ductInfoJ.Piping, jStart, iStart);

                                                XYZ vecztemp = (ductInfoJ.GetLocationCurve() as Line).Direction.Normalize();

                                                XYZ vecep = (iStart - jStart).Normalize();

                                                // vecn is normal to the plane that holds J's
                                                // direction and the link, so rotating about it keeps
                                                // the link in that plane. It is also the direction
                                                // of the unbound axis used for the real rotation.
                                                XYZ vecn = vecztemp.CrossProduct(vecep);

                                                // 风管偏移角度
                                                double dAgngleOffset = Math.PI / 2 - dAngle;

                                                // A transformed copy of the link's curve tries the
                                                // rotation first, without changing the model. With
                                                // dAngle at π/4 the offset is π/2 − π/4 = π/4, so
                                                // the link turns 45° about center.
                                                Curve curzndp = (zndp.Location as LocationCurve).Curve.CreateTransformed(Transform.CreateRotationAtPoint(vecn, dAgngleOffset, center));
                                                // Making the copy unbound lets it reach the two test
                                                // segments wherever they lie along the rotated
                                                // direction.
                                                curzndp.MakeUnbound();

                                                // Each duct's end nearest to center, together with
                                                // that duct's projected point, forms a segment that
                                                // the trial curve is tested against.
                                                XYZ junc = GetNearestEndPoint(ductInfoJ.Piping, center);
                                                XYZ iunc = GetNearestEndPoint(ductInfoI.Piping, center);
                                                Line ojstart = Line.CreateBound(junc, jStart);
                                                Line oistart = Line.CreateBound(iunc, iStart);

                                                IntersectionResultArray resultjstart = null;
                                                IntersectionResultArray resultistart = null;

                                                // 风管第一次偏移
                                                curzndp.Intersect(oistart, out resultjstart);
                                                curzndp.Intersect(ojstart, out resultistart);

                                                // If either test does not give exactly one
                                                // intersection, the tilt in this direction is
                                                // treated as wrong and the angle is negated so the
                                                // link turns the other way. The opposite direction
                                                // is not tested again.
                                                if (resultistart == null || resultjstart == null || resultistart.Size != 1 || resultjstart.Size != 1)
                                                {
                                                    // 往反方向偏移
                                                    dAgngleOffset = -dAgngleOffset;
                                                }

                                                Line axis = Line.CreateUnbound(center, vecn);
                                                // The real rotation uses the same center and vecn,
                                                // so it matches the trial when the sign was kept.
                                                // Regenerate then updates the link's position before
                                                // MovePiping.
                                                ElementTransformUtils.RotateElement(doc, zndp.Id, axis, dAgngleOffset);
                                                //generate calcu the position of pipes after rotate
                                                doc.Regenerate();

                                                hyRotateFamilyInstance.MovePiping(zndp);

                                                HYPiping<Duct> tempzjlp = new HYPiping<Duct>(zndp);
                                                if (ductInfoJ.BeRotateDuct(tempzjlp.Piping))
                                                {
                                                    tempzjlp.Rotate90();
                                                }


                                                Ducts.Add(ductInfoJ.Piping);
                                                Ducts.Add(tempzjlp.Piping);

                                                NewElbowFitting(Ducts);

                                                doc.Regenerate();

                                                Ducts.Clear();

                                                Ducts.Add(ductInfoI.Piping);
                                                Ducts.Add(tempzjlp.Piping);

                                                NewElbowFitting(Ducts);

                                                doc.Regenerate();
                                            }
                                        }

                                    }


                                }
                                break;
                            // The ducts already meet end to end at a right angle, so one elbow
                            // joins them and no new duct is needed.
                            case PipingRelation.End_Verticle:
                                {
                                    Ducts.Add(ductInfoJ.Piping);
                                    Ducts.Add(ductInfoI.Piping);

                                    NewElbowFitting(Ducts);
                                }
                                break;
                            case PipingRelation.End_Verticle_Intersect:
                                {
                                    Ducts.Add(ductInfoJ.Piping);
                                    Ducts.Add(ductInfoI.Piping);

                                    // The duct found by FindJunctionDuct is added only when one
                                    // exists, so NewTeeFitting may receive two entries or three.
                                    Duct RightIntPipe = FindJunctionDuct(Ducts);

                                    if (RightIntPipe != null) Ducts.Add(RightIntPipe);

                                    NewTeeFitting(Ducts);
                                }
                                break;
                            case PipingRelation.End_Crossed_Intersect:
                                {
                                    // The cross receives each duct twice, J and then I, and null
                                    // as the second argument to NewCrossFitting.
                                    Ducts.Add(ductInfoJ.Piping);
                                    Ducts.Add(ductInfoJ.Piping);
                                    Ducts.Add(ductInfoI.Piping);
                                    Ducts.Add(ductInfoI.Piping);

                                    NewCrossFitting(Ducts, null);
                                }
                                break;
                            case PipingRelation.Intersect_Verticle:
                                {

                                    // FindJoinPoints gives the new duct's two ends. Without these
                                    // points, a link is built from the connector midpoint, without
                                    // the tilt used in the Verticle fallback and without the
                                    // IsOffsetRequired check.
                                    IList<XYZ> ptintzuobiao = FindJoinPoints(tDucts);
                                    if (ptintzuobiao != null && ptintzuobiao.Count > 0)
                                    {
                                        Duct newduct = null;

                                        // Unlike the Verticle case, only the on-curve test is made
                                        // here. A point on J's curve picks the branch that tees
                                        // into J; any other point tees into I.
                                        if (ductInfoJ.IsPointOnPipingCurve(ptintzuobiao[1]))
                                        {

                                            newduct = BradaDor.NewDuct(ductInfoI.Piping, ptintzuobiao[0], ptintzuobiao[1]);
                                            doc.Regenerate();
                                            hyRotateFamilyInstance.MovePiping(newduct);
                                            HYPiping<Duct> tempnewduct = new HYPiping<Duct>(newduct);
                                            if (ductInfoJ.BeRotateDuct(tempnewduct.Piping))
                                            {
                                                tempnewduct.Rotate90();
                                            }

                                            Ducts.Add(tempnewduct.Piping);
                                            Ducts.Add(ductInfoI.Piping);

                                            NewElbowFitting(Ducts);

                                            Ducts.Clear();
                                            Ducts.Add(tempnewduct.Piping);
                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(ductInfoJ.Piping);

                                            NewTeeFitting(Ducts);
                                        }
                                        else
                                        {
                                            // Mirror: the new duct takes J's duct as its first
                                            // argument, gets an elbow to J and tees into I.
                                            newduct = BradaDor.NewDuct(ductInfoJ.Piping, ptintzuobiao[0], ptintzuobiao[1]);
                                            doc.Regenerate();
                                            hyRotateFamilyInstance.MovePiping(newduct);
                                            HYPiping<Duct> tempnewduct = new HYPiping<Duct>(newduct);
                                            if (ductInfoJ.BeRotateDuct(tempnewduct.Piping))
                                            {
                                                tempnewduct.Rotate90();
                                            }

                                            Ducts.Add(tempnewduct.Piping);
                                            Ducts.Add(ductInfoJ.Piping);

                                            NewElbowFitting(Ducts);

                                            Ducts.Clear();
                                            Ducts.Add(tempnewduct.Piping);
                                            Ducts.Add(ductInfoI.Piping);
                                            Ducts.Add(ductInfoI.Piping);

                                            NewTeeFitting(Ducts);
                                        }
                                    }


                                    else
                                    {
                                        IList<Connector> ptWCon = ductInfoJ.GetAppropriateConnector(ductInfoI.Piping);
                                        if (ptWCon != null && ptWCon.Count > 1)
                                        {
                                            // Same midpoint construction as in the Verticle
                                            // fallback, but the link is used straight from jStart
                                            // to iStart, with no trial rotation.
                                            XYZ center = (ptWCon[0].Origin + ptWCon[1].Origin) / 2;
                                            XYZ jStart = ductInfoJ.GetLineProject(center);
                                            XYZ iStart = ductInfoI.GetLineProject(center);

                                            Duct zndp = BradaDor.NewDuct(ductInfoJ.Piping, jStart, iStart);
                                            doc.Regenerate();
                                            hyRotateFamilyInstance.MovePiping(zndp);
                                            HYPiping<Duct> tempzjlp = new HYPiping<Duct>(zndp);
                                            if (ductInfoJ.BeRotateDuct(tempzjlp.Piping))
                                            {
                                                tempzjlp.Rotate90();
                                            }

                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(tempzjlp.Piping);

                                            NewElbowFitting(Ducts);
                                            doc.Regenerate();
                                            Ducts.Clear();
                                            Ducts.Add(ductInfoI.Piping);
                                            Ducts.Add(tempzjlp.Piping);

                                            NewElbowFitting(Ducts);
                                            doc.Regenerate();
                                        }
                                    }

                                }
                                break;
                            case PipingRelation.End_Intersect_Verticle:
                                {
                                    // With points from GetAppAndEndPoint, two new ducts meet at a
                                    // corner. Without them, GetConnectPoints gives three points
                                    // and two new ducts again meet at a corner, with an elbow at
                                    // each joint, unless IsOffsetRequired sends the pair to the
                                    // transition connector.
                                    IList<XYZ> xyz = ductInfoJ.GetAppAndEndPoint(ductInfoI.Piping);
                                    if (xyz != null && xyz.Count > 0)
                                    {
                                        // The corner takes X and Y from xyz[1] and Z from xyz[0].
                                        // With xyz[0] = (0,0,3) and xyz[1] = (5,2,1) the corner is
                                        // (5,2,3), so newduct runs level from (0,0,3) and newduct2
                                        // rises straight up from (5,2,1).
                                        XYZ center = new XYZ(xyz[1].X, xyz[1].Y, xyz[0].Z);//二维中心点的第三维度应取起点
                                        Duct newduct = null;
                                        Duct newduct2 = null;

                                        if (ductInfoJ.IsPointOnPipingCurve(xyz[1]))
                                        {
                                            // Both new ducts end at the shared corner point, one
                                            // from each found point. They are joined by an elbow
                                            // there, and the second one tees into the J run (or
                                            // is joined by an elbow where xyz[1] is the run's end:
                                            // the runs' ends lie across from each other).
                                            newduct = BradaDor.NewDuct(ductInfoI.Piping, xyz[0], center);
                                            newduct2 = BradaDor.NewDuct(ductInfoI.Piping, xyz[1], center);
                                            doc.Regenerate();

                                            hyRotateFamilyInstance.MovePiping(newduct);
                                            hyRotateFamilyInstance.MovePiping(newduct2);



                                            if (ductInfoJ.BeRotateDuct(newduct))
                                            {
                                                new HYPiping<Duct>(newduct).Rotate90();
                                            }
                                            if (ductInfoJ.BeRotateDuct(newduct2))
                                            {
                                                new HYPiping<Duct>(newduct2).Rotate90();
                                            }

                                            Ducts.Add(ductInfoI.Piping);
                                            Ducts.Add(newduct);

                                            NewElbowFitting(Ducts);
                                            doc.Regenerate();

                                            Ducts.Clear();
                                            Ducts.Add(newduct);
                                            Ducts.Add(newduct2);

                                            NewElbowFitting(Ducts);
                                            doc.Regenerate();

                                            Ducts.Clear();
                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(newduct2);

                                            if (ductInfoJ.StartConnector.Origin.IsAlmostEqualTo(xyz[1]) || ductInfoJ.EndConnector.Origin.IsAlmostEqualTo(xyz[1]))
                                            {
                                                // Removing index 0 leaves J and newduct2, the
                                                // two-entry list that NewElbowFitting takes.
                                                Ducts.RemoveAt(0);
                                                NewElbowFitting(Ducts);
                                            }
                                            else
                                            {
                                                NewTeeFitting(Ducts);
                                            }


                                        }
                                        else
                                        {
                                            newduct = BradaDor.NewDuct(ductInfoJ.Piping, xyz[0], center);
                                            newduct2 = BradaDor.NewDuct(ductInfoJ.Piping, xyz[1], center);
                                            doc.Regenerate();

                                            hyRotateFamilyInstance.MovePiping(newduct);
                                            hyRotateFamilyInstance.MovePiping(newduct2);

                                            if (ductInfoJ.BeRotateDuct(newduct))
                                            {
                                                new HYPiping<Duct>(newduct).Rotate90();
                                            }
                                            if (ductInfoJ.BeRotateDuct(newduct2))
                                            {
                                                new HYPiping<Duct>(newduct2).Rotate90();
                                            }


                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(newduct);

                                            NewElbowFitting(Ducts);
                                            doc.Regenerate();

                                            Ducts.Clear();
                                            Ducts.Add(newduct);
                                            Ducts.Add(newduct2);

                                            NewElbowFitting(Ducts);
                                            doc.Regenerate();

                                            Ducts.Clear();
                                            Ducts.Add(ductInfoI.Piping);
                                            Ducts.Add(ductInfoI.Piping);
                                            Ducts.Add(newduct2);

                                            // The same end-point test as above, made against I's
                                            // connector origins.
                                            if (ductInfoI.StartConnector.Origin.IsAlmostEqualTo(xyz[1]) || ductInfoI.EndConnector.Origin.IsAlmostEqualTo(xyz[1]))
                                            {
                                                Ducts.RemoveAt(0);
                                                NewElbowFitting(Ducts);
                                            }
                                            else
                                            {
                                                NewTeeFitting(Ducts);
                                            }

                                        }

                                    }
                                    else
                                    {
                                        // GetConnectPoints returns jStart, iStart and the corner
                                        // (iStart's X and Y at jStart's height). It returns an
                                        // empty list when too few connectors are found, and then
                                        // this pair gets no fittings.
                                        IList<XYZ> ptintzuobiao = GetConnectPoints(tDucts);
                                        if (ptintzuobiao != null && ptintzuobiao.Count > 0)
                                        {
                                            List<MEPCurve> mepList = new List<MEPCurve>();
                                            mepList.Add((MEPCurve)tDucts.First().Piping);
                                            mepList.Add((MEPCurve)tDucts.Last().Piping);

                                            //风管特殊情况转换连接
                                            if (IsOffsetRequired(mepList.Cast<Duct>().ToList()))
                                            {
                                                MepCurveTransiationConnect.TransiationConnect(mepList);
                                            }
                                            else
                                            {
                                                // newduct runs from point [0] to the corner and
                                                // newduct2 from point [1] to the corner. Both take
                                                // J's duct as their first argument.
                                                Duct newduct = BradaDor.NewDuct(ductInfoJ.Piping, ptintzuobiao[0], ptintzuobiao[2]);
                                                Duct newduct2 = BradaDor.NewDuct(ductInfoJ.Piping, ptintzuobiao[1], ptintzuobiao[2]);
                                                doc.Regenerate();

                                                hyRotateFamilyInstance.MovePiping(newduct);
                                                hyRotateFamilyInstance.MovePiping(newduct2);

                                                if (ductInfoJ.BeRotateDuct(newduct))
                                                {
                                                    new HYPiping<Duct>(newduct).Rotate90();
                                                }
                                                if (ductInfoJ.BeRotateDuct(newduct2))
                                                {
                                                    new HYPiping<Duct>(newduct2).Rotate90();
                                                }
                                                // The on-line test on point [0] decides which new
                                                // duct touches J. If the point lies on J's line, the
                                                // chain is J, newduct, newduct2, I; otherwise
                                                // newduct2 is elbowed to J and newduct to I.
                                                if (ductInfoJ.IsPointOnPipingLine(ptintzuobiao[0]))
                                                {
                                                    Ducts.Add(ductInfoJ.Piping);
                                                    Ducts.Add(newduct);

                                                    NewElbowFitting(Ducts);
                                                    doc.Regenerate();

                                                    Ducts.Clear();
                                                    Ducts.Add(newduct);
                                                    Ducts.Add(newduct2);

                                                    NewElbowFitting(Ducts);
                                                    doc.Regenerate();

                                                    Ducts.Clear();
                                                    Ducts.Add(newduct2);
                                                    Ducts.Add(ductInfoI.Piping);

                                                    NewElbowFitting(Ducts);
                                                    doc.Regenerate();
                                                }
                                                else
                                                {
                                                    Ducts.Add(ductInfoJ.Piping);
                                                    Ducts.Add(newduct2);

                                                    NewElbowFitting(Ducts);
                                                    doc.Regenerate();

                                                    Ducts.Clear();
                                                    Ducts.Add(newduct);
                                                    Ducts.Add(newduct2);

                                                    NewElbowFitting(Ducts);
                                                    doc.Regenerate();

                                                    Ducts.Clear();
                                                    Ducts.Add(newduct);
                                                    Ducts.Add(ductInfoI.Piping);

                                                    NewElbowFitting(Ducts);
                                                    doc.Regenerate();

                                                }
                                            }
                                        }
                                    }

                                }
                                break;
                            case PipingRelation.End_Verticle_YZW:
                                {
                                    //带有延长碰撞的垂直风管
                                    tempDuctInfos = ConnectDuctPair(tDucts, doc, 2);

                                    // ConnectDuctPair, called with 2 as its third argument,
                                    // returns the new ducts for this case: [0] gets an elbow to J
                                    // and [1] an elbow to I. Unlike the cases above, no regenerate
                                    // is made between these elbows.
                                    if (tempDuctInfos != null && tempDuctInfos.Count != 0)
                                    {
                                        Ducts.Add(ductInfoJ.Piping);
                                        Ducts.Add(tempDuctInfos[0].Piping);

                                        NewElbowFitting(Ducts);
                                        Ducts.Clear();

                                        Ducts.Add(ductInfoI.Piping);
                                        Ducts.Add(tempDuctInfos[1].Piping);

                                        NewElbowFitting(Ducts);
                                    }
                                }
                                break;
                            case PipingRelation.End_Intersect_YZW:
                                {

                                    /*
                                    需求更改，取消对矩形风管的双90度连接方式
                                    通过IsYZW判断是否需要双90度，然后进行单90度
                                    */
                                    if (bIsRect)
                                    {
                                        // This early return leaves bIsYZW unchanged, unlike the
                                        // Verticle case. A caller can get false for a rectangular
                                        // pair here without the double-bend flag being raised.
                                        return false;
                                    }

                                    //带有延长碰撞的垂直风管
                                    tempDuctInfos = ConnectDuctPair(tDucts, doc, 3);
                                    // The end points of tempDuctInfos[0] decide where the tee
                                    // goes. If either end lies on J's curve, [0] tees into J and
                                    // [1] gets an elbow to I; otherwise [0] gets an elbow to J and
                                    // [1] tees into I.
                                    if (tempDuctInfos.Count != 0)
                                    {
                                        if (ductInfoJ.IsPointOnPipingCurve(tempDuctInfos[0].StartConnector.Origin) || ductInfoJ.IsPointOnPipingCurve(tempDuctInfos[0].EndConnector.Origin))
                                        {
                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(tempDuctInfos[0].Piping);

                                            NewTeeFitting(Ducts);
                                            Ducts.Clear();

                                            Ducts.Add(ductInfoI.Piping);
                                            Ducts.Add(tempDuctInfos[1].Piping);

                                            NewElbowFitting(Ducts);

                                        }
                                        else
                                        {
                                            Ducts.Add(ductInfoJ.Piping);
                                            Ducts.Add(tempDuctInfos[0].Piping);

                                            NewElbowFitting(Ducts);
                                            Ducts.Clear();

                                            Ducts.Add(ductInfoI.Piping);
                                            Ducts.Add(ductInfoI.Piping);
                                            Ducts.Add(tempDuctInfos[1].Piping);

                                            NewTeeFitting(Ducts);
                                        }
                                    }
                                }
                                break;
                            case PipingRelation.End_Crossed_YZW:
                                {
                                    //延长碰撞的风管
                                    tempDuctInfos = ConnectDuctPair(tDucts, doc, 4);
                                    // Both returned ducts tee into their duct, [0] into J and [1]
                                    // into I. Indexes 0 and 1 are read directly, so
                                    // ConnectDuctPair must return at least two entries here.
                                    Ducts.Add(ductInfoJ.Piping);
                                    Ducts.Add(ductInfoJ.Piping);
                                    Ducts.Add(tempDuctInfos[0].Piping);

                                    NewTeeFitting(Ducts);

                                    Ducts.Clear();

                                    Ducts.Add(ductInfoI.Piping);
                                    Ducts.Add(ductInfoI.Piping);
                                    Ducts.Add(tempDuctInfos[1].Piping);

                                    NewTeeFitting(Ducts);
                                }
                                break;
                            default:
                                break;
                        }
                        // Set after every pair that finishes the switch. A true result therefore
                        // means the whole loop ran, not that every pair got a fitting.
                        bIsOn = true;
                    }
                }
                catch (Exception ex)
                {
                    throw (ex);
                }
            }
            else
                throw (new Exception(ERROR_ZNDP_OR_NODUCT));

            return bIsOn;
        }

        /// <summary>
        /// 新的方法排序
        /// </summary>
        /// <param name="ducts"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewBeatchFitting(IList<Duct> ducts)
        {
            // Checks the input, pairs the ducts with GroupDuctPairs and returns the result of
            // ConnectPipings. The first duct's document is the one regenerated for all pairs.
            try
            {
                // A null list or one with fewer than two ducts throws ArgumentNullException with
                // messages from the StringTable constants, even when the list itself is not null.
                if (ducts == null || ducts.Count < 2)
                {
                    throw (new ArgumentNullException(DATA_INPUT_ERROR, VALUE_NULL));
                }
                Document doc = ducts[0].Document;
                IList<HYPiping<Duct>> nowDuctInfos = new List<HYPiping<Duct>>();
                nowDuctInfos = GroupDuctPairs(ducts);
                return ConnectPipings(nowDuctInfos, doc);
            }
            catch (Exception exception)
            {
                throw exception;
            }
        }

        /// <summary>
        /// 新的方法排序
        /// </summary>
        /// <param name="ducts"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewSomeConnect(IList<Duct> ducts)
        {
            // Works like NewBeatchFitting, but orders the ducts with SomeDuctsOrderBy and treats a
            // too-short ordered list as nothing to do. When that list is null or has one entry,
            // the method returns true without connecting anything.
            bool bIsOn = true;

            try
            {
                if (ducts == null || ducts.Count < 2)
                {
                    // A failed input check here throws a plain Exception with
                    // ERROR_ZNDP_OR_NODUCT, the same message ConnectPipings uses, rather than
                    // ArgumentNullException.
                    throw (new Exception(ERROR_ZNDP_OR_NODUCT));
                }
                // 接收document
                Document doc = ducts[0].Document;
                // 接收排序风管
                IList<HYPiping<Duct>> nowDuctInfos = new List<HYPiping<Duct>>();
                nowDuctInfos = SomeDuctsOrderBy(ducts);


                if (nowDuctInfos != null && nowDuctInfos.Count > 1)
                {
                    bIsOn = ConnectPipings(nowDuctInfos, doc);
                }
                return bIsOn;
            }
            catch (Exception exception)
            {
                bIsOn = false;
                throw exception;
            }
        }
        #endregion

        /// <summary>
        /// 根据风管的信息判断 是否为圆正对的关系 然后返回数据
        /// </summary>
        /// <param name="ducts"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<XYZ> GetConnectPoints(IList<HYPiping<Duct>> ducts)
        {
            // Finds the two end points and the corner for a two-bend link between ducts[0] and
            // ducts[1], returned as jStart, iStart, corner. The list is empty when fewer than two
            // connectors come back. The anchor point depends on which connectors are already in
            // use.
            IList<XYZ> ptIntWZ = new List<XYZ>();

            IList<Connector> ptTwoConnector = ducts[0].GetAppropriateConnector(ducts[1].Piping);
            XYZ center = null;

            if (ptTwoConnector != null && ptTwoConnector.Count > 1)
            {
                // When both connectors are free, the anchor is their midpoint. When the first is
                // connected, whether or not the second is, the anchor is the origin of the
                // ducts[0] connector that GetDistanceConnector picks from that origin. Only when
                // the first is free and the second connected is ducts[1] used in the same way.
                if (!ptTwoConnector[0].IsConnected && !ptTwoConnector[1].IsConnected)
                {
                    center = (ptTwoConnector[0].Origin + ptTwoConnector[1].Origin) / 2;
                }
                else if (ptTwoConnector[0].IsConnected)
                {
                    center = ducts[0].GetDistanceConnector(ptTwoConnector[0].Origin).Origin;
                }
                else
                {
                    center = ducts[1].GetDistanceConnector(ptTwoConnector[1].Origin).Origin;
                }
            }

            if (center != null)
            {
                // GetProject is called with true for both ducts, and the anchor is projected onto
                // each to get the link's ends.
                XYZ jStart = ducts[0].GetProject(center, true);
                XYZ iStart = ducts[1].GetProject(center, true);

                // The corner is iStart's plan position at jStart's height. For jStart (0,0,3) and
                // iStart (4,1,0) it is (4,1,3), so one new duct stays level at J's height and the
                // other runs vertically above iStart.
                XYZ jjiaocha = new XYZ(iStart.X, iStart.Y, jStart.Z);

                ptIntWZ.Add(jStart);
                ptIntWZ.Add(iStart);
                ptIntWZ.Add(jjiaocha);
            }

            // Never returns null. Callers check Count > 0 before reading entries [0] to [2].
            return ptIntWZ;
        }

        /// <summary>
        /// 判断两个风管尺寸是否相同
        /// </summary>
        /// <param name="inRotatePiping">needrotate</param>
        /// <param name="inNoRotatePiping">no need rotate</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsSameSize(HYPiping<Duct> inRotatePiping, HYPiping<Duct> inNoRotatePiping)
        {
            // Returns true when both ducts' start connectors have the same size, by the same rules
            // as the collinear case in ConnectPipings: radius for round ducts, width and height
            // otherwise. Roundness is decided only from the diameter parameter of
            // inNoRotatePiping, and every comparison uses exact equality.
            bool bIsSpecial = false;

            if (inNoRotatePiping.Piping.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM) != null)
            {
                if (inNoRotatePiping.StartConnector.Connector.Radius == inRotatePiping.StartConnector.Connector.Radius)
                {
                    bIsSpecial = true;
                }
                else
                {
                    bIsSpecial = false;
                }
            }
            else
            {
                // Swapped dimensions, such as 300×150 against 150×300, count as different sizes.
                if (inNoRotatePiping.StartConnector.Connector.Width == inRotatePiping.StartConnector.Connector.Width && inNoRotatePiping.StartConnector.Connector.Height == inRotatePiping.StartConnector.Connector.Height)
                {
                    bIsSpecial = true;
                }
                else
                {
                    bIsSpecial = false;
                }
            }

            return bIsSpecial;
        }
    }
}
