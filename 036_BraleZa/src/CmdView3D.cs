/*
 * Opens a 3D view named "#Show Element", creating it as an isometric view when no View3D of that
 * name exists, and shows the ShowDlgApp.MyWindow form beside it. The name ties the parts together:
 * CreateView looks it up, the creation branch assigns it, and the ViewActivating handler closes
 * the form when a view with any other name is activated. A DocumentChanged handler keeps the
 * form's tvByCategory and tvByLevel trees in step with the model by removing nodes whose tagged
 * element was deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using WelviVio.LIB;
using View = Autodesk.Revit.DB.View;

namespace BraleZa
{
    //3维视图：新建一个3维填充视图
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class CmdView3d : Assist.HYCommandManual
    {
        protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
        {
            // Floor plans, ceiling plans, elevations and 3D views are accepted as starting views;
            // anything else ends the command as failed.
            if (SwitchView.SetUsableView(
                CmdViewType.FloorPlan | CmdViewType.CeilingPlan | CmdViewType.Elevation | CmdViewType.ThreeD,
                cmdData) != Result.Succeeded)
            {
                return Result.Failed;
            }

            //截取部分构件图元
            try
            {
                Document doc = cmdData.Application.ActiveUIDocument.Document;
                // The activation handler is attached before the switch below, so activating "#Show
                // Element" itself passes through the handler without closing the form.
                cmdData.Application.ViewActivating += new EventHandler<ViewActivatingEventArgs>(
                    WpfToolControl_ViewActivatingChangedEvent
                    );

                // CreateView only searches; null means the document has no View3D named "#Show
                // Element" yet.
                View3D view3D = CreateView(doc);
                if (view3D == null)
                {
                    // A failure anywhere in finding the 3D view family type, creating the view,
                    // naming it or copying the detail level rolls the whole transaction back.
                    Transaction tran = new Transaction(doc, "NewView3d");
                    tran.Start();
                    try
                    {
                        ViewFamilyType vft = (from v in new FilteredElementCollector(doc).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                                              where ViewFamily.ThreeDimensional == v.ViewFamily
                                              select v).FirstOrDefault();
                        view3D = View3D.CreateIsometric(doc, vft.Id);
                        view3D.Name = "#Show Element";
                        // The detail level is read from the view that is still active, so the new
                        // 3D view opens at the same detail as the plan or elevation the command
                        // started from.
                        view3D.DetailLevel = cmdData.Application.ActiveUIDocument.ActiveView.DetailLevel;
                        tran.Commit();
                    }
                    catch
                    {
                        tran.RollBack();
                    }
                }
                cmdData.Application.ActiveUIDocument.ActiveView = view3D;

                try
                {
                    // DocumentChanged is subscribed only after ShowForm returns; if showing the
                    // form throws, a message box reports it and this handler is not attached.
                    ShowDlgApp.MyWindow.ShowForm(cmdData.Application);
                    cmdData.Application.Application.DocumentChanged += new EventHandler<Autodesk.Revit.DB.Events.DocumentChangedEventArgs>(
                            Application_DocumentChangedEvent
                        );
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, Resource.strMessageBoxCaption);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Resource.strMessageBoxCaption);
            }
            return base.HYExcute(cmdData, ref message, elements);
        }
        //当文档有变化时的触发的事件
        void Application_DocumentChangedEvent(object sender, Autodesk.Revit.DB.Events.DocumentChangedEventArgs e)
        {
            // Deletions take priority: when any element was deleted, the modified ids of the same
            // change are not examined. Each deleted id is searched for under every root node of
            // both trees.
            if (e.GetDeletedElementIds().Count > 0)
            {
                foreach (ElementId id in e.GetDeletedElementIds())
                {
                    foreach (TreeNode node in ShowDlgApp.MyWindow.m_MyForm.tvByCategory.Nodes)
                    {
                        FindExistElementAndRemove(node, id);
                    }
                    foreach (TreeNode node in ShowDlgApp.MyWindow.m_MyForm.tvByLevel.Nodes)
                    {
                        FindExistElementAndRemove(node, id);
                    }
                }
            }
            else if (e.GetModifiedElementIds().Count > 0)
            {
                foreach (ElementId id in e.GetModifiedElementIds())
                {
                    View view = e.GetDocument().GetElement(id) as View;
                }
            }
        }
        //查找treenode树行中是否有一个指定的Id节点，如果有删除它
        private void FindExistElementAndRemove(TreeNode node, ElementId id)
        {
            if (node != null)
            {
                // Only nodes tagged with an Element are tested. If reading the tagged element's Id
                // throws, the node is removed anyway, so such stale entries also leave the tree.
                if (node.Tag != null && node.Tag is Element)
                {
                    Element e = node.Tag as Element;
                    try
                    {
                        if (e.Id == id)
                            node.Remove();
                    }
                    catch
                    {
                        node.Remove();
                    }
                }
                // Children are searched recursively, so an element nested at any depth below a
                // root node is found.
                foreach (TreeNode childNode in node.Nodes)
                {
                    FindExistElementAndRemove(childNode, id);
                }
            }
        }
        //查找treenode树行中是否有一个指定的Id节点，如果有设置它的勾选状态
        private void FindExistElementAndSet(TreeNode node, ElementId id, bool bRet)
        {
            if (node != null)
            {
                if (node.Tag != null && node.Tag is Element)
                {
                    Element e = node.Tag as Element;
                    try
                    {
                        if (e.Id == id)
                            node.Checked = bRet;
                    }
                    catch
                    {
                        node.Checked = bRet;
                    }
                }
                foreach (TreeNode childNode in node.Nodes)
                {
                    FindExistElementAndSet(childNode, id, bRet);
                }
            }
        }
        /// <summary>
        /// Runs before each view change; any target view with a different name closes the form, so
        /// the form stays open only while "#Show Element" is the active view.
        /// </summary>
        private void WpfToolControl_ViewActivatingChangedEvent(object sender, Autodesk.Revit.UI.Events.ViewActivatingEventArgs e)
        {
            //如果不是指定的这个View3d则关闭窗体
            if (e.NewActiveView.Name != "#Show Element")
            {
                ShowDlgApp.MyWindow.CloseForm();
            }
        }
        // 查找已有的3D视图
        private static View3D CreateView(Document document)
        {
            View3D viewTakeOffIso = null;
            FilteredElementCollector collector = new FilteredElementCollector(document);
            collector.OfClass(typeof(View3D));
            foreach (Element viewElem in collector.ToElements())
            {
                // The match is an exact, case-sensitive string comparison, and the first View3D
                // found with that name is returned.
                if (viewElem.Name == "#Show Element")
                {
                    viewTakeOffIso = viewElem as View3D;
                    break;
                }
            }
            return viewTakeOffIso;
        }
    }
}
