/*
 * Decides how a set of picked ducts gets joined, and turns the pick either into model changes or
 * into a pair of ducts that the caller still has to connect. SomeDuctsOrderBy branches on the
 * number of ducts. Two collinear ducts are merged or given a transition, three go to
 * ThreeDuctsOrderBy, and four are tested pair by pair for collinearity, merged where size and
 * system agree, and otherwise given a cross fitting. Every path wraps the ducts in HYPiping to
 * read connectors, shapes, systems and line relations, and calls this class's fitting helpers to
 * change the model. FindJoinPoints works apart from that flow: for a pair of ducts it looks for an
 * open end that projects horizontally onto the other duct, and returns that end with its
 * projection.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical; 
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    //M194 - 风管连接
    public partial class HYDuctConnect
    {
        /// <summary>
        /// Sorts out a picked set of two to four ducts. Aligned ducts of equal size are merged, and
        /// transition, tee or cross fittings are created in the model as a side effect. The
        /// returned pair, if any, is what the caller still has to join. An empty list means the
        /// work was already done here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<HYPiping<Duct>> SomeDuctsOrderBy(IList<Duct> ducts)
        {
            // Starts empty, and stays empty on every path where this method finishes the job
            // itself through a merge, a transition or a cross. An empty result and a two-item
            // result therefore mean different things to the caller. In the three-duct case the
            // list is replaced by whatever ThreeDuctsOrderBy returns, and that can be null.
            IList<HYPiping<Duct>> retDucts = new List<HYPiping<Duct>>();
            // Count is read before any branch, so a null list throws here and no duct is wrapped
            // or changed.
            int size = ducts.Count;
            // Only counts 2, 3 and 4 are handled. A count of 0 or 5 and up reaches the default
            // branch, which throws an exception with no message.
            switch (size)
            {
                // A single duct has nothing to pair with, so it gets its own message instead of
                // reaching the message-less default branch.
                case 1:
                    throw new Exception("Duct数量不可以等于1");
                case 2:
                    // The wrappers are built in picked order. That order matters below, because
                    // the first picked duct is always the receiver of Combine and the second is
                    // the one absorbed.
                    HYPiping<Duct> hyductFirstDef = new HYPiping<Duct>(ducts[0]);
                    HYPiping<Duct> hyductSecondDef = new HYPiping<Duct>(ducts[1]);
                    // For two collinear ducts, the result is either a merge or a transition, and
                    // nothing is returned. Two ducts that are not collinear are handed back for
                    // the caller to join.
                    if (hyductFirstDef.IsPipingOnLine(hyductSecondDef.Piping))
                    {
                        // Holds the two picked ducts for NewTransitionFitting. It is filled only
                        // on the two transition paths and left unused when the ducts merge.
                        IList<Duct> ductFittingElementIdList = new List<Duct>();
                        // Only the start connector's shape is compared, so each duct is taken to
                        // have one shape along its length.
                        if (hyductFirstDef.StartConnector.Connector.Shape == hyductSecondDef.StartConnector.Connector.Shape)
                        {
                            // Two collinear ducts with the same shape and size become one duct.
                            // The system is not compared here, unlike the three- and four-duct
                            // cases.
                            if (IsSameSize(hyductFirstDef, hyductSecondDef))
                            {
                                // The first wrapper absorbs the second duct, so afterwards it
                                // stands for the whole straight run. Nothing is added to retDucts,
                                // so the caller receives an empty list.
                                hyductFirstDef.Combine(hyductSecondDef.Piping);
                            }   
                            else
                            {
                                // The transition receives the ducts as first then second, which is
                                // the picked order and not an order based on size.
                                ductFittingElementIdList.Add(hyductFirstDef.Piping);
                                ductFittingElementIdList.Add(hyductSecondDef.Piping);
                                this.NewTransitionFitting(ductFittingElementIdList);
                            }
                                                       
                        }
                        else
                        {
                            // A change of shape, for example round to rectangular, always goes
                            // through a transition, even when the sizes match.
                            ductFittingElementIdList.Add(hyductFirstDef.Piping);
                            ductFittingElementIdList.Add(hyductSecondDef.Piping);
                            // On a shape mismatch IsSameSize is never consulted, so the transition
                            // is requested whatever the two ducts' dimensions are.
                            this.NewTransitionFitting(ductFittingElementIdList);
                        }
                    }
                    else
                    {
                        // The pair goes back in picked order without any test here that the two
                        // ducts intersect. Deciding how they meet is left entirely to the caller.
                        retDucts.Add(hyductFirstDef);
                        retDucts.Add(hyductSecondDef);
                    }
                    break;
                case 3:
                    // For three ducts this method only wraps them in picked order. The shape
                    // check, the collinearity tests, any merge and any tee all happen in
                    // ThreeDuctsOrderBy.
                    HYPiping<Duct> hyPipingOneDef = new HYPiping<Duct>(ducts[0]);
                    HYPiping<Duct> hyPipingTwoDef = new HYPiping<Duct>(ducts[1]);
                    HYPiping<Duct> hyPipingThreeDef = new HYPiping<Duct>(ducts[2]);
                    // This assignment replaces the empty list, so a tee built inside
                    // ThreeDuctsOrderBy surfaces here as a null return rather than an empty one.
                    retDucts = ThreeDuctsOrderBy(hyPipingOneDef, hyPipingTwoDef, hyPipingThreeDef);
                    break;
                case 4:
                    // Receives the four entries for NewCrossFitting after one merge has happened.
                    // When nothing merges, the caller's original list is passed instead and this
                    // list stays empty.
                    IList<Duct> newPipingList = new List<Duct>();
                    // nFlags records which collinear pairs were merged. Adding 1 means the first
                    // pair was merged, and adding 2 means the second pair was. So 0 means no
                    // merge, 1 or 2 means one merge, and 3 means both pairs became single ducts.
                    int nFlags = 0;
                    // All four wrappers are created before the shape check, but none of them
                    // touches the model until a Combine or a fitting call is made.
                    HYPiping<Duct> hyPipingOneFourDef = new HYPiping<Duct>(ducts[0]);
                    HYPiping<Duct> hyPipingTwoFourDef = new HYPiping<Duct>(ducts[1]);
                    HYPiping<Duct> hyPipingThreeFourDef = new HYPiping<Duct>(ducts[2]);
                    HYPiping<Duct> hyPipingFourFourDef = new HYPiping<Duct>(ducts[3]);

                    // All four shapes must match the first duct before any merge or fitting is
                    // attempted. If they do not, nothing in the model is changed.
                    if (hyPipingOneFourDef.StartConnector.Connector.Shape != hyPipingTwoFourDef.StartConnector.Connector.Shape ||
                        hyPipingOneFourDef.StartConnector.Connector.Shape != hyPipingThreeFourDef.StartConnector.Connector.Shape ||
                    hyPipingOneFourDef.StartConnector.Connector.Shape != hyPipingFourFourDef.StartConnector.Connector.Shape)
                    {
                        // Each duct is compared only with the first one. Shape equality is
                        // transitive, so three comparisons are enough to prove all four match.
                        throw new Exception("风管的形状不同，请预先修改风管的形状一致！");
                    }
                    // The branches test pairs in the fixed order 1-2, 1-3, 1-4, 2-3, 2-4, 3-4.
                    // Once one pair is found collinear, the other two ducts are taken to be the
                    // opposite pair.
                    if (hyPipingOneFourDef.IsPipingOnLine(hyPipingTwoFourDef.Piping))
                    {
                        // A merge needs the same size and also the same system id. Ducts that line
                        // up but belong to different systems stay separate and get a cross.
                        if (IsSameSize(hyPipingOneFourDef, hyPipingTwoFourDef)
                          && hyPipingOneFourDef.GetSystemElementId() == hyPipingTwoFourDef.GetSystemElementId())
                        {
                            // Duct one absorbs duct two, so from here on hyPipingOneFourDef stands
                            // for the whole first run, and it is what the intersection test and
                            // the fitting lists below use.
                            hyPipingOneFourDef.Combine(hyPipingTwoFourDef.Piping);
                            nFlags++;
                        }
                        // This test runs whether or not the first pair merged, so neither pair,
                        // either pair or both may merge. The second pair is never passed to
                        // IsPipingOnLine before Combine is called on it.
                        if (IsSameSize(hyPipingThreeFourDef, hyPipingFourFourDef)
                           && hyPipingThreeFourDef.GetSystemElementId() == hyPipingFourFourDef.GetSystemElementId())
                        {
                            hyPipingThreeFourDef.Combine(hyPipingFourFourDef.Piping);
                            nFlags += 2;
                        }
                        // With no merges, the four original ducts go straight to the cross fitting
                        // in their picked order.
                        if (nFlags == 0)
                        {
                            // Example: picks A, B, C, D where A and B line up but differ in size,
                            // and C and D are in different systems. Both tests fail, nFlags stays
                            // 0, and the cross is built from A, B, C, D exactly as picked.
                            this.NewCrossFitting(ducts);
                        }
                        else if (1 == nFlags)
                        {
                            // After one merge, the merged duct is listed twice so the cross still
                            // receives four entries: the main run on both sides, plus the two
                            // unmerged branches. The cross is built only if the main run crosses
                            // the other ducts.
                            if (hyPipingOneFourDef.IsIntersection(hyPipingThreeFourDef.Piping))
                            {
                                // The list reads 1, 1, 3, 4: the merged first run fills both main
                                // slots, followed by the two halves of the second pair that were
                                // not merged.
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                newPipingList.Add(hyPipingFourFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                // The exception is raised after Combine has already run on the
                                // first pair, and this method does nothing to undo that merge.
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (2 == nFlags)
                        {
                            // After the second pair is merged, the merged duct takes the last two
                            // slots and the unmerged first pair takes the first two.
                            if (hyPipingOneFourDef.IsIntersection(hyPipingThreeFourDef.Piping))
                            {
                                // Example: ducts 3 and 4 merged into duct 3, so nFlags is 2 and
                                // the list reads 1, 2, 3, 3. The two unmerged halves of the first
                                // run come first, then the merged second run on both sides.
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (3 == nFlags)
                        {
                            // When both pairs have merged, two straight runs are left that cross
                            // each other. No fitting is made here, and the two merged wrappers are
                            // returned for the caller to join.
                            retDucts.Add(hyPipingOneFourDef);
                            retDucts.Add(hyPipingThreeFourDef);
                        }
                    }
                    else if (hyPipingOneFourDef.IsPipingOnLine(hyPipingThreeFourDef.Piping))
                    {
                        // This branch uses the same scheme with 1-3 as the first pair and 2-4 as
                        // the second. Flag 1 now means duct one absorbed duct three, and flag 2
                        // means duct two absorbed duct four.
                        if (IsSameSize(hyPipingOneFourDef, hyPipingThreeFourDef)
                            && hyPipingOneFourDef.GetSystemElementId() == hyPipingThreeFourDef.GetSystemElementId())
                        {
                            hyPipingOneFourDef.Combine(hyPipingThreeFourDef.Piping);
                            nFlags++;
                        }
                        if (IsSameSize(hyPipingTwoFourDef, hyPipingFourFourDef)
                          && hyPipingTwoFourDef.GetSystemElementId() == hyPipingFourFourDef.GetSystemElementId())
                        {
                            hyPipingTwoFourDef.Combine(hyPipingFourFourDef.Piping);
                            nFlags += 2;
                        }

                        if (nFlags == 0)
                        {
                            this.NewCrossFitting(ducts);
                        }
                        else if (1 == nFlags)
                        {
                            // The intersection is tested between duct one and duct two, one duct
                            // from each pair. After a merge, each of those wrappers stands for its
                            // own run.
                            if (hyPipingOneFourDef.IsIntersection(hyPipingTwoFourDef.Piping))
                            {
                                // The list reads 1, 1, 2, 4: merged duct one twice, then the
                                // unmerged second pair.
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingFourFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (2 == nFlags)
                        {
                            if (hyPipingOneFourDef.IsIntersection(hyPipingTwoFourDef.Piping))
                            {
                                // The list reads 1, 3, 2, 2: the unmerged first pair, then merged
                                // duct two in both of the last two slots.
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (3 == nFlags)
                        {
                            // Both merged runs are returned, with duct one's run first, for the
                            // caller to join.
                            retDucts.Add(hyPipingOneFourDef);
                            retDucts.Add(hyPipingTwoFourDef);
                        }
                    }
                    else if (hyPipingOneFourDef.IsPipingOnLine(hyPipingFourFourDef.Piping))
                    {
                        // This branch uses 1-4 as the first pair and 2-3 as the second. Flag 1
                        // means duct one absorbed duct four, and flag 2 means duct two absorbed
                        // duct three.
                        if (IsSameSize(hyPipingOneFourDef, hyPipingFourFourDef)
                            && hyPipingOneFourDef.GetSystemElementId() == hyPipingFourFourDef.GetSystemElementId())
                        {
                            hyPipingOneFourDef.Combine(hyPipingFourFourDef.Piping);
                            nFlags++;
                        }
                        if (IsSameSize(hyPipingTwoFourDef, hyPipingThreeFourDef)
                         && hyPipingTwoFourDef.GetSystemElementId() == hyPipingThreeFourDef.GetSystemElementId())
                        {
                            hyPipingTwoFourDef.Combine(hyPipingThreeFourDef.Piping);
                            nFlags += 2;
                        }
                        if (nFlags == 0)
                        {
                            this.NewCrossFitting(ducts);
                        }
                        else if (1 == nFlags)
                        {
                            if (hyPipingOneFourDef.IsIntersection(hyPipingTwoFourDef.Piping))
                            {
                                // The list reads 1, 1, 2, 3, so the merged duct one occupies both
                                // main slots.
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (2 == nFlags)
                        {
                            if (hyPipingOneFourDef.IsIntersection(hyPipingTwoFourDef.Piping))
                            {
                                // The list reads 1, 4, 2, 2: the unmerged first pair, then the
                                // merged duct two twice.
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingFourFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (3 == nFlags)
                        {
                            // Both pairs merged, so the receivers of the two Combine calls, ducts
                            // one and two, are returned.
                            retDucts.Add(hyPipingOneFourDef);   
                            retDucts.Add(hyPipingTwoFourDef);
                        }
                    }
                    else if (hyPipingTwoFourDef.IsPipingOnLine(hyPipingThreeFourDef.Piping))
                    {
                        // Here the first pair is 2-3 and the second is 1-4. Flag 1 now refers to
                        // duct two absorbing duct three, and flag 2 refers to duct one absorbing
                        // duct four.
                        if (IsSameSize(hyPipingTwoFourDef, hyPipingThreeFourDef)
                            && hyPipingTwoFourDef.GetSystemElementId() == hyPipingThreeFourDef.GetSystemElementId())
                        {
                            hyPipingTwoFourDef.Combine(hyPipingThreeFourDef.Piping);
                            nFlags++;
                        }
                        if (IsSameSize(hyPipingOneFourDef, hyPipingFourFourDef)
                         && hyPipingOneFourDef.GetSystemElementId() == hyPipingFourFourDef.GetSystemElementId())
                        {
                            hyPipingOneFourDef.Combine(hyPipingFourFourDef.Piping);
                            nFlags += 2;
                        }
                        if (nFlags == 0)
                        {
                            this.NewCrossFitting(ducts);
                        }
                        else if (1 == nFlags)
                        {
                            // The same intersection test between ducts one and two is used
                            // whichever pair merged, since each of them belongs to a different
                            // pair in this branch.
                            if (hyPipingOneFourDef.IsIntersection(hyPipingTwoFourDef.Piping))
                            {
                                // Merged duct two leads the list because its pair is the first
                                // pair of this branch. The list reads 2, 2, 1, 4.
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingFourFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (2 == nFlags)
                        {
                            if (hyPipingOneFourDef.IsIntersection(hyPipingTwoFourDef.Piping))
                            {
                                // The list reads 2, 3, 1, 1: the unmerged first pair, then merged
                                // duct one twice.
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (3 == nFlags)
                        {
                            // The return order is duct one then duct two, even though the 2-3 pair
                            // was the first one found collinear.
                            retDucts.Add(hyPipingOneFourDef);
                            retDucts.Add(hyPipingTwoFourDef);
                        }
                    }
                    else if (hyPipingTwoFourDef.IsPipingOnLine(hyPipingFourFourDef.Piping))
                    {

                        // This branch and the next one use IsSameSize, like the branches
                        // above.
                        if (IsSameSize(hyPipingTwoFourDef, hyPipingFourFourDef)
                            && hyPipingTwoFourDef.GetSystemElementId() == hyPipingFourFourDef.GetSystemElementId())
                        {
                            // The first pair is 2-4 and the second is 1-3. Flag 1 means duct two
                            // absorbed duct four, and flag 2 means duct one absorbed duct three.
                            hyPipingTwoFourDef.Combine(hyPipingFourFourDef.Piping);
                            nFlags++;
                        }
                        if (IsSameSize(hyPipingOneFourDef, hyPipingThreeFourDef)
                          && hyPipingOneFourDef.GetSystemElementId() == hyPipingThreeFourDef.GetSystemElementId())
                        {
                            hyPipingOneFourDef.Combine(hyPipingThreeFourDef.Piping);
                            nFlags += 2;
                        }
                        if (nFlags == 0)
                        {
                            this.NewCrossFitting(ducts);
                        }
                        else if (1 == nFlags)
                        {
                            if (hyPipingOneFourDef.IsIntersection(hyPipingTwoFourDef.Piping))
                            {
                                // The list reads 2, 2, 1, 3: merged duct two twice, then the
                                // unmerged 1-3 pair.
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (2 == nFlags)
                        {
                            if (hyPipingOneFourDef.IsIntersection(hyPipingTwoFourDef.Piping))
                            {
                                // The list reads 2, 4, 1, 1: the unmerged 2-4 pair, then merged
                                // duct one twice.
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                newPipingList.Add(hyPipingFourFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (3 == nFlags)
                        {
                            // Both merged runs are returned, with duct one's first.
                            retDucts.Add(hyPipingOneFourDef);
                            retDucts.Add(hyPipingTwoFourDef);
                        }
                    }
                    else if (hyPipingThreeFourDef.IsPipingOnLine(hyPipingFourFourDef.Piping))
                    {
                        // In this branch, the 3-4 pair is the first pair. The flag bits refer to
                        // it, and then to the 1-2 pair.
                        if (IsSameSize(hyPipingThreeFourDef, hyPipingFourFourDef)
                            && hyPipingThreeFourDef.GetSystemElementId() == hyPipingFourFourDef.GetSystemElementId())
                        {
                            // Duct three absorbs duct four, which sets the flag 1 bit for this
                            // branch.
                            hyPipingThreeFourDef.Combine(hyPipingFourFourDef.Piping);
                            nFlags++;
                        }
                        if (IsSameSize(hyPipingOneFourDef, hyPipingTwoFourDef) && 
                            hyPipingOneFourDef.GetSystemElementId() == hyPipingTwoFourDef.GetSystemElementId())
                        {
                            // Duct one absorbs duct two, which sets the flag 2 bit.
                            hyPipingOneFourDef.Combine(hyPipingTwoFourDef.Piping);
                            nFlags += 2;
                        }
                        if (nFlags == 0)
                        {
                            this.NewCrossFitting(ducts);
                        }
                        else if (1 == nFlags)
                        {
                            // The intersection is tested between duct one and duct three, one from
                            // each pair.
                            if (hyPipingOneFourDef.IsIntersection(hyPipingThreeFourDef.Piping))
                            {
                                // The list reads 3, 3, 1, 2: merged duct three twice, then the
                                // unmerged 1-2 pair.
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingTwoFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (2 == nFlags)
                        {
                            if (hyPipingOneFourDef.IsIntersection(hyPipingThreeFourDef.Piping))
                            {
                                // The list reads 3, 4, 1, 1: the unmerged 3-4 pair, then merged
                                // duct one twice.
                                newPipingList.Add(hyPipingThreeFourDef.Piping);
                                newPipingList.Add(hyPipingFourFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                newPipingList.Add(hyPipingOneFourDef.Piping);
                                this.NewCrossFitting(newPipingList);
                            }
                            else
                            {
                                throw new Exception("风管没在一条线上，不能生成四通！");
                            }
                        }
                        else if (3 == nFlags)
                        {
                            // The runs are returned as duct one then duct three, the two receivers
                            // of Combine in this branch.
                            retDucts.Add(hyPipingOneFourDef);
                            retDucts.Add(hyPipingThreeFourDef);
                        }
                    }
                    else if (hyPipingOneFourDef.IsIntersection(hyPipingTwoFourDef.Piping))
                    {
                        // No pair is collinear. The first intersecting pair, searched in the order
                        // 1-2, 1-3, 1-4, 2-3, 2-4, 3-4, is returned, and the other two ducts are
                        // left out of the result with no fitting made for them.
                        retDucts.Add(hyPipingOneFourDef);
                        retDucts.Add(hyPipingTwoFourDef);
                    }
                    else if (hyPipingOneFourDef.IsIntersection(hyPipingThreeFourDef.Piping))
                    {
                        retDucts.Add(hyPipingOneFourDef);
                        retDucts.Add(hyPipingThreeFourDef);
                    }
                    else if (hyPipingOneFourDef.IsIntersection(hyPipingFourFourDef.Piping))
                    {
                        retDucts.Add(hyPipingOneFourDef);
                        retDucts.Add(hyPipingFourFourDef);
                    }
                    else if (hyPipingTwoFourDef.IsIntersection(hyPipingThreeFourDef.Piping))
                    {
                        retDucts.Add(hyPipingTwoFourDef);
                        retDucts.Add(hyPipingThreeFourDef);
                    }
                    else if (hyPipingTwoFourDef.IsIntersection(hyPipingFourFourDef.Piping))
                    {
                        retDucts.Add(hyPipingTwoFourDef);
                        retDucts.Add(hyPipingFourFourDef);
                    }
                    else if (hyPipingThreeFourDef.IsIntersection(hyPipingFourFourDef.Piping))
                    {
                        retDucts.Add(hyPipingThreeFourDef);
                        retDucts.Add(hyPipingFourFourDef);
                    }
                    else
                    {
                        // When no pair intersects at all, the first two picked ducts are returned
                        // all the same, and the caller has to cope with them.
                        retDucts.Add(hyPipingOneFourDef);
                        retDucts.Add(hyPipingTwoFourDef);
                    }
                    break;
                default:
                    throw new Exception(); 

            }
            // The result is empty when a merge, transition or cross finished the work, two
            // wrappers when the caller still has to join, or null when it comes from the
            // three-duct path after a tee.
            return retDucts;
        }
        /// <summary>
        /// Handles three ducts that share one shape. A collinear pair of the same size and system
        /// is merged and returned together with the third duct, ready for a joint. A collinear pair
        /// that cannot be merged gets a tee, and the method then returns null rather than an empty
        /// list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<HYPiping<Duct>> ThreeDuctsOrderBy(HYPiping<Duct>hyPipingOneDef, HYPiping<Duct> hyPipingTwoDef, HYPiping<Duct> hyPipingThreeDef)
        {
            // The list starts empty and is either filled with a pair or replaced by null after a
            // tee.
            IList<HYPiping<Duct>> retDucts = new List<HYPiping<Duct>>();
            // The tee always receives the ducts in their picked order, whichever pair turned out
            // to be collinear.
            IList<Duct> newPipingList = new List<Duct>();

            // The list is filled before the shape check and before any line test, so any of the
            // three tee branches can use it as it stands.
            newPipingList.Add(hyPipingOneDef.Piping);
            newPipingList.Add(hyPipingTwoDef.Piping);
            newPipingList.Add(hyPipingThreeDef.Piping);

            // Shapes are compared in a chain, 1 with 2 and 2 with 3, which is enough to show that
            // all three are equal.
            if (hyPipingOneDef.StartConnector.Connector.Shape != hyPipingTwoDef.StartConnector.Connector.Shape ||
                    hyPipingTwoDef.StartConnector.Connector.Shape != hyPipingThreeDef.StartConnector.Connector.Shape
                   )
            {
                throw new Exception("风管的形状不同，请预先修改风管的形状一致！");
            }


            // Pairs are tested in the order 1-2, 1-3, 2-3, and the first collinear pair decides
            // the outcome, so later pairs are never examined.
            if (hyPipingOneDef.IsPipingOnLine(hyPipingTwoDef.Piping))
            {
                if (IsSameSize(hyPipingOneDef, hyPipingTwoDef)
                    && hyPipingOneDef.GetSystemElementId() == hyPipingTwoDef.GetSystemElementId())
                {
                    // Duct one absorbs duct two. The merged run is returned first and the third
                    // duct second, as a main run and a branch for the caller to join.
                    hyPipingOneDef.Combine(hyPipingTwoDef.Piping);
                    retDucts.Add(hyPipingOneDef);
                    retDucts.Add(hyPipingThreeDef);
                }
                else
                {
                    // The tee consumes all three ducts, so there is nothing left to return.
                    // Callers must check for null here.
                    this.NewTeeFitting(newPipingList);
                    retDucts = null;
                }
            }
            else if (hyPipingOneDef.IsPipingOnLine(hyPipingThreeDef.Piping))
            {
                if (IsSameSize(hyPipingOneDef, hyPipingThreeDef) 
                    && hyPipingOneDef.GetSystemElementId() == hyPipingThreeDef.GetSystemElementId())
                {
                    // Duct one absorbs duct three, and the result reads merged duct one, then duct
                    // two.
                    hyPipingOneDef.Combine(hyPipingThreeDef.Piping);
                    retDucts.Add(hyPipingOneDef);
                    retDucts.Add(hyPipingTwoDef);
                }
                else
                {
                    this.NewTeeFitting(newPipingList);
                    retDucts = null;
                }
            }
            else if (hyPipingTwoDef.IsPipingOnLine(hyPipingThreeDef.Piping))
            {
                if (IsSameSize(hyPipingTwoDef, hyPipingThreeDef)
                    && hyPipingTwoDef.GetSystemElementId() == hyPipingThreeDef.GetSystemElementId())
                {
                    // Duct two absorbs duct three. Unlike the branches above, the unmerged duct
                    // one is returned first and the merged run second.
                    hyPipingTwoDef.Combine(hyPipingThreeDef.Piping);
                    retDucts.Add(hyPipingOneDef);
                    retDucts.Add(hyPipingTwoDef);
                }
                else
                {
                    this.NewTeeFitting(newPipingList);
                    retDucts = null;
                }
            }
            else if (hyPipingOneDef.IsIntersection(hyPipingTwoDef.Piping))
            {
                // No collinear pair exists. The first intersecting pair is returned, and the third
                // duct is left out of the result without any fitting.
                retDucts.Add(hyPipingOneDef);
                retDucts.Add(hyPipingTwoDef);
            }
            else if (hyPipingOneDef.IsIntersection(hyPipingThreeDef.Piping))
            {
                retDucts.Add(hyPipingOneDef);
                retDucts.Add(hyPipingThreeDef);
            }
            else if (hyPipingTwoDef.IsIntersection(hyPipingThreeDef.Piping))
            {
                // This branch returns duct three before duct two, which is the reverse of the
                // order it tested them in.
                retDucts.Add(hyPipingThreeDef);
                retDucts.Add(hyPipingTwoDef);
            }
            else
            {
                // When nothing is collinear or intersecting, the first two picked ducts are
                // returned anyway.
                retDucts.Add(hyPipingOneDef);
                retDucts.Add(hyPipingTwoDef);
            }
            // The result is a two-item list on every path except the tee paths, which return null.
            return retDucts;
        }

        #region
        /// <summary>
        /// 获取四通增加的线段
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private IList<XYZ> FindJoinPoints(IList<HYPiping<Duct>> lineList)
        {
            // The result is either empty or exactly two points: an open end of one duct, followed
            // by that end's projection onto the other duct.
            IList<XYZ> newAddPointList = new List<XYZ>();
            // Only the first two entries are read. A list with fewer than two entries throws on
            // indexing, and any further entries are ignored.
            HYPiping<Duct> hyPipingOneDef = lineList[0];
            HYPiping<Duct> hyPipingTwoDef = lineList[1];


            // isFlag stops the search at the first end that qualifies, so the result holds at most
            // two points.
            bool isFlag = false;
            // When the first duct is larger, the ends of the smaller duct are tried first, since
            // that duct runs into the larger one. A tie falls through to the else branch, which
            // tries the first duct's ends first.
            if (hyPipingOneDef.GetDiameter() > hyPipingTwoDef.GetDiameter())
            {
                // An end that is already connected is skipped, because a new segment cannot attach
                // to it.
                if (!hyPipingTwoDef.StartConnector.Connector.IsConnected)
                {
                    // This is the end's X and Y combined with the other duct's start Z. A match
                    // with the projection means the end projects straight across at the other
                    // duct's level. For example, an end at (5, 2, 3) against a duct at Z = 3 is
                    // checked against (5, 2, 3), so only a horizontal offset is accepted.
                    XYZ startPoint = new XYZ(hyPipingTwoDef.StartConnector.Origin.X, hyPipingTwoDef.StartConnector.Origin.Y, hyPipingOneDef.StartConnector.Origin.Z);

                    // The end's own origin, with its real Z, is what gets projected. Only the
                    // result of the projection is compared with startPoint, so an end above or
                    // below the other duct fails the test.
                    XYZ startProjectPoint = hyPipingOneDef.GetProject(hyPipingTwoDef.StartConnector.Origin);
                    // GetProject can return null, for example when the point does not project onto
                    // the other duct. In that case this end is skipped.
                    if (startProjectPoint!=null)
                    {
                        // XYZ.IsAlmostEqualTo compares within the Revit API's tolerance, so tiny
                        // modelling offsets still count as a match.
                        if (startPoint.IsAlmostEqualTo(startProjectPoint))
                        {
                            // The end's own origin goes first and its projection second, and every
                            // branch below keeps that order.
                            newAddPointList.Add(hyPipingTwoDef.StartConnector.Origin); 
                            newAddPointList.Add(startProjectPoint);
                            isFlag = true;
                        }
                    }
                }
                // The end side compares against the other duct's end-connector Z, not its start Z.
                // For a sloped duct, the two checks use different levels.
                if (!hyPipingTwoDef.EndConnector.Connector.IsConnected && !isFlag)
                {
                    // Example: if duct one starts at Z = 3 and ends at Z = 4, this check builds
                    // its point at Z = 4, while the start check above used Z = 3.
                    XYZ endPoint = new XYZ(hyPipingTwoDef.EndConnector.Origin.X, hyPipingTwoDef.EndConnector.Origin.Y, hyPipingOneDef.EndConnector.Origin.Z);

                    // This projects onto duct one, the larger duct, exactly as the start check
                    // did.
                    XYZ endProjectPoint = hyPipingOneDef.GetProject(hyPipingTwoDef.EndConnector.Origin);
                    if (endProjectPoint != null)
                    {
                        if (endPoint.IsAlmostEqualTo(endProjectPoint))
                        {
                            newAddPointList.Add(hyPipingTwoDef.EndConnector.Origin); 
                            newAddPointList.Add(endProjectPoint);
                            isFlag = true;
                        }
                    }
                }
                // This is reached only when neither open end of duct two qualified. The roles then
                // swap, and duct one's ends are projected onto duct two.
                if (!hyPipingOneDef.StartConnector.Connector.IsConnected && !isFlag)
                {
                    XYZ startPoint = new XYZ(hyPipingOneDef.StartConnector.Origin.X, hyPipingOneDef.StartConnector.Origin.Y, hyPipingTwoDef.StartConnector.Origin.Z);
                    XYZ startProjectPoint = hyPipingTwoDef.GetProject(hyPipingOneDef.StartConnector.Origin);
                    if (startProjectPoint != null)
                    {
                        if (startPoint.IsAlmostEqualTo(startProjectPoint))
                        {
                            newAddPointList.Add(hyPipingOneDef.StartConnector.Origin); 
                            newAddPointList.Add(startProjectPoint);
                            isFlag = true;
                        }
                    }
                }
                // This is the last chance in this branch. If it also fails, the list stays empty.
                if (!hyPipingOneDef.EndConnector.Connector.IsConnected && !isFlag)
                {
                    XYZ endPoint = new XYZ(hyPipingOneDef.EndConnector.Origin.X, hyPipingOneDef.EndConnector.Origin.Y, hyPipingTwoDef.EndConnector.Origin.Z);

                    XYZ endProjectPoint = hyPipingTwoDef.GetProject(hyPipingOneDef.EndConnector.Origin);
                    if (endProjectPoint != null)
                    {
                        if (endPoint.IsAlmostEqualTo(endProjectPoint))
                        {
                            newAddPointList.Add(hyPipingOneDef.EndConnector.Origin); 
                            newAddPointList.Add(endProjectPoint);
                            isFlag = true;
                        }
                    }

                } 
            }
            else
            {
                // This branch runs when the diameters are equal or duct two is larger. Duct one's
                // ends are tried first and duct two's after, with the same connection, projection
                // and Z tests as above.
                if (!hyPipingOneDef.StartConnector.Connector.IsConnected)
                {
                    XYZ startPoint = new XYZ(hyPipingOneDef.StartConnector.Origin.X, hyPipingOneDef.StartConnector.Origin.Y, hyPipingTwoDef.StartConnector.Origin.Z);
                    XYZ startProjectPoint = hyPipingTwoDef.GetProject(hyPipingOneDef.StartConnector.Origin);
                    if (startProjectPoint != null)
                    {
                        if (startPoint.IsAlmostEqualTo(startProjectPoint))
                        {
                            newAddPointList.Add(hyPipingOneDef.StartConnector.Origin); 
                            newAddPointList.Add(startProjectPoint);
                            isFlag = true;
                        }
                    }
                }
                if (!hyPipingOneDef.EndConnector.Connector.IsConnected && !isFlag)
                {
                    XYZ endPoint = new XYZ(hyPipingOneDef.EndConnector.Origin.X, hyPipingOneDef.EndConnector.Origin.Y, hyPipingTwoDef.EndConnector.Origin.Z);

                    XYZ endProjectPoint = hyPipingTwoDef.GetProject(hyPipingOneDef.EndConnector.Origin);
                    if (endProjectPoint != null)
                    {
                        if (endPoint.IsAlmostEqualTo(endProjectPoint))
                        {
                            newAddPointList.Add(hyPipingOneDef.EndConnector.Origin); 
                            newAddPointList.Add(endProjectPoint);
                            isFlag = true;
                        }
                    }
                }
                // From here on duct two's ends are projected onto duct one, and only if neither of
                // duct one's ends qualified.
                if (!hyPipingTwoDef.StartConnector.Connector.IsConnected && !isFlag)
                {
                    XYZ startPoint = new XYZ(hyPipingTwoDef.StartConnector.Origin.X, hyPipingTwoDef.StartConnector.Origin.Y, hyPipingOneDef.StartConnector.Origin.Z);
                    XYZ startProjectPoint = hyPipingOneDef.GetProject(hyPipingTwoDef.StartConnector.Origin);

                    if (startProjectPoint != null)
                    {
                        if (startPoint.IsAlmostEqualTo(startProjectPoint))
                        {
                            newAddPointList.Add(hyPipingTwoDef.StartConnector.Origin); 
                            newAddPointList.Add(startProjectPoint);
                            isFlag = true;
                        }
                    }
                }
                // This is the last candidate end in this branch. If it fails too, the list stays
                // empty.
                if (!hyPipingTwoDef.EndConnector.Connector.IsConnected && !isFlag)
                {
                    XYZ endPoint = new XYZ(hyPipingTwoDef.EndConnector.Origin.X, hyPipingTwoDef.EndConnector.Origin.Y, hyPipingOneDef.EndConnector.Origin.Z);

                    XYZ endProjectPoint = hyPipingOneDef.GetProject(hyPipingTwoDef.EndConnector.Origin);
                    if (endProjectPoint != null)
                    {
                        if (endPoint.IsAlmostEqualTo(endProjectPoint))
                        {
                            newAddPointList.Add(hyPipingTwoDef.EndConnector.Origin);
                            newAddPointList.Add(endProjectPoint); 
                            isFlag = true;
                        }
                    }
                }
            }
            // An empty list means that no open end projected horizontally onto the other duct,
            // which includes the case where all four ends are already connected.
            return newAddPointList;
        }

        #endregion
    }
}
