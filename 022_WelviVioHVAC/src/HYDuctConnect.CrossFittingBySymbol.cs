/*
 * Creates four-way duct cross fittings in Revit and matches fitting connector sizes to the ducts
 * they join. Both NewCrossFitting overloads follow the same steps. They place a temporary instance
 * of the symbol at the origin to read its connector shape and compare it with each duct's start
 * connector. They then call ChangeFirstCross on each duct wrapper. Inside a SubTransaction they
 * intersect ducts 1 and 3, split or reuse ducts 2 and 4, and pass the four nearest free connectors
 * to Document.Create.NewCrossFitting. One overload throws on failure; the other sets connMSG and
 * returns null. ResizeFitting and the private helpers handle connector sizing, connector ordering,
 * endpoint choice, plane projection and an offset test.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;
using WelviVio.Revit;
using System.Windows.Forms;

namespace WelviVio.HVAC
{
   public partial class HYDuctConnect
    {

            /// <summary>
            /// 一样的两根风管连接，会打乱连接件的关系，现在重新替换另外一个，尺寸保持调整。
            /// 不会出现变径的情况。需要调整链接之间的连接。
            /// </summary>
            /// <param name="fi"></param>
            [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ResizeFitting(FamilyInstance fi)
        { 
            if (fi != null)
            { 
                if (fi.MEPModel !=null)
                {
                    // hit counts rectangular connectors whose connected connector has the same
                    // width and height; rotate counts those matching with width and height
                    // swapped. A square match adds to both counts.
                    int hit = 0;
                    int rotate = 0;
                    foreach (Connector item in fi.MEPModel.ConnectorManager.Connectors)
                    {
                        // item2 is read without a null check, so each connector is expected to
                        // have a connected connector here.
                        Connector item2 = item.GetConnectedConnector();
                        if (item.Shape == ConnectorProfileType.Rectangular)
                        {
                            if (item2.Width == item.Width && item2.Height == item.Height)
                            {
                                hit ++;
                            }

                            if (item2.Width == item.Height && item2.Height == item.Width)
                            {
                                rotate ++;
                            }
                        }    
                    }

                    // Sizes are applied only after both counts are complete, so every rectangular
                    // connector follows one orientation rule.
                    foreach (Connector item in fi.MEPModel.ConnectorManager.Connectors)
                    {
                        Connector item2 = item.GetConnectedConnector();
                        if (item.Shape == ConnectorProfileType.Rectangular)
                        {
                            // The majority decides the orientation. On a tie, including zero for
                            // both, no connector is resized. For example, hit 2 and rotate 1 means
                            // sizes are copied directly.
                            if (hit > rotate )
                            {
                                // The size is copied when either width or height differs, so the
                                // end takes the size of its connected duct.
                                if (item2.Width != item.Width || item2.Height != item.Height)  //那么尺寸就等于链接的尺寸 
                                {
                                    item.Width =   item2.Width ;
                                    item.Height =   item2.Height;
                                }
                            }
                            else if (rotate > hit)
                            {
                                // In rotated mode the connector takes the swapped size: a
                                // connected 400 by 200 end gives width 200 and height 400.
                                if (item2.Width != item.Height || item2.Height != item.Width) //那么尺寸就等于链接的尺寸 
                                {
                                    item.Width =   item2.Height ;
                                    item.Height =   item2.Width;
                                }
                            }
                        }
                    }
                 }

            }

        }

        /// <summary>
        /// 添加四通
        /// </summary>
        /// <param name="ducts"> 四根风管按照扇形顺 </param>
        /// <param name="xyzs">  四根风管的选取位置  按扇形顺序。一号到二号半圆环，如果一个不二个交叉 </param>
        /// <param name="fs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
          public FamilyInstance NewCrossFitting(IList<Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs)
          {
            FamilyInstance nais = null;
            SubTransaction subTransaction = null;
            FamilyInstance fi = null;
            Document doc = null;
            try
            {
                // Fewer than four ducts is rejected. Extra ducts are ignored, and xyzs needs at
                // least four points as well.
                if(ducts .Count <4)
                {
                    throw new ArgumentNullException("错误ducts", "错误，有连个空风管");
                }
                doc = ducts[0].Document;

                // Each duct is paired with its picked point, in fan order.
                HYPiping<Duct> ducts1 = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> ducts2 = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> ducts3 = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> ducts4 = new HYPiping<Duct>(ducts[3], xyzs[3]);
                HYPiping<Duct> duct5 = null;
                HYPiping<Duct> duct7 = null;

                UnifiedModified.ActivateFamilySymbol(fs);

                // The instance at the origin is only used to read a connector shape. The finally
                // block deletes it whether the method succeeds or throws.
                fi = doc.Create.NewFamilyInstance(new XYZ(0, 0, 0), fs, StructuralType.NonStructural);
                // Regenerate makes the new instance's connectors readable before the shape check.
                doc.Regenerate();
                Connector fittingConnector = new ConnectHelper().GetHYElementConnector(fi);
                // All four ducts must share the fitting's profile shape, for example all
                // rectangular or all round.
                if (ducts1.StartConnector.Connector.Shape != fittingConnector.Shape
                   || ducts2.StartConnector.Connector.Shape != fittingConnector.Shape
                   || ducts3.StartConnector.Connector.Shape != fittingConnector.Shape
                   || ducts4.StartConnector.Connector.Shape != fittingConnector.Shape
                 )
                {
                    throw new Exception("风管和四通的类型不一样");

                }


                // The return values of ChangeFirstCross are ignored here, unlike in the connMSG
                // overload.
                ducts1.ChangeFirstCross(fs);
                ducts2.ChangeFirstCross(fs);
                ducts3.ChangeFirstCross(fs);
                ducts4.ChangeFirstCross(fs);
                doc.Regenerate();
                // The subtransaction covers splitting and fitting creation, so the finally block
                // can undo them if a later step throws.
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();

                // The intersection of duct 1 and duct 3 is used as the crossing centre. If it is
                // null, nothing is created, the empty subtransaction commits and null is returned.
                XYZ intersetPt12 = ducts1.IntersectionPoint(ducts3.Piping, true);

                if (intersetPt12 != null)
                {
                    // When ducts 1 and 2 are the same element, it is split at the centre and
                    // element 1 of the result becomes the second branch. Otherwise duct 2 is
                    // reused only when it is on line with or parallel to duct 1. In any other case
                    // duct5 stays null and an exception follows.
                    if (ducts1.Piping.UniqueId == ducts2.Piping.UniqueId)
                    {
                        duct5 = new HYPiping<Duct>(ducts1.Separate(intersetPt12)[1], xyzs[1]);
                    }
                    else if (ducts1.IsPipingOnLine(ducts2.Piping) || ducts1.IsParallel(ducts2.Piping))
                    {
                        duct5 = new HYPiping<Duct>(ducts2.Piping, xyzs[1]);
                    }

                    if (ducts3.Piping.UniqueId == ducts4.Piping.UniqueId)
                    {
                        duct7 = new HYPiping<Duct>(ducts3.Separate(intersetPt12)[1], xyzs[3]);
                    }
                    else if (ducts3.IsPipingOnLine(ducts4.Piping) || ducts3.IsParallel(ducts4.Piping))
                    {
                        duct7 = new HYPiping<Duct>(ducts4.Piping, xyzs[3]);
                    }

                    if (duct5 != null && duct7 != null)
                    {
                        // Each piece supplies its connector closest to the centre, and each must
                        // exist and be unconnected.
                        Connector fiC1 = ducts1.GetCloseConnector(intersetPt12, false);
                        Connector fiC2 = duct5.GetCloseConnector(intersetPt12, false);
                        Connector fiC3 = ducts3.GetCloseConnector(intersetPt12, false);
                        Connector fiC4 = duct7.GetCloseConnector(intersetPt12, false);
                        if (fiC1 != null && !fiC1.IsConnected
                          && fiC2 != null && !fiC2.IsConnected
                          && fiC3 != null && !fiC3.IsConnected
                          && fiC4 != null && !fiC4.IsConnected
                          )
                        {
                            // The connectors are passed as duct 1, its on-line partner, duct 3,
                            // then duct 3's partner, so the opposite branches are paired.
                            nais = doc.Create.NewCrossFitting(fiC1, fiC2, fiC3, fiC4);
                        }
                        else
                        {
                            throw new Exception("连接件=null");
                        }
                    }
                    else
                    {
                        throw new Exception("hyduct5==null");
                    }
                }


                subTransaction.Commit();
                return nais;
            }
            catch (Exception ex)
            {


                nais = null;
                // The caller receives the exception after the finally block has rolled back and
                // removed the temporary instance.
                throw ex;
            }
            finally
            {
                // The rollback runs only when the subtransaction did not reach Committed, so
                // splits made before a failure are undone.
                if (subTransaction != null)
                {
                    TransactionStatus transactionStatus = subTransaction.GetStatus();
                    if (TransactionStatus.Committed != transactionStatus)
                    {
                        subTransaction.RollBack();
                    }
                }
                // doc is set before fi, so doc is non-null whenever fi is.
                if (fi != null) { doc.DeleteElement(fi); }
            }
        }

        /// <summary>
        /// 添加四通
        /// </summary>
        /// <param name="ducts"> 四根风管按照扇形顺 </param>
        /// <param name="xyzs">  四根风管的选取位置  按扇形顺序。一号到二号半圆环，如果一个不二个交叉 </param>
        /// <param name="fs"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
          public FamilyInstance NewCrossFitting(IList<Duct> ducts, IList<XYZ> xyzs, FamilySymbol fs, ref string connMSG )
          {
            SubTransaction subTransaction = null;
            FamilyInstance fi = null;
            Document doc = null;
            try
            {
                // Exactly four ducts are required. Failures in this overload set connMSG and
                // return null instead of throwing.
                if (ducts.Count != 4)
                {
                    connMSG = "风管数量不等于4";
                    return null;
                }
                doc = ducts[0].Document;


                HYPiping<Duct> ducts1 = new HYPiping<Duct>(ducts[0], xyzs[0]);
                HYPiping<Duct> ducts2 = new HYPiping<Duct>(ducts[1], xyzs[1]);
                HYPiping<Duct> ducts3 = new HYPiping<Duct>(ducts[2], xyzs[2]);
                HYPiping<Duct> ducts4 = new HYPiping<Duct>(ducts[3], xyzs[3]);
                HYPiping<Duct> duct5 = null;    
                HYPiping<Duct> duct7 = null;



                UnifiedModified.ActivateFamilySymbol(fs);

                fi = doc.Create.NewFamilyInstance(new XYZ(0, 0, 0), fs, StructuralType.NonStructural);
                doc.Regenerate();
                Connector fittingConnector = new ConnectHelper().GetHYElementConnector(fi);
                if (ducts1.StartConnector.Connector.Shape != fittingConnector.Shape
                   || ducts2.StartConnector.Connector.Shape != fittingConnector.Shape
                   || ducts3.StartConnector.Connector.Shape != fittingConnector.Shape
                   || ducts4.StartConnector.Connector.Shape != fittingConnector.Shape
                 )
                {
                    connMSG = "风管和四通的类型不一样";
                    // Here the temporary instance is deleted on both branches, so the finally
                    // block does not delete it.
                    if (fi != null) { doc.DeleteElement(fi); }
                    return null;

                }
                if (fi != null) 
                { 
                    doc.DeleteElement(fi);
                }

               bool  firtB= false;
               bool  secondB= false;
               bool  thridB= false;
               bool  fourB=false;
                ///应该尽量替换跟自己尺寸匹配的
              firtB =   ducts1.ChangeFirstCross(fs);
                secondB =    ducts2.ChangeFirstCross(fs);
                thridB =    ducts3.ChangeFirstCross(fs);
                fourB =   ducts4.ChangeFirstCross(fs);

                if (!firtB ||!secondB || !fourB||!thridB)
                {
                    connMSG = "四通尺寸和风管的所有尺寸不一样";
                    return null;
                }
                doc.Regenerate();
                subTransaction = new SubTransaction(doc);
                subTransaction.Start();

                XYZ intersetPt12 = ducts1.IntersectionPoint(ducts3.Piping, true);

                // A return inside try still runs finally, which rolls back the started
                // subtransaction because it is not committed.
                if (intersetPt12 == null)
                {
                    connMSG = "犯罪两管不是交叉的";
                    return null;
                }

                // Duct 2 is found the same way as in the throwing overload: split the shared
                // element at the centre, or reuse duct 2 when it is on line or parallel.
                if (ducts1.Piping.UniqueId == ducts2.Piping.UniqueId)
                {

                    duct5 = new HYPiping<Duct>(ducts1.Separate(intersetPt12)[1], xyzs[1]);
                }
                else if (ducts1.IsPipingOnLine(ducts2.Piping) || ducts1.IsParallel(ducts2.Piping))
                {
                    duct5 = new HYPiping<Duct>(ducts2.Piping, xyzs[1]);
                }
                if (duct5 == null)
                {
                    connMSG = "风管5没有替换";
                    return null;

                }

                // Duct 4 pairs with duct 3 by the same rules. Element 1 of the split is taken with
                // the fourth picked point.
                if (ducts3.Piping.UniqueId == ducts4.Piping.UniqueId)
                {
                    duct7 = new HYPiping<Duct>(ducts3.Separate(intersetPt12)[1], xyzs[3]);
                }
                else if (ducts3.IsPipingOnLine(ducts4.Piping) || ducts3.IsParallel(ducts4.Piping))
                {
                    duct7 = new HYPiping<Duct>(ducts4.Piping, xyzs[3]);
                }

                if (duct7 ==null)
                {
                    connMSG = "风管7没有替换";
                    return null;
                }
  
                Connector fiC1 = ducts1.GetCloseConnector(intersetPt12, false);
                Connector fiC2 = duct5.GetCloseConnector(intersetPt12, false);
                Connector fiC3 = ducts3.GetCloseConnector(intersetPt12, false);
                Connector fiC4 = duct7.GetCloseConnector(intersetPt12, false);
                if (fiC1 == null || fiC2==null || fiC3  ==null || fiC4==null)
                {
                    connMSG = "连接顶不对";
                    return null;
                }
                // A connector that is already connected is rejected, because the cross fitting
                // needs four free ends.
                if (fiC1.IsConnected  || fiC2.IsConnected || fiC3.IsConnected || fiC4.IsConnected )
                {
                    connMSG = "连接件被刷新";
                    return null;
                }
                
                      FamilyInstance nais = doc.Create.NewCrossFitting(fiC1, fiC2, fiC3, fiC4);
                      // The commit happens only after the fitting is created, so every earlier
                      // return leaves the subtransaction to be rolled back.
                      subTransaction.Commit();
                   return nais;

            }
            catch (Exception ex)
            {

                throw ex;
            }
            finally
            {

                if (subTransaction != null)
                {
                    TransactionStatus transactionStatus = subTransaction.GetStatus();
                    if (TransactionStatus.Committed != transactionStatus)
                    {
                        subTransaction.RollBack();
                    }
                }
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private List<Connector> SortConnectorsByBasisZ(List<Connector> cons, XYZ dup)
        { 
                 // With no direction, the same list object is returned unchanged.
                 if (dup ==null)
                {
                    return cons;
                }
                // The capacity of 4 is only an initial size and does not limit the list.
                List<Connector> newCons = new List<Connector>(4);
                foreach (Connector item in cons)
                {

                      // Connectors facing opposite to dup go first. A connector facing dup goes at
                      // index 1 if index 0 faces opposite, and at the front otherwise. All others
                      // are appended in input order. For example, input [A other, B +dup, C -dup]
                      // gives [A], then [B, A], then [C, B, A].
                      if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(-dup))
                      {
                         newCons.Insert(0,item);
                      }
                     else if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(dup))
                    {
                        if (newCons.Count>0)
                        {

                         if (newCons[0].CoordinateSystem.BasisZ.IsAlmostEqualTo(-dup) )
                         {
                            newCons.Insert(1,item);
                         }
                         else
                         {
                             newCons.Insert(0,item);
                         }
                        }
                        else
                        {
                            newCons.Insert(0, item);
                        }


                    }
                    else
                    {
                        newCons.Add(item);

                    }
                    
                }
                return newCons;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetNearestEndPoint(MEPCurve mep, XYZ normalPt)
        {
            XYZ endpt = null;
            // The cast assumes a curve-based location; for any other location dulocat is null.
            LocationCurve dulocat = mep.Location as LocationCurve;
            XYZ pt1 = dulocat.Curve.GetEndPoint(0);
            XYZ pt2 = dulocat.Curve.GetEndPoint(1);
            double dis1 = normalPt.DistanceTo(pt1);
            double dis2 = normalPt.DistanceTo(pt2);
            // The endpoint farther from normalPt is returned, and pt2 when the distances are
            // equal. For example, distances 5 to pt1 and 3 to pt2 return pt1.
            if (dis1 > dis2)
            {
                endpt = pt1;
            }
            else
            {
                endpt = pt2;
            }
            return endpt;
        }


        /// <summary>
        /// 平面上投影的某点
        /// </summary>
        /// <param name="ptTest">被测试点</param>
        /// <param name="planeProj">四通平面</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalcProjPointByPlane(XYZ ptTest, Plane planeProj)
        {
            //这里的原理是先求平面映射下的点，然后求平面映射下点和投影点的中间点。
            //可以证明 中间点才是投影点
            return (Transform.CreateReflection(planeProj).OfPoint(ptTest) + ptTest) * 0.5;
        }

        /// <summary>
        ///  如果按照圆环两边堆成方向存放风管，是否存在一个大直径风管和一个小直径风管对接情况，也就是对角尺寸小的的风管重复。
        /// </summary>
        /// <param name="ds"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsOffsetRequired(List<Duct> ds)
        {
            bool re = false;
            ///只有收尽的角度大于90度的情况下才执行
            if (dAngle < Math.PI / 2)
            {
                return re;
            }
            // Only the first and last ducts are compared. A rectangular duct supplies its two
            // sides and a round duct its diameter. Sizes that do not apply stay zero.
            HYPiping<Duct> first = new HYPiping<Duct>(ds.First());
            double y1 = 0;
            if (first.IsRect())
            {
                y1 = first.GetDuctWidthOrHeight(0);
            }
            double y2 = 0;
            if (first.IsRect())
            {
                y2 = first.GetDuctWidthOrHeight(1);
            }
            double y3 = 0;
            if (!first.IsRect())
            {
                y3 = first.GetDiameter();
            }
            HYPiping<Duct> last = new HYPiping<Duct>(ds.Last());
            double y4 = 0;
            if (last.IsRect())
            {
                y4 = last.GetDuctWidthOrHeight(0);
            }
            double y5 = 0;
            if (last.IsRect())
            {
                y5 = last.GetDuctWidthOrHeight(1);
            }
            double y6 = 0;
            if (!last.IsRect())
            {
                y6 = last.GetDiameter();
            }
            double term = 0;
            // term is the distance from the start of the last duct's curve to the point
            // GetLineProject returns for it on the first duct.
            XYZ lastPt = last.GetLocationCurve().GetEndPoint(0);
            XYZ proj = first.GetLineProject(lastPt);
            term = lastPt.DistanceTo(proj);
            // SortedSet keeps the values ascending and drops duplicates, so Last gives the largest
            // of the six sizes.
            var lar = (new SortedSet<double>() { y1, y2, y3, y4, y5, y6 }).Last();
            // An offset is needed only when the shapes or sizes differ and the distance is under
            // half the largest size. For example, a 400 by 200 rectangular duct against a round
            // 300 duct gives lar 400, so a term of 150 is under 200 and returns true.
            if (first.Shape != last.Shape || y1 != y4 || y2 != y5 || y3 != y6)
            {
                if (term < lar / 2)
                {
                    re = true;
                }

            }
            return re;
        }



    }
}
