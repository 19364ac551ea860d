/*
 * Joins Revit ducts to each other or to fittings. It picks duct connectors relative to an
 * intersection point and wires two ducts to the nearest free HVAC connectors of given family
 * instances. It creates transition fittings after switching each duct's first transition (or TYDF)
 * to a chosen symbol. It also links two ducts with elbows, either through a new middle duct or,
 * for parallel ducts, through a connecting segment or a direct transition. The symbol-changing
 * calls are always followed by a Regenerate before any Create call, and work that must be
 * all-or-nothing runs inside a SubTransaction that the finally block rolls back unless it was
 * committed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using WelviVio.Controls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WelviVio.Revit;
using VelbeNex.XYZUtility;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 风管连接类
    /// </summary>
    public partial class HYDuctConnect
    {

    #region 连接相关的

        /// <summary>
        /// 获得最近点的连接器
        /// </summary>
        /// <param name="intersectionPoint">交点坐标</param>
        /// <param name="s">开始的全局坐标</param>
        /// <param name="t">风管连接器包含的数据</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Connector PickConnectorAtPoint(XYZ intersectionPoint, XYZ s, WelviVio.Revit.HYPiping<Duct> t)
        {
            // The connector origins and the intersection point are flattened to Z = 0, so the
            // direction and on-segment tests below are done in plan and ignore any elevation
            // difference.
            XYZ startPlan = t.StartConnector.Origin.SetZ(0);
            XYZ endPlan = t.EndConnector.Origin.SetZ(0);
            XYZ intersectionPlan = intersectionPoint.SetZ(0);
            // The ObmeMex wrapper over the plan segment is used twice: to project the start point
            // s onto the duct axis and to test whether the intersection lies on the segment.
            WelviVio.Revit.ObmeMex line = new WelviVio.Revit.ObmeMex(Line.CreateBound(startPlan, endPlan));
            XYZ point = line.GetProject(s);
            // pickDirection is the unit vector in plan from the intersection point toward the
            // projection of s, which tells on which side of the intersection the pick was made.
            XYZ pickDirection = (point.SetZ(0) - intersectionPoint.SetZ(0)).Normalize();
            bool onLine = line.IsPointOnLine(intersectionPoint.SetZ(0));
            XYZ toStart = (startPlan - intersectionPlan).Normalize();
            XYZ toEnd = (endPlan - intersectionPlan).Normalize();
            Connector startConnector = t.StartConnector.Connector;
            Connector endConnector = t.EndConnector.Connector;
            // When the intersection is off the duct's plan segment, there is no side to choose, so
            // the end nearest the intersection point is returned through GetCloseConnector.
            if (!onLine)
            {
                return t.GetCloseConnector(intersectionPoint, false);
            }
            // Unit vectors closer than 1E-3 point the same way, so this asks whether the pick lies
            // on the start side. Example: start (0,0), end (10,0), intersection (5,0), s
            // projecting to (2,0): pickDirection (-1,0) equals toStart, so the end connector (the
            // side away from the pick) is returned. Otherwise the start connector is returned.
            if (toStart.DistanceTo(pickDirection) < 1E-3)
            {
                return t.EndConnector.Connector;
            }
            return t.StartConnector.Connector;
        }

        /// <summary>
        ///  判断拾取点到风管两端连接器的距离是否相等(未拾取时返回真)
        /// </summary>
        /// <param name="ductSetting">风管</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool IsEquidistantFromEnds(WelviVio.Revit.HYPiping<Duct> ductSetting)
        {
            // GlobalPoint is the point stored on the duct wrapper; a null value means no point was
            // picked, which counts as equidistant.
            XYZ globalPoint = ductSetting.GlobalPoint;
            if (globalPoint == null)
            {
                return true;
            }
            double startDistance = ductSetting.StartConnector.Origin.DistanceTo(globalPoint);
            double endDistance = ductSetting.EndConnector.Origin.DistanceTo(globalPoint);
            // The tolerance 0.00984251968503937 ft equals 3 mm in Revit's internal feet. Example:
            // distances 5.000 and 5.005 differ by 0.005, which is under the tolerance, so the
            // result is true.
            if (Math.Abs(startDistance - endDistance) < 0.00984251968503937)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        ///  新建 连接附件 弯头三通四通 交叉 支管
        /// </summary>
        /// <param name="lldu">风管集合</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void NewDuctAccessory(List<WelviVio.Revit.HYPiping<Duct>> lldu, XYZ intersectionPoint, ICollection<ElementId> fi, Document doc)
        {
            // At least two ducts are needed; only the first two in the list are used and any
            // further ducts are ignored.
            if (lldu.Count < 2)
            {
                throw new ArgumentNullException("请检查风管集合");
            }
            WelviVio.Revit.HYPiping<Duct> ductSetting = lldu[0];
            WelviVio.Revit.HYPiping<Duct> ductSetting2 = lldu[1];
            new WelviVio.Revit.ConnectHelper();
            // For each duct, the end nearest the intersection point is the one that will be
            // connected.
            Connector closeConnector = ductSetting.GetCloseConnector(intersectionPoint, false);
            Connector closeConnector2 = ductSetting2.GetCloseConnector(intersectionPoint, false);
            ConnectorSetIterator connectors = null;
            IList<Connector> list_connectors = new List<Connector>();
            // Gathers the unconnected HVAC connectors of every given family instance, without
            // duplicates. Each element id must resolve to a FamilyInstance with an MEPModel, since
            // the cast result is used without a null check.
            if (fi.Count > 0)
            {
                foreach (ElementId item in fi)
                {
                    FamilyInstance elementById = WelviVio.Revit.RevitDocumentExtension.GetElementById(doc, item) as FamilyInstance;
                    connectors = elementById.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                    int connectorsSeen = 0;
                    while (connectors.MoveNext())
                    {
                        connectorsSeen++;
                        Connector candidate = connectors.Current as Connector;
                        if (candidate != null && !candidate.IsConnected && !list_connectors.Contains(candidate) && candidate.Domain == Domain.DomainHvac)
                        {
                            list_connectors.Add(candidate);
                        }
                        // The counter is tested after the connector is handled, so at most eleven
                        // connectors per instance are examined.
                        if (connectorsSeen > 10)
                        {
                            break;
                        }
                    }
                }
            }
            // Each duct end is paired with the nearest collected connector. If no free HVAC
            // connector was collected, the index lookup in getthenearstConnector throws. Both
            // ducts can be paired with the same connector when it is nearest to both.
            Connector nearestToFirst = getthenearstConnector(closeConnector, list_connectors);
            Connector nearestToSecond = getthenearstConnector(closeConnector2, list_connectors);
            XYZ newVector = null;
            // newVector is the unit direction from the second duct's chosen end to the first's. It
            // only sets the direction of the nudge moves below.
            newVector = (closeConnector.Origin - closeConnector2.Origin).Normalize();
            // A Regenerate follows each connection, so the second connection is made against an
            // updated model.
            closeConnector.ConnectTo(nearestToFirst);
            doc.Regenerate();
            closeConnector2.ConnectTo(nearestToSecond);
            doc.Regenerate();
            // Each duct is moved 1E-06 ft along newVector and then back by the same amount, so its
            // net position is unchanged; the final Regenerate comes after all four moves.
            ElementTransformUtils.MoveElement(doc, ductSetting.Piping.Id, newVector * 1E-06);
            ElementTransformUtils.MoveElement(doc, ductSetting.Piping.Id, -1.0 * newVector * 1E-06);
            ElementTransformUtils.MoveElement(doc, ductSetting2.Piping.Id, newVector * 1E-06);
            ElementTransformUtils.MoveElement(doc, ductSetting2.Piping.Id, -1.0 * newVector * 1E-06);
            doc.Regenerate();
        }

        /// <summary>
        /// 距离最近的连接器
        /// </summary>
        /// <param name="conn">和它比较的连接器</param>
        /// <param name="list">连接器集合</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Connector getthenearstConnector(Connector conn, IList<Connector> list)
        {
            // The distances list is filled in the same order as the input list, so an index found
            // in it is also an index into the list.
            List<double> distances = new List<double>();
            foreach (Connector item in list)
            {
                distances.Add(conn.Origin.DistanceTo(item.Origin));
            }
            // FindIndex returns the first index whose distance equals the minimum, so ties go to
            // the earliest connector. Example: distances [2.0, 0.5, 0.5] give index 1. Min is
            // recomputed for each element tested.
            return list.ElementAt(distances.FindIndex((double j) => j == distances.Min()));
        }

    #endregion

    #region 新建接头

        /// <summary>
        /// 新建 变径风管接头, 用于不平行风管
        /// </summary>
        /// <param name="ducts">矩形风管、或圆形风管-2</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewTransitionFitting(IList<Duct> ducts)
        {
            bool result = false;
            try
            {
                if (ducts.Count < 2)
                {
                    throw new ArgumentNullException("ducts", "请检查风管集合的数量");
                }
                Document document = ducts[0].Document;
                WelviVio.Revit.HYPiping<Duct> ductSetting = new WelviVio.Revit.HYPiping<Duct>(ducts[0]);
                new WelviVio.Revit.HYPiping<Duct>(ducts[1]);
                IList<Connector> ductAppropriateConnector = new List<Connector>();
                // GetAppropriateConnector returns the pair of connectors to join, at index 0 on
                // the first duct side and index 1 on the second. Both must exist and be free
                // before a fitting is placed.
                ductAppropriateConnector = ductSetting.GetAppropriateConnector(ducts[1]);
                if (ductAppropriateConnector.Count > 1 && ductAppropriateConnector[0] != null
               && ductAppropriateConnector[1] != null && !ductAppropriateConnector[0].IsConnected
               && !ductAppropriateConnector[1].IsConnected)
                {
                    // When the pair is incomplete or occupied, no fitting is created and the
                    // method returns false without throwing.
                    document.Create.NewTransitionFitting(ductAppropriateConnector[0], ductAppropriateConnector[1]);
                    result = true;
                }
                document.Regenerate();
                return result;
            }
            catch (Exception)
            {
                result = false;
                // Every exception, including the count check above, is replaced by one generic
                // exception carrying a user-facing message, so the original type and message are
                // lost to the caller.
                throw new Exception("连接失败,请检查风管连接情况,出现交叉或其他状况不能连接. 注:变径视图能绑定的最大间距为2000mm");
            }
        }

        /// <summary>
        /// 新建 变径风管接头, 用于不平行风管
        /// </summary>
        /// <param name="ducts">矩形风管、或圆形风管-2</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FamilyInstance NewTransitionFitting(IList<Duct> ducts, bool resultFlag, FamilySymbol fs)
        {
            FamilyInstance result = null;
            try
            {
                if (ducts.Count < 2)
                {
                    throw new ArgumentNullException("ducts", "请检查风管集合的数量");
                }
                Document documnet = ducts[0].Document;
                WelviVio.Revit.HYPiping<Duct> ductSetting = new WelviVio.Revit.HYPiping<Duct>(ducts[0]);
                WelviVio.Revit.HYPiping<Duct> ductSetting2 = new WelviVio.Revit.HYPiping<Duct>(ducts[1]);
                // Ducts of the same shape get their first transition changed to fs. Mixed shapes
                // use ChangeFirstTYDF instead. The return values are not checked in this overload.
                if (ductSetting.Shape == ductSetting2.Shape)
                {
                    ductSetting.ChangeFirstTransition(fs);
                    ductSetting2.ChangeFirstTransition(fs);
                }
                else
                {
                    ductSetting.ChangeFirstTYDF(fs);
                    ductSetting2.ChangeFirstTYDF(fs);
                }
                // The Regenerate makes the changed settings part of the model before the
                // connectors are queried and the fitting is created.
                documnet.Regenerate();
                IList<Connector> ductAppropriateConnector = new List<Connector>();
                ductAppropriateConnector = ductSetting.GetAppropriateConnector(ducts[1]);
                // An occupied or missing connector throws one message, and fewer than two
                // connectors throws another; on success the new transition instance is returned.
                if (ductAppropriateConnector.Count > 1)
                {
                    if (ductAppropriateConnector[0] != null && ductAppropriateConnector[1] != null && 
                        !ductAppropriateConnector[0].IsConnected && !ductAppropriateConnector[1].IsConnected)
                    {
                        result = documnet.Create.NewTransitionFitting(ductAppropriateConnector[0], ductAppropriateConnector[1]);
                    }
                    else
                    {
                        throw new Exception("变径创建失败,请检查连接器占用情况");
                    }
                }
                else
                {
                    throw new Exception("连接失败,请检查风管连接情况,出现交叉或其他状况不能连接.");
                }
                return result;
            }
            catch (Exception ex)
            {
                // Exceptions reach the caller; this overload never reports failure through a null
                // return.
                result = null;
                throw ex;
            }
        }

        /// <summary>
        /// 新建 变径风管接头
        /// </summary>
        /// <param name="ducts">矩形风管、或圆形风管-2</param>
        /// <param name="connMSG">连接信息 为"" 则表示成功</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public FamilyInstance NewTransitionFitting(IList<Duct> ducts, bool resultFlag, FamilySymbol fs, ref string connMSG)
        {
            FamilyInstance result = null;
            try
            {
                // Validation failures in this overload are reported through connMSG with a null
                // return instead of an exception. Exactly two ducts are required.
                if (ducts.Count != 2)
                {
                    connMSG = "所选风管不等于两根";
                    return result;
                }
                Document documnet = ducts[0].Document;
                WelviVio.Revit.HYPiping<Duct> ductSetting = new WelviVio.Revit.HYPiping<Duct>(ducts[0]);
                WelviVio.Revit.HYPiping<Duct> ductSetting2 = new WelviVio.Revit.HYPiping<Duct>(ducts[1]);
                // Two wrappers over the same element are detected by UniqueId.
                if (ductSetting.Piping.UniqueId.Equals(ductSetting2.Piping.UniqueId))
                {
                    connMSG = "所选风管为同一风管";
                    return result;
                }
                // Without a symbol the work is handed to NewSomeConnect and null is returned with
                // connMSG untouched. A null result therefore means failure only when connMSG was
                // set.
                if (fs == null)
                {
                    NewSomeConnect(ducts);
                    return null;
                }
                bool firstChanged = false;
                bool secondChanged = false;
                if (ductSetting.Shape == ductSetting2.Shape)
                {
                    firstChanged = ductSetting.ChangeFirstTransition(fs);
                    secondChanged = ductSetting2.ChangeFirstTransition(fs);
                }
                else
                {
                    firstChanged = ductSetting.ChangeFirstTYDF(fs);
                    secondChanged = ductSetting2.ChangeFirstTYDF(fs);
                }
                // Both ducts must accept the symbol change; if either fails, no fitting is
                // attempted. The first change is not undone when only the second fails.
                if (!firstChanged || !secondChanged)
                {
                    connMSG = "变径修改失败,请检查变径视图库中是否有构件,以及该构件是否满足当前转换项.";
                    return result;
                }
                documnet.Regenerate();
                // The ducts must be parallel in the XY plane, as checked by IsXYParallel, before
                // the connector pair is looked up.
                if (!ductSetting.IsXYParallel(ducts[1]))
                {
                    connMSG = "两风管非平行 ";
                    return null;
                }
                IList<Connector> ductAppropriateConnector = new List<Connector>();
                ductAppropriateConnector = ductSetting.GetAppropriateConnector(ducts[1]);
                // Exactly two non-null connectors are required; any other count is reported as a
                // spacing or crossing problem.
                if (ductAppropriateConnector.Count != 2 || ductAppropriateConnector[0] == null || ductAppropriateConnector[1] == null)
                {
                    connMSG = "变径参数失败,请检查风管与变径距离是否过大/连接失败,出现交叉等或其他状况不能连接.";
                    return null;
                }
                // A connector already joined to something cannot take the transition.
                if (ductAppropriateConnector[0].IsConnected || ductAppropriateConnector[1].IsConnected)
                {
                    connMSG = "变径创建失败,请检查连接器占用情况";
                    return null;
                }
                result = documnet.Create.NewTransitionFitting(ductAppropriateConnector[0], ductAppropriateConnector[1]);
                return result;
            }
            catch (Exception ex)
            {
                // Unexpected exceptions still propagate to the caller; only the checks above use
                // connMSG.
                result = null;
                throw ex;
            }
        }

    #endregion 

    #region 新建弯头L型

        /// <summary>
        /// 新建 弯头 用于不平行风管
        /// </summary>
        /// <param name="ducts">矩形风管、或圆形风管-2</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool NewLHWFitting(IList<Duct> ducts)
        {
            var flag = false;
            SubTransaction t = null;
            try
            {
                if (ducts.Count < 2)
                {
                    throw new ArgumentNullException("ducts", "请检查风管集合的数量");
                }
                Document documnet = ducts[0].Document;
                WelviVio.Revit.HYPiping<Duct> ductSetting = new WelviVio.Revit.HYPiping<Duct>(ducts[0]);
                WelviVio.Revit.HYPiping<Duct> ductSetting2 = new WelviVio.Revit.HYPiping<Duct>(ducts[1]);
                // The SubTransaction wraps the new middle duct and both elbows, so the finally
                // block can undo all of them if anything fails before the commit.
                t = new SubTransaction(documnet);
                t.Start();
                WelviVio.Revit.HYPiping<Duct> ductSetting3 = null;
                var ductAppropriateConnector = ductSetting.GetAppropriateConnector(ductSetting2.Piping);
                if (ductAppropriateConnector != null && ductAppropriateConnector.Count > 1)
                {
                    // The midpoint of the two facing connectors is projected onto each duct's
                    // line. The new middle duct runs between the two projections. Example:
                    // connectors at (0,0,0) and (4,2,0) give the midpoint (2,1,0).
                    var pointxyz = (ductAppropriateConnector[0].Origin + ductAppropriateConnector[1].Origin) / 2;
                    var firstProjection = ductSetting.GetLineProject(pointxyz);
                    var secondProjection = ductSetting2.GetLineProject(pointxyz);

                    // The middle duct is built by BradaDor.NewDuct from the first duct and the two
                    // projected points.
                    ductSetting3 = new WelviVio.Revit.HYPiping<Duct>(
                        WelviVio.Revit.BradaDor.NewDuct(ductSetting.Piping, firstProjection, secondProjection));
                }
                else
                {
                    throw new Exception("连接失败,请检查风管连接情况,出现交叉或其他状况不能连接.");
                }
                
                // The same two-item list is reused: first duct with middle duct, then second duct
                // with middle duct, each passed to NewElbowFitting.
                IList<Duct> elbowPair = new List<Duct>();
                elbowPair.Add(ductSetting.Piping);
                elbowPair.Add(ductSetting3.Piping);
                NewElbowFitting(elbowPair);
                elbowPair.Clear();
                elbowPair.Add(ductSetting2.Piping);
                elbowPair.Add(ductSetting3.Piping);
                NewElbowFitting(elbowPair);
                documnet.Regenerate();
                // After the commit, the finally block sees a Committed status and skips the
                // rollback.
                t.Commit();
                return flag;
            }
            catch (Exception ex)
            {
                flag = false;
                throw ex;
            }
            finally
            {
                //回滚
                if (t != null)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized;

                    // Any status other than Committed, for example after an exception thrown
                    // between Start and Commit, leads to a rollback of the sub-transaction.
                    status = t.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        t.RollBack();
                    }
                }
            }
        }

        /// <summary>
       /// 新建 弯头 用于不平行风管
       /// </summary>
       /// <param name="ducts">矩形风管、或圆形风管-2</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<FamilyInstance> NewLHWFitting(IList<Duct> ducts, bool resultFlag, FamilySymbol fs)
        {
            IList<FamilyInstance> result = new List<FamilyInstance>();
            Document documnet = null;
            //子事务
            SubTransaction t = null;
            FamilyInstance instance = null;
            try
            {
                if (ducts.Count < 2)
                {
                    throw new ArgumentNullException("ducts", "请检查风管集合的数量");
                }
                documnet = ducts[0].Document;
                WelviVio.Revit.HYPiping<Duct> ductSetting = new WelviVio.Revit.HYPiping<Duct>(ducts[0]);
                WelviVio.Revit.HYPiping<Duct> ductSetting2 = new WelviVio.Revit.HYPiping<Duct>(ducts[1]);
                // A probe instance of the elbow symbol is placed at the origin only to read its
                // connector shape. It is deleted in the finally block, after the rollback. It is
                // created outside the sub-transaction, so the rollback does not remove it.
                WelviVio.Revit.UnifiedModified.ActivateFamilySymbol(fs);
                instance = documnet.Create.NewFamilyInstance(new XYZ(0.0, 0.0, 0.0), fs, StructuralType.NonStructural);
                documnet.Regenerate();
                Connector elementCloseConnectorC = new WelviVio.Revit.ConnectHelper()
                    .GetHYElementConnector(instance);
                // Both ducts' start connectors must have the same shape as the probe fitting's
                // connector, or the method throws before any duct setting is changed.
                if (ductSetting.StartConnector.Connector.Shape != elementCloseConnectorC.Shape ||
                    ductSetting2.StartConnector.Connector.Shape != elementCloseConnectorC.Shape)
                {
                    throw new Exception("连接族的连接尺寸与风管不符，请查看族的连接大小");
                }
                // Both ducts get fs as their first elbow, and the Regenerate makes this part of
                // the model before the sub-transaction starts. These changes therefore stay when
                // the sub-transaction is rolled back.
                ductSetting.ChangeFirstElbow(fs);
                ductSetting2.ChangeFirstElbow(fs);
                documnet.Regenerate();
                t = new SubTransaction(documnet);
                t.Start();
                WelviVio.Revit.HYPiping<Duct> ductSetting3 = null;
                var ductAppropriateConnector = ductSetting.GetAppropriateConnector(ductSetting2.Piping);
                if (ductAppropriateConnector != null && ductAppropriateConnector.Count > 1)
                {
                    var pointxyz = (ductAppropriateConnector[0].Origin + ductAppropriateConnector[1].Origin) / 2;
                    var firstProjection = ductSetting.GetLineProject(pointxyz);
                    var secondProjection = ductSetting2.GetLineProject(pointxyz);

                    ductSetting3 = new WelviVio.Revit.HYPiping<Duct>(
                        WelviVio.Revit.BradaDor.NewDuct(ductSetting.Piping, firstProjection, secondProjection));
                    // The middle duct also gets fs as its first elbow, so both elbows created
                    // below come from the same symbol.
                    ductSetting3.ChangeFirstElbow(fs);
                }
                else
                {
                    throw new Exception("连接失败,请检查风管连接情况,出现交叉或其他状况不能连接.");
                }
                IList<Duct> elbowPair = new List<Duct>();
                elbowPair.Add(ductSetting.Piping);
                elbowPair.Add(ductSetting3.Piping);
                NewElbowFitting(elbowPair);
                elbowPair.Clear();
                elbowPair.Add(ductSetting2.Piping);
                elbowPair.Add(ductSetting3.Piping);
                NewElbowFitting(elbowPair);
                documnet.Regenerate();
                t.Commit();
                return result;
            }
            catch (Exception ex)
            {
                result = null;
                throw ex;
            }
            finally
            {
                //回滚
                if (t != null)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized;

                    status = t.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        t.RollBack();
                    }
                }
                if (instance != null)
                {
                    documnet.DeleteElement(instance);
                }
            }
        }

        /// <summary>
        /// 新建 弯头
        /// </summary>
        /// <param name="ducts">矩形风管、或圆形风管-2</param>
        /// <param name="connMSG">连接信息 为"" 则表示成功</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public IList<FamilyInstance> NewLHWFitting(IList<Duct> ducts, bool resultFlag, FamilySymbol fs, ref string connMSG)
        {
            IList<FamilyInstance> result = new List<FamilyInstance>();
            Document documnet = null;
            //子事务
            SubTransaction t = null;
            FamilyInstance instance = null;
            try
            {
                // The checks run in order and stop at the first failure: count, same duct,
                // matching start-connector shape, crossing through IsPipingOnLine, and parallelism
                // through IsParallel.
                if (ducts.Count != 2)
                {
                    connMSG = "所选风管不等于两根";
                    return null;
                }
                documnet = ducts[0].Document;
                WelviVio.Revit.HYPiping<Duct> ductSetting = new WelviVio.Revit.HYPiping<Duct>(ducts[0]);
                WelviVio.Revit.HYPiping<Duct> ductSetting2 = new WelviVio.Revit.HYPiping<Duct>(ducts[1]);
                if (ductSetting.Piping.UniqueId.Equals(ductSetting2.Piping.UniqueId))
                {
                    connMSG = "所选风管为同一风管";
                    return null;
                }
                if (ductSetting2.StartConnector.Connector.Shape != ductSetting.StartConnector.Connector.Shape)
                {
                    connMSG = "所选风管尺寸不相同";
                    return null;
                }
                if (ductSetting.IsPipingOnLine(ductSetting2.Piping))
                {
                    connMSG = "所选风管存在交叉,不能进行连接";
                    return null;
                }
                if (!ductSetting.IsParallel(ductSetting2.Piping))
                {
                    connMSG = "所选风管非平行,不能进行连接";
                    return null;
                }
                WelviVio.Revit.UnifiedModified.ActivateFamilySymbol(fs);
                // The probe instance placed at the origin only supplies a connector shape for
                // comparison. It is deleted right after the check on both paths, so no rollback is
                // needed for it.
                instance = documnet.Create.NewFamilyInstance(new XYZ(0.0, 0.0, 0.0), fs, StructuralType.NonStructural);
                documnet.Regenerate();
                Connector elementCloseConnectorC = new WelviVio.Revit.ConnectHelper().GetHYElementConnector(instance);
                if (ductSetting.StartConnector.Connector.Shape != elementCloseConnectorC.Shape ||
                    ductSetting2.StartConnector.Connector.Shape != elementCloseConnectorC.Shape)
                {
                    connMSG = "风管直径与弯头族风管参数不符,请检查变径视图库中弯头的参数";
                    if (instance != null)
                    {
                        documnet.DeleteElement(instance);
                    }
                    return null;
                }
                if (instance != null)
                {
                    documnet.DeleteElement(instance);
                }
                #region 修改弯头
                // Both ducts must accept fs as their first elbow; the Regenerate after this makes
                // the change part of the model before the connection geometry is read.
                bool firstChanged = ductSetting.ChangeFirstElbow(fs);
                bool secondChanged = ductSetting2.ChangeFirstElbow(fs);
                if (!firstChanged || !secondChanged)
                {
                    connMSG = "弯头修改失败,请检查变径视图库中是否有构件,以及该构件是否满足当前转换项.";
                    return null;
                }
                documnet.Regenerate();
                #endregion 
                #region 开启子事务，连接
                t = new SubTransaction(documnet);
                t.Start();
                IList<Connector> ductAppropriateConnector = new List<Connector>();
                ductAppropriateConnector = ductSetting.GetAppropriateConnector(ductSetting2.Piping);
                // conn1 and conn3 are the facing connectors of the first and second duct. conn2
                // and conn4 are chosen as the opposite ends, by testing whether the facing
                // connector sits at the duct's start.
                Connector conn1 = ductAppropriateConnector[0];
                Connector conn2 = null;
                if (ductAppropriateConnector[0].Origin.IsAlmostEqualTo(ductSetting.StartConnector.Origin))
                {
                    conn2 = ductSetting.EndConnector.Connector;
                }
                else
                {
                    conn2 = ductSetting.StartConnector.Connector;
                }
                Connector conn3 = ductAppropriateConnector[1];
                Connector conn4 = null;
                if (ductAppropriateConnector[1].Origin.IsAlmostEqualTo(ductSetting2.StartConnector.Origin))
                {
                    conn4 = ductSetting2.EndConnector.Connector;
                }
                else
                {
                    conn4 = ductSetting2.StartConnector.Connector;
                }
                //先计算第一个
                XYZ direction = (conn1.Origin.Subtract(conn2.Origin)).Normalize();
                //第二个
                XYZ direction2 = (conn4.Origin.Subtract(conn3.Origin)).Normalize();
                //两段方向不一致 不能进行连接
                if (!direction.IsAlmostEqualTo(direction2, 0.001))
                {
                    connMSG = "所选的风管并不平行,无法连接";
                    return null;
                }
                //用第一段来计算过两风管连接点平行线来计算交点
                XYZ basisZ0 = conn1.CoordinateSystem.BasisZ;
                //计算法线
                XYZ basisX = conn3.Origin.Subtract(conn1.Origin).CrossProduct(basisZ0).Normalize();
                //再计算法向法线
                XYZ basisX2 = basisZ0.CrossProduct(basisX).Normalize();
                //计算方向
                XYZ basisX3 = basisZ0 + basisX2;
                //构建线性
                Line line1 = Line.CreateBound(conn1.Origin, conn1.Origin + 3 * basisX3.Normalize());
                // Example: conn1 at (10,0,0) facing (1,0,0), conn3 at (15,3,0) and conn4 at
                // (25,3,0). Then basisX is (0,0,-1), basisX2 is (0,1,0), and the 45 degree
                // direction from conn1 meets duct 2's line at (13,3,0).
                Line line = Line.CreateBound(conn3.Origin, conn4.Origin);
                XYZ xyz = new WelviVio.Revit.ObmeMex(line).IntersectionPoint(line1, 0.0003);
                if (xyz == null)
                {
                    connMSG = "获取交点为空";
                    return null;
                }
                //连接的那一头的长度不能小于弯头长度
                double distance = conn1.Origin.DistanceTo(xyz);
                double distance2 = conn1.Origin.DistanceTo(conn4.Origin);
                if (distance > distance2)
                {
                    connMSG = "变径调整失败:连接段弯头长度要小于风管长度,请检查并尝试远离或靠近交点";
                    return null;
                }
                // If the spacing returned by GetDistance is at most 1.5 times the larger diameter,
                // the ducts are joined directly by a transition; otherwise a connecting duct and
                // two elbows are used. Example: diameters 1.0 and 0.8 with a spacing of 1.2 give
                // the transition path.
                double distance3 = ductSetting.GetDistance(ductSetting2.Piping);
                double diameter3 = ductSetting.GetDiameter();
                double diameter4 = ductSetting2.GetDiameter();
                double largerDiameter = ((diameter3 > diameter4) ? diameter3 : diameter4);
                if (distance3 <= 1.5 * largerDiameter)
                {
                    //直接连接变径
                    if (conn1 != null && !conn1.IsConnected && conn3 != null && !conn3.IsConnected)
                    {
                        //变径连接
                        ConnectDuctManage connectManage = new ConnectDuctManage();
                        ConnectDuctStyle fittingStyle = ConnectDuctStyle.Empty;
                        // Only the shape codes 1 and 0 map to a fitting style; any other value
                        // leaves Empty and ends with a message.
                        int ductShape = connectManage.GetDuctShape(ductSetting.Piping);
                        if (ductShape == 1)
                        {
                            fittingStyle = ConnectDuctStyle.Variable;
                        }
                        if (ductShape == 0)
                        {
                            fittingStyle = ConnectDuctStyle.VariableRound;
                        }
                        if (fittingStyle == ConnectDuctStyle.Empty)
                        {
                            connMSG = "获取变径参数失败,请检查风管.";
                            return null;
                        }
                        // The first name of the style's fitting list is looked up. GetFamilySymbol
                        // reports failure by filling connMSG, so connMSG must be empty on entry
                        // for this path to proceed.
                        List<string> fittingNames = connectManage.GetFittingNames(fittingStyle);
                        FamilySymbol transition = connectManage.GetFamilySymbol(fittingNames[0], documnet, ref connMSG);
                        if (!string.IsNullOrEmpty(connMSG))
                        {
                            return null;
                        }
                        // Only the first duct's transition setting is changed to the looked-up
                        // symbol, and its return value is not checked; the Regenerate comes before
                        // the transition is created between the two facing connectors.
                        ductSetting.ChangeFirstTransition(transition);
                        documnet.Regenerate();
                        result.Add(documnet.Create.NewTransitionFitting(conn1, conn3));
                    }
                    else
                    {
                        connMSG = "进行变径,弯头附属参数连接失败,请检查连接口连接情况.";
                        return null;
                    }
                }
                else
                {
                    #region 调整风管长度 并 连接弯头
                    //创建一段风管 从连接点到交点
                    WelviVio.Revit.HYPiping<Duct> ductSetting4 = new WelviVio.Revit.HYPiping<Duct>(
                        WelviVio.Revit.BradaDor.NewDuct((diameter3 <= diameter4) ? ductSetting.Piping : ductSetting2.Piping, conn1.Origin, xyz));
                    //判断新风管哪一端与第一根风管的连接口重合
                    Connector c1 = null;
                    Connector c2 = null;
                    Connector c3 = null;
                    Connector c4 = null;
                    // The new duct end lying on conn1's origin is paired with conn1, and its other
                    // end, at the intersection point, is paired with conn3.
                    if (ductAppropriateConnector[0].Origin.IsAlmostEqualTo(ductSetting4.StartConnector.Origin))
                    {
                        c1 = conn1;
                        c2 = ductSetting4.StartConnector.Connector;
                        c3 = conn3;
                        c4 = ductSetting4.EndConnector.Connector;
                    }
                    else
                    {
                        c1 = conn1;
                        c2 = ductSetting4.EndConnector.Connector;
                        c3 = conn3;
                        c4 = ductSetting4.StartConnector.Connector;
                    }
                    //创建弯头
                    if ((c1 != null && !c1.IsConnected && c2 != null && !c2.IsConnected) &&
                      (c3 != null && !c3.IsConnected && c4 != null && !c4.IsConnected))
                    {
                        // All four connectors must be present and free, so either both elbows are
                        // created or neither is.
                        result.Add(documnet.Create.NewElbowFitting(c1, c2));
                        result.Add(documnet.Create.NewElbowFitting(c3, c4));
                    }
                    else
                    {
                        connMSG = "进行变径,弯头附属参数连接失败,请检查连接口连接情况.";
                        return null;
                    }
                    #endregion
                }
                // Regenerate and Commit both come before the return; on every earlier return the
                // status is not Committed and the finally block rolls the sub-transaction back.
                documnet.Regenerate();
                t.Commit();
                #endregion
                return result;
            }
            catch (Exception ex)
            {
                // Any exception is absorbed here: a fixed message goes to BelbeTec.Show, null is
                // returned, and the finally block then rolls back an uncommitted sub-transaction.
                ex.ToString();
                BelbeTec.Show("请检查调整直径参数中是否包含弯头,弯头是否适应该项转换");
                return null;
            }
            finally
            {
                //回滚
                if (t != null)
                {
                    TransactionStatus status = TransactionStatus.Uninitialized;

                    status = t.GetStatus();
                    if (TransactionStatus.Committed != status)
                    {
                        t.RollBack();
                    }
                }
            }
        }
     #endregion
    }
}
