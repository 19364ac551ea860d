/*
 * Splits straight pipes and ducts into pieces joined by union fittings, and numbers MEP runs by
 * writing an index into each element's "注释" parameter and placing independent tags in the active
 * view. Splitting runs from SplitLinePipe: GetElements and getCollection choose elements for the
 * scope set on the form, then each curve goes to AssignConnector. AssignConnector moves the form's
 * fitting to the top of the type's union rules, cuts the curve at the points from GetSplitPoints,
 * inserts unions, and puts the rules back through SetParameter. Numbering runs from setNum: it
 * sorts the selection by kind and calls SetNumber once per group. SetNumber passes the group to
 * SetPipeNumber or PipeFiTag, which walk branches through SearchBranch nodes. Shared fields carry
 * state between these steps: lstMCinRange (the current group), checkedElems (the box-selection
 * filter), ElementsList (collected fittings), isRangeSel, the static prefix and ductCalloutType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using ElementType = Autodesk.Revit.DB.ElementType;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using System.IO;
using Assist;
using Autodesk.Revit.DB.Electrical;
using WelviVio.Revit;
using BraleZa;
using WelviVio.Controls;
using NorvaDor;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道打断、标注的相关操作
    /// </summary>
    public class SplitPipeOperation
    {
        /// <summary>
        /// 范围轮廓点集
        /// </summary>
        List<List<XYZ>> PointInRangeArrs = new List<List<XYZ>>();
        /// <summary>
        /// 是否按区域选择
        /// </summary>
        private bool isRangeSel;
        /// <summary>
        /// Static, so a prefix set through the Prefix property of one instance is seen by every
        /// instance; when it is not null it replaces the branch key in the keyed numbering
        /// overloads.
        /// </summary>
        public static string m_strPrefix;
        /// <summary>
        /// 是否选择了框选的方式
        /// </summary>
        private bool isBoxSel;


        #region 前缀的操作
        /// <summary>
        /// 前缀
        /// </summary>
        public string Prefix
        {
            // Reads and writes the static field, not per-instance state.
            get { return m_strPrefix; }
            set { m_strPrefix = value; }
        }
        #endregion 前缀的操作

        /// <summary>
        /// 管道类型路由器首选项
        /// </summary>
        private RoutingPreferenceRuleGroupType ductCalloutType = RoutingPreferenceRuleGroupType.Undefined;
        /// <summary>
        /// 完成第一步选择后的构件图元集
        /// </summary>
        private List<Element> checkedElems = new List<Element>();
        /// <summary>
        /// 是否框选
        /// </summary>
        public bool IsBoxSel
        {
            // Decides whether IntegrationSelection uses box picking, and whether
            // getExistParentIsContain limits tagging to checkedElems.
            get { return isBoxSel; }
            set { isBoxSel = value; }
        }

        /// <summary>
        /// 添加非管线构件
        /// </summary>
        private List<Element> ElementsList = new List<Element>();

        /// <summary>
        /// 文档实例
        /// </summary>
        private Document doc;
        /// <summary>
        /// 窗体UI
        /// </summary>
        private UIDocument uiDoc;
        /// <summary>
        /// MECurve构建集合
        /// </summary>
        List<MEPCurve> lstMCinRange = new List<MEPCurve>();
        /// <summary>
        /// 窗体UI
        /// </summary>
        private UIApplication uiApp;
        /// <summary>
        /// Used for every selection prompt through Application.ActiveUIDocument.Selection,
        /// separately from the stored uiDoc.
        /// </summary>
        private ExternalCommandData commandData;
        /// <summary>
        /// 当前选中的管线
        /// </summary>
        MEPCurve mcLC;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="UiDoc"></param>
        /// <param name="UiApp"></param>
        /// <param name="CommandData"></param>
        public SplitPipeOperation(Document doc, UIDocument UiDoc, UIApplication UiApp, ExternalCommandData CommandData)
        {
            // Nothing is checked here; every later call uses doc for element lookups, collectors,
            // transactions and fitting creation.
            this.doc = doc;
            this.uiDoc = UiDoc;
            this.uiApp = UiApp;
            this.commandData = CommandData;
        }

        /// <summary>
        /// 去除Z轴坐标
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        private XYZ RemoveZaxis(XYZ o)
        { return new XYZ(o.X, o.Y, 0); }

        /// <summary>
        /// 判断图元是否在范围内
        /// </summary>
        /// <param name="ele"></param>
        /// <returns></returns>
        public bool IsEleInRangeArr(Element ele)
        {
            // Collects plan points for the element and returns true once any of them lies inside
            // any polygon in PointInRangeArrs. A point-based element gives one point and a
            // curve-based element gives its two ends. Other location kinds, or no location at all,
            // give no points and the method returns false.
            try
            {
                List<XYZ> points = new List<XYZ>();
                var loc = ele.Location;
                if (loc != null)
                {
                    if (loc is LocationPoint lp)
                    {
                        // Z is set to zero so that the polygon test only compares X and Y.
                        points.Add(RemoveZaxis(lp.Point));
                    }
                    else if (loc is LocationCurve lc)
                    {
                        points.Add(RemoveZaxis(lc.Curve.GetEndPoint(0)));
                        points.Add(RemoveZaxis(lc.Curve.GetEndPoint(1)));
                    }
                }

                foreach (XYZ pt in points)
                {
                    foreach (var arr in PointInRangeArrs)
                    {
                        // Only a result of -1 counts as outside; any other value from
                        // PointInPloygon counts as in range, and the method returns at the first
                        // hit.
                        if (-1 != Geometry.PointInPloygon(arr, pt))
                            return true;
                    }
                }
            }
            catch (Exception)
            {

                // Any exception from location or geometry access is treated as out of range.
                return false;
            }

            return false;
        }
        /// <summary>
        /// 管线打断操作
        /// </summary>
        /// <param name="ele">图元</param>
        /// <param name="frm">窗体</param>
        /// <param name="tran"></param>
        public void SplitLinePipe(Element ele, FrmSplitPipe frm, Transaction tran)
        {
            // This is set before GetElements because, in Current scope, getCollection expands mcLC
            // to its whole system.
            mcLC = ele as MEPCurve;
            // This local list hides the field of the same name, so the box-selection filter in
            // checkedElems is not changed by splitting.
            List<Element> checkedElems = GetElements(ele, frm);
            // If nothing is in scope, the method returns before tran.Start, so the caller's
            // transaction is never started.
            if (checkedElems.Count == 0)
                return;
            // The caller supplies an unstarted transaction; this method starts it and commits it
            // at the end. The SubTransactions below need it to be open.
            tran.Start();

            // Splits the first scope. AssignConnector reports a missing fitting family and stops
            // the loop over this scope early.
            ShowwMsgBox(checkedElems, frm);

            // In Current scope the user keeps picking further pipes. Each round runs in its own
            // SubTransaction, so a failed round is rolled back without undoing earlier rounds.
            if (frm.SectionType == SectionType.Current)
            {
                while (true)
                {
                    SubTransaction stran = new SubTransaction(doc);
                    try
                    {
                        stran.Start();
                        // PickObject throws OperationCanceledException when the user cancels; that
                        // is the only way out of this loop.
                        Element eleSp = getNextElement();
                        if (eleSp != null)
                        {
                            mcLC = eleSp as MEPCurve;
                            checkedElems = GetElements(mcLC, frm);
                            ShowwMsgBox(checkedElems, frm);
                        }
                        stran.Commit();
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        stran.RollBack();
                        break;
                    }
                    catch (Exception )
                    {
                        stran.RollBack();
                        continue;
                    }
                }
            }
            else if (frm.SectionType == SectionType.Area)
            {
                // In Area scope each round calls GetElements again, which makes getCollection
                // prompt for a new set of elements; mcLC stays at the first pick.
                while (true)
                {
                    SubTransaction stran = new SubTransaction(doc);
                    try
                    {
                        stran.Start();
                        checkedElems = GetElements(mcLC, frm);
                        ShowwMsgBox(checkedElems, frm);
                        stran.Commit();
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        stran.RollBack();
                        break;
                    }
                    catch (Exception )
                    {
                        stran.RollBack();
                        continue;
                    }
                }
            }
            // Regenerates so that the new pieces and fittings are up to date before the outer
            // transaction commits.
            doc.Regenerate();
            tran.Commit();
        }

        /// <summary>
        /// 打断管线
        /// </summary>
        /// <param name="elems"></param>
        /// <param name="frm"></param>
        private void ShowwMsgBox(List<Element> elems, FrmSplitPipe frm)
        {
            // Only MEPCurve elements are split; fittings and other elements in the list are
            // skipped. The first false from AssignConnector, which means no fitting symbol was
            // found, ends the loop for the rest of the list.
            foreach (Element e in elems)
            {
                if (e is MEPCurve && !AssignConnector<MEPCurve>(e as MEPCurve, frm))
                    return;
            }
        }

        /// <summary>
        /// 管线标注操作
        /// </summary>
        /// <param name="isBySys"></param>
        public void setNum(bool isBySys = true)
        {
            // Prompts the user: a box pick returns only the picked elements, and a single pick
            // returns the picked element's whole system, extended through related curves.
            List<Element> elems = IntegrationSelection(IsBoxSel, true);
            if (IsBoxSel)
            {
                // In box mode the selection becomes the filter that getExistParentIsContain
                // applies to every tag. Clearing it in single-pick mode has no filtering effect,
                // because that check is skipped when IsBoxSel is false.
                checkedElems = elems;
            }
            else
            {
                checkedElems.Clear();
            }

            if (elems.Count > 0)
            {
                // By-system numbering only keeps pipes and ducts; cable trays and conduits in the
                // selection are dropped.
                if (isBySys)
                {
                    List<List<MEPCurve>> list = new List<List<MEPCurve>>();
                    var listDuct = new List<MEPCurve>();
                    var listPipe = new List<MEPCurve>();
                    // Family instances go into ElementsList, skipping any whose integer id is
                    // already there. The list is a field and is only added to, so it keeps
                    // fittings from earlier calls on this instance; their tags and notes are
                    // cleared before numbering.
                    foreach (Element e in elems)
                    {
                        if (e is MEPCurve mep)
                        {
                            if (mep is Duct)
                                listDuct.Add(mep);
                            if (mep is Pipe)
                                listPipe.Add(mep);
                        }
                        else
                        if (e is FamilyInstance && ElementsList.Find(o => o.Id.IntegerValue == e.Id.IntegerValue) == null)
                            ElementsList.Add(e);
                    }
                    // Both lists are added even when empty, pipes first; empty groups are skipped
                    // at the count check below.
                    list.Add(listPipe);
                    list.Add(listDuct);

                    if (list != null && list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            // SetNumber takes its input from this field rather than from an
                            // argument, so the assignment has to come before each call.
                            lstMCinRange = item;
                            if (lstMCinRange.Count > 0)
                            {
                                // With frm null, isBySys alone selects the branch inside
                                // SetNumber.
                                SetNumber(doc, null, isBySys);
                            }
                        }

                    }
                }
                else
                {
                    // By-pipe numbering handles four kinds, each tested once in order. Only
                    // non-empty groups are added, so each SetNumber call gets a group that holds a
                    // single kind.
                    List<List<MEPCurve>> list = new List<List<MEPCurve>>();
                    var listPipe = new List<MEPCurve>();
                    var listDuct = new List<MEPCurve>();
                    var listCableTray = new List<MEPCurve>();
                    var listConduit = new List<MEPCurve>();
                    foreach (Element e in elems)
                    {
                        if (e is MEPCurve mep)
                        {
                            if (mep is Pipe)
                                listPipe.Add(mep);
                            else if (mep is Duct)
                                listDuct.Add(mep);
                            else if (mep is CableTray)
                                listCableTray.Add(mep);
                            else if (mep is Conduit)
                                listConduit.Add(mep);
                        }
                        else
                        if (e is FamilyInstance && ElementsList.Find(o => o.Id.IntegerValue == e.Id.IntegerValue) == null)
                            ElementsList.Add(e);
                    }
                    if (listPipe.Count > 0)
                        list.Add(listPipe);
                    if (listDuct.Count > 0)
                        list.Add(listDuct);
                    if (listCableTray.Count > 0)
                        list.Add(listCableTray);
                    if (listConduit.Count > 0)
                        list.Add(listConduit);
                    if (list != null && list.Count > 0)
                    {
                        foreach (var item in list)
                        {
                            lstMCinRange = item;
                            if (lstMCinRange.Count > 0)
                            {
                                SetNumber(doc, null, isBySys);
                            }
                        }

                    }
                }
            }

        }

        /// <summary>
        /// 获取当前视图中指定类型、类别的图元
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="typeName"></param>
        /// <param name="cate"></param>
        /// <returns></returns>
        private List<Element> GetFamilyAllInstanceByCateName(Document doc, Type typeName, BuiltInCategory cate)
        {
            // The collector is tied to the active view, so only elements visible in that view are
            // returned.
            Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(doc, doc.ActiveView.Id);
            return collector.OfClass(typeName).OfCategory(cate).ToElements().ToList();
        }
        /// <summary>
        /// 获取当前视图中指定类型的图元
        /// </summary>
        /// <param name="type"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        private List<Element> GetElementLists(Type type, Document doc)
        {
            Autodesk.Revit.DB.FilteredElementCollector collector = new Autodesk.Revit.DB.FilteredElementCollector(doc, doc.ActiveView.Id);
            // Restricted to the active view by class only, with no category filter.
            return collector.OfClass(type).ToElements().ToList();
        }

        /// <summary>
        /// 删除
        /// </summary>
        public void delNum()
        {
            // Gathers every tag of the eight duct, pipe, conduit and cable tray tag categories in
            // the active view. It keeps only those on selected elements and deletes the ones whose
            // name is one of the numbering tag names. It then empties "注释" on the selected
            // elements.
            List<Element> elems = IntegrationSelection(IsBoxSel, true);
            #region 一
            List<Element> eles = new List<Element>();
            //风管标记
            var lstPipeTag1 = GetFamilyAllInstanceByCateName(doc, typeof(IndependentTag), BuiltInCategory.OST_DuctTags);
            //风管管件标记
            var lstPipeFIT = GetFamilyAllInstanceByCateName(doc, typeof(IndependentTag), BuiltInCategory.OST_DuctFittingTags);
            //管道标记
            var lstPipeAccessoryTags = GetFamilyAllInstanceByCateName(doc, typeof(IndependentTag), BuiltInCategory.OST_PipeTags);
            //管件标记
            var lstPipeEndsTags = GetFamilyAllInstanceByCateName(doc, typeof(IndependentTag), BuiltInCategory.OST_PipeFittingTags);
            //线管标记
            var lstDuctTags = GetFamilyAllInstanceByCateName(doc, typeof(IndependentTag), BuiltInCategory.OST_ConduitTags);
            //线管配件标记
            var lstDCFITTag = GetFamilyAllInstanceByCateName(doc, typeof(IndependentTag), BuiltInCategory.OST_ConduitFittingTags);
            //电缆桥架标记
            var lstDCAccessoryTag = GetFamilyAllInstanceByCateName(doc, typeof(IndependentTag), BuiltInCategory.OST_CableTrayTags);
            //电缆桥架配件标记
            var lstDCEndsTag = GetFamilyAllInstanceByCateName(doc, typeof(IndependentTag), BuiltInCategory.OST_CableTrayFittingTags);
            if (lstPipeTag1 != null && lstPipeTag1.Count() > 0)
                eles.AddRange(lstPipeTag1);
            if (lstPipeFIT != null && lstPipeFIT.Count() > 0)
                eles.AddRange(lstPipeFIT);
            if (lstPipeAccessoryTags != null && lstPipeAccessoryTags.Count() > 0)
                eles.AddRange(lstPipeAccessoryTags);
            if (lstPipeEndsTags != null && lstPipeEndsTags.Count() > 0)
                eles.AddRange(lstPipeEndsTags);
            if (lstDuctTags != null && lstDuctTags.Count() > 0)
                eles.AddRange(lstDuctTags);
            if (lstDCFITTag != null && lstDCFITTag.Count() > 0)
                eles.AddRange(lstDCFITTag);
            if (lstDCAccessoryTag != null && lstDCAccessoryTag.Count() > 0)
                eles.AddRange(lstDCAccessoryTag);
            if (lstDCEndsTag != null && lstDCEndsTag.Count() > 0)
                eles.AddRange(lstDCEndsTag);
            #endregion 一

            //只保留所选构件上的标记
            List<Element> selTags = new List<Element>();
            foreach (Element e in eles)
            {
                // A direct cast is enough here, because every collector above was filtered to
                // IndependentTag.
                IndependentTag ict = (IndependentTag)e;
                // A tag is kept when the element it tags, compared by integer id, is in the picked
                // selection.
                if (ict != null && elems.Find(o => o.Id.IntegerValue == ict.TaggedLocalElementId.IntegerValue) != null)
                    selTags.Add(ict);
            }
            eles = selTags;

            #region 二
            List<Element> eleFins = new List<Element>();
            var lstPipe = GetElementLists(typeof(Pipe), doc);
            var lstDuct = GetElementLists(typeof(Duct), doc);
            var lstCduit = GetElementLists(typeof(Conduit), doc);
            var lstCableTary = GetElementLists(typeof(CableTray), doc);
            if (lstPipe != null && lstPipe.Count() > 0)
                eleFins.AddRange(lstPipe);
            if (lstDuct != null && lstDuct.Count() > 0)
                eleFins.AddRange(lstDuct);
            if (lstCduit != null && lstCduit.Count() > 0)
                eleFins.AddRange(lstCduit);
            if (lstCableTary != null && lstCableTary.Count() > 0)
                eleFins.AddRange(lstCableTary);
            #endregion 二
            // Deleting tags and clearing parameters are committed in two separate transactions, so
            // the deletions stay in place even if clearing fails.
            Transaction tran = new Transaction(doc, "删除");
            tran.Start();
            foreach (Element e in eles)
            {
                // Twelve fixed names, six beginning "子项 1" and six beginning "子项 2", are matched;
                // tags of any other name on the selection are left in place.
                if (e.Name == "子项 1 - 前缀/数字" || e.Name == "子项 1 - 前缀/数字并带线" ||
                    e.Name == "子项 1 - 竖直标记" || e.Name == "子项 1 - 竖直带线标记" ||
                    e.Name == "子项 1 - 水平标记" || e.Name == "子项 1 - 水平带线标记" ||
                    e.Name == "子项 2 - 数字/后缀" || e.Name == "子项 2 - 数字/后缀并带线" ||
                    e.Name == "子项 2 - 竖直标记" || e.Name == "子项 2 - 竖直带线标记" ||
                    e.Name == "子项 2 - 水平标记" || e.Name == "子项 2 - 水平带线标记")
                    doc.Delete(e.Id);
            }
            tran.Commit();
            // From here on only the picked elements have their "注释" emptied.
            eleFins = elems;
            Transaction tran1 = new Transaction(doc, "删除参数");
            tran1.Start();
            foreach (Element e in eleFins)
            {
                // A missing or read-only parameter is skipped; otherwise the value is set to an
                // empty string.
                Parameter para = e.GetParameter("注释"); if (null != para && !para.IsReadOnly) para.Set("");
            }
            tran1.Commit();
        }

        /// <summary>
        /// 获取管线所在分支的所有管线
        /// </summary>
        /// <param name="toplevel"></param>
        /// <param name="ducts"></param>
        private void GetAllSegments(MEPCurve toplevel, ref List<MEPCurve> ducts)
        {
            // Runs the branch search from an ElementNode wrapping the curve and fills the caller's
            // list through the ref argument, so callers pass in a fresh list.
            WelviVio.Revit.SearchBranch searchBranch = new WelviVio.Revit.SearchBranch(new WelviVio.Revit.ElementNode(toplevel));
            searchBranch.DoSearch();
            WelviVio.Revit.ElementNode d = searchBranch.GetListRoot();
            searchBranch.GetAllElement(d, ref ducts);
        }
        /// <summary>
        /// 获取管线集合的起点
        /// </summary>
        /// <param name="elems"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        private void GetStartPoint(List<MEPCurve> elems, ref double startX, ref double startY)
        {
            // Folds every straight curve's corner into the seeds, keeping the smallest X and the
            // largest Y. Example: seeds (5, 2) and a curve with ends (3, 4) and (6, 1) give a
            // corner of (3, 1), so the result is X 3 and Y 2. Curves that are not lines leave the
            // seeds unchanged.
            foreach (MEPCurve mep in elems)
            {
                double tmpX = 0;
                double tmpY = 0;

                if (getStartPoint(mep, ref tmpX, ref tmpY))
                {
                    if (tmpX < startX) startX = tmpX;
                    if (tmpY > startY) startY = tmpY;
                }
            }
        }
        /// <summary>
        /// 获取线的起点
        /// </summary>
        /// <param name="elems"></param>
        /// <param name="startX"></param>
        /// <param name="startY"></param>
        /// <returns></returns>
        private bool getStartPoint(MEPCurve elems, ref double startX, ref double startY)
        {
            // Takes the smaller X and the smaller Y of the two ends independently, so the result
            // need not be an actual endpoint. Example: ends (1, 5) and (4, 2) give (1, 2). Returns
            // false for non-line curves and leaves the outputs as they were.
            LocationCurve lc = elems.Location as LocationCurve;
            if (!(lc.Curve is Line))
                return false;
            Line line = lc.Curve as Line;
            startX = line.GetEndPoint(0).X;
            startY = line.GetEndPoint(0).Y;
            if (line.GetEndPoint(1).X < startX) startX = line.GetEndPoint(1).X;
            if (line.GetEndPoint(1).Y < startY) startY = line.GetEndPoint(1).Y;
            return true;
        }
        /// <summary>
        /// 获取管线以及管线系统上游所有元素
        /// </summary>
        /// <param name="toplevel"></param>
        /// <returns></returns>
        private List<MEPCurve> GetAllUpSegments(MEPCurve toplevel)
        {
            // Starts the list with the search root, then follows the Next chain. At a fitting with
            // side branches, NextElementsByNoRepeat keeps only the longest path, so the result is
            // a single chain rather than a tree.
            List<MEPCurve> ducts = new List<MEPCurve>();
            WelviVio.Revit.SearchBranch searchBranch = new WelviVio.Revit.SearchBranch(toplevel);
            searchBranch.DoSearch();
            WelviVio.Revit.ElementNode d = searchBranch.GetListRoot();
            ducts.Add(d.Element as MEPCurve);
            NextElementsByNoRepeat(ref ducts, d.Next);
            return ducts;
        }
        /// <summary>
        /// 获取管线系统所有元素
        /// </summary>
        /// <param name="toplevel"></param>
        /// <returns></returns>
        private List<Element> GetSystemAllSegments(MEPCurve toplevel)
        {
            // Unlike GetAllUpSegments, this keeps every node reachable from the root, including
            // fittings, and does no de-duplication. It is used to expand a single pick to its
            // whole system.
            List<Element> ducts = new List<Element>();
            WelviVio.Revit.SearchBranch searchBranch = new WelviVio.Revit.SearchBranch(toplevel);
            searchBranch.DoSearch();
            WelviVio.Revit.ElementNode d = searchBranch.GetListRoot();
            ducts.Add(d.Element as MEPCurve);
            if (d.Next != null)
            {
                GetChildsElement(ref ducts, d.Next);
            }
            if (d.SubElementNode != null)
            {
                foreach (var item in d.SubElementNode)
                {
                    GetChildsElement(ref ducts, item);
                }
            }
            return ducts;
        }
        /// <summary>
        /// 获取上游图元
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="ele"></param>
        /// <param name="isSearchIntegrated"></param>
        private void GetChildsElement(ref List<Element> elements, ElementNode ele, bool isSearchIntegrated = true)
        {
            // Every node is added and its Next chain followed. Only family-instance nodes have
            // their SubElementNode branches walked as well; sub-branches on curve nodes are
            // ignored.
            if (ele == null)
                return;
            if (!(ele.Element is FamilyInstance))
            {
                elements.Add(ele.Element);
                GetChildsElement(ref elements, ele.Next);
            }
            else
            {
                elements.Add(ele.Element);
                GetChildsElement(ref elements, ele.Next);
                if (ele.SubElementNode != null && ele.SubElementNode.Count > 0)
                {
                    foreach (var item in ele.SubElementNode)
                    {
                        GetChildsElement(ref elements, item);
                    }
                }
            }
        }
        /// <summary>
        /// 获取下游图元
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="ele"></param>
        /// <param name="isSearchIntegrated"></param>
        private void NextElementsByNoRepeat(ref List<MEPCurve> elements, ElementNode ele, bool isSearchIntegrated = true)
        {
            // Non-fitting nodes are added and their Next chain followed. A fitting itself is not
            // added. At a fitting with side branches, the Next path and each side path are
            // collected separately and only the longest is kept.
            if (ele == null)
                return;
            if (!(ele.Element is FamilyInstance))
            {
                elements.Add(ele.Element as MEPCurve);
                NextElementsByNoRepeat(ref elements, ele.Next);
            }
            else
            {
                if (ele.SubElementNode != null && ele.SubElementNode.Count > 0)
                {
                    List<MEPCurve> s = new List<MEPCurve>();
                    NextElementsByNoRepeat(ref s, ele.Next);
                    foreach (var item in ele.SubElementNode)
                    {
                        List<MEPCurve> ss = new List<MEPCurve>();
                        NextElementsByNoRepeat(ref ss, item);
                        // A later branch replaces the current best unless the best is strictly
                        // longer, so ties go to the later branch. Example: Next gives 3 curves,
                        // side A gives 5 and side B gives 5; A replaces 3, then B replaces A.
                        if (s.Count > ss.Count)
                            continue;
                        else
                        { s = ss; }
                    }
                    elements.AddRange(s);
                }
                else
                    NextElementsByNoRepeat(ref elements, ele.Next);
            }
        }
        /// <summary>
        /// 通过规格排序获取最大规格的管线元素
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private MEPCurve getElementBySizeSort(List<MEPCurve> e)
        {
            // Picks the curve with the largest size measure, taken from the shape of its first
            // connector. Round gives π·D/2, rectangular gives W·H, oval gives W·H·π, and other
            // shapes give 0. Example: a round curve with D 0.5 gives about 0.785 and beats a 0.4 ×
            // 0.3 rectangle at 0.12.
            Dictionary<double, MEPCurve> ds = new Dictionary<double, MEPCurve>();
            var s = e.FirstOrDefault();
            foreach (var item in e)
            {
                if (item.ConnectorManager.Connectors.Size < 1)
                    continue;
                Connector fconn = item.ConnectorManager.Connectors.AsEnumerable().First();
                double loc = 0;
                if (fconn.Shape == ConnectorProfileType.Round)
                    loc = item.Diameter / 2 * Math.PI;
                else if (fconn.Shape == ConnectorProfileType.Rectangular)
                    loc = item.Width * item.Height;
                else if (fconn.Shape == ConnectorProfileType.Oval)
                    loc = item.Width * item.Height * Math.PI;
                // When two curves share a measure, the first one in list order keeps the key.
                if (!ds.ContainsKey(loc))
                {
                    ds.Add(loc, item);
                }
            }
            // If every curve was skipped for lacking connectors, the dictionary is empty and
            // First() throws InvalidOperationException; in SetNumber that rolls back the whole
            // numbering transaction.
            var f = ds.OrderByDescending(o => o.Key).ToList().First();
            return f.Value;
        }
        /// <summary>
        /// 过滤获取端头未连接或立管的管线集合
        /// </summary>
        /// <param name="eles"></param>
        /// <returns></returns>
        private List<MEPCurve> getListByNoFitting(List<MEPCurve> eles)
        {
            // Keeps the curves that can start a run: those with an open connector, and pipes that
            // count as risers.
            return eles.Where(o => JudgePipe(o)).ToList();
        }
        /// <summary>
        /// 判断是否为立管
        /// </summary>
        /// <param name="mc"></param>
        /// <returns></returns>
        private bool isRiserMepCurve(MEPCurve mc)
        {
            // Only pipes are tested, so ducts, conduits and cable trays are never treated as
            // risers here.
            if (mc is Pipe && WelviVio.Revit.BradaDor.isRiserPipe(mc as Pipe))
                return true;
            return false;
        }
        /// <summary>
        /// 判断管线是否存在未连接的端头或为立管
        /// </summary>
        /// <param name="mc"></param>
        /// <returns></returns>
        private bool JudgePipe(MEPCurve mc)
        {
            // A curve qualifies if at least one connector is unconnected or it is a riser.
            return mc.GetConnectors().Where(o => !o.IsConnected).Any() || isRiserMepCurve(mc);
        }
        /// <summary>
        /// 管线标注
        /// </summary>
        /// <param name="m"></param>
        /// <param name="frm"></param>
        /// <param name="isBySys"></param>
        private void SetNumber(Document m, FrmSplitPipe frm, bool isBySys = true)
        {
            // All numbering for one group happens inside this one transaction. Any exception rolls
            // everything back and is swallowed, so a failed group leaves no partial tags and the
            // caller is not told. Every call shown passes frm as null, so isBySys decides which of
            // the two blocks runs.
            using (Transaction tran = new Transaction(m, "管道标注"))
            {
                try
                {
                    // The transaction has to be open before SaveMarkRepeatNumberParameter, because
                    // that method starts a SubTransaction, which Revit only allows inside a
                    // running transaction.
                    tran.Start();
                    // 绑定注释参数
                    SaveMarkRepeatNumberParameter();
                    //记录前缀重名
                    Dictionary<string, int> dicPipeNumberRecord = new Dictionary<string, int>();


                    // By-system numbering only acts when the group's first curve is a pipe or a
                    // duct. Groups from setNum hold one kind, so the first element stands for all
                    // of them.
                    if ((frm != null && frm.cbNumber.Checked && frm.rbNumberBySys.Checked) || (frm == null && (isBySys == true)))
                    {
                        if (lstMCinRange.Count > 0)
                        {
                            if (lstMCinRange.FirstOrDefault() is Pipe || lstMCinRange.FirstOrDefault() is Duct)
                            {
                                FamilySymbol fs = null;
                                if (lstMCinRange.FirstOrDefault() is Pipe)
                                {
                                    // The symbol found here is only a default;
                                    // SetPipeTagByMepCurve replaces it through getOrignalFs for
                                    // each curve.
                                    fs = GetFamilySymbolyByName("标记", "子项 2 - 数字/后缀", "水平标记", BuiltInCategory.OST_PipeTags);
                                }
                                else
                                {
                                    fs = GetFamilySymbolyByName("标记", "子项 2 - 数字/后缀并带线", "水平带线标记", BuiltInCategory.OST_DuctTags);
                                }
                                SetPipeNumber(lstMCinRange, fs);
                            }
                        }
                    }

                    // By-pipe numbering covers all four kinds; any first element that is not a
                    // pipe, duct or conduit falls through to the cable tray tag.
                    if ((frm != null && frm.cbNumber.Checked && frm.rbNumberByPipe.Checked) || (frm == null && (isBySys != true)))
                    {
                        if (lstMCinRange.Count > 0)
                        {
                            FamilySymbol fs = null;
                            if (lstMCinRange.FirstOrDefault() is Pipe)
                            {
                                fs = GetFamilySymbolyByName("标记", "子项 1 - 前缀/数字", "竖直标记", BuiltInCategory.OST_PipeTags);
                            }
                            else if (lstMCinRange.FirstOrDefault() is Duct)
                            {
                                fs = GetFamilySymbolyByName("标记", "子项 1 - 前缀/数字并带线", "竖直带线标记", BuiltInCategory.OST_DuctTags);
                            }
                            else if (lstMCinRange.FirstOrDefault() is Conduit)
                            {
                                fs = GetFamilySymbolyByName("标记", "子项 2 - 竖直标记", "竖直标记", BuiltInCategory.OST_ConduitTags);
                            }
                            else
                            {
                                fs = GetFamilySymbolyByName("标记", "子项 2 - 竖直带线标记", "竖直带线标记", BuiltInCategory.OST_CableTrayTags);
                            }
                            PipeFiTag(lstMCinRange, fs);
                        }
                    }
                    tran.Commit();
                }
                catch (Exception)
                {
                    // The status is checked because the exception may come before Start or after
                    // Commit.
                    if (tran.GetStatus() == TransactionStatus.Started)
                        tran.RollBack();
                }
            }

        }

        /// <summary>
        /// 计算标签中点
        /// </summary>
        /// <param name="hp"></param>
        /// <returns></returns>
        private XYZ GetPipeMidPoint(WelviVio.Revit.HYPiping<MEPCurve> hp)
        {
            // The midpoint of the two connector origins is moved sideways along the horizontal
            // vector that GetVectorByHorizontal derives from the run direction. The vector is
            // flipped so that its Y is positive when |Y| exceeds 0.05, and otherwise so that its X
            // is not positive. Example: (0.6, -0.8) becomes (-0.6, 0.8), and (1, 0.01) becomes
            // (-1, -0.01).
            XYZ middlePt = (hp.StartConnector.Origin - hp.EndConnector.Origin) / 2 + hp.EndConnector.Origin;
            XYZ move = WelviVio.Revit.BradaDor.GetVectorByHorizontal((hp.StartConnector.Origin - hp.EndConnector.Origin).Normalize());
            if (Math.Abs(move.Y) > 0.05)
            {
                if (move.Y < 0)
                    move = -move;
            }
            else
            {
                if (move.X > 0)
                    move = -move;
            }

            // The offset is 3 internal units, which are feet in the Revit API.
            return middlePt + move * 3;
        }

        /// <summary>
        /// 绑定注释编号参数
        /// </summary>
        private void SaveMarkRepeatNumberParameter()
        {
            // Runs as a SubTransaction, so it needs an outer transaction already started. Failures
            // are rolled back silently, and numbering then continues without the parameter being
            // bound.
            SubTransaction tranS = new SubTransaction(doc);
            try
            {
                tranS.Start();
                string dataPath = Path.Combine(WelviVio.LIB.Product.DataLocation, "注释编号参数.ini");
                // Without the ini file, no parameter is bound and the empty SubTransaction is
                // rolled back.
                if (!File.Exists(dataPath))
                {
                    tranS.RollBack();
                    return;
                }
                List<string> cates = null;
                CategorySet Cates = null;
                // Fills both ref arguments with the eight target categories and the single
                // parameter name "注释".
                GetCategorySetAndBuiltInParas(uiApp, ref Cates, ref cates);
                //获取应用全局生成参数
                WelviVio.Revit.BradaDor.SetInstanceParameter(uiApp, dataPath, "注释编号", cates, Cates, true);
                tranS.Commit();
            }
            catch (Exception)
            {
                tranS.RollBack();
            }
        }
        /// <summary>
        /// 获取当前文档类别并绑定公共参数
        /// </summary>
        /// <param name="app">应用程序</param>
        /// <param name="categorys">获取指定类别</param>
        /// <param name="builtParas"></param>
        private void GetCategorySetAndBuiltInParas(UIApplication app, ref CategorySet categorys, ref List<string> builtParas)
        {
            // Both outputs are replaced with new objects, so whatever the caller passed in is
            // discarded. Four curve categories and their four fitting categories are inserted.
            categorys = app.Application.Create.NewCategorySet();
            Category copCate = null;
            builtParas = new List<string>();
            //加载给风管（类别）
            copCate = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_DuctCurves);
            categorys.Insert(copCate);
            //加载给风管管件（类别）
            copCate = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_DuctFitting);
            categorys.Insert(copCate);
            //加载给管道（类别）
            copCate = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_PipeCurves);
            categorys.Insert(copCate);
            //加载给管件（类别）
            copCate = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_PipeFitting);
            categorys.Insert(copCate);
            //加载给桥架（类别）
            copCate = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_CableTray);
            categorys.Insert(copCate);
            //加载给桥架配件（类别）
            copCate = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_CableTrayFitting);
            categorys.Insert(copCate);
            //加载给线管（类别）
            copCate = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_Conduit);
            categorys.Insert(copCate);
            //加载给线管配件（类别）
            copCate = app.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_ConduitFitting);
            categorys.Insert(copCate);
            builtParas.Add("注释");
        }

        /// <summary>
        /// 获取当前界面选择的接口类型
        /// </summary>
        /// <param name="frm"></param>
        /// <returns></returns>
        public FamilySymbol getCurrentFs(FrmSplitPipe frm)
        {
            // The selected radio button decides the source. The project-type combo box is paired
            // with frm.FsName as the symbol name; otherwise the common-type combo box is paired
            // with a fixed symbol name. In both cases the family name is the selected text plus "
            // - 后缀", and an empty selection gives an empty prefix. With no category given,
            // GetFamilySymbolyByName searches the four fitting categories, and the result is used
            // as the union fitting type.
            string typeName = "";
            FamilySymbol fs = null;
            if (frm.radiob4.Checked)
            { typeName = frm.cmbProjectType.SelectedItem == null ? "" : frm.cmbProjectType.SelectedItem.ToString(); fs = GetFamilySymbolyByName("标记", typeName + " - 后缀", frm.FsName); }
            else
            { typeName = frm.cmbCommonType.SelectedItem == null ? "" : frm.cmbCommonType.SelectedItem.ToString(); fs = GetFamilySymbolyByName("标记", typeName + " - 后缀", "子项 2 - 数字/后缀"); }
            return fs;
        }
        /// <summary>
        /// 族的符号
        /// </summary>
        /// <param name="typeName">种类名称</param>
        /// <param name="familyName">族名</param>
        /// <param name="symbolName">类型名</param>
        /// <param name="cate">类别</param>
        /// <returns></returns>
        public FamilySymbol GetFamilySymbolyByName(string typeName, string familyName, string symbolName = "标准", BuiltInCategory cate = BuiltInCategory.INVALID)
        {
            // Searches loaded symbols first and returns the first exact family and symbol match at
            // once. If only the family matches, the last such symbol is returned without loading
            // anything. A family file is loaded only when no loaded symbol has that family name.
            // Loading uses a SubTransaction, so callers must be inside an open transaction.
            // Exceptions are swallowed, and the result is then null unless the loaded family
            // supplies the symbol.
            FamilySymbol famSymbol = null;
            // familyName has ".rfa" removed here, and the symbols are matched on that name.
            familyName = familyName.Replace(".rfa", "");
            string file = Path.Combine(WelviVio.LIB.Product.FamilyLocation, WelviVio.Revit.RevitVersion.GetVersionNumber(doc), typeName, familyName);
            Autodesk.Revit.DB.Family tempFamily = null;
            SubTransaction tranS = null;
            try
            {
                List<Element> eles = new List<Element>();
                // With no category given, the four fitting categories are searched: pipe, conduit,
                // cable tray and duct fittings.
                if (cate == BuiltInCategory.INVALID)
                {
                    //管件
                    List<Element> DuctTag = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_PipeFitting);
                    //线管配件
                    List<Element> DCTFittTag = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_ConduitFitting);
                    //桥架配件
                    List<Element> DuctEndTag = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_CableTrayFitting);
                    //风管管件
                    List<Element> DuctExtrTag = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_DuctFitting);
                    eles.AddRange(DuctTag);
                    eles.AddRange(DCTFittTag);
                    eles.AddRange(DuctEndTag);
                    eles.AddRange(DuctExtrTag);
                }
                else
                {
                    //指定类别
                    List<Element> Tag = WelviVio.Revit.HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), cate);
                    eles.AddRange(Tag);
                }
                foreach (Element e in eles)
                {
                    // A family-only match is remembered but the loop continues, so an exact match
                    // later in the list still wins.
                    if ((e as FamilySymbol).Family.Name == familyName && e.Name == symbolName)
                        return famSymbol = e as FamilySymbol;
                    else if ((e as FamilySymbol).Family.Name == familyName)
                        famSymbol = e as FamilySymbol;
                }
                if (famSymbol == null)
                {
                    tranS = new SubTransaction(doc);
                    tranS.Start();
                    HYFamilyOptions option = new HYFamilyOptions();
                    // The path is built from FamilyLocation, the document's version number,
                    // typeName and the family name.
                    doc.LoadFamily(file, option, out tempFamily);
                    tranS.Commit();
                }
                else
                {
                    return famSymbol;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Rolls back a SubTransaction that was started but not committed, for example when
                // LoadFamily throws.
                if (tranS != null && tranS.GetStatus() != TransactionStatus.Committed)
                    tranS.RollBack();
            }
            // After a load, only a symbol whose family and name both match is returned; if the
            // symbol name is not in the loaded family, the result is null.
            if (tempFamily != null)
            {
                var lst = tempFamily.GetSymbols();
                foreach (FamilySymbol f in lst)
                {
                    if (f.Family.Name == familyName && f.Name == symbolName)
                    {
                        famSymbol = f;
                        break;
                    }
                }
            }
            return famSymbol;
        }

        #region 前缀的编辑与标注
        /// <summary>
        /// 按管线分支编号标注
        /// </summary>
        /// <param name="elems"></param>
        /// <param name="fs"></param>
        private void PipeFiTag(List<MEPCurve> elems, FamilySymbol fs)
        {
            // First clears earlier numbering, both tags and "注释", on the curves and on the
            // collected fittings. It then splits the curves into connected branches and numbers
            // the branches in plan order. index3 is shared across all branches, so numbers carry
            // on from one branch to the next. Example with no prefix: if branch 1 ends at 1-4,
            // branch 2 starts at 2-5.
            if (elems == null || elems.Count == 0)
                return;
            DeletNum(elems);
            DeletFamNum(ElementsList);
            var es = elems.Cast<Element>().ToList();
            SetElemParaNull(es);
            var eleds = ElementsList.ToList();
            SetElemParaNull(eleds);
            List<List<MEPCurve>> lists = new List<List<MEPCurve>>();
            List<MEPCurve> clonePipes = new List<MEPCurve>();
            List<MEPCurve> lisPipes = new List<MEPCurve>();
            clonePipes.AddRange(elems);

            #region 图元整理 方案三

            // A curve already covered by an earlier branch is not searched again. The loop stops
            // once the collected curves match the input count.
            foreach (MEPCurve mep in elems)
            {
                if (lisPipes.FirstOrDefault(o => o.Id == mep.Id) == null)
                {
                    List<MEPCurve> list = new List<MEPCurve>();
                    GetAllSegments(mep, ref list);
                    lists.Add(list);
                    lisPipes.AddRange(list);
                    if (lisPipes.Count == elems.Count)
                        break;
                }
            }
            #endregion 图元整理 方案三
            Dictionary<XYZ, List<MEPCurve>> pipePoint = new Dictionary<XYZ, List<MEPCurve>>();
            Dictionary<int, List<MEPCurve>> pipeLSPoint = new Dictionary<int, List<MEPCurve>>();
            // With a single branch, the input list itself becomes key 1 without any sorting.
            if (lists.Count > 1)
            {
                foreach (var item in lists)
                {
                    var itemFirstMep = item.FirstOrDefault();
                    double startX = 0;
                    double startY = 0;
                    // Seeds the corner with the first curve's own min X and min Y; GetStartPoint
                    // then keeps the smallest X and the largest Y over the branch.
                    getStartPoint(itemFirstMep, ref startX, ref startY);
                    GetStartPoint(item, ref startX, ref startY);

                    var poin = new XYZ(startX, startY, 0);
                    pipePoint.Add(poin, item);
                }

                // Branches are ordered from top to bottom (larger Y first), then from left to
                // right, and their position becomes the key. Example: corners (0, 10), (5, 10) and
                // (2, 3) get keys 1, 2 and 3.
                var pipp = pipePoint.Keys.ToList().OrderByDescending(o => o.Y).ThenBy(o => o.X).ToList();
                int i = 0;
                foreach (var item in pipp)
                {
                    List<MEPCurve> mep = new List<MEPCurve>();
                    var b = pipePoint.TryGetValue(item, out mep);
                    if (b)
                    {
                        i++;
                        pipeLSPoint.Add(i, mep);
                    }
                }
            }
            else
            {
                pipeLSPoint.Add(1, elems);
            }

            int index3 = 1;
            foreach (int key in pipeLSPoint.Keys.ToList())
            {
                List<MEPCurve> lpipes = new List<MEPCurve>();
                if (pipeLSPoint.TryGetValue(key, out lpipes))
                {
                    List<MEPCurve> ma = new List<MEPCurve>();
                    // Curves with an open end or risers are the candidates for the start of the
                    // branch; if there are none, every curve in the branch is a candidate.
                    List<MEPCurve> listMEPCurve = getListByNoFitting(lpipes.ToList());



                    ma = listMEPCurve;
                    #region 管线标注 方案二
                    if (ma.Count == 0) ma = lpipes;
                    // The candidate with the largest cross-section becomes the start, and its
                    // upstream chain is numbered before the rest of the system.
                    MEPCurve mEPCurve = getElementBySizeSort(ma);
                    List<MEPCurve> eles = GetAllUpSegments(mEPCurve);
                    foreach (MEPCurve e in eles)
                    {
                        SetPipeTagByMepCurve(e as MEPCurve, key, ref index3, fs);
                    }
                    // Tags the rest of the system reachable from the start curve; nodes whose "注释"
                    // is already filled, such as the chain just numbered, are skipped.
                    SetPipeTagBySys(mEPCurve as MEPCurve, key, ref index3, fs);
                    #endregion 管线标注 方案二
                }
            }
        }

        /// <summary>
        /// 按系统编号标注
        /// </summary>
        /// <param name="elems"></param>
        /// <param name="fs"></param>
        private void SetPipeNumber(List<MEPCurve> elems, FamilySymbol fs)
        {
            // Numbers pipes and ducts system by system, grouping on the MEPSystem name. A single
            // index runs through all systems, and the values written are "-" followed by the
            // index.
            if (elems == null || elems.Count == 0)
                return;
            if (elems.FirstOrDefault() is Pipe || elems.FirstOrDefault() is Duct)
            {
                DeletNum(elems);
                DeletFamNum(ElementsList);
                var es = elems.Cast<Element>().ToList();
                SetElemParaNull(es);
                var eleds = ElementsList.ToList();
                SetElemParaNull(eleds);

                #region 管线标注 方案一
                IEnumerable<IGrouping<string, MEPCurve>> grouping = elems.Cast<MEPCurve>().GroupBy(o => o.MEPSystem.Name);
                int index = 1;
                foreach (IGrouping<string, MEPCurve> group in grouping)
                {
                    List<MEPCurve> maxSizeParent = new List<MEPCurve>();
                    // For each system the start is the open-ended or riser curve with the longest
                    // upstream chain. If there is none, maxSizeParent stays empty and only the
                    // traversal from the group's first curve runs.
                    List<MEPCurve> listMEPCurve = getListByNoFitting(group.ToList());

                    MEPCurve gl = group.ToList().FirstOrDefault();

                    foreach (MEPCurve mepcurve in listMEPCurve)
                    {
                        List<MEPCurve> ss = GetAllUpSegments(mepcurve);
                        // With >=, a later curve whose chain is equally long replaces the earlier
                        // one.
                        if (ss != null && maxSizeParent != null && ss.Count >= maxSizeParent.Count)
                        {
                            maxSizeParent = ss;
                            gl = mepcurve;
                        }
                    }
                    foreach (MEPCurve pipe in maxSizeParent)
                    {
                        SetPipeTagByMepCurve(pipe, ref index, fs);
                    }
                    SetPipeTagBySys(gl, ref index, fs);
                }
                #endregion 管线标注 方案一
            }
        }

        /// <summary>
        /// 系统标注
        /// </summary>
        /// <param name="pi">管道</param>
        /// <param name="index"></param>
        /// <param name="fs">标注</param>
        private void SetPipeTagBySys(MEPCurve pi, ref int index, FamilySymbol fs)
        {
            // Finds the search root for the curve, tags the root if its "注释" is empty, then walks
            // the root's Next chain and every side branch. A root without a "注释" parameter is not
            // tagged.
            WelviVio.Revit.SearchBranch searchBranch = new WelviVio.Revit.SearchBranch(pi);
            searchBranch.DoSearch();
            WelviVio.Revit.ElementNode d = searchBranch.GetListRoot();
            Parameter para = WelviVio.Revit.RevitElementExtension.GetParameter(d.Element, "注释");
            if (para != null && string.IsNullOrEmpty(para.AsString()))
            {
                SetPipeTagByMepCurve(d.Element as MEPCurve, ref index, fs);
            }
            if (d.Next != null)
            {
                SetTagChildsElementBySys(d.Next, ref index, fs);
            }
            if (d.SubElementNode != null)
            {
                foreach (var item in d.SubElementNode)
                {
                    SetTagChildsElementBySys(item, ref index, fs);
                }
            }
        }
        /// <summary>
        /// 系统标注
        /// </summary>
        /// <param name="pi">管道</param>
        /// <param name="key"></param>
        /// <param name="index"></param>
        /// <param name="fs">标注</param>
        private void SetPipeTagBySys(MEPCurve pi, int key, ref int index, FamilySymbol fs)
        {
            // Same walk as the overload above, but it writes prefix- or key-based numbers through
            // the keyed tag methods.
            WelviVio.Revit.SearchBranch searchBranch = new WelviVio.Revit.SearchBranch(pi);
            searchBranch.DoSearch();
            WelviVio.Revit.ElementNode d = searchBranch.GetListRoot();
            Parameter para = WelviVio.Revit.RevitElementExtension.GetParameter(d.Element, "注释");
            if (para != null && string.IsNullOrEmpty(para.AsString()))
            {
                SetPipeTagByMepCurve(d.Element as MEPCurve, key, ref index, fs);
            }
            if (d.Next != null)
            {
                SetTagChildsElementBySys(d.Next, key, ref index, fs, true);
            }
            if (d.SubElementNode != null)
            {
                foreach (var item in d.SubElementNode)
                {
                    SetTagChildsElementBySys(item, key, ref index, fs, true);
                }
            }
        }

        /// <summary>
        /// 根据系统标注
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="index"></param>
        /// <param name="fs"></param>
        private void SetTagChildsElementBySys(ElementNode ele, ref int index, FamilySymbol fs)
        {
            // Depth-first: the node itself, then its whole Next chain, then each side branch, so
            // numbers run down the main line before side branches. Only nodes whose "注释" is empty
            // are tagged. Nodes that are not curves go to SetElemFiTag, which rejects anything
            // that is not a usable family instance.
            if (ele == null)
                return;
            Parameter para = WelviVio.Revit.RevitElementExtension.GetParameter(ele.Element, "注释");
            if (para != null && string.IsNullOrEmpty(para.AsString()))
            {
                if (ele.Element is MEPCurve)
                {
                    SetPipeTagByMepCurve(ele.Element as MEPCurve, ref index, fs);
                }
                else
                {
                    SetElemFiTag(ele.Element as FamilyInstance, ref index, fs);
                }
            }
            SetTagChildsElementBySys(ele.Next, ref index, fs);

            if (ele.SubElementNode != null)
            {
                foreach (var item in ele.SubElementNode)
                {
                    SetTagChildsElementBySys(item, ref index, fs);
                }
            }
        }

        /// <summary>
        /// 根据系统标注
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="key"></param>
        /// <param name="index"></param>
        /// <param name="fs"></param>
        /// <param name="isSearchIntegrated"></param>
        private void SetTagChildsElementBySys(ElementNode ele, int key, ref int index, FamilySymbol fs, bool isSearchIntegrated = true)
        {
            // Keyed form of the walk above; nodes that are already numbered are still walked
            // through so their successors are reached.
            if (ele == null)
                return;
            Parameter para = WelviVio.Revit.RevitElementExtension.GetParameter(ele.Element, "注释");
            if (para != null && string.IsNullOrEmpty(para.AsString()))
            {
                if (ele.Element is MEPCurve)
                {
                    SetPipeTagByMepCurve(ele.Element as MEPCurve, key, ref index, fs);
                }
                else
                {
                    SetElemFiTag(ele.Element as FamilyInstance, key, ref index, fs);
                }
            }

            SetTagChildsElementBySys(ele.Next, key, ref index, fs, true);

            if (ele.SubElementNode != null)
            {
                foreach (var item in ele.SubElementNode)
                {

                    SetTagChildsElementBySys(item, key, ref index, fs, true);
                }
            }
        }

        /// <summary>
        /// 判断构件是否在选择集内
        /// </summary>
        /// <param name="DsParentsId"></param>
        /// <returns></returns>
        private bool getExistParentIsContain(ElementId DsParentsId)
        {
            // Filters only in box mode, by integer id against checkedElems; in single-pick mode
            // every element passes.
            if (IsBoxSel)
            {
                Element e = checkedElems.Find(o => o.Id.IntegerValue == DsParentsId.IntegerValue);
                if (e == null)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 管线-起点标注
        /// </summary>
        /// <param name="pipe">风管</param>
        /// <param name="index">指标</param>
        /// <param name="fs">标注族</param>
        private void SetPipeTagByMepCurve(MEPCurve pipe, ref int index, FamilySymbol fs)
        {
            //委托是否排除构建
            if (!getExistParentIsContain(pipe.Id))
            {
                // Elements outside the box selection get neither a number nor a tag.
                return;
            }
            //获取实例
            MEPCurve updpipe = (doc.GetElement(pipe.Id)) as MEPCurve;
            // The number is written before the range check, so a curve outside the area still gets
            // "-" plus the index but no tag. Example: index 7 writes "-7".
            updpipe.GetParameter("注释").Set("-" + index);
            if (isRangeSel && !IsEleInRangeArr(pipe)) return;
            // The fs argument is replaced here, so the tag type follows the curve's own kind: pipe
            // and duct symbols, otherwise null.
            fs = getOrignalFs(pipe, true);
            WelviVio.Revit.HYPiping<MEPCurve> HYPic = new WelviVio.Revit.HYPiping<MEPCurve>(pipe);
            // The tag goes in the active view at the offset midpoint from GetPipeMidPoint.
            IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, GetPipeMidPoint(HYPic));
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.AutoMaintain);
            // With no symbol found, the tag keeps the type Revit chose for its category.
            if (fs != null)
                tag.ChangeTypeId(fs.Id);
            // The index only advances once a tag is placed.
            index++;
        }


        /// <summary>
        /// 管线-起点标注
        /// </summary>
        /// <param name="pipe">风管</param>
        /// <param name="key">分支序号</param>
        /// <param name="index">指标</param>
        /// <param name="fs">标注族</param>
        private void SetPipeTagByMepCurve(MEPCurve pipe, int key, ref int index, FamilySymbol fs)
        {

            //委托是否排除构建
            if (!getExistParentIsContain(pipe.Id))
            {
                return;
            }
            // A non-null Prefix takes the place of the branch key. Example: Prefix "P" and index 3
            // give "P-3"; with a null Prefix, key 2 and index 3 give "2-3".
            MEPCurve updpipe = (doc.GetElement(pipe.Id)) as MEPCurve;
            if (Prefix != null)
                WelviVio.Revit.RevitElementExtension.GetParameter(updpipe, "注释").Set(Prefix + "-" + index);
            else
                WelviVio.Revit.RevitElementExtension.GetParameter(updpipe, "注释").Set(key + "-" + index);
            if (isRangeSel && !IsEleInRangeArr(pipe)) return;
            // Uses getOrignalFs in its keyed mode, which also covers conduits and cable trays.
            fs = getOrignalFs(pipe, false);
            WelviVio.Revit.HYPiping<MEPCurve> HYPic = new WelviVio.Revit.HYPiping<MEPCurve>(pipe);
            IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(pipe), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, GetPipeMidPoint(HYPic));
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.AutoMaintain);
            if (fs != null)
                tag.ChangeTypeId(fs.Id);
            index++;
        }
        /// <summary>
        /// 标注构件
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="index"></param>
        /// <param name="fs"></param>
        private void SetElemFiTag(FamilyInstance ele, ref int index, FamilySymbol fs)
        {
            // Only family instances that are not annotation families and not duct or pipe
            // accessories are numbered; anything else returns without using up an index.
            if (!isRecycleFamInstance(ele))
            {
                return;
            }
            //委托是否排除构建
            if (!getExistParentIsContain(ele.Id))
            {
                return;
            }
            // The tag is placed at the instance's insertion point, with no offset.
            XYZ local = (ele.Location as LocationPoint).Point;
            ele.GetParameter("注释").Set("-" + index);
            // Duct, pipe and cable tray fittings each get their own tag symbol; other categories
            // keep the fs that was passed in.
            if (ele.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
            {
                fs = GetFamilySymbolyByName("标记", "子项 2 - 数字/后缀", "水平标记", BuiltInCategory.OST_DuctFittingTags);
            }
            else if (ele.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting)
            {
                fs = GetFamilySymbolyByName("标记", "数字/后缀 - 当前项目", "水平标记", BuiltInCategory.OST_PipeFittingTags);
            }
            else if (ele.Category.Id.IntegerValue == (int)BuiltInCategory.OST_CableTrayFitting)
            {
                fs = GetFamilySymbolyByName("标记", "子项 2 - 数字/后缀", "水平标记", BuiltInCategory.OST_CableTrayFittingTags);
            }
            // As with curves, the number is written before the range check, so out-of-area
            // fittings are numbered but not tagged.
            if (isRangeSel && !IsEleInRangeArr(ele)) return;
            IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(ele), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, local);
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.AutoMaintain);
            if (fs != null)
                tag.ChangeTypeId(fs.Id);
            index++;
        }

        /// <summary>
        /// 标注构件
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="key"></param>
        /// <param name="index"></param>
        /// <param name="fs"></param>
        private void SetElemFiTag(FamilyInstance ele, int key, ref int index, FamilySymbol fs)
        {
            // Keyed form; for duct and cable tray fittings it looks up a different tag family from
            // the one the unkeyed form uses.
            if (!isRecycleFamInstance(ele))
            {
                return;
            }
            //委托是否排除构建
            if (!getExistParentIsContain(ele.Id))
            {
                return;
            }
            XYZ local = (ele.Location as LocationPoint).Point;
            // Prefix takes the place of the branch key when it is set, just as for curves.
            if (Prefix != null)
                ele.GetParameter("注释").Set(Prefix + "-" + index);
            else
                ele.GetParameter("注释").Set(key + "-" + index);
            if (ele.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
            {
                fs = GetFamilySymbolyByName("标记", "数字/后缀 - 全局", "水平标记", BuiltInCategory.OST_DuctFittingTags);
            }
            else if (ele.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting)
            {
                fs = GetFamilySymbolyByName("标记", "数字/后缀 - 当前项目", "水平标记", BuiltInCategory.OST_PipeFittingTags);
            }
            else if (ele.Category.Id.IntegerValue == (int)BuiltInCategory.OST_CableTrayFitting)
            {
                fs = GetFamilySymbolyByName("标记", "数字/后缀 - 全局", "水平标记", BuiltInCategory.OST_CableTrayFittingTags);
            }
            if (isRangeSel && !IsEleInRangeArr(ele)) return;
            IndependentTag tag = RevitVersionFuncs.NewTag(doc, doc.ActiveView, new Reference(ele), false, TagMode.TM_ADDBY_CATEGORY, TagOrientation.Horizontal, local);
            AssociationMarkInfo.WriteMarkInfoToElement(tag, MarkType.AutoMaintain);
            if (fs != null)
                tag.ChangeTypeId(fs.Id);
            index++;
        }
        #endregion 前缀的编辑与标注

        /// <summary>
        /// 按间距打断管线并插入活接头
        /// </summary>
        /// <param name="p_mc">管线</param>
        /// <param name="frm">界面参数</param>
        /// <returns>未找到标注族时返回false</returns>
        private bool AssignConnector<controlCurve>(controlCurve p_mc, FrmSplitPipe frm) where controlCurve : MEPCurve
        {
            // Returns true without doing anything when the curve has no location curve. Returns
            // false after a message when no fitting symbol is found, which makes ShowwMsgBox stop.
            HYPiping<controlCurve> hp = new WelviVio.Revit.HYPiping<controlCurve>(p_mc);
            LocationCurve l = p_mc.Location as LocationCurve;
            if (l == null || l.Curve == null)
                return true;
            XYZ point1 = l.Curve.GetEndPoint(0);
            XYZ point2 = l.Curve.GetEndPoint(1);
            int count = 1;
            List<controlCurve> listMCs = null;
            // Empty when the curve is no longer than one spacing, or when its length is an exact
            // multiple of the spacing.
            List<XYZ> xyzs = GetSplitPoints(point1, point2, frm);
            //点类型选择 
            FamilySymbol fs = getCurrentFs(frm);
            if (fs == null)
            {
                BelbeTec.Information("无标注族，需要先加载族文件,请启动HYAutoMark生成族文件!");
                return false;
            }
            // This has to run before any cut. It makes fs the first union rule on the curve type,
            // so the fittings created below use it, and it returns the previous first rule for
            // SetParameter to put back.
            ElementId ff = getElementId(p_mc, fs.Id);
            List<MEPCurve> listMepCurves = new List<MEPCurve>();
            if (xyzs != null && xyzs.Count == 0)
            {
                listMepCurves.Add(p_mc);
            }
            else
            {
                foreach (XYZ item in xyzs)
                {
                    // The first cut splits the original curve; each later cut goes through
                    // PipeDevider, which tries both pieces from the previous cut.
                    if (count == 1)
                    {
                        listMCs = hp.Separate(item);
                    }
                    else if (listMCs != null)
                    {
                        listMCs = PipeDevider(listMCs, item);
                    }
                    // Joins the two pieces at the cut point and records both, so SetParameter can
                    // restore their types.
                    MEPCurveSetFitting(ref listMCs, item, frm, fs.Id);
                    listMepCurves.Add(listMCs.ElementAt(0));
                    listMepCurves.Add(listMCs.ElementAt(1));
                    count++;
                }
            }
            // Puts the routing or type setting back as it was and appends the surviving pieces to
            // lstMCinRange.
            SetParameter(ff, listMepCurves);
            return true;
        }

        /// <summary>
        /// With flag set, returns the start origin when the start is unconnected and the end origin
        /// otherwise. Without it, returns t when both ends are connected, the start origin when
        /// only the start is connected, and the end origin otherwise.
        /// </summary>
        private XYZ getConnectorPoint(WelviVio.Revit.HYPiping<MEPCurve> connManager, bool flag, XYZ t)
        {
            bool connectorCount1 = connManager.StartConnector.Connector.IsConnected;//对应指定起点
            bool connectorCount2 = connManager.EndConnector.Connector.IsConnected;//对应指定终点
            if (flag)
            {
                if (!connectorCount1)
                    return connManager.StartConnector.Connector.Origin;
                else
                    return connManager.EndConnector.Connector.Origin;
            }
            else
            {
                if (connectorCount1 && connectorCount2)
                {
                    return t;
                }
                else if (connectorCount1)
                {
                    return connManager.StartConnector.Connector.Origin;
                }
                else
                {
                    return connManager.EndConnector.Connector.Origin;
                }
            }
        }


        /// <summary>
        /// 给构建填入活接头参数
        /// </summary>
        /// <param name="o"></param>
        /// <param name="s"></param>
        private void SetParameter(ElementId o, List<MEPCurve> s)
        {
            // Pieces removed during splitting no longer pass IsValidObject and are dropped before
            // any restore.
            s = s.Where(l => l.IsValidObject).ToList();
            foreach (Element f in s)
            {
                if (f is Duct || f is Pipe)
                {
                    // Pipes and ducts restore the union rule on their type; this runs once per
                    // piece, which the rule check in ResetUnionFitting allows for.
                    ResetUnionFitting(doc.GetElement(f.GetTypeId()) as ElementType, o);
                }
                else
                {
                    // Other curve kinds get the saved id written back to their type's "Elbow -
                    // General" parameter.
                    FamilySetParameter(f, o);
                }
            }
            // Appends, so lstMCinRange grows with every split curve.
            lstMCinRange.AddRange(s);
        }

        /// <summary>
        /// 设置管线类型的活接头，返回原有设置
        /// </summary>
        /// <param name="mc">管线</param>
        /// <param name="fittingId">活接头类型</param>
        /// <returns></returns>
        private ElementId getElementId<controlCurve>(controlCurve mc, ElementId fittingId) where controlCurve : MEPCurve
        {
            // Sets the field that ResetUnionFitting uses when it re-adds a rule, so this has to
            // run before any restore.
            if (mc is Duct || mc is Pipe)
            {
                ductCalloutType = RoutingPreferenceRuleGroupType.Unions;
                return SetSegmentFitting((ElementType)doc.GetElement(mc.GetTypeId()), fittingId, "Elbow - General");
            }
            // Other curve kinds store the fitting in a type parameter instead and return its old
            // value.
            return SetFittingParameter(mc, fittingId);
        }

        /// <summary>
        /// 恢复管线类型的活接头设置
        /// </summary>
        /// <param name="curveType">管线类型</param>
        /// <param name="fittingId">活接头类型</param>
        private void ResetUnionFitting(ElementType curveType, ElementId fittingId)
        {
            // fittingId is the union rule that was first before SetSegmentFitting put the chosen
            // fitting at the top. That top rule is removed unless the first rule already is the
            // previous one (the fitting was first before, or an earlier piece of the same type
            // restored it). When that empties the group, the fitting is put back as the only
            // rule, so the group is never left empty.
            RoutingPreferenceManager routingPreferenceManager = ((MEPCurveType)curveType).RoutingPreferenceManager;
            // The group is fixed to Unions here, while the rule added below uses the
            // ductCalloutType field.
            RoutingPreferenceRuleGroupType groupType = RoutingPreferenceRuleGroupType.Unions;
            if (routingPreferenceManager.GetNumberOfRules(groupType) > 0 && fittingId != routingPreferenceManager.GetRule(groupType, 0).MEPPartId)
            {
                routingPreferenceManager.RemoveRule(groupType, 0);
            }
            if (routingPreferenceManager.GetNumberOfRules(groupType) == 0)
            {
                routingPreferenceManager.AddRule(ductCalloutType, new RoutingPreferenceRule(fittingId, "Elbow - General"), 0);
            }
        }

        /// <summary>
        /// 构件设置参数
        /// </summary>
        /// <param name="mpc">构件</param>
        /// <param name="elementId">参数值</param>
        private void FamilySetParameter<mpcsl>(mpcsl mpc, ElementId elementId) where mpcsl : Element
        {
            // If the type has no such parameter, nothing is set.
            Parameter para = SetParameter(mpc);
            if (para != null)
            {
                para.Set(elementId);
            }
        }

        /// <summary>
        /// 构件设置参数并返回原参数值
        /// </summary>
        /// <param name="mpc">构件</param>
        /// <param name="elementId">参数值</param>
        /// <returns></returns>
        private ElementId SetFittingParameter(MEPCurve mpc, ElementId elementId)
        {
            // Returns null when the type has no "Elbow - General" parameter; otherwise returns the
            // old id and writes the new one.
            ElementId oldParameterId = null;
            Parameter para = SetParameter(mpc);
            if (para != null)
            {
                //获取参数ID
                oldParameterId = para.AsElementId();
                para.Set(elementId);
            }
            return oldParameterId;
        }

        /// <summary>
        /// 获取构件类型上的指定参数
        /// </summary>
        /// <returns></returns>
        private Parameter SetParameter<mpcsl>(mpcsl mpc) where mpcsl : Element
        {
            Parameter params1 = null;
            // Reads from the element's type, not the instance, so a change affects every element
            // of that type.
            var ellBase = (ElementType)doc.GetElement(mpc.GetTypeId());
            List<Parameter> pr = ellBase.GetParameters("Elbow - General").ToList();
            if (null != pr && 0 < pr.Count())
            {
                params1 = pr.FirstOrDefault();
            }
            return params1;
        }

        /// <summary>
        /// 指定连接件类型绑定管件
        /// </summary>
        /// <param name="pipeType">管线类型</param>
        /// <param name="elemId">管件类型</param>
        /// <param name="description">描述</param>
        /// <returns></returns>
        public ElementId SetSegmentFitting(ElementType pipeType, ElementId elemId, string description)
        {
            // Records the part in the first union rule, removes the first rule that already uses
            // elemId, and inserts elemId at position 0. Example: [A, B, C] with elemId C returns A
            // and leaves [C, A, B]; [C, A] returns C and leaves [C, A]. An empty group returns
            // null and ends up as [elemId].
            ElementId PipeIdOld = null;
            RoutingPreferenceManager routingPreferenceManager = ((MEPCurveType)pipeType).RoutingPreferenceManager;
            // This local hides the field of the same name; the field is not changed here.
            RoutingPreferenceRuleGroupType ductCalloutType = RoutingPreferenceRuleGroupType.Unions;
            for (int ii = routingPreferenceManager.GetNumberOfRules(ductCalloutType), i = 0; i < ii; i++)
            {
                if (i == 0)
                {
                    PipeIdOld = routingPreferenceManager.GetRule(ductCalloutType, i).MEPPartId;
                }
                if (elemId == routingPreferenceManager.GetRule(ductCalloutType, i).MEPPartId)
                {
                    routingPreferenceManager.RemoveRule(ductCalloutType, i);
                    break;
                }
            }
            routingPreferenceManager.AddRule(ductCalloutType, new RoutingPreferenceRule(elemId, description), 0);
            return PipeIdOld;
        }

        /// <summary>
        /// 在指定点处连接两段管线
        /// </summary>
        /// <param name="p_mcs"></param>
        /// <param name="localPts"></param>
        private void MEPCurveSetFitting<mpcsl>(ref List<mpcsl> p_mcs, XYZ localPts, FrmSplitPipe frm, ElementId Jl) where mpcsl : MEPCurve
        {
            // Joins the connectors of the two pieces that GetCloseConnector picks for the cut
            // point. If Revit created the union with another type, it is switched to Jl.
            FamilyInstance fitting = doc.Create.NewUnionFitting(new WelviVio.Revit.HYPiping<mpcsl>(p_mcs.ElementAt(0)).GetCloseConnector(localPts, false), new WelviVio.Revit.HYPiping<mpcsl>(p_mcs.ElementAt(1)).GetCloseConnector(localPts, false));
            if (fitting.GetTypeId().IntegerValue != Jl.IntegerValue)
                fitting.ChangeTypeId(Jl);
        }

        /// <summary>
        ///  根据指定点打断
        /// </summary>
        /// <param name="p_mcs"></param>
        /// <param name="localPts"></param>
        private List<mpcsl> PipeDevider<mpcsl>(List<mpcsl> p_mcs, XYZ localPts) where mpcsl : MEPCurve
        {
            // Expects exactly two pieces; anything else returns null. It tries to cut the first
            // piece and falls back to the second when that returns null.
            List<mpcsl> list = null;
            if (p_mcs != null && p_mcs.Count == 2)
            {
                WelviVio.Revit.HYPiping<mpcsl> hp1 = new WelviVio.Revit.HYPiping<mpcsl>(p_mcs.ElementAt(0));
                WelviVio.Revit.HYPiping<mpcsl> hp2 = new WelviVio.Revit.HYPiping<mpcsl>(p_mcs.ElementAt(1));
                list = hp1.Separate(localPts);
                if (list == null)
                {
                    list = hp2.Separate(localPts);
                }
            }
            return list;
        }

        /// <summary>
        /// 删除管线上的编号标记
        /// </summary>
        /// <param name="elems"></param>
        public void DeletNum(List<MEPCurve> elems)
        {
            // Deletes tags in the active view whose name DelFamNum accepts and that tag a curve in
            // elems, then empties that curve's "注释". It needs an open transaction; SetNumber
            // provides one.
            var tags = new Autodesk.Revit.DB.FilteredElementCollector(doc, doc.ActiveView.Id).OfClass(typeof(IndependentTag)).ToElements().ToList();
            foreach (Element e in tags)
            {
                if (DelFamNum(e))
                {
                    IndependentTag ict = e as IndependentTag;
                    ElementId elem = ict.TaggedLocalElementId;
                    // Ids are compared with ElementId's == operator, so the match is by value.
                    MEPCurve pipes = elems.FirstOrDefault(o => o.Id == elem);
                    if (pipes != null)
                    {
                        doc.Delete(e.Id);
                        Parameter para = doc.GetElement(elem).GetParameters("注释").FirstOrDefault();
                        if (null != para && !para.IsReadOnly) para.Set("");
                    }
                }
            }
        }
        /// <summary>
        /// 删除构件注释
        /// </summary>
        /// <param name="elems"></param>
        public void DeletFamNum(List<Element> elems)
        {
            // Unlike DeletNum, there is no name check: every tag in the active view on a listed
            // element is deleted and that element's "注释" emptied.
            var tags = new Autodesk.Revit.DB.FilteredElementCollector(doc, doc.ActiveView.Id).OfClass(typeof(IndependentTag)).ToElements().ToList();
            foreach (Element e in tags)
            {
                IndependentTag ict = e as IndependentTag;
                ElementId elem = ict.TaggedLocalElementId;
                Element elems1 = elems.Find(o => o.Id.IntegerValue == elem.IntegerValue);
                if (elems1 != null)
                {
                    doc.Delete(e.Id);
                    Parameter para = doc.GetElement(elem).GetParameters("注释").FirstOrDefault();
                    if (null != para && !para.IsReadOnly) para.Set("");
                }
            }
        }
        /// <summary>
        /// 设置容器注释参数为空值
        /// </summary>
        /// <param name="lstElem"></param>
        public void SetElemParaNull(List<Element> lstElem)
        {
            // A missing or read-only "注释" is skipped.
            foreach (Element e in lstElem)
            {
                Parameter para = e.GetParameters("注释").FirstOrDefault();
                if (null != para && !para.IsReadOnly) para.Set("");
            }
        }

        /// <summary>
        /// 打断构建并返回对应集合
        /// </summary>
        /// <param name="elem">当前构建</param>
        /// <param name="frm">参数接口</param>
        /// <returns></returns>
        private List<Element> GetElements(Element elem, FrmSplitPipe frm)
        {
            // Collects every element in the document of the same runtime class as elem, narrows
            // them to the form's scope, then drops family instances. If that leaves nothing, the
            // unfiltered scope list is returned, which then holds only family instances or
            // nothing; ShowwMsgBox skips those.
            List<Element> lstElem = null;
            FilteredElementCollector collector1 = new FilteredElementCollector(doc);

            lstElem = getCollection(collector1.OfClass(elem.GetType()).ToList(), frm);
            List<Element> lsit = new List<Element>();
            foreach (Element e in lstElem)
            {
                if (!(e is FamilyInstance))
                {
                    lsit.Add(e);
                }
            }
            if (lsit.Count > 0)
            {
                lstElem = lsit;
            }
            return lstElem;
        }

        /// <summary>
        /// 获取集合
        /// </summary>
        /// <param name="elems">构建集合</param>
        /// <param name="frm">界面文件</param>
        /// <returns></returns>
        private List<Element> getCollection(List<Element> elems, FrmSplitPipe frm)
        {
            // Area scope also switches on range checking for the rest of this instance's life. A
            // scope value not handled here gives an empty list.
            List<Element> list = new List<Element>();
            if (frm.SectionType == SectionType.Area)
            {
                // This is the only place isRangeSel is set, and nothing shown sets it back.
                isRangeSel = true;
                list = PickRangeElements();
            }
            else if (frm.SectionType == SectionType.Level)
            {
                list = getElementsByLevel(elems);
            }
            else if (frm.SectionType == SectionType.Project)
            {
                list = elems;
            }
            else if (frm.SectionType == SectionType.Current)
            {
                // With no current curve, Current scope gives an empty list.
                if (mcLC != null)
                {
                    list = GetSystemAllSegments(mcLC);
                }
            }
            return list;
        }
        /// <summary>
        /// 获取所选楼层上的构件
        /// </summary>
        /// <param name="elems"></param>
        /// <returns></returns>
        private List<Element> getElementsByLevel(List<Element> elems)
        {
            // Shows a level picker. The selected indexes are positions in listg, so the list order
            // must match the order in the dialog. Cancelling selects no levels, and the result is
            // then empty.
            FilteredElementCollector collector1 = new FilteredElementCollector(doc);
            List<Level> listg = collector1.OfClass(typeof(Level)).Cast<Level>().ToList();
            BraleZa.SelectFloorForm ffsf = new SelectFloorForm(listg);
            List<ElementId> ids = new List<ElementId>();
            if (ffsf.ShowDialog() == DialogResult.OK)
            {
                foreach (var item in ffsf.SelectedViewIndexs())
                {
                    ids.Add(listg.ElementAt(item).Id);
                }
            }
            return elems.Where(o => ids.Contains((o as MEPCurve).ReferenceLevel.Id)).ToList();
        }
        /// <summary>
        /// 获取指定元素[单个]
        /// </summary>
        /// <returns>返回指定元素</returns>
        private Element getNextElement()
        {
            // A single pick limited by LinePipeFilter; cancelling throws
            // OperationCanceledException, which ends SplitLinePipe's Current loop.
            LinePipeFilter lf = new LinePipeFilter();
            Reference rf = commandData.Application.ActiveUIDocument.Selection.PickObject(ObjectType.Element, lf, "选择管");
            return doc.GetElement(rf);
        }
        /// <summary>
        /// 获取构建集合
        /// </summary>
        /// <returns>返回构件图元集合</returns>
        private List<Element> PickRangeElements()
        {
            // Every reference from the multi-pick is resolved in doc.
            List<Element> lists = new List<Element>();
            foreach (Reference rf in commandData.Application.ActiveUIDocument.Selection.PickObjects(ObjectType.Element, new LinePipeFilter(), "请选择目标区域构件"))
            {
                lists.Add(doc.GetElement(rf));
            }
            return lists;
        }

        /// <summary>
        /// 整理选择构件【如管道-系统-分支-附属构件-系统-风管-系统-附件-管件-末端-附属构件】
        /// </summary>
        /// <param name="isBoxSel">是否框选</param>
        /// <param name="isConfigSysExtend">是否扩展到关联系统</param>
        private List<Element> IntegrationSelection(bool isBoxSel = true, bool isConfigSysExtend = true)
        {
            // Box mode returns the picked elements as they are. Single-pick mode expands the
            // picked curve to its whole system and, when asked, also searches again from every
            // curve in that system. Elements are added when their integer id is not yet in the
            // original list.
            List<Element> lstElement = new List<Element>();
            Selection sel = commandData.Application.ActiveUIDocument.Selection;
            Document rvtDoc = commandData.Application.ActiveUIDocument.Document;
            // The parameter hides the field of the same name; callers pass IsBoxSel in.
            if (isBoxSel)
            {
                foreach (Reference rf in sel.PickObjects(ObjectType.Element, new LinePipeAndFittingFilter(), "请选择构件"))
                {
                    Element tag = rvtDoc.GetElement(rf);
                    if (tag != null)
                    {
                        lstElement.Add(tag);
                    }
                }
            }
            else
            {
                LinePipeFilter lpf = new LinePipeFilter();
                //1.选择构件-获取构件信息
                Reference rf = sel.PickObject(ObjectType.Element, lpf, "请选择构件");
                //2.获取ID
                Element tag = rvtDoc.GetElement(rf);
                //3.判断构件是否存在
                if (tag != null)
                {
                    //4.获取管道系统或者风管系统
                    lstElement = GetSystemAllSegments(tag as MEPCurve);
                    //4.1 扩展到关联系统
                    if (isConfigSysExtend)
                    {
                        List<Element> CloneTemps = new List<Element>();
                        foreach (var item in lstElement)
                        {
                            if (item is MEPCurve)
                            {
                                var s = GetSystemAllSegments(item as MEPCurve);
                                foreach (var i in s)
                                {
                                    if (lstElement.Find(o => o.Id.IntegerValue == i.Id.IntegerValue) == null)
                                    {
                                        CloneTemps.Add(i);
                                    }
                                }
                            }
                        }
                        if (CloneTemps.Count > 0)
                            lstElement.AddRange(CloneTemps);
                    }
                }
            }
            return lstElement;
        }
        /// <summary>
        /// 判断族实例是否可用于标注
        /// </summary>
        /// <param name="ele"></param>
        private Boolean isRecycleFamInstance(Element ele)
        {
            // Returns false for non-family elements, for families whose part type text contains
            // "注释", and for duct and pipe accessories; true for every other family instance.
            FamilyInstance fi = ele as FamilyInstance;
            if (fi == null) return false;
            if (fi.Symbol.Family.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE).AsValueString().Contains("注释"))
            { return false; }
            else if (fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctAccessory || fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeAccessory)
            { return false; }
            return true;
        }

        /// <summary>
        /// 获取当前构件对应的标记族类型
        /// </summary>
        /// <param name="ele"></param>
        /// <param name="isFrom"></param>
        private FamilySymbol getOrignalFs(Element ele, bool isFrom = false)
        {
            // In the isFrom mode only pipes and ducts get a symbol; other kinds get null, so their
            // tags keep the category default. The two modes differ only in the duct tag family
            // name and in whether conduits and cable trays are covered.
            FamilySymbol fs = null;
            if (isFrom)
            {
                if (ele is Pipe)
                {
                    fs = GetFamilySymbolyByName("标记", "子项 2 - 数字/后缀", "水平标记", BuiltInCategory.OST_PipeTags);
                }
                else if (ele is Duct)
                {
                    fs = GetFamilySymbolyByName("标记", "子项 2 - 数字/后缀并带线", "水平带线标记", BuiltInCategory.OST_DuctTags);
                }
            }
            else
            {
                if (ele is Pipe)
                {
                    fs = GetFamilySymbolyByName("标记", "子项 2 - 数字/后缀", "水平标记", BuiltInCategory.OST_PipeTags);
                }
                else if (ele is Duct)
                {
                    fs = GetFamilySymbolyByName("标记", "子项 2 - 数字/后缀", "水平带线标记", BuiltInCategory.OST_DuctTags);
                }
                else if (ele is Conduit)
                {
                    fs = GetFamilySymbolyByName("标记", "子项 2 - 竖直标记", "竖直标记", BuiltInCategory.OST_ConduitTags);
                }
                else if (ele is CableTray)
                {
                    fs = GetFamilySymbolyByName("标记", "子项 2 - 竖直标记", "竖直标记", BuiltInCategory.OST_CableTrayTags);
                }
            }
            return fs;
        }

        /// <summary>
        /// 按间距计算打断点
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="frm"></param>
        /// <returns></returns>
        private List<XYZ> GetSplitPoints(XYZ start, XYZ end, FrmSplitPipe frm)
        {
            // Cuts are measured along the straight line from start to end, so curved runs are
            // treated as their chord.
            List<XYZ> lst = new List<XYZ>();
            //方向
            XYZ vec = (end - start).Normalize();
            double m = WelviVio.LIB.NumbericTools.mmToFeet(Convert.ToDouble(string.IsNullOrEmpty(frm.hyTextBox2.Text) ? "3000" : frm.hyTextBox2.Text) * 1000);//间距
            double n = WelviVio.LIB.NumbericTools.mmToFeet(Convert.ToDouble(string.IsNullOrEmpty(frm.hyTextBox3.Text) ? "3000" : frm.hyTextBox3.Text) * 1000);
            double s = (end - start).GetLength();
            // A curve no longer than one spacing, within 0.001, is not cut.
            if ((s - m) > 0.001)
            {
                int cutCount = (int)(s / m);
                // Leftover longer than the minimum: cut at every whole spacing. Example: length
                // 20, spacing 6, minimum 1 gives cutCount 3, remainder 2, cuts at 6, 12 and 18.
                if (s % m > n)
                {
                    for (int i = 1; i <= cutCount; i++)
                    {
                        lst.Add(start + i * vec * m);
                    }
                }
                else if (s % m > 0.01)
                {
                    // Leftover between 0.01 and the minimum: the last cut moves to the middle of
                    // the final stretch. Example: length 20, spacing 6, minimum 3 gives cuts at 6,
                    // 12 and (20 + 12) / 2 = 16.
                    for (int i = 1; i <= cutCount; i++)
                    {
                        if (i == cutCount)
                        {
                            // The midpoint of the span from the second-to-last cut, at (cutCount-1)*m,
                            // to the end at s is start + (s + (cutCount-1)*m)/2 along the direction.
                            lst.Add(start + (s + (cutCount - 1) * m) / 2 * vec);
                        }
                        else
                        {
                            lst.Add(start + i * vec * m);
                        }
                    }
                }
            }
            // If the length is an exact multiple of the spacing (leftover at most 0.01), neither
            // branch runs and the list is empty. Example: length 18 with spacing 6 gives no cuts.
            return lst;
        }

        /// <summary>
        /// 确定当前构建是否为编号标记
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private Boolean DelFamNum(Element e)
        {
            // True only for the six distinct "子项 2" tag names; tags named "子项 1" are not matched,
            // so DeletNum leaves them in place.
            if (e.Name == "子项 2 - 数字/后缀" || e.Name == "子项 2 - 数字/后缀并带线" ||
                        e.Name == "子项 2 - 竖直标记" || e.Name == "子项 2 - 竖直带线标记" ||
                        e.Name == "子项 2 - 水平标记" || e.Name == "子项 2 - 水平带线标记" ||
                        e.Name == "子项 2 - 数字/后缀" || e.Name == "子项 2 - 数字/后缀并带线" ||
                        e.Name == "子项 2 - 竖直标记" || e.Name == "子项 2 - 竖直带线标记" ||
                        e.Name == "子项 2 - 水平标记" || e.Name == "子项 2 - 水平带线标记")
                return true;
            return false;
        }
    }
}
