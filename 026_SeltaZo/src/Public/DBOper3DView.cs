/*
 * Finds or creates a 3D view with a fixed name, then sets its detail level, shading, orientation
 * and section box, and turns on five MEP categories. GetHY3DView reuses the active view, then
 * searches all views, and finally duplicates the first 3D view that can be copied. Only that
 * fallback path opens a transaction. SetViewStyle and SetViewCutVisible work on the view it
 * returns and return at once when it is null. SetViewStyle makes all its changes in one
 * transaction, while SetViewCutVisible opens one transaction per category through
 * SetCategoryVisible.
 */
using System;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using WelviVio.Revit;

namespace SeltaZo.Public
{
    /// <summary>
    /// 在数据库中三视图相关
    /// </summary>
    public class DBOper3DView
    {
        /// <summary>
        /// 获取高宏三维视图
        /// </summary>
        /// <param name="uiDoc">文档</param>
        /// <returns>三维视图</returns>
        public static View3D GetHY3DView(UIDocument uiDoc)
        {
            Document doc = uiDoc.Document;
            // The active view is reused only when it is a 3D view that already has the fixed name,
            // so no search or transaction is needed.
            if ((doc.ActiveView is View3D) && (doc.ActiveView.Name == ("高宏视图")))
            {
                return doc.ActiveView as View3D;
            }

            // All non-type elements in the views category are collected once, and the same list
            // serves both the name search and the duplication fallback.
            IList<Element> viewList =
                new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Views)
                    .WhereElementIsNotElementType()
                    .ToElements();

            foreach (Element element in viewList)
            {
                View3D view3D = element as View3D;

                //是否是高宏视图
                if ((!(view3D is null)) && (element.Name == "高宏视图"))
                {
                    // The first match in collector order wins if several views share the name, and
                    // it is made the view the user sees.
                    uiDoc.ActiveView = view3D;
                    return view3D;
                }
            }

            Transaction trans = new Transaction(doc, "复制生成视图");
            try
            {
                // No view has the fixed name yet, so the first 3D view in the list that Revit
                // allows to be duplicated is copied and renamed.
                foreach (Element element in viewList)
                {
                    if ((element is View3D view3D))
                    {
                        Assist.RevitVersionFuncs.GetViewName(view3D);
                        if (!(view3D.CanViewBeDuplicated(ViewDuplicateOption.Duplicate)))
                        {
                            continue;
                        }

                        // The transaction is started separately for each candidate view, so a
                        // failed duplication is rolled back and the loop moves on to the next 3D
                        // view.
                        trans.Start();
                        ElementId elementId = view3D.Duplicate(ViewDuplicateOption.Duplicate);
                        // An id of -1 is the invalid element id, meaning Revit made no copy.
                        if (elementId.IntegerValue == -1)
                        {
                            trans.RollBack();
                        }
                        else
                        {
                            View3D newView3D = doc.GetElement(elementId) as View3D;
                            // ReSharper disable once PossibleNullReferenceException
                            newView3D.Name = "高宏视图";
                            // Setting the template to the invalid id detaches the copy from any
                            // view template, so later property changes such as those in
                            // SetViewStyle are not governed by a template.
                            Parameter namePara = newView3D.GetParameter(BuiltInParameter.VIEW_TEMPLATE);
                            if (!(namePara is null))
                            {
                                namePara.Set(ElementId.InvalidElementId);
                            }

                            trans.Commit();

                            // The copy becomes the active view only after the commit, outside the
                            // transaction.
                            uiDoc.ActiveView = newView3D;
                            return newView3D;
                        }
                    }
                }

                // Reached when the list holds no 3D view that can be duplicated.
                return null;
            }
            catch (Exception)
            {
                // An exception from duplication, renaming or the template change discards the open
                // transaction, and the caller receives null instead of the exception.
                trans.RollBack();

                return null;
            }
        }

        /// <summary>
        /// 设置三维视图的显示样式与方向
        /// </summary>
        /// <param name="view3D">三维视图</param>
        /// <param name="uiDoc">文档</param>
        public static void SetViewStyle(ref View3D view3D, UIDocument uiDoc)
        {
            // A null view is ignored, so the possibly null result of GetHY3DView can be passed
            // straight in.
            if (view3D == null)
            {
                return;
            }

            Transaction trans = new Transaction(uiDoc.Document, "细化程度修改为精细");
            try
            {
                // Detail level, display style, orientation and section box all change in this one
                // transaction, so either all are committed or, on an exception, all are rolled
                // back before the exception is rethrown.
                trans.Start();
                // Each property is written only when it differs from the target and the view
                // allows that property to change.
                if ((view3D.DetailLevel != ViewDetailLevel.Fine) && (view3D.CanModifyDetailLevel()))
                {
                    view3D.DetailLevel = ViewDetailLevel.Fine;
                }

                if (view3D.DisplayStyle != DisplayStyle.ShadingWithEdges && view3D.CanModifyDisplayStyle())
                {
                    view3D.DisplayStyle = DisplayStyle.ShadingWithEdges;
                }

                // The direction (1, 1, -1) points toward +X and +Y while descending, which gives a
                // corner view from above; the same vector is used below as both eye position and
                // forward direction.
                XYZ viewDir = new XYZ(1, 1, -1);
                XYZ viewDir2 = viewDir;
                XYZ eventNormal = viewDir;
                // Dropping Z keeps only the horizontal part of the direction, here (1, 1, 0).
                XYZ up = new XYZ(viewDir.X, viewDir.Y, 0);
                XYZ upNormalVector;
                // A vertical direction has no horizontal part, and in that case the Y axis serves
                // as the up vector.
                if (up.IsAlmostEqualTo(XYZ.Zero))
                {
                    upNormalVector = XYZ.BasisY;
                }
                else
                {
                    // A quarter turn clockwise about Z takes (1, 1, 0) to (1, -1, 0), a horizontal
                    // axis perpendicular to the view direction.
                    up = HY_XYZ_Swap(up, -Math.PI / 2.0, XYZ.BasisZ);
                    // Because (1, 1, -1) is perpendicular to that axis (1 - 1 + 0 = 0), a quarter
                    // turn about it gives a vector at right angles to the view direction, as
                    // ViewOrientation3D needs for its up vector.
                    upNormalVector = HY_XYZ_Swap(eventNormal, Math.PI / 2.0, up);
                }

                // The constructor takes eye position, up direction and forward direction, in that
                // order.
                ViewOrientation3D viewOrientation3D = new ViewOrientation3D(viewDir2, upNormalVector, eventNormal);
                view3D.SetOrientation(viewOrientation3D);

                // This parameter reports whether the section box is active, and setting it to 0
                // turns the box off so the whole model shows in the reoriented view.
                Parameter nVolume = view3D.get_Parameter(BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE);
                if (!(nVolume is null) && nVolume.AsInteger() == 1)
                {
                    nVolume.Set(0);
                }

                trans.Commit();

            }
            catch (Exception)
            {
                trans.RollBack();
                throw;
            }
        }

        /// <summary>
        /// Rotates a vector by an angle in radians about an axis through the origin by building a
        /// rotation transform and applying it with OfPoint; with the origin as the centre, the
        /// point result equals the rotated vector.
        /// </summary>
        private static XYZ HY_XYZ_Swap(XYZ vector, double angle, XYZ axis)
        {
            Transform axis2 = Assist.RevitVersionFuncs.CreateRotationAtPoint(axis, angle, new XYZ(0, 0, 0));
            return axis2.OfPoint(vector);
        }
        
        /// <summary>
        /// 设置构建为可见
        /// </summary>
        /// <param name="view">视图</param>
        /// <param name="doc">Revit文档</param>
        public static void SetViewCutVisible(ref View3D view, Document doc)
        {
            // A null view is ignored in the same way as in SetViewStyle.
            if (view == null)
            {
                return;
            }

            // An exception from any category stops the remaining ones and is swallowed here, while
            // categories already handled keep their committed change.
            try
            {
                // Ducts, cable trays, pipes, electrical equipment and mechanical equipment are
                // handled in this order, each through the shared helper.
                BuiltInCategory wallCategory = BuiltInCategory.OST_DuctCurves;
                Category category = doc.Settings.Categories[wallCategory];
                SetCategoryVisible(ref view, category);

                wallCategory = BuiltInCategory.OST_CableTray;
                category = doc.Settings.Categories[wallCategory];
                SetCategoryVisible(ref view, category);

                wallCategory = BuiltInCategory.OST_PipeCurves;
                category = doc.Settings.Categories[wallCategory];
                SetCategoryVisible(ref view, category);

                wallCategory = BuiltInCategory.OST_ElectricalEquipment;
                category = doc.Settings.Categories[wallCategory];
                SetCategoryVisible(ref view, category);

                wallCategory = BuiltInCategory.OST_MechanicalEquipment;
                category = doc.Settings.Categories[wallCategory];
                SetCategoryVisible(ref view, category);
            }
            catch (Exception)
            {
                //ignore
            }
        }

        private static void SetCategoryVisible(ref View3D view, Category category)
        {            
            // The transaction opens on the view's own document, so the caller's document is used
            // only for the category lookup.
            Transaction trans = new Transaction(view.Document, "设置剖面是否可见");
            try
            {
                trans.Start();
                // Visibility is written only when the category is currently hidden, and the
                // transaction is committed either way.
                if (!view.GetHYVisibility(category))
                {
                    view.SetHYVisibility(category, true);
                }

                trans.Commit();
            }
            catch (Exception)
            {
                // Rolling back and rethrowing makes SetViewCutVisible stop at this category.
                trans.RollBack();
                throw;
            }
        }
    }
}
