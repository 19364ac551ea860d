/*
 * Merges openings whose outlines overlap on the same host into composite rectangular openings,
 * repeating until a pass makes no new merge. The constructor first loads grid intersections from
 * the host document and its linked documents, and these are later used to name the nearest axes of
 * each composite. CompositeDbOpening pairs each opening with the ones after it in the list, asks
 * NeedComposite whether their outlines intersect, and asks CreateCompositeOpening to build the
 * merged opening. CreateCompositeOpening also replaces the two preview model groups with one new
 * preview. IsContained compares GUIDs, including the member lists stored in composites, to tell
 * which openings have already been absorbed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using SeltaZo.Public;
using SeltaZo.DbOpening;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using SeltaZo.OpeningProfile;
using SeltaZo.DataEnum;
using Autodesk.Revit.Attributes;
using WelviVio.ProgressBar;
using System.Windows.Forms;
using Assist;
using BraleTec.Public;
using GridIntersections;
using OpeningCutting;
using StringResources;

namespace BraleTec.Composite
{
    public class CompositeHandle
    {
        UIDocument m_uiDoc;
       
        /// <summary>
        /// Filled once in the constructor with grid intersections; SetAxisNames reads it for every
        /// composite.
        /// </summary>
        private MEPData m_data;
        public CompositeHandle(UIDocument uiDoc)
        {
            m_uiDoc = uiDoc;          
            m_data = new MEPData();
            LoadGridData();
        }

        /// <summary>
        /// The local document is appended after the linked ones, so intersections from all of them
        /// land in the same m_lstInfos list.
        /// </summary>
        private void LoadGridData()
        {
            List<Document> lstLinkDocs = new List<Document>();
            lstLinkDocs = CommonInterface.GetLinkDocs(m_uiDoc.Document);
            //本地文档
            lstLinkDocs.Add(m_uiDoc.Document);
            GridIntersectionFinder.FindGridIntersections(lstLinkDocs, ref m_data.m_lstInfos);
          
        }

        /// <summary>
        /// 开洞的组合处理
        /// </summary>
        /// <param name="lstOpening">开洞信息</param>
        /// <param name="isComposite">是否有组合处理</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void CompositeDbOpening(ref LinkedList<DbOpeningBase> lstOpening, ref bool isComposite)
        {
            // The bar's range is the number of openings in this pass; each recursive pass opens
            // its own bar.
            ProgressBarForm progressBarDlg = new ProgressBarForm(lstOpening.Count, ProgressBarStyle.Blocks, true);
            progressBarDlg.Show();
            progressBarDlg.ShowInTaskbar = false;
            progressBarDlg.Text = StringTable.X0qFLcVKvb(4550);
            // Result of the pass: the new composites, followed by the untouched openings that were
            // not absorbed into any composite.
            LinkedList<DbOpeningBase> lstTotal = new LinkedList<DbOpeningBase>();
            //不参与组合的开洞信息
            LinkedList<DbOpeningBase> l_lstEquipRect = new LinkedList<DbOpeningBase>();
            //参与组合的开洞信息
            LinkedList<DbOpeningBase> l_lstComposite = new LinkedList<DbOpeningBase>();
            bool isOpeningComposite = false;
            IEnumerator listEnmueator = lstOpening.GetEnumerator();
            int num = 0;
            // Each outer opening is compared only with the nodes after it, so each pair is tested
            // once per pass.
            while (listEnmueator.MoveNext())
            {
                bool isCurrentComposite = false;
                num++;
                DbOpeningBase itr = listEnmueator.Current as DbOpeningBase;
                //跳出本次循环
                if (itr.m_profile is OpeningProfileEquipRect || itr is DbRectBeamOpening)
                {
                    // Equipment-rectangle and beam rectangular openings never merge; they pass
                    // straight through to the result.
                    if (!IsContained(l_lstEquipRect, itr))
                        l_lstEquipRect.AddLast(itr);
                    progressBarDlg.RefreshProgressBar();
                    continue;
                }
                // Already absorbed into a composite made earlier in this pass (IsContained looks
                // inside composite member lists), so it is skipped.
                if (IsContained(lstTotal, itr))
                {
                    progressBarDlg.RefreshProgressBar();
                    continue;
                }
                LinkedListNode<DbOpeningBase> node = lstOpening.Find(itr);
                node = node.Next;
                while (node != null)
                {
                    // An existing composite is not skipped here even if lstTotal holds something
                    // with its members, so it can still merge again.
                    DbOpeningBase data = node.Value;                                     
                    bool isIntersect = false;
                    //排除已经包含的情况
                    if (!(data is DbCompositeOpening) && IsContained(lstTotal, data))
                    {
                        node = node.Next;
                        continue;
                    }
                    if (data.m_profile is OpeningProfileEquipRect || data is DbRectBeamOpening) 
                    {
                        if (!IsContained(l_lstEquipRect, data))
                            l_lstEquipRect.AddLast(data);
                        node = node.Next;
                        continue;
                    }
                    // On a merge the composite goes into both lists, and any inputs that were
                    // themselves composites are recorded in l_lstComposite. That lets the final
                    // filter drop them by GUID, while plain inputs are dropped through the new
                    // composite's member list.
                    if (NeedComposite(itr,data)) 
                    {
                        DbCompositeOpening compositeOpening = null;                                                                     
                        if (CreateCompositeOpening(itr, data, out compositeOpening))
                        {
                            // A composite is accepted only when its profile has a position.
                            if (compositeOpening != null&&compositeOpening.m_profile.m_position!=null)
                            {
                                isCurrentComposite = true;
                                isIntersect = true;
                                isOpeningComposite = true;                        
                                isComposite = true;
                                lstTotal.AddLast(compositeOpening);                               
                                l_lstComposite.AddLast(compositeOpening);
                                AddIfComposite(itr, ref l_lstComposite);
                                AddIfComposite(data, ref l_lstComposite);
                                // The outer opening now belongs to a composite, so the rest of the
                                // list is left for later outer iterations in this pass or the next
                                // one.
                                break;
                            }

                        }
                    }

                    // A non-intersecting partner is parked as a survivor for now; if it merges
                    // later, the final filter removes it.
                    if (!isIntersect && !IsContained(l_lstEquipRect, data))
                        l_lstEquipRect.AddLast(data);

                    node = node.Next;
                }
                // An outer opening that found no partner survives unchanged.
                if (!isCurrentComposite && !IsContained(l_lstEquipRect, itr))
                    l_lstEquipRect.AddLast(itr);
                
            }
            // IsContained removes every parked opening that ended up inside a composite, so no
            // opening appears both alone and as a member.
            foreach (var item in l_lstEquipRect)
            {
                if (!IsContained(l_lstComposite, item))
                    lstTotal.AddLast(item);
            }
            //有组合的情况,重复组合数据                   
            if (isOpeningComposite)
            {
                progressBarDlg.Dispose();
                // A new composite may now overlap other openings or composites, so the whole
                // result is processed again; recursion ends with the first pass that merges
                // nothing.
                CompositeDbOpening(ref lstTotal, ref isComposite);
            }
            // The caller's list is replaced by the final result, not edited in place.
            lstOpening = lstTotal;
            progressBarDlg.Dispose();
        }

        /// <summary>
        /// 组合开洞加入组合列表
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void AddIfComposite(DbOpeningBase itr, ref LinkedList<DbOpeningBase> l_lstComposite)
        {
            // Only composites are recorded; plain inputs are recognised through the new
            // composite's member list.
            if (itr is DbCompositeOpening)
                l_lstComposite.AddLast(itr);
        }

        /// <summary>
        /// 判断两个开洞是否需要组合开洞
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool NeedComposite(DbOpeningBase itrSrc, DbOpeningBase itrDest)
        {
            // Openings on different hosts, compared by host unique id, are never merged.
            if (itrSrc == null || itrDest == null) return false;

            if (itrSrc.m_strHostUniqueId != itrDest.m_strHostUniqueId) return false;
            List<XYZ> lstSrc = new List<XYZ>();
            List<XYZ> lstDest = new List<XYZ>();
            // For wall hosts the destination outline is built around a point mirrored across the
            // source wall; for other hosts this is null.
            XYZ mirrorMidPoint = GetMirrorMidPoint(itrSrc, itrDest);
            Transform transCoordinate = null;
            // Both outlines are requested with the flag true here, whereas CreateCompositeOpening
            // uses false; the same transform variable is passed by ref to both calls.
            itrSrc.GetProfileOutLine3D(ref lstSrc, ref transCoordinate, true);
            itrDest.GetProfileOutLine3D(ref lstDest, ref transCoordinate, true, mirrorMidPoint);
            //判断两个轮廓的范围是否相交
            if (OpeningCutHelper.LoopsIntersect(lstSrc, lstDest))
                return true;
            return false;
        }

        /// <summary>
        /// 墙上开洞时,计算目标开洞关于源开洞所在墙面的镜像点与目标开洞位置的中点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetMirrorMidPoint(DbOpeningBase itrSrc, DbOpeningBase itrDest)
        {
            XYZ midPoint = null;
            // The midpoint of a point and its reflection is that point's projection onto the
            // mirror plane. With the plane through the origin, normal (1,0,0) and destination
            // (2,1,0): the mirror is (-2,1,0) and the midpoint is (0,1,0).
            if (itrSrc.m_eHostObject == EHostObject.eStruWall || itrSrc.m_eHostObject == EHostObject.eArchWall)
            {
                // The source profile direction serves as the plane normal, and the source position
                // as the plane origin.
                XYZ direction = itrSrc.m_profile.m_directionProfile;
                //计算墙轮廓线方向
                XYZ axisWall = direction;
                //计算镜像点与目标点的中点
                midPoint = (GetMirrorPoint(axisWall, itrSrc.m_profile.m_position, itrDest.m_profile.m_position) + itrDest.m_profile.m_position) / 2.0;
            }
            return midPoint;
        }

        /// <summary>
        /// 计算镜像点坐标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private XYZ GetMirrorPoint(XYZ normal, XYZ origin, XYZ point)
        {
            // The reflection is computed inside its own transaction, which is committed on success
            // and rolled back before the exception is rethrown.
            Transaction transaction = new Transaction(m_uiDoc.Document, StringTable.X0qFLcVKvb(8512));
            try
            {
                transaction.Start();
                XYZ mirrorPoint = Transform.CreateReflection(Assist.RevitVersionFuncs.CreatePlanByNormalAndOrigin(normal, origin)).OfPoint(point);
                transaction.Commit();
                return mirrorPoint;
            }
            catch (System.Exception)
            {
                transaction.RollBack();
                throw;
            }
        }

        /// <summary>
        /// 组合数据 src为第一个开洞 des为第二个开洞
        /// </summary>
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool CreateCompositeOpening(DbOpeningBase src, DbOpeningBase des, out DbCompositeOpening cp)
        {
            Document doc = m_uiDoc.Document;
            cp = null;
            if (src == null || des == null) return false;
            // An opening is never merged with itself, as judged by GUID.
            if (src.m_strGuid == des.m_strGuid)
                return false;

            //m_lstDbFamilyOpening为两个开洞数据+两个开洞本身已经包括的数据                    
            List<DbOpeningBase> m_lstDbFamilyOpening = new List<DbOpeningBase>();
            List<DbOpeningBase> m_lstDbOpening = new List<DbOpeningBase>();
            // Composite inputs contribute their stored members instead of themselves, so member
            // lists stay flat.
            CollectFamilyOpenings(ref m_lstDbFamilyOpening, src);
            CollectFamilyOpenings(ref m_lstDbOpening, des);
            m_lstDbFamilyOpening.AddRange(m_lstDbOpening);
            
            //根据宿主类型创建组合开洞
            if (src.m_eHostObject == EHostObject.eStruWall || src.m_eHostObject == EHostObject.eArchWall)
            {
                // The kind of composite follows the source host: walls give a wall composite;
                // floors and beams give a floor composite.
                cp = new DbCompositeRectWallOpening();
            }
            else if (src.m_eHostObject == EHostObject.eArchFloor || src.m_eHostObject == EHostObject.eStruFloor || src.m_eHostObject == EHostObject.eBeam)
            {
                cp = new DbCompositeRectFloorOpening();
            }
            // The composite takes host data and profile tolerance from the source, and gets a
            // fresh GUID so IsContained can tell it apart from its inputs.
            SetCompositeProperties(ref cp, src);
            //计算组合的轮廓线
            List<XYZ> lstOutLineSrc = new List<XYZ>();
            List<XYZ> lstOutLineDes = new List<XYZ>();
            Transform trans = null;
            // The combined point set is the source outline followed by the destination outline;
            // GetCompositeOpeningData derives the composite from these points.
            src.GetProfileOutLine3D(ref lstOutLineSrc, ref trans, false);

            XYZ mirrorMidPoint = GetMirrorMidPoint(src, des);

            des.GetProfileOutLine3D(ref lstOutLineDes, ref trans, false, mirrorMidPoint);
            lstOutLineSrc.AddRange(lstOutLineDes);
            // The cut direction is set to the Z axis before the composite data is computed.
            cp.m_profile.m_directionCutObj = XYZ.BasisZ;
            cp.GetCompositeOpeningData(lstOutLineSrc, doc);
            // poleAdd is read as millimetres and converted to feet, Revit's internal length unit.
            cp.m_profile.m_dExtendDist = Assist.AssistFunc.mmToFeet(System.Convert.ToDouble(OpeningProfileBase.PublicPageData.poleAdd));            
            //设置最近的轴网名称
            SetAxisNames(ref cp, doc);

            #region 组合开洞时,生成预览预览Instance,写入MODEL_GROUP_ID 参数
            //删除Model线
            OpeningCutHelper.DeleteModelGroup(doc, src.m_idModelGroup);
            OpeningCutHelper.DeleteModelGroup(doc, des.m_idModelGroup);
            GraphicsStyle graphicsIdFirst = null;
            // The previews of both inputs were deleted above; the composite gets a new preview
            // only if the preview style exists, otherwise m_idModelGroup is left unset.
            CommonInterface.GetPreViewStyle(ref graphicsIdFirst, doc);
            if (graphicsIdFirst != null)//样式存在
            {
                // 0.1 / 0.3048 converts 0.1 m to feet, about 0.328 ft.
                PreViewScene pVScene = new PreViewScene(doc, graphicsIdFirst.Id, 0.1 / 0.3048);
                Element ePreviewElement = null;
                cp.CreateOpeningPreviewInstance(out ePreviewElement, pVScene);
                if (ePreviewElement != null)
                    cp.m_idModelGroup = ePreviewElement.Id;
            }
            #endregion
            
            // The member list is attached last; IsContained uses it to recognise absorbed
            // openings.
            cp.m_lstDbFamilyOpening=m_lstDbFamilyOpening;           
            return true;
        }

        /// <summary>
        /// 组合属性设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetCompositeProperties(ref DbCompositeOpening cp, DbOpeningBase src)
        {
            cp.m_eHostObject = src.m_eHostObject;
            // Marked as cutting multiple objects, so the cut element ids are left empty.
            cp.m_eCutObject = ECutObject.eMulti;
            cp.m_eSpeciality = ESpeciality.eHvac;
            cp.m_strHostUniqueId = src.m_strHostUniqueId;
            cp.m_strCutUniqueId = string.Empty;
            cp.m_strCutElementId = string.Empty;
            cp.m_dHostWidth = src.m_dHostWidth;
            cp.m_strFloorPlan = src.m_strFloorPlan;
            cp.m_strGuid = Guid.NewGuid().ToString();
            cp.m_profile = new OpeningProfileRect();
            cp.m_profile.m_dTolerance = src.m_profile.m_dTolerance;
        }

        /// <summary>
        /// 判断当前的开洞是否在开洞组合数据中 (判断是开洞数据或者开洞组合数据) :
        /// 开洞数据中存储的开洞id数据 进行判断
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool IsContained(LinkedList<DbOpeningBase> lstCompositeData, DbOpeningBase itr)
        {
            //如果是第一次则只会存在开洞数据的情况不包括组合数据
            //如果是多次则不仅包括开洞数据还包括组合数据
            if (itr as DbCompositeOpening != null)
            {
                // A composite counts as contained only when a list entry has the same GUID; its
                // members are not checked.
                foreach (DbOpeningBase item in lstCompositeData)
                {
                    if (itr.m_strGuid == item.m_strGuid)
                        return true;
                }
            }
            else//进行开洞数据的判断把组合数据中保存的开洞数据id做判断
            {
                // A plain opening counts as contained if its GUID matches a plain entry or any
                // member of a composite entry.
                foreach (DbOpeningBase item2 in lstCompositeData)
                {
                    if (item2 as DbCompositeOpening != null)
                    {
                        foreach (DbOpeningBase subItem in (item2 as DbCompositeOpening).m_lstDbFamilyOpening)
                        {
                            if (subItem.m_strGuid.Equals(itr.m_strGuid))
                                return true;
                        }
                    }
                    else
                    {
                        if (itr.m_strGuid.Equals(item2.m_strGuid))
                            return true;
                    }

                }
            }
            return false;
        }

        /// <summary>
        /// 寻找距离组合开洞最近的轴网和轴线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAxisNames(ref DbCompositeOpening cp, Document doc)
        {
            // Without grid data, both axis names are set to empty strings.
            if (m_data.m_lstInfos != null && m_data.m_lstInfos.Count != 0)
            {
                OpeningCutHelper.GetNearestGridNames(cp.m_profile.m_position,m_data.m_lstInfos, ref cp.m_strAxisX, ref cp.m_strAxisY);
            }
            else
            {
                cp.m_strAxisX = string.Empty;
                cp.m_strAxisY = string.Empty;
            }
        }

        /// <summary>
        /// 收集开洞本身及其包含的开洞信息
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void CollectFamilyOpenings(ref List<DbOpeningBase> m_lstDbFamilyOpening, DbOpeningBase itr)
        {
            //矩形开洞
            if (itr.m_profile as OpeningProfileRect != null)
            {
                // A composite with a non-empty member list contributes those members; otherwise
                // only rectangular beam, floor and wall openings are added.
                DbCompositeOpening itrComposite = itr as DbCompositeOpening;
                if (itrComposite != null && itrComposite.m_lstDbFamilyOpening.Count != 0)
                {
                    //遍历组合对象，加入其包含的开洞信息
                    for (int i = 0; i < itrComposite.m_lstDbFamilyOpening.Count; i++)
                    {
                        var item = itrComposite.m_lstDbFamilyOpening[i];
                        m_lstDbFamilyOpening.Add(item);
                    }

                }
                else if (itr is DbRectBeamOpening || itr is DbRectFloorOpening || itr is DbRectWallOpening)
                {
                    m_lstDbFamilyOpening.Add(itr);
                }

            }
            else if (itr.m_profile as OpeningProfileCircle != null)
            {
                // Circular openings are added whatever their concrete type.
                m_lstDbFamilyOpening.Add(itr);
            }
        }
    }
}
