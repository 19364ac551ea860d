/*
 * Builds a four-way duct cross fitting in a Revit model from four picked ducts and pick points,
 * and wires it up. NewCrossFittingY checks the four ducts, splits one duct in two when the first
 * two picks are the same element, and picks a family name from listName. It then places and turns
 * the fitting inside one SubTransaction and joins each outlet to its duct, either directly or
 * through a transition fitting. For a transition, ExtendDuctToConnector makes a short temporary
 * duct on the outlet and a transition fitting is created from its free end. The temporary duct is
 * then deleted, and FindOpposingFreeConnector finds the loose ends to join. AreConnectorSizesEqual
 * decides between a direct join and a transition. LoadFamilySymbol finds or loads a family file,
 * and AreConnectorsAligned adds an opposing-direction test to the size comparison.
 */
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 本类主要用来检验风管之间的关系。如两天同心的风管，分为同向和反向的情况
    /// </summary>
    public partial class HYDuctConnect
    {
        /// <summary>
        /// 对4根风管进行水平和竖直方向自动连接
        /// </summary>
        /// <param name="ducts">4根需要连接的风管</param>
        /// <param name="xyzs">4个方向</param>
        /// <param name="listName">族名称，如高度小的为主风管用的族名</param>
        /// <param name="connMSG">返回提示信息</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewCrossFittingY(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            // family holds the placed fitting and is returned on success. resultFamily stays null
            // and is what several failure paths return. st is declared outside the try so the
            // finally block can roll it back.
            FamilyInstance family = null;
            SubTransaction st = null;
            FamilyInstance resultFamily = null; Document doc = null;
            try
            {
                // Exactly four ducts are required. xyzs is read by the same indexes 0 to 3, so it
                // must hold at least four points, each paired with the duct at the same index.
                if (ducts.Count != 4)
                {
                    connMSG = HYResString.DuctCrossError;
                    return family;
                }

                doc = ducts[0].Document;
                HYPiping<Duct> newDuct1 = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> newDuct2 = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> newDuct3 = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> newDuct4 = new HYPiping<Duct>(ducts[3], xyzs[3]);
                HYPiping<Duct> orginalDuct2 = null;
                HYPiping<Duct> orginalDuct4 = null;
                // Identity rules: ducts 1 and 2 may be one element (it is split later), but
                // neither may be the same element as duct 3 or duct 4. Every such clash gives
                // DuctDifferentError.
                if (newDuct1.Piping.Id.Equals(newDuct2.Piping.Id) && newDuct1.Piping.Id.Equals(newDuct3.Piping.Id) && newDuct1.Piping.Id.Equals(newDuct4.Piping.Id))
                {
                    connMSG = HYResString.DuctDifferentError;
                    return resultFamily;
                }
                if (newDuct1.Piping.Id.Equals(newDuct3.Piping.Id) || newDuct1.Piping.Id.Equals(newDuct4.Piping.Id))
                {
                    connMSG = HYResString.DuctDifferentError;
                    return resultFamily;
                }
                if (newDuct2.Piping.Id.Equals(newDuct3.Piping.Id) || newDuct2.Piping.Id.Equals(newDuct4.Piping.Id))
                {
                    connMSG = HYResString.DuctDifferentError;
                    return resultFamily;
                }


                // The start and end connector origins of each duct define its centerline for the
                // geometric tests below.
                XYZ d1p1 = newDuct1.StartConnector.Origin;
                XYZ d1p2 = newDuct1.EndConnector.Origin;
                ObmeMex duct1 = new ObmeMex(d1p1, d1p2);

                XYZ d2p1 = newDuct2.StartConnector.Origin;
                XYZ d2p2 = newDuct2.EndConnector.Origin;
                ObmeMex duct2 = new ObmeMex(d2p1, d2p2);

                XYZ d3p1 = newDuct3.StartConnector.Origin;
                XYZ d3p2 = newDuct3.EndConnector.Origin;
                ObmeMex duct3 = new ObmeMex(d3p1, d3p2);
                XYZ d4p1 = newDuct4.StartConnector.Origin;
                XYZ d4p2 = newDuct4.EndConnector.Origin;
                ObmeMex duct4 = new ObmeMex(d4p1, d4p2);

                // Only the first pair, ducts 1 and 2, is tested for parallelism here, with a
                // tolerance of 0.0001.
                if (duct1.IsParallel(duct2.Line, 0.0001) == false)
                {
                    connMSG = HYResString.DuctParallelError;
                    return family;
                }
                // GetDLineP is called twice with the duct pairs swapped. dlinePoint1 is tested
                // against duct 1 and dlinePoint2 against duct 3. dlinePoint1 later becomes the
                // fitting's insertion point and the reference for choosing the near connectors.
                XYZ dlinePoint1 = BradaDor.GetDLineP(d3p1, d3p2, d1p1, d1p2);
                XYZ dlinePoint2 = BradaDor.GetDLineP(d1p1, d1p2, d3p1, d3p2);

                bool isPointInLine1 = duct1.IsPointOnLine(dlinePoint1);
                bool isPointInLine2 = duct3.IsPointOnLine(dlinePoint2);
                // A null from either call means no crossing point was found, which is reported as
                // DuctCrossError.
                if (dlinePoint1 == null || dlinePoint2 == null)
                {
                    connMSG = HYResString.DuctCrossError;
                    return family;
                }

                Connector duct1ConnA = null;
                Connector duct1ConnB = null;
                Connector duct2ConnA = null;//原始近
                Connector duct2ConnB = null;
                double vAng1 = 0.0;
                double vAng2 = 0.0;
                string familyName = "";
                int resultLocation = 0;
                string vMessage = "";
                //验证风管2和4是否需要分割为两段
                if (newDuct1.Piping.UniqueId == newDuct2.Piping.UniqueId)
                {
                    // Splitting the single first-axis duct needs the crossing point to lie on it;
                    // otherwise the method returns LineNoPoint.
                    if (isPointInLine1 == false)
                    {
                        connMSG = WelviVio.Revit.HYResString.LineNoPoint;
                        return family;
                    }
                    IList<Duct> segmentDuct = new List<Duct>();
                    // Separate cuts duct 2 at the crossing point into two segments, and only
                    // segment 1 is used below to decide which pick each segment belongs to.
                    segmentDuct = newDuct2.Separate(dlinePoint1);
                    // Each vDis is the sum of a pick point's distances to both ends of segment 1.
                    // Example: segment 1 runs from x=5 to x=10, pick 0 is at x=2 and pick 1 is at
                    // x=8. Then vDis1 = 3+8 = 11 and vDis2 = 3+2 = 5. Since vDis1 > vDis2, segment
                    // 1 becomes orginalDuct2 and segment 0 becomes newDuct1.
                    double vDis1 = xyzs[0].DistanceTo(BradaDor.GetElementCurve(segmentDuct[1], 0)) + xyzs[0].DistanceTo(BradaDor.GetElementCurve(segmentDuct[1], 1));
                    double vDis2 = xyzs[1].DistanceTo(BradaDor.GetElementCurve(segmentDuct[1], 0)) + xyzs[1].DistanceTo(BradaDor.GetElementCurve(segmentDuct[1], 1));
                    if (vDis1 > vDis2)
                    {
                        orginalDuct2 = new HYPiping<Duct>(segmentDuct[1], newDuct1.GlobalPoint);
                        newDuct1 = new HYPiping<Duct>(segmentDuct[0], newDuct1.GlobalPoint);
                    }
                    else
                    {
                        orginalDuct2 = new HYPiping<Duct>(segmentDuct[0], newDuct1.GlobalPoint);
                        newDuct1 = new HYPiping<Duct>(segmentDuct[1], newDuct1.GlobalPoint);
                    }
                    // Regenerating makes the split segments' geometry and connectors current
                    // before their connectors are read below.
                    doc.Regenerate();
                }
                else
                {
                    // When duct 2 is a separate element, it is wrapped unchanged.
                    orginalDuct2 = new HYPiping<Duct>(newDuct2.Piping, newDuct2.GlobalPoint);
                }

                // The second axis must already come as two elements; a single duct picked twice
                // there is rejected, not split.
                if (newDuct3.Piping.UniqueId == newDuct4.Piping.UniqueId)
                {
                    connMSG = WelviVio.Revit.HYResString.DuctConnSameError;
                    return family;
                }
                orginalDuct4 = new HYPiping<Duct>(newDuct4.Piping, newDuct4.GlobalPoint);


                // On each of the four ducts, the connector nearest the crossing point is chosen,
                // which is the end facing the fitting. ConnA/ConnB of duct1 are the first-axis
                // ends, and those of duct2 are the second-axis ends.
                duct1ConnA = newDuct1.GetCloseConnector(dlinePoint1, false);
                duct1ConnB = orginalDuct2.GetCloseConnector(dlinePoint1, false);
                duct2ConnA = newDuct3.GetCloseConnector(dlinePoint1, false);
                duct2ConnB = orginalDuct4.GetCloseConnector(dlinePoint1, false);
                // The two first-axis ends must point in opposite directions, within a tolerance of
                // 0.0005, so that they face each other across the crossing.
                if (duct1ConnA.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1.0 * duct1ConnB.CoordinateSystem.BasisZ, 0.0005) == false)
                {
                    connMSG = WelviVio.Revit.HYResString.Duct2ParallelError;
                    return family;
                }

                //验证两个风管90度
                vAng1 = duct1ConnA.CoordinateSystem.BasisZ.AngleTo(duct2ConnA.CoordinateSystem.BasisZ);
                // AngleTo returns a value from 0 to π, so each check only passes for angles from
                // π/2 to π. Example: perpendicular ends give π/2 and pass, while a 60° end gives
                // about 1.047, which is below 1.571 and returns NoImplementation.
                vAng2 = duct1ConnA.CoordinateSystem.BasisZ.AngleTo(duct2ConnB.CoordinateSystem.BasisZ);
                if (vAng1 < Math.PI / 2 || vAng1 > Math.PI)
                {
                    connMSG = WelviVio.Revit.HYResString.NoImplementation;
                    return family;
                }
                if (vAng2 < Math.PI / 2 || vAng2 > Math.PI)
                {
                    connMSG = WelviVio.Revit.HYResString.NoImplementation;
                    return family;
                }


                // With no family names supplied, the four ducts go to NewSomeConnect and the
                // method returns null without placing a fitting here.
                if (listName == null)
                {
                    IList<Duct> ductList = new List<Duct>();
                    ductList.Add(newDuct1.Piping);
                    ductList.Add(orginalDuct2.Piping);
                    ductList.Add(newDuct3.Piping);
                    ductList.Add(orginalDuct4.Piping);
                    NewSomeConnect(ductList);
                    return null;
                }

                familyName = "";
                // The result of CheckDuctsRelation picks the family name: -1 is rejected, 0, 1 and
                // 2 pick listName[0] to listName[2], and any other value falls back to
                // listName[1]. Example: a result of 2 needs listName to hold at least three
                // entries.
                resultLocation = newDuct1.CheckDuctsRelation(newDuct1.Piping, newDuct3.Piping);
                if (resultLocation == -1)
                {
                    connMSG = WelviVio.Revit.HYResString.Duct3ParallelError;
                    return resultFamily;
                }
                else if (resultLocation == 0)
                {
                    familyName = listName[0];
                }
                else if (resultLocation == 1)
                {
                    familyName = listName[1];
                }
                else if (resultLocation == 2)
                {
                    familyName = listName[2];
                }
                else
                {
                    familyName = listName[1];
                }

                vMessage = "";
                ConnectDuctManage fittingMgr = new ConnectDuctManage();
                // When no symbol is found, any message that GetFamilySymbol wrote into vMessage is
                // passed on first, before the generic FamilyNamerError.
                FamilySymbol newFamilySymbol = fittingMgr.GetFamilySymbol(familyName, doc, ref vMessage);
                if (newFamilySymbol == null)
                {
                    if (string.IsNullOrEmpty(vMessage) == false)
                    {
                        connMSG = vMessage;
                        return resultFamily;
                    }
                    else
                    {
                        connMSG = WelviVio.Revit.HYResString.FamilyNamerError;
                        return resultFamily;
                    }
                }

                //开始生成构件
                ConnectHelper connHelper = new ConnectHelper();
                // Every model change from here on runs in this one SubTransaction. Any return
                // before Commit leaves it uncommitted, so the finally block rolls back the
                // placement, rotations and connections.
                st = new SubTransaction(doc);
                st.Start();

                HYRotateFamilyInstance moveObj = new HYRotateFamilyInstance();
                UnifiedModified.ActivateFamilySymbol(newFamilySymbol);
                // The fitting is placed at the crossing point, and regenerating gives it live
                // connectors before sizes are copied onto it.
                family = doc.Create.NewFamilyInstance(dlinePoint1, newFamilySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                doc.Regenerate();
                // The slot numbers 1, 2, 4 and 5 pair ducts 1, 2, 3 and 4 with the fitting in that
                // order; what each slot means is defined by CopyDuctSizeToFitting.
                CopyDuctSizeToFitting(family, newDuct1.Piping, 1, false);
                CopyDuctSizeToFitting(family, orginalDuct2.Piping, 2, false);
                CopyDuctSizeToFitting(family, newDuct3.Piping, 4, false);
                CopyDuctSizeToFitting(family, orginalDuct4.Piping, 5, false);
                Connector fam_ductMainConn1 = connHelper.GetTeeMainConnector(family);
                // Outlets are picked by direction in the fitting's initial placement: one along
                // the main connector's BasisZ, and two along the fixed horizontal diagonals
                // -(√2/2, √2/2, 0) and -(√2/2, -√2/2, 0).
                Connector fam_ductOutConn1 = connHelper.GetTeeOutConnector(family, (fam_ductMainConn1.CoordinateSystem.BasisZ));
                Connector fam_ductOutConn2 = connHelper.GetTeeOutConnector(family, -1.0 * new XYZ(Math.Sqrt(2) / 2, Math.Sqrt(2) / 2, 0.0));
                Connector fam_ductOutConn3 = connHelper.GetTeeOutConnector(family, -1.0 * new XYZ(Math.Sqrt(2) / 2, -1.0 * Math.Sqrt(2) / 2, 0.0));
                // Each branch angle is set to π minus the measured angle. Example: vAng1 = π/2
                // gives π/2, and vAng2 = 3π/4 gives π/4.
                SetAngle(family, Math.PI - vAng1, 3);
                SetAngle(family, Math.PI - vAng2, 4);
                moveObj.MoveFamilyInstance(family, fam_ductMainConn1.CoordinateSystem.BasisZ * 0.05);

                // The rotation axis is a vertical, unbounded line through the insertion point, so
                // the turns below keep the fitting in its horizontal plane.
                Line rotateAxis = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(dlinePoint1, dlinePoint1 + new XYZ(0, 0, 1));
                rotateAxis.MakeUnbound();

                double angle1 = 0.0;//旋转构件艺术生，还需要一次主风管连接器的旋转
                // The aim is a main connector that points against duct1ConnA. The angle is
                // measured between duct1ConnA and the reversed main direction, and stays 0 when
                // they already oppose.
                if ((fam_ductMainConn1 != null) && (duct1ConnA != null) && (fam_ductMainConn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1.0 * duct1ConnA.CoordinateSystem.BasisZ) == false))
                {
                    angle1 = duct1ConnA.CoordinateSystem.BasisZ.AngleTo(-1.0 * fam_ductMainConn1.CoordinateSystem.BasisZ);
                }
                if (angle1 > 0.0001)
                {
                    // AngleTo has no sign, so the first turn may go the wrong way. If the
                    // directions still don't oppose, the extra turn of 2π−2·angle1 gives a total
                    // of −angle1. Example: angle1 = π/3 gives a second turn of 4π/3, for a total
                    // of 5π/3, which equals −π/3.
                    ElementTransformUtils.RotateElement(doc, family.Id, rotateAxis, angle1);
                    doc.Regenerate();
                    if (duct1ConnA.CoordinateSystem.BasisZ.IsAlmostEqualTo(-fam_ductMainConn1.CoordinateSystem.BasisZ) == false)
                    {
                        ElementTransformUtils.RotateElement(doc, family.Id, rotateAxis, 2.0 * Math.PI - 2.0 * angle1);
                        doc.Regenerate();
                    }
                }

                // Unless the second outlet lines up with duct2ConnA with a result of 0 or 1, the
                // fitting is mirrored. The connectors are then taken from the returned list in the
                // order main, out1, out2, out3, and an empty list ends the method.
                resultLocation = newDuct1.CheckConnLocation(fam_ductOutConn2, duct2ConnA);
                if (resultLocation != 1 && resultLocation != 0)
                {
                    IList<Connector> conns = MirrorCrossAndGetConnectors(ref family, fam_ductMainConn1, fam_ductOutConn1, duct2ConnA, duct2ConnB);
                    if (conns.Count <= 0)
                    {
                        connMSG = WelviVio.Revit.HYResString.DuctConnRotatioinError;
                        return resultFamily;
                    }
                    fam_ductOutConn1 = conns[1];
                    fam_ductMainConn1 = conns[0];
                    fam_ductOutConn2 = conns[2];
                    fam_ductOutConn3 = conns[3];
                }
                // After any mirroring, both side outlets are checked again: -1 means a direction
                // error, -2 means a main-size error, and other values let the method go on.
                resultLocation = newDuct1.CheckConnLocation(fam_ductOutConn2, duct2ConnA);
                if (resultLocation == -1)
                {
                    connMSG = WelviVio.Revit.HYResString.DuctConnDirectionError;
                    return resultFamily;
                }
                else if (resultLocation == -2)
                {
                    connMSG = WelviVio.Revit.HYResString.DuctConnMainSizeError;
                    return resultFamily;
                }
                resultLocation = newDuct1.CheckConnLocation(fam_ductOutConn3, duct2ConnB);
                if (resultLocation == -1)
                {
                    // The added "1" makes the third-outlet direction error text differ from the
                    // second outlet's.
                    connMSG = WelviVio.Revit.HYResString.DuctConnDirectionError + "1";
                    return resultFamily;
                }
                else if (resultLocation == -2)
                {
                    connMSG = WelviVio.Revit.HYResString.DuctConnMainSizeError;
                    return resultFamily;
                }
                Connector c0 = null;
                FamilyInstance familyFitting = null;
                Duct tempDuct = null;
                Connector d = null;
                Connector e = null;

                #region 八字形连接-并插入配件
                // The main connector is joined to duct 1 without a size check. After that, all
                // four ducts are given to SetDuctReduceFitting.
                duct1ConnA.ConnectTo(fam_ductMainConn1);
                IList<Duct> ductList9 = new List<Duct>();
                ductList9.Add(newDuct1.Piping);
                ductList9.Add(newDuct3.Piping);
                ductList9.Add(orginalDuct2.Piping);
                ductList9.Add(orginalDuct4.Piping);
                fittingMgr.SetDuctReduceFitting(ductList9);

                #endregion
                // Each outlet is handled the same way. A location result of 1 with equal sizes
                // gives a direct join. Otherwise, a transition fitting is made from a temporary
                // stub on the outlet to the duct's connector, the stub is deleted, and the loose
                // ends are joined.
                if (newDuct1.CheckConnLocation(fam_ductOutConn1, duct1ConnB) == 1)//插接
                {
                    if (AreConnectorSizesEqual(fam_ductOutConn1, duct1ConnB))//主风管一致则直接连接
                    {
                        fam_ductOutConn1.ConnectTo(duct1ConnB);
                    }
                    else
                    {
                        // The stub for the first-axis outlet uses newDuct1 as its reference duct
                        // when the family name contains BigName, and orginalDuct2 otherwise.
                        if (familyName.Contains(HYResString.BigName))
                        {
                            c0 = ExtendDuctToConnector(newDuct1.Piping, fam_ductOutConn1, ref tempDuct);
                        }
                        else
                        {
                            c0 = ExtendDuctToConnector(orginalDuct2.Piping, fam_ductOutConn1, ref tempDuct);
                        }
                        familyFitting = doc.Create.NewTransitionFitting(c0, duct1ConnB);
                        // Deleting the temporary stub leaves the fitting outlet and the
                        // transition's near end unconnected, and regenerating updates them before
                        // the search.
                        doc.DeleteElement(tempDuct);
                        doc.Regenerate();
                        //重新获取点
                        d = FindOpposingFreeConnector(family, duct1ConnB);
                        e = FindOpposingFreeConnector(familyFitting, fam_ductOutConn1);
                        if (d != null && e != null)
                        {
                            d.ConnectTo(e);
                        }
                    }
                }
                else
                {
                    if (familyName.Contains(HYResString.BigName))
                    {
                        c0 = ExtendDuctToConnector(newDuct1.Piping, fam_ductOutConn1, ref tempDuct);
                    }
                    else
                    {
                        c0 = ExtendDuctToConnector(orginalDuct2.Piping, fam_ductOutConn1, ref tempDuct);
                    }
                    familyFitting = doc.Create.NewTransitionFitting(c0, duct1ConnB);
                    doc.DeleteElement(tempDuct);
                    doc.Regenerate();
                    d = FindOpposingFreeConnector(family, duct1ConnB);
                    e = FindOpposingFreeConnector(familyFitting, fam_ductOutConn1);
                    if (d != null && e != null)
                    {
                        d.ConnectTo(e);
                    }
                }

                // The second outlet uses the same steps with newDuct3 as the stub's reference duct
                // and duct2ConnA as the target.
                if (newDuct1.CheckConnLocation(fam_ductOutConn2, duct2ConnA) == 1)//插接
                {
                    if (AreConnectorSizesEqual(fam_ductOutConn2, duct2ConnA))
                    {
                        fam_ductOutConn2.ConnectTo(duct2ConnA);
                    }
                    else
                    {
                        c0 = ExtendDuctToConnector(newDuct3.Piping, fam_ductOutConn2, ref tempDuct);
                        familyFitting = doc.Create.NewTransitionFitting(c0, duct2ConnA);
                        doc.DeleteElement(tempDuct);
                        doc.Regenerate();
                        d = FindOpposingFreeConnector(family, duct2ConnA);
                        e = FindOpposingFreeConnector(familyFitting, fam_ductOutConn2);
                        if (d != null && e != null)
                        {
                            d.ConnectTo(e);
                        }
                    }
                }
                else
                {
                    c0 = ExtendDuctToConnector(newDuct3.Piping, fam_ductOutConn2, ref tempDuct);
                    familyFitting = doc.Create.NewTransitionFitting(c0, duct2ConnA);
                    doc.DeleteElement(tempDuct);
                    doc.Regenerate();
                    d = FindOpposingFreeConnector(family, duct2ConnA);
                    e = FindOpposingFreeConnector(familyFitting, fam_ductOutConn2);
                    if (d != null && e != null)
                    {
                        d.ConnectTo(e);
                    }
                }

                // The third outlet uses the same steps with orginalDuct4 as the stub's reference
                // duct and duct2ConnB as the target.
                if (newDuct1.CheckConnLocation(fam_ductOutConn3, duct2ConnB) == 1)//插接
                {
                    if (AreConnectorSizesEqual(fam_ductOutConn3, duct2ConnB))
                    {
                        fam_ductOutConn3.ConnectTo(duct2ConnB);
                    }
                    else
                    {
                        c0 = ExtendDuctToConnector(orginalDuct4.Piping, fam_ductOutConn3, ref tempDuct);
                        familyFitting = doc.Create.NewTransitionFitting(c0, duct2ConnB);
                        doc.DeleteElement(tempDuct);
                        doc.Regenerate();
                        d = FindOpposingFreeConnector(family, duct2ConnB);
                        e = FindOpposingFreeConnector(familyFitting, fam_ductOutConn3);
                        if (d != null && e != null)
                        {
                            d.ConnectTo(e);
                        }
                    }
                }
                else
                {
                    c0 = ExtendDuctToConnector(orginalDuct4.Piping, fam_ductOutConn3, ref tempDuct);
                    familyFitting = doc.Create.NewTransitionFitting(c0, duct2ConnB);
                    doc.DeleteElement(tempDuct);
                    doc.Regenerate();
                    d = FindOpposingFreeConnector(family, duct2ConnB);
                    e = FindOpposingFreeConnector(familyFitting, fam_ductOutConn3);
                    if (d != null && e != null)
                    {
                        d.ConnectTo(e);
                    }
                }
                // Regenerating after all the joins makes the connections current before the
                // fitting's dimensions are set.
                doc.Regenerate();

                // The height comes from the larger of the two second-axis ducts. Secondary
                // dimensions 1 and 2 get half of duct 3's diameter, and 4 and 5 get half of duct
                // 1's.
                SetFittingHeight(family, GetLargerDuctSize(orginalDuct4.Piping, newDuct3.Piping));
                double duct3Radius = newDuct3.GetDiameter() / 2;
                double duct1Radius = newDuct1.GetDiameter() / 2;
                SetSecondaryDimension(family, duct3Radius, 1);
                SetSecondaryDimension(family, duct3Radius, 2);
                SetSecondaryDimension(family, duct1Radius, 4);
                SetSecondaryDimension(family, duct1Radius, 5);

                moveObj.MovePiping(newDuct1.Piping);
                moveObj.MovePiping(newDuct3.Piping);
                moveObj.MovePiping(orginalDuct2.Piping);
                moveObj.MovePiping(orginalDuct4.Piping);

                // Once committed, the finally block sees the Committed status and skips the
                // rollback.
                st.Commit();

                return family;

            }
            catch (Exception ex)
            {
                // The exception is rethrown to the caller, and the finally block still rolls back
                // the uncommitted subtransaction.
                family = null;
                throw ex;
            }
            finally
            {
                // Covers every early return after st.Start() and every exception: any status other
                // than Committed is rolled back.
                if (st != null)
                {
                    TransactionStatus resultStatus = st.GetStatus();
                    if (TransactionStatus.Committed != resultStatus)
                    {
                        st.RollBack();
                    }
                }

            }
        }

        /// <summary>
        /// 在连接件处沿其方向延伸一段短风管，返回短风管的另一端连接件
        /// </summary>
        /// <param name="duct">参照风管</param>
        /// <param name="conn">构件连接件</param>
        /// <param name="tempDuct">返回新建的短风管</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private Connector ExtendDuctToConnector(Duct duct, Connector conn, ref Duct tempDuct)
        {
            // Despite their names, connDir holds the connector's origin and startPoint holds its
            // direction.
            Connector resultConn = null;
            XYZ connDir = conn.Origin;
            XYZ startPoint = conn.CoordinateSystem.BasisZ;
            // The stub runs from the connector origin outward along the connector direction for a
            // short fixed length, using duct as the reference for the new duct.
            Duct insertDuct1 = BradaDor.NewDuct(duct, connDir, connDir + 0.016404199475065617 * startPoint);
            Document document = duct.Document;
            // Regenerating gives the new stub live connectors before they are compared with conn.
            document.Regenerate();
            HYPiping<Duct> newDuct1 = new HYPiping<Duct>(insertDuct1);
            HYRotateFamilyInstance moveObj = new HYRotateFamilyInstance();
            Connector fam_ductMainConn1 = null;
            // The stub connector pointing the same way as conn, within a tolerance of 0.0001, is
            // left free and returned. The other connector is joined to conn. The caller receives
            // the stub through tempDuct and is expected to delete it once the transition fitting
            // exists.
            if (conn.CoordinateSystem.BasisZ.IsAlmostEqualTo(newDuct1.StartConnector.Connector.CoordinateSystem.BasisZ, 0.0001))
            {
                fam_ductMainConn1 = newDuct1.EndConnector.Connector;
                resultConn = newDuct1.StartConnector.Connector;
            }
            else
            {
                resultConn = newDuct1.EndConnector.Connector;
                fam_ductMainConn1 = newDuct1.StartConnector.Connector;
            }
            fam_ductMainConn1.ConnectTo(conn);
            tempDuct = insertDuct1;
            return resultConn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Connector FindOpposingFreeConnector(FamilyInstance fitting, Connector connector)
        {
            ConnectorSetIterator conSetItor = null;

            Connector conn = null;
            if (fitting != null)
            {
                conSetItor = fitting.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (conSetItor.MoveNext())
                {
                    Connector c = conSetItor.Current as Connector;
                    if ((c != null) && (!c.IsConnected) && c.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1.0 * connector.CoordinateSystem.BasisZ, 0.0005))
                    {
                        conn = c;
                    }
                }
            }
            return conn;
        }


        /// <summary>
        /// 获取族类型
        /// </summary>
        /// <param name="name">族类型的名称</param>
        /// <param name="doc">文档</param>
        /// <returns>族类型</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private FamilySymbol LoadFamilySymbol(string name, Document doc, ref string msg)
        {
            FamilySymbol vResult = null;
            if (string.IsNullOrEmpty(name))
            {
                msg = WelviVio.Revit.HYResString.FamilyNamerError;
                return vResult;
            }
            vResult = BradaDor.GetFamilySymbol(name, doc);
            if (vResult == null)//插入族到项目中
            {
                // The file path is built from HYResConstMy.RootPath, a fixed library subfolder and
                // the name plus ".rfa", so the name must match the file name.
                string filePath = HYResConstMy.RootPath + "\\Revit模板库\\风口与管件\\" + name + ".rfa";
                bool tester = File.Exists(filePath);
                if (tester == false)
                {
                    msg = HYResString.DuctTransitionFamilyLackError;
                    return vResult;
                }
                // The load runs in its own SubTransaction. If no family comes back, it rolls back
                // and returns null without setting msg.
                SubTransaction st = new SubTransaction(doc);
                st.Start();
                Family family = null;
                doc.LoadFamily(filePath, out family);
                if (family == null)
                {
                    st.RollBack();
                    return null;
                }
                // After a successful load, the symbol is looked up again by the same name before
                // the commit.
                vResult = BradaDor.GetFamilySymbol(name, doc);
                st.Commit();
            }
            return vResult;

        }

        /// <summary>
        /// 判断2个连个是否重合：使用主类型方向、类型匹配
        /// </summary>
        /// <param name="ductConn1"></param>
        /// <param name="ductConn2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AreConnectorsAligned(Connector ductConn1, Connector ductConn2)
        {
            bool cheackDuctDirection = true;
            if (ductConn1 == null || ductConn2 == null)
            {
                //不应该存在
                return false;
            }
            int ductType = 0;
            // ductType records the first connector's shape: 1 is Rect, 2 is Round, 3 is Oval, and
            // 0 is Invalid or any other shape.
            if (ductConn1.Shape == ConnectorSharp.Rect)
            {
                ductType = 1;
            }
            else if (ductConn1.Shape == ConnectorSharp.Round)
            {
                ductType = 2;
            }
            else if (ductConn1.Shape == ConnectorSharp.Oval)
            {
                ductType = 3;
            }
            else if (ductConn1.Shape == ConnectorSharp.Invalid)
            {
                ductType = 0;
            }

            double vAngle = ductConn1.CoordinateSystem.BasisZ.AngleTo(-ductConn2.CoordinateSystem.BasisZ);
            // Opposition must pass both IsAlmostEqualTo with its default tolerance and an angle of
            // at most 0.0001 to the reversed second direction.
            if (ductConn1.CoordinateSystem.BasisZ.IsAlmostEqualTo(-ductConn2.CoordinateSystem.BasisZ) == false || vAngle > 0.0001)
            {
                cheackDuctDirection = false;
            }
            else if (ductConn1.Shape != ductConn2.Shape)
            {
                cheackDuctDirection = false;
            }
            else
            {
                // Rect and oval compare width and height, and round compares radius, each within
                // 0.0001. A shape-0 pair that reaches this point throws NoImplementation instead
                // of returning false.
                if (ductType == 1 || ductType == 3)//异型、矩形
                {
                    if (Math.Abs(ductConn1.Width - ductConn2.Width) > 0.0001 || Math.Abs(ductConn1.Height - ductConn2.Height) > 0.0001)
                    {
                        cheackDuctDirection = false;
                    }
                }
                else if (ductType == 2)
                {
                    if (Math.Abs(ductConn1.Radius - ductConn2.Radius) > 0.0001)
                    {
                        cheackDuctDirection = false;
                    }
                }
                else
                {
                    if (ductType == 0)
                    {
                        cheackDuctDirection = false;
                        throw new Exception(HYResString.NoImplementation);
                    }
                }

            }

            return cheackDuctDirection;
        }

        /// <summary>
        /// 判断2个连个是否重合：不考虑方向
        /// </summary>
        /// <param name="ductConn1"></param>
        /// <param name="ductConn2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool AreConnectorSizesEqual(Connector ductConn1, Connector ductConn2)
        {
            bool cheackDuctDirection = true;
            if (ductConn1 == null || ductConn2 == null)
            {
                //不应该存在
                return false;
            }
            int ductType = 0;
            if (ductConn1.Shape == ConnectorSharp.Rect)
            {
                ductType = 1;
            }
            else if (ductConn1.Shape == ConnectorSharp.Round)
            {
                ductType = 2;
            }
            else if (ductConn1.Shape == ConnectorSharp.Oval)
            {

                ductType = 3;
            }
            else if (ductConn1.Shape == ConnectorSharp.Invalid)
            {
                ductType = 0;
            }

            // When the shapes differ, the result is false with no dimension checks, so the throw
            // below only happens when both connectors share an unhandled shape.
            if (ductConn1.Shape != ductConn2.Shape)
            {
                cheackDuctDirection = false;
            }
            else
            {
                if (ductType == 1 || ductType == 3)
                {
                    if (Math.Abs(ductConn1.Width - ductConn2.Width) > 0.0001 || Math.Abs(ductConn1.Height - ductConn2.Height) > 0.0001)
                    {
                        cheackDuctDirection = false;
                    }
                }
                else if (ductType == 2)
                {
                    if (Math.Abs(ductConn1.Radius - ductConn2.Radius) > 0.0001)
                    {
                        cheackDuctDirection = false;
                    }
                }
                else
                {
                    if (ductType == 0)
                    {
                        cheackDuctDirection = false;
                        throw new Exception(HYResString.NoImplementation);
                    }
                }

            }

            return cheackDuctDirection;
        }

    }//class

}//namespace
