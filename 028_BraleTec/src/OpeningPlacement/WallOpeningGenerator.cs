/*
 * Places wall openings for MEP elements and tests whether a planned opening region is already
 * covered by an existing opening family, in the host model and in each loaded linked model.
 * RoundHoleInLink walks the MEP dictionary under a cancellable progress bar and runs HandleLinkIns
 * for Documents[0] and then for each loaded link. HandleLinkIns finds the host wall, skips curtain
 * and stacked walls, and hands the wall and its parameters to HandleOpen. JudgeConflict builds an
 * avoidance box with AreaVoidBoundary and asks JudgesRouteCollision for a schema-tagged
 * generic-model instance whose box contains it. The lstLink field is shared by both paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using SeltaZo.DbOpening;
using SeltaZo.OpeningEX;
using SeltaZo.Public;
using BraleTec.Public;
using NorvaDor;
using WelviVio.ProgressBar;
using OpeningCore;
using OpeningCutting;
using OpeningModel;

namespace OpeningPlacement
{
    //外接区域路由冲突
    internal partial class WallOpeningGenerator : OpeningServiceBase
    {
        /// <summary>
        /// Links searched in addition to Documents[0]; both RoundHoleInLink and
        /// JudgesRouteCollision iterate it with foreach, so it must be non-null before either runs.
        /// </summary>
        List<RevitLinkInstance> lstLink;
        /// <summary>
        /// Returns false when the user stops the progress bar or when an exception is caught in
        /// RoundHoleInLink.
        /// </summary>
        public override bool CollectOpenings(MEPData data, ref LinkedList<DbOpeningBase> lstOpening, Document doc)
        {
            if (!RoundHoleInLink(data.m_dictionaryEquip, data.m_lstInfos, ref lstOpening, doc))
            {
                return false;
            }
            return true;
        }     
        //外接区域路由冲突
        private bool RoundHoleInLink(Dictionary<FamilyInstance, StructFiBindingData> mEPDic, List<PointSort> lstBaseData, ref LinkedList<DbOpeningBase> lstOpen, Autodesk.Revit.DB.Document doc)
        {
             // The maximum is the entry count times Documents.Count, while each entry ticks once
             // for the host plus once per loaded link; for example, 3 entries and 2 documents give
             // a maximum of 6.
             ProgressBarForm progressBar = new ProgressBarForm(mEPDic.Count * Documents.Count, ProgressBarStyle.Blocks, true);
            try
            {
                progressBar.Text = "进度条";
                progressBar.ShowInTaskbar = false;
                // The bar is owned by the parent window only when that window has a real handle.
                if (this.ParentWindow.Handle != System.IntPtr.Zero) progressBar.Show(this.ParentWindow); else progressBar.Show();
                foreach (KeyValuePair<FamilyInstance, StructFiBindingData> item in mEPDic)
                {
                    // The host document is handled first, then every link, and the stop flag is
                    // read after each tick, so a cancel takes effect after the current document
                    // finishes.
                    HandleLinkIns(Documents[0], item, lstBaseData, ref lstOpen);
                    progressBar.RefreshProgressBar();
                    if (progressBar.m_stopTag)
                    {
                        return false;
                    }
                    foreach (RevitLinkInstance link1 in lstLink)
                    {
                        Document docLink = link1.GetLinkDocument();
                        // A link whose document is not loaded returns null and is skipped without
                        // a tick.
                        if (null != docLink)
                        {
                            HandleLinkIns(docLink, item, lstBaseData, ref lstOpen);
                            progressBar.RefreshProgressBar();
                            if (progressBar.m_stopTag)
                            {
                                return false;
                            }
                        }
                    }
                }
                (progressBar as Component).Dispose();
                return true;
            }
            catch (Exception ex)
            {
                (progressBar as Component).Dispose();
                // Only the message is logged, and the remaining entries are not processed.
                ExceptionLog.WriteLog(ex.Message, true);
                return false;
            }
        }
        #region 外接区域路由冲突 
        /// <summary>
        /// docLink is the document searched together with Documents[0]; in the first call it is
        /// Documents[0] itself. FindHostWall fills the wall, opening parameters, point and cutter
        /// top by ref, and an entry it cannot match is dropped silently.
        /// </summary>
        private void HandleLinkIns(Document docLink, KeyValuePair<FamilyInstance, StructFiBindingData> item, List<PointSort> lstBaseData, ref LinkedList<DbOpeningBase> lstOpen)
        {
            Wall sourceHost = null;
            OpeningParameters mepData = new OpeningParameters();
            XYZ sourceXYZ = null;
            double m_cutterTop = 0;
            if (!OpeningCutHelper.FindHostWall(item, ref sourceHost, Documents[0], docLink, ref mepData, ref sourceXYZ, ref m_cutterTop))
            {
                return;
            }
            if (null != sourceHost)
            {
                // Curtain and stacked walls never receive an opening from this path.
                if (sourceHost.WallType.Kind == WallKind.Curtain || sourceHost.WallType.Kind == WallKind.Stacked)
                {
                    return;
                }
                HandleOpen(ref sourceHost, item, ref lstOpen, ref mepData, sourceXYZ, m_cutterTop, lstBaseData, docLink);             
            }           
        }
        /// <summary>
        /// Returns true only when an existing opening's box contains the avoidance box. When tran
        /// is given, it maps both corners, and a null tran keeps them as computed.
        /// </summary>
        private bool JudgeConflict(OpeningParameters mepData,Transform tran)
        {
            XYZ min = null;
            XYZ maximum = null;
            AreaVoidBoundary(mepData, ref min, ref maximum);
            if (null != tran)
            {
                min = tran.OfPoint(min);
                maximum = tran.OfPoint(maximum);             
            }
            Outline outline = new Outline(min, maximum);
            XYZ xyz1 = null;
            XYZ xyz2 = null;
           // Each matching opening found is compared in turn until one passes the range check.
           if(!JudgesRouteCollision(outline, ref xyz1, ref xyz2))
            {
                return false;
            }
            // xyz1 and xyz2 now hold the box of the opening that matched in JudgesRouteCollision.
            if(!RangeCheck(xyz1,xyz2, min, maximum))
            {
                return false;
            }
            return true;
        }
        //冲突范围比较
        private bool RangeCheck(XYZ start1,XYZ end1,XYZ start2,XYZ end2)
        {
            double toler = 0.0001;
            if (Geometry.LessThan(start2.X, start1.X, toler) || Geometry.LessThan(end1.X, end2.X, toler))
            {
                return false;
            }
            if (Geometry.LessThan(start2.Y, start1.Y, toler) || Geometry.LessThan(end1.Y, end2.Y, toler))
            {
                return false;
            }
            if (Geometry.LessThan(start2.Z, start1.Z, toler) || Geometry.LessThan(end1.Z, end2.Z, toler))
            {
                return false;
            }
            return true;
        }
        //碰撞冲突
        private bool JudgesRouteCollision(Outline outline, ref XYZ xyz1, ref XYZ xyz2)
        {
            // The intersection filter only narrows candidates to generic models touching the
            // outline; containment is then required by RangeCheck.
            BoundingBoxIntersectsFilter filter = new BoundingBoxIntersectsFilter(outline);
            FilteredElementCollector fec = new FilteredElementCollector(Documents[0]);
            fec.WherePasses(filter).OfCategory(BuiltInCategory.OST_GenericModel).WhereElementIsNotElementType();
            foreach(Element ele in fec)
            {
                // Only family instances that carry the opening schema count as existing openings.
                if(ele is FamilyInstance && OpeningXData.IsIncludeSchema(ele))
                {
                    FamilyInstance fsMEP = ele as FamilyInstance;
                    // These ref outputs are overwritten for every candidate, so after a false
                    // return they hold the last box examined.
                    xyz1 = fsMEP.get_BoundingBox(null).Min;
                    xyz2 = fsMEP.get_BoundingBox(null).Max;
                    if (RangeCheck(xyz1, xyz2, outline.MinimumPoint, outline.MaximumPoint))
                    {
                        return true;
                    }
                }
            }
            foreach (RevitLinkInstance link in lstLink)
            {
                Document docLink = link.GetLinkDocument();
                if (null != docLink)
                {
                    FilteredElementCollector fecs = new FilteredElementCollector(docLink);
                    // The filter outline is moved into link coordinates by the inverse link
                    // transform before it is tested.
                    BoundingBoxIntersectsFilter linkFilter = filter;
                    // Linked elements are stored in link coordinates, so the outline is mapped
                    // there before filtering.
                    Transform linkTs = link.GetTotalTransform();
                    if (null != linkTs)
                    {
                        linkFilter = new BoundingBoxIntersectsFilter(TransformOutline(outline, linkTs.Inverse));
                    }
                    fecs.WherePasses(linkFilter).OfCategory(BuiltInCategory.OST_GenericModel).WhereElementIsNotElementType();
                    foreach (Element ele in fecs)
                    {
                        if (ele is FamilyInstance && OpeningXData.IsIncludeSchema(ele))
                        {
                            FamilyInstance fsMEP = ele as FamilyInstance;
                            xyz1 = fsMEP.get_BoundingBox(null).Min;
                            xyz2 = fsMEP.get_BoundingBox(null).Max;
                            // The found box is mapped back to host coordinates for comparison with
                            // the host-space outline. When the transform is null, no candidate
                            // from that link is compared.
                            Transform ts = link.GetTotalTransform();
                            if (null != ts)
                            {
                                xyz1 = ts.OfPoint(xyz1);
                                xyz2 = ts.OfPoint(xyz2);
                                if (RangeCheck(xyz1, xyz2, outline.MinimumPoint, outline.MaximumPoint))
                                {
                                    return true;
                                }
                            }                           
                        }
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Transforms all eight corners and grows an outline around them, so the result stays
        /// axis-aligned under rotation. For example, [0,1]x[0,2] turned 90° about Z becomes X
        /// [-2,0], Y [0,1].
        /// </summary>
        private Outline TransformOutline(Outline outline, Transform tf)
        {
            XYZ a = outline.MinimumPoint;
            XYZ b = outline.MaximumPoint;
            Outline result = null;
            foreach (double x in new double[] { a.X, b.X })
            {
                foreach (double y in new double[] { a.Y, b.Y })
                {
                    foreach (double z in new double[] { a.Z, b.Z })
                    {
                        XYZ p = tf.OfPoint(new XYZ(x, y, z));
                        if (null == result)
                        {
                            result = new Outline(p, p);
                        }
                        else
                        {
                            result.AddPoint(p);
                        }
                    }
                }
            }
            return result;
        }
        //闪避区范围,为在访问区域上下左右扩展
        private void AreaVoidBoundary(OpeningParameters mepData, ref XYZ startPoint, ref XYZ endPoint)
        {
            // LeftOffset serves as the margin both sideways and vertically.
            double expand = mepData.LeftOffset;
            //找出较大值和较小值的间距
            double mode1 = Math.Abs(mepData.Tolerance / 2 - mepData.Height);
            //计算路由偏移方向的左右方向间距
            var dirL = XYZ.BasisZ.CrossProduct(mepData.BasePoint).Normalize();
            XYZ xyzStart;
            // Because mode1 is |Tolerance/2 - Height|, both branches place xyzStart at EndPoint +
            // Direction*(Tolerance/2 - Height). With Tolerance 2, a Height of 0.5 gives +0.5 and a
            // Height of 3 gives -2.
            if (Geometry.Lessthan_Or_Equal(mepData.Height, (mepData.Tolerance / 2)))
            {
                xyzStart = mepData.EndPoint + mepData.Direction.Normalize() * mode1 + dirL * ((mepData.Elevation / 2) + expand);
            }
            else
            {
                xyzStart = mepData.EndPoint + mepData.Direction.Negate().Normalize() * mode1 + dirL * ((mepData.Elevation / 2) + expand);
            }
            // xyzEnd mirrors xyzStart across the route axis, spanning Elevation plus twice the
            // margin.
            var xyzEnd = xyzStart + dirL.Negate() * (2 * expand + mepData.Elevation);
            // The other two corners sit at Tolerance/2 along Direction, so along the route the
            // four points span Tolerance/2 - Height to Tolerance/2.
            var xyzStart1 = mepData.EndPoint + mepData.Direction.Normalize() * mepData.Tolerance / 2 + dirL.Negate() * ((mepData.Elevation / 2) + expand);
            var xyzEnd1 = mepData.EndPoint + mepData.Direction.Normalize() * mepData.Tolerance / 2 + dirL * ((mepData.Elevation / 2) + expand);
            List<XYZ> allPoint = new List<XYZ>() { xyzStart, xyzEnd, xyzStart1, xyzEnd1 };
            // GetMinMaxVal reduces the four points to the box's lower and upper corners.
            CommonInterface.GetMinMaxVal(allPoint, ref startPoint, ref endPoint);
            // The box is extended down by the margin and up by Clearance plus the margin. With
            // corners at Z 10, a margin of 0.5 and a Clearance of 1, Z runs from 9.5 to 11.5.
            startPoint = new XYZ(startPoint.X, startPoint.Y, startPoint.Z - expand);
            endPoint = new XYZ(endPoint.X, endPoint.Y, endPoint.Z + mepData.Clearance + expand);
        }
        #endregion
    }
}
