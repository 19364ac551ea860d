/*
 * Runs as a Revit command that draws HyGPS protection lines as detail curves in the mode chosen in
 * ProtectRangeAddMannerForm. After clearing the selection and passing the view check, Execute
 * loops on the chosen mode. Manual mode repeats rectangle picks, active-view mode draws once, and
 * all-model mode visits each floor plan that ProjectAssingViewCorrect pairs with the starting
 * view. CreateProtectRange finds the elements and draws the curves, one committed transaction per
 * batch; finally rolls back any transaction still started.
 */
using Assist;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using View = Autodesk.Revit.DB.View;

namespace WelviVio.MEP
{
    /// <summary>
    /// 这里展示所有保护线的创建模式
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    public class HyGPSRangeCheck : IExternalCommand
    {
        // 保护线类型是：管井保护线
        private HyRangeCheckMajor ProtectRangeMajors = HyRangeCheckMajor.HyGPS;

        /// <summary>
        /// external command main entry point
        /// </summary>
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            if (commandData == null)
            {
                throw new System.ArgumentNullException(nameof(commandData), "提供的变量为空");
            }
            //获取应用程序
            UIApplication uiApp = commandData.Application;
            //获取当前文档
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            //获取当前文档数据库
            Document doc = uiDoc.Document;
            // Assigned anew on each loop pass, so the finally only ever checks the most recent
            // transaction.
            Transaction trans = null;

            //清除所有所选图元
            RevitVersionFuncs.ClearSelection(uiDoc.Selection);
            //获取允许视图类型
            List<ViewType> listViewNeed = WelviVio.Revit.BradaDor.ListViewNeed(1);
            bool isRight = WelviVio.Revit.BradaDor.ViewCheck(uiApp.ActiveUIDocument, listViewNeed, false, "");
            // When BradaDor.ViewCheck rejects the active view for the list from ListViewNeed(1),
            // the command stops as Cancelled with no dialog shown.
            if (isRight == false)
            {
                return Result.Cancelled;
            }

            try
            {
                ProtectRangeAddMannerForm protectRangeAddMannerForm = new ProtectRangeAddMannerForm();
                DialogResult resultDialogForm = protectRangeAddMannerForm.ShowDialog();
                // Any result other than Cancel carries on with SelectAddManner from the form.
                if (resultDialogForm == DialogResult.Cancel)
                {
                    protectRangeAddMannerForm.Close();
                    return Result.Cancelled;
                }

                CreateProtectRange protectedLine = new CreateProtectRange();
                IList<Element> elemes = new List<Element>();
                View curView;
                bool isFirstView = true;

                // isFirstView stays true in ManualAdd, so the loop repeats picking until an
                // exception leaves it; the two automatic modes set it false after one pass.
                while (isFirstView)
                {
                    trans = new Transaction(doc, "保护线生成");
                    AddManner addManner = protectRangeAddMannerForm.SelectAddManner;
                    switch (addManner)
                    {
                        case AddManner.ManualAdd:

                            trans.Start();
                            curView = doc.ActiveView;
                            // Each rectangle pick is its own committed batch, so earlier picks
                            // remain after a later one ends the command.
                            elemes = protectedLine.GeteElementByRectangle(doc, ProtectRangeMajors);
                            protectedLine.CreatDetailCurve(doc, curView, elemes, ProtectRangeMajors);
                            trans.Commit();

                            break;

                        case AddManner.ActiveViewAutoAdd:

                            trans.Start();
                            curView = doc.ActiveView;
                            // Collects what the active view holds, without picking, and draws into
                            // that same view.
                            elemes = protectedLine.GetElementByView(doc, curView);
                            protectedLine.CreatDetailCurve(doc, curView, elemes, ProtectRangeMajors);
                            trans.Commit();
                            isFirstView = false;

                            break;

                        case AddManner.AllModelAutoAdd:
                            var allFloorPlan = protectedLine.GetFloorPlanViews(doc);
                            // The starting view is both the reference for ProjectAssingViewCorrect
                            // and the view restored after the walk.
                            var firstView = doc.ActiveView;
                            foreach (var item in allFloorPlan)
                            {
                                curView = item;
                                // Non-matching views are skipped before Start, so they open no
                                // transaction; with no match, nothing is drawn.
                                if (ProjectAssingViewCorrect(firstView, curView))
                                {
                                    // The view is switched while no transaction is open, and the
                                    // curves then go into it.
                                    uiApp.ActiveUIDocument.ActiveView = curView;
                                    trans.Start();
                                    IList<Element> elemsTemp = protectedLine.GetElementByView(doc, curView);
                                    protectedLine.CreatDetailCurve(doc, curView, elemsTemp, ProtectRangeMajors);
                                    trans.Commit();
                                }
                            }
                            uiApp.ActiveUIDocument.ActiveView = firstView;
                            isFirstView = false;
                            break;

                        default:
                            break;
                    }
                }

                return Result.Succeeded;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A Revit user cancel counts as Succeeded, and the batches already committed are
                // kept.
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Any other exception returns Failed with its text in message; the finally then
                // rolls back a transaction left started.
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                // Rolls back only a transaction still started, such as the one open when an
                // exception left the loop.
                if (trans != null)
                    if (trans.GetStatus() == TransactionStatus.Started)
                    {
                        trans.RollBack();
                    }
            }
        }

        /// <summary>
        /// Requires both views to have DPART_PROJECT_PHASE and DPART_ORIENTATION_IN_VIEW, all four
        /// values non-empty, and equal values pairwise. For example, a starting view "P1"/"O1"
        /// accepts a plan with "P1"/"O1" and rejects "P2"/"O1". The null tests run first, so
        /// AsString is never reached for a parameter that is missing.
        /// </summary>
        private bool ProjectAssingViewCorrect(View firstView, View curView)
        {
            if ((WelviVio.Revit.RevitElementExtension.GetParameter(firstView, "DPART_PROJECT_PHASE") != null)
                && (WelviVio.Revit.RevitElementExtension.GetParameter(firstView, "DPART_ORIENTATION_IN_VIEW") != null)
                && (WelviVio.Revit.RevitElementExtension.GetParameter(curView, "DPART_PROJECT_PHASE") != null)
                && (WelviVio.Revit.RevitElementExtension.GetParameter(curView, "DPART_ORIENTATION_IN_VIEW") != null)
                && (WelviVio.Revit.RevitElementExtension.GetParameter(firstView, "DPART_PROJECT_PHASE").AsString() != "")
                && (WelviVio.Revit.RevitElementExtension.GetParameter(firstView, "DPART_ORIENTATION_IN_VIEW").AsString() != "")
                && (WelviVio.Revit.RevitElementExtension.GetParameter(curView, "DPART_PROJECT_PHASE").AsString() != "")
                && (WelviVio.Revit.RevitElementExtension.GetParameter(curView, "DPART_ORIENTATION_IN_VIEW").AsString() != "")
                && (WelviVio.Revit.RevitElementExtension.GetParameter(firstView, "DPART_PROJECT_PHASE").AsString() == WelviVio.Revit.RevitElementExtension.GetParameter(curView, "DPART_PROJECT_PHASE").AsString())
                && (WelviVio.Revit.RevitElementExtension.GetParameter(firstView, "DPART_ORIENTATION_IN_VIEW").AsString() == WelviVio.Revit.RevitElementExtension.GetParameter(curView, "DPART_ORIENTATION_IN_VIEW").AsString()))
            {
                return true;
            }
            return false;
        }
    }
}
