/*
 * Builds a 3D view limited to a picked plan area and an elevation range. Create reads its settings
 * from a dialog, takes a crossing box in the active plan view, and turns it into a section box
 * whose Z runs from the bottom to the top elevation. It then names the new view and can hide the
 * section box. Model lines, arcs and text notes tagged through extensible storage are either
 * hidden or have copies placed in the new view. The helpers share m_doc and m_cmdData, and all
 * three tolerance comparisons use 1e-09.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI.Selection;
using System.IO;
using System.Windows.Forms;
using WelviVio.Revit;
using View = Autodesk.Revit.DB.View;

namespace BraleZa
{
    public class CreatePartial3dView
    {
        private ExternalCommandData m_cmdData;
        private Document m_doc;

        /// <summary>
        /// Identifies the extensible-storage schema whose "type" field marks the elements that
        /// get3DViewType reads.
        /// </summary>
        private static Guid m_guid = new Guid("21A2067F-E0E1-4818-8F52-12F4E526A162");

        public CreatePartial3dView(ExternalCommandData cmdData)
        {
            m_cmdData = cmdData;
            m_doc = m_cmdData.Application.ActiveUIDocument.Document;
        }

        /// <summary>
        /// Assigns view3d only after the view has been created, so any earlier return leaves the
        /// caller's variable unchanged. Create opens no transaction of its own, but it sets view
        /// properties directly and RenameView can delete views, and Revit only allows such changes
        /// inside an open transaction.
        /// </summary>
        public void Create(ref View3D view3d)
        {
            ViewPlan viewPlan = m_cmdData.Application.ActiveUIDocument.ActiveView as ViewPlan;
            // Only a plan view gives the horizontal pick that the section box's X and Y are taken
            // from.
            if (viewPlan == null)
            {
                return;
            }

            Partial3DViewForm partial3DViewForm = new Partial3DViewForm(m_cmdData);
            if (partial3DViewForm.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            double elevationBottom = partial3DViewForm.BottomElevation();
            double elevationTop = partial3DViewForm.TopElevation();
            // This test is true whenever the top is not more than 1e-09 above the bottom, so a top
            // level with the bottom, or below it, is replaced by bottom plus 4000 mm.
            if (EqualTwoNumeric(elevationTop, elevationBottom))
            {
                elevationTop = elevationBottom + AssistFunc.mmToFeet(4000);
            }

            PickedBox selRangle = null;
            try
            {
                selRangle = m_cmdData.Application.ActiveUIDocument.Selection.PickBox(
                             PickBoxStyle.Crossing, "框选");
            }
            catch (Exception)
            {
                // Cancelling the pick throws, and Create returns without creating a view.
                return;
            }

            if (selRangle == null)
            {
                return;
            }

            double minX = selRangle.Min.X;
            double maxX = selRangle.Max.X;
            // The corners are sorted per axis because drag direction decides which picked corner
            // is larger; Min (10,2) and Max (4,9) become X 4..10 and Y 2..9.
            if (minX > maxX)
            {
                minX = selRangle.Max.X;
                maxX = selRangle.Min.X;
            }
            double minY = selRangle.Min.Y;
            double maxY = selRangle.Max.Y;
            if (minY > maxY)
            {
                minY = selRangle.Max.Y;
                maxY = selRangle.Min.Y;
            }

            BoundingBoxXYZ box = new BoundingBoxXYZ();
            // The box is in model coordinates: X and Y come from the pick, and Z comes from the
            // two elevations.
            box.Min = new XYZ(minX, minY, elevationBottom);
            box.Max = new XYZ(maxX, maxY, elevationTop);

            // This direction looks down from above, from the -X, +Y side.
            XYZ viewDirection = new XYZ(-1.0, 1.0, -1.0);
            view3d = RevitVersionFuncs.NewView3D(m_doc, viewDirection);
            if (view3d == null)
            {
                MessageBox.Show("剖面框创建失败！", "提示");
                return;
            }
            view3d.SetHYSectionBox(box);
			// Detail level is set only when the view reports that it can be changed.
			if (view3d.CanModifyDetailLevel())
			{
				view3d.DetailLevel = partial3DViewForm.DetailLevel;
			}
			view3d.DisplayStyle = partial3DViewForm.ViewDisplayStyle;

            RenameView(m_doc, view3d, partial3DViewForm.Temp3dViewNameSetting);

            if (!partial3DViewForm.ShowSectionBox)
            {
                // Every section-box element in the document is collected, and those that can be
                // hidden in the new view are hidden together in one call.
                IList<Element> ExportPlanEleColl = (new FilteredElementCollector(m_doc)).OfCategory(BuiltInCategory.OST_SectionBox).ToElements();
                ElementSet exceptionSet = new ElementSet();
                foreach (Element e in ExportPlanEleColl)
                {
                    if (e.CanBeHidden(view3d))
                    {
                        exceptionSet.Insert(e);
                    }
                }
                if (exceptionSet.Size > 0)
                {
                    RevitVersionFuncs.HideElementSetInthe3dView(exceptionSet, view3d);
                }
            }

            List<Element> detailItem = new List<Element>();
            List<Element> textNoteList = new List<Element>();
            // Both lists are filled only with elements whose storage type reads
            // "CreatePartial3DView".
            Get3DGridAndTextNote(ref detailItem, ref textNoteList);

            // When grids are shown, each tagged note that lies inside the box gets a copy in the
            // new view. Otherwise the tagged lines and notes are all hidden in it.
            if (partial3DViewForm.Show3DGird)
            {
                foreach (Element e in textNoteList)
                {
                    set3DViewTextNote(e as TextNote, view3d, box);
                }
            }
            else
            {
                ElementSet exceptionSet2 = new ElementSet();
                foreach (Element e1 in detailItem)
                {
                    exceptionSet2.Insert(e1);
                }
                foreach (Element e2 in textNoteList)
                {
                    exceptionSet2.Insert(e2);
                }
                if (exceptionSet2.Size > 0)
                {
                    RevitVersionFuncs.HideElementSetInthe3dView(exceptionSet2, view3d);
                }
            }
        }

        /// <summary>
        /// val0小于val1
        /// </summary>
        /// <param name="val0"></param>
        /// <param name="val1"></param>
        /// <returns></returns>
        private bool LessTwoNumeric(double val0, double val1)
        {
            // True only when val0 is more than 1e-09 below val1.
            return ((val0 - val1) < -1e-09);
        }
        /// <summary>
        /// val0大于val1
        /// </summary>
        /// <param name="val0"></param>
        /// <param name="val1"></param>
        /// <returns></returns>
        private bool BiggerTwoNumeric(double val0, double val1)
        {
            return ((val0 - val1) > 1e-09);
        }

        /// <summary>
        /// val0不大于val1
        /// </summary>
        /// <param name="val0"></param>
        /// <param name="val1"></param>
        /// <returns></returns>
        private bool EqualTwoNumeric(double val0, double val1)
        {
            // True whenever val0 does not exceed val1 by more than 1e-09; for example (3.0, 5.0)
            // also returns true.
            return !((val0 - val1) > 1e-09);
        }

        /// <summary>
        /// 获取当前标高
        /// </summary>
        /// <param name="topLevel"></param>
        private void GetCurrentLevel(ref Level topLevel)
        {
            // Finds the nearest level that lies more than 0.0001 above the active view's level.
            // With the view at 0 and levels at 0, 3.5 and 7, it picks 3.5. If no level is higher,
            // topLevel keeps its incoming value.
            double currentViewLevel = m_cmdData.Application.ActiveUIDocument.ActiveView.GenLevel.Elevation;
            double minLevel = double.MaxValue;

            FilteredElementCollector levelCollector = new FilteredElementCollector(m_doc);
            ICollection<Element> levels = levelCollector.OfClass(typeof(Level)).ToElements();
            foreach (Element e in levels)
            {
                Level level = e as Level;
                double dislevel = level.Elevation - currentViewLevel;
                if (dislevel < 0.0001)
                {
                    continue;
                }
                if (dislevel < minLevel)
                {
                    minLevel = dislevel;
                    topLevel = level;
                }
            }
        }

        /// <summary>
        /// 获取工作集
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        private Workset GetWorkset(Document doc)
        {
            WorksetTable worksetTable = doc.GetWorksetTable();
            WorksetId id = worksetTable.GetActiveWorksetId();
            return worksetTable.GetWorkset(id);
        }

        /// <summary>
        /// 获取文件名称
        /// </summary>
        /// <param name="longString"></param>
        /// <returns></returns>
        private string getSaveName(String longString)
        {
            string outString = longString;
            // Each character that is invalid in a file name or a path is removed, so "A/B:C"
            // becomes "ABC".
            string invalid = new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars());
            foreach (char sInvalid in invalid)
            {
                outString = outString.Replace(sInvalid.ToString(), "");
            }
            return outString;
        }

        /// <summary>
        /// 三维试图重命名
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="view3d"></param>
        /// <param name="useFanmingSetting"></param>
        private void RenameView(Document doc, View3D view3d, bool useFanmingSetting)
        {
            string newName = "三维_局部_";
            Workset workset = GetWorkset(doc);
            // The sanitized name of the active workset is appended after a further "_" when that
            // name is not empty.
            if (workset != null && workset.Name.CompareTo("") != 0)
            {
                newName += "_" + getSaveName(workset.Name);
            }

            // With the setting on, the name is fixed: the first non-template 3D view that already
            // has it is deleted, and the new view takes the name.
            if (useFanmingSetting)
            {
                FilteredElementCollector temp = new FilteredElementCollector(doc);
                FilteredElementIterator iter = temp.OfClass(typeof(View)).GetElementIterator();
                iter.Reset();
                while (iter.MoveNext())
                {
                    View view = iter.Current as View;
                    if (view != null &&
                        !view.IsTemplate &&
                        view.ViewType == ViewType.ThreeD &&
                        view.Name.CompareTo(newName) == 0)
                    {
                        // delete the temp view
                        m_doc.Delete(view.Id);
                        break;
                    }
                }

                view3d.Name = newName;
            }
            else
            {
                List<int> repeat = new List<int>();
                FilteredElementCollector collector = new FilteredElementCollector(doc);
                FilteredElementIterator iter = collector.OfClass(typeof(View)).GetElementIterator();
                iter.Reset();
                while (iter.MoveNext())
                {
                    Element e = iter.Current as Element;

                    View view = e as View;
                    if (view == null ||
                        view.IsTemplate ||
                        view.ViewType != ViewType.ThreeD)
                    {
                        continue;
                    }

                    string name = view.Name;
                    string temp = newName;

                    // A view whose name equals the base name exactly has nothing after the
                    // separator and is skipped, so Substring is not called past the end of the
                    // string.
                    if (newName.CompareTo(name) == 0)
                    {
                        continue;
                    }

                    int dex = name.LastIndexOf(temp);
                    if (dex > -1)
                    {
                        // Text starting one character after the base name, past the separator, is
                        // parsed as a number. For "base_7" this gives 7, while text that is not a
                        // number throws and the view is skipped.
                        string num = name.Substring(dex + temp.Length + 1);
                        try
                        {
                            int value = Convert.ToInt32(num);
                            repeat.Add(value);
                        }
                        catch (Exception)
                        {
                            // pass the view, which is not generated by current code.
                        }
                    }
                }
                repeat.Sort();
                int count = 0;
                if (repeat.Count > 0)
                {
                    // After sorting, the last entry is the largest number. With existing suffixes
                    // 3 and 7 the new name ends in _8, and with none it ends in _1.
                    count = repeat[repeat.Count - 1];
                }
                count = count + 1;
                view3d.Name = newName + "_" + count.ToString();
            }
        }

        /// <summary>
        /// 获取三维模型里的详图项和文字
        /// </summary>
        /// <param name="detailItem"></param>
        /// <param name="textNoteList"></param>
        private void Get3DGridAndTextNote(ref List<Element> detailItem, ref List<Element> textNoteList)
        {
            FilteredElementCollector Curveletes = new FilteredElementCollector(m_doc);
            FilteredElementCollector detailItems =
                Curveletes.OfCategory(BuiltInCategory.OST_Lines).OfClass(typeof(CurveElement));
            FilteredElementCollector TextNoteletes = new FilteredElementCollector(m_doc);
            FilteredElementCollector textNotes =
                TextNoteletes.OfCategory(BuiltInCategory.OST_TextNotes).OfClass(typeof(TextNote));

            foreach (ElementId id in detailItems.ToElementIds())
            {
                Element e = m_doc.GetElement(id);
                // The exact runtime type is compared, so only ModelLine and ModelArc pass; other
                // curve element types are skipped.
                if (e.GetType() != typeof(ModelLine) &&
                     e.GetType() != typeof(ModelArc))
                {
                    continue;
                }

                if (get3DViewType(e) == "CreatePartial3DView")
                {
                    detailItem.Add(e);
                }
            }

            foreach (ElementId id in textNotes.ToElementIds())
            {
                Element e = m_doc.GetElement(id);
                if (get3DViewType(e) == "CreatePartial3DView")
                {
                    textNoteList.Add(e);
                }
            }

        }

        /// <summary>
        /// 获取模型创建类型
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private string get3DViewType(Element e)
        {
            try
            {
                // A schema that is not loaded or an element without the entity gives "", so
                // untagged elements never match.
                Entity entity = e.GetEntity(Schema.Lookup(m_guid));
                if (entity == null)
                {
                    return "";
                }
                return entity.Get<string>(Schema.Lookup(m_guid).GetField("type"));
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 改变三维图文字位置大小
        /// </summary>
        /// <param name="currentTextNoteEle"></param>
        /// <param name="currentView"></param>
        /// <param name="currentBBox"></param>
        private void set3DViewTextNote(TextNote currentTextNoteEle, View3D currentView, BoundingBoxXYZ currentBBox)
        {
            XYZ pos = currentTextNoteEle.GetTextNoteCoord();
            // A note is skipped if any coordinate lies more than 1e-09 outside the section box, so
            // only notes inside the visible volume are copied.
            if (LessTwoNumeric(pos.X, currentBBox.Min.X) || BiggerTwoNumeric(pos.X, currentBBox.Max.X) ||
                LessTwoNumeric(pos.Y, currentBBox.Min.Y) || BiggerTwoNumeric(pos.Y, currentBBox.Max.Y) ||
                LessTwoNumeric(pos.Z, currentBBox.Min.Z) || BiggerTwoNumeric(pos.Z, currentBBox.Max.Z))
            {
                return;
            }

            // A copy with the same text and position is created in the 3D view, right-aligned
            // along the X and Y basis vectors. It is then given the original note's type and a
            // width of 1.0.
            TextNote textNote = m_doc.GetTextNode(
               currentView,
               pos,
               XYZ.BasisX,
               XYZ.BasisY,
               1.0,
               TextAlignFlags.TEF_ALIGN_RIGHT,
               currentTextNoteEle.Text);
            textNote.ChangeTypeId(currentTextNoteEle.Symbol.Id);

            textNote.SetTextNoteWidth(1.0);
        }
    }
}
