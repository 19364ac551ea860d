/*
 * Inserts a duct tee family instance where a branch duct meets a main run and connects all three
 * ducts to it, all inside one Revit SubTransaction. Each of the two public methods checks the
 * selection and finds the branch–main intersection. When the left and right mains are the same
 * duct, it splits that duct there. It then picks a family name from listName by the branch/main
 * relation, places and sizes the instance, turns or mirrors it to face the ducts, and joins each
 * connector directly or through a transition fitting. NewTeeFittingF lines the tee's main
 * connector up with the branch. NewTeeFittingHF first tips the tee a quarter turn about a
 * Y-parallel axis, then lines a side outlet up with the main. Whatever happens, the finally block
 * rolls back the sub-transaction unless it was committed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC 
{
    //T型

    public partial class HYDuctConnect
    {
        /// <summary>
        /// Builds and connects a tee for a branch and two main ducts; returns the new instance, or
        /// null with a reason in connMSG. Every exit after a change to the document rolls back
        /// through the finally block, so a null result leaves the model as it was.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTeeFittingF(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            // Stays null until the first change to the document; finally uses that null to know
            // there is nothing to roll back.
            SubTransaction t = null;
            FamilyInstance rel = null;
            Document doc = null;
            try
            {
                //start---------------------各项检查 -----------------------

                if (ducts.Count != 3 || xyzs.Count != 3)
                {
                    // Anything but exactly three ducts and three points returns null before the
                    // document is touched.
                    connMSG = "初始选择阀ys错误,取消操作！";
                    return rel;
                }

                // Index 0 is the branch, 1 the left main, 2 the right main; each duct is wrapped
                // with the pick point at the same index in xyzs.
                doc = ducts[0].Document;
                HYPiping<Duct> ductch = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> ductMainL = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> ductMainR = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> ductMainC = null;

                // Only emptiness is checked here, yet the relation switch below reads listName[0],
                // [1] or [2].
                if (listName.Count <= 0)
                {
                    connMSG = "族名称丢失,取消操作！";
                    return rel;
                }

                // The left and right mains may be the same duct (that case is split below), but
                // the branch must differ from each of them.
                if (ductch.Piping.Id.Equals(ductMainL.Piping.Id) && ductch.Piping.Id.Equals(ductMainR.Piping.Id))
                {
                    connMSG = "选择的支管主管重复,取消操作！";
                    return rel;
                }

                if (ductch.Piping.Id.Equals(ductMainR.Piping.Id))
                {
                    connMSG = "选择支管主管几何路径重叠,取消操作！";
                    return rel;
                }

                if (ductch.Piping.Id.Equals(ductMainL.Piping.Id))
                {
                    connMSG = "指定支管和左侧主管一致，无法继续连接,取消操作！";
                    return rel;
                }

                // Each duct is treated as the segment between its start and end connector origins.
                XYZ chS = ductch.StartConnector.Origin;
                XYZ chE = ductch.EndConnector.Origin;
                ObmeMex lineCors = new ObmeMex(chS, chE);

                XYZ mLs = ductMainL.StartConnector.Origin;
                XYZ mLe = ductMainL.EndConnector.Origin;
                Line lineMainL = ObmeMexEx.HYGetBound(mLs, mLe);

                XYZ mRs = ductMainR.StartConnector.Origin;
                XYZ mRe = ductMainR.EndConnector.Origin;
                ObmeMex lineMainR = new ObmeMex(mRs, mRe);

                // The branch line must pass IsVertical against both mains before any intersection
                // is computed.
                if (!lineCors.IsVertical(lineMainR.Line))
                {
                    connMSG = "支管和右侧主管无法相交,取消操作！";
                    return rel;
                }

                if (!lineCors.IsVertical(lineMainL))
                {
                    connMSG = "支管和左侧主管无法相交,取消操作！";
                    return rel;
                }

                // GetDLineP is called twice with the pair order swapped; intersectionR is where
                // the tee is placed, and intersectionL is the point tested against the right main
                // and used to split it.
                XYZ intersectionR = BradaDor.GetDLineP(mRs, mRe, chS, chE);

                XYZ intersectionL = BradaDor.GetDLineP(chS, chE, mRs, mRe);
                if (intersectionR == null || intersectionL == null)
                {
                    connMSG = "指定的两段管线,无空间交集，无法继续连接,取消操作！";
                    return rel;
                }
                // Whether intersectionL lies on the right main's segment; this matters only when
                // both mains are one duct.
                bool isInRlineR = lineMainR.IsPointOnLine(intersectionL);


                // If one duct was picked as both mains, it is cut at intersectionL into two runs
                // that meet at the tee.
                if (ductMainR.Piping.UniqueId == ductMainL.Piping.UniqueId)
                {
                    if (!isInRlineR)
                    {
                        connMSG = "线段的端点的几何关系不满足连接要求,取消操作！";
                        return rel;
                    }

                    //分离
                    List<Duct> ductSepars = new List<Duct>();
                    // The sub-transaction starts here because Separate changes the document; the
                    // later null test reuses it, so the split and the tee commit or roll back
                    // together.
                    t = new SubTransaction(doc);
                    t.Start();
                    ductSepars = ductMainR.Separate(intersectionL);

                    // Piece [1] of the split becomes the second main (C) and piece [0] replaces
                    // the right main; both take the left main's pick point.
                    ductMainC = new HYPiping<Duct>(ductSepars[1], ductMainL.GlobalPoint);
                    ductMainR = new HYPiping<Duct>(ductSepars[0], ductMainL.GlobalPoint);

                    // Regenerate so the new pieces' connectors are current before
                    // GetCloseConnector reads them.
                    doc.Regenerate();
                }
                else
                {
                    // With two distinct mains, C is simply a new wrapper around the left main.
                    ductMainC = new HYPiping<Duct>(ductMainL.Piping, ductMainL.GlobalPoint);
                }



                // On each duct, the connector nearest intersectionR is the open end that will meet
                // the tee.
                Connector conS = ductch.GetCloseConnector(intersectionR);
                Connector conL = ductMainC.GetCloseConnector(intersectionR);

                Connector conR = ductMainR.GetCloseConnector(intersectionR);

                // Two collinear main ends that face each other across the tee have opposite
                // BasisZ; for example (1,0,0) on the right and (-1,0,0) on the left pass, while
                // (1,0,0) and (0,1,0) fail.
                if (!conR.CoordinateSystem.BasisZ.IsAlmostEqualTo((-1) * conL.CoordinateSystem.BasisZ, 0.0005))
                {
                    connMSG = "两段主管不共线,取消操作!";
                    return rel;
                }


                var name = "";
                // The relation code picks the family: 0 uses listName[0], 1 uses [1], 2 uses [2],
                // -1 aborts, and any other value falls back to [1].
                int relation = ductch.CheckDuctsRelation(ductch.Piping, ductMainR.Piping);
                if (relation == -1)
                {
                    connMSG = "线对匹配失败,取消操作!";
                    return rel;
                }
                if (relation == 0)
                {
                    name = listName[0];
                }
                else if (relation == 1)
                {
                    name = listName[1];
                }
                else if (relation == 2)
                {
                    name = listName[2];
                }
                else
                {
                    name = listName[1];
                }


                var serMessage = "";

                ConnectDuctManage manage = new ConnectDuctManage();


                // A service message from GetFamilySymbol is passed on as is; only when it is empty
                // is the generic failure text used.
                FamilySymbol fs = manage.GetFamilySymbol(name, doc, ref serMessage);
                if (fs == null)
                {
                    if (!string.IsNullOrEmpty(serMessage))
                    {
                        connMSG = serMessage;
                        return rel;
                    }
                    connMSG = "族类型获取失败,取消操作!";
                    return rel;
                }
                //----------------------各项检查开始--结束----------------------

                ConnectHelper helper = new ConnectHelper();


                // If no split happened, the sub-transaction starts only now, after every read-only
                // check has passed.
                if (t == null)
                {
                    t = new SubTransaction(doc);
                    t.Start();
                }

                HYRotateFamilyInstance rotat = new HYRotateFamilyInstance();

                //放入tee到指定为准

                UnifiedModified.ActivateFamilySymbol(fs);
                // The tee is placed at intersectionR, then regenerated so its connectors exist and
                // have positions before they are sized and queried.
                var familyInstance = doc.Create.NewFamilyInstance(intersectionR, fs, StructuralType.NonStructural);
                doc.Regenerate();


                // 获取 连接 主管 
                int type = CopyDuctSizeToFitting(familyInstance, ductch.Piping, 1, false);
                // Slot 1 takes the branch size, slot 2 the second main, slot 3 the right main; the
                // first two calls accept only the results 0 and 1.
                if (type != 0 && type != 1)
                {
                    connMSG = "第一个主管连接失败，取消操作!";
                    return rel;
                }
                type = CopyDuctSizeToFitting(familyInstance, ductMainC.Piping, 2, false);
                if (type != 0 && type != 1)
                {
                    connMSG = "第二个主管连接失败，取消操作!";
                    return rel;
                }
                type = CopyDuctSizeToFitting(familyInstance, ductMainR.Piping, 3, false);
                // mconR, the tee's main connector, is the one later joined to the branch connector
                // conS.
                Connector mconR = helper.GetTeeMainConnector(familyInstance);

                //获取所有的分支
                Connector mconC = helper.GetTeeOutConnector(familyInstance, new XYZ(0, -1, 0));

                // The two outlets are requested with opposite vectors, -Y for mconC and +Y for
                // mconC1, so they are the two run ends of the tee.
                Connector mconC1 = helper.GetTeeOutConnector(familyInstance, new XYZ(0, 1, 0));

                //先确保三通基础在一个平面上  去竖直方向偏移一个族文件偏移值


                rotat.MoveFamilyInstance(familyInstance, mconR.CoordinateSystem.BasisZ * 0.05);


                //纠正它和主管的方向
                Line line = ObmeMexEx.HYGetBound(intersectionR, intersectionR + new XYZ(0, 0, 1));
                // An unbounded vertical line through the placement point is the axis for turning
                // the tee in plan.
                line.MakeUnbound();

                double angle = 0;
                // mconR should point back against conS; AngleTo gives only an unsigned angle from
                // 0 to pi, so the sense of the needed turn is unknown.
                if (mconR != null && conS != null &&
                    !mconR.CoordinateSystem.BasisZ.IsAlmostEqualTo((-1) * conS.CoordinateSystem.BasisZ))
                {
                    angle = conS.CoordinateSystem.BasisZ.AngleTo((-1) * mconR.CoordinateSystem.BasisZ);
                }



                // Turn by +angle first; if the connectors still are not opposed, the sense was
                // wrong, and a further 2π − 2·angle gives a net −angle. Example: angle = π/2,
                // first +90°, then +270°, net −90°.
                if (angle > 0.0001)
                {
                    ElementTransformUtils.RotateElement(doc, familyInstance.Id, line, angle);
                    doc.Regenerate();
                    if (!conS.CoordinateSystem.BasisZ.IsAlmostEqualTo((-1) * mconR.CoordinateSystem.BasisZ))
                    {
                        ElementTransformUtils.RotateElement(doc, familyInstance.Id, line, 2 * Math.PI - 2 * angle);
                        doc.Regenerate();
                    }
                }


                // Any text already in connMSG at this point, including text the caller passed in,
                // ends the method with null and a rollback.
                if (!string.IsNullOrEmpty(connMSG))
                {
                    return rel;
                }


                // Codes from CheckConnLocation: 1 and 0 mean the outlet fits this side, -1 and -2
                // are failures, and any other value makes the tee be mirrored once and checked
                // again.
                int posStateConL = ductch.CheckConnLocation(mconC1, conR);

                if (posStateConL != 1 && posStateConL != 0)
                {
                    // The mirror helper returns the main, mconC and mconC1 connectors in that
                    // order; an empty list aborts.
                    IList<Connector> mirrorCons = MirrorFittingAndGetConnectors(mconR, conL, conR, ref familyInstance);
                    if (mirrorCons.Count <= 0)
                    {
                        connMSG = "三通镜像调整失败,取消操作！";
                        return rel;
                    }
                    mconC = mirrorCons[1];
                    mconR = mirrorCons[0];
                    mconC1 = mirrorCons[2];
                }

                // After any mirroring, -1 and -2 abort with their own messages; 1 and any other
                // value go on to the join branches below.
                posStateConL = ductch.CheckConnLocation(mconC1, conR);
                if (posStateConL == -1)
                {
                    connMSG = "支管主管连接位置无效,取消操作！";
                    return rel;
                }
                if (posStateConL == -2)
                {
                    connMSG = "支管主管连接位置不匹配,取消操作！";
                    return rel;
                }

                Connector conSepaS1 = null;
                Duct ductSepara1 = null;
                FamilyInstance fsRObuzudy2S11 = null;
                Connector conSepaS11 = null;
                Connector conSepaS12 = null;

                // The branch is joined first, and the model is regenerated before MovePiping so it
                // acts on the connected state.
                conS.ConnectTo(mconR);
                doc.Regenerate();
                rotat.MovePiping(ductch.Piping);

                List<Duct> listDucts = new List<Duct>();

                listDucts.Add(ductch.Piping);
                listDucts.Add(ductMainR.Piping);
                listDucts.Add(ductMainC.Piping);
                // All three ducts are passed together to SetDuctReduceFitting once the branch is
                // joined.
                manage.SetDuctReduceFitting(listDucts);

                // Code 1 with equal sizes joins directly; code 1 with unequal sizes, or any other
                // code, goes through a transition fitting.
                if (posStateConL == 1)
                {
                    if (AreConnectorSizesEqual(mconC1, conR))
                    {
                        conR.ConnectTo(mconC1);

                    }
                    else
                    {
                        // A temporary duct from ExtendDuctToConnector provides a connector for
                        // NewTransitionFitting to conR; the temporary duct is deleted right after.
                        conSepaS1 = ExtendDuctToConnector(ductMainC.Piping, mconC1, ref ductSepara1);


                        fsRObuzudy2S11 = doc.Create.NewTransitionFitting(conSepaS1, conR);
                        doc.DeleteElement(ductSepara1);
                        doc.Regenerate();
                        // After regeneration, the free connectors of the tee and of the transition
                        // that face each other are looked up, and joined only if both are found.
                        conSepaS11 = FindOpposingFreeConnector(familyInstance, conR);
                        conSepaS12 = FindOpposingFreeConnector(fsRObuzudy2S11, mconC1);
                        if (conSepaS11 != null && conSepaS12 != null)
                        {
                            conSepaS11.ConnectTo(conSepaS12);
                        }


                    }




                }
                else
                {
                    // Same transition path as the unequal-size case above.
                    conSepaS1 = ExtendDuctToConnector(ductMainC.Piping, mconC1, ref ductSepara1);
                    fsRObuzudy2S11 = doc.Create.NewTransitionFitting(conSepaS1, conR);
                    doc.DeleteElement(ductSepara1);
                    doc.Regenerate();
                    conSepaS11 = FindOpposingFreeConnector(familyInstance, conR);
                    conSepaS12 = FindOpposingFreeConnector(fsRObuzudy2S11, mconC1);
                    if (conSepaS11 != null && conSepaS12 != null)
                    {
                        conSepaS11.ConnectTo(conSepaS12);
                    }
                }



                // The second main end conL is checked against outlet mconC: 1 joins directly, 0
                // goes through a transition, and any other value aborts.
                int posStateConR = ductch.CheckConnLocation(conL, mconC);

                if (posStateConR == 1)
                {
                    //不需要高度调整
                    conL.ConnectTo(mconC);
                }
                else if (posStateConR == 0)
                {
                    //需要高度调整
                    conSepaS1 = ExtendDuctToConnector(ductMainC.Piping, mconC, ref ductSepara1);
                    fsRObuzudy2S11 = doc.Create.NewTransitionFitting(conSepaS1, conL);
                    doc.DeleteElement(ductSepara1);
                    doc.Regenerate();
                    conSepaS11 = FindOpposingFreeConnector(familyInstance, conL);
                    conSepaS12 = FindOpposingFreeConnector(fsRObuzudy2S11, mconC);
                    if (conSepaS11 != null && conSepaS12 != null)
                    {
                        conSepaS11.ConnectTo(conSepaS12);
                    }
                }
                else
                {
                    connMSG = "支管主管竖直方向高度差超标,取消操作！";
                    return rel;
                }

                //计算管件的高宽
                SetFittingHeight(familyInstance, GetLargerDuctSize(ductMainR.Piping, ductMainC.Piping));
                // Height comes from the larger main; the secondary dimensions take half sizes, for
                // example a main of diameter 0.8 gives 0.4 for slots 1 and 2, and the branch half
                // size goes to slot 3.
                double mainHalfSize = ductMainR.GetDiameter() / 2;
                double branchHalfSize = ductch.GetDiameter() / 2;
                SetSecondaryDimension(familyInstance, mainHalfSize, 1);
                SetSecondaryDimension(familyInstance, mainHalfSize, 2);
                SetSecondaryDimension(familyInstance, branchHalfSize, 3);

                // All three ducts are moved again after sizing, then one regeneration runs before
                // commit.
                rotat.MovePiping(ductch.Piping);
                rotat.MovePiping(ductMainR.Piping);
                rotat.MovePiping(ductMainC.Piping);
                doc.Regenerate();

                rel = familyInstance;

                // Only this commit keeps the work; every earlier return leaves t uncommitted, so
                // finally rolls it back.
                t.Commit();

                return rel;
            }
            catch (Exception e)
            {
                // The exception is thrown again; finally still runs and rolls back the
                // sub-transaction.
                throw e;
            }
            finally
            {
                // A null t means nothing was changed; any status other than Committed rolls back
                // the split, the placed tee and any transitions.
                if (t != null)
                {
                    var status = t.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        t.RollBack();
                    }
                }
            }
        }
        /// <summary>
        /// Same inputs, checks, relation lookup, mirroring, joining and sizing as NewTeeFittingF;
        /// it differs only in how the tee is turned before joining, and in joining the branch
        /// without a regenerate or move between that join and SetDuctReduceFitting.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTeeFittingHF(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            SubTransaction t = null;
            FamilyInstance rel = null;
            Document doc = null;
            try
            {
                //start---------------------各项检查 -----------------------

                if (ducts.Count != 3 || xyzs.Count != 3)
                {
                    // The count check comes first, so a wrong selection returns null with no
                    // sub-transaction started.
                    connMSG = "初始选择阀ys错误,取消操作！";
                    return rel;
                }

                // Same index roles: 0 branch, 1 left main, 2 right main.
                doc = ducts[0].Document;
                HYPiping<Duct> ductch = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> ductMainL = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> ductMainR = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> ductMainC = null;

                if (listName.Count <= 0)
                {
                    connMSG = "族名称丢失,取消操作！";
                    return rel;
                }

                if (ductch.Piping.Id.Equals(ductMainL.Piping.Id) && ductch.Piping.Id.Equals(ductMainR.Piping.Id))
                {
                    connMSG = "选择的支管主管重复,取消操作！";
                    return rel;
                }

                // Id checks run in the same order as in NewTeeFittingF; only the left and right
                // mains may be the same duct.
                if (ductch.Piping.Id.Equals(ductMainR.Piping.Id))
                {
                    connMSG = "选择支管主管几何路径重叠,取消操作！";
                    return rel;
                }

                if (ductch.Piping.Id.Equals(ductMainL.Piping.Id))
                {
                    connMSG = "指定支管和左侧主管一致，无法继续连接,取消操作！";
                    return rel;
                }

                XYZ chS = ductch.StartConnector.Origin;
                XYZ chE = ductch.EndConnector.Origin;
                ObmeMex lineCors = new ObmeMex(chS, chE);

                XYZ mLs = ductMainL.StartConnector.Origin;
                XYZ mLe = ductMainL.EndConnector.Origin;
                Line lineMainL = ObmeMexEx.HYGetBound(mLs, mLe);

                XYZ mRs = ductMainR.StartConnector.Origin;
                XYZ mRe = ductMainR.EndConnector.Origin;
                ObmeMex lineMainR = new ObmeMex(mRs, mRe);

                // Both mains must pass IsVertical against the branch line.
                if (!lineCors.IsVertical(lineMainR.Line))
                {
                    connMSG = "支管和右侧主管无法相交,取消操作！";
                    return rel;
                }

                if (!lineCors.IsVertical(lineMainL))
                {
                    connMSG = "支管和左侧主管无法相交,取消操作！";
                    return rel;
                }

                // intersectionR places the tee; intersectionL is tested and used as the split
                // point.
                XYZ intersectionR = BradaDor.GetDLineP(mRs, mRe, chS, chE);

                XYZ intersectionL = BradaDor.GetDLineP(chS, chE, mRs, mRe);
                if (intersectionR == null || intersectionL == null)
                {
                    connMSG = "指定的两段管线,无空间交集，无法继续连接,取消操作！";
                    return rel;
                }
                bool isInRlineR = lineMainR.IsPointOnLine(intersectionL);


                // A single duct picked as both mains is split at intersectionL inside the
                // sub-transaction started here.
                if (ductMainR.Piping.UniqueId == ductMainL.Piping.UniqueId)
                {
                    if (!isInRlineR)
                    {
                        connMSG = "线段的端点的几何关系不满足连接要求,取消操作！";
                        return rel;
                    }

                    //分离
                    List<Duct> ductSepars = new List<Duct>();
                    t = new SubTransaction(doc);
                    t.Start();
                    ductSepars = ductMainR.Separate(intersectionL);

                    // Piece [1] becomes C and piece [0] the right main, as in NewTeeFittingF.
                    ductMainC = new HYPiping<Duct>(ductSepars[1], ductMainL.GlobalPoint);
                    ductMainR = new HYPiping<Duct>(ductSepars[0], ductMainL.GlobalPoint);

                    doc.Regenerate();
                }
                else
                {
                    ductMainC = new HYPiping<Duct>(ductMainL.Piping, ductMainL.GlobalPoint);
                }



                Connector conS = ductch.GetCloseConnector(intersectionR);
                Connector conL = ductMainC.GetCloseConnector(intersectionR);

                Connector conR = ductMainR.GetCloseConnector(intersectionR);

                // The mains must face each other across the tee within tolerance 0.0005.
                if (!conR.CoordinateSystem.BasisZ.IsAlmostEqualTo((-1) * conL.CoordinateSystem.BasisZ, 0.0005))
                {
                    connMSG = "两段主管不共线,取消操作!";
                    return rel;
                }


                var name = "";
                // Same mapping: 0, 1 and 2 index listName, -1 aborts, and any other code uses [1].
                int relation = ductch.CheckDuctsRelation(ductch.Piping, ductMainR.Piping);
                if (relation == -1)
                {
                    connMSG = "线对匹配失败,取消操作!";
                    return rel;
                }
                if (relation == 0)
                {
                    name = listName[0];
                }
                else if (relation == 1)
                {
                    name = listName[1];
                }
                else if (relation == 2)
                {
                    name = listName[2];
                }
                else
                {
                    name = listName[1];
                }


                var serMessage = "";

                ConnectDuctManage manage = new ConnectDuctManage();


                // A message from the lookup, if any, takes precedence over the generic failure
                // text.
                FamilySymbol fs = manage.GetFamilySymbol(name, doc, ref serMessage);
                if (fs == null)
                {
                    if (!string.IsNullOrEmpty(serMessage))
                    {
                        connMSG = serMessage;
                        return rel;
                    }
                    connMSG = "族类型获取失败,取消操作!";
                    return rel;
                }
                //----------------------各项检查开始--结束----------------------

                ConnectHelper helper = new ConnectHelper();


                // Reuses the sub-transaction if a split already opened it.
                if (t == null)
                {
                    t = new SubTransaction(doc);
                    t.Start();
                }

                HYRotateFamilyInstance rotat = new HYRotateFamilyInstance();

                //放入tee到指定为准

                UnifiedModified.ActivateFamilySymbol(fs);
                // Placed at intersectionR and regenerated so its connectors can be read.
                var familyInstance = doc.Create.NewFamilyInstance(intersectionR, fs, StructuralType.NonStructural);
                doc.Regenerate();


                // 获取 连接 主管 
                int type = CopyDuctSizeToFitting(familyInstance, ductch.Piping, 1, false);
                // Slot order is branch 1, C 2, right main 3; the first two calls must return 0 or
                // 1.
                if (type != 0 && type != 1)
                {
                    connMSG = "第一个主管连接失败，取消操作!";
                    return rel;
                }
                type = CopyDuctSizeToFitting(familyInstance, ductMainC.Piping, 2, false);
                if (type != 0 && type != 1)
                {
                    connMSG = "第二个主管连接失败，取消操作!";
                    return rel;
                }
                type = CopyDuctSizeToFitting(familyInstance, ductMainR.Piping, 3, false);
                Connector mconR = helper.GetTeeMainConnector(familyInstance);

                //获取所有的分支
                Connector mconC = helper.GetTeeOutConnector(familyInstance, new XYZ(0, -1, 0));

                // -Y and +Y pick the two run outlets, mconC and mconC1.
                Connector mconC1 = helper.GetTeeOutConnector(familyInstance, new XYZ(0, 1, 0));

                //先确保三通基础在一个平面上  去竖直方向偏移一个族文件偏移值


                rotat.MoveFamilyInstance(familyInstance, mconR.CoordinateSystem.BasisZ * 0.05);



                // The first turn is a quarter turn about a line parallel to Y through the
                // placement point.
                Line line = ObmeMexEx.HYGetBound(intersectionR, intersectionR + new XYZ(0, 1, 0));
                line.MakeUnbound();

                //这默认只是垂直于y轴

                double angle = Math.PI / 2;

                // After this turn the tee's run lies in a vertical plane instead of the plane it
                // was placed in.
                ElementTransformUtils.RotateElement(doc, familyInstance.Id, line, angle);
                doc.Regenerate();


                // If the main connector now points the same way as the branch connector instead of
                // against it, the tee is flipped half a turn about a line parallel to X.
                if (mconR.CoordinateSystem.BasisZ.IsAlmostEqualTo(conS.CoordinateSystem.BasisZ))

                {
                    line = ObmeMexEx.HYGetBound(intersectionR, intersectionR + new XYZ(1, 0, 0));
                    line.MakeUnbound();

                    angle = Math.PI;
                    ElementTransformUtils.RotateElement(doc, familyInstance.Id, line, angle);
                    doc.Regenerate();
                }

                //纠正它和主管的方向
                line = ObmeMexEx.HYGetBound(intersectionR, intersectionR + new XYZ(0, 0, 1));
                // The plan correction again turns about a vertical axis, but this time it lines up
                // outlet mconC with the main end conL rather than the main connector with the
                // branch.
                line.MakeUnbound();

                angle = 0;
                if (mconC != null && conL != null &&
                    !mconC.CoordinateSystem.BasisZ.IsAlmostEqualTo((-1) * conL.CoordinateSystem.BasisZ))
                {
                    // Unsigned angle between conL and the reversed mconC direction; stays 0 when
                    // they are already opposed or either is null.
                    angle = conL.CoordinateSystem.BasisZ.AngleTo((-1) * mconC.CoordinateSystem.BasisZ);
                }



                // Same two-step sense test: +angle, then 2π − 2·angle if still not opposed, for a
                // net −angle.
                if (angle > 0.0001)
                {
                    ElementTransformUtils.RotateElement(doc, familyInstance.Id, line, angle);
                    doc.Regenerate();
                    if (!conL.CoordinateSystem.BasisZ.IsAlmostEqualTo((-1) * mconC.CoordinateSystem.BasisZ))
                    {
                        ElementTransformUtils.RotateElement(doc, familyInstance.Id, line, 2 * Math.PI - 2 * angle);
                        doc.Regenerate();
                    }
                }

                // Leftover text in connMSG ends here with null and a rollback.
                if (!string.IsNullOrEmpty(connMSG))
                {
                    return rel;
                }

                // Codes other than 1 and 0 trigger a single mirror, which returns the main, mconC
                // and mconC1 in that order.
                int posStateConL = ductch.CheckConnLocation(mconC1, conR);

                if (posStateConL != 1 && posStateConL != 0)
                {
                    IList<Connector> mirrorCons = MirrorFittingAndGetConnectors(mconR, conL, conR, ref familyInstance);
                    if (mirrorCons.Count <= 0)
                    {
                        connMSG = "三通镜像调整失败,取消操作！";
                        return rel;
                    }
                    mconC = mirrorCons[1];
                    mconR = mirrorCons[0];
                    mconC1 = mirrorCons[2];
                }

                // After mirroring, -1 and -2 abort; other codes continue.
                posStateConL = ductch.CheckConnLocation(mconC1, conR);
                if (posStateConL == -1)
                {
                    connMSG = "支管主管连接位置无效,取消操作！";
                    return rel;
                }
                if (posStateConL == -2)
                {
                    connMSG = "支管主管连接位置不匹配,取消操作！";
                    return rel;
                }

                Connector conSepaS1 = null;
                Duct ductSepara1 = null;
                FamilyInstance fsRObuzudy2S11 = null;
                Connector conSepaS11 = null;
                Connector conSepaS12 = null;

                // The branch is joined with no regeneration or move before SetDuctReduceFitting.
                conS.ConnectTo(mconR);

                List<Duct> listDucts = new List<Duct>();

                listDucts.Add(ductch.Piping);
                listDucts.Add(ductMainR.Piping);
                listDucts.Add(ductMainC.Piping);
                manage.SetDuctReduceFitting(listDucts);

                // Direct join only for code 1 with matching sizes; otherwise a transition is built
                // from a temporary duct that is then deleted.
                if (posStateConL == 1)
                {
                    if (AreConnectorSizesEqual(mconC1, conR))
                    {
                        conR.ConnectTo(mconC1);

                    }
                    else
                    {
                        conSepaS1 = ExtendDuctToConnector(ductMainC.Piping, mconC1, ref ductSepara1);


                        fsRObuzudy2S11 = doc.Create.NewTransitionFitting(conSepaS1, conR);
                        doc.DeleteElement(ductSepara1);
                        doc.Regenerate();
                        conSepaS11 = FindOpposingFreeConnector(familyInstance, conR);
                        conSepaS12 = FindOpposingFreeConnector(fsRObuzudy2S11, mconC1);
                        if (conSepaS11 != null && conSepaS12 != null)
                        {
                            conSepaS11.ConnectTo(conSepaS12);
                        }


                    }




                }
                else
                {
                    // Same transition path for codes other than 1.
                    conSepaS1 = ExtendDuctToConnector(ductMainC.Piping, mconC1, ref ductSepara1);
                    fsRObuzudy2S11 = doc.Create.NewTransitionFitting(conSepaS1, conR);
                    doc.DeleteElement(ductSepara1);
                    doc.Regenerate();
                    conSepaS11 = FindOpposingFreeConnector(familyInstance, conR);
                    conSepaS12 = FindOpposingFreeConnector(fsRObuzudy2S11, mconC1);
                    if (conSepaS11 != null && conSepaS12 != null)
                    {
                        conSepaS11.ConnectTo(conSepaS12);
                    }
                }



                // conL and mconC: 1 joins directly, 0 goes through a transition, anything else
                // aborts with null.
                int posStateConR = ductch.CheckConnLocation(conL, mconC);

                if (posStateConR == 1)
                {
                    //不需要高度调整
                    conL.ConnectTo(mconC);
                }
                else if (posStateConR == 0)
                {
                    //需要高度调整
                    conSepaS1 = ExtendDuctToConnector(ductMainC.Piping, mconC, ref ductSepara1);
                    fsRObuzudy2S11 = doc.Create.NewTransitionFitting(conSepaS1, conL);
                    doc.DeleteElement(ductSepara1);
                    doc.Regenerate();
                    conSepaS11 = FindOpposingFreeConnector(familyInstance, conL);
                    conSepaS12 = FindOpposingFreeConnector(fsRObuzudy2S11, mconC);
                    if (conSepaS11 != null && conSepaS12 != null)
                    {
                        conSepaS11.ConnectTo(conSepaS12);
                    }
                }
                else
                {
                    connMSG = "支管主管竖直方向高度差超标,取消操作！";
                    return rel;
                }
                // Height from the larger main; half diameters of the main go to slots 1 and 2, and
                // the branch half diameter to slot 3.
                SetFittingHeight(familyInstance, GetLargerDuctSize(ductMainR.Piping, ductMainC.Piping));
                double mainHalfSize = ductMainR.GetDiameter() / 2;
                double branchHalfSize = ductch.GetDiameter() / 2;
                SetSecondaryDimension(familyInstance, mainHalfSize, 1);
                SetSecondaryDimension(familyInstance, mainHalfSize, 2);
                SetSecondaryDimension(familyInstance, branchHalfSize, 3);




                // The three ducts are moved after sizing, then regenerated once before commit.
                rotat.MovePiping(ductch.Piping);
                rotat.MovePiping(ductMainR.Piping);
                rotat.MovePiping(ductMainC.Piping);
                doc.Regenerate();

                rel = familyInstance;

                // Commit makes the result permanent; finally skips rollback only for Committed
                // status.
                t.Commit();

                return rel;
            }
            catch (Exception e)
            {
                // Rethrown after finally has rolled back any uncommitted changes.
                throw e;
            }
            finally
            {
                // Rolls back unless committed, so a failed call leaves the model unchanged.
                if (t != null)
                {
                    var status = t.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        t.RollBack();
                    }
                }
            }
        }
    }
}
