/*
 * Static helpers for a Revit add-in that previews and locates openings in walls and floors. They
 * draw preview geometry (sketch planes, four-sided model line loops, full circles) in a named line
 * style, find elements across the host document and its loaded links, intersect vertical lines
 * with the upward faces of floors, and measure angles between a pipe direction and a wall. Each
 * method that edits the model opens, commits or rolls back its own Transaction, so a caller must
 * not hold another transaction open on the same document. PreviewOpening and DoubleClick2Location
 * share the static UniqueId field, which lets each new preview delete the one drawn before it.
 * Many methods signal failure by returning false, null or -1 instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using System.Text.RegularExpressions;
using Autodesk.Revit.Attributes;
using SeltaZo.DataEnum;
using Assist;
using Autodesk.Revit.UI;
using SeltaZo.DbOpening;
using SeltaZo.OpeningProfile;
using NorvaDor;
using WelviVio.Revit;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
namespace SeltaZo.Public
{
    /// <summary>
    /// All members are static and the class keeps no instance state; the only shared state is the
    /// preview UniqueId field below.
    /// </summary>
    public class CommonInterface
    {
        /// <summary>
        /// UniqueId of the last preview element made by PreviewOpening. Being static, it outlives a
        /// single command. PreviewOpening deletes the element it names before drawing a new one,
        /// and it is only replaced when a new preview element is actually created. After a failed
        /// preview it still names the old, already deleted element, which GetElement then no longer
        /// finds.
        /// </summary>
        private static string strPreViewDbOpeningUniqueId;

        // 模拟按键
        [DllImport("user32.dll", EntryPoint = "keybd_event", CharSet = CharSet.Auto)]
        public static extern void keybd_event(System.Byte bVk, System.Byte bScan, int dwFlags, int dwExtraInfo);

        // 向窗口发送消息
        [DllImport("user32.dll", EntryPoint = "SendMessageA", CharSet = CharSet.Auto)]
        public static extern int SendMessage(IntPtr hwnd, int wMsg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Builds a sketch plane from a normal and an origin inside its own transaction. The ref
        /// argument receives the new plane before the commit. On any exception the transaction is
        /// rolled back and false is returned, so a caller should use sketchPlane only when the
        /// result is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CreateSketchPlane(Document doc, XYZ normal, XYZ ori, ref SketchPlane sketchPlane)
        {
            using (Transaction transaction = new Transaction(doc, "CreatePlane"))
            {
                try
                {
                    transaction.Start();
                    Plane plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(normal, ori);
                    sketchPlane = SketchPlane.Create(doc, plane);
                    transaction.Commit();
                    return true;
                }
                catch (Exception)
                {
                    transaction.RollBack();
                    return false;
                }
            }
        }
        /// <summary>
        /// 创造模型线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CreateModelLine(List<XYZ> lstPt, Document doc, SketchPlane sketchPlane, ref List<ElementId> lstElemId, ElementId elemId)
        {
            // Exactly four corner points are required; any other count returns false before a
            // transaction is opened.
            if (lstPt.Count != 4) { return false; }
            using (Transaction transaction = new Transaction(doc, "CreateModelLine"))
            {
                try
                {
                    transaction.Start();
                    // The edges close the loop in input order, 0→1→2→3→0, so the points must run
                    // around the outline rather than crosswise, or the edges would cross.
                    // Line.CreateBound throws for points closer than Revit's short-curve
                    // tolerance, and that ends in the rollback below.
                    Line line1 = Line.CreateBound(lstPt[0], lstPt[1]);
                    Line line2 = Line.CreateBound(lstPt[1], lstPt[2]);
                    Line line3 = Line.CreateBound(lstPt[2], lstPt[3]);
                    Line line4 = Line.CreateBound(lstPt[3], lstPt[0]);
                    var modelCurve1 = doc.Create.NewModelCurve(line1, sketchPlane) as ModelLine;
                    var modelCurve2 = doc.Create.NewModelCurve(line2, sketchPlane) as ModelLine;
                    var modelCurve3 = doc.Create.NewModelCurve(line3, sketchPlane) as ModelLine;
                    var modelCurve4 = doc.Create.NewModelCurve(line4, sketchPlane) as ModelLine;
                    // elemId should be the Id of a GraphicsStyle, such as one returned by
                    // GetLineStyle; the same style is applied to all four curves.
                    var peviewStyleElem = doc.GetElement(elemId);
                    modelCurve1.LineStyle = peviewStyleElem;
                    modelCurve2.LineStyle = peviewStyleElem;
                    modelCurve3.LineStyle = peviewStyleElem;
                    modelCurve4.LineStyle = peviewStyleElem;
                    // Ids are appended to the caller's list without clearing it, so repeated calls
                    // accumulate every curve created.
                    lstElemId.Add(modelCurve1.Id);
                    lstElemId.Add(modelCurve2.Id);
                    lstElemId.Add(modelCurve3.Id);
                    lstElemId.Add(modelCurve4.Id);

                    transaction.Commit();
                    return true;
                }
                catch (Exception)
                {
                    // On failure the transaction is rolled back, so no curve created before the
                    // exception stays in the model.
                    transaction.RollBack();
                    return false;
                }
            }
        }
        /// <summary>
        /// Draws one full-circle model curve of the given radius, centred on the plane's origin.
        /// The curve goes on a new sketch plane made from that plane in the same transaction, and
        /// its Id is appended to lstElemId.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CreateModelCurve(double radius, Document doc, Plane plane, ref List<ElementId> lstElemId, ElementId elemId)
        {
            using (Transaction transaction = new Transaction(doc, "CreateModelCurve"))
            {
                try
                {
                    transaction.Start();
                    SketchPlane sketchPlane = SketchPlane.Create(doc, plane);
                    if (null == sketchPlane){ transaction.RollBack(); return false;}
                    // A full circle of the radius passed in.
                    Arc arc = Arc.Create(plane, radius, 0, Math.PI*2);
                    // Each call creates its own sketch plane, so the plane and the circle are
                    // committed together or rolled back together.
                    var modelCurve1 = doc.Create.NewModelCurve(arc, sketchPlane) as ModelArc;
                    var peviewStyleElem = doc.GetElement(elemId);
                    modelCurve1.LineStyle = peviewStyleElem;
                    lstElemId.Add(modelCurve1.Id);
                    transaction.Commit();
                    return true;
                }
                catch (Exception)
                {
                    transaction.RollBack();
                    return false;
                }
            }
        }
        /// <summary>
        /// 得到绿色预览线样式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetPreViewStyle(ref GraphicsStyle greenGraphicsStyle, Document doc)
        {
            // Uses pure green (0,255,0) and line weight 5 under a fixed subcategory name.
            // GetLineStyle sets colour and weight only when it first creates that subcategory, so
            // changing these values here does not alter a subcategory that already exists in the
            // document.
            greenGraphicsStyle = GetLineStyle(doc, "开洞预览样式", new Color(0,255,0), 5);
        }
        /// <summary>
        /// 获取线样式
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GraphicsStyle GetLineStyle(Document doc, string strLineTypeName, Autodesk.Revit.DB.Color color, int iLineWeight = 5)
        {
            // Finds or creates a subcategory of the built-in Lines category with the given name,
            // then returns the GraphicsStyle of that name. It returns null when the document has
            // no Lines category, when creating the subcategory fails, or when no style with the
            // name is found.
            Category lineCategory = doc.Settings.Categories[BuiltInCategory.OST_Lines];
            if (lineCategory == null)
            {
                return null;
            }

            // Colour and weight are applied only when the subcategory is new; an existing one with
            // this name is used as it is.
            if (!lineCategory.SubCategories.Contains(strLineTypeName))
            {
                using (Autodesk.Revit.DB.Transaction newLayerTrans = new Autodesk.Revit.DB.Transaction(doc, "CreateNEWLayerTransaction"))
                {
                    try
                    {
                        newLayerTrans.Start();
                        Category myLayer = doc.Settings.Categories.NewSubcategory(lineCategory, strLineTypeName);
                        myLayer.LineColor = color;
                        myLayer.SetLineWeight(iLineWeight, GraphicsStyleType.Projection);
                        newLayerTrans.Commit();
                    }
                    catch (Exception)
                    {
                        // The failure may come from Start or Commit as well as from the
                        // subcategory calls, so rollback is attempted only while the transaction
                        // is actually open.
                        if (newLayerTrans != null && newLayerTrans.HasStarted() && !newLayerTrans.HasEnded())
                        {
                            newLayerTrans.RollBack();
                        }
                        return null;
                    }
                }
            }

            // Every GraphicsStyle in the document is scanned, and names are compared with
            // string.CompareTo, which is case-sensitive. The first style whose name matches is
            // returned, whether its subcategory was just created or already existed.
            foreach (Autodesk.Revit.DB.Element e in new FilteredElementCollector(doc).OfClass(typeof(GraphicsStyle)))
            {
                GraphicsStyle gs = e as GraphicsStyle;
                if (gs != null)
                {
                    var ggs = gs.Name as string;
                    if (ggs.CompareTo(strLineTypeName) == 0)
                    {
                        return gs;
                    }

                }
            }
            return null;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetView3DChanged(UIDocument uiDoc)
        {
            // Runs three DBOper3DView steps on one view in order. GetHY3DView fetches the view,
            // which is then passed by reference to SetViewStyle and then to SetViewCutVisible, so
            // either call may replace the view object that the next one receives.
            var view3d = DBOper3DView.GetHY3DView(uiDoc);
            DBOper3DView.SetViewStyle(ref view3d, uiDoc);
            DBOper3DView.SetViewCutVisible(ref view3d, uiDoc.Document);
        }
        /// <summary>
        /// 预览开洞
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void PreviewOpening(Document document, DbOpeningBase dbOpeningBase, ref Autodesk.Revit.DB.Element modelGroupInstance)
        {
            // The previous preview element is deleted first, in its own transaction, so it is
            // removed before the next one is drawn. A failure in this step is swallowed and the
            // new preview is still attempted.
            using (Transaction registerTransaction = new Transaction(document, "PreviewOpening"))
            {
                try
                {
                    registerTransaction.Start();
                    if (strPreViewDbOpeningUniqueId != null)
                    {
                        Autodesk.Revit.DB.Element previewElement = document.GetElement(strPreViewDbOpeningUniqueId);
                        if (previewElement != null)
                        {
                            document.Delete(previewElement.Id);
                        }
                    }
                    registerTransaction.Commit();
                }
                catch
                {
                    registerTransaction.RollBack();
                }
            }
            GraphicsStyle greenGraphicsStyle = null;
            // The preview boundary uses its own subcategory in red (255,0,0) with line weight 10.
            // If that style cannot be obtained, the method returns before the profile is touched.
            greenGraphicsStyle = GetLineStyle(document, "开洞预览边界样式", new Autodesk.Revit.DB.Color(255, 0, 0), 10);
            if (null == greenGraphicsStyle) { return; };
            // The extension distance is raised by 0.1 only while the preview instance is built and
            // lowered again afterwards. The preview is therefore built from a value 0.1 larger
            // than the stored one, and the stored profile ends as it began.
            dbOpeningBase.m_profile.m_dExtendDist += 0.1;
            // 100 / 304.8 converts 100 mm to Revit's internal feet (304.8 mm per foot), about
            // 0.328 ft.
            PreViewScene previewScene = new PreViewScene(document,
                greenGraphicsStyle.Id, 100 / 304.8);
            Autodesk.Revit.DB.Element ele = null;
            dbOpeningBase.CreateOpeningPreviewInstance(out ele, previewScene);
            if (ele != null)
            {
                // Only a newly created element updates the stored UniqueId, which the next call
                // uses for the deletion above.
                strPreViewDbOpeningUniqueId = ele.UniqueId;
            }
            dbOpeningBase.m_profile.m_dExtendDist -= 0.1;
        }
        /// <summary>
        /// 双击定位
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DoubleClick2Location(DbOpeningBase dbOpeningBase, UIDocument uiDoc)
        {
            // Previews the opening's model group, selects it, and zooms the active view onto it.
            // When m_idModelGroup is null, nothing is previewed or selected and geomInstance stays
            // null, so the zoom is skipped as well. A group Id that no longer resolves makes the
            // method return at once.
            Autodesk.Revit.DB.Element geomInstance = null;
            List<Autodesk.Revit.DB.Element> selElemIds = new List<Autodesk.Revit.DB.Element>();

            if (dbOpeningBase.m_idModelGroup != null)
            {
                geomInstance = uiDoc.Document.GetElement(dbOpeningBase.m_idModelGroup);
                if (geomInstance == null) { return; }

                PreviewOpening(uiDoc.Document, dbOpeningBase, ref geomInstance);
                selElemIds.Add(geomInstance);
                RevitVersionFuncs.SetSelection(uiDoc.Selection, selElemIds);
            }
            UIView uiView = null;
            // The UIView matching the active view is looked up because zooming is done through
            // UIView rather than through View.
            foreach (var uiview in uiDoc.GetOpenUIViews())
            {
                if (uiview.ViewId.Equals(uiDoc.ActiveView.Id)){ uiView = uiview ; break;}
            }

            if (geomInstance != null)
            {
                // The box is taken in the active view. For example, min (0,0,0) and max (3,4,0)
                // give the diagonal unit vector (0.6,0.8,0). Moving each corner 7 ft outward along
                // it yields (-4.2,-5.6,0) and (7.2,9.6,0), which leaves a margin around the group.
                BoundingBoxXYZ box = geomInstance.get_BoundingBox(uiDoc.Document.ActiveView);

                XYZ min = box.Min;
                XYZ max = box.Max;

                XYZ unitNormalize = (max - min).Normalize();
                min += unitNormalize.Negate() * 7.0;
                max += unitNormalize * 7.0;

                uiView.ZoomAndCenterRectangle(min, max);
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetSectionBoxToOpening(Document document, DbOpeningBase dbOpeningBase, BoundingBoxXYZ BoundingBoxXYZ)
        {
            // Rewrites the active 3D view's section box so its top lies 0.5 ft above the top of
            // the opening, all in one transaction. When the active view is not a 3D view, the
            // method returns before Start, and the using block disposes the unstarted transaction.
            using (Transaction registerTransaction = new Transaction(document, "KaiTongDingWei"))
            {
                try
                {
                    View3D view3D = document.ActiveView as Autodesk.Revit.DB.View3D;
                    if (view3D == null) { return; }
                    registerTransaction.Start();
                    // The box is switched off before it is read and edited, then switched on again
                    // once the new bounds are set.
                    if (view3D.IsSectionBoxActive)
                    {
                        view3D.IsSectionBoxActive = false;
                    }
                    BoundingBoxXYZ boundingBoxXYZ = view3D.GetSectionBox();
                    // The section box's Max is in the box's own coordinates. It is moved into
                    // model coordinates here so its Z can be set from the opening position, and
                    // moved back with the inverse transform before use.
                    Transform transform = boundingBoxXYZ.Transform;
                    XYZ xYZ0 = dbOpeningBase.m_profile.m_position;
                    XYZ max = boundingBoxXYZ.Max;
                    max = transform.OfPoint(max);
                    double dOffset = 0.5;
                    // The new top is the position Z plus an amount above it, plus 0.5 ft. That
                    // amount is half of m_dHostWidth for a floor, half the cut diameter or cut
                    // height for round and rectangular profiles, and the full m_dHeight for
                    // OpeningProfileEquipRect. For example, position Z 10 ft and a cut diameter of
                    // 1 ft give 10 + 0.5 + 0.5 = 11 ft. Other profile types keep the existing top.
                    if (dbOpeningBase.m_eHostObject == EHostObject.eStruFloor)
                    {
                        // 如果为楼板，则根据实际楼板厚度来定位
                        double zZValue = xYZ0.Z + dbOpeningBase.m_dHostWidth / 2.0 + dOffset;
                        max = new XYZ(max.X, max.Y, zZValue);
                    }                    
                    else
                    {
                        var profile = dbOpeningBase.m_profile;
                        if(profile is OpeningProfileCircle)
                        {
                            OpeningProfileCircle pro = profile as OpeningProfileCircle;
                            double zZValue = xYZ0.Z + pro.m_dCutDiameter / 2.0 + dOffset;
                            max = new XYZ(max.X, max.Y, zZValue);
                        }
                        else if (profile is OpeningProfileRect)
                        {
                            OpeningProfileRect pro = profile as OpeningProfileRect;
                            double zZValue = xYZ0.Z + pro.m_cutHeight / 2.0 + dOffset;
                            max = new XYZ(max.X, max.Y, zZValue);
                        }
                        else if (profile is OpeningProfileEquipRect)
                        {
                            OpeningProfileEquipRect pro = profile as OpeningProfileEquipRect;
                            double zZValue = xYZ0.Z + pro.m_dHeight + dOffset;
                            max = new XYZ(max.X, max.Y, zZValue);
                        }
                    }
                    max = transform.Inverse.OfPoint(max);
                    XYZ newMax = max;
                    var min = boundingBoxXYZ.Min;
                    // The loops compare against the BoundingBoxXYZ parameter, not the section box
                    // read above. If the parameter's minimum lies beyond the new max in X or Y,
                    // that coordinate of max becomes the parameter's maximum plus 100 ft.
                    // Likewise, min is pushed 100 ft below the parameter's minimum in X, Y and Z.
                    // Each reassignment moves past the compared bound whenever the parameter's Max
                    // is not below its Min, so each loop body then runs at most once.
                    double factor = 100;
                    while (BoundingBoxXYZ.Min.X > max.X)
                    {
                        newMax = max = new XYZ(BoundingBoxXYZ.Max.X + factor, max.Y, max.Z);
                    }
                    while (BoundingBoxXYZ.Min.Y > max.Y)
                    {
                        newMax = max = new XYZ(max.X, BoundingBoxXYZ.Max.Y + factor, max.Z);
                    }

                    while (BoundingBoxXYZ.Max.X < min.X)
                    {
                        min = new XYZ(BoundingBoxXYZ.Min.X - factor, min.Y, min.Z);
                    }
                    while (BoundingBoxXYZ.Max.Y < min.Y)
                    {
                        min = new XYZ(min.X, BoundingBoxXYZ.Min.Y - factor, min.Z);
                    }
                    while (BoundingBoxXYZ.Max.Z < min.Z)
                    {
                        min = new XYZ(min.X, min.Y, BoundingBoxXYZ.Min.Z - factor);
                    }
                    boundingBoxXYZ.Max = newMax;
                    boundingBoxXYZ.Min = min;
                    view3D.SetHYSectionBox(boundingBoxXYZ);
                    view3D.IsSectionBoxActive = true;
                    registerTransaction.Commit();
                }
                catch (Exception)
                {
                    registerTransaction.RollBack();
                }
            }
        }
        /// <summary>
        /// 获取链接文件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<Document> GetLinkDocs(Document doc)
        {
            try
            {
                // Collects the loaded document behind every link instance in doc; an instance
                // whose link is not loaded gives a null document and is skipped. A linked file
                // placed several times is added once per instance. Any exception yields null
                // rather than a partial list.
                List<Document> lstLinkDoc = new List<Document>();
                FilteredElementCollector links = new FilteredElementCollector(doc);
                links = links.OfClass(typeof(RevitLinkInstance)).WhereElementIsNotElementType();

                List<RevitLinkInstance> insLinks = links.Cast<RevitLinkInstance>().ToList();
                foreach (RevitLinkInstance ins in insLinks)
                {
                    Document linkDoc = ins.GetLinkDocument();
                    if (linkDoc != null)
                    {
                        lstLinkDoc.Add(linkDoc);
                    }
                }
                return lstLinkDoc;
            }
            catch (Exception)
            {
                return null;
            }            
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<RevitLinkInstance> GetLinkRevitIns(Document doc)
        {
            try
            {
                // Returns link instances that have a loaded link document. An instance is skipped
                // when one already kept has the same Document.PathName, and any exception yields
                // null.
                FilteredElementCollector links = new FilteredElementCollector(doc);
                links = links.OfClass(typeof(RevitLinkInstance)).WhereElementIsNotElementType();

                List<RevitLinkInstance> insLinks = links.Cast<RevitLinkInstance>().ToList();
                List<RevitLinkInstance> realInsLinks = new List<RevitLinkInstance>();
                foreach (RevitLinkInstance ins in insLinks)
                {
                    Document linkDoc = ins.GetLinkDocument();
                    if (linkDoc != null)
                    {
                        // 添加过滤重复链接文件
                        bool isExist = false;
                        for (int i = 0;i< realInsLinks.Count;i++)
                        {
                            if (realInsLinks[i].Document.PathName == ins.Document.PathName)
                            {
                                isExist = true;
                                break;
                            }
                        }
                        if (!isExist){ realInsLinks.Add(ins);}
                    }
                }
                return realInsLinks;
            }
            catch (Exception)
            {
                return null;
            }
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Autodesk.Revit.DB.Element GetElemByUniqueId(Document doc, string uniqueId)
        {
            // All loaded link documents are searched first and doc itself last. The first document
            // holding the UniqueId wins, so the element returned may come from a linked model
            // rather than from doc.
            List<Document> lstDoc = GetLinkDocs(doc);
            lstDoc.Add(doc);
            foreach (Document tmpDoc in lstDoc)
            {
                var ele = tmpDoc.GetElement(uniqueId);
                if (ele != null)
                {
                    return ele;
                }
            }
            
            return null;
        }
        /// <summary>
        /// 查询墙的定位线：弧墙返回曲线，直墙返回朝向
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int GetArcWallCurve(Document doc, string uniqueId, ref Autodesk.Revit.DB.Curve curve, ref XYZ normal)
        {
            // Returns 1 when the wall's location curve is an Arc, and sets curve. Returns 0 when
            // it is a Line, and sets normal to the wall's unit Orientation. Returns -1 when no
            // wall is found under uniqueId or its location is another curve type. Only one ref
            // argument is written per call; the other keeps the caller's value.
            Autodesk.Revit.DB.Element ele = GetElemByUniqueId(doc, uniqueId);
            if (ele == null){ return -1; }
            Wall arcWall = ele as Wall;
            if (null == arcWall) { return -1; }
            var arcCurve = (arcWall.Location as LocationCurve).Curve;
            // The wall may come from a linked document through GetElemByUniqueId. The UniqueId
            // comparison requires that the found element carries exactly the requested id.
            if (arcCurve is Arc && arcWall.UniqueId == uniqueId)
            {
                curve = arcCurve;
                return 1;
            }
            else if (arcCurve is Autodesk.Revit.DB.Line && arcWall.UniqueId == uniqueId)
            {
                normal = arcWall.Orientation.Normalize();
                return 0;
            }
            return -1;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetUpwardIntersectFaces(Floor floor, ref List<Face> faces, Curve lineEnd)
        {
            try
            {
                // Collects faces of the floor's solids that the curve overlaps and whose normal,
                // at the first hit, lies less than 90° from +Z. The options ask for references and
                // Fine detail level. If an exception occurs, faces already found stay in the list
                // although false is returned.
                Autodesk.Revit.DB.Options options = new Autodesk.Revit.DB.Options();
                options.ComputeReferences = true;
                options.DetailLevel = ViewDetailLevel.Fine;

                IEnumerator<GeometryObject> enumerator = floor.get_Geometry(options).GetEnumerator();
                while (enumerator.MoveNext())
                {
                    GeometryObject current = enumerator.Current;
                    if (current is Solid)
                    {
                        // 选择与曲线相交且法向朝上的面
                        foreach (Face query in ((current as Solid).Faces))
                        {
                            IntersectionResultArray results = null;
                            if (SetComparisonResult.Overlap == query.Intersect(lineEnd, out results))
                            {
                                // Only the first intersection result is used to evaluate the face
                                // normal.
                                UV uvPoint = results[0].UVPoint;
                                XYZ normal = query.ComputeNormal(uvPoint);
                                // For example, a floor's top face has normal (0,0,1), at angle 0
                                // to +Z, and is kept; its bottom face has normal (0,0,-1), at
                                // angle π, and is dropped.
                                if (Geometry.LessThan(XYZ.BasisZ.AngleTo(normal.Normalize()), Math.PI / 2.0))
                                {
                                    faces.Add(query);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获得曲线与楼板的交点
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<XYZ> GetCvIntersect2FloorPoints(Curve cv, Autodesk.Revit.DB.Element elem)
        {
            // For a Floor, returns the points where the line meets each upward-facing face, in
            // face order. It returns null when no upward face is hit, when cv is not a Line, when
            // any face intersection fails, or when no point is found. For any element that is not
            // a Floor, it returns an empty list rather than null.
            List<XYZ> lstPoint = new List<XYZ>();
            try
            {
                if (elem is Floor)
                {
                    Floor floor = elem as Floor;
                    List<Face> lstFace = new List<Face>();
                    if (!GetUpwardIntersectFaces(floor, ref lstFace, cv) || lstFace.Count == 0) { return null; }
                    var hostCurve = cv as Autodesk.Revit.DB.Line;
                    if (hostCurve == null) { return null;}
                    foreach (var face in lstFace)
                    {
                        if (!GetFaceIntersectPoints(face, hostCurve, ref lstPoint))
                        {
                            return null;
                        }
                    }
                    if (lstPoint.Count == 0) { return null;}
                }
            }
            catch (Exception)
            {
                return null;
            }
            return lstPoint;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static bool GetFaceIntersectPoints(Face planarFace,
            Curve hostCurve,
            ref List<XYZ> lstPoint)
        {
            try
            {
                // Every result is appended to the shared list. True is returned even when the face
                // and curve are disjoint and nothing is added; false only signals an exception.
                IntersectionResultArray results = new IntersectionResultArray();
                SetComparisonResult setRes = planarFace.Intersect(hostCurve, out results);
                if (setRes != SetComparisonResult.Disjoint)
                {
                    if (results != null && !results.IsEmpty)
                    {
                        // 一般会有一个点返回
                        for (int a = 0; a < results.Size; a++)
                        {
                            lstPoint.Add(results[a].XYZPoint);
                        }                        
                    }
                }
            }
            catch(Exception)
            {
                return false;
            }            
            return true;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetOpeningPosition(XYZ pt, Autodesk.Revit.DB.Element elem)
        {
            // 获得曲线
            var curveEnd = Line.CreateUnbound(pt, XYZ.BasisZ);
            if (curveEnd == null) { return null; }
            // The vertical unbounded line through pt is intersected with the floor, and the first
            // point found is returned. That point comes from the first upward face in geometry
            // order, not necessarily the highest face. Null means no upward face lies on that
            // vertical line, or elem is not a Floor.
            var lstPoint = CommonInterface.GetCvIntersect2FloorPoints(curveEnd, elem);

            if (lstPoint == null || lstPoint.Count == 0) {
                return null;
            }

            return lstPoint[0];
        }
        /// <summary>
        /// 获得模型线方向
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetCurveOritation(XYZ location, Curve curve, ref XYZ normal)
        {
            try
            {
                // Projects the point onto the curve, takes the tangent there as the BasisX of the
                // first-derivative transform, and turns it into a horizontal normal. Null inputs,
                // a failed projection or an exception give false, with normal left untouched.
                if (null == location || curve == null)
                {
                    return false;
                }

                //点到曲线投影
                IntersectionResult result = curve.Project(location);

                if (result == null)
                {
                    return false;
                }

                double parameter = result.Parameter;

                Transform transform = curve.ComputeDerivatives(parameter, false);

                // Z × tangent turns the tangent 90° counter-clockwise in plan, so a tangent along
                // +X gives (0,1,0). Only the horizontal part of the tangent contributes, since its
                // Z part is parallel to BasisZ.
                normal = XYZ.BasisZ.CrossProduct(transform.BasisX).Normalize();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void KeyEsc(IntPtr handle)
        {
            // SendMessage returns only after the focus message is handled, so focus is set before
            // the key events are queued. In keybd_event, flag 0 is key-down and flag 2 is the
            // Win32 key-up flag, so the two calls form one complete keystroke.
            System.Byte keyCode = 0x1B; //代表Esc按键
            int extralnfo = 0;
            int press = 0;
            int release = 2;
            //设置窗口焦点
            int WM_SETFOCUS = 0x0007;
            SendMessage(handle, WM_SETFOCUS, System.IntPtr.Zero, System.IntPtr.Zero); //使指定句柄窗口获得焦点.
            keybd_event(keyCode, 0, press, extralnfo);                                //发送Esc按键按下信息
            keybd_event(keyCode, 0, release, extralnfo);                              //发送Esc按键释放信息
        }

        /// <summary>
        /// 求管道跟墙的水平夹角 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetPipe2WallHAng(XYZ DirectionCutObj,
            XYZ DirectionProfile, XYZ Position
            )
        {
            // 定义一个通过管道中心交点的水平面
            var plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(XYZ.BasisZ, Position);
            // 将管道向量（DirectionCutObj）投影到这个平面上获取管道在平面上投影向量
            var targetPoint = Position + DirectionCutObj.Normalize();
            // The pipe direction is projected onto the horizontal plane through Position and
            // flipped when it points more than 90° away from DirectionProfile. Its angle to
            // DirectionProfile × Z, a horizontal direction perpendicular to DirectionProfile, is
            // returned in the range 0 to π. For example, DirectionProfile (1,0,0) gives the
            // reference (0,-1,0), and a pipe along (1,0,0) returns π/2.
            var projectVec = ProjectPointToPlane(targetPoint, plane)- Position;
            if (projectVec.AngleTo(DirectionProfile) > Math.PI / 2.0)
            {
                projectVec = -projectVec;
            }

            // 求Z轴与墙体平面的叉积，这就是墙体平面与Z轴平面成直角的法向量
            var verticalWallPlaneVector = DirectionProfile.CrossProduct(XYZ.BasisZ);
            // 计算更新后的投影向量和与墙体平面垂直的平面法向量的角度
            return (projectVec).AngleTo(verticalWallPlaneVector);
        }
        /// <summary>
        /// 求管道跟墙体平面的垂直角度
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetPipe2WallVAng(XYZ DirectionCutObj,
            XYZ DirectionProfile, XYZ Position
            )
        {
            // 定义一个通过管道中心交点的竖直平面
            var plane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(DirectionProfile.CrossProduct(XYZ.BasisZ), Position);
            // 将管道向量（DirectionCutObj）投影到这个平面上获取管道在平面上投影向量
            var targetPoint = Position + DirectionCutObj.Normalize();
            // The plane normal DirectionProfile × Z defines a vertical plane containing
            // DirectionProfile and Z. The pipe direction is projected onto it, flipped toward
            // DirectionProfile if needed, and its angle to +Z is returned. For example, with
            // DirectionProfile (1,0,0), a pipe along (1,0,1) projects to (0.707,0,0.707) and gives
            // π/4, while a horizontal pipe gives π/2.
            var projectVec = ProjectPointToPlane(targetPoint, plane) - Position;
            if (projectVec.AngleTo(DirectionProfile) > Math.PI / 2.0)
            {
                projectVec = -projectVec;
            }

            return projectVec.AngleTo(XYZ.BasisZ);
        }
        /// <summary>
        /// 求点在平面上的投影
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static XYZ ProjectPointToPlane(XYZ point, Plane plane)
        {
            // Reflecting the point in the plane and taking the midpoint of the point and its
            // mirror image gives the foot of the perpendicular. For example, with plane z = 0
            // through the origin, point (1,2,3) mirrors to (1,2,-3), and the midpoint (1,2,0) is
            // the projection.
            Transform reflectTransform = Transform.CreateReflection(plane);
            var point2 = reflectTransform.OfPoint(point);
            return (point2 + point) * 0.5;
        }
        /// <summary>
        /// 获得点集的最小、最大坐标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetMinMaxVal(List<XYZ> lstPt, ref XYZ ptMin, ref XYZ ptMax)
        {
            // Each axis is scanned on its own, with the running bounds reset between axes. ptMin
            // and ptMax therefore combine extreme coordinates of different points and need not be
            // input points. An empty list leaves every coordinate at 0.0, giving (0,0,0) for both.
            double dMax = double.MinValue;
            double dMin = double.MaxValue;

            double minPtXVal = 0.0;
            double maxPtXVal = 0.0;

            double minPtYVal = 0.0;
            double maxPtYVal = 0.0;
            
            double minPtZVal = 0.0;
            double maxPtZVal = 0.0;

            foreach (var ptCur in lstPt)
            {
                if (Geometry.LessThan(ptCur.X, dMin))
                {
                    dMin = ptCur.X;
                    minPtXVal = ptCur.X;
                }
                if (Geometry.LessThan(dMax, ptCur.X))
                {
                    dMax = ptCur.X;
                    maxPtXVal = ptCur.X;
                }
            }

            dMax = double.MinValue;
            dMin = double.MaxValue;
            foreach (var ptCur in lstPt)
            {
                if (Geometry.LessThan(ptCur.Y, dMin))
                {
                    dMin = ptCur.Y;
                    minPtYVal = ptCur.Y;
                }
                if (Geometry.LessThan(dMax, ptCur.Y))
                {
                    dMax = ptCur.Y;
                    maxPtYVal = ptCur.Y;
                }
            }

            dMax = double.MinValue;
            dMin = double.MaxValue;
            foreach (var ptCur in lstPt)
            {
                if (Geometry.LessThan(ptCur.Z, dMin))
                {
                    dMin = ptCur.Z;
                    minPtZVal = ptCur.Z;
                }
                if (Geometry.LessThan(dMax, ptCur.Z))
                {
                    dMax = ptCur.Z;
                    maxPtZVal = ptCur.Z;
                }
            }

            ptMin = new XYZ(minPtXVal, minPtYVal, minPtZVal);
            ptMax = new XYZ(maxPtXVal, maxPtYVal, maxPtZVal);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DataEnum.EHostObject GetSubjectObj(Autodesk.Revit.DB.Element elem)
        {
            // A wall whose WALL_STRUCTURAL_SIGNIFICANT parameter reads 1 is structural. Otherwise
            // it is structural when one of its material names contains "混凝土砌块" and none of the
            // excluded terms; all other walls are architectural. A Floor is always a structural
            // floor, and any other element is unknown.
            if (elem is Wall)
            {
                Wall arcWall = elem as Wall;
                Document doc = elem.Document;
                var parm = arcWall.get_Parameter(BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT);
                if (parm != null && parm.AsInteger() == 1)
                {
                    return EHostObject.eStruWall;
                }
                // 查询材料得到
                var materialIds = arcWall.GetMaterialIds(false);
                // GetMaterialIds(false) leaves out paint materials, and the first material that
                // matches decides the result.
                foreach (var matie in materialIds)
                {
                    var doorMaterial = doc.GetElement(matie) as Material;
                    if (doorMaterial != null)
                    {
                        string materialName = doorMaterial.Name;
                        // The pattern has no regex metacharacters, so Regex.IsMatch acts here as a
                        // plain substring test.
                        if (Regex.IsMatch(materialName, "混凝土砌块")
                            && !materialName.Contains("砖")
                            && !materialName.Contains("黏土普砖")
                            && !materialName.Contains("普通砖")
                            && !materialName.Contains("粘土实心砖")
                            && !materialName.Contains("砖、普通"))
                        {
                            return EHostObject.eStruWall;
                        }
                    }
                }
                return EHostObject.eArchWall;
            }
            else if (elem is Floor)
            {
                return EHostObject.eStruFloor;
            }
            return EHostObject.eUnKnown;
        }
        /// <summary>
        /// 将标高转换为相对所在楼层的标高
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void TransformElev2Relative(List<Autodesk.Revit.DB.Level> lstLevel, ref double dElev,
            string strFloorLevel)
        {
            // Subtracts the elevation of the level named strFloorLevel from dElev, after
            // converting it with AssistFunc.feetToMM and dividing by 1000, so the result is
            // relative to that level. A null or empty list, or no level with that name, leaves
            // dElev unchanged. With duplicate names, only the first match in list order is used.
            if (lstLevel == null || lstLevel.IsEmpty())
            {
                return;
            }
            foreach (Autodesk.Revit.DB.Level level in lstLevel)
            {
                if (level.Name == strFloorLevel)
                {
                    dElev -= (AssistFunc.feetToMM(level.Elevation) / 1000.0 - 0.0);
                    break;
                }
            }
        }

        /// <summary>
        /// The name of the first level (the lowest of DbOpeningBase.m_lstLevel), whose elevations
        /// are not made relative; "标高 1" while no levels are known.
        /// </summary>
        public static string GetLevel1Name()
        {
            List<Autodesk.Revit.DB.Level> lstLevel = SeltaZo.DbOpening.DbOpeningBase.m_lstLevel;
            if (lstLevel == null || lstLevel.Count == 0)
                return "标高 1";
            // OrderBy is stable, so levels at equal elevation keep their m_lstLevel order and the
            // earliest of them is returned.
            return lstLevel.OrderBy(level => level.Elevation).First().Name;
        }
    }

}
