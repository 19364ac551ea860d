/*
 * Runs as a Revit command that draws HyDQ protection lines as detail curves in one of three modes
 * chosen in ProtectRangeAddMannerForm. It first clears the selection and checks the active view.
 * Execute then loops over the chosen mode. Manual rectangle picks repeat, the active-view mode
 * runs once, and the whole-model mode walks every floor plan that ProjectAssingViewCorrect pairs
 * with the starting view. CreateProtectRange supplies the elements and draws the curves. Each
 * batch gets its own transaction, which is committed, and finally rolls back one left open.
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
    public class HyDQRangeCheck : IExternalCommand
    {
        public HyDQRangeCheck()
        {
            // 保护线类型是：电气安全距离
            ProtectRangeMajors = HyRangeCheckMajor.HyDQ;
        }

        /// <summary>
        /// Set in the constructor and passed both to the rectangle pick and to curve creation.
        /// </summary>
        private HyRangeCheckMajor ProtectRangeMajors;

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
            // Declared outside try so the finally can reach it; a new one is made on each loop
            // pass, so the finally sees only the latest.
            Transaction trans = null;

            //清除所有所选图元
            RevitVersionFuncs.ClearSelection(uiDoc.Selection);
            //获取允许视图类型
            List<ViewType> listViewNeed = WelviVio.Revit.BradaDor.ListViewNeed(1);
            bool isRight = WelviVio.Revit.BradaDor.ViewCheck(uiApp.ActiveUIDocument, listViewNeed, false, "");
            // A rejected view ends the command before any dialog or transaction.
            if (isRight == false)
            {
                return Result.Cancelled;
            }

            try
            {
                ProtectRangeAddMannerForm protectRangeAddMannerForm = new ProtectRangeAddMannerForm();
                DialogResult resultDialogForm = protectRangeAddMannerForm.ShowDialog();
                // Only Cancel stops here; any other dialog result goes on with the form's
                // SelectAddManner.
                if (resultDialogForm == DialogResult.Cancel)
                {
                    protectRangeAddMannerForm.Close();
                    return Result.Cancelled;
                }

                CreateProtectRange protectedLine = new CreateProtectRange();
                IList<Element> elemes = new List<Element>();
                View curView;
                bool isFirstView = true;

                // ManualAdd never clears isFirstView, so picking repeats and the loop is left only
                // through an exception; the two automatic modes clear it after one pass.
                while (isFirstView)
                {
                    trans = new Transaction(doc, "保护线生成");
                    AddManner addManner = protectRangeAddMannerForm.SelectAddManner;
                    switch (addManner)
                    {
                        case AddManner.ManualAdd:

                            trans.Start();
                            curView = doc.ActiveView;
                            // Each pick is committed on its own, so curves from earlier picks
                            // remain when a later pick ends the command.
                            elemes = protectedLine.GeteElementByRectangle(doc, ProtectRangeMajors);
                            protectedLine.CreatDetailCurve(doc, curView, elemes, ProtectRangeMajors);
                            trans.Commit();
                            break;

                        case AddManner.ActiveViewAutoAdd:

                            trans.Start();
                            curView = doc.ActiveView;
                            // Takes the elements found in the active view with no picking, then
                            // draws once and leaves the loop.
                            elemes = protectedLine.GetElementByView(doc, curView);
                            protectedLine.CreatDetailCurve(doc, curView, elemes, ProtectRangeMajors);
                            isFirstView = false;
                            trans.Commit();
                            break;

                        case AddManner.AllModelAutoAdd:
                            var allFloorPlan = protectedLine.GetFloorPlanViews(doc);
                            // The starting view is kept so the user is returned to it after the
                            // walk, and it serves as the reference for matching.
                            var firstView = doc.ActiveView;
                            foreach (var item in allFloorPlan)
                            {
                                curView = item;
                                // Views that fail the match are skipped without starting the
                                // transaction; when none match, nothing is drawn.
                                if (ProjectAssingViewCorrect(firstView, curView))
                                {
                                    // The view is made active before Start, while no transaction
                                    // is open, and the curves are drawn into that view.
                                    uiApp.ActiveUIDocument.ActiveView = curView;
                                    trans.Start();
                                    IList<Element> elemetTemp = protectedLine.GetElementByView(doc, curView);
                                    protectedLine.CreatDetailCurve(doc, curView, elemetTemp, ProtectRangeMajors);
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
                // A Revit user cancel ends the command as Succeeded, so whatever earlier passes
                // committed is kept.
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
                // Rolls back only one still started when the try block exits (none is when no view matched).
                if (trans != null)
                    if (trans.GetStatus() == TransactionStatus.Started)
                    {
                        trans.RollBack();
                    }
            }
        }

        /// <summary>
        /// True only when both views carry both parameters, none of the four values is empty, and
        /// phase and orientation match pairwise. Example: a first view with "P1"/"O1" and a current
        /// view with "P1"/"O1" gives true. A current view with "P1"/"O2", or one that lacks
        /// DPART_PROJECT_PHASE, gives false. The null checks come first, so AsString is called only
        /// on parameters already found.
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
