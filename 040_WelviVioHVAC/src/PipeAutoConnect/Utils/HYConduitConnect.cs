/*
 * Builds Revit conduit fittings (elbows, transitions, tees and crosses) and the bridging conduit
 * segments needed to join selected conduits. The public entry points NewConduitConnection and
 * NewSomeConnect wrap conduits in HYCableTray<Conduit>, classify each pair by the numeric code
 * from CheckPipingsPosition, and dispatch to the fitting builders, which look up intersection
 * points and free connectors on those wrappers. Every bridging segment is a copy of an existing
 * conduit relocated by NewConduit, so it inherits that conduit's type and size. The code edits the
 * document directly or inside SubTransactions, so a Transaction must already be open on the
 * document. The public field dAngle feeds the rotation and extension geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;
using WelviVio.HVAC.PipeAutoConnect;
using WelviVio.Revit;
using System.Windows.Forms;

namespace WelviVio.HVAC.PipeAutoConnect.Utils
{
    public class HYConduitConnect
    {
        /// <summary>
        /// Angle in radians read by NewSomeLine and AddLineIfTwoLinePerpendicular. At the default
        /// of π/2, the rotation NewSomeLine applies to a bridge is π/2 − π/2 = 0. GetExtend3DMep
        /// then receives π/2, so its extra extension tan(0)·gap is also 0. Changing it, for example
        /// to π/3, turns the bridge by π/6 and lengthens the extension.
        /// </summary>
        public double dAngle = Math.PI / 2;
        /// <summary>
        /// Joins conduits[0] and conduits[1] with an elbow at the point where they meet; any
        /// further entries are ignored. It returns null without touching the document when
        /// IntersectionPoint finds no point. It throws when either chosen connector is missing or
        /// already connected, so a caller that chains elbows along one new segment must not have
        /// used those ends yet. Exceptions are rethrown to the caller, which decides whether to
        /// roll back.
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance NewElbowFitting(IList<Conduit> conduits)
        {
            FamilyInstance elbow = null;
            Document document = null;
            try
            {
                if (conduits.Count < 2)
                {
                    // A list with fewer than two entries is reported as an ArgumentNullException
                    // even though the list itself is not null. Callers in this class catch it as a
                    // plain Exception.
                    throw new ArgumentNullException("找不到管件!", "conduit");
                }
                document = conduits[0].Document;

                HYCableTray<Conduit> conduit1 = new HYCableTray<Conduit>(conduits[0]);
                HYCableTray<Conduit> conduit2 = new HYCableTray<Conduit>(conduits[1]);

                // Both connector lookups below use this single point, so each conduit contributes
                // the end that faces the junction.
                XYZ intersectPoint = conduit1.IntersectionPoint(conduit2.CableTray);
                if (intersectPoint != null)
                {
                    Connector con1 = conduit1.GetAppropriateConnector(intersectPoint);
                    Connector con2 = conduit2.GetAppropriateConnector(intersectPoint);
                    // Revit's NewElbowFitting needs two free connectors. A connected end here
                    // means an earlier fitting already used it, which is why the method throws
                    // instead of placing a second fitting.
                    if (con1 != null && con2 != null && !con1.IsConnected && !con2.IsConnected)
                    {
                        elbow = document.Create.NewElbowFitting(con1, con2);

                    }
                    else
                    {
                        throw new Exception("电缆桥架的连接器存在问题，请单击“管件延长”按键后，再单击“管道连接”");
                    }
                }

                return elbow;
            }
            catch (Exception ex)
            {
                elbow = null;
                throw ex;
            }
        }

        /// <summary>
        /// Places a reducer between two conduits of different size. Unlike the elbow, tee and cross
        /// builders, it never throws: a short list, fewer than two matching connectors, or any
        /// Revit failure all return null. NewConduitConnection's case 10 uses that null to decide
        /// whether the connection succeeded.
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance NewTransitionFitting(IList<Conduit> conduits)
        {
            FamilyInstance transition = null;
            try
            {
                if (conduits.Count < 2)
                {
                    throw new ArgumentNullException("找不到管件!", "conduit");
                }
                Document document = conduits[0].Document;

                HYCableTray<Conduit> conduit1 = new HYCableTray<Conduit>(conduits[0]);
                IList<Connector> cons = new List<Connector>();
                // This overload of GetAppropriateConnector takes the other conduit and returns a
                // list of connectors; the first two are the ones joined by the transition.
                cons = conduit1.GetAppropriateConnector(conduits[1]);
                // With zero or one connector, no fitting is created, but the document is still
                // regenerated and null is returned.
                if (cons.Count > 1)
                {
                    if (cons[0] != null && cons[1] != null)
                    {
                        if (!cons[0].IsConnected && !cons[1].IsConnected)
                        {
                            transition = document.Create.NewTransitionFitting(cons[0], cons[1]);
                        }
                    }
                }
                // Regenerating here means later geometry queries by the caller already see the new
                // fitting.
                document.Regenerate();
                return transition;
            }
            catch (Exception)
            {
                transition = null;
                return transition;
            }
        }

        /// <summary>
        /// Creates a tee where a branch conduit meets a run, and needs at least three entries.
        /// Callers pass the run conduit twice when the junction lies in the middle of an unbroken
        /// run; this method then splits that run at the junction so that each half supplies one run
        /// connector. The work runs in its own SubTransaction, which the finally block rolls back
        /// on any failure, so a split is undone if the tee cannot be placed. The exception still
        /// reaches the caller.
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance NewTeeFitting(IList<Conduit> conduits)
        {
            FamilyInstance tee = null;
            SubTransaction trans = null; ;
            Document document = null;
            try
            {
                if (conduits.Count < 3)
                {
                    throw new ArgumentNullException("找不到管件!", "conduit");
                }
                document = conduits[0].Document;
                IList<Conduit> tempConduits = new List<Conduit>();
                // ReadyCrossConduits moves the conduit that is neither collinear nor parallel with
                // the others to index 0, so tempList[0] is the branch and tempList[1] and [2] form
                // the run. For example, [runA, branch, runB], with runA and runB on one line,
                // becomes [branch, runA, runB].
                IList<Conduit> tempList = ReadyCrossConduits(conduits);

                HYCableTray<Conduit> conduit1 = new HYCableTray<Conduit>(tempList[0]);
                HYCableTray<Conduit> conduit2 = new HYCableTray<Conduit>(tempList[1]);
                HYCableTray<Conduit> conduit3 = new HYCableTray<Conduit>(tempList[2]);
                HYCableTray<Conduit> conduit4 = null;
                // The SubTransaction needs an enclosing Transaction on the document. Any
                // SubTransaction already opened by the caller simply contains this one.
                trans = new SubTransaction(document);
                trans.Start();


                // The branch is intersected with the first run entry. If this yields no point,
                // nothing is built and the method commits an unchanged SubTransaction and returns
                // null.
                XYZ intersectPoint = conduit1.IntersectionPoint(conduit2.CableTray);
                if (intersectPoint != null)
                {
                    // Both run entries are the same element, meaning the run passes straight
                    // through the junction. Separate cuts it at intersectPoint; conduit2 still
                    // supplies one run connector and parts[1] becomes the second run piece.
                    if (conduit2.CableTray.UniqueId == conduit3.CableTray.UniqueId)
                    {
                        IList<Conduit> parts = new List<Conduit>();
                        parts = conduit2.Separate(intersectPoint);
                        conduit4 = new HYCableTray<Conduit>(parts[1]);
                    }
                    else if (conduit2.IsCableTrayOnLine(conduit3.CableTray) || conduit2.IsParallel(conduit3.CableTray))
                    {
                        // Two distinct collinear or parallel conduits already end near the
                        // junction, so the second one is used unchanged as the other half of the
                        // run.
                        conduit4 = new HYCableTray<Conduit>(conduit3.CableTray);
                    }

                    // conduit4 stays null when the third entry is neither the same element as the
                    // second nor on its line nor parallel to it. In that case the method throws
                    // with the second message.
                    if (conduit4 != null)
                    {
                        Connector con1 = conduit1.GetAppropriateConnector(intersectPoint);
                        Connector con2 = conduit2.GetAppropriateConnector(intersectPoint);
                        Connector con3 = conduit4.GetAppropriateConnector(intersectPoint);
                        if (con1 != null && !con1.IsConnected && con2 != null && !con2.IsConnected
                            && con3 != null && !con3.IsConnected)
                        {
                            // Revit's NewTeeFitting takes the two run connectors first and the
                            // branch connector last. So con2 and con3, the run halves, precede
                            // con1, the branch.
                            tee = document.Create.NewTeeFitting(con2, con3, con1);
                        }
                        else
                        {
                            throw new Exception("电缆桥架的连接器存在问题，请单击“管件延长”按键后，再单击“管道连接”");
                        }
                    }
                    else
                    {
                        throw new Exception("连接长度过短，请将线条绘制的远一些.");
                    }
                }

                // Regenerating before Commit lets connector positions of the new tee be read by
                // the next fitting call in a chain.
                document.Regenerate();
                trans.Commit();
                return tee;
            }
            catch (Exception ex)
            {
                tee = null;
                throw ex;
            }
            finally
            {
                // Checking the status makes the rollback cover every exit that skipped Commit.
                // This includes exceptions from Separate and from Revit's fitting creation.
                if (trans != null)
                {

                    TransactionStatus status = trans.GetStatus();
                    if (status != TransactionStatus.Committed)
                    {

                        trans.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Creates a cross where two runs intersect, and needs at least four entries. After
        /// ReadyCrossConduits, [0] and [1] are one run and [2] and [3] the other, and the junction
        /// is taken between [0] and [2]. A pair made of the same element twice is split at the
        /// junction, which is how callers that list each conduit twice get both runs cut. Like the
        /// tee builder, it works inside its own SubTransaction and rethrows failures after
        /// rollback.
        /// </summary>
        public Autodesk.Revit.DB.FamilyInstance NewCrossFitting(IList<Conduit> conduits)
        {
            FamilyInstance cross = null;
            SubTransaction trans = null;
            Document document = null;
            try
            {
                if (conduits.Count < 4)
                {
                    throw new ArgumentNullException("找不到管件!", "conduit");
                }
                document = conduits[0].Document;
                IList<Conduit> tempConduits = new List<Conduit>();
                // For four conduits, ReadyCrossConduits moves a collinear partner of the first
                // conduit to index 1. For example, [a, c, b, d], with a and b on one line, becomes
                // [a, b, c, d]; when no partner is found, the order given is kept.
                IList<Conduit> tempList = ReadyCrossConduits(conduits);

                HYCableTray<Conduit> conduit1 = new HYCableTray<Conduit>(tempList[0]);
                HYCableTray<Conduit> conduit2 = new HYCableTray<Conduit>(tempList[1]);
                HYCableTray<Conduit> conduit3 = new HYCableTray<Conduit>(tempList[2]);
                HYCableTray<Conduit> conduit4 = new HYCableTray<Conduit>(tempList[3]);
                HYCableTray<Conduit> temp1 = null;
                HYCableTray<Conduit> temp2 = null;
                trans = new SubTransaction(document);
                trans.Start();


                // The single junction point is computed once from the first conduit of each run.
                // Both possible splits and all four connector lookups use it.
                XYZ intersectPoint = conduit1.IntersectionPoint(conduit3.CableTray);
                if (intersectPoint != null)
                {
                    // Same element listed twice: this run is continuous through the junction and
                    // is cut there, with parts[1] serving as its second piece.
                    if (conduit1.CableTray.UniqueId == conduit2.CableTray.UniqueId)
                    {
                        IList<Conduit> parts = new List<Conduit>();
                        parts = conduit1.Separate(intersectPoint);
                        temp1 = new HYCableTray<Conduit>(parts[1]);
                    }
                    else if (conduit1.IsCableTrayOnLine(conduit2.CableTray) || conduit1.IsParallel(conduit2.CableTray))
                    {
                        temp1 = new HYCableTray<Conduit>(conduit2.CableTray);
                    }

                    // Same test for the second run: conduit3 is split when it was listed twice,
                    // otherwise a collinear or parallel conduit4 is used as is.
                    if (conduit3.CableTray.UniqueId == conduit4.CableTray.UniqueId)
                    {
                        IList<Conduit> parts = new List<Conduit>();
                        parts = conduit3.Separate(intersectPoint);
                        temp2 = new HYCableTray<Conduit>(parts[1]);
                    }
                    else if (conduit3.IsCableTrayOnLine(conduit4.CableTray) || conduit3.IsParallel(conduit4.CableTray))
                    {
                        temp2 = new HYCableTray<Conduit>(conduit4.CableTray);
                    }
                    // Both runs need a second piece. If either pair was neither the same element
                    // nor on one line nor parallel, the method throws.
                    if (temp1 != null && temp2 != null)
                    {
                        Connector con1 = conduit1.GetAppropriateConnector(intersectPoint);
                        Connector con2 = temp1.GetAppropriateConnector(intersectPoint);
                        Connector con3 = conduit3.GetAppropriateConnector(intersectPoint);
                        Connector con4 = temp2.GetAppropriateConnector(intersectPoint);
                        if (con1 != null && !con1.IsConnected && con2 != null && !con2.IsConnected && con3 != null
                            && !con3.IsConnected && con4 != null && !con4.IsConnected)
                        {
                            // Connectors are passed run by run: con1 and con2 lie on the first
                            // line, and con3 and con4 on the second.
                            cross = document.Create.NewCrossFitting(con1, con2, con3, con4);
                        }
                        else
                        {
                            throw new Exception("电缆桥架的连接器存在问题，请单击“管件延长”按键后，再单击“管道连接”");
                        }
                    }
                    else
                    {
                        throw new Exception("连接长度过短，请将线条绘制的远一些.");
                    }
                }

                // Unlike NewTeeFitting, the document is not regenerated here before Commit.
                trans.Commit();
                return cross;
            }
            catch (Exception ex)
            {
                cross = null;
                throw ex;
            }
            finally
            {
                if (trans != null)
                {

                    TransactionStatus status = trans.GetStatus();
                    if (status != TransactionStatus.Committed)
                    {

                        trans.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Connects conduits[0] and conduits[1] according to their position code, creating fittings
        /// and bridging segments as needed. All work, including the nested SubTransactions of the
        /// tee and cross builders, sits inside one SubTransaction that is committed only when the
        /// switch completes. Any exception from a helper goes to the catch, which returns false,
        /// and the finally block then rolls everything back. An unrecognised code commits an
        /// unchanged document and returns false.
        /// </summary>
        public bool NewConduitConnection(IList<Conduit> conduits)
        {
            SubTransaction trans = null;
            bool bRes = false;
            try
            {
                if (conduits.Count < 2)
                {
                    throw new ArgumentNullException("找不到管件!", "conduit");
                }

                Document document = conduits[0].Document;

                HYCableTray<Conduit> conduit1 = new HYCableTray<Conduit>(conduits[0]);
                HYCableTray<Conduit> conduit2 = new HYCableTray<Conduit>(conduits[1]);
                IList<Conduit> destConduits = new List<Conduit>();
                // tempTwoConduits holds the same two wrappers in order, for the helpers that take
                // a wrapped pair: GetSomeConnectPoints and AddLineIfTwoLinePerpendicular.
                IList<HYCableTray<Conduit>> tempTwoConduits = new List<HYCableTray<Conduit>>();
                tempTwoConduits.Add(conduit1);
                tempTwoConduits.Add(conduit2);
                List<HYCableTray<Conduit>> temporaryConduits = null;
                trans = new SubTransaction(document);
                trans.Start();

                // Each case below builds a different combination of fittings. Codes other than
                // 10–14 and 21–24 fall to default.
                int checkRes = conduit1.CheckPipingsPosition(conduit2.CableTray);
                bool bEqual = true;
                switch (checkRes)
                {
                    //相交，相等
                    case 10:
                        bEqual = true;
                        // Size equality is an exact double comparison of the two start connectors'
                        // radii, so any difference, however small, leads to a transition instead
                        // of a merge.
                        if (conduit1.CustomConnectorStart.Connector.Radius == conduit2.CustomConnectorStart.Connector.Radius)
                        {
                            bEqual = true;
                        }
                        else
                        {
                            bEqual = false;
                        }
                        if (bEqual)
                        {
                            // Success depends on Combine's own boolean result. A false result
                            // leaves bRes false, but the SubTransaction still commits.
                            if (conduit1.Combine(conduit2.CableTray)) //相交，直径相等，就合并
                            {
                                bRes = true;
                            }
                        }
                        else
                        {
                            destConduits.Add(conduit1.CableTray);
                            destConduits.Add(conduit2.CableTray);
                            // NewTransitionFitting swallows its own errors, so only a non-null
                            // fitting marks this case as successful.
                            if (NewTransitionFitting(destConduits) != null) //相交，直接增加变径。
                            {
                                bRes = true;
                            }
                        }

                        break;
                    //相交，不相等
                    case 11:
                        bool bReverse = true;
                        // GetAppAndEndPoint supplies the two end points of a bevel segment and
                        // sets bReverse. When bReverse is false the two points are swapped before
                        // use, and appXYZs[1] is then the point tested against each conduit below.
                        IList<XYZ> appXYZs = conduit1.GetAppAndEndPoint(conduit2.CableTray, ref bReverse);
                        if (appXYZs != null && appXYZs.Count > 0) //如果线条检验无问题，
                        {
                            Conduit bevel = null;
                            if (!bReverse)
                            {
                                XYZ temp = appXYZs[0];
                                appXYZs[0] = appXYZs[1];
                                appXYZs[1] = temp;
                            }
                            //原直线的头链接点在另一管道线中，以此线为参考，创建弯头。原直线绘制过短，就以另一线为参考
                            if (conduit1.IsPointOnCableTrayCurve(appXYZs[1]) && !(conduit1.CustomConnectorStart.XYZ.IsAlmostEqualTo(appXYZs[1])) && !(conduit1.CustomConnectorEnd.XYZ.IsAlmostEqualTo(appXYZs[1])))
                            {
                                // appXYZs[1] lies strictly inside conduit1 (on its curve but at
                                // neither end). So the bevel copies conduit2's type, an elbow
                                // joins it to conduit2, and conduit1 is listed twice so that
                                // NewTeeFitting splits it where the bevel arrives.
                                bevel = NewConduit(conduit2.CableTray, appXYZs[0], appXYZs[1]);
                                destConduits.Add(bevel);
                                destConduits.Add(conduit2.CableTray);
                                NewElbowFitting(destConduits);
                                destConduits.Clear();
                                destConduits.Add(bevel);
                                destConduits.Add(conduit1.CableTray);
                                destConduits.Add(conduit1.CableTray);
                                NewTeeFitting(destConduits);
                            }
                            else if (conduit2.IsPointOnCableTrayCurve(appXYZs[1]) && !(conduit2.CustomConnectorStart.XYZ.IsAlmostEqualTo(appXYZs[1])) && !(conduit2.CustomConnectorEnd.XYZ.IsAlmostEqualTo(appXYZs[1])))
                            {
                                // Mirror of the branch above with the roles swapped. appXYZs[1]
                                // lies inside conduit2, which is split by the tee, while conduit1
                                // gets the elbow.
                                bevel = NewConduit(conduit1.CableTray, appXYZs[0], appXYZs[1]);
                                destConduits.Add(bevel);
                                destConduits.Add(conduit1.CableTray);
                                NewElbowFitting(destConduits);
                                destConduits.Clear();
                                destConduits.Add(bevel);
                                destConduits.Add(conduit2.CableTray);
                                destConduits.Add(conduit2.CableTray);
                                NewTeeFitting(destConduits);
                            }
                            else
                            {
                                // appXYZs[1] lies inside neither conduit, for example at an end of
                                // one, so the bevel simply turns into each conduit with two
                                // elbows.
                                bevel = NewConduit(conduit1.CableTray, appXYZs[0], appXYZs[1]);
                                destConduits.Add(bevel);
                                destConduits.Add(conduit1.CableTray);
                                NewElbowFitting(destConduits);
                                destConduits.Clear();
                                destConduits.Add(bevel);
                                destConduits.Add(conduit2.CableTray);
                                NewElbowFitting(destConduits);
                            }
                            bRes = true;
                            document.Regenerate();
                        }
                        else
                        {
                            // Fallback when GetAppAndEndPoint gives no points: use the pair's two
                            // facing connectors. When fewer than two are found, nothing is built
                            // and bRes stays false.
                            IList<Connector> appCons = conduit1.GetAppropriateConnector(conduit2.CableTray);

                            if (appCons != null && appCons.Count > 1)
                            {
                                //找两线的投影的中点，以此中点在两直线上的投影点创建连接线，并与两直线生成弯头
                                XYZ midPoint = (appCons[0].Origin + appCons[1].Origin) / 2.0;
                                // Projecting the shared midpoint onto each line gives pro1 on
                                // conduit1 and pro2 on conduit2, and a copy of conduit1 between
                                // them bridges the gap. For example, facing connectors at (0,0,0)
                                // and (4,2,0) give the midpoint (2,1,0), which is then projected
                                // onto each line.
                                XYZ pro1 = conduit1.GetLineProject(midPoint);
                                XYZ pro2 = conduit2.GetLineProject(midPoint);
                                HYCableTray<Conduit> temp1 = new HYCableTray<Conduit>(NewConduit(conduit1.CableTray, pro1, pro2));
                                destConduits.Add(conduit1.CableTray);
                                destConduits.Add(temp1.CableTray);
                                NewElbowFitting(destConduits);
                                // Regenerating between the two elbows updates the document with
                                // the first elbow's connection on temp1 before its other end is
                                // matched to conduit2.
                                document.Regenerate();
                                destConduits.Clear();
                                destConduits.Add(conduit2.CableTray);
                                destConduits.Add(temp1.CableTray);
                                NewElbowFitting(destConduits);
                                bRes = true;
                                document.Regenerate();
                            }
                        }
                        break;
                    //相交，共线
                    case 12:
                        // The two conduits are joined directly by one elbow. A failure in
                        // NewElbowFitting reaches the outer catch and rolls back the whole call.
                        destConduits.Add(conduit1.CableTray);
                        destConduits.Add(conduit2.CableTray);
                        NewElbowFitting(destConduits);
                        bRes = true;
                        break;
                    //相交T型连接
                    case 13:
                        destConduits.Add(conduit1.CableTray);
                        destConduits.Add(conduit2.CableTray);
                        // FindTeeConduit returns whichever conduit has the intersection on its own
                        // curve. Appending it lists that run twice, which NewTeeFitting reads as a
                        // run to split. If neither curve contains the point, only two entries are
                        // passed, NewTeeFitting throws on the count, and the outer catch returns
                        // false.
                        Conduit tempT = FindTeeConduit(destConduits);
                        if (tempT != null)
                        {
                            destConduits.Add(tempT);
                        }
                        NewTeeFitting(destConduits);
                        bRes = true;
                        break;
                    //相交+直接
                    case 14:
                        // Each conduit appears twice, so NewCrossFitting splits both at their
                        // shared intersection and joins the four resulting ends.
                        destConduits.Add(conduit1.CableTray);
                        destConduits.Add(conduit1.CableTray);
                        destConduits.Add(conduit2.CableTray);
                        destConduits.Add(conduit2.CableTray);
                        NewCrossFitting(destConduits);
                        bRes = true;
                        break;
                    //不相交，相等
                    case 21:
                        bReverse = true;
                        // Same end-point query as case 11. An empty result sends the pair to the
                        // three-point fallback further down.
                        IList<XYZ> xyzs = conduit1.GetAppAndEndPoint(conduit2.CableTray, ref bReverse);
                        if (xyzs != null && xyzs.Count > 0) //如果线条检验没问题
                        {
                            if (!bReverse)
                            {
                                XYZ temp = xyzs[0];
                                xyzs[0] = xyzs[1];
                                xyzs[1] = temp;
                            }

                            // normPoint takes the X and Y of xyzs[1] and the height of xyzs[0].
                            // This makes an L-shaped detour: con1 runs level from xyzs[0] to
                            // normPoint, and con2 runs straight up or down from xyzs[1] to it. For
                            // example, xyzs[0]=(0,0,10) and xyzs[1]=(5,0,3) give normPoint
                            // (5,0,10).
                            XYZ normPoint = new XYZ(xyzs[1].X, xyzs[1].Y, xyzs[0].Z);
                            //如果line1的头链接点在另一管道线中,采用反方向的解决方案。
                            if (conduit1.IsPointOnCableTrayCurve(xyzs[1]))
                            {
                                // xyzs[1] lies on conduit1, so the detour copies conduit2's type.
                                // conduit2 elbows into con1, con1 elbows into con2, and con2 tees
                                // into conduit1, which is listed twice to be split. The
                                // regenerations keep each new elbow visible before the next
                                // lookup.
                                Conduit con1 = NewConduit(conduit2.CableTray, xyzs[0], normPoint);
                                Conduit con2 = NewConduit(conduit2.CableTray, xyzs[1], normPoint);
                                destConduits.Add(conduit2.CableTray);
                                destConduits.Add(con1);
                                NewElbowFitting(destConduits);
                                document.Regenerate();
                                destConduits.Clear();
                                destConduits.Add(con1);
                                destConduits.Add(con2);
                                NewElbowFitting(destConduits);
                                document.Regenerate();
                                destConduits.Clear();
                                destConduits.Add(conduit1.CableTray);
                                destConduits.Add(conduit1.CableTray);
                                destConduits.Add(con2);
                                NewTeeFitting(destConduits);
                            }
                            else
                            {
                                // Otherwise the detour copies conduit1's type: conduit1 takes the
                                // first elbow, and conduit2 is listed twice and split by the tee.
                                Conduit con1 = NewConduit(conduit1.CableTray, xyzs[0], normPoint);
                                Conduit con2 = NewConduit(conduit1.CableTray, xyzs[1], normPoint);
                                destConduits.Add(conduit1.CableTray);
                                destConduits.Add(con1);
                                NewElbowFitting(destConduits);
                                document.Regenerate();
                                destConduits.Clear();
                                destConduits.Add(con1);
                                destConduits.Add(con2);
                                NewElbowFitting(destConduits);
                                document.Regenerate();
                                destConduits.Clear();
                                destConduits.Add(conduit2.CableTray);
                                destConduits.Add(conduit2.CableTray);
                                destConduits.Add(con2);
                                NewTeeFitting(destConduits);

                            }

                            bRes = true;
                        }
                        else
                        {
                            // GetSomeConnectPoints returns either an empty list or three points:
                            // one on each conduit and a corner at the first point's height. An
                            // empty list leaves bRes false without an exception.
                            IList<XYZ> result = GetSomeConnectPoints(tempTwoConduits);
                            if (result != null && result.Count > 0)
                            {
                                // Both segments end at the corner result[2]: con1 starts at
                                // result[0] and con2 at result[1].
                                Conduit con1 = NewConduit(conduit1.CableTray, result[0], result[2]);
                                Conduit con2 = NewConduit(conduit1.CableTray, result[1], result[2]);
                                // The chain order depends on whether result[0] lies on conduit1's
                                // line. If so, it is conduit1–con1–con2–conduit2; otherwise
                                // conduit1–con2–con1–conduit2.
                                if (conduit1.IsPointOnCableTrayLine(result[0]))
                                {
                                    destConduits.Add(conduit1.CableTray);
                                    destConduits.Add(con1);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                    destConduits.Clear();
                                    destConduits.Add(con1);
                                    destConduits.Add(con2);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                    destConduits.Clear();
                                    destConduits.Add(con2);
                                    destConduits.Add(conduit2.CableTray);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                }
                                else
                                {
                                    destConduits.Add(conduit1.CableTray);
                                    destConduits.Add(con2);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                    destConduits.Clear();
                                    destConduits.Add(con1);
                                    destConduits.Add(con2);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                    destConduits.Clear();
                                    destConduits.Add(con1);
                                    destConduits.Add(conduit2.CableTray);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                }
                                bRes = true;
                            }
                        }
                        break;
                    //不相交+垂直
                    case 22:
                        // AddLineIfTwoLinePerpendicular builds the bridge and returns two
                        // wrappers: [0] is joined to conduit1 and [1] to conduit2. On its
                        // GetExtend3DMep path, both entries wrap the same new conduit, which then
                        // gets an elbow at each end.
                        temporaryConduits = AddLineIfTwoLinePerpendicular(tempTwoConduits, document);
                        destConduits.Add(conduit1.CableTray);
                        destConduits.Add(temporaryConduits[0].CableTray);
                        NewElbowFitting(destConduits);
                        destConduits.Clear();
                        destConduits.Add(conduit2.CableTray);
                        destConduits.Add(temporaryConduits[1].CableTray);
                        NewElbowFitting(destConduits);
                        bRes = true;
                        break;
                    //不相交+相交+三个
                    case 23:
                        temporaryConduits = AddLineIfTwoLinePerpendicular(tempTwoConduits, document);
                        // The conduit whose curve contains an end of the bridge [0] is met part
                        // way along, so it is listed twice and split by a tee. The other conduit
                        // gets an elbow; the else branch reverses these roles.
                        if (conduit1.IsPointOnCableTrayCurve(temporaryConduits[0].CustomConnectorStart.XYZ) || conduit1.IsPointOnCableTrayCurve(temporaryConduits[0].CustomConnectorEnd.XYZ))
                        {
                            destConduits.Add(conduit1.CableTray);
                            destConduits.Add(conduit1.CableTray);
                            destConduits.Add(temporaryConduits[0].CableTray);
                            NewTeeFitting(destConduits);
                            destConduits.Clear();
                            destConduits.Add(conduit2.CableTray);
                            destConduits.Add(temporaryConduits[1].CableTray);
                            NewElbowFitting(destConduits);
                        }
                        else
                        {
                            destConduits.Add(conduit1.CableTray);
                            destConduits.Add(temporaryConduits[0].CableTray);
                            NewElbowFitting(destConduits);
                            destConduits.Clear();
                            destConduits.Add(conduit2.CableTray);
                            destConduits.Add(conduit2.CableTray);
                            destConduits.Add(temporaryConduits[1].CableTray);
                            NewTeeFitting(destConduits);
                        }
                        bRes = true;
                        break;
                    //不相交+平行
                    case 24:
                        // Both conduits are listed twice, so each is split by a tee where the
                        // bridge reaches it.
                        temporaryConduits = AddLineIfTwoLinePerpendicular(tempTwoConduits, document);
                        destConduits.Add(conduit1.CableTray);
                        destConduits.Add(conduit1.CableTray);
                        destConduits.Add(temporaryConduits[0].CableTray);
                        NewTeeFitting(destConduits);
                        destConduits.Clear();
                        destConduits.Add(conduit2.CableTray);
                        destConduits.Add(conduit2.CableTray);
                        destConduits.Add(temporaryConduits[1].CableTray);
                        NewTeeFitting(destConduits);
                        bRes = true;
                        break;
                    //逻辑错误
                    default:
                        // Unknown codes change nothing but still reach the Commit below, and the
                        // method returns false.
                        bRes = false;
                        break;
                }
                // The final regeneration before Commit leaves all fittings and reshaped conduits
                // current for the caller.
                document.Regenerate();
                trans.Commit();
                return bRes;
            }
            catch (Exception ex)
            {
                // Any exception from a helper ends here. The finally block then rolls back this
                // SubTransaction, including every fitting and segment created inside it.
                bRes = false;
                return bRes;
            }
            finally
            {
                if (trans != null)
                {

                    TransactionStatus status = trans.GetStatus();
                    if (status != TransactionStatus.Committed)
                    {

                        trans.RollBack();
                    }
                }
            }
        }

        /// <summary>
        /// Connects two to four selected conduits. DiffToAngleAndDiameter first resolves collinear
        /// pairs itself, merging them or placing fittings, and returns the pair still to be joined,
        /// which NewSomeLine then connects. Returns true when nothing is left to connect. There is
        /// no SubTransaction here, so changes made before a failure stay in the caller's
        /// Transaction, and the exception is rethrown.
        /// </summary>
        public bool NewSomeConnect(IList<Conduit> conduits)
        {
            bool bRes = true;
            try
            {
                if (conduits == null || conduits.Count < 2)
                {
                    throw new Exception("选中线条数量过少");
                }
                Autodesk.Revit.DB.Document document = conduits[0].Document;
                IList<HYCableTray<Conduit>> twoConduits = new List<HYCableTray<Conduit>>();
                // A null or single-element result means the selection was already handled, for
                // example when AddLineIfThreeLinePerpendicular placed a tee and returned null. In
                // that case bRes stays true.
                IList<HYCableTray<Conduit>> conduitss = DiffToAngleAndDiameter(conduits);

                if (conduitss != null && conduitss.Count > 1)
                {
                    bRes = NewSomeLine(conduitss, document);
                }
                return bRes;
            }
            catch (Exception ex)
            {
                bRes = false;
                throw ex;
            }
        }

        private XYZ FindAppConnectPoint(MEPCurve conduit, XYZ normPoint)
        {
            XYZ changePoint = null;
            LocationCurve lc = conduit.Location as LocationCurve;

            // Both location end points are compared with normPoint.
            XYZ start = lc.Curve.GetEndPoint(0);
            XYZ end = lc.Curve.GetEndPoint(1);

            double distanceS = normPoint.DistanceTo(start);
            double distanceE = normPoint.DistanceTo(end);
            // Returns the end point farther from normPoint, and the second end point on a tie. For
            // example, ends at (0,0,0) and (10,0,0) with normPoint (3,0,0) give distances 3 and 7,
            // so (10,0,0) is returned.
            if (distanceS > distanceE)
            {
                changePoint = start;
            }
            else
            {
                changePoint = end;
            }
            return changePoint;
        }

        /// <summary>
        /// Processes the wrapped conduits two at a time and dispatches each pair on
        /// CheckPipingsPosition, much like NewConduitConnection but without its own SubTransaction.
        /// Case 11 rotates its bridge segment, and case 21 chooses an elbow or a tee depending on
        /// how close the end point is to pipe1's ends. Helper exceptions propagate to
        /// NewSomeConnect. The result becomes true once any pair has been processed, whatever the
        /// pair's outcome; fewer than two wrappers throws.
        /// </summary>
        private bool NewSomeLine(IList<HYCableTray<Conduit>> conTwos, Document document)
        {
            bool bRes = false;
            IList<HYCableTray<Conduit>> conduitss = conTwos;
            if (conduitss.Count > 1)
            {
                IList<Conduit> destConduits = new List<Conduit>();
                for (int i = 0; i < conduitss.Count; i += 2)
                {
                    HYCableTray<Conduit> pipe1, pipe2;
                    // Each pair is ordered so that pipe1 has the larger diameter, which makes
                    // the larger run the reference for the position checks. The loop moves by two
                    // and reads item i+1, so it expects an even count.
                    if (conduitss[i].GetDiameter() > conduitss[i + 1].GetDiameter())
                    {
                        pipe1 = new HYCableTray<Conduit>(conduitss[i].CableTray);
                        pipe2 = new HYCableTray<Conduit>(conduitss[i + 1].CableTray);
                    }
                    else
                    {
                        // On equal diameters this branch runs, so the second element of the pair
                        // becomes pipe1.
                        pipe1 = new HYCableTray<Conduit>(conduitss[i + 1].CableTray);
                        pipe2 = new HYCableTray<Conduit>(conduitss[i].CableTray);
                    }

                    // destConduits is shared by every pair and every sub-step, so it is cleared
                    // before each list is rebuilt.
                    destConduits.Clear();
                    IList<HYCableTray<Conduit>> twoConduits = new List<HYCableTray<Conduit>>();
                    twoConduits.Add(pipe1);
                    twoConduits.Add(pipe2);
                    List<HYCableTray<Conduit>> temporConduits = null;
                    int checkRes = pipe1.CheckPipingsPosition(pipe2.CableTray);
                    switch (checkRes)
                    {
                        //相交，相等
                        case 10:
                            bool bEqual = true;
                            // Exact radius comparison of the two start connectors, as in
                            // NewConduitConnection.
                            if (pipe1.CustomConnectorStart.Connector.Radius == pipe2.CustomConnectorStart.Connector.Radius)
                            {
                                bEqual = true;
                            }
                            else
                            {
                                bEqual = false;
                            }
                            if (bEqual)
                            {
                                // Unlike NewConduitConnection, the results of Combine and
                                // NewTransitionFitting are not checked; the pair counts as
                                // processed either way.
                                pipe1.Combine(pipe2.CableTray);
                            }
                            else
                            {
                                destConduits.Add(pipe1.CableTray);
                                destConduits.Add(pipe2.CableTray);
                                NewTransitionFitting(destConduits);
                                document.Regenerate();
                            }

                            break;
                        //相交，不相等
                        case 11:
                            bool bReverse = true;
                            IList<XYZ> xyzsFirst = pipe1.GetAppAndEndPoint(pipe2.CableTray, ref bReverse);
                            // The bevel path needs IsTwoPipeNeedYZWConnect to hold and
                            // GetAppAndEndPoint to return points. Otherwise the midpoint bridge in
                            // the else branch is used.
                            if (pipe1.IsTwoPipeNeedYZWConnect(pipe2.CableTray) && xyzsFirst != null && xyzsFirst.Count > 0)
                            {
                                if (!bReverse)
                                {
                                    XYZ temp = xyzsFirst[0];
                                    xyzsFirst[0] = xyzsFirst[1];
                                    xyzsFirst[1] = temp;
                                }

                                Conduit bevel = null;
                                // Same three-way choice as NewConduitConnection case 11: split
                                // pipe1 with a tee, split pipe2 with a tee, or use two elbows,
                                // depending on where xyzsFirst[1] lies.
                                if (pipe1.IsPointOnCableTrayCurve(xyzsFirst[1]) && !(pipe1.CustomConnectorStart.XYZ.IsAlmostEqualTo(xyzsFirst[1])) && !(pipe1.CustomConnectorEnd.XYZ.IsAlmostEqualTo(xyzsFirst[1])))
                                {
                                    bevel = NewConduit(pipe2.CableTray, xyzsFirst[0], xyzsFirst[1]);
                                    destConduits.Add(bevel);
                                    destConduits.Add(pipe2.CableTray);
                                    NewElbowFitting(destConduits);
                                    destConduits.Clear();
                                    destConduits.Add(bevel);
                                    destConduits.Add(pipe1.CableTray);
                                    destConduits.Add(pipe1.CableTray);
                                    NewTeeFitting(destConduits);
                                }
                                else if (pipe2.IsPointOnCableTrayCurve(xyzsFirst[1]) && !(pipe2.CustomConnectorStart.XYZ.IsAlmostEqualTo(xyzsFirst[1])) && !(pipe2.CustomConnectorEnd.XYZ.IsAlmostEqualTo(xyzsFirst[1])))
                                {
                                    bevel = NewConduit(pipe1.CableTray, xyzsFirst[0], xyzsFirst[1]);
                                    destConduits.Add(bevel);
                                    destConduits.Add(pipe1.CableTray);
                                    NewElbowFitting(destConduits);
                                    destConduits.Clear();
                                    destConduits.Add(bevel);
                                    destConduits.Add(pipe2.CableTray);
                                    destConduits.Add(pipe2.CableTray);
                                    NewTeeFitting(destConduits);
                                }
                                else
                                {
                                    bevel = NewConduit(pipe1.CableTray, xyzsFirst[0], xyzsFirst[1]);
                                    destConduits.Add(bevel);
                                    destConduits.Add(pipe1.CableTray);
                                    NewElbowFitting(destConduits);
                                    destConduits.Clear();
                                    destConduits.Add(bevel);
                                    destConduits.Add(pipe2.CableTray);
                                    NewElbowFitting(destConduits);
                                }

                                document.Regenerate();
                            }
                            else
                            {
                                IList<Connector> appCons = pipe1.GetAppropriateConnector(pipe2.CableTray);

                                if (appCons != null && appCons.Count > 1)
                                {
                                    XYZ midPoint = (appCons[0].Origin + appCons[1].Origin) / 2.0;
                                    XYZ pro1 = pipe1.GetLineProject(midPoint);
                                    XYZ pro2 = pipe2.GetLineProject(midPoint);
                                    // temp1 is a copy of pipe1 spanning the projections of the
                                    // facing connectors' midpoint onto the two lines.
                                    HYCableTray<Conduit> temp1 = new HYCableTray<Conduit>(NewConduit(pipe1.CableTray, pro1, pro2));
                                    XYZ tempDir1 = (pipe1.GetLocationCurve() as Line).Direction.Normalize();
                                    XYZ tempDir2 = (pro2 - pro1).Normalize();
                                    // normPoint is a vector normal to the plane of pipe1's
                                    // direction and the bridge direction. Despite its name, it is
                                    // used below only as a rotation axis direction.
                                    XYZ normPoint = tempDir1.CrossProduct(tempDir2);
                                    // With the default dAngle of π/2, _dAngle is 0 and the bridge
                                    // keeps its direction. A dAngle of π/3 would give π/6, a 30°
                                    // turn.
                                    double _dAngle = Math.PI / 2 - dAngle;

                                    // A trial copy of the bridge curve is rotated about the axis
                                    // through midPoint and made unbound. This lets the sign of the
                                    // rotation be tested before the element itself is moved.
                                    Curve curve = ((temp1.CableTray.Location as LocationCurve).Curve
                                        .CreateTransformed(Transform.CreateRotationAtPoint(normPoint, _dAngle, midPoint)));
                                    curve.MakeUnbound();
                                    // lineA1 and lineA2 each run from a pipe's end farther from
                                    // midPoint to that pipe's projection point. The rotated trial
                                    // line should cross each of them exactly once.
                                    XYZ tempA1 = FindAppConnectPoint(pipe1.CableTray, midPoint);
                                    XYZ tempA2 = FindAppConnectPoint(pipe2.CableTray, midPoint);
                                    Line lineA1 = Line.CreateBound(tempA1, pro1);
                                    Line lineA2 = Line.CreateBound(tempA2, pro2);

                                    IntersectionResultArray ira1 = null;
                                    IntersectionResultArray ira2 = null;
                                    curve.Intersect(lineA2, out ira1);
                                    curve.Intersect(lineA1, out ira2);

                                    // If the trial line misses either segment, crosses it more
                                    // than once, or Revit leaves the result null, the rotation is
                                    // reversed. The reversed direction is not tested again.
                                    if (ira2 == null || ira1 == null || 1 != ira2.Size || 1 != ira1.Size)
                                    {
                                        _dAngle = -_dAngle;
                                    }


                                    // The bridge element is turned about the same axis through
                                    // midPoint before elbows are placed at its ends.
                                    Line line = Line.CreateUnbound(midPoint, normPoint);
                                    ElementTransformUtils.RotateElement(document, temp1.CableTray.Id, line, _dAngle);

                                    destConduits.Add(pipe1.CableTray);
                                    destConduits.Add(temp1.CableTray);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                    destConduits.Clear();
                                    destConduits.Add(pipe2.CableTray);
                                    destConduits.Add(temp1.CableTray);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                }
                            }
                            break;
                        //相交，共线
                        case 12:
                            // Directly elbows the pair. Exceptions from NewElbowFitting propagate
                            // out of NewSomeLine.
                            destConduits.Add(pipe1.CableTray);
                            destConduits.Add(pipe2.CableTray);
                            NewElbowFitting(destConduits);
                            break;
                        //相交T型连接
                        case 13:
                            destConduits.Add(pipe1.CableTray);
                            destConduits.Add(pipe2.CableTray);
                            // The run containing the intersection is appended, so it is listed
                            // twice and split by the tee; with no such run, NewTeeFitting throws
                            // on the count.
                            Conduit tempT = FindTeeConduit(destConduits);
                            if (tempT != null)
                            {
                                destConduits.Add(tempT);
                            }
                            NewTeeFitting(destConduits);
                            break;
                        //相交+直接
                        case 14:
                            // Each conduit is listed twice so that NewCrossFitting splits both at
                            // their intersection.
                            destConduits.Add(pipe1.CableTray);
                            destConduits.Add(pipe1.CableTray);
                            destConduits.Add(pipe2.CableTray);
                            destConduits.Add(pipe2.CableTray);
                            NewCrossFitting(destConduits);
                            break;
                        //不相交，相等
                        case 21:
                            bReverse = true;
                            IList<XYZ> xyzs = pipe1.GetAppAndEndPoint(pipe2.CableTray, ref bReverse);
                            if (xyzs != null && xyzs.Count > 0)
                            {
                                // Same corner construction as NewConduitConnection case 21. Here,
                                // however, bReverse selects the branch instead of swapping the
                                // points.
                                XYZ normPoint = new XYZ(xyzs[1].X, xyzs[1].Y, xyzs[0].Z);
                                // When bReverse is true, the detour copies pipe2's type and starts
                                // with an elbow on pipe2.
                                if (bReverse)
                                {
                                    Conduit con1 = NewConduit(pipe2.CableTray, xyzs[0], normPoint);
                                    Conduit con2 = NewConduit(pipe2.CableTray, xyzs[1], normPoint);
                                    destConduits.Add(pipe2.CableTray);
                                    destConduits.Add(con1);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                    destConduits.Clear();
                                    destConduits.Add(con1);
                                    destConduits.Add(con2);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                    destConduits.Clear();
                                    // ConduitIsTowHeadTwoTail checks whether xyzs[1] is within 0.1
                                    // of an end of pipe1. At an end, con2 joins pipe1 with an
                                    // elbow; at a mid-run point, pipe1 is listed twice and split
                                    // by a tee.
                                    if (ConduitIsTowHeadTwoTail(pipe1, xyzs[1]))
                                    {
                                        destConduits.Add(pipe1.CableTray);
                                        destConduits.Add(con2);
                                        NewElbowFitting(destConduits);
                                    }
                                    else
                                    {
                                        destConduits.Add(pipe1.CableTray);
                                        destConduits.Add(pipe1.CableTray);
                                        destConduits.Add(con2);
                                        NewTeeFitting(destConduits);
                                    }

                                }
                                else
                                {
                                    // The detour copies pipe1's type, and pipe2 elbows into con2
                                    // first. The end test below uses xyzs[0], where con1 meets
                                    // pipe1.
                                    Conduit con1 = NewConduit(pipe1.CableTray, xyzs[0], normPoint);
                                    Conduit con2 = NewConduit(pipe1.CableTray, xyzs[1], normPoint);
                                    destConduits.Add(pipe2.CableTray);
                                    destConduits.Add(con2);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                    destConduits.Clear();
                                    destConduits.Add(con1);
                                    destConduits.Add(con2);
                                    NewElbowFitting(destConduits);
                                    document.Regenerate();
                                    destConduits.Clear();
                                    if (ConduitIsTowHeadTwoTail(pipe1, xyzs[0]))
                                    {
                                        destConduits.Add(pipe1.CableTray);
                                        destConduits.Add(con1);
                                        NewElbowFitting(destConduits);
                                    }
                                    else
                                    {
                                        destConduits.Add(pipe1.CableTray);
                                        destConduits.Add(pipe1.CableTray);
                                        destConduits.Add(con1);
                                        NewTeeFitting(destConduits);
                                    }

                                }
                            }
                            else
                            {
                                // Fallback to the three points from GetSomeConnectPoints, chained
                                // with three elbows in the same order rules as
                                // NewConduitConnection.
                                IList<XYZ> result = GetSomeConnectPoints(twoConduits);
                                if (result != null && result.Count > 0)
                                {
                                    Conduit con1 = NewConduit(pipe1.CableTray, result[0], result[2]);
                                    Conduit con2 = NewConduit(pipe1.CableTray, result[1], result[2]);
                                    if (pipe1.IsPointOnCableTrayLine(result[0]))
                                    {
                                        destConduits.Add(pipe1.CableTray);
                                        destConduits.Add(con1);
                                        NewElbowFitting(destConduits);
                                        document.Regenerate();
                                        destConduits.Clear();
                                        destConduits.Add(con1);
                                        destConduits.Add(con2);
                                        NewElbowFitting(destConduits);
                                        document.Regenerate();
                                        destConduits.Clear();
                                        destConduits.Add(con2);
                                        destConduits.Add(pipe2.CableTray);
                                        NewElbowFitting(destConduits);
                                        document.Regenerate();
                                    }
                                    else
                                    {
                                        destConduits.Add(pipe1.CableTray);
                                        destConduits.Add(con2);
                                        NewElbowFitting(destConduits);
                                        document.Regenerate();
                                        destConduits.Clear();
                                        destConduits.Add(con1);
                                        destConduits.Add(con2);
                                        NewElbowFitting(destConduits);
                                        document.Regenerate();
                                        destConduits.Clear();
                                        destConduits.Add(con1);
                                        destConduits.Add(pipe2.CableTray);
                                        NewElbowFitting(destConduits);
                                        document.Regenerate();
                                    }

                                }
                            }
                            break;
                        //不相交+垂直
                        case 22:
                            // The bridge entries are joined with elbows: [0] to pipe1 and [1] to
                            // pipe2.
                            temporConduits = AddLineIfTwoLinePerpendicular(twoConduits, document);
                            destConduits.Add(pipe1.CableTray);
                            destConduits.Add(temporConduits[0].CableTray);
                            NewElbowFitting(destConduits);
                            destConduits.Clear();
                            destConduits.Add(pipe2.CableTray);
                            destConduits.Add(temporConduits[1].CableTray);
                            NewElbowFitting(destConduits);
                            break;
                        //不相交+相交+三个
                        case 23:
                            temporConduits = AddLineIfTwoLinePerpendicular(twoConduits, document);
                            // The conduit reached part way along by an end of the bridge is split
                            // with a tee; the other conduit gets an elbow.
                            if (pipe1.IsPointOnCableTrayCurve(temporConduits[0].CustomConnectorStart.XYZ) || pipe1.IsPointOnCableTrayCurve(temporConduits[0].CustomConnectorEnd.XYZ))
                            {
                                destConduits.Add(pipe1.CableTray);
                                destConduits.Add(pipe1.CableTray);
                                destConduits.Add(temporConduits[0].CableTray);
                                NewTeeFitting(destConduits);
                                destConduits.Clear();
                                destConduits.Add(pipe2.CableTray);
                                destConduits.Add(temporConduits[1].CableTray);
                                NewElbowFitting(destConduits);
                            }
                            else
                            {
                                destConduits.Add(pipe1.CableTray);
                                destConduits.Add(temporConduits[0].CableTray);
                                NewElbowFitting(destConduits);
                                destConduits.Clear();
                                destConduits.Add(pipe2.CableTray);
                                destConduits.Add(pipe2.CableTray);
                                destConduits.Add(temporConduits[1].CableTray);
                                NewTeeFitting(destConduits);
                            }
                            break;
                        //不相交+平行
                        case 24:
                            // Both pipes are listed twice and split by tees where the bridge
                            // reaches them.
                            temporConduits = AddLineIfTwoLinePerpendicular(twoConduits, document);
                            destConduits.Add(pipe1.CableTray);
                            destConduits.Add(pipe1.CableTray);
                            destConduits.Add(temporConduits[0].CableTray);
                            NewTeeFitting(destConduits);
                            destConduits.Clear();
                            destConduits.Add(pipe2.CableTray);
                            destConduits.Add(pipe2.CableTray);
                            destConduits.Add(temporConduits[1].CableTray);
                            NewTeeFitting(destConduits);
                            break;
                    }
                    // Set after every pair, whatever its case did, including an unmatched code.
                    bRes = true;
                }
            }
            else
            {
                // Reached only when fewer than two wrappers are passed.
                throw new Exception("管道数量过少");
            }

            return bRes;
        }

        private bool ConduitIsTowHeadTwoTail(HYCableTray<Conduit> conduit, XYZ xYZ)
        {
            bool bRes = false;
            // True when xYZ lies within 0.1 internal units (feet in Revit) of either end. For
            // example, with ends at (0,0,0) and (10,0,0), the point (9.95,0,0) is 0.05 from an end
            // and gives true, while (5,0,0) gives false.
            if (conduit.EndXYZ.DistanceTo(xYZ) < 0.1 || conduit.StartXYZ.DistanceTo(xYZ) < 0.1)
            {
                bRes = true;
            }
            return bRes;
        }

        private IList<HYCableTray<Conduit>> DiffToAngleAndDiameter(IList<Conduit> conduits)
        {
            IList<HYCableTray<Conduit>> temp = new List<HYCableTray<Conduit>>();
            // Pre-processes the selection by count and returns the pair that still needs
            // connecting, an empty list, or null. Two conduits on one line are merged or joined by
            // a transition, and nothing is returned; otherwise both are returned. Three go to
            // AddLineIfThreeLinePerpendicular. Four are searched for a collinear pair, each pair
            // is merged when sizes match, and the rest is resolved with a cross. Counts other than
            // two to four throw.
            int nDiameter = conduits.Count;
            switch (nDiameter)
            {
                case 1:
                    throw new Exception("传入参数不足");
                case 2:
                    HYCableTray<Conduit> conduit1 = new HYCableTray<Conduit>(conduits[0]);
                    HYCableTray<Conduit> conduit2 = new HYCableTray<Conduit>(conduits[1]);
                    //如果两个管道在一条直线上
                    if (conduit1.IsPipingOnLine(conduit2.CableTray))
                    {
                        IList<Conduit> con = new List<Conduit>();
                        // ChangeTwoConduitToSameDiam only compares sizes and resizes nothing, so a
                        // size mismatch leads to a transition instead of a merge.
                        if (ChangeTwoConduitToSameDiam(conduit1, conduit2))
                        {
                            conduit1.Combine(conduit2.CableTray);
                        }
                        else
                        {
                            con.Add(conduit1.CableTray);
                            con.Add(conduit2.CableTray);
                            NewTransitionFitting(con);
                        }
                    }
                    else
                    {
                        temp.Add(conduit1);
                        temp.Add(conduit2);
                    }
                    break;
                case 3:
                    HYCableTray<Conduit> conduit3 = new HYCableTray<Conduit>(conduits[0]);
                    HYCableTray<Conduit> conduit4 = new HYCableTray<Conduit>(conduits[1]);
                    HYCableTray<Conduit> conduit5 = new HYCableTray<Conduit>(conduits[2]);
                    temp = AddLineIfThreeLinePerpendicular(conduit3, conduit4, conduit5);
                    break;
                case 4:
                    IList<Conduit> conduitS = new List<Conduit>();
                    // nCount records which merges succeeded: +1 when the collinear pair merges and
                    // +2 when the other two merge. For example, if conduit6 and conduit7 merge but
                    // conduit8 and conduit9 do not, nCount is 1; if both pairs merge, it is 3.
                    int nCount = 0;
                    HYCableTray<Conduit> conduit6 = new HYCableTray<Conduit>(conduits[0]);
                    HYCableTray<Conduit> conduit7 = new HYCableTray<Conduit>(conduits[1]);
                    HYCableTray<Conduit> conduit8 = new HYCableTray<Conduit>(conduits[2]);
                    HYCableTray<Conduit> conduit9 = new HYCableTray<Conduit>(conduits[3]);
                    if (conduit6.IsPipingOnLine(conduit7.CableTray))
                    {
                        if (ChangeTwoConduitToSameDiam(conduit6, conduit7))
                        {
                            conduit6.Combine(conduit7.CableTray);
                            nCount++;
                        }
                        if (ChangeTwoConduitToSameDiam(conduit8, conduit9))
                        {
                            conduit8.Combine(conduit9.CableTray);
                            nCount += 2;
                        }
                        // Neither pair merged, so all four are passed to NewCrossFitting. Only in
                        // this branch is its exception discarded.
                        if (nCount == 0)
                        {
                            try
                            {
                                NewCrossFitting(conduits);
                            }
                            catch (Exception ex)
                            {

                            }
                        }
                        else if (1 == nCount)
                        {
                            // After conduit6 and conduit7 merge, conduit6 is listed twice so the
                            // cross splits it, while conduit8 and conduit9 stay as the two pieces
                            // of the other run. A non-intersecting pair throws.
                            if (conduit6.IsIntersection(conduit8.CableTray))
                            {
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit8.CableTray);
                                conduitS.Add(conduit9.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (2 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit8.CableTray))
                            {
                                // Here the second pair merged into conduit8, so conduit8 is listed
                                // twice and conduit6 and conduit7 remain separate run pieces.
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit8.CableTray);
                                conduitS.Add(conduit8.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (3 == nCount)
                        {
                            // Both pairs merged, so the two merged conduits are returned for
                            // NewSomeLine to join.
                            temp.Add(conduit6);
                            temp.Add(conduit8);
                        }
                    }
                    else if (conduit6.IsPipingOnLine(conduit8.CableTray))
                    {
                        // The remaining branches repeat the same scheme for the other five
                        // possible collinear pairs, each time listing the merged conduit of a pair
                        // twice. Their NewCrossFitting calls are not wrapped, so exceptions reach
                        // NewSomeConnect.
                        if (ChangeTwoConduitToSameDiam(conduit6, conduit8))
                        {
                            conduit6.Combine(conduit8.CableTray);
                            nCount++;
                        }
                        if (ChangeTwoConduitToSameDiam(conduit7, conduit9))
                        {
                            conduit7.Combine(conduit9.CableTray);
                            nCount += 2;
                        }
                        if (nCount == 0)
                        {
                            NewCrossFitting(conduits);
                        }
                        else if (1 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit7.CableTray))
                            {
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit9.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (2 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit7.CableTray))
                            {
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit8.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (3 == nCount)
                        {
                            temp.Add(conduit6);
                            temp.Add(conduit7);
                        }
                    }
                    else if (conduit6.IsPipingOnLine(conduit9.CableTray))
                    {
                        if (ChangeTwoConduitToSameDiam(conduit6, conduit9))
                        {
                            conduit6.Combine(conduit9.CableTray);
                            nCount++;
                        }
                        if (ChangeTwoConduitToSameDiam(conduit7, conduit8))
                        {
                            conduit7.Combine(conduit8.CableTray);
                            nCount += 2;
                        }

                        if (nCount == 0)
                        {
                            NewCrossFitting(conduits);
                        }
                        else if (1 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit7.CableTray))
                            {
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit8.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (2 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit7.CableTray))
                            {
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit9.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (3 == nCount)
                        {
                            temp.Add(conduit6);
                            temp.Add(conduit7);
                        }
                    }
                    else if (conduit7.IsPipingOnLine(conduit8.CableTray))
                    {
                        if (ChangeTwoConduitToSameDiam(conduit7, conduit8))
                        {
                            conduit7.Combine(conduit8.CableTray);
                            nCount++;
                        }
                        if (ChangeTwoConduitToSameDiam(conduit6, conduit9))
                        {
                            conduit6.Combine(conduit9.CableTray);
                            nCount += 2;
                        }
                        if (nCount == 0)
                        {
                            NewCrossFitting(conduits);
                        }
                        else if (1 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit7.CableTray))
                            {
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit9.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (2 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit7.CableTray))
                            {
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit8.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (3 == nCount)
                        {
                            temp.Add(conduit6);
                            temp.Add(conduit7);
                        }
                    }
                    else if (conduit7.IsPipingOnLine(conduit9.CableTray))
                    {
                        if (ChangeTwoConduitToSameDiam(conduit7, conduit9))
                        {
                            conduit7.Combine(conduit9.CableTray);
                            nCount++;
                        }
                        if (ChangeTwoConduitToSameDiam(conduit6, conduit8))
                        {
                            conduit6.Combine(conduit8.CableTray);
                            nCount += 2;
                        }
                        if (nCount == 0)
                        {
                            NewCrossFitting(conduits);
                        }
                        else if (1 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit7.CableTray))
                            {
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit8.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (2 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit7.CableTray))
                            {
                                conduitS.Add(conduit7.CableTray);
                                conduitS.Add(conduit9.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (3 == nCount)
                        {
                            temp.Add(conduit6);
                            temp.Add(conduit7);
                        }
                    }
                    else if (conduit8.IsPipingOnLine(conduit9.CableTray))
                    {
                        if (ChangeTwoConduitToSameDiam(conduit8, conduit9))
                        {
                            conduit8.Combine(conduit9.CableTray);
                            nCount++;
                        }
                        if (ChangeTwoConduitToSameDiam(conduit6, conduit7))
                        {
                            conduit6.Combine(conduit7.CableTray);
                            nCount += 2;
                        }
                        if (nCount == 0)
                        {
                            NewCrossFitting(conduits);
                        }
                        else if (1 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit8.CableTray))
                            {
                                conduitS.Add(conduit8.CableTray);
                                conduitS.Add(conduit8.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit7.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (2 == nCount)
                        {
                            if (conduit6.IsIntersection(conduit8.CableTray))
                            {
                                conduitS.Add(conduit8.CableTray);
                                conduitS.Add(conduit9.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                conduitS.Add(conduit6.CableTray);
                                NewCrossFitting(conduitS);
                            }
                            else
                            {
                                throw new Exception("错误情况,建议将图整合为一张图后，再执行管道连接");
                            }
                        }
                        else if (3 == nCount)
                        {
                            temp.Add(conduit6);
                            temp.Add(conduit8);
                        }
                    }
                    else if (conduit6.IsIntersection(conduit7.CableTray))
                    {
                        // With no collinear pair, the first intersecting pair in fixed order is
                        // returned. When none intersect, conduit6 and conduit7 are returned.
                        temp.Add(conduit6);
                        temp.Add(conduit7);
                    }
                    else if (conduit6.IsIntersection(conduit8.CableTray))
                    {
                        temp.Add(conduit6);
                        temp.Add(conduit8);
                    }
                    else if (conduit6.IsIntersection(conduit9.CableTray))
                    {
                        temp.Add(conduit6);
                        temp.Add(conduit9);
                    }
                    else if (conduit7.IsIntersection(conduit8.CableTray))
                    {
                        temp.Add(conduit7);
                        temp.Add(conduit8);
                    }
                    else if (conduit7.IsIntersection(conduit9.CableTray))
                    {
                        temp.Add(conduit7);
                        temp.Add(conduit9);
                    }
                    else if (conduit8.IsIntersection(conduit9.CableTray))
                    {
                        temp.Add(conduit8);
                        temp.Add(conduit9);
                    }
                    else
                    {
                        temp.Add(conduit6);
                        temp.Add(conduit7);
                    }
                    break;
                default:
                    // Zero or more than four conduits have no handling and throw.
                    throw new Exception("没有可执行的算法，请联系开发人员。");
            }
            return temp;
        }

        private IList<HYCableTray<Conduit>> AddLineIfThreeLinePerpendicular(HYCableTray<Conduit> pipe1, HYCableTray<Conduit> pipe2, HYCableTray<Conduit> pipe3)
        {
            IList<HYCableTray<Conduit>> temp = new List<HYCableTray<Conduit>>();
            IList<Conduit> destConduits = new List<Conduit>();
            destConduits.Add(pipe1.CableTray);
            destConduits.Add(pipe2.CableTray);
            destConduits.Add(pipe3.CableTray);
            //如果第二个管线与第一个管线在一个直线
            if (pipe1.IsPipingOnLine(pipe2.CableTray))
            {

                // Collinear and of equal size: merge, then return the merged conduit with the
                // third conduit for NewSomeLine.
                if (ChangeTwoConduitToSameDiam(pipe1, pipe2))
                {
                    pipe1.Combine(pipe2.CableTray);
                    temp.Add(pipe1);
                    temp.Add(pipe3);
                }
                else
                {
                    try
                    {
                        NewTeeFitting(destConduits);
                    }
                    catch (Exception ex)
                    {

                    }
                    // null tells NewSomeConnect that nothing is left to connect, whether or not
                    // the tee attempt succeeded, since its exception is discarded.
                    temp = null;
                }
            }
            else if (pipe1.IsPipingOnLine(pipe3.CableTray))
            {
                if (ChangeTwoConduitToSameDiam(pipe1, pipe3))
                {
                    pipe1.Combine(pipe3.CableTray);
                    temp.Add(pipe1);
                    temp.Add(pipe2);
                }
                else
                {
                    try
                    {
                        NewTeeFitting(destConduits);
                    }
                    catch (Exception ex)
                    {

                    }
                    temp = null;
                }
            }
            else if (pipe2.IsPipingOnLine(pipe3.CableTray))
            {
                if (ChangeTwoConduitToSameDiam(pipe2, pipe3))
                {
                    pipe2.Combine(pipe3.CableTray);
                    temp.Add(pipe1);
                    temp.Add(pipe2);
                }
                else
                {
                    try
                    {
                        NewTeeFitting(destConduits);
                    }
                    catch (Exception ex)
                    {

                    }
                    temp = null;
                }
            }
            else if (pipe1.IsIntersection(pipe2.CableTray))
            {
                // Without a collinear pair, the first intersecting pair is returned; if none
                // intersect, pipe1 and pipe2 are returned.
                temp.Add(pipe1);
                temp.Add(pipe2);
            }
            else if (pipe1.IsIntersection(pipe3.CableTray))
            {
                temp.Add(pipe1);
                temp.Add(pipe3);
            }
            else if (pipe2.IsIntersection(pipe3.CableTray))
            {
                // pipe3 comes first here; NewSomeLine reorders each pair by diameter anyway.
                temp.Add(pipe3);
                temp.Add(pipe2);
            }
            else
            {
                temp.Add(pipe1);
                temp.Add(pipe2);
            }
            return temp;
        }

        private bool ChangeTwoConduitToSameDiam(HYCableTray<Conduit> pipe1, HYCableTray<Conduit> pipe2)
        {
            bool bRes = false;
            // Changes nothing in the document. It returns true only when pipe2 has a diameter
            // parameter and both start connectors have exactly the same radius.
            if ((pipe2.CableTray.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM)) != null)
            {
                if (pipe2.CustomConnectorStart.Connector.Radius == pipe1.CustomConnectorStart.Connector.Radius)
                {
                    bRes = true;
                }
                else
                {
                    bRes = false;
                }
            }
            return bRes;
        }

        public static bool GetExtend3DMep(List<MEPCurve> lstMepCurve, double dCalcAngle, ref XYZ ptExtend, ref XYZ ptSplit,
            ref MEPCurve notSplitMep, ref MEPCurve splitMep)
        {
            XYZ ptAnchor = null;

            // Decides which of two MEP curves is split and reshapes the other toward it. The curve
            // whose own line contains its intersection point is the one to split, and ptExtend
            // becomes the point reported on the other curve. The other curve is then relocated to
            // run from one curve length beyond its anchor connector to ptExtend, pushed by tan(π/2
            // − dCalcAngle) times the gap. It returns false, leaving the curve unchanged, when the
            // pushed point would pass the far point.
            HYPiping<MEPCurve> mep0 = new HYPiping<MEPCurve>(lstMepCurve[0]);
            HYPiping<MEPCurve> mep1 = new HYPiping<MEPCurve>(lstMepCurve[1]);
            MEPCurve curve0 = mep0.Piping;
            MEPCurve curve1 = mep1.Piping;

            // Only this IsPointOnLine test on curve0's line is used to choose which curve is
            // split.
            ObmeMex line0 = new ObmeMex((curve0.Location as LocationCurve).Curve as Line);
            XYZ ptInter = mep0.GetDefPlaneInterPoint(curve1);
            XYZ ptInter1 = mep1.GetDefPlaneInterPoint(curve0);

            // If curve0's line contains its point, curve0 is split; otherwise curve1 is split, and
            // the two returned points swap roles accordingly.
            if (line0.IsPointOnLine(ptInter))
            {
                splitMep = curve0;
                notSplitMep = curve1;
                ptExtend = ptInter1;
                ptSplit = ptInter;
            }
            else
            {
                splitMep = curve1;
                notSplitMep = curve0;
                ptExtend = ptInter;
                ptSplit = ptInter1;
            }

            // This local dAngle shadows the field. For example, dCalcAngle = π/2 gives dAngle 0
            // and d = 0, so ptCalcExtend equals ptExtend. dCalcAngle = π/4 with a gap of 2 gives d
            // = tan(π/4)·2 = 2.
            double dAngle = Math.PI / 2 - dCalcAngle;
            double dExtend = ptExtend.DistanceTo(ptSplit);

            double d = Math.Tan(dAngle) * dExtend;

            // ptAnchor is the non-split curve's connector nearest ptExtend. dir points from
            // ptExtend toward that connector, back along the curve.
            Connector noSplitCon1 = new HYPiping<MEPCurve>(notSplitMep).GetNearConnectorToPoint(ptExtend);
            ptAnchor = noSplitCon1.Origin;
            XYZ dir = (ptAnchor - ptExtend).Normalize();

            // The curve's current length sets how far past the anchor the far end of the reshaped
            // curve is placed.
            double nDistance = (notSplitMep.Location as LocationCurve).Curve.ApproximateLength;

            // ptTryExtend lies one full curve length past the anchor. The direction test checks
            // that ptCalcExtend is still on the ptExtend side of it, so the new line keeps its
            // orientation.
            XYZ ptTryExtend = ptAnchor + dir.Multiply(nDistance);
            XYZ ptCalcExtend = ptExtend + dir.Multiply(d);
            XYZ dirConfirm = (ptTryExtend - ptCalcExtend).Normalize();

            if (dir.IsAlmostEqualTo(dirConfirm))
            {
                // The non-split curve is reshaped to run from ptTryExtend to the computed point,
                // which moves both of its ends.
                ptExtend = ptCalcExtend;          //计算出真实延长的点
                (notSplitMep.Location as LocationCurve).Curve = Line.CreateBound(ptTryExtend, ptExtend);
            }
            else
                return false;
            return true;
        }

        private List<HYCableTray<Conduit>> AddLineIfTwoLinePerpendicular(IList<HYCableTray<Conduit>> twoConduits, Document doc)
        {
            List<HYCableTray<Conduit>> restwoConduits = new List<HYCableTray<Conduit>>();
            // Builds the segments that bridge two non-intersecting conduits and returns two
            // wrappers: [0] is to be joined to the first conduit and [1] to the second. Bridges
            // copy the conduit with the smaller diameter, or the second conduit on a tie.
            XYZ ptInter0 = twoConduits[0].GetDefferentPlaneInstersection(twoConduits[1].CableTray);
            XYZ ptInter1 = twoConduits[1].GetDefferentPlaneInstersection(twoConduits[0].CableTray);

            //以较小sizePipe创建连接线
            Conduit sizePipe = twoConduits[0].GetDiameter() < twoConduits[1].GetDiameter() ?
                twoConduits[0].CableTray : twoConduits[1].CableTray;

            // Each conduit's connector facing its crossing point decides which path is taken.
            Connector con0 = twoConduits[0].GetAppropriateConnector(ptInter0);
            Connector con1 = twoConduits[1].GetAppropriateConnector(ptInter1);
            // The first conduit's facing end is connected and its crossing point is off its curve,
            // so a dog-leg is built past its far end instead. For example, with the near connector
            // at x=2, the far connector at x=10 and ptInter0 at x=0 on the same axis: dir=(1,0,0),
            // distance=10.3, and ptEx1 lies at x=10.3, 0.3 beyond the far end.
            if (con0.IsConnected && !twoConduits[0].IsPointOnCableTrayCurve(ptInter0))
            {
                //延长管道
                Connector connec0 = twoConduits[0].GetDistanceConnector(ptInter0);
                XYZ dir = (connec0.Origin - con0.Origin).Normalize();
                double distance = connec0.Origin.DistanceTo(ptInter0) + 0.3;
                XYZ ptEx1 = ptInter0 + dir * distance;

                XYZ ptEx0 = ptInter1 + dir * distance;

                Conduit conduit1 = NewConduit(sizePipe, ptEx1, ptEx0);
                // conduit0 runs from ptInter1 to ptEx0 along the same offset, and the elbow joins
                // the two new pieces before they are returned as [conduit1, conduit0].
                Conduit conduit0 = NewConduit(sizePipe, ptInter1, ptEx0);

                //管件直接创建
                IList<Conduit> destConduits = new List<Conduit>();
                destConduits.Add(conduit1);
                destConduits.Add(conduit0);
                NewElbowFitting(destConduits);

                restwoConduits.Add(new HYCableTray<Conduit>(conduit1));
                restwoConduits.Add(new HYCableTray<Conduit>(conduit0));
            }
            else if (con1.IsConnected && !twoConduits[1].IsPointOnCableTrayCurve(ptInter1))
            {
                // Mirror for the second conduit. The offset follows its own direction, conduit0
                // now runs from ptInter0 to ptEx1, and the return order is swapped so that [0]
                // still meets the first conduit.
                Connector connec1 = twoConduits[1].GetDistanceConnector(ptInter1);
                XYZ dir = (connec1.Origin - con1.Origin).Normalize();
                double distance = connec1.Origin.DistanceTo(ptInter1) + 0.3;
                XYZ ptEx1 = ptInter0 + dir * distance;

                XYZ ptEx0 = ptInter1 + dir * distance;

                Conduit conduit1 = NewConduit(sizePipe, ptEx1, ptEx0);
                Conduit conduit0 = NewConduit(sizePipe, ptInter0, ptEx1);

                //管件直接创建
                IList<Conduit> destConduits = new List<Conduit>();
                destConduits.Add(conduit1);
                destConduits.Add(conduit0);
                NewElbowFitting(destConduits);

                restwoConduits.Add(new HYCableTray<Conduit>(conduit0));
                restwoConduits.Add(new HYCableTray<Conduit>(conduit1));
            }
            else
            {
                XYZ ptExt1 = ptInter0;
                XYZ ptExt2 = ptInter1;
                MEPCurve notSplit = null, split = null;

                // GetExtend3DMep overwrites ptExt1 and ptExt2 with the extension and split points,
                // and it also reshapes one of the conduits. A false result throws.
                if (!GetExtend3DMep(new List<MEPCurve>()
                                         { twoConduits[0].CableTray, twoConduits[1].CableTray },
                                         dAngle, ref ptExt1, ref ptExt2, ref notSplit, ref split))
                {
                    throw new Exception("延长管道出错！");
                }
                // A single bridge between the computed points serves both ends, so callers place a
                // fitting at each end of the same element.
                HYCableTray<Conduit> cableTray = new HYCableTray<Conduit>(NewConduit(sizePipe, ptExt1, ptExt2));
                restwoConduits.Add(cableTray);
                restwoConduits.Add(cableTray);
            }
            return restwoConduits;
        }

        public static Conduit NewConduit(Conduit sourceConduit, XYZ startXYZ, XYZ endXYZ)
        {
            Conduit newConduit = null;
            // Returns null when any argument is null, before anything is copied.
            if ((sourceConduit == null) || (startXYZ == null) || (endXYZ == null))
            {
                return null;
            }
            Document document = sourceConduit.Document;
            // Copying in place with a zero offset gives the new conduit the source's type and
            // parameters. If several ids come back, the element of the last id is kept.
            ICollection<ElementId> ids = ElementTransformUtils.CopyElement(document, sourceConduit.Id, new XYZ(0, 0, 0));
            foreach (ElementId item in ids)
            {
                newConduit = document.GetElement(item) as Conduit;
            }
            // Regenerating after the copy and again after the move keeps connector positions
            // current for the fitting calls that follow. Line.CreateBound throws when the two
            // points are closer than Revit's short-curve tolerance.
            document.Regenerate();
            if (newConduit != null)
            {
                Line line = Line.CreateBound(startXYZ, endXYZ);
                (newConduit.Location as LocationCurve).Curve = line;
            }
            document.Regenerate();
            return newConduit;
        }

        private IList<XYZ> GetSomeConnectPoints(IList<HYCableTray<Conduit>> destConduits)
        {
            IList<XYZ> XYZs = new List<XYZ>();
            // Returns either an empty list or three points: [0] on the first conduit, [1] on the
            // second, and [2] a corner.
            IList<Connector> apConnectors = destConduits[0].GetAppropriateConnector(destConduits[1].CableTray);
            XYZ resultPoint = null;
            if (apConnectors != null && apConnectors.Count > 1)
            {
                // Both facing connectors are free: the base point is their midpoint, so free ends
                // at (0,0,0) and (6,0,4) give (3,0,2).
                if (!apConnectors[0].IsConnected && !apConnectors[1].IsConnected)
                {
                    resultPoint = (apConnectors[0].Origin + apConnectors[1].Origin) / 2.0;
                }
                else if (apConnectors[0].IsConnected)
                {
                    // Otherwise the base point is the origin of the connector GetDistanceConnector
                    // returns for the conduit whose facing end is connected, checking the first
                    // conduit before the second.
                    resultPoint = destConduits[0].GetDistanceConnector(apConnectors[0].Origin).Origin;
                }
                else
                {
                    resultPoint = destConduits[1].GetDistanceConnector(apConnectors[1].Origin).Origin;
                }

            }
            if (resultPoint != null)
            {
                // Each conduit contributes the projection of the base point onto itself.
                XYZ neXYZ1 = destConduits[0].GetProject(resultPoint, true);
                XYZ neXYZ2 = destConduits[1].GetProject(resultPoint, true);
                // The corner has the plan position of the second projection at the height of the
                // first. So a segment from [0] to [2] is level, and one from [1] to [2] is
                // vertical.
                XYZ newXYZ3 = new XYZ(neXYZ2.X, neXYZ2.Y, neXYZ1.Z);
                XYZs.Add(neXYZ1);
                XYZs.Add(neXYZ2);
                XYZs.Add(newXYZ3);
            }
            return XYZs;
        }

        private Conduit FindTeeConduit(IList<Conduit> conduits)
        {
            Conduit conduit = null;
            // Among exactly two conduits, returns the one whose own curve contains their
            // intersection, checking conduits[0] first; this is the run a tee must split. Returns
            // null for other counts, for no intersection, or when the point lies on neither curve.
            // Both wrappers are built before the count check, so at least two entries are
            // required.
            HYCableTray<Conduit> conduit1 = new HYCableTray<Conduit>(conduits[0]); HYCableTray<Conduit> conduit2 = new HYCableTray<Conduit>(conduits[1]);
            if (conduits.Count == 2)
            {
                XYZ intersectPoint = conduit1.IntersectionPoint(conduit2.CableTray);
                if (intersectPoint != null)
                {
                    if (conduit1.IsPointOnCableTrayCurve(intersectPoint))
                    {
                        conduit = conduit1.CableTray;
                    }
                    else if (conduit2.IsPointOnCableTrayCurve(intersectPoint))
                    {
                        conduit = conduit2.CableTray;
                    }
                }
            }

            return conduit;
        }

        private IList<Conduit> ReadyCrossConduits(IList<Conduit> conduits)
        {
            IList<Conduit> reConduits = new List<Conduit>();
            IList<XYZ> sideXYZs = new List<XYZ>();
            HYCableTray<Conduit> temp1 = new HYCableTray<Conduit>(conduits[0]);
            HYCableTray<Conduit> temp2 = new HYCableTray<Conduit>(conduits[1]);
            HYCableTray<Conduit> temp3 = new HYCableTray<Conduit>(conduits[2]);
            // Reorders entries for NewTeeFitting and NewCrossFitting. With three, a partner that
            // is collinear or parallel with conduits[0] pulls the remaining conduit to the front
            // as the branch. With four, the first conduit's collinear partner moves to index 1.
            // Any other count returns an empty list.
            if (3 == conduits.Count)
            {
                if (temp1.IsCableTrayOnLine(temp2.CableTray) || temp1.IsParallel(temp2.CableTray))
                {
                    reConduits.Add(temp3.CableTray); // 1，2 同线 3不在同线上
                    reConduits.Add(temp1.CableTray);
                    reConduits.Add(temp2.CableTray);
                }
                else if (temp1.IsCableTrayOnLine(temp3.CableTray) || temp1.IsParallel(temp3.CableTray))
                {
                    reConduits.Add(temp2.CableTray);
                    reConduits.Add(temp1.CableTray);
                    reConduits.Add(temp3.CableTray);

                }
                else
                {
                    // When conduits[0] has no such partner, it is taken as the branch and the
                    // input list itself is returned, not a copy.
                    reConduits = conduits;
                }
            }
            else if (4 == conduits.Count)
            {
                HYCableTray<Conduit> temp4 = new HYCableTray<Conduit>(conduits[3]);
                // The four-conduit test uses only IsCableTrayOnLine; parallel conduits are not
                // paired here.
                if (temp1.IsCableTrayOnLine(temp2.CableTray))
                {
                    reConduits = conduits;
                }
                else if (temp1.IsCableTrayOnLine(temp3.CableTray))
                {
                    // The partner moves to index 1 and the other two follow in their original
                    // order, so [0]/[1] and [2]/[3] form the two runs that NewCrossFitting
                    // expects.
                    reConduits.Add(temp1.CableTray);
                    reConduits.Add(temp3.CableTray);
                    reConduits.Add(temp2.CableTray);
                    reConduits.Add(temp4.CableTray);
                }
                else if (temp1.IsCableTrayOnLine(temp4.CableTray))
                {
                    reConduits.Add(temp1.CableTray);
                    reConduits.Add(temp4.CableTray);
                    reConduits.Add(temp2.CableTray);
                    reConduits.Add(temp3.CableTray);
                }
                else
                {
                    reConduits = conduits;
                }
            }
            return reConduits;
        }
    }
}
