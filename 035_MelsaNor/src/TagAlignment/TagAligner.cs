/*
 * Lines up annotation elements in the active Revit view. Execute takes the elements to move from
 * the current selection or from interactive picks, may also pick one reference element, and passes
 * both id sets to ApplyAlignment inside a transaction group. ApplyAlignment removes leaders from
 * both sets in throwaway commits so that SwitchTagsGrigState can wrap each element in an
 * AlignableElement. It then rolls the group back and restarts it, so the real moves land as one
 * undo step. LeftAlign aligns the elements against one another when there is no reference, and
 * OrgAlign aligns them to the single reference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using AlignTag;
using MelsaNor.AlignAll;
using VelbeNex;
using WelviVio.Controls;
using ReferenceUtilities;
using AlignType = MelsaNor.AlignAll.AlignType;
using AlignableElement = AlignTagModels.AlignableElement;
using PlacedElement = ElementPlacement.PlacedElement;

namespace TagAlignment
{
    /// <summary>
    /// Holds only the UI document of the current command; all other state lives in locals and in
    /// the AlignableElement lists passed between methods.
    /// </summary>
    internal class TagAligner
    {
        /// <summary>
        /// Set at the start of every Execute call from the command's active UI document; it is the
        /// source of every selection read, pick and selection reset.
        /// </summary>
        private UIDocument _uiDoc;

        #region 对齐前置图元的方法
        /// <summary>
        /// Returns Succeeded after aligning and Cancelled when the user aborts a pick or chooses
        /// too few elements for distribution. Otherwise it returns Failed with message filled from
        /// the exception, and its catch blocks roll back the transaction group only if
        /// ApplyAlignment had started it.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, AlignType alignType)
        {
            _uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = _uiDoc.Document;
            // The flags bStartSendEsc and enterSendEsc on this object decide how a cancelled
            // reference pick is handled below, and the object is stopped with HookStop on the way
            // out of Execute.
            var selection = new EntQuickSel() { };

            using (TransactionGroup transGroup = new TransactionGroup(doc)) {
                try {
                    ICollection<ElementId> idSel = _uiDoc.Selection.GetElementIds();
                    ICollection<ElementId> idPick = new Collection<ElementId>();
                    bool hasPickIds = false;
                    
                    // Even distribution needs at least three elements because LeftAlign keeps the
                    // first and last in place and divides their span by Count - 1; these modes
                    // never take a reference pick, so idPick stays empty.
                    if (alignType == AlignType.Horizontally || alignType == AlignType.Vertically) {
                        if (idSel.Count == 0) {
                            // With nothing preselected the user picks the elements to move, and
                            // hasPickIds records this so the selection is not restored to those
                            // picks at the end.
                            var picks = _uiDoc.Selection.PickObjects(ObjectType.Element, @"选择标记，右键完成选择");
                            idSel = ElementIdCollector.GetElementIds(doc, picks);
                            hasPickIds = true;
                            _uiDoc.Selection.SetElementIds(idSel);
                        }
                        if (idSel.Count < 3) {
                            BelbeTec.Show(@"进行淆乱整理元素数量至少为3个");
                            return Result.Cancelled;
                        }
                    }
                    else {
                        // 如果没有选择元素
                        if (idSel.Count == 0) {
                            // Same fallback as in the distribution branch: the picked elements
                            // become the ones to align.
                            hasPickIds = true;
                            var reference = _uiDoc.Selection.PickObjects(ObjectType.Element, @"选择前置参照图元，右键完成选择");
                            idSel = ElementIdCollector.GetElementIds(doc, reference);
                            _uiDoc.Selection.SetElementIds(idSel);
                        }

                        // refer becomes the single reference element; if it stays null, idPick
                        // ends up without a reference and ApplyAlignment aligns the selection
                        // against itself.
                        Reference refer = null;
                        try {
                            selection.bStartSendEsc = true;
                                refer = _uiDoc.Selection.PickObject(ObjectType.Element, @"点击要执行对齐操作的标记");
                                selection.bStartSendEsc = false;
                            
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException) {
                            // A cancel while enterSendEsc is set is treated as finishing without a
                            // reference, so the flag is reset and alignment goes ahead; any other
                            // cancel ends the command as Cancelled.
                            selection.bStartSendEsc = false;
                            if (selection.enterSendEsc) {
                                selection.enterSendEsc = false;
                            }
                            else {
                                selection.HookStop();
                                return Result.Cancelled;
                            }
                        }
                        catch (Exception) {
                            // Any other error during this pick also cancels rather than fails, and
                            // message is left untouched.
                            selection.bStartSendEsc = false;
                            selection.HookStop();
                            return Result.Cancelled;
                        }

                        // Holds zero or one reference, so idPick is built from at most the one
                        // picked element.
                        IList<Reference> pickRefers = new List<Reference>();
                        if (refer != null) {
                            pickRefers.Add(refer);
                        }
                        idPick = ElementIdCollector.GetElementIds(doc, pickRefers);
                        // The selection now shows the reference rather than the elements being
                        // aligned.
                        _uiDoc.Selection.SetElementIds(idPick);
                    }

                    // ApplyAlignment starts and assimilates transGroup itself; if it throws, the
                    // catch blocks below roll the group back.
                    ApplyAlignment(alignType, transGroup, idSel, doc, idPick);
                    // After interactive picking the selection is replaced by a list holding only
                    // InvalidElementId instead of the picked ids; otherwise the user's original
                    // preselection is put back.
                    if (hasPickIds) {
                        idSel = new List<ElementId>() {ElementId.InvalidElementId};
                    }
                    _uiDoc.Selection.SetElementIds(idSel);
                    selection.HookStop();
                    return Result.Succeeded;
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException) { //在选择时取消选择的操作
                    // HasStarted guards the rollback because a pick can be cancelled before
                    // ApplyAlignment has started the group.
                    if (transGroup.HasStarted()) {
                        transGroup.RollBack();
                    }
                    selection.HookStop();
                    return Result.Cancelled;
                }
                catch (ErrorMessageException errorMessageException) {
                    message = errorMessageException.Message;
                    if (transGroup.HasStarted()) {
                        transGroup.RollBack();
                    }
                    selection.HookStop();
                    return Result.Failed;
                }
                catch (Exception ex) {
                    // Unexpected errors end up here, including the one thrown when an id has no
                    // element in SwitchTagsGrigState, and their text goes back to Revit through
                    // message.
                    message = ex.Message;
                    if (transGroup.HasStarted()) {
                        transGroup.RollBack();
                    }
                    selection.HookStop();
                    return Result.Failed;
                }
            }
        }
        #endregion

        #region 窗体点击对齐按钮后执行的操作
        /// <summary>
        /// 窗体点击对齐按钮后执行的操作
        /// </summary>
        /// <param name="type">枚举值表示八种对齐方式: 左对齐,右对齐,上对齐,下对齐,水平中对齐,垂直中对齐,垂直平均对齐,水平平均对齐</param>
        /// <param name="transGroup">事务组，对齐操作合并为一次撤销</param>
        /// <param name="idSel">待对齐的图元ID</param>
        /// <param name="doc">当前文档</param>
        /// <param name="idPickTag">点选的参照标记ID，可为空</param>
        public void ApplyAlignment(AlignType type, TransactionGroup transGroup, ICollection<ElementId> idSel, Document doc, ICollection<ElementId> idPickTag)
        {

            // One Transaction object is started three times: twice for the temporary leader
            // changes, each committed inside SwitchTagsGrigState, and once for the real moves.
            using (Transaction transAction = new Transaction(doc)) {

                string transactName = TransactName(type); // 获得对齐方式名称
                // The group wraps the two temporary commits so they can be undone together.
                transGroup.Start(transactName);
                transAction.Start(@"SwitchIndependentState");

                var grigTags = SwitchTagsGrigState(doc, transAction, idSel);

                transAction.Start(@"SwitchIndependentState");
                
                //方法的意义是将参照元素转为自定义的类型对象
                var grigOrgTags = SwitchTagsGrigState(doc, transAction, idPickTag);

                // Rolling the group back undoes both leader-removal commits and restores the
                // leaders, while the AlignableElement lists built in the meantime are kept for the
                // moves.
                transGroup.RollBack();
                // Restarting under the same name makes the moves and their single commit one undo
                // entry after Assimilate.
                transGroup.Start(transactName);
                transAction.Start(transactName);

                // No reference means mutual alignment, and exactly one reference means aligning to
                // it. With more than one reference, or nothing to align, no element moves and the
                // empty transaction is still committed.
                if (grigTags.Count > 0 && grigOrgTags.Count == 0) {
                    LeftAlign(grigTags, type, doc);
                }
                else if (grigTags.Count > 0 && grigOrgTags.Count == 1) {
                    OrgAlign(grigTags, grigOrgTags, type, doc);
                }

                transAction.Commit();
                transGroup.Assimilate();
            }
        }
        #endregion

        #region 用于对齐前的置格式操作
        /// <summary>
        /// 用于对齐前的置格式操作,将Revit中标记转换为自定义的类型对象
        /// </summary>
        /// <param name="doc">当前文档</param>
        /// <param name="transAction">事务</param>
        /// <param name="idSel">给定的Revit图元标记</param>
        /// <returns>返回自定义类型对象列表</returns>
        private List<AlignableElement> SwitchTagsGrigState(Document doc, Transaction transAction, ICollection<ElementId> idSel)
        {
            // Each element is wrapped in a PlacedElement with an optional offset from tag head to
            // leader end; only spatial element tags record that offset.
            List<PlacedElement> tags = new List<PlacedElement>();

            foreach (var id in idSel) {

                // GetElement returns null for an id with no element, and the following GetType
                // call then throws, which Execute reports as Failed.
                var element = doc.GetElement(id);
                //对独立标记、文字注释、门窗标记、房间标记进行赋值临时无引线操作
                if (element.GetType() == typeof(IndependentTag)) {
                    IndependentTag orgTag = element as IndependentTag;
                    if (orgTag.HasLeader)
                        orgTag.HasLeader = false;
                    tags.Add(new PlacedElement(element, null));
                }
                else if (element.GetType() == typeof(TextNote)) {
                    (element as TextNote).RemoveLeaders();
                    tags.Add(new PlacedElement(element, null));
                }
                else if (element.GetType().IsSubclassOf(typeof(SpatialElementTag))) {
                    SpatialElementTag orgTag = element as SpatialElementTag;
                    XYZ orgTag_leaderEndDiff = null;
                    if (orgTag.HasLeader) {
                        // The offset is taken before HasLeader is turned off; for example, head
                        // (10, 5, 0) and leader end (12, 3, 0) give (2, -2, 0).
                        orgTag_leaderEndDiff = orgTag.LeaderEnd - orgTag.TagHeadPosition;    // 标记头位置到引线尾的偏差
                        orgTag.HasLeader = false;
                    }
                    tags.Add(new PlacedElement(element, orgTag_leaderEndDiff));
                }
                else {
                    // Other element kinds are left unchanged but still take part in the alignment.
                    tags.Add(new PlacedElement(element, null));
                }
            }

            var failHandingOption = transAction.GetFailureHandlingOptions();
            // The commit runs with failure handling through TemporaryCommitPreprocessor and ends
            // the transaction, so ApplyAlignment can start it again.
            failHandingOption.SetFailuresPreprocessor(new TemporaryCommitPreprocessor());
            transAction.Commit(failHandingOption);

            // The wrappers are created only after the commit, once the leader changes are in the
            // document.
            List<AlignableElement> modelTags = new List<AlignableElement>();
            foreach (var tagL in tags) {
                modelTags.Add(new AlignableElement(tagL));
            }
            return modelTags;
        }
        #endregion

        #region 对齐后的位移方法
        /// <summary>
        /// 对齐后位移方法
        /// </summary>
        private void LeftAlign(List<AlignableElement> grigTags, AlignType type, Document doc)
        {
            AlignableElement tagPoint;
            double average;
            double unit;
            int order;
            switch (type) {
                case AlignType.Left:
                    // The smallest left X wins, and each element's left point moves to that X at
                    // its own Y.
                    tagPoint = grigTags.OrderBy(tagL => tagL.GetLeftPoint().X).FirstOrDefault();
                    foreach (var tagL in grigTags) {
                        XYZ pointLeft = new XYZ(tagPoint.GetLeftPoint().X, tagL.GetLeftPoint().Y, 0);
                        tagL.AlignTo(pointLeft, AlignType.Left);
                    }

                    break;
                case AlignType.Right:
                    // The largest right X is the target line for every right point.
                    tagPoint = grigTags.OrderByDescending(tagL => tagL.GetRightPoint().X).FirstOrDefault();
                    foreach (var tagL in grigTags) {
                        XYZ pointRight = new XYZ(tagPoint.GetRightPoint().X, tagL.GetRightPoint().Y, 0);
                        tagL.AlignTo(pointRight, AlignType.Right);
                    }

                    break;
                case AlignType.Up:
                    // Up takes the highest Y among the right points as the target line.
                    tagPoint = grigTags.OrderByDescending(tagL => tagL.GetRightPoint().Y).FirstOrDefault();
                    foreach (var tagL in grigTags) {
                        XYZ pointUp = new XYZ(tagL.GetRightPoint().X, tagPoint.GetRightPoint().Y, 0);
                        tagL.AlignTo(pointUp, AlignType.Up);
                    }

                    break;
                case AlignType.Down:
                    // Down takes the lowest Y among the down points.
                    tagPoint = grigTags.OrderBy(tagL => tagL.GetDownPoint().Y).FirstOrDefault();
                    foreach (var tagL in grigTags) {
                        XYZ pointDown = new XYZ(tagL.GetDownPoint().X, tagPoint.GetDownPoint().Y, 0);
                        tagL.AlignTo(pointDown, AlignType.Down);
                    }

                    break;
                case AlignType.Center:
                    var orderedTags = grigTags.OrderBy(tagL => tagL.GetRightPoint().X).ToList();
                    var lastTag = orderedTags.Last();
                    var firstTag = orderedTags.First();
                    // Midpoint of the outermost centers, with outermost judged by right-point X;
                    // for example, center X 2 for the first and 10 for the last sends every center
                    // to X 6.
                    average = (lastTag.GetCenter().X + firstTag.GetCenter().X) / 2;
                    foreach (var tagL in orderedTags) {
                        XYZ pointCenter = new XYZ(average, tagL.GetCenter().Y, 0);
                        tagL.AlignTo(pointCenter, AlignType.Center);
                    }

                    break;
                case AlignType.Middle:
                    // Same as Center on the Y axis, with the order taken from right-point Y.
                    var orderedTags_y = grigTags.OrderBy(tagL => tagL.GetRightPoint().Y).ToList();
                    var lastTag_y = orderedTags_y.Last();
                    var firstTag_y = orderedTags_y.First();
                    var average_y = (lastTag_y.GetCenter().Y + firstTag_y.GetCenter().Y) / 2;
                    foreach (var tagL in orderedTags_y) {
                        XYZ pointMiddle = new XYZ(tagL.GetCenter().X, average_y, 0);
                        tagL.AlignTo(pointMiddle, AlignType.Middle);
                    }

                    break;
                case AlignType.Vertically:
                    var orderedTags_V = grigTags.OrderBy(tagL => tagL.GetRightPoint().Y).ToList();
                    var lastTag_Vy = orderedTags_V.Last();
                    var firstTag_Vy = orderedTags_V.First();
                    // Step between neighbours, which is safe from a zero divisor because Execute
                    // demands three elements. For example, first and last center Y of 0 and 6 with
                    // three elements give a step of 3 and targets 0, 3 and 6.
                    var unit_V = (lastTag_Vy.GetCenter().Y - firstTag_Vy.GetCenter().Y) / (grigTags.Count - 1);
                    order = 0;
                    foreach (var tagL in orderedTags_V) {
                        XYZ pointMiddle =
                            new XYZ(tagL.GetCenter().X, firstTag_Vy.GetCenter().Y + order * unit_V, 0);
                        tagL.AlignTo(pointMiddle, AlignType.Vertically);
                        // order follows the sorted list, so the nth element after the first goes n
                        // steps above it.
                        order++;
                    }

                    break;
                case AlignType.Horizontally:
                    var orderedTags_H = grigTags.OrderBy(tagL => tagL.GetRightPoint().X).ToList();
                    var lastTag_VH = orderedTags_H.Last();
                    var firstTag_VH = orderedTags_H.First();
                    // For example, centers at X 0, 2 and 10 give a step of 5, which moves the
                    // middle one to 5 while the ends stay.
                    unit = (lastTag_VH.GetCenter().X - firstTag_VH.GetCenter().X) / (grigTags.Count - 1);
                    order = 0;
                    foreach (var tagL in orderedTags_H) {
                        XYZ pointMiddle = new XYZ(firstTag_VH.GetCenter().X + order * unit, tagL.GetCenter().Y,
                            0);
                        tagL.AlignTo(pointMiddle, AlignType.Horizontally);
                        order++;
                    }

                    break;
            }

        }

        /// <summary>
        /// Aligns every element to the single reference's edge or center; with one reference, each
        /// ordering call simply returns it. The distribute and untangle types have no branch here,
        /// so nothing moves for them.
        /// </summary>
        private void
            OrgAlign(List<AlignableElement> grigTags, List<AlignableElement> grigOrgTags, AlignType type, Document doc)
        {
            if (@type == AlignType.Left) // 左对齐
            {
                var tagPoint = grigOrgTags.OrderBy(tagL => tagL.GetLeftPoint().X).FirstOrDefault();
                foreach (var tagL in grigTags)  // 循环预选择的自定义类型对象
                {
                    XYZ pointLeft = new XYZ(tagPoint.GetLeftPoint().X, tagL.GetLeftPoint().Y, 0);
                    tagL.AlignTo(pointLeft, AlignType.Left);
                }
            }
            else if (type == AlignType.Right) // 右对齐
            {
                var tagPoint = grigOrgTags.OrderByDescending(tagL => tagL.GetRightPoint().X).FirstOrDefault();
                foreach (var tagL in grigTags) {
                    XYZ pointRight = new XYZ(tagPoint.GetRightPoint().X, tagL.GetRightPoint().Y, 0);
                    tagL.AlignTo(pointRight, AlignType.Right);
                }
            }
            else if (type == AlignType.Up) // 上对齐
            {
                var tagPoint = grigOrgTags.OrderByDescending(tagL => tagL.GetRightPoint().Y).FirstOrDefault();
                foreach (var tagL in grigTags) {
                    XYZ pointUp = new XYZ(tagL.GetRightPoint().X, tagPoint.GetRightPoint().Y, 0);
                    tagL.AlignTo(pointUp, AlignType.Up);
                }
            }
            else if (type == AlignType.Down) // 下对齐
            {
                var tagPoint = grigOrgTags.OrderBy(tagL => tagL.GetDownPoint().Y).FirstOrDefault();
                foreach (var tagL in grigTags) {
                    XYZ pointDown = new XYZ(tagL.GetDownPoint().X, tagPoint.GetDownPoint().Y, 0);
                    tagL.AlignTo(pointDown, AlignType.Down);
                }
            }
            else if (type == AlignType.Center) // 水平中对齐
            {
                // Center uses the reference's center X, not its right point.
                var x = grigOrgTags.OrderBy(tagL => tagL.GetRightPoint().X).ToList().FirstOrDefault().GetCenter().X;
                foreach (var tagL in grigTags) {
                    XYZ pointCenter = new XYZ(x, tagL.GetCenter().Y, 0);
                    tagL.AlignTo(pointCenter, AlignType.Center);
                }
            }
            else if (type == AlignType.Middle) // 垂直中对齐
            {
                // Middle likewise uses the reference's center Y.
                var y = grigOrgTags.OrderBy(tagL => tagL.GetRightPoint().Y).ToList().FirstOrDefault().GetCenter().Y;
                foreach (var tagL in grigTags) {
                    XYZ pointMiddle = new XYZ(tagL.GetCenter().X, y, 0);
                    tagL.AlignTo(pointMiddle, AlignType.Middle);
                }
            }
        }
        #endregion

        #region 获得对齐类型的字符串表达
        /// <summary>
        /// 根据枚举值获得对齐方式名称的字符串表达
        /// </summary>
        /// <param name="type">枚举类常量</param>
        /// <returns>返回的是每一种排列方式对应的字符串</returns>
        private string TransactName(AlignType type)
        {
            // Names the transaction group and its undo entry; a type not listed in the switch
            // keeps this empty string.
            string transactName = "";
            switch (type) {
                case AlignType.Left:
                    transactName = @"左对齐";
                    break;
                case AlignType.Right:
                    transactName = @"右对齐";
                    break;
                case AlignType.Up:
                    transactName = @"上对齐";
                    break;
                case AlignType.Down:
                    transactName = @"下对齐";
                    break;
                case AlignType.Center:
                    transactName = @"水平中对齐";
                    break;
                case AlignType.Middle:
                    transactName = @"垂直中对齐";
                    break;
                case AlignType.Vertically:
                    transactName = @"垂直平均对齐";
                    break;
                case AlignType.Horizontally:
                    transactName = @"水平平均对齐";
                    break;
                case AlignType.UntangleVertically:
                    transactName = @"垂直淆乱整理";
                    break;
                case AlignType.UntangleHorizontally:
                    transactName = @"水平淆乱整理";
                    break;
            }

            return transactName;
        }
        #endregion
    }
}
