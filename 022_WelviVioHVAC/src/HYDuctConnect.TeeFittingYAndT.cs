/*
 * Places a tee fitting where a branch duct meets a main duct and connects all three ducts to it,
 * with all model changes made inside a sub-transaction that is rolled back unless it was
 * committed. NewTeeFittingY finds where the main and branch centerlines cross. It splits the main
 * duct there when the first two picks are the same duct, sizes the fitting from the main duct,
 * rotates it until its connectors face the ducts, and then extends the ducts onto its ports.
 * NewTeeFittingT checks the picks, chooses a family type from listName, then places, sizes, angles
 * and orients the tee, mirroring it if needed, and connects ducts directly or through transition
 * fittings. Problems the user can fix are reported through connMSG with a null return, while
 * exceptions are rethrown after rollback.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public partial class HYDuctConnect
    {
        /// <summary>
        /// 三通合并布置：在主风管与分支风管中心线的交点处放置三通，
        /// 按主风管尺寸设置三通管径，调整三通方向后延伸风管完成连接。
        /// 三通族无管径参数时改用通用三通连接。
        /// </summary>
        /// <param name="ducts">主风管，供选三通pick，可以是不同尺寸的</param>
        /// <param name="xyzs">由机电模型选择时的3个管件连接点</param>
        /// <param name="fs">三通类型</param>
        /// <param name="connMSG">连接提示信息</param>
        /// <returns>放置的三通</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止方法内联（优化）导致调用栈缺少关键的调用帧
        public FamilyInstance NewTeeFittingY(IList<Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs, ref string connMSG)
        {
            FamilyInstance fi = null;
            // The finally block rolls this sub-transaction back whenever it is not committed, so
            // every throw after Start leaves the model as it was.
            SubTransaction trans = null;
            FamilyInstance tt = null;
            Document doc = null;
            try
            {
                // Index 0 is the main duct, 1 its continuation (it may be the same element as 0)
                // and 2 the branch; each is paired with the point where it was picked.
                if (ducts.Count != 3 || xyzs.Count != 3)
                {
                    connMSG = "三通Prime,Suc,Fail 需选风管3根";
                    return tt;
                }
                doc = ducts[0].Document;
                HYPiping<Duct> prime = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> suc = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> fail = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> primeC = null;
                ConnectHelper ch = new ConnectHelper();
                trans = new SubTransaction(doc);
                trans.Start();
                // A null result means the main and branch centerlines do not meet, which ends in
                // the exception in the else branch, and that exception rolls everything back.
                XYZ xyzI = prime.IntersectionPoint(fail.Piping, 1);
                if (xyzI != null)
                {
                    // With a single picked main duct, it is cut at the intersection, and the
                    // second piece becomes the continuation, tied to the continuation's pick
                    // point.
                    if (prime.Piping.UniqueId == suc.Piping.UniqueId)
                    {
                        //将连通,将prime分离;为了安装三通安装
                        primeC = new HYPiping<Duct>(((IList<Duct>)(prime.Separate(xyzI)))[1], suc.GlobalPoint);//将被分离的那根管摆放一下位置
                        // Regenerate so the split pieces have current geometry before the fitting
                        // is placed against them.
                        doc.Regenerate();
                    }
                    else
                    {
                        // Two separate main ducts were picked, so the continuation duct is used as
                        // it stands.
                        primeC = new HYPiping<Duct>(suc.Piping, suc.GlobalPoint);//将被分离的那根管摆放一下位置
                    }
                    // A family symbol must be active before NewFamilyInstance can place it.
                    UnifiedModified.ActivateFamilySymbol(fs);
                    fi = doc.Create.NewFamilyInstance(xyzI, fs, StructuralType.NonStructural);
                    doc.Regenerate();
                    #region 尺寸参数设置
                    // If the family has none of the three named size parameters, this path cannot
                    // size it. The sub-transaction is rolled back and cleared so the finally block
                    // skips it, and the generic NewTeeFitting handles the same picks.
                    if (fi.GetParameter("主管径") == null && fi.GetParameter("支管1管径") == null && fi.GetParameter("支管2管径") == null)
                    {
                        trans.RollBack();
                        trans = null;
                        return NewTeeFitting(ducts, xyzs, fs);
                    }
                    //有些项目中【主管径】【支管1管径】【支管2管径】不可编辑
                    //判断是否为不可编辑，不可编辑的话就不设置
                    Parameter priParaSpe = prime.Piping.GetParameter(
                        BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                    // A round duct has a diameter parameter, which is checked first. Otherwise the
                    // width and height are read and copied to the two branch-size parameters. Any
                    // read-only source parameter is skipped.
                    Parameter priParaDis1 = prime.Piping.GetParameter(
                        BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                    Parameter priParaDis2 = prime.Piping.GetParameter(
                        BuiltInParameter.RBS_CURVE_HEIGHT_PARAM);
                    if (priParaSpe != null)
                    {
                        if (!priParaSpe.IsReadOnly)
                        {//圆形风管使用直径参数
                            fi.GetParameter("主管径").Set(priParaSpe.AsDouble());
                        }
                    }
                    else
                    {
                        if (!priParaDis1.IsReadOnly)
                        {
                            fi.GetParameter("支管1管径").Set(priParaDis1.AsDouble());
                        }
                        if (!priParaDis2.IsReadOnly)
                        {
                            fi.GetParameter("支管2管径").Set(priParaDis2.AsDouble());
                        }
                    }
                    #endregion
                    // Angle parameter 2 is taken from the branch and angle parameter 1 from the
                    // continuation, both measured against the main duct.
                    ApplyBranchAngleParameters(fi, prime, fail, 2);
                    ApplyBranchAngleParameters(fi, prime, primeC, 1);
                    doc.Regenerate();
                    //得出主风管的主点知道三通的连接点
                    XYZ p1 = ((fi.Location) as LocationPoint).Point;
                    // The insertion point equals the intersection, so this is the main duct's end
                    // that the tee has to meet.
                    Connector cPriO2C = prime.GetCloseConnector(p1);


                    Connector cSucC2D = ch.GetTeeMainConnector(fi);
                    double angleChange = 0;
                    // Rotations below turn the tee about a vertical unbounded axis through the
                    // intersection.
                    Line obmeMex = ObmeMexEx.HYGetBound(xyzI, xyzI + new XYZ(0, 0, 1));
                    obmeMex.MakeUnbound();
                    // Mating connectors point in opposite directions, so the angle is measured
                    // between the duct end's direction and the reverse of the tee's main port.
                    if (cSucC2D != null && cPriO2C != null && !cSucC2D.CoordinateSystem.BasisZ.IsAlmostEqualTo(-cPriO2C.CoordinateSystem.BasisZ))
                    {
                        angleChange = cPriO2C.CoordinateSystem.BasisZ.AngleTo(-cSucC2D.CoordinateSystem.BasisZ);
                    }
                    // AngleTo is unsigned, so the first turn may go the wrong way. If the ports
                    // still do not face each other, a further 2π−2θ gives a net turn of −θ. For θ
                    // = 90°, the second turn is 180°, for a net 270°, which is −90°.
                    if (angleChange > 0.0001)
                    {
                        ElementTransformUtils.RotateElement(doc, fi.Id, obmeMex, angleChange);//三通参考平面绕主风管轴线，做法向一致处理
                        doc.Regenerate();
                        if (!cPriO2C.CoordinateSystem.BasisZ.IsAlmostEqualTo(-cSucC2D.CoordinateSystem.BasisZ))
                        {
                            ElementTransformUtils.RotateElement(doc, fi.Id, obmeMex, 2 * Math.PI - 2 * angleChange);//三通参考平面绕主风管轴线，做法向一致处理
                            doc.Regenerate();
                        }
                    }

                    // The branch end nearest the tee and the tee port nearest the branch's far end
                    // form the pair that must line up.
                    Connector cFailO2C = fail.GetCloseConnector(p1);
                    Connector cFailO = fail.GetDistanceConnector(p1);
                    Connector cFailO2 = ch.GetNearConnector(fi, cFailO);
                    // If the branch port does not line up, the tee is turned 180° about the line
                    // from the intersection to its main port, which flips the side outlet to the
                    // other side.
                    if (!AreConnectorsAligned(cFailO2C, cFailO2))
                    {
                        //分支方向不对时，三通绕主连接方向翻转
                        Line axis = ObmeMexEx.HYGetBound(xyzI, cSucC2D.Origin);
                        axis.MakeUnbound();
                        ElementTransformUtils.RotateElement(doc, fi.Id, axis, Math.PI);
                    }
                    doc.Regenerate();

                    // After the flips, the main port is looked up again as the tee connector
                    // nearest the main duct's far end.
                    Connector cPriO = prime.GetDistanceConnector(p1);
                    cSucC2D = ch.GetNearConnector(fi, cPriO);
                    // Each of the three duct/port pairs must pass AreConnectorsAligned. Any
                    // failure throws, and the whole placement is rolled back.
                    if (!AreConnectorsAligned(cPriO2C, cSucC2D))
                    {
                        throw new Exception("三通cSucC2E与cFailO2无垂直连接关系！");
                    }
                    Connector cPrimeO2D = primeC.GetCloseConnector(p1);
                    Connector cPrimeO = primeC.GetDistanceConnector(p1);
                    Connector cPrimeO2 = ch.GetNearConnector(fi, cPrimeO);
                    if (!AreConnectorsAligned(cPrimeO2D, cPrimeO2))
                    {
                        throw new Exception("三通cFailO2C与cPrimeP2D无垂直连接关系！");
                    }

                    // The branch port is fetched again because the regeneration after a possible
                    // flip can change which tee connector is nearest.
                    cFailO = fail.GetDistanceConnector(p1);
                    cFailO2 = ch.GetNearConnector(fi, cFailO);
                    if (!AreConnectorsAligned(cFailO2C, cFailO2))
                    {
                        throw new Exception("三通cSucC2D与cFailO2无垂直连接关系！");
                    }

                    //连接
                    prime.Extend(cSucC2D);
                    fail.Extend(cFailO2);
                    primeC.Extend(cPrimeO2);
                    doc.Regenerate();
                }
                else
                {
                    throw new Exception("三通主管道中心线无交点！");
                }
                trans.Commit();
                return fi;
            }
            catch (Exception e)
            {
                // The exception is passed on, and the finally block undoes the uncommitted
                // sub-transaction.
                fi = null;
                throw e;
            }
            finally
            {
                if (tt != null)
                {
                    doc.DeleteElement(tt);
                }
                if (null != trans)
                {
                    // Only an uncommitted sub-transaction is rolled back, so a successful
                    // placement is kept.
                    TransactionStatus transactionStatus = trans.GetStatus();
                    if (TransactionStatus.Committed != transactionStatus)
                    {
                        trans.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Tee类型连接：在主风管上放置三通，调整方向后与主风管和分支风管连接，
        /// 尺寸不一致时通过过渡件连接。
        /// </summary>
        /// <param name="ducts">主风管，供选三通pick，可以是不同尺寸的</param>
        /// <param name="xyzs">由机电模型选择时的3个管件连接点</param>
        /// <param name="listName">三通族类型名称，为null时改用通用连接</param>
        /// <param name="connMSG">连接提示信息</param>
        /// <returns>放置的三通</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]//防止方法内联（优化）导致调用栈缺少关键的调用帧
        public FamilyInstance NewTeeFittingT(IList<Duct> ducts, IList<XYZ> xyzs, List<string> listName, ref string connMSG)
        {
            SubTransaction trans = null;
            FamilyInstance fi = null;
            Document doc = null;
            try
            {
                #region 基础判断
                // These checks run before any transaction starts, so returning here changes
                // nothing in the model.
                if (ducts.Count != 3 || xyzs.Count != 3)
                {
                    connMSG = "三通Prime,Suc,Fail 需选风管3根";
                    return fi;
                }
                doc = ducts[0].Document;
                HYPiping<Duct> duct0 = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> duct1 = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> duct2 = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> remain = null;
                // Main and continuation may be one duct, which is split later, but the branch must
                // be a different duct from both.
                if (duct0.Piping.Id.Equals(duct1.Piping.Id) && duct0.Piping.Id.Equals(duct2.Piping.Id))
                {
                    connMSG = "三根三通风管不能是同一个Id";
                    return fi;
                }
                if (duct0.Piping.Id.Equals(duct2.Piping.Id))
                {
                    //判断首尾相连
                    connMSG = "三通的主风管不能首尾相连";
                    return fi;
                }
                if (duct1.Piping.Id.Equals(duct2.Piping.Id))
                {
                    //判断首尾相连
                    connMSG = "两根三通管不能首尾相连";
                    return fi;
                }
                #endregion
                #region 新版连接思路
                // With no type list, the distinct ducts go to NewSomeConnect, and ducts[1] is left
                // out when it is the same element as ducts[0]. Null is returned without setting
                // connMSG.
                if (listName == null)
                {
                    //未指定三通类型，使用通用连接
                    IList<Duct> originalDuctList = new List<Duct>();
                    originalDuctList.Add(ducts[0]);
                    if (ducts[0].Id != ducts[1].Id)
                    {
                        originalDuctList.Add(ducts[1]);
                    }
                    originalDuctList.Add(ducts[2]);
                    NewSomeConnect(originalDuctList);
                    return null;
                }
                #endregion
                #region list为空，弹窗，并退出
                //list为空，弹窗，并退出
                if (listName.Count <= 0)
                {
                    connMSG = "三通可选类型为0，可选类型对应为三通（正交正三通,正交斜三通,同轴正三通,同轴斜三通,垂直正三通,垂直斜三通,垂直斜四通）";
                    return fi;
                }
                #endregion
                ObmeMex mainLine = new ObmeMex(duct0.StartConnector.Origin, duct0.EndConnector.Origin);
                ObmeMex fLine = new ObmeMex(duct2.StartConnector.Origin, duct2.EndConnector.Origin);
                // When the main and branch lines are not perpendicular, the first type name must
                // contain "正交"; otherwise the picks are rejected.
                if (!mainLine.IsVertical(fLine.Line) && !listName[0].Contains("正交"))
                {
                    connMSG = "垂直三通必须选中最垂直的那根风管";
                    return fi;
                }
                XYZ p1 = duct0.StartConnector.Origin;
                XYZ p2 = duct0.EndConnector.Origin;
                ObmeMex currentLine = new ObmeMex(p1, p2);
                //主风管的起点，终点，方向向量
                XYZ p3 = duct2.StartConnector.Origin;
                XYZ p4 = duct2.EndConnector.Origin;
                Curve bound = ObmeMexEx.HYGetBound(duct2.StartConnector.Origin, duct2.EndConnector.Origin);

                // The main duct and its continuation must be parallel for a straight-through tee.
                if (!duct0.IsParallel(duct1.Piping))
                {
                    //判断主风管主干和次风管干是否平行
                    connMSG = "请保证主风管平行！否则不允许创建Tee";
                    return fi;
                }
                // The meeting point is taken from the branch and main endpoints. Its Z is then
                // replaced by the main start's Z so the tee sits at main-duct elevation; for
                // example, (10, 5, 3) with p1.Z = 2.5 becomes (10, 5, 2.5).
                XYZ mianDian = BradaDor.GetDLineP(p3, p4, p1, p2);
                if (mianDian == null)
                {
                    connMSG = "主风管和三通风管相交失败，请检查！";
                    return fi;
                }
                mianDian = new XYZ(mianDian.X, mianDian.Y, p1.Z);
                HYRotateFamilyInstance rData = new HYRotateFamilyInstance();

                // Whether the meeting point lies on the main segment decides the split case and
                // also loosens the coplanarity check below.
                bool mianDianIsOnCurrentLine = currentLine.IsPointOnLine(mianDian);
                //处理当两条风管是同一个风管时
                if (ducts[0].UniqueId == ducts[1].UniqueId)
                {
                    // A single main duct can only be split if the meeting point lies on it.
                    if (!mianDianIsOnCurrentLine)
                    {
                        //相交位置不在风管上
                        connMSG = "三通连接点不在主风管上，请重新选择！";
                        return fi;//如果相交点不在主风管位置上，退出
                    }
                    else
                    {
                        // 将风管切开，直接放置三通.
                        IList<Duct> ductRemain = new List<Duct>();
                        // The duct is cut at the meeting point. The two pieces are ordered by
                        // SortDuctsByDistance against the main pick point; the first becomes the
                        // main duct and the second the continuation.
                        ductRemain = duct0.Separate(mianDian);
                        rData.MovePiping(ductRemain[0]);
                        rData.MovePiping(ductRemain[1]);
                        doc.Regenerate();
                        IList<Duct> ductSeparateList = SortDuctsByDistance(ductRemain, xyzs[0]);
                        duct0 = new HYPiping<Duct>(ductSeparateList[0]);
                        remain = new HYPiping<Duct>(ductSeparateList[1]);
                    }
                }
                else
                {
                    // With two main ducts, the picked continuation is used directly.
                    remain = new HYPiping<Duct>(duct1.Piping, duct1.GlobalPoint);
                }

                //将三通进行放置
                //距离接头点最近的主风管的Connector
                Connector cDuct0O2C = duct0.GetCloseConnector(mianDian);
                //分支风管的Connector
                Connector cRemainO2E = remain.GetCloseConnector(mianDian);
                Connector cduct2O2 = duct2.GetCloseConnector(mianDian);
                // If the facing ends of the main and continuation do not point at each other
                // within 0.0005 and the meeting point is off the main segment, the T is not in one
                // plane.
                if (!cDuct0O2C.CoordinateSystem.BasisZ.IsAlmostEqualTo(-1 * cRemainO2E.CoordinateSystem.BasisZ, 0.0005) && !mianDianIsOnCurrentLine)
                {
                    connMSG = "T形管不在同一平面上!请修改!";
                    return fi;
                }

                #region 判断管件的连接
                //检查主管与普通管相连
                //为了兼顾正三通
                string familyName = "";
                // The relation result picks the type: -1 is rejected, 0, 1 and 2 select that index
                // of listName, and any other value uses index 1. The list needs an entry at each
                // index that gets used.
                var ductRelation = duct0.CheckDuctsRelation(duct0.Piping, duct2.Piping);
                if (ductRelation == -1)
                {
                    connMSG = "三通主管的两端都没有风管连接!";
                    return fi;
                }
                //使用默认操作：任何情况执行的ductRelation
                if (ductRelation == 0)
                {
                    familyName = listName[0];
                }
                else if (ductRelation == 1)
                {
                    familyName = listName[1];
                }
                else if (ductRelation == 2)
                {
                    familyName = listName[2];
                }
                else
                {
                    familyName = listName[1];
                }
                #endregion
                #region 根据KEY获取，id和file和type

                string errorMsg = "";
                ConnectDuctManage manage = new ConnectDuctManage();
                // A missing symbol reports the manager's error text when it has one, and a generic
                // message otherwise.
                FamilySymbol fsTee = manage.GetFamilySymbol(familyName, doc, ref errorMsg);
                if (fsTee == null)
                {
                    if (!string.IsNullOrEmpty(errorMsg))
                    {
                        connMSG = errorMsg;
                        return fi;
                    }
                    connMSG = "三通选错了哦";
                    return fi;
                }
                #endregion
                //开始事务
                var ch = new ConnectHelper();
                // From here on, a return with connMSG set leaves the sub-transaction uncommitted,
                // so finally rolls back the placed tee.
                trans = new SubTransaction(doc);
                trans.Start();

                UnifiedModified.ActivateFamilySymbol(fsTee);
                FamilyInstance tee = doc.Create.NewFamilyInstance(mianDian, fsTee, StructuralType.NonStructural);
                doc.Regenerate();

                #region 处理分支风管【主风管1】【主风管2】与【支风管1】的dim连接

                // The main duct's size is copied to fitting port 1 and the branch's size to port
                // 3; results other than 0 or 1 abort.
                int ifChange = CopyDuctSizeToFitting(tee, duct0.Piping, 1, false);
                if (ifChange != 0 && ifChange != 1)
                {
                    connMSG = "当主风管连接措施为rp-dim，默认连接措施为dim，请检查选中的主风管和三通风管";
                    return fi;
                }

                #endregion
                #region 处理分支风管【主风管1】【主风管2】与【支风管1】的dim连接

                ifChange = CopyDuctSizeToFitting(tee, duct2.Piping, 3, false);
                if (ifChange != 0 && ifChange != 1)
                {
                    connMSG = "当主风管连接措施为rp-dim，默认连接措施为dim，请检查选中的主风管和三通风管";
                    return fi;
                }

                #endregion

                #region 旋转的调整
                // The angle is in degrees between the main end and the reversed branch end. A
                // perpendicular branch gives 90°, which "正交" families accept, because they allow
                // only 25° to 90°. The angle is set on parameter 2 in radians.
                double angle = cDuct0O2C.CoordinateSystem.BasisZ.AngleTo(-1 * cduct2O2.CoordinateSystem.BasisZ) * 180 / Math.PI;
                if (familyName.Contains("正交"))
                {
                    if (angle > 90 || angle < 25)
                    {
                        connMSG = "三通连接处两风管夹角小于25度或者大于90度";
                        return fi;
                    }
                }
                //修改角度
                SetAngle(tee, angle * Math.PI / 180, 2);
                #endregion
                #region 处理

                // The side and straight-through ports are found relative to the direction of the
                // tee's main port.
                Connector cTeeMainDuct = ch.GetTeeMainConnector(tee);
                Connector cTeeSameDuct = ch.GetTeeOutConnector(tee, cTeeMainDuct.CoordinateSystem.BasisZ);
                Connector cTeeSucDuct = ch.GetTeeSideConnector(tee, cTeeMainDuct.CoordinateSystem.BasisZ);
                ////移动module，对齐两根管
                rData.MoveFamilyInstance(tee, cTeeMainDuct.CoordinateSystem.BasisZ * 0.05);
                rData.MoveFamilyInstance(tee, cDuct0O2C.Origin - cTeeMainDuct.Origin);


                Line axis = ObmeMexEx.HYGetBound(mianDian, mianDian + new XYZ(0, 0, 1));
                axis.MakeUnbound();

                //让z方向一致，且质心方向一致
                double angleChange = 0;
                // Same unsigned-angle correction as in NewTeeFittingY: turn by θ, and if still
                // misaligned turn a further 2π−2θ, for a net turn of −θ.
                if (cTeeMainDuct != null && cDuct0O2C != null && !cTeeMainDuct.CoordinateSystem.BasisZ.IsAlmostEqualTo(-cDuct0O2C.CoordinateSystem.BasisZ))
                {
                    angleChange = cDuct0O2C.CoordinateSystem.BasisZ.AngleTo(-cTeeMainDuct.CoordinateSystem.BasisZ);
                }
                //判断方向要一致
                if (angleChange > 0.0001)
                {
                    ElementTransformUtils.RotateElement(doc, tee.Id, axis, angleChange);
                    doc.Regenerate();
                    if (!cDuct0O2C.CoordinateSystem.BasisZ.IsAlmostEqualTo(-cTeeMainDuct.CoordinateSystem.BasisZ))
                    {
                        ElementTransformUtils.RotateElement(doc, tee.Id, axis, 2 * Math.PI - 2 * angleChange);
                        doc.Regenerate();
                    }
                }
                // connMSG is a ref parameter, so any message already present also stops the method
                // here, and the tee is rolled back.
                if (!string.IsNullOrEmpty(connMSG))
                {
                    return fi;
                }
                #endregion
                #region 连接风管和三通
                int judgement2 = duct0.CheckConnLocation(cTeeSucDuct, cduct2O2);

                // Results other than 0 or 1 mean the side port is on the wrong side. The tee is
                // mirrored and its connectors are re-read in the order main, straight-through,
                // side, and an empty list aborts.
                if (judgement2 != 1 && judgement2 != 0)
                {
                    //方向不对时镜像三通，并重新获取连接件
                    IList<Connector> cList = MirrorFittingAndGetConnectors(cTeeMainDuct, cRemainO2E, cduct2O2, ref tee);
                    if (cList.Count <= 0)
                    {
                        connMSG = "连接失败！请检查！";
                        return fi;
                    }
                    cTeeSameDuct = cList[1];
                    cTeeMainDuct = cList[0];//主管
                    cTeeSucDuct = cList[2];
                }
                //检查分支风管连接情况，如果不通，则返回
                judgement2 = duct0.CheckConnLocation(cTeeSucDuct, cduct2O2);
                // After the possible mirror, -1 and -2 are hard failures, 1 allows a direct
                // connection, and the remaining value goes through a transition.
                if (judgement2 == -1)
                {
                    connMSG = "无三通风管可以连接到主风管上，请检查风管之间是否相连";
                    return fi;
                }
                else if (judgement2 == -2)
                {
                    connMSG = "三通风管和主风管相交的那两个点都在主风管上，请重新选择风管";
                    return fi;
                }
                Connector tteedu = null;
                Duct s12 = null;
                FamilyInstance transitionFamily = null;
                Connector cTeeMainDuctP1 = null;
                Connector cTeeDuctP2 = null;

                // The main duct is connected first, so the regeneration below fixes the tee's
                // orientation before the other ducts attach.
                cDuct0O2C.ConnectTo(cTeeMainDuct);
                doc.Regenerate();//非常重要，将主风管和三通的方向矫正到正确方向
                rData.MovePiping(duct0.Piping);

                List<Duct> ductList = new List<Duct>()
                {
                    duct0.Piping,
                    duct2.Piping,
                    remain.Piping
                };
                // The reducer settings are applied to all three ducts before the branch and
                // continuation are joined.
                manage.SetDuctReduceFitting(ductList);

                if (judgement2 == 1)
                {
                    //直接连接
                    cduct2O2.ConnectTo(cTeeSucDuct);
                }
                else
                {
                    //通过过渡件连接
                    tteedu = ExtendDuctToConnector(duct2.Piping, cTeeSucDuct, ref s12);

                    transitionFamily = doc.Create.NewTransitionFitting(tteedu, cduct2O2);
                    doc.DeleteElement(s12);
                    doc.Regenerate();

                    cTeeMainDuctP1 = FindOpposingFreeConnector(tee, cduct2O2);
                    cTeeDuctP2 = FindOpposingFreeConnector(transitionFamily, cTeeSucDuct);
                    if (cTeeMainDuctP1 != null && cTeeDuctP2 != null)
                    {
                        cTeeMainDuctP1.ConnectTo(cTeeDuctP2);
                    }
                }
                //三通的直通端与另一段主风管的连接
                judgement2 = duct0.CheckConnLocation(cRemainO2E, cTeeSameDuct);
                if (judgement2 == 1)
                {
                    if (AreConnectorSizesEqual(cRemainO2E, cTeeSameDuct))
                    {
                        cRemainO2E.ConnectTo(cTeeSameDuct);
                    }
                    else
                    {
                        tteedu = ExtendDuctToConnector(duct0.Piping, cTeeSameDuct, ref s12);
                        transitionFamily = doc.Create.NewTransitionFitting(tteedu, cRemainO2E);
                        doc.DeleteElement(s12);
                        doc.Regenerate();
                        cTeeMainDuctP1 = FindOpposingFreeConnector(tee, cRemainO2E);
                        cTeeDuctP2 = FindOpposingFreeConnector(transitionFamily, cTeeSameDuct);
                        if (cTeeMainDuctP1 != null && cTeeDuctP2 != null)
                        {
                            cTeeMainDuctP1.ConnectTo(cTeeDuctP2);
                        }
                    }

                }
                else if (judgement2 == 0)
                {
                    tteedu = ExtendDuctToConnector(duct0.Piping, cTeeSameDuct, ref s12);
                    transitionFamily = doc.Create.NewTransitionFitting(tteedu, cRemainO2E);
                    doc.DeleteElement(s12);
                    doc.Regenerate();
                    cTeeMainDuctP1 = FindOpposingFreeConnector(tee, cRemainO2E);
                    cTeeDuctP2 = FindOpposingFreeConnector(transitionFamily, cTeeSameDuct);
                    if (cTeeMainDuctP1 != null && cTeeDuctP2 != null)
                    {
                        cTeeMainDuctP1.ConnectTo(cTeeDuctP2);
                    }
                }
                else
                {
                    connMSG = "主风管无法完成正确连接，请按照交付标准绘制正确";
                    return fi;
                }
                #endregion

                #region 三通的尺寸设置
                // Half widths are used: the branch's half width goes to secondary dimensions 1 and
                // 2 and the main's to 3. For example, a branch 0.8 wide gives 0.4.
                double widthParam1 = BradaDor.getDuctWidth(duct2.Piping) / 2;
                double widthParam2 = BradaDor.getDuctWidth(duct0.Piping) / 2;
                SetSecondaryDimension(tee, widthParam1, 1);
                SetSecondaryDimension(tee, widthParam1, 2);
                SetSecondaryDimension(tee, widthParam2, 3);
                rData.MovePiping(duct0.Piping);
                rData.MovePiping(duct2.Piping);
                rData.MovePiping(remain.Piping);
                doc.Regenerate();
                #endregion
                FamilyInstance fiClone = tee;
                // Commit keeps the tee and every duct change made above; without it, finally would
                // roll them back.
                trans.Commit();
                return fiClone;
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                if (null != fi)
                {
                    doc.DeleteElement(fi);
                }

                if (null != trans)
                {
                    // Any exit without a commit, whether an early return or an exception, rolls
                    // back all changes made after Start.
                    TransactionStatus transactionStatus = trans.GetStatus();
                    if (TransactionStatus.Committed != transactionStatus)
                    {
                        trans.RollBack();
                    }
                }
            }
        }
    }
}
