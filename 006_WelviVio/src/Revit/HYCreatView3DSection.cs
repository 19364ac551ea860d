/*
 * Builds a 3D view whose section box covers the rectangle the user picked in plan and the height
 * from the active view's level up to the next level above. The constructor stores the document and
 * picked box and computes both elevations at once, so they come from the active view as it is at
 * construction. CreatHYSubView3D puts the box corners in order, creates the view through
 * RevitDocumentExtension, applies the section box, and names the view. It then locks the
 * orientation if asked and copies some parameters from the active view. The name either replaces
 * an existing 3D view with the fixed name or takes the next number after the highest numeric
 * suffix already used.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace WelviVio.Revit
{
    public class HYCreatView3DSection
    {
        private Document document;

        /// <summary>
        /// Bottom of the section box: the elevation of the active view's generating level.
        /// </summary>
        private double viewLevelElevation;

        /// <summary>
        /// Top of the section box, set in InitElevations from the next level above.
        /// </summary>
        private double viewCameraElevation;

        private PickedBox pickBox;

        private string strViewName;

        /// <summary>
        /// The four bounds are filled by NormalizePickBox and hold usable values only after it has
        /// run.
        /// </summary>
        private double minX;

        private double maxX;

        private double minY;

        private double maxY;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public HYCreatView3DSection(Document document, PickedBox pickBox)
        {
            // Base name used for both naming modes in SetViewName.
            this.strViewName = "04-Section-3D";
            this.document = document;
            this.pickBox = pickBox;
            this.InitElevations();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitElevations()
        {
            // The active view's generating level is used directly, so the active view must be one
            // that has a level.
            Level genLevel = this.document.ActiveView.GenLevel;
            this.viewLevelElevation = this.GetLevelElevation(genLevel);
            // If a strictly higher level exists, GetUpperLevel returns it and the top is that
            // level. Otherwise it returns a level at the same elevation and the top is raised by a
            // fixed offset. For example, with a base at 0 and a next level at 12, the top is 12.
            // Each call to GetUpperLevel scans the levels again.
            if (genLevel.Elevation < this.GetUpperLevel(genLevel).Elevation)
            {
                this.viewCameraElevation = this.GetUpperLevel(genLevel).Elevation;
                return;
            }
            this.viewCameraElevation = this.GetUpperLevel(genLevel).Elevation + 9.84251968503937;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetLevelElevation(Level level)
        {
            return level.Elevation;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private Level GetUpperLevel(Level baseLevel)
        {
            Level result = null;
            // Levels are scanned in collector order; the lowest level strictly higher wins and a
            // level at equal elevation is kept only as a fallback.
            FilteredElementCollector filteredElementCollector = new FilteredElementCollector(this.document);
            filteredElementCollector.OfClass(typeof(Level));
            FilteredElementIterator elementIterator = filteredElementCollector.GetElementIterator();
            elementIterator.Reset();
            while (elementIterator.MoveNext())
            {
                Level level;
                if ((level = (elementIterator.Current as Level)) != null)
                {
                    // A level at the base elevation is taken only while nothing strictly higher
                    // has been found.
                    if (baseLevel.Elevation == level.Elevation && (result == null || result.Elevation == baseLevel.Elevation))
                    {
                        result = level;
                    }
                    // A higher level wins if nothing is held yet, if only an equal-elevation level
                    // is held, or if it is closer above than the current one. For example, with
                    // base 10 and levels 0, 10, 20, 15 in that order, the result goes to 10, then
                    // 20, then 15.
                    if (baseLevel.Elevation < level.Elevation && (result == null || result.Elevation == baseLevel.Elevation || level.Elevation < result.Elevation))
                    {
                        result = level;
                    }
                }
            }
            return result;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NormalizePickBox()
        {
            // Picked corners depend on the drag direction, so each axis is swapped on its own to
            // make min ≤ max. For example, Min (10,2) and Max (4,8) give X 4..10 and Y 2..8. Z is
            // ignored.
            this.minX = this.pickBox.Min.X;
            this.maxX = this.pickBox.Max.X;
            if (this.minX > this.maxX)
            {
                this.minX = this.pickBox.Max.X;
                this.maxX = this.pickBox.Min.X;
            }
            this.minY = this.pickBox.Min.Y;
            this.maxY = this.pickBox.Max.Y;
            if (this.minY > this.maxY)
            {
                this.minY = this.pickBox.Max.Y;
                this.maxY = this.pickBox.Min.Y;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public View3D CreatHYSubView3D(bool useDefault3dViewName, bool beLockView)
        {
            // Must run before the bounding box is built, because the min/max fields are only
            // filled here.
            this.NormalizePickBox();
            BoundingBoxXYZ boundingBoxXYZ = new BoundingBoxXYZ();
            boundingBoxXYZ.Min = new XYZ(this.minX, this.minY, this.viewLevelElevation);
            boundingBoxXYZ.Max = new XYZ(this.maxX, this.maxY, this.viewCameraElevation);
            XYZ xYZ = new XYZ((this.maxX + this.minX) / 3.0, (this.maxY + this.minY) / 3.0, (this.viewLevelElevation + this.viewCameraElevation) / 3.0);
            // When the helper returns null, the method stops, and no section box, name or
            // parameters are applied.
            View3D view3D = RevitDocumentExtension.CreatHYSubView3D(this.document, new XYZ(1.0, 1.0, -1.0), xYZ);
            if (view3D == null)
            {
                return null;
            }
            RevitDocumentExtension.SetHYSectionBox(view3D, boundingBoxXYZ);
            this.SetViewName(this.document, view3D, useDefault3dViewName, this.strViewName);
            if (beLockView)
            {
                RevitDocumentExtension.HYSaveOrientationAndLock(view3D);
            }
            this.CopyViewParameters(view3D);
            return view3D;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CopyViewParameters(View3D subView3d)
        {
            // Copies the integer value of one built-in parameter from the active view onto the new
            // view.
            Parameter parameter = this.document.ActiveView.get_Parameter((BuiltInParameter)(-1005163));
            int num = parameter.AsInteger();
            subView3d.get_Parameter((BuiltInParameter)(-1005163)).Set(num);
            // The custom "hy_ActiveView" text is copied only when the active view has that
            // parameter with a value.
            parameter = RevitElementExtension.GetParameter(this.document.ActiveView, "hy_ActiveView");
            if (parameter != null && parameter.HasValue)
            {
                string text = parameter.AsString();
                RevitElementExtension.GetParameter(subView3d, "hy_ActiveView").Set(text);
            }
            subView3d.get_Parameter((BuiltInParameter)(-1005113));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetViewName(Document doc, View3D view3D, bool useDefaultName, string viewName)
        {
            // Default-name mode deletes the first non-template 3D view whose name exactly equals
            // the base name, then takes that name, so only one view carries it.
            if (useDefaultName)
            {
                FilteredElementCollector filteredElementCollector = new FilteredElementCollector(doc);
                FilteredElementIterator elementIterator = filteredElementCollector.OfClass(typeof(View)).GetElementIterator();
                elementIterator.Reset();
                while (elementIterator.MoveNext())
                {
                    View view;
                    if ((view = (elementIterator.Current as View)) != null && !view.IsTemplate && view.ViewType == ViewType.ThreeD && view.Name.CompareTo(viewName) == 0)
                    {
                        RevitDocumentExtension.DeleteElement(doc, view);
                        break;
                    }
                }
                view3D.Name = viewName;
                return;
            }
            // Numbered mode collects the numeric suffixes already used after the base name on 3D
            // views.
            List<int> list = new List<int>();
            FilteredElementCollector filteredElementCollector2 = new FilteredElementCollector(doc);
            FilteredElementIterator elementIterator2 = filteredElementCollector2.OfClass(typeof(View)).GetElementIterator();
            elementIterator2.Reset();
            while (elementIterator2.MoveNext())
            {
                View view;
                if ((view = (elementIterator2.Current as View)) != null && !view.IsTemplate && view.ViewType == ViewType.ThreeD)
                {
                    string name = view.Name;
                    string text = viewName;
                    // The text after the last occurrence of the base name must parse as an Int32.
                    // Otherwise the exception is swallowed and that view is skipped, as with a
                    // name like "04-Section-3D copy".
                    int matchIndex = name.LastIndexOf(text);
                    if (matchIndex > -1)
                    {
                        string suffixText = name.Substring(matchIndex + text.Length);
                        int value;
                        try
                        {
                            value = Convert.ToInt32(suffixText);
                            list.Add(value);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            // After sorting, the last entry is the largest suffix. The new view gets that value
            // plus one, or 1 if none was found. For example, suffixes 2 and 7 give
            // "04-Section-3D8".
            list.Sort();
            int suffix = 0;
            if (list.Count > 0)
            {
                suffix = list[list.Count - 1];
            }
            suffix++;
            view3D.Name = viewName + suffix;
        }
    }
}
