/*
 * Builds a Revit assembly from a given element list and, in a chain of transactions, adds detail
 * views, an optional sheet and per-category schedules. It then hides view markers, frames and lays
 * out the sheet, dimensions MEP curves and labels each view. Create drives everything: each later
 * stage starts only if the previous one left the shared Transaction committed, and an exception
 * rolls back any open stage and returns null. The constructor only stores inputs. The private
 * helpers apply view styles, place viewports, build frame settings and compute each label position
 * from element bounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.ApplicationServices;
using WelviVio.Revit.OperationClass;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Events;
using System.IO;
using WelviVio.Revit.Utility;
using System.Security;
using WelviVio.HVAC.Prefab.Routing.RouterControl;
using WelviVio.HVAC.Prefab.CreateDuctFinishParts;
using WelviVio.HVAC.Prefab.Routing;

namespace WelviVio.HVAC.Prefab.MachiningDrawing
{
    public class AssemlyInstanceCreator
    {
        private Document m_doc;
        private String m_assemblyName;
        /// <summary>
        /// Ids of the elements gathered into the assembly; Create also uses them to pick the naming
        /// category, to collect schedule categories and to guide dimensioning.
        /// </summary>
        private List<ElementId> m_listElement;
        /// <summary>
        /// Orientations requested for detail views; only the six Elevation values produce a view in
        /// Create.
        /// </summary>
        private List<AssemblyDetailViewOrientation> m_listView;
        private ViewStyleData m_viewStyleData;
        /// <summary>
        /// Title-block style text; GetDrawingFrameData searches it for orientation and paper-size
        /// keywords.
        /// </summary>
        private String m_drawingStyle;
        /// <summary>
        /// When false no sheet is made, so no viewport ids are collected and the framing and layout
        /// stage is skipped.
        /// </summary>
        private Boolean m_bHasSheet;
        /// <summary>
        /// When true, Create adds one single-category schedule for each distinct category among the
        /// elements.
        /// </summary>
        private Boolean m_bHasSchedule;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc">项目文档</param>
        /// <param name="strAssemblyName">预制装配的名称</param>
        /// <param name="lstElemId">预制装配包围的图元</param>
        /// <param name="lstView">视口列表</param>
        /// <param name="viewStyleData">视图样式数据</param>
        /// <param name="strDrawStyle">图框样式名称</param>
        /// <param name="bHasSheet">是否创建图纸</param>
        /// <param name="bHasSchedule">是否创建明细表</param>
        public AssemlyInstanceCreator(Document doc, String strAssemblyName,
            List<ElementId> lstElemId, List<AssemblyDetailViewOrientation> lstView,
            ViewStyleData viewStyleData, String strDrawStyle, Boolean bHasSheet, Boolean bHasSchedule)
        {
            m_listElement = new List<ElementId>();
            m_listView = new List<AssemblyDetailViewOrientation>();

            m_doc = doc;
            m_assemblyName = strAssemblyName;
            // The caller's list objects are stored, not copied, so changes the caller makes to
            // them later are seen by Create.
            m_listElement = lstElemId;
            m_listView = lstView;
            m_viewStyleData = viewStyleData;
            m_drawingStyle = strDrawStyle;
            m_bHasSheet = bHasSheet;
            m_bHasSchedule = bHasSchedule;
        }
        /// <summary>
        /// 开始创建预制装配
        /// </summary>
        public AssemblyInstance Create()
        {            
            // Stays null until the assembly is created; it is returned at the end only when no
            // stage threw.
            AssemblyInstance assemblyInstance = null;

            Category category = null;
            // The naming category comes from the first element whose category Revit accepts as a
            // valid naming category for the whole list; if none qualifies, nothing is created and
            // null is returned.
            foreach (ElementId elemId in m_listElement)
            {
                Element elem = m_doc.GetElement(elemId);

                if (AssemblyInstance.IsValidNamingCategory(m_doc, elem.Category.Id, m_listElement))
                {
                    category = elem.Category;
                    break;
                }
            }

            if (category == null)
            {
                return null;
            }
			           
			//选中设备的种类，排重
			List<Category> refParts = new List<Category>();
            // Collects each distinct category once, compared by integer id, in first-seen order;
            // e.g. two ducts and one fitting give two entries. These drive the schedules.
            foreach (ElementId elemId in m_listElement)
            {                    
                Element refPart = m_doc.GetElement(elemId);
                if (refParts.Find(
                    delegate(Category o)
                    {
                        return o.Id.IntegerValue == refPart.Category.Id.IntegerValue;
                    }) == null)
                {
                    refParts.Add(refPart.Category);
                }                
            }

			// One Transaction object is reused for every stage; each stage restarts it under its
			// own name, and its status after the previous commit gates the next stage.
			Transaction t = new Transaction(m_doc,"创建预制装配");

			try
            {
                t.Start();
                assemblyInstance = AssemblyInstance.Create(m_doc, m_listElement, category.Id);
                t.Commit();
                // The assembly is already committed at this point, so when view creation is not
                // allowed the user is told, null is returned and the assembly stays in the
                // document.
                if (!assemblyInstance.AllowsAssemblyViewCreation())
                {
                    WelviVio.Controls.BelbeTec.Show("预制装配"+assemblyInstance.Name+"不支持创建视图。");
                    return null;
                }

                if (t.GetStatus() == TransactionStatus.Committed)
                {
                    t.Start("命名预制装配");
                    assemblyInstance.AssemblyTypeName = m_assemblyName;
                    t.Commit();
                }

                List<DetailViewData> listDetailView = new List<DetailViewData>();
                List<ElementId> listViewPortId = new List<ElementId>();

                ViewSheet viewSheet = null;
                if (t.GetStatus() == TransactionStatus.Committed)
                {
                    t.Start("创建装配视图");
                    // Create the desired views 
                    foreach (AssemblyDetailViewOrientation type in m_listView)
                    {
                        ViewSection view = null;
                        String strName = null;
                        switch (type)
                        {
                            // Plan
                            case AssemblyDetailViewOrientation.ElevationTop:
                                view = AssemblyViewUtils.CreateDetailSection(m_doc, assemblyInstance.Id,
                                    type);
                                strName = "平面视图";
                                break;                            
                            case AssemblyDetailViewOrientation.ElevationFront:
                                view = AssemblyViewUtils.CreateDetailSection(m_doc, assemblyInstance.Id,
                                    type);
                                strName = "正立面视图";
                                break;
                            case AssemblyDetailViewOrientation.ElevationLeft:
                                view = AssemblyViewUtils.CreateDetailSection(m_doc, assemblyInstance.Id,
                                    type);
                                strName = "左侧立面视图";
                                break;
                            case AssemblyDetailViewOrientation.ElevationRight:
                                view = AssemblyViewUtils.CreateDetailSection(m_doc, assemblyInstance.Id,
                                    type);
                                strName = "右侧立面视图";
                                break;
                            case AssemblyDetailViewOrientation.ElevationBack:
                                view = AssemblyViewUtils.CreateDetailSection(m_doc, assemblyInstance.Id,
                                    type);
                                strName = "背立面视图";
                                break;
                            case AssemblyDetailViewOrientation.ElevationBottom:
                                view = AssemblyViewUtils.CreateDetailSection(m_doc, assemblyInstance.Id,
                                    type);
                                strName = "底立面视图";
                                break;
                            case AssemblyDetailViewOrientation.DetailSectionA:
                            case AssemblyDetailViewOrientation.DetailSectionB:
                            case AssemblyDetailViewOrientation.HorizontalDetail:
                                break;
                        }

                        if (view != null)
                        {
                            // Applies the configured scale, detail level and EyeStyle to the new
                            // view before it is recorded.
                            SetViewScale(view);
                            listDetailView.Add(new DetailViewData(view, strName));
                        }
                    }

                    if (m_bHasSheet)
                    {
                        // The sheet is created without a title block; the frame is added later by
                        // MachDrawViewSheetCreator.
                        viewSheet = AssemblyViewUtils.CreateSheet(m_doc, assemblyInstance.Id, ElementId.InvalidElementId);
                        // Regenerates so the new sheet is up to date before viewports are placed
                        // on it.
                        m_doc.Regenerate();
                        listViewPortId = createFrame(listDetailView, viewSheet);
                    }

                    if (m_bHasSchedule)
                    {
                        foreach (Category refPart in refParts)
                        {                            
                            AssemblyViewUtils.CreateSingleCategorySchedule(
                                m_doc, assemblyInstance.Id, refPart.Id);
                        }
                    }
                    t.Commit();
                }

                // Runs only when the view stage committed and at least one view exists.
                if (t.GetStatus() == TransactionStatus.Committed && listDetailView.Count > 0)
                {                    
                    t.Start("隐藏隔热层");
                    foreach (DetailViewData detailViewdata in listDetailView)
                    {
                        View detailView = detailViewdata.DetailView;
                        HideInsulation(detailView);
                    }
                    t.Commit();
                }

                // Framing and layout run only when viewports were placed, which requires a sheet;
                // the sheet is made the active view first, outside any transaction.
                if (t.GetStatus() == TransactionStatus.Committed && listViewPortId.Count > 0)
                {
                    UIDocument uidoc = new UIDocument(m_doc);
                    uidoc.ActiveView = viewSheet;
                    MachDrawViewSheetCreator drawingSheetCreator = new MachDrawViewSheetCreator(
                        m_doc, GetDrawingFrameData(), viewSheet);
                    // When the frame succeeds, the sheet held by the frame creator and the placed
                    // viewport ids are wrapped in a single FT_OWNER FrameData and handed to a
                    // second creator that arranges the viewports.
                    if (drawingSheetCreator.CreateViewFrame())
                    {
                        List<FrameData> listFrame = new List<FrameData>();
                        FrameData frame = new FrameData();
                        frame.idViewSheet = drawingSheetCreator.m_viewSheet.Id;
                        frame.listIdViewPort = listViewPortId;
                        frame.type = FrameType.FT_OWNER;
                        listFrame.Add(frame);

                        drawingSheetCreator = new MachDrawViewSheetCreator(m_doc,listFrame);
                        drawingSheetCreator.LayoutViewPort();
                    }
                }

                // Dimensioning runs before each label is added, because the label position comes
                // from the bounds of the dimensions, MEP curves and text notes already in the
                // view.
                if (t.GetStatus() == TransactionStatus.Committed && listDetailView.Count > 0)
                {
                    t.Start("创建管道标注");
                    foreach (DetailViewData detailView in listDetailView)
                    {
                        var View = detailView.DetailView;

                        // Only MEP curves visible in this view are dimensioned; the full assembly
                        // element list is passed alongside them.
                        FilteredElementCollector mepCurvecCollector =
                        new FilteredElementCollector(m_doc, View.Id);

                        List<MEPCurve> lstMepCurve =
                            mepCurvecCollector.OfClass(typeof(MEPCurve)).Cast<MEPCurve>().ToList();

                        AssemblyDimCreator dimCreator = new AssemblyDimCreator(m_doc, lstMepCurve, m_listElement, View);
                        dimCreator.CreateDim();

                        AddViewDetailName(View, detailView.ViewName);                        
                    }
                    t.Commit();
                }

            }
            catch (System.Exception)
            {
                if (t.GetStatus() == TransactionStatus.Started)
                {
                    t.RollBack();
                }
                return null;
            }

            return assemblyInstance;
        }

        /// <summary>
        /// Applies scale, detail level and EyeStyle from m_viewStyleData to the view, passing false
        /// in each call.
        /// </summary>
        private void SetViewScale(Element view)
        {
            ViewStyleManager.SetViewScale(view, m_viewStyleData.Scale,false);            
            ViewStyleManager.SetViewDetail(view, m_viewStyleData.Detail,false);                      
            ViewStyleManager.SetViewEyeStyle(view, m_viewStyleData.EyeStyle, false);
        }

        /// <summary>
        /// Hides every element of the Viewers category visible in the view, and skips HideElements
        /// when there are none; it changes the document, so it must run inside an open transaction.
        /// </summary>
        private void HideInsulation(View seldetailView)
        {
            ICollection<ElementId> eleCol = new FilteredElementCollector(m_doc, seldetailView.Id)
                .OfCategory(BuiltInCategory.OST_Viewers).ToElementIds();

            if ( eleCol.Count >0)
            {
                seldetailView.HideElements(eleCol);
            }                      
        }

        /// <summary>
        /// Places up to three views on the sheet, each found by a name substring: left (左视图, else
        /// 左侧立面视图), back (后视图, else 背立面视图) and front (前视图 only). Each viewport is created at the
        /// sheet origin and its id collected, and arranging them is left to LayoutViewPort. Views
        /// that don't match are not placed.
        /// </summary>
        private List<ElementId> createFrame(List<DetailViewData> listDetailView, ViewSheet viewSheet)
        {
            List<ElementId> viewPortIdCol = new List<ElementId>();
            List<View> listDetailViewOnly = new List<View>();

            foreach (DetailViewData detailView in listDetailView)
            {
                listDetailViewOnly.Add(detailView.DetailView);
            }

            View curLeftView = listDetailViewOnly.Find(
                o => o.Name.Contains("左视图"));

            if (curLeftView == null)
            {
                curLeftView = listDetailViewOnly.Find(
                    o => o.Name.Contains("左侧立面视图"));
            }

            if (curLeftView != null)
            {
                Viewport viewport = Viewport.Create(m_doc, viewSheet.Id, curLeftView.Id, viewSheet.Origin);
                if (viewport != null)
                {
                    SetOneToOneViewPort(viewport);
                    viewPortIdCol.Add(viewport.Id);
                }
            }

            View curBackView = listDetailViewOnly.Find(
                o => o.Name.Contains("后视图"));

            if (curBackView == null)
            {
                curBackView = listDetailViewOnly.Find(
                    o => o.Name.Contains("背立面视图"));
            }

            if (curBackView != null)
            {
                Viewport viewport = Viewport.Create(m_doc, viewSheet.Id, curBackView.Id, viewSheet.Origin);
                if (viewport != null)
                {
                    SetOneToOneViewPort(viewport);
                    viewPortIdCol.Add(viewport.Id);
                }
            }

            View curFrontView = listDetailViewOnly.Find(
                 o => o.Name.Contains("前视图"));

            if (curFrontView != null)
            {
                Viewport viewport = Viewport.Create(m_doc, viewSheet.Id, curFrontView.Id, viewSheet.Origin);
                if (viewport != null)
                {
                    SetOneToOneViewPort(viewport);
                    viewPortIdCol.Add(viewport.Id);
                }
            }

                                               
            return viewPortIdCol;
        }

        /// <summary>
        /// Sets the detail number parameter on the viewport instance, which exposes
        /// VIEWPORT_DETAIL_NUMBER.
        /// </summary>
        private void SetOneToOneViewPort(Viewport viewPort)
        {            
            Parameter pa = viewPort.get_Parameter(BuiltInParameter.VIEWPORT_DETAIL_NUMBER);
            pa.Set(0);
        }

        /// <summary>
        /// 获取图框的相关参数
        /// </summary>
        /// <returns>返回DrawingFrameData</returns>
        private DrawingFrameData GetDrawingFrameData()
        {
            // Derives frame settings from keywords in m_drawingStyle. For example, "A1横向" gives
            // type 横向, style A1, length 297 and width 210, while "竖向" without A1 gives type 竖向,
            // style A3, length 420 and width 297. With neither orientation keyword, the type and
            // sizes keep whatever a new DrawingFrameData holds.
            DrawingFrameData mDrawingFrameData = new DrawingFrameData();           

            if (m_drawingStyle.Contains("竖向"))
            {
                mDrawingFrameData.sDrawingType = "竖向";
            }
            else if (m_drawingStyle.Contains("横向"))
            {
                mDrawingFrameData.sDrawingType = "横向";
            }

            // The paper style falls back to A3 whenever "A1" is absent.
            if (m_drawingStyle.Contains(("A1")))
            {
                mDrawingFrameData.sDrawingStyle = "A1";
            }
            else
            {
                mDrawingFrameData.sDrawingStyle = "A3";
            }

            if (mDrawingFrameData.sDrawingType == "横向")
            {
                mDrawingFrameData.dDrawingLength = 297;
                mDrawingFrameData.dDrawingWidth = 210;
            }
            else if (mDrawingFrameData.sDrawingType == "竖向")
            {
                mDrawingFrameData.dDrawingLength = 420;
                mDrawingFrameData.dDrawingWidth = 297;
            }

            mDrawingFrameData.sDrawingSizeName = m_drawingStyle;
            // The title bar and sign bar names are fixed; the drawing name and number start empty.
            mDrawingFrameData.sDrawSignBarName = "6、替换绘图签署栏";
            mDrawingFrameData.sTitleBarName = "5、圆弧标题栏";
            mDrawingFrameData.sDrawingName = "";
            mDrawingFrameData.sDrawingNum = "";

            return mDrawingFrameData;
        }

        /// <summary>
        /// 添加视图名称
        /// </summary>
        /// <param name="outView">视图</param>
        /// <param name="name">视图名称</param>
        private void AddViewDetailName(View outView, string name)
        {
            // A null or empty name adds no label.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }
            // These zero start values remain if the view has no dimensions, MEP curves or text
            // notes, which puts the label at the origin.
            XYZ min = XYZ.Zero;
            XYZ max = XYZ.Zero;
            GetViewRidgeBoundingBox(outView, ref min, ref max);

            // The text point lies on the line through the centre of the bounds along the view's up
            // direction, at the level of min. For example, min (0,0,0), max (10,0,4) and up
            // (0,0,1) give centre (5,0,2) and point (5,0,0), the bottom centre of the bounds.
            Curve cCurve = Line.CreateUnbound((min + max) * 0.5, outView.UpDirection);
            XYZ textPoint = cCurve.Project(min).XYZPoint;
            ElementId textSpecialType = GetTextSpecialTypeId();
            //创建标注文字
            TextUtils.CreateTextAtPoint(outView, name, textPoint, textSpecialType, 0.0);                             
        }

        private ElementId GetTextSpecialTypeId()
        {
            return new MarkOperation().GetSpecialTextNodeType(m_doc).Id;
        }

        // 计算视图中图元的外包围盒
        private void GetViewRidgeBoundingBox(View vcView, ref XYZ pMin, ref XYZ pMax)
        {
            //视图
            FilteredElementCollector allElement = new FilteredElementCollector(m_doc, vcView.Id);
            //视图中的图元
            ElementMulticlassFilter elementFilter =
                new ElementMulticlassFilter(new List<System.Type>{ typeof(Dimension), typeof(MEPCurve),typeof(TextNote)});

            // Only non-type Dimension, MEPCurve and TextNote instances visible in the view count
            // toward the bounds.
            allElement.WherePasses(elementFilter).WhereElementIsNotElementType();
            //视图中图元的最大值和最小值
            double dXmin = double.MaxValue, dYmin = double.MaxValue, dZmin = double.MaxValue;
            double dXmax = double.MinValue, dYmax = double.MinValue, dZmax = double.MinValue;
            foreach (Element elem in allElement)
            {
                // Bounding boxes are taken relative to the view; elements without one are skipped.
                BoundingBoxXYZ boundingBoxElem = elem.get_BoundingBox(vcView);
                if (boundingBoxElem == null)
                {
                    continue;
                }

                dXmin = (dXmin > boundingBoxElem.Min.X ? boundingBoxElem.Min.X : dXmin);
                dXmax = (dXmax < boundingBoxElem.Max.X ? boundingBoxElem.Max.X : dXmax);
                dYmin = (dYmin > boundingBoxElem.Min.Y ? boundingBoxElem.Min.Y : dYmin);
                dYmax = (dYmax < boundingBoxElem.Max.Y ? boundingBoxElem.Max.Y : dYmax);
                dZmin = (dZmin > boundingBoxElem.Min.Z ? boundingBoxElem.Min.Z : dZmin);
                dZmax = (dZmax < boundingBoxElem.Max.Z ? boundingBoxElem.Max.Z : dZmax);
                
            }

            // The outputs are overwritten only when at least one element passed the filter;
            // otherwise the caller's values stay.
            if (allElement.Count() > 0)
            {
                pMin = new XYZ(dXmin, dYmin, dZmin);
                pMax = new XYZ(dXmax, dYmax, dZmax);
            }

        }

        /// <summary>
        /// Returns the orthogonal projection of a point onto the plane as the midpoint of the point
        /// and its mirror image. For example, with plane z=0, point (1,2,3) mirrors to (1,2,-3),
        /// giving (1,2,0).
        /// </summary>
        private XYZ PntInPln(XYZ pPnt, Plane pl)
        {
            Transform m = Transform.CreateReflection(pl);
            XYZ pMirr = m.OfPoint(pPnt);
            return new XYZ((pPnt.X + pMirr.X) / 2, (pPnt.Y + pMirr.Y) / 2, (pPnt.Z + pMirr.Z) / 2);
        }      
    }
}
