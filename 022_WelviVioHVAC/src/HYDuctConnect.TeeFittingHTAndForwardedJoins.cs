/*
 * Places tee fittings between three ducts in a Revit document, and hands round-angle tee, Y-shaped
 * tee and cross connections to ConnectDuctsByFitting. Both NewTeeFittingHT overloads take the
 * ducts in the order main, main outlet, branch, each with its picked point. They check the ids,
 * parallelism and the location point and resolve a family symbol. Inside a SubTransaction they
 * then place an instance at that point, size it, rotate it until its main connector faces the main
 * duct, and connect the ducts. The single-name overload joins all three directly. The list
 * overload chooses the family from listName, may split a single main duct, mirror the fitting, or
 * add transition fittings. Any return after the sub-transaction starts, and any exception, leaves
 * it uncommitted, so the finally block rolls it back.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using WelviVio.Public;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        //T三通管件的连接
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTeeFittingHT(IList<Duct> ducts, IList<XYZ> xyzs, string familySymbolName, ref string connMSG, bool IsConnRiser = false)
        {
            // Starts as null so the finally block can tell whether a sub-transaction was ever
            // started before trying to roll it back.
            SubTransaction subTransaction = null;
            FamilyInstance reval = null;
            Document doc = null;
            try
            {
                // Ducts and points are paired by index, so both lists must hold exactly three;
                // otherwise null is returned with a message and the model is not touched.
                if (ducts.Count != 3 || xyzs.Count != 3)
                {
                    connMSG = @"连接的风管数量不是三个，或者是选择的点数不是三个";
                    return reval;
                }
                doc = ducts[0].Document;
                // Index 0 is the main duct, 1 the main outlet, 2 the branch; each wrapper is built
                // with its duct's picked point.
                HYPiping<Duct> pipingMain = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> pipingMainout = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> pipingOutAdd = new HYPiping<Duct>(ducts[2], xyzs[2]);
                if (pipingMain.Piping.Id.Equals(pipingMainout.Piping.Id) &&
                    pipingMain.Piping.Id.Equals(pipingOutAdd.Piping.Id))
                {
                    connMSG = @"连接的风管都是同一根风管";
                    return reval;
                }
                // The branch must differ from both the main and the outlet, while main and outlet
                // alone may still be the same duct at this point.
                if (pipingMain.Piping.Id.Equals(pipingOutAdd.Piping.Id))
                {
                    connMSG = @"连接的风管和目标风管是一样的风管";
                    return reval;
                }
                if (pipingMainout.Piping.Id.Equals(pipingOutAdd.Piping.Id))
                {
                    connMSG = @"选择插入的风管出口管和主管出口管是一根风管";
                    return reval;
                }
                WelviVio.Revit.ObmeMex lineMain = new WelviVio.Revit.ObmeMex(pipingMain.StartConnector.Origin, pipingMain.EndConnector.Origin);
                WelviVio.Revit.ObmeMex lineOutAdd = new ObmeMex(pipingOutAdd.StartConnector.Origin, pipingOutAdd.EndConnector.Origin);
                // A main and branch that are not perpendicular are accepted only when the family
                // name contains the standard-tee marker.
                if (!lineMain.IsVertical(lineOutAdd.Line) && !familySymbolName.Contains(@"标准三通"))
                {
                    connMSG = @"主管和支管不是垂直关系,请选择标准三通";
                    return reval;
                }
                XYZ startConnMain = pipingMain.StartConnector.Origin;
                XYZ endConnMain = pipingMain.EndConnector.Origin;
                WelviVio.Revit.ObmeMex lineM = new WelviVio.Revit.ObmeMex(startConnMain, endConnMain);
                XYZ startForOut = pipingOutAdd.StartConnector.Origin;
                XYZ endForOut = pipingOutAdd.EndConnector.Origin;
                // The outlet must be parallel to the main; otherwise the method returns before
                // anything is created.
                if (!pipingMain.IsParallel(pipingMainout.Piping))
                {
                    connMSG = @"主管和出口管不是平行关系,无法进行连接";
                    return reval;
                }
                // The fitting location comes from the branch's and the main's connector origins; a
                // null result aborts before the sub-transaction starts.
                XYZ pLocationConn = BradaDor.GetDLineP(startForOut, endForOut, startConnMain, endConnMain);
                if (pLocationConn == null)
                {
                    connMSG = @"获取链接位置的点时出错,请检查是否传入支管占用主管上的线";
                    return reval;
                }
                // On each duct, the connector closest to the location point is the end the fitting
                // will join.
                var fitConnectionMain = pipingMain.GetCloseConnector(pLocationConn, false);//主管
                var fitConnectionMOut = pipingMainout.GetCloseConnector(pLocationConn, false);//主管
                var fitConnectionOutAdd = pipingOutAdd.GetCloseConnector(pLocationConn, false);//支管
                string errmsg = "";
                ConnectDuctManage ductManage = new ConnectDuctManage();
                // An error text from GetFamilySymbol is reported as is; a generic message is used
                // only when that text is empty.
                FamilySymbol familySymbol = ductManage.GetFamilySymbol(familySymbolName, doc, ref errmsg);
                if (familySymbol == null)
                {
                    if (!string.IsNullOrEmpty(errmsg))
                    {
                        connMSG = errmsg;
                        return reval;
                    }
                    else
                    {
                        connMSG = "获取族时发生错误,无法自动进行连接";
                        return reval;
                    }
                }
                ConnectHelper connectHelper = new ConnectHelper();
                //开启事务
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();
                // The symbol is activated before NewFamilyInstance, because Revit will not place
                // an instance of an inactive symbol.
                UnifiedModified.ActivateFamilySymbol(familySymbol);
                FamilyInstance pFitting = doc.Create.NewFamilyInstance(pLocationConn, familySymbol, StructuralType.NonStructural);//创建一个族几类型
                //更新下连接关系
                doc.Regenerate();
                // Regeneration just before this makes the new instance's connectors current before
                // sizes are copied onto them.
                int errflag;
                // Slots 1, 2 and 3 receive the main, outlet and branch sizes. Return codes 0 and 1
                // both count as success. The riser flag is passed for the main and outlet only;
                // the branch always gets false.
                errflag = CopyDuctSizeToFitting(pFitting, pipingMain.Piping, 1, IsConnRiser);
                if (errflag != 0 && errflag != 1)
                {
                    connMSG = @"连接主管和新风管时失败";
                    return reval;
                }
                errflag = CopyDuctSizeToFitting(pFitting, pipingMainout.Piping, 2, IsConnRiser);
                if (errflag != 0 && errflag != 1)
                {
                    connMSG = @"连接主管出口和新风管时失败";
                    return reval;
                }
                errflag = CopyDuctSizeToFitting(pFitting, pipingOutAdd.Piping, 3, false);
                if (errflag != 0 && errflag != 1)
                {
                    connMSG = @"连接新插入风管和新风管管时失败";
                    return reval;
                }
                // This is the angle between the main connector direction and the reversed branch
                // connector direction, converted to degrees. For a perpendicular branch it is 90°,
                // which is passed back as π/2 radians to SetAngle.
                double v_height = fitConnectionMain.CoordinateSystem.BasisZ.AngleTo(-1 * fitConnectionOutAdd.CoordinateSystem.BasisZ);//角度判断
                v_height = v_height * 180 / Math.PI;
                if (familySymbolName.Contains(@"标准三通")) {
                    if (v_height > 90 || v_height < 25)
                    {
                        connMSG = @"选择的管道角度过大,请检查主管和管的方向";
                        return reval;
                    }
                }
              
                // The checked degree value is converted back to radians and applied as the
                // fitting's angle at index 2.
                SetAngle(pFitting, v_height * Math.PI / 180, 2);
                HYRotateFamilyInstance hYRotate = new HYRotateFamilyInstance();
                // The outlet and side connectors are found relative to the main connector's Z
                // direction, so mainCon must be resolved first.
                Connector mainCon = connectHelper.GetTeeMainConnector(pFitting);//附着新风管的风管
                Connector outCon = connectHelper.GetTeeOutConnector(pFitting, mainCon.CoordinateSystem.BasisZ);
                Connector sideCon = connectHelper.GetTeeSideConnector(pFitting, mainCon.CoordinateSystem.BasisZ);
                //为避免新创建的管件的位置重叠  向f方向移动
                hYRotate.MoveFamilyInstance(pFitting, mainCon.CoordinateSystem.BasisZ * 0.05);
                // 让族实例先绕着它本身的局部坐标系的X轴进行翻转  X轴是出口和圈口形成的连线
                Line axis = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(pLocationConn, pLocationConn + new XYZ(1, 0, 0));
                axis.MakeUnbound();

                double angle = Math.PI;
                // Angle holds π, so the fitting is turned a quarter turn (π/2) about the X axis.
                ElementTransformUtils.RotateElement(doc, pFitting.Id, axis, (angle / 2));//向法兰方向旋转了90°
                // Regeneration is needed so the connector coordinate systems reflect the quarter
                // turn before they are compared below.
                doc.Regenerate();
                //族翻转时就不支持X轴了  所以用翻转后的Z轴 重复修改的问题
                axis = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(pLocationConn, pLocationConn + new XYZ(0, 0, 1));
                axis.MakeUnbound();
                angle = 0;
                // The target is the fitting's main connector Z pointing opposite the duct's main
                // connector Z. Angle stays 0 when they already match or when either connector is
                // null.
                if (mainCon != null && fitConnectionMain != null && !mainCon.CoordinateSystem.BasisZ.IsAlmostEqualTo(-fitConnectionMain.CoordinateSystem.BasisZ))
                {
                    angle = fitConnectionMain.CoordinateSystem.BasisZ.AngleTo(-mainCon.CoordinateSystem.BasisZ);
                }
                // Rotations of 0.0001 rad or less are skipped as negligible.
                if (angle > 0.0001)
                {
                    //压一下转动
                    ElementTransformUtils.RotateElement(doc, pFitting.Id, axis, angle);
                    doc.Regenerate();
                    // AngleTo is unsigned, so the first turn may go the wrong way. If the
                    // connectors are still misaligned, a further 2π − 2·angle gives a net turn of
                    // −angle. For example, angle 0.5 gives 0.5 + 5.2832 = 5.7832 = 2π − 0.5.
                    if (!fitConnectionMain.CoordinateSystem.BasisZ.IsAlmostEqualTo(-mainCon.CoordinateSystem.BasisZ))
                    {
                        ElementTransformUtils.RotateElement(doc, pFitting.Id, axis, 2 * Math.PI - 2 * angle);
                        doc.Regenerate();
                    }
                }
                // A non-empty connMSG here, including one passed in by the caller, returns null
                // and rolls back the fitting.
                if (!string.IsNullOrEmpty(connMSG))
                {
                    return reval;
                }
                // Main goes to the fitting's main connector, branch to the side connector, outlet
                // to the outlet connector.
                fitConnectionMain.ConnectTo(mainCon);
                fitConnectionOutAdd.ConnectTo(sideCon);
                fitConnectionMOut.ConnectTo(outCon);
                // Each duct is moved after connecting, then one Regenerate runs before the commit.
                hYRotate.MovePiping(pipingMain.Piping);
                hYRotate.MovePiping(pipingMainout.Piping);
                hYRotate.MovePiping(pipingOutAdd.Piping);
                doc.Regenerate();
                // The commit happens only here, so the finally block sees Committed and skips the
                // rollback.
                FamilyInstance newReval = pFitting;
                subTransaction.Commit();
                return newReval;
            }
            catch (Exception ex)
            {

                // The exception is rethrown after the finally block rolls back any uncommitted
                // sub-transaction.
                throw ex;
            }
            finally
            {
                if (reval != null)
                {
                    doc.DeleteElement(reval);
                }
                if (subTransaction != null)
                {
                    // Rollback runs for every status except Committed, which covers all early
                    // returns taken after Start.
                    TransactionStatus eState = subTransaction.GetStatus();
                    if (TransactionStatus.Committed != eState)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }
        //T三通管件的连接 含有选项
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTeeFittingHT(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            //ducts 按照主管，主出口，新管3个顺序
            SubTransaction subTransaction = null;
            FamilyInstance reval = null;
            Document doc = null;
            try
            {
                if (ducts.Count != 3 || xyzs.Count != 3)
                {
                    connMSG = @"连接的风管数量不是三个，或者是选择的点数不是三个";
                    return reval;
                }
                doc = ducts[0].Document;
                HYPiping<Duct> pipingMain = new HYPiping<Duct>(ducts[0], xyzs[0]);
                // Duct 1 is held as pmain; the actual outlet wrapper is assigned later, either
                // from pmain or from a split of the main duct.
                HYPiping<Duct> pmain = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> pipingOutAdd = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> pipingMainout = null;
                #region 入参校验
                if (pipingMain.Piping.Id.Equals(pmain.Piping.Id) &&
                   pipingMain.Piping.Id.Equals(pipingOutAdd.Piping.Id))
                {
                    connMSG = @"连接的风管都是同一根风管";
                    return reval;
                }
                if (pipingMain.Piping.Id.Equals(pipingOutAdd.Piping.Id))
                {
                    connMSG = @"连接的风管和目标风管是一样的风管";
                    return reval;
                }
                if (pmain.Piping.Id.Equals(pipingOutAdd.Piping.Id))
                {
                    connMSG = @"选择插入的风管出口管和主管出口管是一根风管";
                    return reval;
                }
                #endregion
                // With no name list, no fitting is placed here. NewSomeConnect receives main,
                // outlet (left out when its id equals the main's) and branch, and null is returned
                // with no message.
                if (listName == null)
                {
                    IList<Duct> connDucts = new List<Duct>();
                    connDucts.Add(ducts[0]);
                    if (ducts[0].Id != ducts[1].Id)
                    {
                        connDucts.Add(ducts[1]);
                    }
                    connDucts.Add(ducts[2]);
                    NewSomeConnect(connDucts);
                    return null;
                }
                if (listName.Count <= 0)
                {
                    connMSG = @"没有可选的三通族名称,无法进行连接";
                    return reval;
                }
                WelviVio.Revit.ObmeMex lineMain = new WelviVio.Revit.ObmeMex(pipingMain.StartConnector.Origin, pipingMain.EndConnector.Origin);
                WelviVio.Revit.ObmeMex lineOutAdd = new ObmeMex(pipingOutAdd.StartConnector.Origin, pipingOutAdd.EndConnector.Origin);
                // Only the first name is checked for the standard-tee marker here, although a
                // different list entry may be chosen further down.
                if (!lineMain.IsVertical(lineOutAdd.Line) && !listName[0].Contains(@"标准三通"))
                {
                    connMSG = @"主管和支管不是垂直关系,请选择标准三通";
                    return reval;
                }
                XYZ startConnMain = pipingMain.StartConnector.Origin;
                XYZ endConnMain = pipingMain.EndConnector.Origin;
                WelviVio.Revit.ObmeMex lineM = new WelviVio.Revit.ObmeMex(startConnMain, endConnMain);
                XYZ startForOut = pipingOutAdd.StartConnector.Origin;
                XYZ endForOut = pipingOutAdd.EndConnector.Origin;
                WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(pipingOutAdd.StartConnector.Origin, pipingOutAdd.EndConnector.Origin);
                Line axis;
                if (!pipingMain.IsParallel(pmain.Piping))
                {
                    connMSG = @"主管和出口管不是平行关系,无法进行连接";
                    return reval;
                }
                //获取两根线的交点
                XYZ pLocationConn = BradaDor.GetDLineP(startForOut, endForOut, startConnMain, endConnMain);
                if (pLocationConn == null)
                {
                    connMSG = @"获取链接位置的点时出错,请检查是否传入支管占用主管上的线";
                    return reval;
                }
                HYRotateFamilyInstance hYRotate = new HYRotateFamilyInstance();
                // Records whether the location lies on the main's connector-to-connector line. It
                // is both the precondition for splitting and the condition that relaxes the
                // direction check below.
                bool isBlongLoinM = lineM.IsPointOnLine(pLocationConn);
                if (pipingMain.Piping.UniqueId == pmain.Piping.UniqueId)//主管和出口是一根风管
                {
                    if (!isBlongLoinM)
                    {
                        connMSG = @"主管和主管出口为一个风管,但交点不在风管轴线上,无法处理";
                        return reval;
                    }
                    IList<Duct> ducls = new List<Duct>();
                    // The main is split at the location point into two pieces. After moving and
                    // regenerating, the pieces are sorted by distance to the main's picked point,
                    // so the nearer piece stays the main and the other becomes the outlet.
                    ducls = pipingMain.Separate(pLocationConn);
                    hYRotate.MovePiping(ducls[0]);
                    hYRotate.MovePiping(ducls[1]);
                    doc.Regenerate();//更新一下
                    IList<Duct> newDucls = SortDuctsByDistance(ducls, xyzs[0]);//主管和出口管  重新排序
                    pipingMain = new HYPiping<Duct>(newDucls[0]);
                    pipingMainout = new HYPiping<Duct>(newDucls[1]);
                }
                else
                {
                    // When main and outlet are separate ducts, the outlet wrapper reuses pmain's
                    // duct and its picked global point.
                    pipingMainout = new HYPiping<Duct>(pmain.Piping, pmain.GlobalPoint);
                }

                var fitConnectionMain = pipingMain.GetCloseConnector(pLocationConn, false);//主管  选择的出口管和主管出口管是否一根风管的问题解决
                var fitConnectionMOut = pipingMainout.GetCloseConnector(pLocationConn, false);//主管
                var fitConnectionOutAdd = pipingOutAdd.GetCloseConnector(pLocationConn, false);//支管
                // Main and outlet end connectors must face opposite ways within 0.0005, unless the
                // location lies on the main's axis.
                if (!fitConnectionMain.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1 * fitConnectionMOut.CoordinateSystem.BasisZ, 0.0005)
                    && !isBlongLoinM)
                {
                    connMSG = @"选择的主管和主管输出管连接方向不一致,无法自动处理";
                    return reval;
                }
                //选项参数
                string pWhichTee = "";
                int pSameDuct = pipingMain.CheckDuctsRelation(pipingMain.Piping, pipingOutAdd.Piping);//主管和插入管位置关系
                if (pSameDuct == -1)
                {
                    connMSG = @"选择的风管关系有问题,请选择单独的三个风管";
                    return reval;
                }
                // Relation code 0 selects listName[0], 1 selects listName[1], 2 selects
                // listName[2], and any other non-negative code falls back to listName[1]; −1 has
                // already returned.
                if (pSameDuct == 0)//都不一样
                {
                    pWhichTee = listName[0];
                }
                else if (pSameDuct == 1)//主管和主管出口是一根风管
                {
                    pWhichTee = listName[1];
                }
                else if (pSameDuct == 2)//主管和插入管是一根风管
                {
                    pWhichTee = listName[2];
                }
                else//都不是
                {
                    pWhichTee = listName[1];
                }
                string errmsg = "";
                ConnectDuctManage ductManage = new ConnectDuctManage();
                FamilySymbol familySymbol = ductManage.GetFamilySymbol(pWhichTee, doc, ref errmsg);//主管 
                if (familySymbol == null)
                {
                    if (!string.IsNullOrEmpty(errmsg))
                    {
                        connMSG = errmsg;
                        return reval;
                    }
                    else
                    {
                        connMSG = "获取族时发生错误,无法自动进行连接";
                        return reval;
                    }
                }
                ConnectHelper connectHelper = new ConnectHelper();
                //开启事务
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();

                UnifiedModified.ActivateFamilySymbol(familySymbol);
                FamilyInstance pFitting = doc.Create.NewFamilyInstance(pLocationConn, familySymbol, StructuralType.NonStructural);//创建一个族几类型
                //更新下连接关系
                doc.Regenerate();
                int errflag;
                // Only the main (slot 1) and branch (slot 3) sizes are copied here; the outlet
                // side is matched later, with a transition where needed.
                errflag = CopyDuctSizeToFitting(pFitting, pipingMain.Piping, 1, false);
                if (errflag != 0 && errflag != 1)
                {
                    connMSG = @"连接主管和新风管时失败";
                    return reval;
                }
                errflag = CopyDuctSizeToFitting(pFitting, pipingOutAdd.Piping, 3, false);
                if (errflag != 0 && errflag != 1)
                {
                    connMSG = @"连接新插入风管和新风管管时失败";
                    return reval;
                }
                // The angle check and conversion match the single-name overload, but here the
                // range applies only when the chosen family name has the standard-tee marker.
                double v_height = fitConnectionMain.CoordinateSystem.BasisZ.AngleTo(-1 * fitConnectionOutAdd.CoordinateSystem.BasisZ);//角度判断
                v_height = v_height * 180 / Math.PI;
                if (pWhichTee.Contains(@"标准三通"))
                {
                    if (v_height > 90 || v_height < 25)
                    {
                        connMSG = @"选择的管道角度过大,请检查主管和管的方向";
                        return reval;
                    }
                }
                SetAngle(pFitting, v_height * Math.PI / 180, 2);
                Connector mainCon = connectHelper.GetTeeMainConnector(pFitting);//附着新风管的风管
                Connector outCon = connectHelper.GetTeeOutConnector(pFitting, mainCon.CoordinateSystem.BasisZ);
                Connector sideCon = connectHelper.GetTeeSideConnector(pFitting, mainCon.CoordinateSystem.BasisZ);
                //为避免新创建的管件的位置重叠  向f方向移动
                hYRotate.MoveFamilyInstance(pFitting, mainCon.CoordinateSystem.BasisZ * 0.05);
                // 让族实例先绕着它本身的局部坐标系的X轴进行翻转  X轴是出口和圈口形成的连线
                axis = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(pLocationConn, pLocationConn + new XYZ(1, 0, 0));
                axis.MakeUnbound();
                double angle = Math.PI;
                ElementTransformUtils.RotateElement(doc, pFitting.Id, axis, (angle / 2));//向法兰方向旋转了90°
                doc.Regenerate();
                //族翻转时就不支持X轴了  所以用翻转后的Z轴 重复修改的问题
                axis = WelviVio.Revit.RevitExtension.ObmeMexEx.HYGetBound(pLocationConn, pLocationConn + new XYZ(0, 0, 1));
                axis.MakeUnbound();
                angle = 0;
                if (mainCon != null && fitConnectionMain != null && !mainCon.CoordinateSystem.BasisZ.IsAlmostEqualTo(-fitConnectionMain.CoordinateSystem.BasisZ))
                {
                    angle = fitConnectionMain.CoordinateSystem.BasisZ.AngleTo(-mainCon.CoordinateSystem.BasisZ);
                }
                if (angle > 0.0001)
                {
                    //压一下转动
                    ElementTransformUtils.RotateElement(doc, pFitting.Id, axis, angle);
                    doc.Regenerate();
                    if (!fitConnectionMain.CoordinateSystem.BasisZ.IsAlmostEqualTo(-mainCon.CoordinateSystem.BasisZ))
                    {
                        ElementTransformUtils.RotateElement(doc, pFitting.Id, axis, 2 * Math.PI - 2 * angle);
                        doc.Regenerate();
                    }
                }
                if (!string.IsNullOrEmpty(connMSG))
                {
                    return reval;
                }
                // A side-to-branch location code other than 0 or 1 triggers mirroring. The mirror
                // call may replace pFitting through ref and returns the main, outlet and side
                // connectors at indexes 0, 1 and 2; an empty list aborts.
                int pPlace = pipingMain.CheckConnLocation(sideCon, fitConnectionOutAdd);
                if (pPlace != 1 && pPlace != 0)
                {
                    IList<Connector> pResCons = MirrorFittingAndGetConnectors(mainCon, fitConnectionMOut, fitConnectionOutAdd, ref pFitting);
                    if (pResCons.Count <= 0)
                    {
                        connMSG = @"选择的创建的消失,无法自动进行处理";
                        return reval;
                    }
                    outCon = pResCons[1];
                    mainCon = pResCons[0];
                    sideCon = pResCons[2];
                }
                // The code is read again after any mirroring. −1 and −2 abort, 1 connects the
                // branch directly, and any other value goes through a transition fitting.
                pPlace = pipingMain.CheckConnLocation(sideCon, fitConnectionOutAdd);
                if (pPlace == -1)
                {
                    connMSG = @"选择的管道走向和其他有问题,请选择正确的管道方向";
                    return reval;
                }
                if (pPlace == -2)
                {
                    connMSG = @"选择的两个管道方向相同,无法计算创建族,请选择方向不同的管道";
                    return reval;
                }
                Connector transConn = null;
                Duct tempDuct = null;
                FamilyInstance transition = null;
                Connector fittingFreeCon = null;
                Connector transitionFreeCon = null;
                // The main is connected first, and the reduce-fitting setting is applied to all
                // three ducts before any transition fitting is created.
                fitConnectionMain.ConnectTo(mainCon);
                IList<Duct> reduceDucts = new List<Duct>();
                reduceDucts.Add(pipingMain.Piping);
                reduceDucts.Add(pipingOutAdd.Piping);
                reduceDucts.Add(pipingMainout.Piping);
                ductManage.SetDuctReduceFitting(reduceDucts);
                //支管连接,位置不对时加变径
                if (pPlace == 1)
                {
                    fitConnectionOutAdd.ConnectTo(sideCon);
                }
                else
                {
                    // A temporary duct is extended from the branch to the side connector, and its
                    // connector anchors the transition. The temporary duct is deleted and the
                    // model regenerated before the free connectors are looked up, and they are
                    // joined only when both are found.
                    transConn = ExtendDuctToConnector(pipingOutAdd.Piping, sideCon, ref tempDuct);
                    transition = doc.Create.NewTransitionFitting(transConn, fitConnectionOutAdd);
                    doc.DeleteElement(tempDuct);
                    doc.Regenerate();
                    fittingFreeCon = FindOpposingFreeConnector(pFitting, fitConnectionOutAdd);
                    transitionFreeCon = FindOpposingFreeConnector(transition, sideCon);
                    if (fittingFreeCon != null && transitionFreeCon != null)
                    {
                        fittingFreeCon.ConnectTo(transitionFreeCon);
                    }
                }
                //主管出口连接,尺寸不同时加变径
                int pOutPlace = pipingMain.CheckConnLocation(fitConnectionMOut, outCon);
                if (pOutPlace == 1)
                {
                    if (AreConnectorSizesEqual(fitConnectionMOut, outCon))
                    {
                        fitConnectionMOut.ConnectTo(outCon);
                    }
                    else
                    {
                        transConn = ExtendDuctToConnector(pipingMain.Piping, outCon, ref tempDuct);
                        transition = doc.Create.NewTransitionFitting(transConn, fitConnectionMOut);
                        doc.DeleteElement(tempDuct);
                        doc.Regenerate();
                        fittingFreeCon = FindOpposingFreeConnector(pFitting, fitConnectionMOut);
                        transitionFreeCon = FindOpposingFreeConnector(transition, outCon);
                        if (fittingFreeCon != null && transitionFreeCon != null)
                        {
                            fittingFreeCon.ConnectTo(transitionFreeCon);
                        }
                    }
                }
                else if (pOutPlace == 0)
                {
                    transConn = ExtendDuctToConnector(pipingMain.Piping, outCon, ref tempDuct);
                    transition = doc.Create.NewTransitionFitting(transConn, fitConnectionMOut);
                    doc.DeleteElement(tempDuct);
                    doc.Regenerate();
                    fittingFreeCon = FindOpposingFreeConnector(pFitting, fitConnectionMOut);
                    transitionFreeCon = FindOpposingFreeConnector(transition, outCon);
                    if (fittingFreeCon != null && transitionFreeCon != null)
                    {
                        fittingFreeCon.ConnectTo(transitionFreeCon);
                    }
                }
                else
                {
                    connMSG = @"主管出口和三通出口的位置关系有误,无法自动连接";
                    return reval;
                }
                //尺寸改变
                double v1 = BradaDor.getDuctWidth(pipingOutAdd.Piping) / 2;
                double main = BradaDor.getDuctWidth(pipingMain.Piping) / 2;
                SetSecondaryDimension(pFitting, v1, 1);
                SetSecondaryDimension(pFitting, v1, 2);
                SetSecondaryDimension(pFitting, main, 3);
                // All three ducts are moved and the model regenerated before the single commit.
                hYRotate.MovePiping(pipingMain.Piping);
                hYRotate.MovePiping(pipingOutAdd.Piping);
                hYRotate.MovePiping(pipingMainout.Piping);
                doc.Regenerate();
                FamilyInstance newReval = pFitting;
                subTransaction.Commit();
                return newReval;
            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {
                if (reval != null)
                {
                    doc.DeleteElement(reval);
                }
                if (subTransaction != null)
                {
                    TransactionStatus eState = subTransaction.GetStatus();
                    if (TransactionStatus.Committed != eState)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// 通过元素圆角直径, 连接选项三通
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnecteddByRoundAngleTee(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            // A new ConnectDuctsByFitting is created per call, and every argument, including the
            // ref message, is forwarded; its bool is returned unchanged.
            ConnectDuctsByFitting newclass = new ConnectDuctsByFitting();
            return newclass.IsConnecteddByRoundAngleTee(ducts, xyzs, listName, ref connMSG);
        }
        /// <summary>
        /// Y形三通连接
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnecteddByYShapeTee(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            // Forwards to the Y-shaped tee connection in the same way, with a fresh helper
            // instance.
            ConnectDuctsByFitting newclass = new ConnectDuctsByFitting();
            return newclass.IsConnecteddByYShapeTee(ducts, xyzs, listName, ref connMSG);
        }
        /// <summary>
        /// 连接4通
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsConnecteddByCross(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            // Forwards the four-way connection to a fresh helper instance, which fills connMSG
            // through the shared ref.
            ConnectDuctsByFitting newclass = new ConnectDuctsByFitting();
            return newclass.IsConnecteddByCross(ducts, xyzs, listName, ref connMSG);
        }
    }
}
