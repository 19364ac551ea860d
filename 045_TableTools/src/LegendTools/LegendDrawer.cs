/*
 * Draws door and window legends in the active Revit view. Each legend is a grouped filled region
 * with two extent dimensions and a text note below it. PlaceLegendSymbol draws one chosen family
 * type at a picked point. ArrangeFamilyDimensions draws one legend per door type and per window
 * type inside a picked box. Refresh deletes legends whose type is gone or whose stored size text
 * changed, then redraws only those plus new types. The multi-legend paths build and wrap entries
 * with CreateLegendRows, then place them with DrawLegendRows, which stores per-group data through
 * SchemaStorage. The constructor reads the default dimension and text types once, and every later
 * drawing call shares the spacings derived from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using TableTools.Utilities;
using TableTools.Kits;
using Assist;
using DraftingViews;
using ExtensibleStorageData;
using Geometry = NorvaDor.Geometry;
using Common = TopologySearch.LoopSearch.Common;

namespace LegendTools
{
    /// <summary>
    /// Holds the command data and the spacings worked out at construction. The public entry points
    /// start and commit their own transactions, so they are meant to be called when no transaction
    /// is open on the document.
    /// </summary>
    class LegendDrawer
    {
        /// <summary>
        /// Model-space offset produced by GetDefaultDimensionType: two dimension-type parameters
        /// summed and multiplied by the active view scale. It serves as the gap between legends and
        /// as the distance each dimension line is pushed away from the legend edge.
        /// </summary>
        private double m_ContentSpace;
        private DimensionType m_DimensionType;
        /// <summary>
        /// Starts at 1, then the constructor overwrites it with the first ref result of
        /// GetDefaultTextNoteType, which is the text type's width parameter multiplied by the view
        /// scale.
        /// </summary>
        private double m_DrawResolution; // 绘制图集分辨率
        /// <summary>
        /// Starts at 1, then the constructor overwrites it with the second ref result of
        /// GetDefaultTextNoteType, the unscaled spacing parameter. CreateTextNote receives it in
        /// its tTextNoteWidth slot.
        /// </summary>
        private double m_DrawCategorySpace;
        private TextNoteType m_TextNoteType;
        /// <summary>
        /// Every document, view and selection access in the class goes through this, always using
        /// the active UI document at the moment of the call.
        /// </summary>
        private ExternalCommandData m_commandData;

        public LegendDrawer(ExternalCommandData data)
        {
            this.m_DrawResolution = 1;
            this.m_DrawCategorySpace = 1;
            this.m_commandData = data;
            // Both ref calls write fields that later drawing reads, and both use the active view
            // scale at construction time. A scale change after construction is not picked up.
            // Either call throws when the document has no usable type, so construction fails in
            // that case.
            this.m_DimensionType = GetDefaultDimensionType(ref m_ContentSpace);
            this.m_TextNoteType = GetDefaultTextNoteType(ref m_DrawResolution, ref m_DrawCategorySpace);
        }

        /// <summary>
        /// 在拾取点绘制族类型的图例
        /// </summary>
        /// <param name="familySymbol"></param>
        /// <param name="nViewSectionType"></param>
        /// <param name="ratio"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public Autodesk.Revit.UI.Result PlaceLegendSymbol(FamilySymbol familySymbol, int nViewSectionType, double ratio, ref string message)
        {
            // VST_Top is the starting value, so any nViewSectionType outside 0 to 4 falls through
            // the switch and draws the top view.
            TableTools.Kits.DrawLegendKit.ViewSectionType tViewSectionType = TableTools.Kits.DrawLegendKit.ViewSectionType.VST_Top;
            switch (nViewSectionType)
            {
                case 0: // 自上而下平面图
                    tViewSectionType = TableTools.Kits.DrawLegendKit.ViewSectionType.VST_Top;
                    break;
                case 1: // 立面
                    tViewSectionType = TableTools.Kits.DrawLegendKit.ViewSectionType.VST_Front;
                    break;
                case 2: // 背面
                    tViewSectionType = TableTools.Kits.DrawLegendKit.ViewSectionType.VST_Back;
                    break;
                case 3: // 左侧面
                    tViewSectionType = TableTools.Kits.DrawLegendKit.ViewSectionType.VST_Left;
                    break;
                case 4: // 右侧面
                    tViewSectionType = TableTools.Kits.DrawLegendKit.ViewSectionType.VST_Right;
                    break;
            }

            Document document = this.m_commandData.Application.ActiveUIDocument.Document;

            // The point is picked before any transaction is started, so a cancelled or failed pick
            // returns Cancelled with nothing to roll back.
            XYZ drawPoint = PickDrawPoint();
            if (drawPoint == null)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            // CreateLegendEntry runs inside this transaction. When the entry comes back empty, the
            // rollback discards whatever the legend kit did and the command reports Failed.
            Transaction tr = new Transaction(document);
            tr.Start(StringResources.StringResources.DIS4yb8Uth(106));
            LegendEntry entry = CreateLegendEntry(familySymbol, tViewSectionType, ratio); // 创建内容
            // IsEmpty is true for the default entry that CreateLegendEntry returns on any failure,
            // because its BoundingBox is null.
            if (entry.IsEmpty())
            {
                tr.RollBack();
                return Autodesk.Revit.UI.Result.Failed;
            }
            // Drawing happens before Commit; DrawLegendEntry also regenerates and refreshes the
            // view while the transaction is still open.
            DrawLegendEntry(entry, drawPoint); // 绘制内容
            tr.Commit();

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// 绘制全部族类型的图例及标注
        /// </summary>
        /// <param name="hWndRevit"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public Autodesk.Revit.UI.Result ArrangeFamilyDimensions(ZalreNor.WinForm.WindowHandle hWndRevit, ref string message)
        {
            // Each collector call appends one count and label pair to litSingleFamilies and
            // returns one instance per distinct type: doors first, then windows.
            List<KeyValuePair<int, string>> litSingleFamilies = new List<KeyValuePair<int, string>>();
            List<FamilyInstance> litSectionLegends = GetSectionLegends(ref litSingleFamilies); // 获取门族
            List<FamilyInstance> litElevationLegends = GetElevationLegends(ref litSingleFamilies); // 获取窗族
            // The largest X extent of any collected instance's bounding box in the active view. It
            // sizes the zoom rectangle and sets the minimum width the picked box must have.
            double dMaxWidth = GetMaxWidth(litSectionLegends, litElevationLegends); // 获取最大宽度

            // With no doors and no windows at all, a message is shown and the command still
            // reports Succeeded.
            if (litSectionLegends.Count + litElevationLegends.Count == 0)
            {
                message = StringResources.StringResources.DIS4yb8Uth(8762);
                BelbeTec.Show(message);
                return Autodesk.Revit.UI.Result.Succeeded;
            }

            // A zero maximum width means there is nothing to lay out, so the command returns
            // before asking for a view or a box.
            if (Geometry.IsEqual(dMaxWidth, 0))
            {
                return Autodesk.Revit.UI.Result.Succeeded;
            }

            DraftingViewCreator viewCreator = new DraftingViewCreator(this.m_commandData, DraftingViewCreator.CreationMode.OnlyUse);
            // The drafting view is chosen before zooming and picking, so both happen in the view
            // the legends will be drawn into. A cancel returns Failed without drawing anything.
            if (viewCreator.SelectView(50) == TableTools.Designer.ViewSelectResult.VSR_Cancel)
            {
                return Autodesk.Revit.UI.Result.Failed;
            }
            // Draws, zooms to and deletes a temporary rectangle 20 by 10 times the maximum width,
            // using its own two transactions. It therefore runs before the drawing transaction
            // below is opened.
            ShowDrawingArea(dMaxWidth);

            Transaction transaction = null;
            PickedBox pickedBox = PickDrawBox(); // 确定绘制区域
            if (pickedBox == null)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            // PickBox corners can come back in any order depending on drag direction. The swaps
            // make dLeftUpX ≤ dRightDownX and dLeftUpY ≤ dRightDownY. drawPoint then takes the
            // smallest X and the largest Y, the top-left corner, because rows are laid out
            // rightward and downward from it.
            double dLeftUpX = pickedBox.Min.X;
            double dRightDownX = pickedBox.Max.X;
            if (Geometry.LessThan(dRightDownX, dLeftUpX))
            {
                dLeftUpX = pickedBox.Max.X;
                dRightDownX = pickedBox.Min.X;
            }
            double dLeftUpY = pickedBox.Min.Y;
            double dRightDownY = pickedBox.Max.Y;
            if (Geometry.LessThan(dRightDownY, dLeftUpY))
            {
                dLeftUpY = pickedBox.Max.Y;
                dRightDownY = pickedBox.Min.Y;
            }

            XYZ drawPoint = new XYZ(dLeftUpX, dRightDownY, 0); // 图形绘制的插入点
            double dWidth = dRightDownX - dLeftUpX; // 确定的用户选择宽度
            // Here the gap is m_ContentSpace plus 1; Refresh uses m_ContentSpace without the extra
            // unit.
            double dContentSpace = this.m_ContentSpace + 1; // 族之间的距离
            // Extra vertical gap above and below each row, passed to DrawLegendRows as
            // dDrawCategorySpace.
            double dDrawCategorySpace = this.m_ContentSpace + this.m_DrawResolution;

            // The box must fit the widest instance plus a gap on each side. Example: dMaxWidth 4
            // and m_ContentSpace 1 give dContentSpace 2 and a required width of 8, so a box 7 wide
            // is rejected before any transaction opens.
            if (dWidth < dMaxWidth + dContentSpace * 2)
            {
                MessageBox.Show(StringResources.StringResources.DIS4yb8Uth(8786), StringResources.StringResources.DIS4yb8Uth(150));
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            // One transaction spans all row building and drawing, so cancelling the progress bar
            // can undo every legend at once.
            transaction = new Transaction(this.m_commandData.Application.ActiveUIDocument.Document);
            transaction.Start(StringResources.StringResources.DIS4yb8Uth(0));

            // Four stages sized door count, window count, door count, window count. They match the
            // order of the two CreateLegendRows calls and the two DrawLegendRows calls below, each
            // of which steps once per instance or drawn entry.
            List<KeyValuePair<int, string>> litAllFamilies = new List<KeyValuePair<int, string>>();
            KeyValuePair<int, string> keyValuePair1 = new KeyValuePair<int, string>(litSectionLegends.Count, StringResources.StringResources.DIS4yb8Uth(8798));
            litAllFamilies.Add(keyValuePair1);
            KeyValuePair<int, string> keyValuePair2 = new KeyValuePair<int, string>(litElevationLegends.Count, StringResources.StringResources.DIS4yb8Uth(8816));
            litAllFamilies.Add(keyValuePair2);
            KeyValuePair<int, string> keyValuePair3 = new KeyValuePair<int, string>(litSectionLegends.Count, StringResources.StringResources.DIS4yb8Uth(8834));
            litAllFamilies.Add(keyValuePair3);
            KeyValuePair<int, string> keyValuePair4 = new KeyValuePair<int, string>(litElevationLegends.Count, StringResources.StringResources.DIS4yb8Uth(8848));
            litAllFamilies.Add(keyValuePair4);
            MyProgressBar progressBar = new MyProgressBar(hWndRevit, litAllFamilies, StringResources.StringResources.DIS4yb8Uth(4768), true);

            // Passed to CreateLegendRows and on to GetLegendEdgeLoopList as the ratio used when
            // extracting the legend loops.
            double dContentWidth = 1; // 图例绘制比例

            // Every instance starts with a null dimension list, which DrawLegendRows reads as "new
            // legend" and so creates dimensions for each one.
            Dictionary<FamilyInstance, List<Dimension>> dicSection = new Dictionary<FamilyInstance, List<Dimension>>();
            Dictionary<FamilyInstance, List<Dimension>> dicElevation = new Dictionary<FamilyInstance, List<Dimension>>();
            foreach (var family in litSectionLegends) // 每个族都需要重新绘制标注
            {
                dicSection.Add(family, null);
            }
            foreach (var family in litElevationLegends)
            {
                dicElevation.Add(family, null);
            }

            List<LegendRow> lstCategory1 = CreateLegendRows(dicSection, dWidth, dContentSpace, dContentWidth, ref progressBar);
            List<LegendRow> lstCategory2 = CreateLegendRows(dicElevation, dWidth, dContentSpace, dContentWidth, ref progressBar);

            // DrawLegendRows returns only the negative Y distance consumed by the door rows.
            // Adding it to drawPoint starts the window rows directly below at the same left edge.
            XYZ point = DrawLegendRows(lstCategory1, drawPoint, dContentSpace, dDrawCategorySpace, ref progressBar);
            point = DrawLegendRows(lstCategory2, drawPoint + point, dContentSpace, dDrawCategorySpace, ref progressBar);

            // IsStoped is set when the user cancels. The rollback then removes every group,
            // dimension and note drawn in this transaction, including a fill region type created
            // here.
            if (progressBar.IsStoped)
            {
                transaction.RollBack();
            }
            else
            {
                transaction.Commit();
            }

            progressBar.Dispose();

            // Succeeded is returned whether the drawing was committed or rolled back.
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// refresh.
        /// </summary>
        /// <param name="hWndRevit"></param>
        /// <param name="lstUseGroups"></param>
        /// <param name="message"></param>
        /// <returns></returns>
        public Autodesk.Revit.UI.Result Refresh(ZalreNor.WinForm.WindowHandle hWndRevit, List<Group> lstUseGroups, ref string message)
        {
            Document document = this.m_commandData.Application.ActiveUIDocument.Document;

            List<FamilyInstance> litAllFamilies = new List<FamilyInstance>();
            List<KeyValuePair<int, string>> litSingleFamilies = new List<KeyValuePair<int, string>>();
            // Collected exactly as in ArrangeFamilyDimensions, so dMaxWidth covers every current
            // door and window type, not only the ones that will be redrawn.
            List<FamilyInstance> litSectionLegends = GetSectionLegends(ref litSingleFamilies);
            List<FamilyInstance> litElevationLegends = GetElevationLegends(ref litSingleFamilies);
            litAllFamilies.AddRange(litSectionLegends);
            litAllFamilies.AddRange(litElevationLegends);

            double dMaxWidth = GetMaxWidth(litSectionLegends, litElevationLegends);

            // tr0 holds the deletions made by GetGroupsInfos and RemoveChangedLegends. It commits
            // before the zoom and box pick, which need their own transactions.
            Transaction tr0 = new Transaction(document, StringResources.StringResources.DIS4yb8Uth(88));
            tr0.Start();
            List<FamilyInstance> litKeepSectionLegends = new List<FamilyInstance>(); // 已有图例组的族
            List<FamilyInstance> litKeepElevationLegends = new List<FamilyInstance>(); // 尚无图例组的族
            // Maps the integer type id read from each group's stored data to that group; the first
            // group seen for an id wins.
            Dictionary<int, Group> allGroupInfos = new Dictionary<int, Group>(); // <族Id，Group>
            Dictionary<FamilyInstance, List<Dimension>> dicAll = new Dictionary<FamilyInstance, List<Dimension>>();
            Dictionary<FamilyInstance, List<Dimension>> dicSection = new Dictionary<FamilyInstance, List<Dimension>>();
            Dictionary<FamilyInstance, List<Dimension>> dicElevation = new Dictionary<FamilyInstance, List<Dimension>>();
            // The order matters. GetGroupsInfos must fill allGroupInfos before
            // GetKeepAndNewFamilies splits instances by it. RemoveChangedLegends then indexes
            // allGroupInfos with the ids of the instances that have a group.
            GetGroupsInfos(document, litAllFamilies, lstUseGroups, ref allGroupInfos);
            GetKeepAndNewFamilies(litAllFamilies, allGroupInfos, ref litKeepSectionLegends, ref litKeepElevationLegends);
            RemoveChangedLegends(document, litKeepSectionLegends, allGroupInfos, ref dicAll);
            tr0.Commit();

            // dicAll already holds the instances whose size changed. Adding the instances without
            // any group completes the set to draw. The two sets cannot overlap, because changed
            // instances come only from the list that has groups.
            foreach (var family in litKeepElevationLegends) // 新增的族需要重新绘制
            {
                dicAll.Add(family, null);
            }
            // Instances are sorted into door and window dictionaries by comparing category ids as
            // integers; any other category is dropped.
            foreach (var item in dicAll) // 按类别分为门和窗
            {
                if (item.Key != null && item.Key.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Doors)
                {
                    dicSection.Add(item.Key, item.Value);
                }
                else if (item.Key != null && item.Key.Category.Id.IntegerValue == (int)BuiltInCategory.OST_Windows)
                {
                    dicElevation.Add(item.Key, item.Value);
                }
            }

            // When nothing changed and nothing is new, a message is shown and Succeeded returned;
            // the deletions already committed in tr0 stay.
            if (dicSection.Count == 0 && dicElevation.Count == 0)
            {
                BelbeTec.Show(StringResources.StringResources.DIS4yb8Uth(8862));
                return Autodesk.Revit.UI.Result.Succeeded;
            }

            ShowDrawingArea(dMaxWidth);

            Transaction transaction = null;
            PickedBox pickedBox = PickDrawBox();
            if (pickedBox == null)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            double dLeftUpX = pickedBox.Min.X;
            double dRightDownX = pickedBox.Max.X;
            if (Geometry.LessThan(dRightDownX, dLeftUpX))
            {
                dLeftUpX = pickedBox.Max.X;
                dRightDownX = pickedBox.Min.X;
            }
            double dLeftUpY = pickedBox.Min.Y;
            double dRightDownY = pickedBox.Max.Y;
            if (Geometry.LessThan(dRightDownY, dLeftUpY))
            {
                dLeftUpY = pickedBox.Max.Y;
                dRightDownY = pickedBox.Min.Y;
            }

            XYZ drawPoint = new XYZ(dLeftUpX, dRightDownY, 0); // 图形绘制的插入点
            double dWidth = dRightDownX - dLeftUpX; // 确定的用户选择宽度
            // The gap between legends is m_ContentSpace as is, one unit smaller than in
            // ArrangeFamilyDimensions.
            double dContentSpace = this.m_ContentSpace; // 族之间的距离
            double dDrawCategorySpace = this.m_ContentSpace + this.m_DrawResolution;

            if (dWidth < dMaxWidth + dContentSpace * 2)
            {
                MessageBox.Show(StringResources.StringResources.DIS4yb8Uth(8786), StringResources.StringResources.DIS4yb8Uth(150));
                return Autodesk.Revit.UI.Result.Cancelled;
            }
            transaction = new Transaction(document);
            transaction.Start(StringResources.StringResources.DIS4yb8Uth(0));

            // Stage totals use the counts of all door and window types, while only the entries in
            // dicSection and dicElevation step the bar.
            List<KeyValuePair<int, string>> litAllGraph = new List<KeyValuePair<int, string>>();
            KeyValuePair<int, string> keyValuePair1 = new KeyValuePair<int, string>(litSectionLegends.Count, StringResources.StringResources.DIS4yb8Uth(8798));
            litAllGraph.Add(keyValuePair1);
            KeyValuePair<int, string> keyValuePair2 = new KeyValuePair<int, string>(litElevationLegends.Count, StringResources.StringResources.DIS4yb8Uth(8816));
            litAllGraph.Add(keyValuePair2);
            KeyValuePair<int, string> keyValuePair3 = new KeyValuePair<int, string>(litSectionLegends.Count, StringResources.StringResources.DIS4yb8Uth(8834));
            litAllGraph.Add(keyValuePair3);
            KeyValuePair<int, string> keyValuePair4 = new KeyValuePair<int, string>(litElevationLegends.Count, StringResources.StringResources.DIS4yb8Uth(8848));
            litAllGraph.Add(keyValuePair4);
            MyProgressBar progressBar = new MyProgressBar(hWndRevit, litAllGraph, StringResources.StringResources.DIS4yb8Uth(4768), true);

            double dContentWidth = 1; // 图例绘制比例

            List<LegendRow> lstCategory1 = CreateLegendRows(dicSection, dWidth, dContentSpace, dContentWidth, ref progressBar);
            List<LegendRow> lstCategory2 = CreateLegendRows(dicElevation, dWidth, dContentSpace, dContentWidth, ref progressBar);

            XYZ point = DrawLegendRows(lstCategory1, drawPoint, dContentSpace, dDrawCategorySpace, ref progressBar);
            point = DrawLegendRows(lstCategory2, drawPoint + point, dContentSpace, dDrawCategorySpace, ref progressBar);

            if (progressBar.IsStoped)
            {
                transaction.RollBack();
            }
            else
            {
                transaction.Commit();
            }

            progressBar.Dispose();

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// 临时绘制一个矩形并缩放到该区域，随后删除
        /// </summary>
        /// <param name="dWidth"></param>
        private void ShowDrawingArea(double dWidth)
        {
            // Two separate transactions are needed. The first commits the rectangle so
            // ShowElements can zoom to existing elements; the second deletes it, leaving only the
            // new zoom. The method must be called while no other transaction is open.
            Document document = this.m_commandData.Application.ActiveUIDocument.Document;
            Transaction tr = new Transaction(document);
            tr.Start(StringResources.StringResources.DIS4yb8Uth(8890));
            XYZ p1 = XYZ.Zero;
            // Example: dWidth 3 gives a rectangle from the origin to (60, 30) in the view plane.
            XYZ p2 = new XYZ(dWidth * 20, 0, 0);
            XYZ p3 = new XYZ(dWidth * 20, dWidth * 10, 0);
            XYZ p4 = new XYZ(0, dWidth * 10, 0);
            CurveArray curves = new CurveArray();
            Line line1 = ObmeMexEx.HYGetBound(p1, p2);
            curves.Append(line1);
            Line line2 = ObmeMexEx.HYGetBound(p2, p3);
            curves.Append(line2);
            Line line3 = ObmeMexEx.HYGetBound(p3, p4);
            curves.Append(line3);
            Line line4 = ObmeMexEx.HYGetBound(p4, p1);
            curves.Append(line4);

            Autodesk.Revit.DB.View view = m_commandData.Application.ActiveUIDocument.ActiveView;
            // Detail curves belong to one view, so the rectangle exists only in the active view.
            DetailCurveArray tmpList = document.Create.NewDetailCurveArray(view, curves);
            List<ElementId> litIds = new List<ElementId>();
            foreach (DetailCurve curve in tmpList)
            {
                litIds.Add(curve.Id);
            }
            tr.Commit();
            // ShowElements changes the active view's zoom so the listed elements fit on screen.
            this.m_commandData.Application.ActiveUIDocument.ShowElements(litIds);

            Transaction tr1 = new Transaction(document);
            tr1.Start(StringResources.StringResources.DIS4yb8Uth(8930));
            foreach (DetailCurve curve in tmpList)
            {
                document.Delete(curve.Id);
            }
            tr1.Commit();
        }

        /// <summary>
        /// 获取填充图案
        /// </summary>
        /// <param name="strFillPatternName"></param>
        /// <returns></returns>
        private FillPatternElement GetFillPatternByName(string strFillPatternName)
        {
            FilteredElementCollector collector = new FilteredElementCollector(this.m_commandData.Application.ActiveUIDocument.Document);
            // Every filled pattern element in the document is scanned. string.CompareTo uses a
            // culture-sensitive comparison, and the first name equal under it is returned; null is
            // returned when none matches.
            foreach (var fillPatern in collector.OfClass(typeof(FillPatternElement)).ToElements())
            {
                var tmpFillPatern = fillPatern as FillPatternElement;
                if (tmpFillPatern != null)
                {
                    if (tmpFillPatern.Name.CompareTo(strFillPatternName) == 0)
                    {
                        return tmpFillPatern;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 获取图纸绘图的默认的填充区域
        /// </summary>
        /// <returns></returns>
        private ElementId getDrawLegendFillRegionTypeId()
        {
            // Returns the id of the filled region type with the resource name if one exists.
            // Otherwise it creates that type by duplicating the first filled region type, so it
            // has to run inside an open transaction. Later calls then find the duplicate by name.
            FilteredElementCollector collector = new FilteredElementCollector(this.m_commandData.Application.ActiveUIDocument.Document);
            IList<Element> fillRegions = collector.OfClass(typeof(FilledRegionType)).ToElements();
            string strFillRegionTypeName = StringResources.StringResources.DIS4yb8Uth(8976);
            foreach (var fillRegion in fillRegions)
            {
                var tmpFillRegion = fillRegion as FilledRegionType;
                if (tmpFillRegion != null)
                {
                    if (tmpFillRegion.Name.CompareTo(strFillRegionTypeName) == 0)
                    {
                        return tmpFillRegion.Id;
                    }
                }
            }

            // 没有这个区域的话则复制一个已有的填充区域类型
            if (fillRegions.Count < 1)
            {
                return null;
            }
            // The duplicate starts with every setting of the first type found and only gets the
            // new name.
            FilledRegionType newFilldRegion = (fillRegions[0] as FilledRegionType).Duplicate(strFillRegionTypeName) as FilledRegionType;
            if (newFilldRegion == null)
            {
                return null;
            }
            // The pattern is changed only when a pattern with the resource name exists; otherwise
            // the duplicate keeps the copied pattern.
            FillPatternElement fillpattern = GetFillPatternByName(StringResources.StringResources.DIS4yb8Uth(8994));
            if (fillpattern != null)
            {
                RevitVersionFuncs.SetFillPatternId(ref newFilldRegion, fillpattern.Id);
            }
            // A failure while setting the colour to white is swallowed, and the new type's id is
            // returned either way.
            try
            {
                RevitVersionFuncs.SetFillRegionColor(ref newFilldRegion, new Autodesk.Revit.DB.Color(255, 255, 255));
            }
            catch (Exception)
            {
                return newFilldRegion.Id;
            }
            return newFilldRegion.Id;
        }

        /// <summary>
        /// 逐行绘制图例
        /// </summary>
        /// <param name="litCategory"></param>
        /// <param name="point"></param>
        /// <param name="dContentSpace"></param>
        /// <param name="dDrawCategorySpace"></param>
        /// <param name="progressBar"></param>
        /// <returns></returns>
        private XYZ DrawLegendRows(List<LegendRow> litCategory, XYZ point, double dContentSpace
            , double dDrawCategorySpace, ref MyProgressBar progressBar)
        {
            XYZ resultPoint = null; // 绘制的坐标结果
            // Resolved once per call. In one command the second DrawLegendRows call finds, by
            // name, the type the first call may have created.
            ElementId fillRegionTypeId = getDrawLegendFillRegionTypeId(); // 填充类型Id
            XYZ cutPoint = point; // 每次绘制后都必须重新计算
            // For each row, cutPoint steps down by half the row's Width plus dDrawCategorySpace,
            // entries are centred on that line, and then it steps down the same amount again.
            // Example: row Width 6 and spacing 2 move down 5, draw, then move down 5. A next row
            // of Width 4 adds 4 and 4, for a total offset of −18.
            foreach (var category in litCategory)
            {
                XYZ up2DownDistance = -XYZ.BasisY * (category.Width / 2 + dDrawCategorySpace);
                cutPoint += up2DownDistance;

                // Each row restarts from the left edge of point, because cutPoint only ever moves
                // in Y.
                XYZ originCutPoint = cutPoint;
                for (int i = 0; i < category.Entries.Count; i++)
                {
                    List<ElementId> lstDimensions = new List<ElementId>();
                    // An entry advances by half its width plus dContentSpace before and after
                    // drawing, so neighbours end up 2 × dContentSpace apart. Example: widths 4 and
                    // 2 with spacing 1 put the centres at x+3 and x+8.
                    XYZ left2RightDistance = XYZ.BasisX * (category.Entries[i].GetWidth() / 2 + dContentSpace);
                    originCutPoint += left2RightDistance;
                    // resultPoint holds the centre this entry was drawn at. It is stored with the
                    // group and later used by GetLegendDimensions to search around.
                    resultPoint = originCutPoint;

                    var tmpBoundingBox = category.Entries[i].BoundingBox;
                    // modifyPoint is the target point minus the bounding-box centre. Translating
                    // the loops by it puts the box centre exactly on originCutPoint.
                    UV centerPoint = tmpBoundingBox.Min + (tmpBoundingBox.Max - tmpBoundingBox.Min) / 2;
                    XYZ center = new XYZ(centerPoint.U, centerPoint.V, 0);
                    XYZ modifyPoint = originCutPoint - center;

                    ElementId drawFilledRegionId = null;
                    string strGroupName = category.Entries[i].FamilyName + StringResources.StringResources.DIS4yb8Uth(9006) + category.Entries[i].SymbolName; // 族名称+类型名称
                    List<List<List<Curve>>> lstLegendCurveArrs = category.Entries[i].Loops;
                    // Sets drawFilledRegionId to the id of the created group, which is fetched
                    // below as a Group to attach stored data to.
                    TableTools.Kits.DrawLegendKit.DrawFilledRegionAndCreateGroup(this.m_commandData, fillRegionTypeId, lstLegendCurveArrs, modifyPoint, strGroupName, ref drawFilledRegionId); // 绘制填充区域后创建组

                    if (category.Entries[i].Dimensions == null) // 新创建的需要绘制标注
                    {
                        // When Dimensions is not null, lstDimensions stays empty and only the text
                        // note id is stored for this legend.
                        lstDimensions = CreateBoundingDimensions(tmpBoundingBox, this.m_DimensionType, modifyPoint, this.m_ContentSpace);
                    }

                    string tmpDrawText = category.Entries[i].SymbolName;
                    ElementId textNoteId = ElementId.InvalidElementId;
                    // Arguments map as dDrawCategorySpace = m_ContentSpace, dDrawResolution =
                    // m_DrawResolution and tTextNoteWidth = m_DrawCategorySpace.
                    CreateTextNote(tmpBoundingBox, m_TextNoteType, tmpDrawText, modifyPoint, m_ContentSpace, m_DrawResolution, m_DrawCategorySpace, ref textNoteId);

                    originCutPoint += left2RightDistance;

                    // The note id joins the detail-curve ids so that GetGroupsInfos and
                    // RemoveChangedLegends delete it together with the group.
                    lstDimensions.Add(textNoteId);

                    Document document = m_commandData.Application.ActiveUIDocument.Document;

                    // The size text stored here is what RemoveChangedLegends later compares with a
                    // fresh GetSizeInfo result to decide whether a legend is out of date.
                    string strFamilyType = GetSizeInfo(document.GetElement(category.Entries[i].TypeId) as FamilySymbol);
                    Group group = document.GetElement(drawFilledRegionId) as Group;
                    // Attaches the type id text, the size text, the drawn centre and the owned
                    // element ids to the group. GetGroupsInfos, RemoveChangedLegends and
                    // GetLegendDimensions read these values back.
                    SchemaStorage.StoreElementData(document, group, category.Entries[i].TypeId.ToString(), strFamilyType, resultPoint, lstDimensions);
                    // A false step together with IsStoped means the user cancelled. The break
                    // leaves only this row's loop; the caller rolls back the whole transaction
                    // when IsStoped is set.
                    if (!progressBar.ProgressStep(1) && progressBar.IsStoped)
                    {
                        break;
                    }
                }

                cutPoint += up2DownDistance;
            }

            // Only the vertical offset from point is returned, negative because rows go downward.
            // X is 0, so the caller keeps the same left edge.
            return new XYZ(0, cutPoint.Y - point.Y, 0);
        }

        /// <summary>
        /// 获取族类型的尺寸信息（宽度,高度）
        /// </summary>
        /// <param name="familySymbol"></param>
        /// <returns></returns>
        private string GetSizeInfo(FamilySymbol familySymbol)
        {
            // Both parameters are read from the type by fixed built-in ids. The result is an empty
            // string when either parameter is missing or is not stored as a double.
            Parameter heightParameter = familySymbol.get_Parameter((BuiltInParameter)(-1001301));
            Parameter widthParameter = familySymbol.get_Parameter((BuiltInParameter)(-1001300));
            if (heightParameter == null || widthParameter == null || heightParameter.StorageType != StorageType.Double || widthParameter.StorageType != StorageType.Double)
            {
                return "";
            }
            double dWidth = widthParameter.AsDouble();
            double dHeight = heightParameter.AsDouble();
            // Values are in internal length units from AsDouble, formatted with the current
            // culture, and joined by a resource separator. GetLegendDimensions splits this stored
            // text on ',' and reads the first part as depth and the second as length.
            return string.Concat(dWidth.ToString(), StringResources.StringResources.DIS4yb8Uth(350), dHeight.ToString());
        }

        /// <summary>
        /// 在指定点绘制单个图例
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="point"></param>
        private void DrawLegendEntry(LegendEntry entry, XYZ point)
        {
            // This path has no progress bar and stores no group data, and the ids returned by
            // CreateBoundingDimensions are not kept.
            ElementId fillRegionTypeId = getDrawLegendFillRegionTypeId();
            int nScale = m_commandData.Application.ActiveUIDocument.ActiveView.Scale;
            // nScale / 100 is integer division. At 1:100 the factor is 1, shifting the point down
            // by half the height and right by half the width, so the picked point becomes the
            // legend's top-left corner. At 1:50 the factor is 0 and the legend is centred on the
            // picked point; at 1:250 the factor is 2.
            XYZ up2DownDistance = -XYZ.BasisY * (entry.GetHeight() / 2) * (nScale / 100);
            point += up2DownDistance;
            XYZ left2RightDistance = XYZ.BasisX * (entry.GetWidth() / 2) * (nScale / 100);
            point += left2RightDistance;

            BoundingBoxUV boundingBox = entry.BoundingBox;
            UV centerPoint = boundingBox.Min + (boundingBox.Max - boundingBox.Min) / 2;
            XYZ center = new XYZ(centerPoint.U, centerPoint.V, 0);
            // As in DrawLegendRows, subtracting the box centre makes the shifted point the
            // legend's centre.
            XYZ modifyPoint = point - center;

            ElementId drawFilledRegionId = null;
            string strGroupName = entry.FamilyName + StringResources.StringResources.DIS4yb8Uth(9006) + entry.SymbolName;
            List<List<List<Curve>>> lstLegendCurveArrs = entry.Loops;
            TableTools.Kits.DrawLegendKit.DrawFilledRegionAndCreateGroup(this.m_commandData, fillRegionTypeId, lstLegendCurveArrs, modifyPoint, strGroupName, ref drawFilledRegionId);
            CreateBoundingDimensions(boundingBox, this.m_DimensionType, modifyPoint, this.m_ContentSpace);

            // The label here is the type description text, while DrawLegendRows labels each legend
            // with its SymbolName.
            string strDrawText = entry.TypeName;
            ElementId textNoteId = ElementId.InvalidElementId;
            CreateTextNote(boundingBox, m_TextNoteType, strDrawText, modifyPoint, m_ContentSpace, m_DrawResolution, m_DrawCategorySpace, ref textNoteId);
            // Regenerates without auto-join so the new elements appear while the caller's
            // transaction is still open.
            RefreshActiveView(m_commandData.Application.ActiveUIDocument, false);
        }

        /// <summary>
        /// 重新生成文档并刷新当前视图
        /// </summary>
        /// <param name="uiDocument"></param>
        /// <param name="autoJoin"></param>
        public void RefreshActiveView(UIDocument uiDocument, bool autoJoin)
        {
            // Regenerate runs first so that auto-joining and the screen refresh both work on
            // up-to-date geometry.
            uiDocument.Document.Regenerate();
            if (autoJoin)
            {
                uiDocument.Document.AutoJoinElements();
            }
            uiDocument.RefreshActiveView();
        }

        /// <summary>
        /// 获取族实例的类型说明
        /// </summary>
        /// <param name="document"></param>
        /// <param name="familyInstance"></param>
        private string GetContentCategory(Autodesk.Revit.DB.Document document, FamilyInstance familyInstance)
        {
            // The result falls back to a resource text when the type is not a FamilySymbol.
            // Otherwise GetFamilyTypeDescription applies the same fallback for a missing or empty
            // parameter.
            ElementId typeId = familyInstance.GetTypeId();
            string str = StringResources.StringResources.DIS4yb8Uth(9012);
            FamilySymbol elementType = Assist.RevitVersionFuncs.GetElement(document, typeId) as FamilySymbol;
            if (elementType != null)
            {
                str = GetFamilyTypeDescription(document, elementType);
            }

            return str;
        }

        /// <summary>
        /// 获取族类型说明
        /// </summary>
        /// <param name="document"></param>
        /// <param name="familySymbol"></param>
        /// <returns></returns>
        private string GetFamilyTypeDescription(Autodesk.Revit.DB.Document document, FamilySymbol familySymbol)
        {
            string strFamilyType = StringResources.StringResources.DIS4yb8Uth(9012);
            if (familySymbol != null)
            {
                // The parameter is looked up by its name text; a parameter without a value keeps
                // the fallback text.
                Parameter parameter = familySymbol.GetParameter(StringResources.StringResources.DIS4yb8Uth(9022));
                if (parameter != null && parameter.HasValue)
                {
                    strFamilyType = parameter.AsString();
                }
            }
            return strFamilyType;
        }

        /// <summary>
        /// 删除尺寸已改变的族的图例，并记录需重新绘制的族
        /// </summary>
        /// <param name="document"></param>
        /// <param name="litKeepFamilies"></param>
        /// <param name="allGroupInfos"></param>
        /// <param name="allDimensionInfos"></param>
        private void RemoveChangedLegends(Autodesk.Revit.DB.Document document, List<FamilyInstance> litKeepFamilies,
            Dictionary<int, Group> allGroupInfos, ref Dictionary<FamilyInstance, List<Dimension>> allDimensionInfos)
        {
            List<ElementId> litAllElementIds = new List<ElementId>(); // 需要删除的元素

            // For each instance that has a group, the current size text is compared with the text
            // stored on that group. On a mismatch, the stored element ids, the group and the
            // dimensions found around it are deleted, and the instance is recorded with a null
            // dimension list so it gets redrawn.
            foreach (var item in litKeepFamilies)
            {
                // Any exception, such as a type id missing from allGroupInfos, skips this instance
                // quietly and leaves its legend as it is.
                try
                {
                    int nTypeId = item.GetTypeId().IntegerValue;
                    string strCurSizeInfo = GetSizeInfo(item.Symbol);
                    object lastSizeInfo = SchemaStorage.ReadElementValue(document, allGroupInfos[nTypeId], StringResources.StringResources.DIS4yb8Uth(494));
                    // A missing or non-string stored size leaves the legend untouched even if the
                    // type's size changed.
                    if (lastSizeInfo != null && lastSizeInfo is string)
                    {
                        if (!strCurSizeInfo.Equals(lastSizeInfo as string))
                        {
                            // The list is reused for every instance and cleared here, so each
                            // Delete call removes only this legend's elements.
                            litAllElementIds.Clear();
                            object lastValue = SchemaStorage.ReadElementValue(document, allGroupInfos[nTypeId], StringResources.StringResources.DIS4yb8Uth(560));
                            if (lastValue != null && lastValue is List<ElementId>)
                            {
                                litAllElementIds.AddRange(lastValue as List<ElementId>);
                            }
                            litAllElementIds.Add(allGroupInfos[nTypeId].Id);
                            List<Dimension> lstDimensions = new List<Dimension>();
                            // Dimensions are picked by their text position near the stored centre,
                            // not by any stored ownership.
                            GetLegendDimensions(document, allGroupInfos[nTypeId], ref lstDimensions);
                            foreach (var dimension in lstDimensions)
                            {
                                litAllElementIds.Add(dimension.Id);
                            }
                            // Runs inside tr0 opened by Refresh.
                            document.Delete(litAllElementIds);
                            // Add throws if the same instance was already added; the catch below
                            // then skips it.
                            allDimensionInfos.Add(item, null); // 规格信息已发生改变，需要重新绘制
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 将族分为已有图例组的和尚无图例组的
        /// </summary>
        /// <param name="totalFamilyInstances"></param>
        /// <param name="allGroupInfos"></param>
        /// <param name="keepSectionLegends"></param>
        /// <param name="keepElevationLegends"></param>
        private void GetKeepAndNewFamilies(List<FamilyInstance> totalFamilyInstances,
            Dictionary<int, Group> allGroupInfos,
            ref List<FamilyInstance> keepSectionLegends,
            ref List<FamilyInstance> keepElevationLegends)
        {
            // Instances are split only by whether their type id has a group, whatever their
            // category. An instance whose lookup throws ends up in neither list.
            foreach (var item in totalFamilyInstances)
            {
                try
                {
                    if (!allGroupInfos.ContainsKey(item.GetTypeId().IntegerValue))
                    {
                        keepElevationLegends.Add(item);
                    }
                    else
                    {
                        keepSectionLegends.Add(item);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// 记录仍存在的族对应的图例组，删除已不存在的族的图例
        /// </summary>
        /// <param name="document"></param>
        /// <param name="litAllFamilies"></param>
        /// <param name="litUseGroups"></param>
        /// <param name="allGroupInfos"></param>
        private void GetGroupsInfos(Autodesk.Revit.DB.Document document, List<FamilyInstance> litAllFamilies, List<Group> litUseGroups, ref Dictionary<int, Group> allGroupInfos)
        {
            List<int> allFamilyIds = new List<int>();
            List<ElementId> needDeleteIds = new List<ElementId>();

            foreach (var item in litAllFamilies)
            {
                // Integer ids of every current door and window type; groups whose stored id is not
                // in this list are removed.
                allFamilyIds.Add(item.GetTypeId().IntegerValue);
            }
            // 循环所有之前绘制的组
            foreach (var group in litUseGroups)
            {
                int nTypeId = -1;
                // The type id text stored on the group. A missing or non-string value leaves
                // nTypeId at −1, which is never treated as deleted.
                object value = SchemaStorage.ReadElementValue(document, group, StringResources.StringResources.DIS4yb8Uth(466));
                if (value != null && value is string)
                {
                    nTypeId = int.Parse(value as string);
                }
                // The group's type no longer exists in the project. Its stored content ids, the
                // group itself and the dimensions around its stored centre are queued for
                // deletion.
                if (!allFamilyIds.Contains(nTypeId) && nTypeId != -1) // 本次图形绘制需要删除的族
                {
                    // 绘制内容Id
                    object tmpValue = SchemaStorage.ReadElementValue(document, group, StringResources.StringResources.DIS4yb8Uth(560));
                    if (tmpValue != null && tmpValue is List<ElementId>)
                    {
                        needDeleteIds.AddRange(tmpValue as List<ElementId>);
                    }
                    // 绘制组Id
                    needDeleteIds.Add(group.Id);
                    // 绘制尺寸Id
                    List<Dimension> tmpDimensionIds = new List<Dimension>();
                    GetLegendDimensions(document, group, ref tmpDimensionIds);

                    foreach (var dimension in tmpDimensionIds)
                    {
                        needDeleteIds.Add(dimension.Id);
                    }

                    // continue keeps a group queued for deletion out of allGroupInfos.
                    continue;
                }
                try
                {
                    // Dictionary.Add throws on a duplicate key, and the catch discards it. So only
                    // the first group per type id is recorded, and later duplicates are neither
                    // recorded nor deleted. Groups without a stored id are recorded under −1 in
                    // the same way.
                    allGroupInfos.Add(nTypeId, group);
                }
                catch (Exception)
                {
                }
            }
            // 删除记录的Ids
            document.Delete(needDeleteIds);
        }

        /// <summary>
        /// 获取项目中所有的标注
        /// </summary>
        /// <param name="document"></param>
        /// <param name="allDimensionInfos"></param>
        private void GetDimensionInfos(Autodesk.Revit.DB.Document document, ref Dictionary<int, List<ElementId>> allDimensionInfos)
        {
            // Builds a map from the stored type id text on each dimension to the ids of all
            // dimensions carrying it.
            FilteredElementCollector collector = new FilteredElementCollector(document);
            // 所有标注
            List<Dimension> totalDimensions = collector.OfClass(typeof(Dimension)).OfCategory(BuiltInCategory.OST_Dimensions).Select(ele => ele as Dimension).ToList();
            // The try wraps the whole loop, so the first exception, for example a non-numeric id
            // text, ends the scan and keeps only what was gathered so far.
            try
            {
                foreach (var dimension in totalDimensions)
                {
                    object value = SchemaStorage.ReadElementValue(document, dimension, StringResources.StringResources.DIS4yb8Uth(466));
                    if (value != null && value is string)
                    {
                        int nTypeId = int.Parse(value as string);

                        // The first dimension seen for a type creates its list; later ones append
                        // to it.
                        if (!allDimensionInfos.ContainsKey(nTypeId))
                        {
                            List<ElementId> lstDimensionIds = new List<ElementId>();
                            lstDimensionIds.Add(dimension.Id);
                            allDimensionInfos.Add(nTypeId, lstDimensionIds);
                        }
                        else
                        {
                            allDimensionInfos[nTypeId].Add(dimension.Id);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 获取图例组范围内的标注
        /// </summary>
        /// <param name="document"></param>
        /// <param name="m_Legend"></param>
        /// <param name="dimensions"></param>
        private void GetLegendDimensions(Autodesk.Revit.DB.Document document, Group m_Legend, ref List<Dimension> dimensions)
        {
            // The search area is a rectangle centred on the stored legend centre, with
            // half-extents equal to half the stored size plus the margin. Dimensions whose text
            // lies inside it are added to the caller's list.
            double dLength = 0;
            double dDepth = 0;
            // The margin is 1200 mm, about 3.94 ft after mmToFeet, because lengths here are in
            // feet.
            double dDrawCenterX = 1200; // 图例外扩的搜索范围（毫米）
            XYZ location = null;

            string strLocation = string.Empty;
            try
            {
                // A missing stored centre leaves location null.
                object value = SchemaStorage.ReadElementValue(document, m_Legend, StringResources.StringResources.DIS4yb8Uth(526));
                if (value != null && value is XYZ)
                {
                    location = value as XYZ;
                }

                object sizeInfo = SchemaStorage.ReadElementValue(document, m_Legend, StringResources.StringResources.DIS4yb8Uth(494));
                if (sizeInfo != null && sizeInfo is string)
                {
                    strLocation = sizeInfo as string;
                }
                // Fewer than two comma-separated parts, or non-numeric text, throws into the
                // catch. The catch shows a message and returns with dimensions unchanged.
                string[] arrSize = strLocation.Split(new char[] { ',' });
                dDepth = double.Parse(arrSize[0]);
                dLength = double.Parse(arrSize[1]);
            }
            catch (Exception)
            {
                BelbeTec.Show(StringResources.StringResources.DIS4yb8Uth(9034));
                return;
            }

            // Corner trace from location: left by margin + length/2, then up by margin + depth/2
            // to the top-left corner, then down 2·margin + depth, right 2·margin + length, and up
            // again. Example: length 3, depth 2 and margin m give x from −(m+1.5) to m+1.5 and y
            // from −(m+1) to m+1 around the centre.
            XYZ unitX = XYZ.BasisX.Negate() * (AssistFunc.mmToFeet(dDrawCenterX) + dLength / 2);
            XYZ rightUpPoint = location + unitX;
            XYZ unitY = XYZ.BasisY * (AssistFunc.mmToFeet(dDrawCenterX) + dDepth / 2);
            XYZ rightDownPoint = rightUpPoint + unitY;
            XYZ leftDownPoint = rightDownPoint + XYZ.BasisY.Negate() * (AssistFunc.mmToFeet(dDrawCenterX * 2) + dDepth);
            XYZ leftUpPoint = leftDownPoint + XYZ.BasisX * (AssistFunc.mmToFeet(dDrawCenterX * 2) + dLength);
            XYZ rightUpEx = leftUpPoint + XYZ.BasisY * (AssistFunc.mmToFeet(dDrawCenterX * 2) + dDepth);

            List<Curve> litCurves = new List<Curve>();
            litCurves.Add(Line.CreateBound(rightDownPoint, leftDownPoint));
            litCurves.Add(Line.CreateBound(leftDownPoint, leftUpPoint));
            litCurves.Add(Line.CreateBound(leftUpPoint, rightUpEx));
            litCurves.Add(Line.CreateBound(rightUpEx, rightDownPoint));

            FilteredElementCollector collector1 = new FilteredElementCollector(document);
            // Every dimension in the document is scanned, not only those in the active view.
            List<Dimension> totalDimensions = collector1.OfClass(typeof(Dimension)).OfCategory(BuiltInCategory.OST_Dimensions).Select(ele => ele as Dimension).ToList();

            foreach (var item in totalDimensions)
            {
                XYZ textPosition = null;
                DimensionSegmentArray segmentArray = item.Segments; // 标注中的每个线段
                // A single-segment dimension has an empty Segments array and its own TextPosition;
                // a multi-segment one is tested by its first segment's text.
                if (segmentArray.Size == 0)
                {
                    textPosition = item.TextPosition;
                }
                else
                {
                    textPosition = segmentArray[0].TextPosition;
                }
                // A PointInPloygon result of 1 is taken as inside the rectangle.
                if (item != null && NorvaDor.Geometry.PointInPloygon(litCurves, textPosition) == 1)
                {
                    dimensions.Add(item);
                }
            }
        }

        /// <summary>
        /// 生成各族的图例并按选择宽度分行
        /// </summary>
        /// <param name="dicSection"></param>
        /// <param name="resultWidth">用户选择的宽度</param>
        /// <param name="dContentSpace"></param>
        /// <param name="dDrawResolution"></param>
        /// <param name="progressBar"></param>
        /// <returns></returns>
        private List<LegendRow> CreateLegendRows(Dictionary<FamilyInstance, List<Dimension>> dicSection, double resultWidth
            , double dContentSpace, double dDrawResolution, ref MyProgressBar progressBar)
        {
            // Coarse detail and the front section are fixed for every instance built here.
            ViewDetailLevel detailLevel = ViewDetailLevel.Coarse;
            Document document = m_commandData.Application.ActiveUIDocument.Document;
            List<LegendEntry> litSectionContents = new List<LegendEntry>(); // 记录所有图形绘制信息
            // ElementAt enumerates the dictionary from the start on each index, and entries are
            // processed in the dictionary's enumeration order.
            for (int i = 0; i < dicSection.Count; i++)
            {
                var item = dicSection.ElementAt(i);

                DrawLegendKit drawer = new DrawLegendKit(m_commandData, item.Key.Symbol, DrawLegendKit.ViewSectionType.VST_Front, detailLevel, XYZ.Zero);

                List<List<List<Curve>>> tmpSectionCurveList = new List<List<List<Curve>>>();
                // A failed loop extraction still steps the progress bar once and skips the
                // instance; a cancel ends the loop.
                if (drawer.GetLegendEdgeLoopList(dDrawResolution, true, true, ref tmpSectionCurveList) != Autodesk.Revit.UI.Result.Succeeded)
                {
                    if (!progressBar.ProgressStep(1) && progressBar.IsStoped)
                    {
                        break;
                    }
                    continue;
                }

                // An instance without a bounding box or without loops is dropped silently but
                // still counts as one progress step.
                if (drawer.BoundingBox != null && tmpSectionCurveList.Count > 0)
                {
                    LegendEntry entry = new LegendEntry();
                    entry.TypeName = GetContentCategory(document, item.Key); // 族类型说明内容
                    entry.FamilyName = item.Key.Symbol.Family.Name; // 族名称
                    entry.SymbolName = item.Key.Symbol.Name; // 类型名称
                    entry.TypeId = item.Key.GetTypeId(); // 类型ID
                    // Every dictionary built in this class holds null values, which tells
                    // DrawLegendRows to create dimensions for the entry.
                    entry.Dimensions = item.Value; // 记录原有标注
                    entry.Loops = tmpSectionCurveList;
                    BoundingBoxUV tmpBoundingBox = drawer.BoundingBox;
                    entry.BoundingBox = tmpBoundingBox;
                    litSectionContents.Add(entry);
                }
                if (!progressBar.ProgressStep(1) && progressBar.IsStoped)
                {
                    break;
                }
            }

            // Sorting by area descending means larger legends are placed first in the top rows.
            litSectionContents.Sort(new EntryAreaComparer()); // 以面积大小排序

            // Rows wrap greedily. Example: resultWidth 10, dContentSpace 1 and widths 4, 3, 2 give
            // running totals 6, then 11 (row [4] is flushed and the total resets to 5), then 9.
            // The final flush produces row [3, 2].
            List<LegendRow> litCategorys = new List<LegendRow>();
            double dMaxHeightCategory = 0;
            double dContentWidths = 0;
            List<LegendEntry> listContents = new List<LegendEntry>(); // 记录一行
            for (int i = 0; i < litSectionContents.Count; i++)
            {
                // Each entry takes its width plus dContentSpace on both sides, matching the
                // horizontal steps in DrawLegendRows.
                dContentWidths += litSectionContents[i].GetWidth() + dContentSpace * 2;
                if (dContentWidths > resultWidth) // 超出宽度则换行
                {
                    LegendRow category = new LegendRow();
                    // A row's Width holds its tallest entry height, which DrawLegendRows uses for
                    // the vertical step.
                    category.Width = dMaxHeightCategory;
                    category.Entries = new List<LegendEntry>();
                    category.Entries.AddRange(listContents);
                    // TypeId and Dimensions come from entry i, the entry that overflowed and will
                    // start the next row.
                    category.TypeId = litSectionContents[i].TypeId;
                    category.Dimensions = litSectionContents[i].Dimensions;
                    litCategorys.Add(category);

                    // If the first sorted entry alone exceeds resultWidth, this flushes a row with
                    // no entries at i = 0.
                    dMaxHeightCategory = 0;
                    dContentWidths = litSectionContents[i].GetWidth() + dContentSpace * 2;
                    listContents.Clear();
                }
                if (dMaxHeightCategory < litSectionContents[i].GetHeight())
                {
                    dMaxHeightCategory = litSectionContents[i].GetHeight();
                }
                listContents.Add(litSectionContents[i]);

                // The last entry always flushes the current row. An empty input never enters the
                // loop and returns an empty list.
                if (i == litSectionContents.Count - 1)
                {
                    LegendRow category = new LegendRow();
                    category.Width = dMaxHeightCategory;
                    category.TypeId = litSectionContents[i].TypeId;
                    category.Dimensions = litSectionContents[i].Dimensions;
                    category.Entries = new List<LegendEntry>();
                    category.Entries.AddRange(listContents);
                    litCategorys.Add(category);
                }

            }

            return litCategorys;
        }

        /// <summary>
        /// 生成指定族类型按比例的图例信息
        /// </summary>
        private LegendEntry CreateLegendEntry(FamilySymbol familySymbol, DrawLegendKit.ViewSectionType tViewSectionType, double ratio)
        {
            ViewDetailLevel detailLevel = ViewDetailLevel.Coarse;
            Document document = m_commandData.Application.ActiveUIDocument.Document;
            DrawLegendKit drawer = new DrawLegendKit(m_commandData, familySymbol, tViewSectionType, detailLevel, XYZ.Zero);
            List<List<List<Curve>>> tmpSectionCurveList = new List<List<List<Curve>>>();
            // Any failure returns default(LegendEntry). Its null BoundingBox makes IsEmpty true,
            // which PlaceLegendSymbol checks.
            if (drawer.GetLegendEdgeLoopList(ratio, true, true, ref tmpSectionCurveList) != Autodesk.Revit.UI.Result.Succeeded || drawer.BoundingBox == null || tmpSectionCurveList.Count < 1)
            {
                return new LegendEntry();
            }

            LegendEntry entry = new LegendEntry();
            // TypeId and Dimensions are left at their defaults here, because this single-entry
            // path neither stores group data nor reuses dimensions.
            entry.TypeName = GetFamilyTypeDescription(document, familySymbol); //展示在文字中的族类型说明
            entry.FamilyName = familySymbol.Family.Name;
            entry.SymbolName = familySymbol.Name;
            entry.Loops = tmpSectionCurveList;
            BoundingBoxUV tmpBoundingBox = drawer.BoundingBox;
            entry.BoundingBox = tmpBoundingBox;

            return entry;
        }

        /// <summary>
        /// 获取默认的线性标注类型及标注偏移距离
        /// </summary>
        /// <param name="resultDistance"></param>
        /// <returns></returns>
        private DimensionType GetDefaultDimensionType(ref double resultDistance)
        {
            IList<Element> dimensionTypes = new FilteredElementCollector(this.m_commandData.Application.ActiveUIDocument.Document).OfClass(typeof(DimensionType)).ToElements();
            List<DimensionType> dimensionTypeTemps = new List<DimensionType>();
            DimensionType tsltype = null;
            foreach (var item in dimensionTypes)
            {
                var temp = item as DimensionType;
                // Only linear dimension types are candidates. The scan stops at the first one
                // whose name equals the resource text; otherwise the first linear type found is
                // used.
                if (temp.StyleType == DimensionStyleType.Linear)
                {
                    dimensionTypeTemps.Add(temp);
                    if (item.Name.CompareTo(StringResources.StringResources.DIS4yb8Uth(9056)) == 0)
                    {
                        tsltype = item as DimensionType;
                        break;
                    }
                }
            }
            if (tsltype == null)
            {
                if (dimensionTypeTemps.Count < 1)
                {
                    // A document with no linear dimension type throws, which makes the constructor
                    // fail.
                    throw new Exception(StringResources.StringResources.DIS4yb8Uth(9088));
                }
                tsltype = dimensionTypeTemps[0];
            }

            // Two parameters of the chosen type are read by fixed built-in ids. Their sum is a
            // paper distance, which is multiplied by the view scale to get model space. Example: a
            // sum of 0.01 ft at 1:100 gives 1 ft.
            Parameter segmentsize = tsltype.get_Parameter((BuiltInParameter)(-1006433));
            Parameter offsetDim = tsltype.get_Parameter((BuiltInParameter)(-1006404));
            resultDistance = segmentsize.AsDouble() + offsetDim.AsDouble();
            resultDistance = resultDistance * this.m_commandData.Application.ActiveUIDocument.ActiveView.Scale;

            return tsltype;
        }

        /// <summary>
        /// 获取默认的文字类型及文字宽度、行距
        /// </summary>
        /// <param name="textNoteWidth"></param>
        /// <param name="drawResolution"></param>
        /// <returns></returns>
        private TextNoteType GetDefaultTextNoteType(ref double textNoteWidth, ref double drawResolution)
        {
            IList<Element> textNoteTypes = new FilteredElementCollector(this.m_commandData.Application.ActiveUIDocument.Document).OfClass(typeof(TextNoteType)).ToElements();

            TextNoteType tsltype = null;
            foreach (var item in textNoteTypes)
            {
                // The first text type whose name equals the resource text is chosen; failing that,
                // the first text type of any name.
                if (item.Name.CompareTo(StringResources.StringResources.DIS4yb8Uth(9136)) == 0)
                {
                    tsltype = item as TextNoteType;
                    break;
                }
            }
            if (tsltype == null)
            {
                if (textNoteTypes.Count < 1)
                {
                    throw new Exception(StringResources.StringResources.DIS4yb8Uth(9156));
                }
                tsltype = textNoteTypes[0] as TextNoteType;
            }
            Parameter width = tsltype.get_Parameter((BuiltInParameter)(-1006301));
            // 获得文字宽度
            textNoteWidth = (width.AsDouble() * this.m_commandData.Application.ActiveUIDocument.ActiveView.Scale);

            Parameter space = tsltype.get_Parameter((BuiltInParameter)(-1006327));
            // 获得行间距
            drawResolution = space.AsDouble();
            return tsltype;
        }

        /// <summary>
        /// 绘制图例外框的水平和竖直标注
        /// </summary>
        /// <param name="boundingbox"></param>
        /// <param name="dimensionType"></param>
        /// <param name="point"></param>
        /// <param name="dDrawCategorySpace"></param>
        private List<ElementId> CreateBoundingDimensions(BoundingBoxUV boundingbox, DimensionType dimensionType, XYZ point, double dDrawCategorySpace)
        {
            // 右上角坐标
            XYZ startPoint = new XYZ(boundingbox.Max.U, boundingbox.Max.V, 0) + point;
            // 右下角坐标
            XYZ endPoint = new XYZ(boundingbox.Max.U, boundingbox.Min.V, 0) + point;

            List<ElementId> lstDimensionIds = new List<ElementId>();
            // First dimension: measures the right side, from top-right to bottom-right. Its
            // witness lines run 100 mm in −X, into the legend, and its dimension line is pushed
            // dDrawCategorySpace in +X, to the right of the legend.
            CreateDimension(startPoint, endPoint, XYZ.BasisX, dimensionType, dDrawCategorySpace, ref lstDimensionIds);

            // 左下角坐标
            XYZ startPointT = new XYZ(boundingbox.Min.U, boundingbox.Min.V, 0) + point;
            XYZ endPointT = endPoint; // 右下角点
            // Second dimension: measures the bottom edge from bottom-left to bottom-right. Its
            // witness lines run 100 mm upward, and its dimension line is pushed dDrawCategorySpace
            // downward, below the legend.
            CreateDimension(startPointT, endPointT, -XYZ.BasisY, dimensionType, dDrawCategorySpace, ref lstDimensionIds);

            // The list holds the two detail-curve ids created for each dimension. The Dimension
            // element returned by CreateDimension is not added to it.
            return lstDimensionIds;
        }

        /// <summary>
        /// 创建标注
        /// </summary>
        /// <param name="startPoint"></param>
        /// <param name="endPoint"></param>
        /// <param name="Unit"></param>
        /// <param name="dimensionType"></param>
        /// <param name="space"></param>
        /// <param name="lstDimensionIds"></param>
        /// <returns></returns>
        private Element CreateDimension(XYZ startPoint, XYZ endPoint, XYZ Unit, DimensionType dimensionType
            , double space, ref List<ElementId> lstDimensionIds)
        {
            Autodesk.Revit.DB.View curView = m_commandData.Application.ActiveUIDocument.ActiveView;
            ReferenceArray references = new ReferenceArray();

            // A 100 mm detail line is drawn at each end point. Their geometry references are what
            // the dimension measures between.
            XYZ tmpLengthUnitLine = Unit * AssistFunc.mmToFeet(100);
            Line firstLine = null;
            // A line shorter than 0.8 mm makes this return null. A detail curve already created
            // stays in the document and in lstDimensionIds.
            if (!TryCreateLine(startPoint, startPoint - tmpLengthUnitLine, true, ref firstLine))
            {
                return null;
            }

            DetailCurve firstDetailCurve = m_commandData.Application.ActiveUIDocument.Document.Create.NewDetailCurve(curView, firstLine);
            references.Append(firstDetailCurve.GeometryCurve.Reference);
            lstDimensionIds.Add(firstDetailCurve.Id);

            Line secondLine = null;
            if (!TryCreateLine(endPoint, endPoint - tmpLengthUnitLine, true, ref secondLine))
            {
                return null;
            }
            DetailCurve secondDetailCurve = m_commandData.Application.ActiveUIDocument.Document.Create.NewDetailCurve(curView, secondLine);
            references.Append(secondDetailCurve.GeometryCurve.Reference);
            lstDimensionIds.Add(secondDetailCurve.Id);

            // Both ends move by space along Unit, so the dimension line sits outside the measured
            // edge, parallel to it.
            startPoint += Unit * space;
            endPoint += Unit * space;
            Line line = null;
            if (!TryCreateLine(startPoint, endPoint, true, ref line))
            {
                return null;
            }

            // Created in the active view from the two references and the given dimension type.
            return m_commandData.Application.ActiveUIDocument.Document.Create.NewDimension(curView, line, references, dimensionType);
        }

        /// <summary>
        /// 绘制文字
        /// </summary>
        /// <param name="boundingbox"></param>
        /// <param name="textNote"></param>
        /// <param name="drawText"></param>
        /// <param name="point"></param>
        /// <param name="dDrawCategorySpace"></param>
        /// <param name="dDrawResolution"></param>
        /// <param name="tTextNoteWidth"></param>
        /// <param name="textNoteId"></param>
        private void CreateTextNote(BoundingBoxUV boundingbox, TextNoteType textNote, string drawText,
            XYZ point, double dDrawCategorySpace, double dDrawResolution, double tTextNoteWidth, ref ElementId textNoteId)
        {
            // The anchor is the midpoint of the box's bottom edge, lowered by dDrawCategorySpace +
            // 2 × dDrawResolution and then moved by point into place.
            XYZ textPoint = new XYZ(boundingbox.Min.U + (boundingbox.Max.U - boundingbox.Min.U) / 2, boundingbox.Min.V, 0);
            textPoint += -XYZ.BasisY * (dDrawCategorySpace + dDrawResolution * 2);
            textPoint += point;
            Document document = m_commandData.Application.ActiveUIDocument.Document;
            // The width grows with the text length and is divided by the view scale. Example:
            // dDrawResolution 2, tTextNoteWidth 0.5 and a 4-character label at 1:100 give 2 × 0.5
            // × 4 / 100 = 0.04.
            double textWidth = dDrawResolution * tTextNoteWidth * drawText.Length / m_commandData.Application.ActiveUIDocument.ActiveView.Scale;
            // Placed in the document's active view with X and Y as base and up directions, centred
            // both ways on textPoint.
            TextNote te = document.GetTextNode(document.ActiveView, textPoint, new XYZ(1, 0, 0), new XYZ(0, 1, 0), textWidth,
                TextAlignFlags.TEF_ALIGN_CENTER | TextAlignFlags.TEF_ALIGN_MIDDLE, drawText);
            textNoteId = te.Id;
        }

        /// <summary>
        /// 获取项目中所有门族（每个类型一个）
        /// </summary>
        /// <param name="litSingleFamilies"></param>
        /// <returns></returns>
        private List<FamilyInstance> GetSectionLegends(ref List<KeyValuePair<int, string>> litSingleFamilies)
        {
            List<FamilyInstance> litSectionLegends = new List<FamilyInstance>();
            List<ElementId> addedRecordIds = new List<ElementId>();
            FilteredElementCollector collector = new FilteredElementCollector(this.m_commandData.Application.ActiveUIDocument.Document);
            // The collector is not limited to instances, so door types also appear here; they fail
            // the FamilyInstance cast and are skipped.
            foreach (Element item in collector.OfCategory(BuiltInCategory.OST_Doors))
            {
                var tmpFamilyInstance = item as FamilyInstance;
                if (tmpFamilyInstance != null)
                {
                    ElementId typeId = tmpFamilyInstance.GetTypeId();
                    // A linear search over ids already kept, so the first instance met for each
                    // type is the one kept.
                    if (addedRecordIds.FindIndex(id => id.IntegerValue == typeId.IntegerValue) < 0) // 不存在重复类型才可添加
                    {
                        litSectionLegends.Add(tmpFamilyInstance);
                        addedRecordIds.Add(typeId);
                    }
                }
            }

            int nSectionLegendCount = litSectionLegends.Count;
            // The door count and a resource label are appended to the caller's list.
            var keyValuePair1 = new KeyValuePair<int, string>(nSectionLegendCount, StringResources.StringResources.DIS4yb8Uth(4706));
            litSingleFamilies.Add(keyValuePair1);
            return litSectionLegends;
        }

        /// <summary>
        /// 获取项目中所有窗族（每个类型一个）
        /// </summary>
        /// <param name="litSingleFamilies"></param>
        /// <returns></returns>
        private List<FamilyInstance> GetElevationLegends(ref List<KeyValuePair<int, string>> litSingleFamilies)
        {
            List<FamilyInstance> litElevationLegends = new List<FamilyInstance>();
            List<ElementId> addedRecordIds = new List<ElementId>();
            FilteredElementCollector collector = new FilteredElementCollector(this.m_commandData.Application.ActiveUIDocument.Document);
            // Same filtering as GetSectionLegends, applied to the windows category.
            foreach (Element item in collector.OfCategory(BuiltInCategory.OST_Windows))
            {
                var tmpFamilyInstance = item as FamilyInstance;
                if (tmpFamilyInstance != null)
                {
                    ElementId typeId = tmpFamilyInstance.GetTypeId();
                    if (addedRecordIds.FindIndex(id => id.IntegerValue == typeId.IntegerValue) < 0) // 不存在重复类型才可添加
                    {
                        litElevationLegends.Add(tmpFamilyInstance);
                        addedRecordIds.Add(typeId);
                    }
                }
            }

            int nElevationLegendCount = litElevationLegends.Count;
            var keyValuePair2 = new KeyValuePair<int, string>(nElevationLegendCount, StringResources.StringResources.DIS4yb8Uth(4682));
            litSingleFamilies.Add(keyValuePair2);
            return litElevationLegends;
        }

        /// <summary>
        /// 获取最大宽度
        /// </summary>
        /// <param name="litSectionLegends"></param>
        /// <param name="litElevationLegends"></param>
        /// <returns></returns>
        private double GetMaxWidth(List<FamilyInstance> litSectionLegends, List<FamilyInstance> litElevationLegends)
        {
            List<FamilyInstance> lstAll = new List<FamilyInstance>();
            lstAll.AddRange(litSectionLegends);
            lstAll.AddRange(litElevationLegends);

            double maxWidth = 0;
            foreach (var tmpFamily in lstAll)
            {
                // Each instance's bounding box is taken in the active view, and only its absolute
                // X extent is compared.
                BoundingBoxXYZ box = tmpFamily.get_BoundingBox(this.m_commandData.Application.ActiveUIDocument.ActiveView);
                double dWidth = Math.Abs(box.Max.X - box.Min.X); // 获取X方向宽度
                if (dWidth > maxWidth)
                {
                    maxWidth = dWidth;
                }
            }

            return maxWidth;
        }

        /// <summary>
        /// 绘制标志矩形
        /// </summary>
        /// <param name="center"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        private void DrawMarkerRectangle(XYZ center, double width, double height)
        {
            // Half-extents along X and Y; the four corners are the centre plus or minus each of
            // them.
            XYZ XUnit = new XYZ(width / 2, 0, 0);
            XYZ YUnit = new XYZ(0, height / 2, 0);
            // 左下角
            XYZ leftDownPoint = center - XUnit - YUnit;
            // 右下角
            XYZ rightDownPoint = center + XUnit - YUnit;
            // 左上角
            XYZ leftUpPoint = center - XUnit + YUnit;
            // 右上角
            XYZ rightUpPoint = center + XUnit + YUnit;

            // Each side goes through DrawMarkerLine, which skips a side shorter than 0.8 mm.
            DrawMarkerLine(leftDownPoint, rightDownPoint); // 左下角到右下角
            DrawMarkerLine(leftDownPoint, leftUpPoint); // 左下角到左上角
            DrawMarkerLine(rightUpPoint, rightDownPoint); // 右上角到右下角
            DrawMarkerLine(rightUpPoint, leftUpPoint); // 右上角到左上角
        }

        /// <summary>
        /// 绘制标志线
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        private void DrawMarkerLine(XYZ start, XYZ end)
        {
            Line line = null;
            // A too-short side is skipped without any message, and the other sides are still
            // drawn.
            if (!TryCreateLine(start, end, true, ref line))
            {
                return;
            }
            Autodesk.Revit.DB.View curView = m_commandData.Application.ActiveUIDocument.ActiveView;
            // The detail line is created in the active view, so an open transaction is needed.
            m_commandData.Application.ActiveUIDocument.Document.Create.NewDetailCurve(curView, line);
        }

        /// <summary>
        /// 线足够长则创建并返回 true，否则返回 false
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="promptIsShortCurve"></param>
        /// <param name="newLine"></param>
        /// <returns></returns>
        private bool TryCreateLine(XYZ start, XYZ end, bool promptIsShortCurve, ref Line newLine)
        {
            // Lines shorter than 0.8 mm are refused; newLine is then left unchanged and false is
            // returned.
            if (Geometry.LessThan(start.DistanceTo(end), Common.MMToFeet(0.8)))
            {
                return false;
            }

            // promptIsShortCurve is passed straight to the CreatObmeMex extension.
            newLine = m_commandData.Application.ActiveUIDocument.Document.CreatObmeMex(start, end, promptIsShortCurve);
            return true;
        }

        /// <summary>
        /// 拾取绘制区域
        /// </summary>
        /// <returns></returns>
        private PickedBox PickDrawBox()
        {
            PickedBox pickLine = null;
            try
            {
                // Uses the crossing box style. Any exception from PickBox, including the
                // cancellation Revit raises when the user presses Esc, turns into null.
                pickLine = m_commandData.Application.ActiveUIDocument.Selection.PickBox(PickBoxStyle.Crossing, StringResources.StringResources.DIS4yb8Uth(9206));
            }
            catch (Exception)
            {
                return null;
            }

            return pickLine;
        }

        /// <summary>
        /// 拾取绘制点
        /// </summary>
        /// <returns></returns>
        private XYZ PickDrawPoint()
        {
            XYZ ptLine = null;
            try
            {
                // As with PickDrawBox, any exception during picking, cancellation included, makes
                // the method return null.
                ptLine = m_commandData.Application.ActiveUIDocument.Selection.PickPoint(StringResources.StringResources.DIS4yb8Uth(9222));
            }
            catch (Exception)
            {
                return null;
            }

            // Z is set to 0 so the point matches the zero-Z points used for all other geometry
            // built here.
            return new XYZ(ptLine.X, ptLine.Y, 0);
        }

        /// <summary>
        /// 单个族类型的图例信息
        /// </summary>
        private struct LegendEntry
        {
            /// <summary>
            /// LegendEntry is a value type, so assigning or adding it copies the fields, but its
            /// list fields still point to the same lists.
            /// </summary>
            public string TypeName; //族类型说明内容
            public string FamilyName; // 族名称
            public string SymbolName; // 类型名称
            /// <summary>
            /// Left null by CreateLegendEntry; set only by CreateLegendRows.
            /// </summary>
            public ElementId TypeId;
            public List<Dimension> Dimensions; // 记录的标注信息
            /// <summary>
            /// U and V extents in the view plane; the centre of this box is what gets placed on the
            /// target point.
            /// </summary>
            public BoundingBoxUV BoundingBox; // 图例范围
            /// <summary>
            /// Passed unchanged to DrawFilledRegionAndCreateGroup; an empty list makes IsEmpty
            /// true.
            /// </summary>
            public List<List<List<Curve>>> Loops;

            /// <summary>
            /// 获取U方向宽度
            /// </summary>
            /// <returns></returns>
            public double GetWidth()
            {
                // Math.Abs keeps the width positive even if Min and Max were swapped.
                return Math.Abs(this.BoundingBox.Max.U - this.BoundingBox.Min.U);
            }

            /// <summary>
            /// 获取V方向高度
            /// </summary>
            /// <returns></returns>
            public double GetHeight()
            {
                return Math.Abs(this.BoundingBox.Max.V - this.BoundingBox.Min.V);
            }

            /// <summary>
            /// 获取面积
            /// </summary>
            /// <returns></returns>
            public double GetArea()
            {
                return this.GetWidth() * this.GetHeight();
            }

            /// <summary>
            /// 判断图例是否为空
            /// </summary>
            /// <returns></returns>
            public bool IsEmpty()
            {
                // BoundingBox is checked first, so a default entry with a null Loops list returns
                // true without Loops being read.
                if (this.BoundingBox == null || this.Loops.Count == 0)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 图例的一行
        /// </summary>
        private struct LegendRow
        {
            /// <summary>
            /// Holds the tallest entry height in the row, not a horizontal width.
            /// </summary>
            public double Width;
            /// <summary>
            /// Copied from the entry that closed the row, or from the last entry for the final row.
            /// </summary>
            public ElementId TypeId;
            public List<Dimension> Dimensions; // 记录的标注信息
            public List<LegendEntry> Entries; // 同一行的族

            /// <summary>
            /// 判断本行是否没有图例
            /// </summary>
            /// <returns></returns>
            public bool HasNoEntries()
            {
                // True for a row flushed before any entry was added, which CreateLegendRows
                // produces when the first entry alone is wider than the box.
                if (this.Entries.Count < 1)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// 比较类 由大到小
        /// </summary>
        private class EntryAreaComparer : System.Collections.Generic.IComparer<LegendEntry>
        {
            public int Compare(LegendEntry x, LegendEntry y)
            {
                // Negating the comparison sorts larger areas first. Example: areas 12 and 6 give
                // 12.CompareTo(6) = 1, negated to −1, so the 12 entry comes first.
                return -x.GetArea().CompareTo(y.GetArea());
            }
        }
    }
}
