/*
 * Joins ducts with fittings inside Revit sub-transactions: NewLHWFitting links two ducts with a
 * new connecting duct and two elbows, NewTeeFitting builds a tee from three or four ducts, and
 * NewTeeFittingY places, rotates and sizes a tee family by hand before extending the ducts into
 * it. Each entry point wraps its inputs in HYPiping, checks connector shapes against a sample
 * fitting, does its edits inside one SubTransaction and commits only at the end. A finally block
 * rolls back any sub-transaction that did not commit, so every early return or exception undoes
 * that sub-transaction's edits. The two ordering helpers move the duct pair that lies on one line,
 * or is parallel, into fixed positions so the tee code knows which duct is the branch.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;


namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管连接器
    /// </summary>
    public partial class HYDuctConnect
    {
        #region 根据传入的两个风管，生成连接风管及弯头，并进行连接
        /// <summary>
        /// 根据传入的两个风管，生成连接风管及弯头，并进行连接
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<FamilyInstance> NewLHWFitting(IList<Duct> ducts, bool resultFlag, FamilySymbol elbowFS, FamilySymbol reduceFS, ref string connMSG)
        {
            // Failures return null with connMSG set; success returns this list as created here.
            IList<FamilyInstance> results = new List<FamilyInstance>();//定义返回值
            Document document = null;
            SubTransaction subT = null;
            FamilyInstance elbowTest = null;
            // The sub-transaction starts only after the elbows are added, so the shape test and
            // ChangeFirstElbow calls happen outside it and are not undone by the rollback in
            // finally.
            try
            {
                //如果选择的不是两根风管，报错返回
                if (ducts.Count != 2)
                {
                    connMSG = "请选择两根风管";
                    return null;
                }
                document = ducts[0].Document;
                HYPiping<Duct> first = new HYPiping<Duct>(ducts[0]);
                HYPiping<Duct> second = new HYPiping<Duct>(ducts[1]);
                // Two wrappers around the same element have the same UniqueId, which is how
                // picking one duct twice is caught.
                if (first.Piping.UniqueId.Equals(second.Piping.UniqueId))
                {
                    connMSG = "您选择的是同一条管道，请重新选择";
                    return null;
                }
                // Only the start connectors are compared; both ducts are assumed to have one shape
                // at both ends.
                if (second.StartConnector.Connector.Shape != first.StartConnector.Connector.Shape)
                {
                    connMSG = "两个风管的风口形状必须一致";
                    return null;
                }

                UnifiedModified.ActivateFamilySymbol(elbowFS);//激活族
                // A sample elbow is placed at the origin only so its connector shape can be read,
                // and is deleted on both the mismatch path and the match path.
                elbowTest = document.Create.NewFamilyInstance(new XYZ(0, 0, 0), elbowFS, StructuralType.NonStructural);
                document.Regenerate();
                //检查弯头接口形状
                ConnectHelper helper = new ConnectHelper();
                Connector elbowCon = helper.GetHYElementConnector(elbowTest);
                // Both ducts must match the elbow's connector shape, not only each other.
                if (first.StartConnector.Connector.Shape != elbowCon.Shape || second.StartConnector.Connector.Shape != elbowCon.Shape)
                {
                    connMSG = "您的风口线管外径与弯头风口外径不相同，无法连接";
                    if (elbowTest != null)
                    {
                        RevitDocumentExtension.DeleteElement(document, elbowTest);
                    }
                    return null;
                }
                if (elbowTest != null)
                {
                    RevitDocumentExtension.DeleteElement(document, elbowTest);
                }

                //添加弯头
                bool firstElbow = first.ChangeFirstElbow(elbowFS);
                // Both calls run before the check, so a failure on the second duct still leaves
                // the change on the first.
                bool secElbow = second.ChangeFirstElbow(elbowFS);
                if (!firstElbow || !secElbow)
                {
                    connMSG = "弯头添加失败";
                    return null;
                }

                document.Regenerate();
                // Every return from here until the commit leaves the sub-transaction uncommitted,
                // so finally rolls back the new duct and elbows.
                subT = new SubTransaction(document);
                subT.Start();//开启子事务
                HYPiping<Duct> devarNewDuct = null;
                // The result must hold exactly two connectors; their midpoint seeds the connecting
                // duct.
                IList<Connector> minDis = first.GetAppropriateConnector(second.Piping);
                if (minDis == null || minDis.Count != 2)
                {
                    connMSG = "连接线出现异常，生成失败";
                    return null;
                }
                first.GetDistance(second.Piping);

                //获取途经两个线最近等距的点
                XYZ mindisorg = (minDis[0].Origin + minDis[1].Origin) / 2;
                // The midpoint between the two chosen connectors is projected onto each duct's
                // line; e.g. connectors at (0,0,0) and (2,0,4) give (1,0,2), and the two
                // projections of that point become the new duct's ends.
                XYZ firstProPoint = first.GetLineProject(mindisorg);
                XYZ secondPropoint = second.GetLineProject(mindisorg);
                //指定两点进行连接
                if (firstProPoint == null || secondPropoint == null)
                {
                    connMSG = "连接失败";
                    return null;
                }
                // The duct with the smaller or equal GetDiameter value is passed to
                // BradaDor.NewDuct along with the two projected points; on a tie the first duct is
                // passed.
                devarNewDuct = new HYPiping<Duct>(BradaDor.NewDuct(first.GetDiameter() <= second.GetDiameter() ? first.Piping : second.Piping, firstProPoint, secondPropoint));
                bool result1 = devarNewDuct.ChangeFirstElbow(elbowFS);
                if (!result1)
                {
                    connMSG = "弯头添加失败";
                    return null;
                }
                // The same list is reused: first the first duct with the new one, then cleared and
                // refilled with the second duct and the new one, giving one elbow at each end of
                // the connecting duct.
                IList<Duct> pipingTem = new List<Duct>();
                pipingTem.Add(first.Piping);
                pipingTem.Add(devarNewDuct.Piping);
                if (!this.NewElbowFitting(pipingTem, ref connMSG))
                {
                    return null;
                }
                pipingTem.Clear();
                pipingTem.Add(second.Piping);
                pipingTem.Add(devarNewDuct.Piping);
                if (!this.NewElbowFitting(pipingTem, ref connMSG))
                {
                    return null;
                }
                document.Regenerate();
                // Commit is the last step, so the status check in finally sees Committed only when
                // every step above succeeded.
                subT.Commit();
                return results;
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged; the sub-transaction is still rolled back in
                // finally.
                results = null;
                throw;
            }
            finally
            {
                if (subT != null)
                {
                    TransactionStatus statut = new TransactionStatus();
                    statut = subT.GetStatus();
                    // Any status other than Committed, including a sub-transaction left started by
                    // an early return, is rolled back.
                    if (TransactionStatus.Committed != statut)
                    {
                        subT.RollBack();
                    }
                }
            }
        }
        #endregion

        #region 增加管道连接T形三通
        /// <summary>
        /// 增加管道连接T形三通
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool NewTeeFitting(IList<Duct> ducts)
        {
            // Returns false without throwing when no intersection, no fourth duct or no free
            // branch connector is found, but the sub-transaction is still committed in that case.
            bool result = false;
            SubTransaction subT = null;
            try
            {
                //参数检查
                if (ducts.Count < 3)
                {
                    // This exception is caught below and replaced by the generic tee failure
                    // exception, so callers never see this message.
                    throw new System.ArgumentNullException("参数无效", "请选择三个及以上风管");
                }
                Document document = ducts[0].Document;

                //获取三个风管的位置关系
                IList<Duct> tempDucts = OrderDuctsForTee(ducts);
                // After ordering, index 0 is meant to be the branch and indexes 1 and 2 the run.
                HYPiping<Duct> pipingA = new HYPiping<Duct>(tempDucts[0]);
                HYPiping<Duct> pipingB = new HYPiping<Duct>(tempDucts[1]);
                HYPiping<Duct> pipingC = new HYPiping<Duct>(tempDucts[2]);
                HYPiping<Duct> pipingD = null;
                subT = new SubTransaction(document);
                subT.Start();
                // The branch A is intersected with B; a null point skips all edits and the method
                // returns false.
                XYZ pointX = pipingA.IntersectionPoint(pipingB.Piping);

                if (null != pointX)
                {
                    // The same duct in positions 1 and 2 means the branch meets the middle of one
                    // duct, so it is split at the intersection and the second piece becomes the
                    // other half of the run.
                    if (pipingB.Piping.UniqueId == pipingC.Piping.UniqueId)//AB相交在同一点
                    {
                        pipingD = new HYPiping<Duct>(pipingB.Separate(pointX)[1]);
                    }
                    else if (pipingB.IsPipingOnLine(pipingC.Piping))
                    {
                        // With two separate collinear ducts, C itself is the other half of the
                        // run.
                        pipingD = new HYPiping<Duct>(pipingC.Piping);
                    }

                    if (null != pipingD)
                    {
                        // Each connector is chosen by its relation to the intersection point,
                        // giving the three tee ends.
                        Connector coneectorA = pipingA.GetAppropriateConnector(pointX);
                        Connector coneectorB = pipingB.GetAppropriateConnector(pointX);
                        Connector coneectorC = pipingD.GetAppropriateConnector(pointX);

                        if (coneectorA != null && !coneectorA.IsConnected)
                        {
                            // Revit takes the two run connectors first and the branch connector
                            // last; a branch that is already connected is left alone.
                            document.Create.NewTeeFitting(coneectorB, coneectorC, coneectorA);
                            result = true;
                        }
                    }
                }
                document.Regenerate();
                subT.Commit();
                return result;
            }
            catch (Exception)
            {
                result = false;
                // Any failure, including the argument check above, surfaces as this single
                // exception after the rollback in finally.
                throw new Exception("生成三通失败");
            }
            finally
            {
                if (subT != null)
                {
                    TransactionStatus statut = new TransactionStatus();
                    statut = subT.GetStatus();
                    if (TransactionStatus.Committed != statut)
                    {
                        subT.RollBack();
                    }
                }
            }
        }
        #endregion

        #region 调整管段的连接状态
        /// <summary>
        /// 调整管段的连接状态
        /// </summary>
        /// <param name="ducts">要调整的管段</param>
        /// <returns>按顺序返回线段: 第一线段- 不相连线段 第二线段-相连线段 第三线段-相连线段</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Duct> OrderDuctsForTee(IList<Duct> ducts)
        {
            // For three ducts the odd one out is put first; for four ducts the collinear or
            // parallel pair is put first. Any other count returns an empty list.
            IList<Duct> reValue = new List<Duct>();
            HYPiping<Duct> pipingA = new HYPiping<Duct>(ducts[0]);            //管段 1
            HYPiping<Duct> pipingB = new HYPiping<Duct>(ducts[1]);            //管段 2
            HYPiping<Duct> pipingC = new HYPiping<Duct>(ducts[2]);            //管段 3
            // Example: if duct 0 lies on duct 1's line, the result is [2, 0, 1]; if it lies on
            // duct 2's line, [1, 0, 2].
            if (ducts.Count == 3)
            {
                // Collinear and parallel both count as the same line here.
                if (pipingA.IsPipingOnLine(pipingB.Piping) || pipingA.IsParallel(pipingB.Piping))
                {
                    reValue.Add(pipingC.Piping);
                    reValue.Add(pipingA.Piping);
                    reValue.Add(pipingB.Piping);
                }
                else if (pipingA.IsPipingOnLine(pipingC.Piping) || pipingA.IsParallel(pipingC.Piping))
                {
                    reValue.Add(pipingB.Piping);
                    reValue.Add(pipingA.Piping);
                    reValue.Add(pipingC.Piping);
                }
                else
                {
                    // No pair found among 0-1 and 0-2 keeps the caller's list, and the same
                    // instance is returned.
                    reValue = ducts;
                }
            }
            else if (ducts.Count == 4)
            {
                // Duct 3 is only wrapped when there are four ducts, since the three-duct case
                // never reads index 3.
                HYPiping<Duct> pipingD = new HYPiping<Duct>(ducts[3]);          //管段 4
                // Four ducts: when 0 and 1 already match, the input order is kept.
                if (pipingA.IsPipingOnLine(pipingB.Piping) || pipingA.IsParallel(pipingB.Piping))
                {
                    reValue = ducts;
                }
                else if (pipingA.IsPipingOnLine(pipingC.Piping) || pipingA.IsParallel(pipingC.Piping))
                {
                    // 0 matching 2 gives [0, 2, 1, 3], putting the matching pair first and the
                    // other two after it.
                    reValue.Add(pipingA.Piping);
                    reValue.Add(pipingC.Piping);
                    reValue.Add(pipingB.Piping);
                    reValue.Add(pipingD.Piping);
                }
                else if (pipingA.IsPipingOnLine(pipingD.Piping) || pipingA.IsParallel(pipingD.Piping))
                {
                    reValue.Add(pipingA.Piping);
                    reValue.Add(pipingD.Piping);
                    reValue.Add(pipingB.Piping);
                    reValue.Add(pipingC.Piping);
                }
                else
                {
                    reValue = ducts;
                }
            }
            return reValue;
        }
        #endregion

        #region 获取处理过的点集合
        /// <summary>
        /// 调整风管顺序，并同步调整对应的点集合
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<Duct> OrderDuctsAndPoints(IList<Duct> ducts, ref IList<XYZ> xyzs)
        {
            // Mirrors OrderDuctsForTee, but the points are reordered by the same permutation as
            // the ducts, taking each through the wrapper's GlobalPoint, so indexes still match
            // after the reorder.
            IList<Duct> reValue = new List<Duct>();
            IList<XYZ> reValuePoint = new List<XYZ>();
            HYPiping<Duct> pipingA = new HYPiping<Duct>(ducts[0], xyzs[0]);            //管段 1
            HYPiping<Duct> pipingB = new HYPiping<Duct>(ducts[1], xyzs[1]);            //管段 2
            HYPiping<Duct> pipingC = new HYPiping<Duct>(ducts[2], xyzs[2]);            //管段 3
            // The three-duct case accepts collinear or parallel pairs; the four-duct case below
            // accepts only collinear ones.
            if (ducts.Count == 3)
            {
                if (pipingA.IsPipingOnLine(pipingB.Piping) || pipingA.IsParallel(pipingB.Piping))
                {
                    reValue.Add(pipingC.Piping);
                    reValue.Add(pipingA.Piping);
                    reValue.Add(pipingB.Piping);
                    reValuePoint.Add(pipingC.GlobalPoint);
                    reValuePoint.Add(pipingA.GlobalPoint);
                    reValuePoint.Add(pipingB.GlobalPoint);
                }
                else if (pipingA.IsPipingOnLine(pipingC.Piping) || pipingA.IsParallel(pipingC.Piping))
                {
                    reValue.Add(pipingB.Piping);
                    reValue.Add(pipingA.Piping);
                    reValue.Add(pipingC.Piping);
                    reValuePoint.Add(pipingB.GlobalPoint);
                    reValuePoint.Add(pipingA.GlobalPoint);
                    reValuePoint.Add(pipingC.GlobalPoint);
                }
                else
                {
                    reValue = ducts;
                    reValuePoint = xyzs;
                }
            }
            else if (ducts.Count == 4)
            {
                // Duct 3 is wrapped without a point, unlike the other three.
                HYPiping<Duct> pipingD = new HYPiping<Duct>(ducts[3]);          //管段 4
                if (pipingA.IsPipingOnLine(pipingB.Piping))
                {
                    reValue = ducts;
                    reValuePoint = xyzs;
                }
                else if (pipingA.IsPipingOnLine(pipingC.Piping))
                {
                    reValue.Add(pipingA.Piping);
                    reValue.Add(pipingC.Piping);
                    reValue.Add(pipingB.Piping);
                    reValue.Add(pipingD.Piping);
                    reValuePoint.Add(pipingA.GlobalPoint);
                    reValuePoint.Add(pipingC.GlobalPoint);
                    reValuePoint.Add(pipingB.GlobalPoint);
                    reValuePoint.Add(pipingD.GlobalPoint);
                }
                else if (pipingA.IsPipingOnLine(pipingD.Piping))
                {
                    reValue.Add(pipingA.Piping);
                    reValue.Add(pipingD.Piping);
                    reValue.Add(pipingB.Piping);
                    reValue.Add(pipingC.Piping);
                    reValuePoint.Add(pipingA.GlobalPoint);
                    reValuePoint.Add(pipingD.GlobalPoint);
                    reValuePoint.Add(pipingB.GlobalPoint);
                    reValuePoint.Add(pipingC.GlobalPoint);
                }
                else
                {
                    reValue = ducts;
                    reValuePoint = xyzs;
                }
            }
            // The caller's xyzs is replaced through ref, so its indexes match the returned ducts.
            xyzs = reValuePoint;
            return reValue;
        }
        #endregion

        #region 管道连接T形三通
        /// <summary>
        /// 管道连接T形三通
        /// </summary>
        /// <param name="ducts">风管集合</param>
        /// <param name="xyzs">点集合</param>
        /// <param name="fs">族类型</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTeeFitting(IList<Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs)
        {
            // Returns null without throwing when the ducts have no intersection point; other
            // failures throw and are rolled back.
            FamilyInstance result = null;
            SubTransaction subT = null;
            FamilyInstance famTest = null;
            Document document = null;
            try
            {
                //参数检查
                if (ducts.Count < 3 || xyzs.Count < 3)
                {
                    // Both lists need at least three entries, since indexes 0 to 2 are read after
                    // ordering.
                    throw new System.ArgumentNullException("参数无效", "请选择三个及以上风管");
                }
                document = ducts[0].Document;
                //获取三个风管的位置关系
                IList<Duct> tempDucts = OrderDuctsAndPoints(ducts, ref xyzs);

                // The points come from the reordered xyzs, which OrderDuctsAndPoints replaced to
                // match tempDucts.
                HYPiping<Duct> pipingA = new HYPiping<Duct>(tempDucts[0], xyzs[0]);
                HYPiping<Duct> pipingB = new HYPiping<Duct>(tempDucts[1], xyzs[1]);
                HYPiping<Duct> pipingC = new HYPiping<Duct>(tempDucts[2], xyzs[2]);
                HYPiping<Duct> pipingD = null;//创建第四条
                UnifiedModified.ActivateFamilySymbol(fs);
                // A test tee is placed only to compare connector shapes; finally deletes it, after
                // the rollback, whether the method succeeds or throws.
                famTest = document.Create.NewFamilyInstance(new XYZ(0, 0, 0), fs, StructuralType.NonStructural);
                document.Regenerate();
                ConnectHelper helper = new ConnectHelper();
                Connector null3con = helper.GetHYElementConnector(famTest);
                // The shape mismatch is thrown before the sub-transaction exists, so finally only
                // deletes the test tee.
                if (pipingA.StartConnector.Connector.Shape != null3con.Shape || pipingB.StartConnector.Connector.Shape != null3con.Shape || pipingC.StartConnector.Connector.Shape != null3con.Shape)
                {
                    throw new Exception("三个风管和三通直径不一致，无法生成三通");
                }

                // These changes happen before the sub-transaction starts and are outside its
                // rollback.
                pipingA.ChangeFirstTee(fs);
                pipingB.ChangeFirstTee(fs);
                pipingC.ChangeFirstTee(fs);
                document.Regenerate();
                subT = new SubTransaction(document);
                subT.Start();
                XYZ pointX = pipingA.IntersectionPoint(pipingB.Piping, true);

                if (null != pointX)
                {
                    // The same duct in positions 1 and 2 means the branch meets one duct
                    // mid-length; it is split and the second piece becomes D, paired with C's
                    // point.
                    if (pipingB.Piping.UniqueId == pipingC.Piping.UniqueId)//AB相交在同一点
                    {
                        pipingD = new HYPiping<Duct>(pipingB.Separate(pointX)[1], pipingC.GlobalPoint);
                    }
                    else if (pipingB.IsPipingOnLine(pipingC.Piping) || pipingB.IsParallel(pipingC.Piping))
                    {
                        // A separate collinear or parallel duct C becomes the second half of the
                        // run as it is.
                        pipingD = new HYPiping<Duct>(pipingC.Piping, pipingC.GlobalPoint);
                    }

                    if (null != pipingD)
                    {
                        Connector coneectorA = pipingA.GetCloseConnector(pointX, false);
                        Connector coneectorB = pipingB.GetCloseConnector(pointX, false);
                        Connector coneectorC = pipingD.GetCloseConnector(pointX, false);

                        // All three connectors must exist and be free; otherwise an exception is
                        // thrown and the sub-transaction is rolled back.
                        if (coneectorA != null && !coneectorA.IsConnected && coneectorB != null && !coneectorB.IsConnected && coneectorC != null && !coneectorC.IsConnected)
                        {
                            // The run connectors go first and the branch connector A last, which
                            // is the argument order Revit's NewTeeFitting expects.
                            result = document.Create.NewTeeFitting(coneectorB, coneectorC, coneectorA);
                        }
                        else
                        {
                            throw new Exception("生成三通失败，原因风管的之间链接异常");
                        }
                    }
                    else
                    {
                        throw new System.Exception("生成三通失败");
                    }
                }
                // Reached with a null result when there is no intersection point; the
                // sub-transaction then commits with no tee.
                subT.Commit();
                return result;
            }
            catch (Exception)
            {
                result = null;
                throw;
            }
            finally
            {
                if (subT != null)
                {
                    TransactionStatus statut = new TransactionStatus();
                    statut = subT.GetStatus();
                    if (TransactionStatus.Committed != statut)
                    {
                        subT.RollBack();
                    }
                }
                // The test tee was created before the sub-transaction, so the rollback does not
                // remove it and it must be deleted here.
                if (famTest != null)
                {
                    RevitDocumentExtension.DeleteElement(document, famTest);
                }
            }
        }
        #endregion

        #region T形三通（横放状态）
        /// <summary>
        /// T形三通（横放状态）
        /// </summary>
        /// <param name="ducts">3根风管</param>
        /// <param name="xyzs">风管的点身边的XYZ</param>
        /// <param name="fs">三通规格</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FamilyInstance NewTeeFittingY(IList<Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs)
        {
            // Places the tee family at the intersection itself, sizes it, rotates it to match the
            // ducts and extends the ducts into it, instead of calling Revit's NewTeeFitting.
            FamilyInstance result = null;
            SubTransaction subT = null;
            FamilyInstance famTest = null;
            Document document = null;
            try
            {
                //参数检查
                if (ducts.Count < 3 || xyzs.Count < 3)
                {
                    throw new System.ArgumentNullException("参数无效", "请选择三个及以上风管");
                }
                document = ducts[0].Document;

                // Input order is used as given: A is the main duct, C the duct it is intersected
                // with, and B supplies the fourth piece.
                HYPiping<Duct> pipingA = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> pipingB = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> pipingC = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> pipingD = null;//创建第四条
                ConnectHelper helper = new ConnectHelper();
                subT = new SubTransaction(document);
                subT.Start();
                // A is intersected with C; a null point throws and the sub-transaction is rolled
                // back.
                XYZ pointX = pipingA.IntersectionPoint(pipingC.Piping, 1);
                if (null != pointX)
                {
                    // A and B being one duct means A is split at the intersection and its second
                    // piece becomes D.
                    if (pipingA.Piping.UniqueId == pipingB.Piping.UniqueId)//AB相交在同一点
                    {
                        pipingD = new HYPiping<Duct>(pipingA.Separate(pointX)[1], pipingB.GlobalPoint);
                        document.Regenerate();
                    }
                    else
                    {
                        pipingD = new HYPiping<Duct>(pipingB.Piping, pipingB.GlobalPoint);
                    }
                    UnifiedModified.ActivateFamilySymbol(fs);
                    FamilyInstance newTee = document.Create.NewFamilyInstance(pointX, fs, StructuralType.NonStructural);
                    document.Regenerate();

                    // A tee family with none of these three size parameters cannot be sized here,
                    // so the work is undone and the standard NewTeeFitting path is used with the
                    // caller's original lists.
                    if (newTee.GetParameter("SHRD_SIZE_REDUCER_H") == null && newTee.GetParameter("SHRD_SIZE_REDUCER_NOMINAL_H") == null && newTee.GetParameter("SHRD_SIZE_REDUCER_NPS_H") == null)
                    {
                        subT.RollBack();
                        subT = null;
                        // Clearing subT stops finally from rolling back a second time; the nested
                        // call runs its own sub-transaction.
                        return NewTeeFitting(ducts, xyzs, fs);
                    }
                    else
                    {
                        Parameter parDN1 = pipingA.Piping.GetParameter(BuiltInParameter.RBS_CALCULATED_SIZE);
                        Parameter parDN2 = pipingA.Piping.GetParameter(BuiltInParameter.RBS_DUCT_DIAMETER_PARAM);
                        Parameter parDN3 = pipingA.Piping.GetParameter(BuiltInParameter.RBS_DUCT_SIZE_PARAM2);
                        // A's size parameter 2, when present, sets the tee's H parameter;
                        // otherwise the calculated size and the diameter set the nominal and NPS
                        // parameters, each only when writable.
                        if (parDN3 != null)
                        {
                            if (!parDN3.IsReadOnly)
                            {
                                newTee.GetParameter("SHRD_SIZE_REDUCER_H").Set(parDN3.AsDouble());
                            }
                        }
                        else
                        {
                            if (!parDN1.IsReadOnly)
                            {
                                newTee.GetParameter("SHRD_SIZE_REDUCER_NOMINAL_H").Set(parDN1.AsDouble());
                            }
                            if (parDN2 != null && !parDN2.IsReadOnly)
                            {
                                newTee.GetParameter("SHRD_SIZE_REDUCER_NPS_H").Set(parDN2.AsDouble());
                            }
                        }
                    }
                    // Applied for the A–C pair with 2 and the A–D pair with 1, before the
                    // regeneration that the orientation checks below read.
                    ApplyBranchAngleParameters(newTee, pipingA, pipingC, 2);
                    ApplyBranchAngleParameters(newTee, pipingA, pipingD, 1);
                    document.Regenerate();
                    // The tee's placement point is read once and reused for every nearest and
                    // farthest connector lookup below.
                    XYZ basisinesOrg = ((newTee.Location as LocationPoint).Point);
                    Connector conT1org = pipingA.GetCloseConnector(basisinesOrg, false);//T座上的风管接口
                    Connector conA = helper.GetTeeMainConnector(newTee);
                    double angle = 0;
                    // The rotation axis is the vertical line through the intersection point, made
                    // unbound.
                    Line tT = pointX.HYGetBound(pointX + new XYZ(0, 0, 1));
                    tT.MakeUnbound();

                    if (conA != null && conT1org != null)
                    {
                        // The tee's main connector should face opposite A's near connector; if it
                        // already does, angle stays 0 and no rotation happens.
                        if (!conA.CoordinateSystem.BasisZ.IsAlmostEqualTo(-conT1org.CoordinateSystem.BasisZ))
                        {
                            angle = conT1org.CoordinateSystem.BasisZ.AngleTo(-conA.CoordinateSystem.BasisZ);
                        }
                    }
                    // Angles up to 0.0001 radians are treated as already aligned.
                    if (angle > 0.0001)
                    {
                        ElementTransformUtils.RotateElement(document, newTee.Id, tT, angle);
                        document.Regenerate();

                        if (!conT1org.CoordinateSystem.BasisZ.IsAlmostEqualTo(-conA.CoordinateSystem.BasisZ))
                        {
                            // AngleTo gives no sign, so if the first turn went the wrong way this
                            // adds 2π−2·angle, leaving a net turn of −angle; e.g. angle π/2 plus
                            // 3π/2 − ... gives a net 3π/2, the same as −π/2.
                            ElementTransformUtils.RotateElement(document, newTee.Id, tT, (2 * Math.PI - 2 * angle));
                            document.Regenerate();
                        }
                    }

                    // C's connector nearest the tee and its farther connector are both used: the
                    // farther one picks the tee connector closest to C's line, the nearer one is
                    // checked for alignment with it.
                    Connector line2DistancOrg = pipingC.GetCloseConnector(basisinesOrg, false);
                    Connector line2DistanceConn = pipingC.GetDistanceConnector(basisinesOrg);
                    Connector nearCon = helper.GetNearConnector(newTee, line2DistanceConn);//T座上离 line2最近的接口
                    if (!AreConnectorsAligned(line2DistancOrg, nearCon))
                    {
                        // If C does not line up, the tee is flipped by π about the line from the
                        // intersection to its main connector, which swaps its two side outlets.
                        Line sT = pointX.HYGetBound(conA.Origin);
                        sT.MakeUnbound();
                        ElementTransformUtils.RotateElement(document, newTee.Id, sT, Math.PI);
                    }
                    document.Regenerate();

                    // The same placement point is reused after the rotations to pick the tee
                    // connectors for A, D and C again.
                    XYZ touPoint = basisinesOrg;
                    Connector conT1org2 = pipingA.GetDistanceConnector(touPoint);
                    conA = helper.GetNearConnector(newTee, conT1org2);
                    // After the rotations A, D and C must each line up with a tee connector; any
                    // that does not throws and the sub-transaction rolls back the tee and the
                    // split.
                    if (!AreConnectorsAligned(conT1org, conA))
                    {
                        throw new Exception("根据方向配置，没有和line1连接的口");
                    }
                    Connector line3Org = pipingD.GetCloseConnector(touPoint, false);
                    Connector line3PConn = pipingD.GetDistanceConnector(touPoint);
                    Connector newTeeP = helper.GetNearConnector(newTee, line3PConn);
                    if (!AreConnectorsAligned(line3Org, newTeeP))
                    {
                        throw new Exception("根据方向配置，没有和line3连接的口");
                    }

                    line2DistanceConn = pipingC.GetDistanceConnector(touPoint);
                    nearCon = helper.GetNearConnector(newTee, line2DistanceConn);
                    if (!AreConnectorsAligned(line2DistancOrg, nearCon))
                    {
                        throw new Exception("根据方向配置，没有和line2连接的口");
                    }
                    // Each duct is extended to its matched tee connector so the ends meet the
                    // fitting.
                    pipingA.Extend(conA);//延伸线使他们连接
                    pipingC.Extend(nearCon);
                    pipingD.Extend(newTeeP);
                    document.Regenerate();
                    result = newTee;
                }
                else
                {
                    throw new System.Exception("生成三通失败");
                }
                subT.Commit();
                return result;
            }
            catch (Exception)
            {
                result = null;
                throw;
            }
            finally
            {
                if (famTest != null)
                {
                    RevitDocumentExtension.DeleteElement(document, famTest);
                }
                // Runs after the test-instance delete; any sub-transaction not committed,
                // including one left by a thrown alignment check, is rolled back here.
                if (subT != null)
                {
                    TransactionStatus statut = new TransactionStatus();
                    statut = subT.GetStatus();
                    if (TransactionStatus.Committed != statut)
                    {
                        subT.RollBack();
                    }
                }
            }
        }
        #endregion
    }
}
