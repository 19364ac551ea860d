/*
 * Runs a duct alignment command. It first checks authorization and the view type, then shows a
 * DuctRoundBeamForm dialog. After that it loops, opening one transaction per pass and calling
 * AlignmentDucts.AlignDuctSet with the dialog's alignment type, user-data flag, height and
 * selection type. The loop ends only through a return or an exception; a cancelled pick arrives as
 * OperationCanceledException and ends the command as Succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using Assist;
using System.Windows.Forms;
using Autodesk.Revit.Exceptions;

namespace WelviVio.HVAC
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class DuctAlignmentAndRoungBeam : IExternalCommand
    {

        public Result Execute(ExternalCommandData commandData, ref string message,
        Autodesk.Revit.DB.ElementSet elements)
        {
            // When authorization for the duct module is refused, the command fails before any view
            // check or dialog.
            if (!LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(LIB.EMIModuleType.Duct))
            { return Result.Failed; }
            Transaction tran = null;
            if (null == commandData) { throw new System.ArgumentNullException("commandData"); }

            UIDocument uiDoc = commandData.Application.ActiveUIDocument;
            Document doc = uiDoc.Document;
            Autodesk.Revit.UI.Selection.Selection sel = uiDoc.Selection;

            List<ViewType> wantedViewTypeList = BradaDor.ListViewNeed(PublicEnumerator.AllViewCanDrawHVAC);
            if (!BradaDor.ViewCheck(uiDoc, wantedViewTypeList, false, ""))
            {
                return Result.Cancelled;
            }
            try
            {
                DuctRoundBeamForm UCDucts = new DuctRoundBeamForm();

                if (UCDucts.ShowDialog() != DialogResult.OK)
                {

                    return Result.Succeeded;
                }
                // From here the allowed list holds only 3D views, and it is used only by the
                // selection type 2 check inside the loop.
                wantedViewTypeList = BradaDor.ListViewNeed(PublicEnumerator.Only3DView);
                while (true)
                {
                    // Selection type 2 needs a 3D view; this is checked again on every pass, and a
                    // view that does not qualify ends the command as Succeeded after a notice.
                    if (UCDucts.nselType == 2)
                    {
                        if (!BradaDor.ViewCheck(uiDoc, wantedViewTypeList, false, ""))
                        {
                            WelviVio.Controls.BelbeTec.Information(
                                "绘制偏心边请切换至三维视图"
                            );
                            return Result.Succeeded;
                        }
                    }
                    RevitVersionFuncs.ClearSelection(sel);

                    string strDuctalignment
                        = "风道偏心";

                    tran = new Transaction(doc, strDuctalignment);
                    tran.Start();

                    //风道偏心对象
                    AlignmentDucts HVACPD = new AlignmentDucts(doc, sel);
                    HVACPD.AlignDuctSet(UCDucts.alignmentType, UCDucts.isUserDate, UCDucts.height, UCDucts.nselType
                        );

                    // Each pass is committed on its own, so alignments from earlier passes stay
                    // when a later pick is cancelled.
                    tran.Commit();
                }

            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                //可忽略的错误弹出后点击取消将被放弃
                string message0 = ex.Message;
                // Only this exception, on version "2020" with that message text, counts as
                // success; every other exception returns Cancelled and leaves message unset.
                if (RevitVersion.GetVersionNumber(doc) == 
                    "2020" 
                    && message0.Contains(
                    "无法在平面 " 
                    ))
                {
                    return Result.Succeeded;
                }
                return Result.Cancelled;
            }
            finally
            {
                // tran is still null when the failure came before the first pass, such as in the
                // dialog; a committed pass no longer has Started status, so only an interrupted
                // pass is rolled back.
                if (tran != null)
                {

                    //出错后善后处理
                    if (TransactionStatus.Started == tran.GetStatus())
                    {
                        tran.RollBack();

                    }
                }
            }
        }


    }
}
