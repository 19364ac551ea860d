/*
 * Builds a section-boxed partial 3D view from the active floor plan. Create sets the Z range from
 * the plan's level, the neighbouring level in a sorted level list and the plan's view range, and
 * sets X/Y from a rectangle the user picks. It then reuses a 3D view named "{3D}" or "着色", or
 * creates one, and applies the box through SetHYSectionBox. The instance keeps the command data
 * and the document that was active at construction, while Create collects from the document passed
 * to it. The remaining helpers look up levels, compare with a tolerance, name views after the
 * active workset with a running number, and gather or copy model lines and text notes whose stored
 * "Place" string is "房间".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.ExtensibleStorage;

using VelbeNex.RevitObjectCompareUtility;
using WelviVio.Revit;
using VelbeNex;

namespace BraleZa
{
    public class HYCreatePartial3dView
    {
        /// <summary>
        /// Source of the active UI document, view and selection, all read at call time rather than
        /// cached.
        /// </summary>
        ExternalCommandData cmdData;
        /// <summary>
        /// Document active when the instance was built; some methods use it instead of their own
        /// doc parameter.
        /// </summary>
        Document doc;
        /// <summary>
        /// Identifies the extensible-storage schema whose "Place" field GetRemarkParamters reads.
        /// </summary>
        static Guid remarkSchemaGuid = new Guid("2dbac338-9049-4738-96cd-1a331a00b7f1");

        public HYCreatePartial3dView(ExternalCommandData cmdData)
        {
            this.cmdData = cmdData;
            this.doc = cmdData.Application.ActiveUIDocument.Document;
        }
        /// <summary>
        /// Leaves view3d unchanged on every early return (non-plan view, cancelled pick, failed
        /// creation), so the caller must check it. Setting view properties and names changes the
        /// model, so the caller needs an open transaction.
        /// </summary>
        public void Create(ref View3D view3d,Document doc)
        {
            ViewPlan activeViewplan = cmdData.Application.ActiveUIDocument.ActiveView as ViewPlan;
            if (activeViewplan == null)
            {
                return;
            }
            ViewPlan activePlanView = cmdData.Application.ActiveUIDocument.ActiveView as ViewPlan;
            double maxLevelElevation = activePlanView.GenLevel.Elevation;
            FilteredElementCollector levelCollector = new FilteredElementCollector(doc);
            List<Level> sLevelList = levelCollector.OfClass(typeof(Level)).Cast<Level>().ToList();
            sLevelList.Sort(new LevelComparer());
            // Despite its name, this variable holds the upper Z bound from here on, and
            // maxLevelElevation holds the lower one. It uses the level after the current one in
            // the LevelComparer order, or the current level itself when the current level is last.
            double minLevelElevation = (GetUpDownLevel(activePlanView.GenLevel, sLevelList, false) as Level).Elevation;   
            
            PlanViewRange planViewRange = activeViewplan.GetViewRange();
            double pOffset = planViewRange.GetOffset(PlanViewPlane.TopClipPlane);
            double vOffset = planViewRange.GetOffset(PlanViewPlane.BottomClipPlane);

            ElementId tId = planViewRange.GetLevelId(PlanViewPlane.TopClipPlane);
            ElementId vId = planViewRange.GetLevelId(PlanViewPlane.BottomClipPlane);
            double tlevelElevation = 0;
            double vlevelElevation = 0;
            // An id of zero or less means the clip plane has no associated level, so the bound
            // falls back to the neighbouring level's elevation instead of level plus offset.
            if (tId.IntegerValue <= 0)
            {
                pOffset = minLevelElevation;
            }
            else
            {
                tlevelElevation = (doc.GetElement(tId) as Level).Elevation;//上轮廓
                pOffset = pOffset + tlevelElevation;
            }
            if (vId.IntegerValue <= 0)
            {
                vOffset = maxLevelElevation;
            }
            else
            {
                vlevelElevation = (doc.GetElement(vId) as Level).Elevation;//底部
                vOffset = vOffset + vlevelElevation;
            }
            // Keeps the lower of the plan level and the bottom clip, and the higher of the
            // neighbouring level and the top clip. Example: plan level 0 ft, neighbour 10 ft, top
            // clip at level 0 + 7.5 ft and bottom clip at level 0 + 0 give Z from 0 to 10 ft.
            maxLevelElevation = maxLevelElevation <= vOffset ? maxLevelElevation : vOffset;
            minLevelElevation = minLevelElevation >= pOffset ? minLevelElevation : pOffset;
            // IsBoundEqual is true whenever the first value is not more than 1e-9 above the
            // second. This fires when the upper bound is equal to or below the lower one, and then
            // lifts it to 6000 mm above the lower bound.
            if (IsBoundEqual(minLevelElevation, maxLevelElevation))
            {
                minLevelElevation = maxLevelElevation + Assist.AssistFunc.mmToFeet(6000);
            }
            PickedBox pickedBox = null;
            try
            {
                // PickBox throws when the user cancels, so the catch simply abandons the command.
                pickedBox = cmdData.Application.ActiveUIDocument.Selection.PickBox(PickBoxStyle.Crossing, "请选择局部三维的显示范围");
            }
            catch (System.Exception )
            {
                return;
            }
            if (pickedBox == null)
            {
                return;
            }
            double minPointX = (pickedBox.Min).X;
            double maxPointX = (pickedBox.Max).X;
            // The picked rectangle can be dragged in any direction, so its corners are reordered
            // to make Min hold the smaller X and Y.
            if (minPointX > maxPointX)
            {
                minPointX = pickedBox.Max.X;
                maxPointX = pickedBox.Min.X;
            }
            double minPointY = (pickedBox.Min).Y;
            double maxPointY = (pickedBox.Max).Y;
            if (minPointY > maxPointY)
            {
                minPointY = pickedBox.Max.Y;
                maxPointY = pickedBox.Min.Y;
            }

            BoundingBoxXYZ boundingBox3D = new BoundingBoxXYZ();
            // Min takes the lower Z bound and Max the upper, matching the swapped variable names
            // above.
            boundingBox3D.Min = new XYZ(minPointX, minPointY, maxLevelElevation);
            boundingBox3D.Max = new XYZ(maxPointX, maxPointY, minLevelElevation);

            FilteredElementCollector viewCollector = new FilteredElementCollector(doc);
            viewCollector.OfClass(typeof(View3D));
            foreach (View3D view in viewCollector)
            {
                // A view named "{3D}" is preferred. Its detail level and display style are only
                // reassigned to their own values.
                if (view.Name == "{3D}")
                {
                    view3d = view;
                    if (view3d.CanModifyDetailLevel())
                    {
                        view3d.DetailLevel = view.DetailLevel;
                    }
                    if (view3d.CanModifyDisplayStyle())
                    {
                        view3d.DisplayStyle = view.DisplayStyle;
                    }
                    break;
                }               
            }
            //着色
            if (view3d == null)
            {
                foreach (View3D view in viewCollector)
                {
                    if (view.Name == "着色")
                    {
                        view3d = view;
                        if (view3d.CanModifyDetailLevel())
                        {
                            view3d.DetailLevel = view.DetailLevel;
                        }
                        if (view3d.CanModifyDisplayStyle())
                        {
                            view3d.DisplayStyle = view.DisplayStyle;
                        }
                        break;
                    }
                }
            }
            if (view3d == null)
            {
                // This is the view direction given to NewView3D. The created view is named "着色" so
                // the fallback search above finds and reuses it on later runs.
                XYZ vd = new XYZ(-1, 1, -1);
                view3d = Assist.RevitVersionFuncs.NewView3D(this.doc, vd);

                if (view3d == null)
                {
                    System.Windows.Forms.MessageBox.Show("新建三维局部视图!失败", "警告");
                    return;
                }

                if (view3d.CanModifyDetailLevel())
                {
                    view3d.DetailLevel = ViewDetailLevel.Fine;//三维视图的详细程度为精细
                }

                if (view3d.CanModifyDisplayStyle())
                {
                    view3d.DisplayStyle = DisplayStyle.ShadingWithEdges;
                }
                view3d.Name = "着色";
            }
 
            view3d.SetHYSectionBox(boundingBox3D); 
        }
        /// <summary>
        /// Matches levels by name. When the name is not found, FindIndex gives -1, so getUp=false
        /// returns the first list entry (or current if the list is empty). At either end of the
        /// list, or on any exception, it returns current.
        /// </summary>
        private Level GetUpDownLevel(Level current, List<Level> sLevelList, bool getUp = true)
        {
            try
            {
                var index = sLevelList.FindIndex((e) =>
                {
                    return e.Name == current.Name;
                });
                if ((getUp == true) && (index > 0))
                {
                    return sLevelList[index - 1];
                }
                else if ((getUp == false) && index < (sLevelList.Count - 1))
                {
                    return sLevelList[index + 1];
                }
            }
            catch
            {

            }
            return current;
        }
        /// <summary>
        /// True only when val1 is below val2 by more than 1e-9.
        /// </summary>
        private bool IsBoundLess(double val1, double val2)
        {
            return (val1 - val2) < (-0.000000001);
        }
        private bool IsBoundGreat(double val1, double val2)
        {
            return (val1 - val2) > (0.000000001);
        }
        private bool IsBoundEqual(double val1, double val2)
        {
            return !((val1 - val2) > (0.000000001));
        }
        /// <summary>
        /// Sets level to the level with the smallest elevation more than 0.0001 ft above the active
        /// view's level. It leaves level untouched when no such level exists.
        /// </summary>
        private void SetCur3dLevel(ref Level level)
        {
            double currentLevelElevation = cmdData.Application.ActiveUIDocument.ActiveView.GenLevel.Elevation;
            double currentMinLevel = Double.MaxValue;
            FilteredElementCollector levelCollector = new FilteredElementCollector(doc);
            IList<Element> levels = levelCollector.OfClass(typeof(Level)).ToElements();
            foreach (Element e in levels)
            {
                Level l = e as Level;
                double spaceElevation = l.Elevation - currentLevelElevation;

                if (spaceElevation < 0.0001)
                {
                    continue;
                }
                if (spaceElevation < currentMinLevel)
                {
                    currentMinLevel = spaceElevation;
                    level = l;
                }

            }
        }
        private Workset GetActiveWorkset(Document doc)
        {
            WorksetTable workSets = doc.GetWorksetTable();
            WorksetId id = workSets.GetActiveWorksetId();
            return workSets.GetWorkset(id);
        }
        /// <summary>
        /// Strips every character that is invalid in a file name or a path. An input made only of
        /// such characters yields "".
        /// </summary>
        private string TransformFileName(string OldFileName)
        {
            string sInValidFileNameChars = new string(System.IO.Path.GetInvalidFileNameChars()) + new string(System.IO.Path.GetInvalidPathChars());

            string sFileName = OldFileName;
            foreach (char sInValidFileNameChar in sInValidFileNameChars)
                sFileName = sFileName.Replace(sInValidFileNameChar.ToString(), "");

            return sFileName;
        }
        /// <summary>
        /// Names v "局部三维", followed by "(" and the cleaned active-workset name when that name is
        /// non-empty. With used=true it replaces any 3D view of that exact name. Otherwise it
        /// appends "(" and a number one above the highest existing suffix.
        /// </summary>
        void CreateUseSectionbox(Document doc, View3D v, bool used)
        {
            string newName = "局部三维";

            Workset wset = GetActiveWorkset(doc);
            if ((wset != null) && (wset.Name.CompareTo("") != 0))
            {

                newName = newName + "(" + TransformFileName(wset.Name);
            }
            if (used == true)
            {
                FilteredElementCollector reviewCollector = new FilteredElementCollector(doc);
                FilteredElementIterator reviewIterator = reviewCollector.OfClass(typeof(View)).GetElementIterator();
                for (reviewIterator.Reset(); reviewIterator.MoveNext(); )
                {
                    View view = reviewIterator.Current as View;
                    if ((view == null) || (view.IsTemplate) || (view.ViewType != ViewType.ThreeD))
                    {
                        continue;//not3D view
                    }

                    if (view.Name.CompareTo(newName) == 0)
                    {
                        // The old view is deleted before v is renamed because Revit rejects a name
                        // already used by another view. Only the first match is removed.
                        this.doc.Delete(view.Id);
                        break;
                    }
                }
                v.Name = newName;
            }
            else
            {
                List<int> l = new List<int>();
                FilteredElementCollector reviewCollector = new FilteredElementCollector(doc);
                FilteredElementIterator reviewIterator = reviewCollector.OfClass(typeof(View)).GetElementIterator();
                for (reviewIterator.Reset(); reviewIterator.MoveNext(); )
                {
                    View view = reviewIterator.Current as View;
                    if ((view == null) || (view.IsTemplate) || (view.ViewType != ViewType.ThreeD))
                    {
                        continue;//not3D view
                    }

                    string viewName = view.Name;
                    string baseName = newName;
                    if (newName.CompareTo(viewName) == 0)
                    {
                        continue;
                    }

                    int startPos = viewName.LastIndexOf(baseName);
                    // Skips views that lack the base name or end exactly where it ends, since
                    // there is no suffix to read.
                    if ((startPos <= -1) || (startPos + baseName.Length >= viewName.Length))
                    {
                        continue;
                    }

                    // The +1 skips the separator after the base name. Example: "局部三维(3" yields
                    // "3". A suffix that does not parse, or is empty, throws and is ignored by the
                    // catch.
                    string numstr = viewName.Substring(startPos + baseName.Length + 1);

                    try
                    {
                        int iNum = Convert.ToInt32(numstr);
                        l.Add(iNum);
                    }
                    catch (System.Exception)
                    {

                    }
                }
                l.Sort();
                int icount = 0;
                if (l.Count > 0)
                {
                    icount = l[l.Count - 1];
                }
                // Example: suffixes 1 and 3 give 4. With no numbered views the result is 1.
                icount++;

                v.Name = newName + "(" + icount;

            }



        }
        /// <summary>
        /// Appends to both lists without clearing them. It keeps curve elements whose exact runtime
        /// type is ModelArc or ModelLine, so subclasses are excluded, and text notes, but only
        /// those whose stored Place value is "房间".
        /// </summary>
        void CollectSpecificElement(ref List<Element> ElementList, ref List<Element> textList)
        {
            FilteredElementCollector collectormode = new FilteredElementCollector(doc);
            FilteredElementCollector lines = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Lines).OfClass(typeof(CurveElement));
            FilteredElementCollector textnode = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_TextNotes).OfClass(typeof(TextNote));

            ICollection<ElementId> linesIds = lines.ToElementIds();
            foreach (ElementId eid in linesIds)
            {
                Element e = doc.GetElement(eid);
                if ((e.GetType() != typeof(ModelArc)) && (e.GetType() != typeof(ModelLine)))
                {
                    continue;
                }

                string strPlace = GetRemarkParamters(e);
                if (strPlace != "房间")
                {
                    continue;
                }

                ElementList.Add(e);
            }

            ICollection<ElementId> textIds = textnode.ToElementIds();
            foreach (ElementId eid in textIds)
            {
                Element e = doc.GetElement(eid);
                string strPlace = GetRemarkParamters(e);
                if (strPlace != "房间")
                {
                    continue;
                }

                textList.Add(e);
            }
        }
        /// <summary>
        /// Returns "" when the element has no entity for the schema or when any step of the lookup
        /// or read throws, so callers treat unreadable data as a non-match.
        /// </summary>
        string GetRemarkParamters(Element element)
        {
            try
            {
                Entity entity = element.GetEntity(Schema.Lookup(remarkSchemaGuid));
                if (entity == null)
                {
                    return "";
                }
                return entity.Get<string>(Schema.Lookup(remarkSchemaGuid).GetField("Place"));
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Copies a text note into view v only when its anchor lies inside box on all three axes,
        /// within a 1e-9 tolerance. The copy keeps the original's text and note type, with its
        /// width set to 1.
        /// </summary>
        void MoveTextToView(TextNote textn, View3D v, BoundingBoxXYZ box)
        {
            XYZ textPosition = textn.GetTextNoteCoord();
            if (IsBoundLess(textPosition.X, box.Min.X) || IsBoundGreat(textPosition.X, box.Max.X)
               || IsBoundLess(textPosition.Y, box.Min.Y) || IsBoundGreat(textPosition.Y, box.Max.Y)
               || IsBoundLess(textPosition.Z, box.Min.Z) || IsBoundGreat(textPosition.Z, box.Max.Z))
            {
                 return;
            }

            TextNote newText = doc.GetTextNode(v,textPosition, XYZ.BasisX, XYZ.BasisY, 1, TextAlignFlags.TEF_ALIGN_RIGHT, textn.Text);
            newText.ChangeTypeId(textn.Symbol.Id);
            newText.SetTextNoteWidth(1);

        }
    }
}
