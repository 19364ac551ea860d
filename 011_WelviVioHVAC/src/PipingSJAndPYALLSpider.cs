/*
 * Runs an interactive Revit command that offsets or reconnects pipes, ducts, conduits and cable
 * trays, reading mode, distance and angle from a modeless FormRoundBeamUseHand window. Execute
 * loops, one transaction per pass, until a pick is cancelled while the form's EscFlag is set. In
 * batch mode GetPipeGroupAttributes groups the picked pipes by the fitting they meet, and
 * SJTWOALINGNEW, SJTHREE, SJTWOALING and SJONE split, move and reconnect them while rewriting the
 * shared group list and id list. Otherwise one pick goes to ProcessPipe, ProcessDuct,
 * ProcessConduit or ProcessCableTray; the framework, val and forceRightAngle fields, reset per
 * pick and passed by ref to helpers, carry results into the DrawPlain and DrawPlainGroup repeats.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Assist;
using WelviVio.Module.LIB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using WelviVio.HVAC.DuctSideAirVent;
namespace WelviVio.HVAC
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for the command; Execute and the
    /// Process methods start, commit and roll back their own Transaction objects, and the
    /// SubTransactions used for splitting rely on one of those being started.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class PipingSJAndPYALLSpider : IExternalCommand
    {
        /// <summary>
        /// Created once in Execute and shared by the first pick of each pass, the batch PickObjects
        /// call and the repeat picks in DrawPlain and DrawPlainGroup. Its bSelVert flag is
        /// rewritten before every first pick, so any later user of this filter sees the value set
        /// for the current pass.
        /// </summary>
        ISelectionFilter m_selectionFilter;
        /// <summary>
        /// Magnitude shared with the NewPipePIANYI helpers through ref arguments. Execute sets it
        /// to 0 before each first pick; DrawPlain and DrawPlainGroup read whatever the first
        /// operation of the pass left here and apply it as +framework or -framework, depending on
        /// which side of the first element the new element lies.
        /// </summary>
        private double framework;
        /// <summary>
        /// Direction shared with the helpers through ref arguments and reset to XYZ.Zero before
        /// each first pick. The repeat methods compare the horizontal direction from the first pick
        /// to the new element's projection against it with IsAlmostEqualTo to choose the sign of
        /// the repeat offset.
        /// </summary>
        private XYZ val;
        /// <summary>
        /// Reset to false before each first pick and passed by ref to the helpers; while it is
        /// true, every repeat in DrawPlain and DrawPlainGroup replaces the form's angle with
        /// Math.PI / 2.
        /// </summary>
        private bool forceRightAngle;

        #region HasElbowFamily
        /// <summary>
        /// Reports whether the element's type resolves to a family symbol for its bend. Pipes and
        /// ducts read the part of the first Elbows rule in their type's routing preferences;
        /// conduits read the type's default bend parameter and cable trays its default horizontal
        /// bend parameter. The result starts true, so elements of any other class pass. For pipes
        /// and ducts an exception from GetRule or the lookup is caught and counts as false; the
        /// conduit and cable tray branches have no try block, so their exceptions reach Execute's
        /// catch.
        /// </summary>
        bool HasElbowFamily(Element element)
        {
            bool b = true;
            if (element is Pipe)
            {
                var rpm = (element as Pipe).PipeType.RoutingPreferenceManager;
                try
                {
                    // Index 0 is the first elbow rule only; rules further down the list are not
                    // consulted, so a type whose first rule names no usable part is reported as
                    // having none even when a later rule has one.
                    var rule = rpm.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0);
                    var id = rule.MEPPartId;
                    var symbol = element.Document.GetElementById(id);
                    // The is test is also false for a null result, so an id that resolves to no
                    // element counts the same as an element that is not a family symbol.
                    if (!(symbol is FamilySymbol))
                    {
                        b = false;
                    }
                }
                catch
                {
                    b = false;
                }
            }
            else if (element is Duct)
            {
                // Same lookup as the pipe branch, through the duct type's routing preference
                // manager.
                var rpm = (element as Duct).DuctType.RoutingPreferenceManager;
                try
                {
                    var rule = rpm.GetRule(RoutingPreferenceRuleGroupType.Elbows, 0);
                    var id = rule.MEPPartId;
                    var symbol = element.Document.GetElementById(id);
                    if (!(symbol is FamilySymbol))
                    {
                        b = false;
                    }
                }
                catch
                {
                    b = false;
                }
            }
            else if (element is Conduit)
            {
                // Conduits are not read through routing preferences here: the type element is
                // fetched through ELEM_TYPE_PARAM and its default bend parameter supplies the id
                // to test.
                var id = (element as Conduit).get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId();
                var type = element.Document.GetElementById(id);
                id = type.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_BEND_PARAM).AsElementId();
                var symbol = element.Document.GetElementById(id);
                if (!(symbol is FamilySymbol))
                {
                    b = false;
                }
            }
            else if (element is CableTray)
            {
                var id = (element as CableTray).get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsElementId();
                var type = element.Document.GetElementById(id);
                // Only the horizontal bend default is tested; a tray type with a vertical bend
                // family but no horizontal one is reported as having none.
                id = type.get_Parameter(BuiltInParameter.RBS_CURVETYPE_DEFAULT_HORIZONTAL_BEND_PARAM).AsElementId();
                var symbol = element.Document.GetElementById(id);
                if (!(symbol is FamilySymbol))
                {
                    b = false;
                }
            }
            return b;
        }
        #endregion

        #region Execute method
        /// <summary>
        /// Entry point. After the license and view checks it shows the form and loops: each pass
        /// clears the selection, starts the shared transaction, runs the batch or single-pick path
        /// and commits. The loop leaves only through returns: a cancelled pick while EscFlag is
        /// true returns Succeeded, and any other exception while the project browser is active
        /// returns Failed. Other exceptions are shown in a message box and the loop goes on with
        /// the next pass, so the command stays active until the user cancels.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The command runs when either check passes: the product check first, and the module
            // check only when that one fails. A refusal returns Failed without setting message, so
            // Revit shows no text from this command.
            bool authorized = false;
            if (LIB.Product.IsMEIPRO())
            {
                authorized = true;
            }
            else
            {
                authorized = LIB.EMIAutorizeCheck.IsEmiAuthorizeOk(LIB.EMIModuleType.Module_510);
            }
            if (!authorized)
            {
                return Result.Failed;
            }
            // Declared outside both try blocks so the outer finally can read its status when the
            // command ends.
            Autodesk.Revit.DB.Transaction transaction = null;
            // The null check runs after the authorization check, so authorization never depends on
            // commandData.
            if (commandData == null)
            {
                throw new ArgumentNullException("commandData");
            }
            UIApplication uiApp = commandData.Application;
            UIDocument uiDoc = uiApp.ActiveUIDocument;
            Autodesk.Revit.DB.Document doc_ = uiDoc.Document;
            Selection selection = uiDoc.Selection;
            // The project browser case returns Failed; the sheet case shows its message but
            // returns Succeeded, so Revit records a normal end with no model change.
            if (doc_.ActiveView.ViewType == ViewType.ProjectBrowser)
            {
                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipe1"));
                return Result.Failed;
            }
            else if (doc_.ActiveView.ViewType == ViewType.DrawingSheet)
            {
                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipe2"));
                return Result.Succeeded;
            }

            // The filter gets the same key and fallback text that name the main transaction below,
            // so the name it holds equals that transaction's name. It is attached to the
            // application's FailuresProcessing event before any transaction of this command
            // starts.
            HideWarningKit hideFilter = new HideWarningKit(new List<string> { LanguageTransferHelper.KeyTransfer("TransactionName1", "风管/水管连接/对齐") });
            commandData.Application.Application.FailuresProcessing += hideFilter.OnFailuresProcessing;
            Transaction t = null;
            // A separate transaction used only for the sketch plane, so its commit or rollback is
            // independent of the interactive loop.
            t = new Transaction(uiDoc.Document);
            try
            {
                var view = uiApp.ActiveUIDocument.ActiveView;
                // Section and elevation views can lack a sketch plane; one is created from the
                // view's origin and its right and up directions, so the plane lies in the view's
                // own screen plane and later point picks in that view have a work plane.
                if (view.ViewType == ViewType.Elevation || view.ViewType == ViewType.Section)
                {
                    ViewSection viewSection = view as Autodesk.Revit.DB.ViewSection;
                    if (viewSection.SketchPlane == null)
                    {
                        var Plan = RevitVersionFuncs.CreatePlanByOriginAndBasis(viewSection.Origin, viewSection.RightDirection, viewSection.UpDirection);
                        t.Start("CreateSketchPlan");
                        var sketchPlane = RevitVersionFuncs.NewSketchPlane(doc_, Plan);
                        view.SketchPlane = sketchPlane;
                        t.Commit();
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while creating the plane rolls this transaction back, and the
                // command carries on without a plane.
                t.RollBack();
            }

            try
            {
                // The same Transaction object is started at the top of each pass and committed at
                // its end; the Process methods may also commit and restart it in the middle of a
                // pass when grouping is checked.
                string transactionName = LanguageTransferHelper.KeyTransfer("TransactionName1", "风管/水管连接/对齐");
                transaction = new Autodesk.Revit.DB.Transaction(uiDoc.Document, transactionName);

                RevitVersionFuncs.ClearSelection(selection);
                // Shared filter for first picks and batch picks; each pass sets its bSelVert
                // before picking.
                m_selectionFilter = new ElemSJPYSelectionFilter(false);
                // Handle of the host process's main window. When it is non-zero the form is shown
                // owned by that window, otherwise unowned; either way Show is modeless, so picks
                // in the model continue while the form stays open.
                var windowHandle = new LIB.HYWindowHandle(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle);
                // Math.PI / 2 is the angle the form is created with.
                FormRoundBeamUseHand formRoundBeamUseHand = new FormRoundBeamUseHand(Math.PI / 2.0, windowHandle);
                if (windowHandle.Handle != IntPtr.Zero) formRoundBeamUseHand.Show(windowHandle); else formRoundBeamUseHand.Show();
                formRoundBeamUseHand.hWndRevit = windowHandle;
                // Ensures SetRvtFocus runs on the first pass only; later passes leave focus where
                // the user put it.
                var focusCount = 0;
                // No condition ends this loop; only the returns in the catch blocks below leave
                // it.
                while (true)
                {
                    try
                    {
                        // Set before every pass. A cancelled pick ends the command only while this
                        // is still true when the cancel is caught; if it has become false by then,
                        // the loop starts a new pass instead.
                        formRoundBeamUseHand.EscFlag = true;
                        if (focusCount == 0)
                        {
                            formRoundBeamUseHand.SetRvtFocus();
                            focusCount++;
                        }
                        // Clearing again each pass keeps elements picked in the previous pass from
                        // showing as selected during the next pick.
                        RevitVersionFuncs.ClearSelection(selection);
                        // Started before any pick so that all model changes of the pass, and any
                        // cancel, fall inside it; the finally below rolls it back whenever the
                        // pass does not reach Commit.
                        transaction.Start();
                        // The form's model string selects the batch path when it equals this fixed
                        // literal; any other value takes the single-pick path below.
                        if (formRoundBeamUseHand.model == "批量参数调整")
                        {
                            List<ElementId> listPiping_SelId = new List<ElementId>();
                            // A false result means the user confirmed an empty selection. The
                            // continue skips Commit, so the finally rolls back the started
                            // transaction before the next pass; a cancelled pick instead throws to
                            // the catch below.
                            if (!SelectFilterPiping(uiDoc, formRoundBeamUseHand, ref listPiping_SelId))
                            {
                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("selectcancel"));
                                continue;
                            }
                            // The form's signed distance. In PIANYI mode only its sign picks the
                            // move direction: a positive value moves along +Z and zero or a
                            // negative value along -Z. The handlers multiply by Math.Abs(d), so d
                            // = -0.5 moves by (0, 0, -0.5) and d = 0 moves nothing.
                            double d = formRoundBeamUseHand.distance;
                            XYZ Heigt = null;
                            if (formRoundBeamUseHand.SJORPY == "PIANYI")
                            {
                                if (d > 0)
                                {
                                    Heigt = new XYZ(0, 0, 1);
                                }
                                else
                                {
                                    Heigt = new XYZ(0, 0, -1);
                                }
                            }
                            try
                            {
                                List<PipeGroupAttributes> listPipeGroupAttributes = new List<PipeGroupAttributes>();
                                // One record per distinct fitting touched by a selected pipe, each
                                // holding the fitting id, its location point and the ids of the
                                // pipes on it mapped to false. A handler sets an id to true once
                                // it has moved that pipe, so a pipe shared by two fittings is
                                // moved only once.
                                listPipeGroupAttributes = GetPipeGroupAttributes(doc_, listPiping_SelId);

                                // The list is never added to or removed from during the loop, but
                                // the handlers rewrite the dictionaries, fitting ids and
                                // listPiping_SelId of every record, so a later record may already
                                // name split pieces or hold ids set to true by an earlier one.
                                foreach (var plist in listPipeGroupAttributes)
                                {
                                    // Outside PIANYI mode every record is skipped, so this path
                                    // only regenerates and commits.
                                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                                    {
                                        // Key positions come from the dictionary's enumeration
                                        // order, which decides which pipe is treated as piping1.
                                        // Records with four keys, which come from four-connector
                                        // fittings, match neither count and are left unchanged.
                                        if (plist.dictionary.Count == 2)
                                        {
                                            FamilyInstance fi = doc_.GetElementById(plist.familyInstanceID) as FamilyInstance;
                                            ElementId PipingId1 = plist.dictionary.Keys.ToList()[0];
                                            ElementId PipingId2 = plist.dictionary.Keys.ToList()[1];
                                            Pipe piping1 = doc_.GetElement(PipingId1) as Pipe;
                                            Pipe piping2 = doc_.GetElement(PipingId2) as Pipe;
                                            WelviVio.Revit.HYPiping<Pipe> hypiping1 = new WelviVio.Revit.HYPiping<Pipe>(piping1);
                                            WelviVio.Revit.HYPiping<Pipe> hypiping2 = new WelviVio.Revit.HYPiping<Pipe>(piping2);
                                            // The call gets the fitting, both pipes, the ±Z unit
                                            // vector and the signed distance; pipes whose ids are
                                            // not in listPiping_SelId are not moved by it.
                                            SJTWOALINGNEW(doc_, listPiping_SelId, listPipeGroupAttributes, plist, piping1, piping2, fi, PipingId1, PipingId2, Heigt, d, formRoundBeamUseHand.angle);
                                        }
                                        else if (plist.dictionary.Count == 3)
                                        {
                                            FamilyInstance fi = doc_.GetElementById(plist.familyInstanceID) as FamilyInstance;
                                            ElementId PipingId1 = plist.dictionary.Keys.ToList()[0];
                                            ElementId PipingId2 = plist.dictionary.Keys.ToList()[1];
                                            ElementId PipingId3 = plist.dictionary.Keys.ToList()[2];
                                            Pipe piping1 = doc_.GetElement(PipingId1) as Pipe;
                                            Pipe piping2 = doc_.GetElement(PipingId2) as Pipe;
                                            Pipe piping3 = doc_.GetElement(PipingId3) as Pipe;
                                            WelviVio.Revit.HYPiping<Pipe> hypiping1 = new WelviVio.Revit.HYPiping<Pipe>(piping1);
                                            WelviVio.Revit.HYPiping<Pipe> hypiping2 = new WelviVio.Revit.HYPiping<Pipe>(piping2);
                                            WelviVio.Revit.HYPiping<Pipe> hypiping3 = new WelviVio.Revit.HYPiping<Pipe>(piping3);
                                            // Three-key records come from three-connector
                                            // fittings. The branches dispatch on which pipes are
                                            // in the selection: all three go to SJTHREE; two go to
                                            // SJTWOALING with the unselected pipe passed first;
                                            // one goes to SJONE with the selected id and the other
                                            // two pipes. If none is selected no branch runs.
                                            if (listPiping_SelId.Contains(PipingId1) && listPiping_SelId.Contains(PipingId2) && listPiping_SelId.Contains(PipingId3))
                                            {
                                                SJTHREE(doc_, listPiping_SelId, listPipeGroupAttributes, plist, piping1, piping2, piping3, fi, Heigt, d, formRoundBeamUseHand.angle);
                                            }
                                            else if (!listPiping_SelId.Contains(PipingId1) && listPiping_SelId.Contains(PipingId2) && listPiping_SelId.Contains(PipingId3))
                                            {
                                                SJTWOALING(doc_, listPiping_SelId, listPipeGroupAttributes, plist, piping1, piping2, piping3, fi, Heigt, d, formRoundBeamUseHand.angle);
                                            }
                                            else if (listPiping_SelId.Contains(PipingId1) && !listPiping_SelId.Contains(PipingId2) && listPiping_SelId.Contains(PipingId3))
                                            {
                                                // Here piping2 is the unselected one, so the order
                                                // becomes piping2, piping1, piping3: for keys A, B,
                                                // C with A and C selected, SJTWOALING gets B first
                                                // and then A and C.
                                                SJTWOALING(doc_, listPiping_SelId, listPipeGroupAttributes, plist, piping2, piping1, piping3, fi, Heigt, d, formRoundBeamUseHand.angle);
                                            }
                                            else if (listPiping_SelId.Contains(PipingId1) && listPiping_SelId.Contains(PipingId2) && !listPiping_SelId.Contains(PipingId3))
                                            {
                                                SJTWOALING(doc_, listPiping_SelId, listPipeGroupAttributes, plist, piping3, piping1, piping2, fi, Heigt, d, formRoundBeamUseHand.angle);
                                            }
                                            else if (!listPiping_SelId.Contains(PipingId1) && !listPiping_SelId.Contains(PipingId2) && listPiping_SelId.Contains(PipingId3))
                                            {
                                                // Only the third pipe is selected; SJONE gets its id
                                                // plus the two unselected pipes, whose directions it
                                                // uses to decide whether the selected pipe is the
                                                // fitting's non-parallel member.
                                                SJONE(doc_, listPiping_SelId, listPipeGroupAttributes, fi, PipingId3, d, Heigt, formRoundBeamUseHand.angle, piping1, piping2);
                                            }
                                            else if (!listPiping_SelId.Contains(PipingId1) && listPiping_SelId.Contains(PipingId2) && !listPiping_SelId.Contains(PipingId3))
                                            {
                                                SJONE(doc_, listPiping_SelId, listPipeGroupAttributes, fi, PipingId2, d, Heigt, formRoundBeamUseHand.angle, piping1, piping3);
                                            }
                                            else if (listPiping_SelId.Contains(PipingId1) && !listPiping_SelId.Contains(PipingId2) && !listPiping_SelId.Contains(PipingId3))
                                            {
                                                SJONE(doc_, listPiping_SelId, listPipeGroupAttributes, fi, PipingId1, d, Heigt, formRoundBeamUseHand.angle, piping2, piping3);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        continue;
                                    }
                                }

                            }
                            catch (Exception ex)
                            {
                                // A failure in any record is shown and swallowed; the records
                                // processed before it stay in the open transaction, which the code
                                // below regenerates and commits.
                                MessageBox.Show(ex.ToString());
                            }
                            // Regenerates so the moved and reconnected pipes have current geometry
                            // before the commit.
                            doc_.Regenerate();
                        }
                        else
                        {
                            // Single-pick path: one element is picked and validated, then handed
                            // to the handler for its class.
                            Reference reference = null;
                            Element elem0 = null;
                            bool bnext = false;
                            // Repeats until the pick is accepted. A continue inside a do-while
                            // jumps to the while test, and bnext is false whenever a continue
                            // runs, so a rejected pick simply asks again.
                            do
                            {
                                ElemSJPYSelectionFilter SJselectFilter = m_selectionFilter as ElemSJPYSelectionFilter;
                                // The shared fields are cleared before every first pick, so values
                                // a helper stored during an earlier pass cannot reach this pass's
                                // repeats.
                                framework = 0;
                                val = XYZ.Zero;
                                forceRightAngle = false;
                                // bSelVert is true in every mode except PIANYI; it is set on the
                                // shared filter right before the pick, so the filter holds the
                                // current mode's value during it.
                                SJselectFilter.bSelVert = formRoundBeamUseHand.SJORPY != "PIANYI";
                                reference = selection.PickObject(ObjectType.Element, m_selectionFilter, LanguageTransferHelper.GetString("tidyBranchPipeMsg1"));
                                elem0 = doc_.GetElement(reference);

                                // A riser pick is accepted only in a section or elevation view; in
                                // any other view it is refused with a message.
                                if (WelviVio.Revit.BradaDor.isRiserPiping(elem0) && (uiApp.ActiveUIDocument.ActiveView.ViewType != ViewType.Section && uiApp.ActiveUIDocument.ActiveView.ViewType != ViewType.Elevation))
                                {
                                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg2"));
                                    bnext = false;
                                    continue;
                                }
                                // When bSelVert is set and the view is a section or elevation, the
                                // reverse holds: only risers are accepted there.
                                if (SJselectFilter.bSelVert)
                                {
                                    if (uiApp.ActiveUIDocument.ActiveView.ViewType == ViewType.Section || uiApp.ActiveUIDocument.ActiveView.ViewType == ViewType.Elevation)
                                    {
                                        if (!WelviVio.Revit.BradaDor.isRiserPiping(elem0))
                                        {
                                            WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg3"));
                                            continue;
                                        }
                                    }
                                }
                                // IsOnLine accepts the pick only when its projection onto the
                                // element's curve lies at least 1.5 times the element's size from
                                // both ends; otherwise an information message is shown and the
                                // pick repeats.
                                bnext = IsOnLine(elem0, reference.GlobalPoint);
                                if (!bnext)
                                {
                                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg4"));
                                }
                            } while (!bnext);

                            // Elements whose type does not resolve to a bend family symbol are
                            // refused with a message, and the pass then commits with no change.
                            if (HasElbowFamily(elem0))
                            {
                                // A fresh filter for the handlers' further picks, separate from
                                // m_selectionFilter, so the bSelVert value set above on the shared
                                // filter does not reach it.
                                ElemSJPYSelectionFilter SJselectFilter_Two = new ElemSJPYSelectionFilter(false);
                                if (elem0 is Pipe)
                                {
                                    ProcessPipe(reference, formRoundBeamUseHand, doc_, selection, SJselectFilter_Two, transaction);
                                }
                                else if (elem0 is Duct)
                                {
                                    ProcessDuct(reference, formRoundBeamUseHand, doc_, selection, SJselectFilter_Two, transaction);
                                }
                                else if (elem0 is Conduit)
                                {
                                    ProcessConduit(reference, formRoundBeamUseHand, doc_, selection, SJselectFilter_Two, transaction);
                                }
                                else if (elem0 is CableTray)
                                {
                                    ProcessCableTray(reference, formRoundBeamUseHand, doc_, selection, SJselectFilter_Two, transaction);
                                }
                            }
                            else
                            {
                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("pipe number limited"));
                            }
                        }

                        // Commits the pass. When a handler already committed and restarted the
                        // transaction for grouped repeats, this commit covers only the work done
                        // after that restart.
                        transaction.Commit();
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        if (formRoundBeamUseHand.EscFlag)
                        {
                            formRoundBeamUseHand.Close();
                            return Result.Succeeded;
                        }
                        continue;
                    }
                    catch (Exception ex1)
                    {
                        // Other failures end the command only if the active view has become the
                        // project browser; otherwise the message is shown and the next pass
                        // begins.
                        if (uiDoc.ActiveView.ViewType == ViewType.ProjectBrowser)
                        {
                            return Result.Failed;
                        }
                        MessageBox.Show(ex1.Message, WelviVio.Module.LIB.LanguageTransferHelper.GetString("tidyBranchPipeExRe"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    finally
                    {
                        // A pass that reaches neither Commit nor a rollback leaves the transaction
                        // Started, and a failed commit can leave it in Error; both are rolled back
                        // here so the next pass can start it again. After a successful Commit the
                        // status is Committed and nothing happens.
                        if (transaction != null)
                        {
                            TransactionStatus status_ = TransactionStatus.Uninitialized;
                            status_ = transaction.GetStatus();
                            if (status_ == TransactionStatus.Started)
                            {
                                transaction.RollBack();
                            }
                            else if (status_ == TransactionStatus.Error)
                            {
                                transaction.RollBack();
                            }
                        }
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // A cancel that escapes outside the pass loop still counts as a normal end.
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                message = ex.Message;
                return Result.Failed;
            }
            finally
            {
                // Rolls back the transaction when the command leaves through a return or an
                // exception while it is still Started.
                if (TransactionStatus.Started == transaction.GetStatus())
                {
                    transaction.RollBack();
                }
            }
        }
        #endregion

        #region GetWidthOrDiameter
        /// <summary>
        /// Size used to place split points. Ducts give their width when the width parameter exists
        /// and their diameter otherwise, pipes their outer diameter, cable trays their width; any
        /// other element, conduits included, gives 0. Unlike GetDiameter, the pipe case uses the
        /// outer diameter rather than RBS_PIPE_DIAMETER_PARAM.
        /// </summary>
        public double GetWidthOrDiameter(Element piping)
        {
            double d = 0.0;
            if (piping is Duct)
            {
                if ((piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM) != null)
                {
                    d = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                }
                else
                {
                    d = (piping as Duct).get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                }
            }
            else if (piping is Pipe)
            {
                d = (piping as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
            }
            else if (piping is CableTray)
            {
                d = (piping as CableTray).get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsDouble();
            }
            return d;
        }
        #endregion

        #region DisconnectPipe
        /// <summary>
        /// Frees a selected pipe from every fitting other than fi before it is moved; pipes not in
        /// PipingIdList are left alone. A two-connector fitting is simply disconnected. At three-
        /// and four-connector fittings the cases below decide between disconnecting and splitting.
        /// A split cuts the pipe 3 times its size from that fitting; the piece whose midpoint lies
        /// nearer fi comes back in p1, the other in p2, and every record holding the old id gets
        /// its own nearer piece. p1 and p2 stay null when no split happened, which is how callers
        /// choose between moving the whole pipe and moving a piece.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DisconnectPipe(Autodesk.Revit.DB.Document doc, Pipe pipe, FamilyInstance fi, List<ElementId> PipingIdList, List<PipeGroupAttributes> SJList, ref Pipe p1, ref Pipe p2)
        {
            if (PipingIdList.Contains(pipe.Id))
            {
                // c1 and c2 are the pipe's two end connectors, used below to point the split
                // direction away from the fitting being handled.
                Connector c1 = pipe.ConnectorManager.Lookup(0);
                Connector c2 = pipe.ConnectorManager.Lookup(1);
                var connectors = pipe.ConnectorManager.Connectors;
                foreach (Connector connector in connectors)
                {
                    // Every link of every connector is inspected; only links whose owner is a
                    // family instance other than fi count, so the connection to fi is never
                    // touched here.
                    ConnectorSetIterator iterator = connector.AllRefs.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        Connector other = iterator.Current as Connector;
                        if (other != null)
                        {
                            if (other.ConnectorType == ConnectorType.End || other.ConnectorType == ConnectorType.Curve || other.ConnectorType == ConnectorType.LogicalCurve)
                            {
                                FamilyInstance point = other.Owner as FamilyInstance;
                                if (point != null)
                                {
                                    if (point.Id != fi.Id)
                                    {
                                        ConnectorSet connectorSet = point.MEPModel.ConnectorManager.Connectors;
                                        int PipingConnectorCount = connectorSet.Size;
                                        // A two-connector fitting holds nothing else to keep, so
                                        // the link is broken and the scan of this connector's
                                        // links stops.
                                        if (PipingConnectorCount == 2)
                                        {
                                            connector.DisconnectFrom(other);
                                            break;
                                        }
                                        else if (PipingConnectorCount == 3)
                                        {
                                            Pipe pp1 = null;
                                            Pipe pp2 = null;
                                            // pp1 and pp2 are the fitting's other two pipes. When
                                            // both are also selected, the link is broken.
                                            SJTHREEGetPipes(connectorSet, pipe, ref pp1, ref pp2);
                                            if (PipingIdList.Contains(pp1.Id) && PipingIdList.Contains(pp2.Id))
                                            {
                                                connector.DisconnectFrom(other);
                                                continue;
                                            }
                                            else if (PipingIdList.Contains(pp1.Id) && !PipingIdList.Contains(pp2.Id))
                                            {
                                                // Exactly one other pipe is selected. NewIdIsWhat
                                                // returns true when that pipe is the fitting's
                                                // non-parallel member; then the link is kept,
                                                // otherwise broken. Example: runs A and B along X
                                                // and branch C along Y, with this pipe A and C
                                                // selected: C is the non-parallel one, so A stays
                                                // connected.
                                                if (NewIdIsWhat(point, pp1.Id, pipe, pp1, pp2))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    connector.DisconnectFrom(other);
                                                    continue;
                                                }
                                            }
                                            else if (!PipingIdList.Contains(pp1.Id) && PipingIdList.Contains(pp2.Id))
                                            {
                                                if (NewIdIsWhat(point, pp2.Id, pipe, pp1, pp2))
                                                {
                                                    continue;
                                                }
                                                else
                                                {
                                                    connector.DisconnectFrom(other);
                                                    continue;
                                                }
                                            }
                                            else if (!PipingIdList.Contains(pp1.Id) && !PipingIdList.Contains(pp2.Id))
                                            {
                                                if (NewIdIsWhat(point, pipe.Id, pipe, pp1, pp2))
                                                {
                                                    connector.DisconnectFrom(other);
                                                    continue;
                                                }
                                                // dir_ points from this connector toward the pipe's
                                                // other end, so the split point lies inside the
                                                // pipe.
                                                XYZ dir_ = null;
                                                if (connector.Id == c1.Id)
                                                {
                                                    dir_ = (c2.Origin - c1.Origin).Normalize();
                                                }
                                                else
                                                {
                                                    dir_ = (c1.Origin - c2.Origin).Normalize();
                                                }
                                                WelviVio.Revit.HYPiping<Pipe> hYPipe = new WelviVio.Revit.HYPiping<Pipe>(pipe);
                                                // The id is saved before the split; the records
                                                // below still hold it as a key and are rewritten
                                                // with the pieces' ids.
                                                var cccc = pipe.Id;
                                                var dn = GetWidthOrDiameter(hYPipe.Piping);

                                                SubTransaction transaction = new SubTransaction(doc);
                                                transaction.Start();
                                                // The split point is 3 sizes in from the fitting:
                                                // with this connector at (0,0,0), the other end at
                                                // (10,0,0) and an outer diameter of 0.2, the point
                                                // is (0.6,0,0). The split runs in a SubTransaction
                                                // inside the outer transaction, and regeneration
                                                // before its commit gives the pieces current
                                                // locations for the distance tests below.
                                                List<Pipe> lsPipe = hYPipe.Separate(connector.Origin + dir_ * dn * 3);

                                                doc.Regenerate();
                                                transaction.Commit();
                                                int i = 0;
                                                // First pass over the records: for fi's record the
                                                // piece whose midpoint is nearer fi's location
                                                // becomes p1 and the other p2; i records that at
                                                // least one record held the old id. The inner for
                                                // only repeats one ContainsKey test, and its break
                                                // ends it at the first hit.
                                                foreach (PipeGroupAttributes pp in SJList)
                                                {
                                                    for (int n = 0; n < pp.dictionary.Count; n++)
                                                    {
                                                        if (pp.dictionary.ContainsKey(cccc))
                                                        {
                                                            double firstPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[0]));
                                                            double secondPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[1]));
                                                            if (fi.Id == pp.familyInstanceID)
                                                            {
                                                                if (firstPieceDistance < secondPieceDistance)
                                                                {
                                                                    p1 = lsPipe[0];
                                                                    p2 = lsPipe[1];
                                                                }
                                                                else
                                                                {
                                                                    p1 = lsPipe[1];
                                                                    p2 = lsPipe[0];
                                                                }
                                                            }
                                                            i = 1;
                                                            break;
                                                        }
                                                    }
                                                }
                                                // Second pass: each record holding the old id drops
                                                // it and takes the piece whose midpoint is nearer
                                                // its own fitting, flagged false. For a pipe from
                                                // the tee at 0 to fi at 10 with a 0.6 stub, the
                                                // midpoints are 0.3 and 5.3, so fi's record gets the
                                                // long piece and the tee's record the stub.
                                                foreach (PipeGroupAttributes pp in SJList)
                                                {
                                                    for (int n = 0; n < pp.dictionary.Count; n++)
                                                    {
                                                        if (pp.dictionary.ContainsKey(cccc))
                                                        {
                                                            pp.dictionary.Remove(cccc);
                                                            double firstPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[0]));
                                                            double secondPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[1]));
                                                            if (firstPieceDistance < secondPieceDistance)
                                                            {
                                                                pp.dictionary.Add(lsPipe[0].Id, false);
                                                            }
                                                            else
                                                            {
                                                                pp.dictionary.Add(lsPipe[1].Id, false);
                                                            }
                                                            break;
                                                        }
                                                    }
                                                }
                                                // When some record held the pipe, the method returns
                                                // at once and the pipe's other connector is not
                                                // scanned; otherwise the scan goes on with the next
                                                // link.
                                                if (i == 1)
                                                {
                                                    return;
                                                }
                                                continue;
                                            }
                                        }
                                        else if (PipingConnectorCount == 4)
                                        {
                                            // At a four-connector fitting the link is broken when
                                            // any of the other three pipes is both parallel to
                                            // this one and selected; otherwise the pipe is split 3
                                            // sizes from that fitting with the same bookkeeping as
                                            // the three-connector case.
                                            Pipe pp1 = null;
                                            Pipe pp2 = null;
                                            Pipe pp3 = null;
                                            SJFOURGetPipes(connectorSet, pipe, ref pp1, ref pp2, ref pp3);
                                            WelviVio.Revit.HYPiping<Pipe> hypiping = new WelviVio.Revit.HYPiping<Pipe>(pipe);
                                            List<ElementId> groupIdList = new List<ElementId>();
                                            groupIdList.Add(pp1.Id);
                                            groupIdList.Add(pp2.Id);
                                            groupIdList.Add(pp3.Id);
                                            if (CheckIsParallel(doc, groupIdList, PipingIdList, hypiping))
                                            {
                                                connector.DisconnectFrom(other);
                                                continue;
                                            }

                                            XYZ dir_ = null;
                                            if (connector.Id == c1.Id)
                                            {
                                                dir_ = (c2.Origin - c1.Origin).Normalize();
                                            }
                                            else
                                            {
                                                dir_ = (c1.Origin - c2.Origin).Normalize();
                                            }
                                            var cccc = pipe.Id;
                                            double dn = GetWidthOrDiameter(hypiping.Piping);

                                            SubTransaction transaction = new SubTransaction(doc);
                                            transaction.Start();
                                            List<Pipe> lsPipe = hypiping.Separate(connector.Origin + dir_ * dn * 3);

                                            doc.Regenerate();
                                            transaction.Commit();
                                            int i = 0;
                                            foreach (PipeGroupAttributes pp in SJList)
                                            {
                                                for (int n = 0; n < pp.dictionary.Count; n++)
                                                {
                                                    if (pp.dictionary.ContainsKey(cccc))
                                                    {
                                                        double firstPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[0]));
                                                        double secondPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[1]));
                                                        if (fi.Id == pp.familyInstanceID)
                                                        {
                                                            if (firstPieceDistance < secondPieceDistance)
                                                            {
                                                                p1 = lsPipe[0];
                                                                p2 = lsPipe[1];
                                                            }
                                                            else
                                                            {
                                                                p1 = lsPipe[1];
                                                                p2 = lsPipe[0];
                                                            }
                                                        }
                                                        i = 1;
                                                        break;
                                                    }
                                                }
                                            }
                                            foreach (PipeGroupAttributes pp in SJList)
                                            {
                                                for (int n = 0; n < pp.dictionary.Count; n++)
                                                {
                                                    if (pp.dictionary.ContainsKey(cccc))
                                                    {
                                                        pp.dictionary.Remove(cccc);
                                                        double firstPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[0]));
                                                        double secondPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[1]));
                                                        if (firstPieceDistance < secondPieceDistance)
                                                        {
                                                            pp.dictionary.Add(lsPipe[0].Id, false);
                                                        }
                                                        else
                                                        {
                                                            pp.dictionary.Add(lsPipe[1].Id, false);
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                            if (i == 1)
                                            {
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region CheckIsParallel
        /// <summary>
        /// True when at least one id in groupIdList names a pipe that hypiping reports as parallel
        /// and that is also in the selection list; an empty group gives false.
        /// </summary>
        bool CheckIsParallel(Autodesk.Revit.DB.Document doc, List<ElementId> groupIdList, List<ElementId> PipingId, WelviVio.Revit.HYPiping<Pipe> hypiping)
        {
            foreach (ElementId var in groupIdList)
            {
                Pipe piping = doc.GetElement(var) as Pipe;
                if (hypiping.IsParallel(piping) && (PipingId.Contains(var)))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region GetPipePoint
        /// <summary>
        /// Midpoint of the location curve's two end points, used as each pipe's position in the
        /// distance comparisons: ends (0,0,0) and (10,0,2) give (5,0,1).
        /// </summary>
        XYZ GetPipePoint(Pipe pipe)
        {
            Curve curve = (pipe.Location as LocationCurve).Curve;
            XYZ Startpoint = RevitDocumentExtension.GetHYEndPoint(curve, 0);
            XYZ Endpoint = RevitDocumentExtension.GetHYEndPoint(curve, 1);
            return new XYZ((Startpoint.X + Endpoint.X) / 2, (Startpoint.Y + Endpoint.Y) / 2, (Startpoint.Z + Endpoint.Z) / 2);
        }
        #endregion

        #region GetPipeGroupAttributes
        /// <summary>
        /// Builds the records for the batch path. For each selected pipe, every link from its
        /// connectors to a family instance makes a candidate record with the fitting's id, location
        /// and connected pipe ids mapped to false. A record is kept only if none exists yet for
        /// that fitting, so the first selected pipe to reach a fitting decides its record. Fittings
        /// with other connector counts make no record.
        /// </summary>
        List<PipeGroupAttributes> GetPipeGroupAttributes(Autodesk.Revit.DB.Document doc, List<ElementId> PipingIdList)
        {
            List<PipeGroupAttributes> SJList = new List<PipeGroupAttributes>();
            foreach (ElementId pipingid in PipingIdList)
            {
                Pipe piping = doc.GetElement(pipingid) as Pipe;
                var connectors = piping.ConnectorManager.Connectors;
                foreach (Connector connector in connectors)
                {
                    ConnectorSetIterator iterator = connector.AllRefs.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        Connector other = iterator.Current as Connector;
                        if (other != null)
                        {
                            if (other.ConnectorType == ConnectorType.End || other.ConnectorType == ConnectorType.Curve || other.ConnectorType == ConnectorType.LogicalCurve)
                            {
                                FamilyInstance point = other.Owner as FamilyInstance;
                                if (point != null)
                                {
                                    PipeGroupAttributes group = new PipeGroupAttributes();
                                    group.familyInstanceID = point.Id;
                                    // The fitting's location point is the reference for the
                                    // nearest-piece tests in the split bookkeeping; the fitting
                                    // must have a point location for this cast to work.
                                    group.ptFamilyInstance = (point.Location as LocationPoint).Point;
                                    ConnectorSet connectorSet = point.MEPModel.ConnectorManager.Connectors;
                                    int PipingConnectorCount = connectorSet.Size;
                                    // A two-connector fitting always gets a record holding this
                                    // pipe and the one on its other side.
                                    if (PipingConnectorCount == 2)
                                    {
                                        Pipe p1 = null;
                                        SJPYGetPipe(connectorSet, piping, ref p1);
                                        group.dictionary.Add(piping.Id, false);
                                        group.dictionary.Add(p1.Id, false);
                                        bool found = false;
                                        foreach (PipeGroupAttributes plist in SJList)
                                        {
                                            if (plist.familyInstanceID == point.Id)
                                            {
                                                found = true;
                                                break;
                                            }
                                        }
                                        if (!found)
                                        {
                                            SJList.Add(group);
                                        }
                                    }
                                    else if (PipingConnectorCount == 4)
                                    {
                                        Pipe p1 = null;
                                        Pipe p2 = null;
                                        Pipe p3 = null;
                                        SJFOURGetPipes(connectorSet, piping, ref p1, ref p2, ref p3);
                                        group.dictionary.Add(piping.Id, false);
                                        group.dictionary.Add(p1.Id, false);
                                        group.dictionary.Add(p2.Id, false);
                                        group.dictionary.Add(p3.Id, false);
                                        // For four connectors, listParallelPiping holds the
                                        // record's ids that are also selected. When exactly two
                                        // are selected the record is kept only if those two are
                                        // parallel; with any other count of selected pipes it is
                                        // kept unconditionally.
                                        List<ElementId> listParallelPiping = ListParallelPiping(PipingIdList, group.dictionary);
                                        if (listParallelPiping.Count == 2)
                                        {
                                            WelviVio.Revit.HYPiping<Pipe> p1_ = new WelviVio.Revit.HYPiping<Pipe>(doc.GetElement(listParallelPiping[0]) as Pipe);
                                            WelviVio.Revit.HYPiping<Pipe> p2_ = new WelviVio.Revit.HYPiping<Pipe>(doc.GetElement(listParallelPiping[1]) as Pipe);
                                            if (p1_.IsParallel(p2_.Piping))
                                            {
                                                bool found = false;
                                                foreach (PipeGroupAttributes plist in SJList)
                                                {
                                                    if (plist.familyInstanceID == point.Id)
                                                    {
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                                if (!found)
                                                {
                                                    SJList.Add(group);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            bool found = false;
                                            foreach (PipeGroupAttributes plist in SJList)
                                            {
                                                if (plist.familyInstanceID == point.Id)
                                                {
                                                    found = true;
                                                    break;
                                                }
                                            }
                                            if (!found)
                                            {
                                                SJList.Add(group);
                                            }
                                        }
                                    }
                                    else if (PipingConnectorCount == 3)
                                    {
                                        Pipe p1 = null;
                                        Pipe p2 = null;
                                        // A three-connector fitting follows the same rule: with
                                        // runs A, B along X and branch C along Y, selecting A and
                                        // B keeps the record, while selecting only A and C drops
                                        // it because A and C are not parallel.
                                        SJTHREEGetPipes(connectorSet, piping, ref p1, ref p2);
                                        group.dictionary.Add(piping.Id, false);
                                        group.dictionary.Add(p1.Id, false);
                                        group.dictionary.Add(p2.Id, false);
                                        List<ElementId> listParallelPiping = ListParallelPiping(PipingIdList, group.dictionary);
                                        if (listParallelPiping.Count == 2)
                                        {
                                            WelviVio.Revit.HYPiping<Pipe> p1_ = new WelviVio.Revit.HYPiping<Pipe>(doc.GetElement(listParallelPiping[0]) as Pipe);
                                            WelviVio.Revit.HYPiping<Pipe> p2_ = new WelviVio.Revit.HYPiping<Pipe>(doc.GetElement(listParallelPiping[1]) as Pipe);
                                            if (p1_.IsParallel(p2_.Piping))
                                            {
                                                bool found = false;
                                                foreach (PipeGroupAttributes plist in SJList)
                                                {
                                                    if (plist.familyInstanceID == point.Id)
                                                    {
                                                        found = true;
                                                        break;
                                                    }
                                                }
                                                if (!found)
                                                {
                                                    SJList.Add(group);
                                                }
                                                // Once a three-connector record is taken, the scan
                                                // of this connector's links stops; when the two
                                                // selected pipes are not parallel there is no break
                                                // and scanning continues.
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            bool found = false;
                                            foreach (PipeGroupAttributes plist in SJList)
                                            {
                                                if (plist.familyInstanceID == point.Id)
                                                {
                                                    found = true;
                                                    break;
                                                }
                                            }
                                            if (!found)
                                            {
                                                SJList.Add(group);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return SJList;
        }
        #endregion

        /// <summary>
        /// Returns the dictionary's keys that also appear in eIdList, in the dictionary's
        /// enumeration order. No geometric test happens here; the callers test parallelism on the
        /// result.
        /// </summary>
        private List<ElementId> ListParallelPiping(List<ElementId> eIdList, Dictionary<ElementId, bool> dic)
        {
            List<ElementId> idList = new List<ElementId>();
            foreach (KeyValuePair<ElementId, bool> p in dic)
            {
                if (eIdList.Contains(p.Key))
                {
                    idList.Add(p.Key);
                }
            }
            return idList;
        }

        /// <summary>
        /// Lets the user pick several elements with the shared filter and appends their ids to the
        /// caller's list. Cancelling throws OperationCanceledException to Execute; confirming an
        /// empty pick returns false.
        /// </summary>
        bool SelectFilterPiping(UIDocument uiDoc, FormRoundBeamUseHand formRoundBeamUseHand, ref List<ElementId> listPiping_SelId)
        {
            Document doc_ = uiDoc.Document;
            Autodesk.Revit.UI.Selection.Selection selection1 = uiDoc.Selection;
            ElemSJPYSelectionFilter selectQW = m_selectionFilter as ElemSJPYSelectionFilter;
            IList<Reference> referenceList = selection1.PickObjects(ObjectType.Element, selectQW, LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
            foreach (Reference reference in referenceList)
            {
                listPiping_SelId.Add(doc_.GetElement(reference).Id);
            }
            if (listPiping_SelId.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reconnects pipe with the pipes already in listSelectedPiping. The pipe is appended to
        /// the caller's list, which is why callers clear it before each use. RiserAutoConnectUtil
        /// is tried first; when it fails without having acted, SoldeDex.NewSomeConnect is tried
        /// with the same angle. A failure after acting, or a failed fallback, shows a message and
        /// nothing is thrown, so batch processing continues.
        /// </summary>
        private void CreatePipingByRegion(Autodesk.Revit.DB.Document doc, Pipe pipe, List<Pipe> listSelectedPiping, double max_distance)
        {
            listSelectedPiping.Add(pipe);
            WelviVio.HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil rutil = new WelviVio.HVAC.RiserAutoConnectUtils.RiserAutoConnectUtil(listSelectedPiping.Cast<MEPCurve>().ToList());
            // Every caller passes the form's angle into max_distance; the value is stored in
            // m_dAngle here and in dAngle for the fallback.
            rutil.m_dAngle = max_distance;
            if (!rutil.AutoConnectRiser())
            {
                if (rutil.HasAction)
                {
                    MessageBox.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg6"));
                }
                else if (!rutil.HasAction)
                {
                    SoldeDex soldeDex = new SoldeDex();
                    soldeDex.dAngle = max_distance;
                    if (!soldeDex.NewSomeConnect(listSelectedPiping.Cast<Pipe>().ToList()))
                    {
                        MessageBox.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg6"));
                    }
                    else
                    {
                        // Regenerates only after a successful fallback so the new connection's
                        // geometry is current for the next record.
                        doc.Regenerate();
                    }
                }
            }
        }

        #region SJTWOALINGNEW
        /// <summary>
        /// Handles a record with two pipes on fi. When both are selected, each not yet moved is
        /// first freed from its other fittings. If neither was split, fi is deleted, both move by
        /// the same vector and are reconnected to each other. If exactly one was split, its piece
        /// nearer fi moves and is reconnected to its stub. When only one pipe is selected, fi is
        /// deleted and that pipe or its piece moves and is reconnected to the unselected pipe.
        /// Every moved id is set true in all records.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SJTWOALINGNEW(Autodesk.Revit.DB.Document doc, List<ElementId> PipingIdList, List<PipeGroupAttributes> SJList, PipeGroupAttributes plist, Pipe piping1, Pipe piping2, FamilyInstance fi, ElementId PipingId1, ElementId PipingId2, XYZ LeftOrRight, double value, double angle)
        {
            if (PipingIdList.Contains(PipingId1) && PipingIdList.Contains(PipingId2))
            {
                Pipe pp1 = null;
                Pipe pp2 = null;
                Pipe pp3 = null;
                Pipe pp4 = null;
                if (!plist.dictionary[PipingId1])
                {
                    DisconnectPipe(doc, piping1, fi, PipingIdList, SJList, ref pp1, ref pp2);
                }
                if (!plist.dictionary[PipingId2])
                {
                    DisconnectPipe(doc, piping2, fi, PipingIdList, SJList, ref pp3, ref pp4);
                }
                if (pp1 == null && pp3 == null)
                {
                    doc.DeleteElement(fi);
                    if (!plist.dictionary[PipingId1])
                    {
                        // The move vector is the ±Z unit vector times |value|: value -0.5 with
                        // LeftOrRight (0,0,-1) gives (0,0,-0.5). Marking the id true in every
                        // record that holds it keeps another record's handler from moving the same
                        // pipe again.
                        ElementTransformUtils.MoveElement(doc, piping1.Id, LeftOrRight * Math.Abs(value));
                        foreach (PipeGroupAttributes pp in SJList)
                        {
                            if (pp.dictionary.ContainsKey(PipingId1))
                            {
                                pp.dictionary[PipingId1] = true;
                            }
                        }
                    }
                    if (!plist.dictionary[PipingId2])
                    {
                        ElementTransformUtils.MoveElement(doc, piping2.Id, LeftOrRight * Math.Abs(value));
                        foreach (PipeGroupAttributes pp in SJList)
                        {
                            if (pp.dictionary.ContainsKey(PipingId2))
                            {
                                pp.dictionary[PipingId2] = true;
                            }
                        }
                    }
                    // CreatePipingByRegion appends piping2 to this list, so the call reconnects
                    // piping1 and piping2.
                    List<Pipe> lsPipe = new List<Pipe>();
                    lsPipe.Clear();
                    lsPipe.Add(piping1);
                    CreatePipingByRegion(doc, piping2, lsPipe, angle);
                }
                else if (pp1 != null && pp3 == null)
                {
                    // The original id is replaced by both pieces in the selection list, so later
                    // records that test membership see the pieces as selected.
                    if (PipingIdList.Contains(PipingId1))
                    {
                        PipingIdList.Remove(PipingId1);
                        PipingIdList.Add(pp1.Id);
                        PipingIdList.Add(pp2.Id);
                    }
                    // DisconnectPipe wrote pp1's id into this record in place of piping1's, so
                    // this lookup finds it. Both pieces are marked moved though only pp1 moves, so
                    // no later record moves the stub pp2 either.
                    if (!plist.dictionary[pp1.Id])
                    {
                        ElementTransformUtils.MoveElement(doc, pp1.Id, LeftOrRight * Math.Abs(value));
                        foreach (PipeGroupAttributes pp in SJList)
                        {
                            if (pp.dictionary.ContainsKey(pp1.Id))
                            {
                                pp.dictionary[pp1.Id] = true;
                            }
                            if (pp.dictionary.ContainsKey(pp2.Id))
                            {
                                pp.dictionary[pp2.Id] = true;
                            }
                        }
                    }
                    List<Pipe> lsPipe = new List<Pipe>();
                    lsPipe.Clear();
                    lsPipe.Add(pp2);
                    // Reconnects the moved piece to the stub left on the other fitting.
                    CreatePipingByRegion(doc, pp1, lsPipe, angle);
                }
                else if (pp1 == null && pp3 != null)
                {
                    if (PipingIdList.Contains(PipingId2))
                    {
                        PipingIdList.Remove(PipingId2);
                        PipingIdList.Add(pp3.Id);
                        PipingIdList.Add(pp4.Id);
                    }
                    // Mirror of the branch above, for the case where only piping2 was split.
                    if (!plist.dictionary[pp3.Id])
                    {
                        ElementTransformUtils.MoveElement(doc, pp3.Id, LeftOrRight * Math.Abs(value));
                        foreach (PipeGroupAttributes pp in SJList)
                        {
                            if (pp.dictionary.ContainsKey(pp3.Id))
                            {
                                pp.dictionary[pp3.Id] = true;
                            }
                            if (pp.dictionary.ContainsKey(pp4.Id))
                            {
                                pp.dictionary[pp4.Id] = true;
                            }
                        }
                    }
                    List<Pipe> lsPipe = new List<Pipe>();
                    lsPipe.Clear();
                    lsPipe.Add(pp4);
                    CreatePipingByRegion(doc, pp3, lsPipe, angle);
                }
            }
            else
            {
                // Only piping1 is selected; it is freed, fi is deleted, and the unselected piping2
                // stays in place to be reconnected to.
                if (PipingIdList.Contains(PipingId1) && !PipingIdList.Contains(PipingId2))
                {
                    Pipe pp1 = null;
                    Pipe pp2 = null;
                    if (!plist.dictionary[PipingId1])
                    {
                        DisconnectPipe(doc, piping1, fi, PipingIdList, SJList, ref pp1, ref pp2);
                    }
                    doc.DeleteElement(fi);
                    // A null pp1 means no split happened: the whole pipe moves and is reconnected
                    // to piping2. Here plist's own entry is also set true directly, in addition to
                    // the loop over all records.
                    if ((object)pp1 == null)
                    {
                        if (!plist.dictionary[PipingId1])
                        {
                            ElementTransformUtils.MoveElement(doc, piping1.Id, LeftOrRight * Math.Abs(value));
                            plist.dictionary[PipingId1] = true;
                            foreach (PipeGroupAttributes pp in SJList)
                            {
                                if (pp.dictionary.ContainsKey(PipingId1))
                                {
                                    pp.dictionary[PipingId1] = true;
                                }
                            }
                        }
                        List<Pipe> lsPipe = new List<Pipe>();
                        lsPipe.Clear();
                        lsPipe.Add(piping2);
                        CreatePipingByRegion(doc, piping1, lsPipe, angle);
                    }
                    else
                    {
                        // After a split the piece nearer fi moves and is reconnected twice: first
                        // to its stub pp2, then to the unselected piping2, whose fitting was
                        // deleted above.
                        if (PipingIdList.Contains(PipingId1))
                        {
                            PipingIdList.Remove(PipingId1);
                            PipingIdList.Add(pp1.Id);
                            PipingIdList.Add(pp2.Id);
                        }
                        if (!plist.dictionary[pp1.Id])
                        {
                            ElementTransformUtils.MoveElement(doc, pp1.Id, LeftOrRight * Math.Abs(value));
                            foreach (PipeGroupAttributes pp in SJList)
                            {
                                if (pp.dictionary.ContainsKey(pp1.Id))
                                {
                                    pp.dictionary[pp1.Id] = true;
                                }
                                if (pp.dictionary.ContainsKey(pp2.Id))
                                {
                                    pp.dictionary[pp2.Id] = true;
                                }
                            }
                        }
                        List<Pipe> lsPipe = new List<Pipe>();
                        lsPipe.Clear();
                        lsPipe.Add(pp2);
                        CreatePipingByRegion(doc, pp1, lsPipe, angle);
                        lsPipe.Clear();
                        lsPipe.Add(piping2);
                        CreatePipingByRegion(doc, pp1, lsPipe, angle);
                    }
                }
                else if (!PipingIdList.Contains(PipingId1) && PipingIdList.Contains(PipingId2))
                {
                    // Mirror of the branch above with piping2 selected and piping1 fixed.
                    Pipe pp3 = null;
                    Pipe pp4 = null;
                    if (!plist.dictionary[PipingId2])
                    {
                        DisconnectPipe(doc, piping2, fi, PipingIdList, SJList, ref pp3, ref pp4);
                    }
                    doc.DeleteElement(fi);
                    if ((object)pp3 == null)
                    {
                        if (!plist.dictionary[PipingId2])
                        {
                            ElementTransformUtils.MoveElement(doc, piping2.Id, LeftOrRight * Math.Abs(value));
                            foreach (PipeGroupAttributes pp in SJList)
                            {
                                if (pp.dictionary.ContainsKey(PipingId2))
                                {
                                    pp.dictionary[PipingId2] = true;
                                }
                            }
                        }

                        List<Pipe> lsPipe = new List<Pipe>();
                        lsPipe.Clear();
                        lsPipe.Add(piping1);
                        CreatePipingByRegion(doc, piping2, lsPipe, angle);
                    }
                    else
                    {
                        if (PipingIdList.Contains(PipingId2))
                        {
                            PipingIdList.Remove(PipingId2);
                            PipingIdList.Add(pp3.Id);
                            PipingIdList.Add(pp4.Id);
                        }
                        if (!plist.dictionary[pp3.Id])
                        {
                            ElementTransformUtils.MoveElement(doc, pp3.Id, LeftOrRight * Math.Abs(value));
                            foreach (PipeGroupAttributes pp in SJList)
                            {
                                if (pp.dictionary.ContainsKey(pp3.Id))
                                {
                                    pp.dictionary[pp3.Id] = true;
                                }
                                if (pp.dictionary.ContainsKey(pp4.Id))
                                {
                                    pp.dictionary[pp4.Id] = true;
                                }
                            }
                        }
                        List<Pipe> lsPipe = new List<Pipe>();
                        lsPipe.Clear();
                        lsPipe.Add(pp4);
                        CreatePipingByRegion(doc, pp3, lsPipe, angle);

                        lsPipe.Clear();
                        lsPipe.Add(piping1);
                        CreatePipingByRegion(doc, pp3, lsPipe, angle);
                    }
                }
            }
        }
        #endregion

        #region SJTHREE
        /// <summary>
        /// Handles a three-connector fitting whose three pipes are all selected. Each pipe not yet
        /// moved is freed by DisconnectPipe, the fitting is deleted, and each pipe is handled
        /// alone: without a split the whole pipe moves; after a split its piece nearer the fitting
        /// moves, is reconnected to its stub and takes the pipe's place in the last step. Finally
        /// piping3 is reconnected with piping1 and piping2. The move vector and marking rules are
        /// those of SJTWOALINGNEW.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SJTHREE(Autodesk.Revit.DB.Document doc, List<ElementId> PipingIdList, List<PipeGroupAttributes> SJList, PipeGroupAttributes plist, Pipe piping1, Pipe piping2, Pipe piping3, FamilyInstance fi, XYZ LeftOrRight, double value, double angle)
        {
            List<Pipe> lsPipe = new List<Pipe>();
            Pipe pp1 = null;
            Pipe pp2 = null;
            Pipe pp3 = null;
            Pipe pp4 = null;
            Pipe pp5 = null;
            Pipe pp6 = null;
            if (!plist.dictionary[piping1.Id])
            {
                DisconnectPipe(doc, piping1, fi, PipingIdList, SJList, ref pp1, ref pp2);
            }
            if (!plist.dictionary[piping2.Id])
            {
                DisconnectPipe(doc, piping2, fi, PipingIdList, SJList, ref pp3, ref pp4);
            }
            if (!plist.dictionary[piping3.Id])
            {
                DisconnectPipe(doc, piping3, fi, PipingIdList, SJList, ref pp5, ref pp6);
            }
            // The fitting is deleted only after all three DisconnectPipe calls, since each of them
            // compares links against fi's id.
            doc.DeleteElement(fi);
            if (pp1 == null)
            {
                if (!plist.dictionary[piping1.Id])
                {
                    ElementTransformUtils.MoveElement(doc, piping1.Id, LeftOrRight * Math.Abs(value));
                    foreach (PipeGroupAttributes pp in SJList)
                    {
                        if (pp.dictionary.ContainsKey(piping1.Id))
                        {
                            pp.dictionary[piping1.Id] = true;
                        }
                    }
                }
            }
            else
            {
                // The selection list swaps the original id for both pieces.
                if (PipingIdList.Contains(piping1.Id))
                {
                    PipingIdList.Remove(piping1.Id);
                    PipingIdList.Add(pp1.Id);
                    PipingIdList.Add(pp2.Id);
                }
                if (!plist.dictionary[pp1.Id])
                {
                    ElementTransformUtils.MoveElement(doc, pp1.Id, LeftOrRight * Math.Abs(value));
                    foreach (PipeGroupAttributes pp in SJList)
                    {
                        if (pp.dictionary.ContainsKey(pp1.Id))
                        {
                            pp.dictionary[pp1.Id] = true;
                        }
                        if (pp.dictionary.ContainsKey(pp2.Id))
                        {
                            pp.dictionary[pp2.Id] = true;
                        }
                    }
                    // The local now names the moved piece, so the last reconnection uses it; when
                    // the piece was already marked moved, the local keeps naming the original
                    // pipe.
                    piping1 = pp1;
                }
                lsPipe.Clear();
                lsPipe.Add(pp2);
                CreatePipingByRegion(doc, pp1, lsPipe, angle);
            }
            if (pp3 == null)
            {
                if (!plist.dictionary[piping2.Id])
                {
                    ElementTransformUtils.MoveElement(doc, piping2.Id, LeftOrRight * Math.Abs(value));
                    foreach (PipeGroupAttributes pp in SJList)
                    {
                        if (pp.dictionary.ContainsKey(piping2.Id))
                        {
                            pp.dictionary[piping2.Id] = true;
                        }
                    }
                }
            }
            else
            {
                // Same steps for the second pipe's pieces.
                if (PipingIdList.Contains(piping2.Id))
                {
                    PipingIdList.Remove(piping2.Id);
                    PipingIdList.Add(pp3.Id);
                    PipingIdList.Add(pp4.Id);
                }
                if (!plist.dictionary[pp3.Id])
                {
                    ElementTransformUtils.MoveElement(doc, pp3.Id, LeftOrRight * Math.Abs(value));
                    foreach (PipeGroupAttributes pp in SJList)
                    {
                        if (pp.dictionary.ContainsKey(pp3.Id))
                        {
                            pp.dictionary[pp3.Id] = true;
                        }
                        if (pp.dictionary.ContainsKey(pp4.Id))
                        {
                            pp.dictionary[pp4.Id] = true;
                        }
                    }
                    piping2 = pp3;
                }
                lsPipe.Clear();
                lsPipe.Add(pp4);
                CreatePipingByRegion(doc, pp3, lsPipe, angle);
            }
            if (pp5 == null)
            {
                if (!plist.dictionary[piping3.Id])
                {
                    ElementTransformUtils.MoveElement(doc, piping3.Id, LeftOrRight * Math.Abs(value));
                    foreach (PipeGroupAttributes pp in SJList)
                    {
                        if (pp.dictionary.ContainsKey(piping3.Id))
                        {
                            pp.dictionary[piping3.Id] = true;
                        }
                    }
                }
            }
            else
            {
                // Same steps for the third pipe's pieces.
                if (PipingIdList.Contains(piping3.Id))
                {
                    PipingIdList.Remove(piping3.Id);
                    PipingIdList.Add(pp5.Id);
                    PipingIdList.Add(pp6.Id);
                }
                if (!plist.dictionary[pp5.Id])
                {
                    ElementTransformUtils.MoveElement(doc, pp5.Id, LeftOrRight * Math.Abs(value));
                    foreach (PipeGroupAttributes pp in SJList)
                    {
                        if (pp.dictionary.ContainsKey(pp5.Id))
                        {
                            pp.dictionary[pp5.Id] = true;
                        }
                        if (pp.dictionary.ContainsKey(pp6.Id))
                        {
                            pp.dictionary[pp6.Id] = true;
                        }
                    }
                    piping3 = pp5;
                }
                lsPipe.Clear();
                lsPipe.Add(pp6);
                CreatePipingByRegion(doc, pp5, lsPipe, angle);
            }
            // Reconnects the three runs: piping1 and piping2 are in the list and
            // CreatePipingByRegion appends piping3.
            lsPipe.Clear();
            lsPipe.Add(piping1);
            lsPipe.Add(piping2);
            CreatePipingByRegion(doc, piping3, lsPipe, angle);
        }
        #endregion

        #region SJTWOALING
        /// <summary>
        /// Handles a three-connector fitting where piping2 and piping3 are selected and piping1 is
        /// not. Nothing happens unless the two selected pipes are parallel. Each selected pipe is
        /// freed, the fitting is deleted, each selected pipe or its piece moves, and piping1, which
        /// stays in place, is reconnected to both. SJTWONEW then finds the fitting that
        /// reconnection produced and rewrites the records and selection list to name it and the
        /// pipes beside it, flagged true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SJTWOALING(Autodesk.Revit.DB.Document doc, List<ElementId> PipingIdList, List<PipeGroupAttributes> SJList, PipeGroupAttributes plist, Pipe piping1, Pipe piping2, Pipe piping3, FamilyInstance fi, XYZ LeftOrRight, double value, double angle)
        {
            WelviVio.Revit.HYPiping<Pipe> hypiping1 = new WelviVio.Revit.HYPiping<Pipe>(piping1);
            WelviVio.Revit.HYPiping<Pipe> hypiping2 = new WelviVio.Revit.HYPiping<Pipe>(piping2);
            WelviVio.Revit.HYPiping<Pipe> hypiping3 = new WelviVio.Revit.HYPiping<Pipe>(piping3);
            if (hypiping2.IsParallel(piping3))
            {
                List<Pipe> lsPipe = new List<Pipe>();
                Pipe pp1 = null;
                Pipe pp2 = null;
                Pipe pp3 = null;
                Pipe pp4 = null;

                // Ids and positions are read before the fitting is deleted, because SJTWONEW needs
                // them afterwards and a deleted element's properties can no longer be read.
                ElementId fiId = fi.Id;
                ElementId piping2Id = piping2.Id;
                ElementId piping3Id = piping3.Id;
                XYZ fiPoint = (fi.Location as LocationPoint).Point;
                XYZ pp2Point = GetPipePoint(piping2);
                XYZ pp3Point = GetPipePoint(piping3);

                if (!plist.dictionary[piping2.Id])
                {
                    DisconnectPipe(doc, piping2, fi, PipingIdList, SJList, ref pp1, ref pp2);
                }
                if (!plist.dictionary[piping3.Id])
                {
                    DisconnectPipe(doc, piping3, fi, PipingIdList, SJList, ref pp3, ref pp4);
                }
                doc.DeleteElement(fi);
                if (pp1 == null)
                {
                    if (!plist.dictionary[piping2.Id])
                    {
                        ElementTransformUtils.MoveElement(doc, piping2.Id, LeftOrRight * Math.Abs(value));
                        foreach (PipeGroupAttributes pp in SJList)
                        {
                            if (pp.dictionary.ContainsKey(piping2.Id))
                            {
                                pp.dictionary[piping2.Id] = true;
                            }
                        }
                    }
                }
                else
                {
                    if (PipingIdList.Contains(piping2Id))
                    {
                        PipingIdList.Remove(piping2Id);
                        PipingIdList.Add(pp1.Id);
                        PipingIdList.Add(pp2.Id);
                    }
                    if (!plist.dictionary[pp1.Id])
                    {
                        ElementTransformUtils.MoveElement(doc, pp1.Id, LeftOrRight * Math.Abs(value));
                        foreach (PipeGroupAttributes pp in SJList)
                        {
                            if (pp.dictionary.ContainsKey(pp1.Id))
                            {
                                pp.dictionary[pp1.Id] = true;
                            }
                            if (pp.dictionary.ContainsKey(pp2.Id))
                            {
                                pp.dictionary[pp2.Id] = true;
                            }
                        }
                        // piping2 now names the moved piece, so piping1 is reconnected to it
                        // below.
                        piping2 = pp1;
                    }
                    lsPipe.Clear();
                    lsPipe.Add(pp2);
                    CreatePipingByRegion(doc, pp1, lsPipe, angle);
                }
                if (pp3 == null)
                {
                    if (!plist.dictionary[piping3.Id])
                    {
                        ElementTransformUtils.MoveElement(doc, piping3.Id, LeftOrRight * Math.Abs(value));
                        foreach (PipeGroupAttributes pp in SJList)
                        {
                            if (pp.dictionary.ContainsKey(piping3.Id))
                            {
                                pp.dictionary[piping3.Id] = true;
                            }
                        }
                    }
                }
                else
                {
                    if (PipingIdList.Contains(piping3Id))
                    {
                        PipingIdList.Remove(piping3Id);
                        PipingIdList.Add(pp3.Id);
                        PipingIdList.Add(pp4.Id);
                    }
                    if (!plist.dictionary[pp3.Id])
                    {
                        ElementTransformUtils.MoveElement(doc, pp3.Id, LeftOrRight * Math.Abs(value));
                        foreach (PipeGroupAttributes pp in SJList)
                        {
                            if (pp.dictionary.ContainsKey(pp3.Id))
                            {
                                pp.dictionary[pp3.Id] = true;
                            }
                            if (pp.dictionary.ContainsKey(pp4.Id))
                            {
                                pp.dictionary[pp4.Id] = true;
                            }
                        }
                        // piping3 likewise now names its moved piece.
                        piping3 = pp3;
                    }
                    lsPipe.Clear();
                    lsPipe.Add(pp4);
                    CreatePipingByRegion(doc, pp3, lsPipe, angle);
                }

                lsPipe.Clear();
                lsPipe.Add(piping2);
                lsPipe.Add(piping3);
                CreatePipingByRegion(doc, piping1, lsPipe, angle);
                // The offset passed is the same move vector, so SJTWONEW searches near the old
                // midpoints shifted by that vector; the true flag marks the rewritten ids as
                // already moved.
                SJTWONEW(SJList, PipingIdList, piping1, fiPoint, pp2Point, pp3Point, fiId, piping2Id, piping3Id, LeftOrRight * Math.Abs(value), true);
            }
        }
        #endregion

        #region SJONE
        /// <summary>
        /// Handles a three-connector fitting where only PipingId is selected; p1 and p2 are the
        /// other pipes. NewIdIsWhat decides whether the selected pipe is the non-parallel member.
        /// If so, it is freed, the fitting is deleted, the pipe or its piece moves and is
        /// reconnected to p1 and p2, and without a split SJTWONEW retargets the records to the new
        /// fitting. Otherwise the fitting stays, the pipe is split near it, and a piece away from
        /// it moves and is reconnected.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SJONE(Autodesk.Revit.DB.Document doc, List<ElementId> PipingIdList, List<PipeGroupAttributes> SJList, FamilyInstance fi, ElementId PipingId, double value, XYZ LeftOrRight, double angle, Pipe p1, Pipe p2)
        {
            List<Pipe> lsPipe = new List<Pipe>();
            Pipe piping1 = doc.GetElement(PipingId) as Pipe;
            // flagg is true when the selected pipe is the non-parallel member: with p1 and p2
            // along X and the selected pipe along Y, the selected pipe is the one NewIdIsWhat
            // picks, and it matches PipingId.
            bool flagg = NewIdIsWhat(fi, PipingId, piping1, p1, p2);
            WelviVio.Revit.HYPiping<Pipe> piping1hypiping1 = new WelviVio.Revit.HYPiping<Pipe>(piping1);
            if (flagg)
            {
                Pipe pp1 = null;
                Pipe pp2 = null;
                // DisconnectPipe is called for each record that still holds the pipe unmoved when
                // the loop reaches it.
                foreach (PipeGroupAttributes pgae in SJList)
                {
                    if (pgae.dictionary.ContainsKey(piping1.Id) && !pgae.dictionary[piping1.Id])
                    {
                        DisconnectPipe(doc, piping1, fi, PipingIdList, SJList, ref pp1, ref pp2);
                    }
                }
                // Ids and positions are saved before the fitting is deleted, for the SJTWONEW call
                // below.
                ElementId fifi = fi.Id;
                ElementId p1Id = p1.Id;
                ElementId p2Id = p2.Id;
                XYZ fiXYZ = (fi.Location as LocationPoint).Point;
                XYZ p1XYZ = GetPipePoint(p1);
                XYZ p2XYZ = GetPipePoint(p2);
                doc.DeleteElement(fi);
                if (pp1 == null)
                {
                    // Only the first record holding the pipe is acted on; the return ends the
                    // method after it.
                    foreach (PipeGroupAttributes pgae in SJList)
                    {
                        if (pgae.dictionary.ContainsKey(piping1.Id))
                        {
                            if (!pgae.dictionary[piping1.Id])
                            {
                                ElementTransformUtils.MoveElement(doc, piping1.Id, LeftOrRight * Math.Abs(value));
                                foreach (PipeGroupAttributes pp in SJList)
                                {
                                    if (pp.dictionary.ContainsKey(piping1.Id))
                                    {
                                        pp.dictionary[piping1.Id] = true;
                                    }
                                }
                            }
                            lsPipe.Clear();
                            lsPipe.Add(p1);
                            lsPipe.Add(p2);
                            CreatePipingByRegion(doc, piping1, lsPipe, angle);
                            // A zero offset and a false flag: the records are pointed at the new
                            // fitting while the neighbouring pipes are recorded as not moved.
                            SJTWONEW(SJList, PipingIdList, piping1, fiXYZ, p1XYZ, p2XYZ, fifi, p1Id, p2Id, new XYZ(0, 0, 0), false);
                            return;
                        }
                    }
                }
                else
                {
                    // After a split the selection list swaps the original id for both pieces
                    // before the piece nearer the fitting moves.
                    if (PipingIdList.Contains(PipingId))
                    {
                        PipingIdList.Remove(PipingId);
                        PipingIdList.Add(pp1.Id);
                        PipingIdList.Add(pp2.Id);
                    }
                    foreach (PipeGroupAttributes pgae in SJList)
                    {
                        if (pgae.dictionary.ContainsKey(pp1.Id))
                        {
                            if (!pgae.dictionary[pp1.Id])
                            {
                                ElementTransformUtils.MoveElement(doc, pp1.Id, LeftOrRight * Math.Abs(value));
                                foreach (PipeGroupAttributes pp in SJList)
                                {
                                    if (pp.dictionary.ContainsKey(pp1.Id))
                                    {
                                        pp.dictionary[pp1.Id] = true;
                                    }
                                    if (pp.dictionary.ContainsKey(pp2.Id))
                                    {
                                        pp.dictionary[pp2.Id] = true;
                                    }
                                }
                            }
                            lsPipe.Clear();
                            lsPipe.Add(p1);
                            lsPipe.Add(p2);
                            // The moved piece is reconnected to p1 and p2; SJTWONEW is not called
                            // on this path.
                            CreatePipingByRegion(doc, pp1, lsPipe, angle);
                            return;
                        }
                    }
                }
            }
            else
            {
                // Run case: the method returns without change at the first record that marks the
                // pipe as already moved.
                Pipe pp1 = null;
                Pipe pp2 = null;
                Pipe pp3 = null;
                Pipe pp4 = null;
                foreach (PipeGroupAttributes pgae in SJList)
                {
                    if (pgae.dictionary.ContainsKey(piping1.Id))
                    {
                        if (!pgae.dictionary[piping1.Id])
                        {
                            DisconnectPipe(doc, piping1, fi, PipingIdList, SJList, ref pp1, ref pp2);
                        }
                        else
                        {
                            return;
                        }
                    }
                }
                if (pp1 == null)
                {
                    // No split happened at another fitting, so the pipe is split 3 sizes from its
                    // end nearest this fitting. pp3 is the piece nearer the fitting's record point
                    // and pp4 the far one; the selection list gets both.
                    SJONEGetFromatherArray(doc, piping1, fi, SJList, ref pp3, ref pp4);
                    if (pp4 != null && PipingIdList.Contains(PipingId))
                    {
                        PipingIdList.Remove(PipingId);
                        PipingIdList.Add(pp4.Id);
                        PipingIdList.Add(pp3.Id);
                    }
                    // Only the first record is examined, since both paths inside the loop return.
                    // If it holds pp4 and pp4 is unmoved, pp4 moves and both pieces are marked; if
                    // it does not hold pp4, pp4 moves without marking. Either way pp4 is
                    // reconnected to pp3, the stub left on the fitting.
                    foreach (PipeGroupAttributes pgae in SJList)
                    {
                        if (pgae.dictionary.ContainsKey(pp4.Id))
                        {
                            if (!pgae.dictionary[pp4.Id])
                            {
                                ElementTransformUtils.MoveElement(doc, pp4.Id, LeftOrRight * Math.Abs(value));
                                foreach (PipeGroupAttributes pp in SJList)
                                {
                                    if (pp.dictionary.ContainsKey(pp4.Id))
                                    {
                                        pp.dictionary[pp4.Id] = true;
                                    }
                                    if (pp.dictionary.ContainsKey(pp3.Id))
                                    {
                                        pp.dictionary[pp3.Id] = true;
                                    }
                                }
                            }
                            lsPipe.Clear();
                            lsPipe.Add(pp4);
                            CreatePipingByRegion(doc, pp3, lsPipe, angle);
                            return;
                        }
                        ElementTransformUtils.MoveElement(doc, pp4.Id, LeftOrRight * Math.Abs(value));
                        lsPipe.Clear();
                        lsPipe.Add(pp4);
                        CreatePipingByRegion(doc, pp3, lsPipe, angle);
                        return;
                    }
                }
                else
                {
                    // After a split elsewhere, pp2 is split again 3 sizes from its end nearest
                    // this fitting; pp3 and pp4 come back ordered by distance to this fitting's
                    // record point, and the selection list swaps the id for them.
                    SJONEGetFromatherArray(doc, pp2, fi, SJList, ref pp3, ref pp4);
                    if (pp3 != null && PipingIdList.Contains(PipingId))
                    {
                        PipingIdList.Remove(PipingId);
                        PipingIdList.Add(pp3.Id);
                        PipingIdList.Add(pp4.Id);
                    }
                    // Again only the first record is examined. pp3 moves, conditionally when the
                    // record holds it and unconditionally otherwise, and is marked moved together
                    // with pp4.
                    foreach (PipeGroupAttributes pgae in SJList)
                    {
                        if (pgae.dictionary.ContainsKey(pp3.Id))
                        {
                            if (!pgae.dictionary[pp3.Id])
                            {
                                ElementTransformUtils.MoveElement(doc, pp3.Id, LeftOrRight * Math.Abs(value));
                                foreach (PipeGroupAttributes pp in SJList)
                                {
                                    if (pp.dictionary.ContainsKey(pp3.Id))
                                    {
                                        pp.dictionary[pp3.Id] = true;
                                    }
                                    if (pp.dictionary.ContainsKey(pp4.Id))
                                    {
                                        pp.dictionary[pp4.Id] = true;
                                    }
                                }
                            }
                            // pp1 is joined to pp4 and then pp3 is joined to pp4.
                            lsPipe.Clear();
                            lsPipe.Add(pp4);
                            CreatePipingByRegion(doc, pp1, lsPipe, angle);
                            lsPipe.Clear();
                            lsPipe.Add(pp4);
                            CreatePipingByRegion(doc, pp3, lsPipe, angle);
                            return;
                        }
                        ElementTransformUtils.MoveElement(doc, pp3.Id, LeftOrRight * Math.Abs(value));
                        foreach (PipeGroupAttributes pp in SJList)
                        {
                            if (pp.dictionary.ContainsKey(pp3.Id))
                            {
                                pp.dictionary[pp3.Id] = true;
                            }
                            if (pp.dictionary.ContainsKey(pp4.Id))
                            {
                                pp.dictionary[pp4.Id] = true;
                            }
                        }
                        lsPipe.Clear();
                        lsPipe.Add(pp4);
                        CreatePipingByRegion(doc, pp1, lsPipe, angle);
                        lsPipe.Clear();
                        lsPipe.Add(pp4);
                        CreatePipingByRegion(doc, pp3, lsPipe, angle);
                        return;
                    }
                }
            }
        }
        #endregion

        #region SJTWONEW
        /// <summary>
        /// Rewrites the records and selection list after a reconnection replaced the deleted
        /// fitting fiId. From p0's end nearer the old fitting position it follows a link to a
        /// fitting and takes the pipe on its other side; that fitting must have two connectors.
        /// From that pipe's end nearer attr1's old point plus the offset it follows the next link
        /// to a three-connector fitting and takes its other two pipes. Records naming fiId now name
        /// that fitting, and attr1 and attr2 are replaced by those two pipes with flag fla.
        /// </summary>
        private void SJTWONEW(List<PipeGroupAttributes> SJList, List<ElementId> PipingIdList, Pipe p0, XYZ fiXYZ, XYZ attr1_ptFamilyInstance, XYZ attr2_ptFamilyInstance, ElementId fiId, ElementId attr1, ElementId attr2, XYZ LeftOrRight, bool fla)
        {
            Connector cn1 = p0.ConnectorManager.Lookup(0);
            Connector cn2 = p0.ConnectorManager.Lookup(1);
            double d1 = fiXYZ.DistanceTo(cn1.Origin);
            double d2 = fiXYZ.DistanceTo(cn2.Origin);
            // d1 < d2 picks p0's end nearer the old fitting position; with the old fitting at
            // (0,0,0) and ends at (0.2,0,0) and (5,0,0), the first end is followed.
            ConnectorSetIterator iterators = (d1 < d2 ? cn1 : cn2).AllRefs.ForwardIterator();
            while (iterators.MoveNext())
            {
                Connector others = iterators.Current as Connector;
                if (others != null)
                {
                    if (others.ConnectorType == ConnectorType.End || others.ConnectorType == ConnectorType.Curve || others.ConnectorType == ConnectorType.LogicalCurve)
                    {
                        FamilyInstance point = others.Owner as FamilyInstance;
                        if (point != null)
                        {
                            ConnectorSet connectorSet1 = point.MEPModel.ConnectorManager.Connectors;
                            Pipe p1 = null;
                            SJPYGetPipe(connectorSet1, p0, ref p1);
                            Connector cnn1 = p1.ConnectorManager.Lookup(0);
                            Connector cnn2 = p1.ConnectorManager.Lookup(1);
                            // Adding LeftOrRight shifts attr1's old midpoint by the move vector,
                            // so the end nearer where that pipe now lies is followed; with a zero
                            // vector the old point is used as is.
                            double d11 = (attr1_ptFamilyInstance + LeftOrRight).DistanceTo(cnn1.Origin);
                            double d22 = (attr1_ptFamilyInstance + LeftOrRight).DistanceTo(cnn2.Origin);
                            ConnectorSetIterator iterator1 = (d11 < d22 ? cnn1 : cnn2).AllRefs.ForwardIterator();
                            while (iterator1.MoveNext())
                            {
                                Connector other1 = iterator1.Current as Connector;
                                if (other1 != null)
                                {
                                    if (other1.ConnectorType == ConnectorType.End || other1.ConnectorType == ConnectorType.Curve || other1.ConnectorType == ConnectorType.LogicalCurve)
                                    {
                                        point = other1.Owner as FamilyInstance;
                                        if (point != null)
                                        {
                                            ConnectorSet connectorSet2 = point.MEPModel.ConnectorManager.Connectors;
                                            Pipe p1_1 = null;
                                            Pipe p1_2 = null;
                                            SJTHREEGetPipes(connectorSet2, p1, ref p1_1, ref p1_2);
                                            XYZ p1_1XYZ = GetPipePoint(p1_1);
                                            XYZ p1_2XYZ = GetPipePoint(p1_2);
                                            Pipe p1_1P2 = null;
                                            Pipe p1_2P2 = null;
                                            // Orders the two pipes so that p1_1P2 takes attr1's
                                            // place when IsSameDirectionTo reports the vector from
                                            // attr2 to attr1 and the vector from p1_2 to p1_1 as
                                            // the same direction; otherwise they are swapped.
                                            if (RevitElementExtension.IsSameDirectionTo(attr1_ptFamilyInstance - attr2_ptFamilyInstance, p1_1XYZ - p1_2XYZ))
                                            {
                                                p1_1P2 = p1_1;
                                                p1_2P2 = p1_2;
                                            }
                                            else
                                            {
                                                p1_1P2 = p1_2;
                                                p1_2P2 = p1_1;
                                            }
                                            foreach (PipeGroupAttributes pp in SJList)
                                            {
                                                for (int n = 0; n < pp.dictionary.Count; n++)
                                                {
                                                    // The inner for repeats the same tests; after the
                                                    // first replacement the old keys are gone, so later
                                                    // rounds change nothing. Every record that named the
                                                    // deleted fitting is pointed at the fitting found
                                                    // here.
                                                    if (pp.familyInstanceID.Equals(fiId))
                                                    {
                                                        pp.familyInstanceID = point.Id;
                                                    }
                                                    if (pp.dictionary.ContainsKey(attr1))
                                                    {
                                                        pp.dictionary.Remove(attr1);
                                                        pp.dictionary.Add(p1_1P2.Id, fla);
                                                    }
                                                    if (pp.dictionary.ContainsKey(attr2))
                                                    {
                                                        pp.dictionary.Remove(attr2);
                                                        pp.dictionary.Add(p1_2P2.Id, fla);
                                                    }
                                                }
                                            }

                                            // Selected ids are swapped one for one, so the new
                                            // pipes count as selected for records processed later.
                                            if (PipingIdList.Contains(attr1))
                                            {
                                                PipingIdList.Remove(attr1);
                                                PipingIdList.Add(p1_1P2.Id);
                                            }
                                            if (PipingIdList.Contains(attr2))
                                            {
                                                PipingIdList.Remove(attr2);
                                                PipingIdList.Add(p1_2P2.Id);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Splits pipe 3 sizes in from its end nearer fi and rewrites the records the same way
        /// DisconnectPipe does: p1 gets the piece whose midpoint is nearer fi's record point and p2
        /// the other, and every record holding the old id takes its own nearer piece flagged false.
        /// p1 and p2 are assigned only from fi's record, so they keep their incoming values when
        /// that record does not hold the pipe's id.
        /// </summary>
        private void SJONEGetFromatherArray(Autodesk.Revit.DB.Document doc, Pipe pipe, FamilyInstance fi, List<PipeGroupAttributes> SJList, ref Pipe p1, ref Pipe p2)
        {
            WelviVio.Revit.HYPiping<Pipe> hYPipe = new WelviVio.Revit.HYPiping<Pipe>(pipe);
            ElementId eid = pipe.Id;
            Connector c1 = pipe.ConnectorManager.Lookup(0);
            Connector c2 = pipe.ConnectorManager.Lookup(1);
            double cv1v1 = c1.Origin.DistanceTo((fi.Location as LocationPoint).Point);
            Connector c11;
            XYZ dir_;
            double cv2v2 = c2.Origin.DistanceTo((fi.Location as LocationPoint).Point);
            // The connector nearer fi's location is the split's starting end, and dir_ points from
            // it toward the other end.
            if (cv1v1 < cv2v2)
            {
                c11 = c1;
                dir_ = (c2.Origin - c1.Origin).Normalize();
            }
            else
            {
                c11 = c2;
                dir_ = (c1.Origin - c2.Origin).Normalize();
            }
            // With the near end at (0,0,0), the far end at (10,0,0) and an outer diameter of 0.25,
            // the split point is (0.75,0,0); the split runs in a SubTransaction inside the open
            // outer transaction.
            double dn = GetWidthOrDiameter(pipe);
            SubTransaction transaction = new SubTransaction(doc);
            transaction.Start();
            List<Pipe> lsPipe = hYPipe.Separate(c11.Origin + dir_ * dn * 3);

            doc.Regenerate();
            transaction.Commit();
            foreach (PipeGroupAttributes pp in SJList)
            {
                for (int n = 0; n < pp.dictionary.Count; n++)
                {
                    if (pp.dictionary.ContainsKey(eid))
                    {
                        double firstPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[0]));
                        double secondPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[1]));
                        if (fi.Id == pp.familyInstanceID)
                        {
                            if (firstPieceDistance < secondPieceDistance)
                            {
                                p1 = lsPipe[0];
                                p2 = lsPipe[1];
                            }
                            else
                            {
                                p1 = lsPipe[1];
                                p2 = lsPipe[0];
                            }
                            break;
                        }
                    }
                }
            }
            foreach (PipeGroupAttributes pp in SJList)
            {
                for (int n = 0; n < pp.dictionary.Count; n++)
                {
                    if (pp.dictionary.ContainsKey(eid))
                    {
                        pp.dictionary.Remove(eid);
                        double firstPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[0]));
                        double secondPieceDistance = pp.ptFamilyInstance.DistanceTo(GetPipePoint(lsPipe[1]));
                        if (firstPieceDistance < secondPieceDistance)
                        {
                            pp.dictionary.Add(lsPipe[0].Id, false);
                        }
                        else
                        {
                            pp.dictionary.Add(lsPipe[1].Id, false);
                        }
                        break;
                    }
                }
            }
        }

        #region [SJPYGetPipe] Method
        /// <summary>
        /// Returns in p1 the pipe on the other side of a two-connector fitting. connectors must
        /// hold exactly two entries, since the array has two slots and a third would overflow it.
        /// If the first connector's element is not pipe, that first element is returned, even when
        /// neither matches; an element that is not a Pipe comes back as null from the cast.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SJPYGetPipe(ConnectorSet connectors, Pipe pipe, ref Pipe p1)
        {
            Connector[] cs = new Connector[2];
            int i = 0;
            foreach (Connector c in connectors)
            {
                cs[i] = c;
                i++;
            }
            Pipe p1_ = FindConnectedElement(cs[0]) as Pipe;
            Pipe p2_ = FindConnectedElement(cs[1]) as Pipe;
            if (pipe.Id == p1_.Id)
            {
                p1 = p2_;
                return;
            }
            p1 = p1_;
        }
        #endregion

        #region [SJFOURGetPipes] Method
        /// <summary>
        /// Returns the three pipes on a four-connector fitting other than pipe, in connector order.
        /// connectors must hold exactly four entries. When pipe is on none of them, the outputs
        /// keep their incoming values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SJFOURGetPipes(ConnectorSet connectors, Pipe pipe, ref Pipe p1, ref Pipe p2, ref Pipe p3)
        {
            Connector[] cs = new Connector[4];
            int i = 0;
            foreach (Connector c in connectors)
            {
                cs[i] = c;
                i++;
            }
            Pipe p1_ = FindConnectedElement(cs[0]) as Pipe;
            Pipe p2_ = FindConnectedElement(cs[1]) as Pipe;
            Pipe p3_ = FindConnectedElement(cs[2]) as Pipe;
            Pipe p4_ = FindConnectedElement(cs[3]) as Pipe;
            if (pipe.Id == p1_.Id)
            {
                p1 = p2_;
                p2 = p3_;
                p3 = p4_;
                return;
            }
            if (pipe.Id == p2_.Id)
            {
                p1 = p1_;
                p2 = p3_;
                p3 = p4_;
                return;
            }
            if (pipe.Id == p3_.Id)
            {
                p1 = p1_;
                p2 = p2_;
                p3 = p4_;
                return;
            }
            if (pipe.Id == p4_.Id)
            {
                p1 = p1_;
                p2 = p2_;
                p3 = p3_;
            }
        }
        #endregion

        #region [SJTHREEGetPipes] Method
        /// <summary>
        /// Returns the two pipes on a three-connector fitting other than pipe, in connector order.
        /// connectors must hold exactly three entries, and when pipe is on none of them the outputs
        /// keep their incoming values.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SJTHREEGetPipes(ConnectorSet connectors, Pipe pipe, ref Pipe p1, ref Pipe p2)
        {
            Connector[] cs = new Connector[3];
            int i = 0;
            foreach (Connector c in connectors)
            {
                cs[i] = c;
                i++;
            }
            Pipe p1_ = FindConnectedElement(cs[0]) as Pipe;
            Pipe p2_ = FindConnectedElement(cs[1]) as Pipe;
            Pipe p3_ = FindConnectedElement(cs[2]) as Pipe;
            if (pipe.Id == p1_.Id)
            {
                p1 = p2_;
                p2 = p3_;
            }
            else if (pipe.Id == p2_.Id)
            {
                p1 = p1_;
                p2 = p3_;
            }
            else if (pipe.Id == p3_.Id)
            {
                p1 = p1_;
                p2 = p2_;
            }
        }
        #endregion

        #region [NewIdIsWhat] Method
        /// <summary>
        /// Finds the non-parallel member among three straight pipes and reports whether its id is
        /// eId. If Piping is parallel to p1, p2 is chosen; else if Piping is parallel to p2, p1;
        /// else if p1 and p2 are parallel, Piping. When no two are parallel the result is false.
        /// All three location curves must be Lines. Example: Piping and p1 along X, p2 along Y: p2
        /// is chosen, so the result is true only for p2's id.
        /// </summary>
        private bool NewIdIsWhat(FamilyInstance fi, ElementId eId, Element Piping, Element p1, Element p2)
        {
            Element eee = null;
            XYZ PLine = (((Piping.Location as LocationCurve).Curve) as Line).Direction;
            XYZ P1Line = (((p1.Location as LocationCurve).Curve) as Line).Direction;
            XYZ P2Line = (((p2.Location as LocationCurve).Curve) as Line).Direction;
            if (!PLine.IsParallelTo(P1Line) && !PLine.IsParallelTo(P2Line) && !P1Line.IsParallelTo(P2Line))
            {
                return false;
            }
            if (PLine.IsParallelTo(P1Line))
            {
                eee = p2;
            }
            else
            {
                if (PLine.IsParallelTo(P2Line))
                {
                    eee = p1;
                }
                else
                {
                    if (P1Line.IsParallelTo(P2Line))
                    {
                        eee = Piping;
                    }
                }
            }
            if (eee.Id == eId)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region [FindConnectedElement] Method
        /// <summary>
        /// Returns the owner of the first linked connector of End, Curve or LogicalCurve type, or
        /// null when none links. Called on a fitting's connector, this is the element attached
        /// there; callers cast it with as Pipe.
        /// </summary>
        private Autodesk.Revit.DB.Element FindConnectedElement(Connector startConnector)
        {
            ConnectorSetIterator ConnectorSetIterator_casted = startConnector.AllRefs.ForwardIterator();
            while (ConnectorSetIterator_casted.MoveNext())
            {
                Connector connector = ConnectorSetIterator_casted.Current as Connector;
                if (connector != null)
                {
                    if (connector.ConnectorType == ConnectorType.End || connector.ConnectorType == ConnectorType.Curve || connector.ConnectorType == ConnectorType.LogicalCurve)
                    {
                        return connector.Owner;
                    }
                }
            }
            return null;
        }
        #endregion

        #region IsOnLine
        /// <summary>
        /// Accepts a point only when its projection onto the segment between the curve's end points
        /// lies at least 1.5 sizes from both ends. Example: a pipe from 0 to 10 along X with
        /// GetDiameter 0.5 needs 0.75 from each end, so a projection at 0.5 fails and one at 5
        /// passes. Elements without a location curve return false; a category GetDiameter does not
        /// handle gives -1, so the limit is -1.5 and any projection passes.
        /// </summary>
        private bool IsOnLine(Element elem0, XYZ xYZ)
        {
            bool result = false;
            LocationCurve locationCurve = elem0.Location as LocationCurve;
            if (locationCurve == null)
            {
                return result;
            }
            Autodesk.Revit.DB.Curve curve = locationCurve.Curve;
            WelviVio.Revit.ObmeMex obmemex = new WelviVio.Revit.ObmeMex(RevitDocumentExtension.GetHYEndPoint(curve, 0), RevitDocumentExtension.GetHYEndPoint(curve, 1));
            XYZ point_ = obmemex.GetProject(xYZ);
            double d_ = GetDiameter(elem0);
            d_ = d_ * 1.5;
            double d1 = obmemex.StartPoint.DistanceTo(point_);
            double d2 = obmemex.EndPoint.DistanceTo(point_);
            if (d2 >= d_ && d1 >= d_)
            {
                result = true;
            }
            return result;
        }
        #endregion

        #region GetDiameter
        double GetDiameter(Element elem0)
        {
            double d_ = -1;
            Autodesk.Revit.DB.BuiltInCategory builtInCategory_constant = (Autodesk.Revit.DB.BuiltInCategory)(elem0.Category.Id.IntegerValue);
            switch (builtInCategory_constant)
            {
                case BuiltInCategory.OST_PipeCurves:
                    {
                        d_ = elem0.GetParameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                    }
                    break;
                case BuiltInCategory.OST_DuctCurves:
                    {
                        Autodesk.Revit.DB.Parameter p1 = elem0.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                        Autodesk.Revit.DB.Parameter p2 = elem0.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                        if (p1 != null)
                        {
                            d_ = p1.AsDouble();
                        }
                        else if (p2 != null)
                        {
                            d_ = p2.AsDouble();
                        }
                    }
                    break;
                case BuiltInCategory.OST_Conduit:
                    {
                        d_ = elem0.GetParameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM).AsDouble();
                    }
                    break;
                case BuiltInCategory.OST_CableTray:
                    {
                        d_ = elem0.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsDouble();
                    }
                    break;
                case BuiltInCategory.OST_Lines:
                    {
                        d_ = 0;
                    }
                    break;
                case BuiltInCategory.OST_Walls:
                    {
                        d_ = elem0.GetParameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble() / elem0.GetParameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble();
                    }
                    break;
            }
            return d_;
        }
        #endregion

        #region [RoundToDouble] Method
        /// <summary>
        /// Flattens a point onto Z = 0 by keeping X and Y: (3,4,7) becomes (3,4,0). The repeat
        /// methods use it so the side test and the shift length ignore height.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private XYZ RoundToDouble(XYZ xyz_)
        {
            return new XYZ(xyz_.X, xyz_.Y, 0);
        }
        #endregion

        #region [DrawPlain] Method
        /// <summary>
        /// One repeat for the AA-mode grouping loop. The user picks another pipe, duct, conduit or
        /// cable tray; the first pick m_Px and the second point m_Py are projected onto it, and it
        /// must be parallel to the first element's line within 0.0001. In PIANYI mode the offset
        /// takes framework's size with a sign from the side of the new element, and both projected
        /// points shift by their horizontal distance from the first pick. The helper for the
        /// element's class then runs; a refused pick shows a message and returns so the caller's
        /// loop asks again.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void DrawPlain(double dFramework, WelviVio.Revit.ObmeMex obmeMex, XYZ m_Px, XYZ m_Py, FormRoundBeamUseHand formRoundBeamUseHand, Autodesk.Revit.DB.Document doc_, Selection selection1)
        {
            Reference reference = selection1.PickObject(ObjectType.Element, m_selectionFilter, LanguageTransferHelper.GetString("tidyBranchPipeMsg11"));
            Element elem0 = doc_.GetElement(reference);
            if (elem0 is Autodesk.Revit.DB.Electrical.Conduit)
            {
                Autodesk.Revit.DB.Electrical.Conduit conduit = elem0 as Autodesk.Revit.DB.Electrical.Conduit;
                HYConduit hyConduit = new HYConduit(conduit);
                WelviVio.Revit.ObmeMex obmeMex_hyConduit = new WelviVio.Revit.ObmeMex(hyConduit.CustomConnectorStart.XYZ, hyConduit.CustomConnectorEnd.XYZ);
                XYZ Px_ = hyConduit.GetProject(m_Px, true);
                XYZ Py_ = hyConduit.GetProject(m_Py, true);
                XYZ dirPy_Px_ = (Py_ - Px_).Normalize();
                // The tolerance 0.0001 goes to ObmeMex.IsParallel; a non-parallel element is
                // refused with a message.
                if (obmeMex_hyConduit.IsParallel(obmeMex.Line, 0.0001))
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        dFramework = 0;
                        XYZ xyzzz = RoundToDouble(Px_);
                        XYZ xyzzz1 = RoundToDouble(m_Px);
                        // Side test: the horizontal direction from the first pick to this
                        // element's projection is compared with val. Equal gives +framework,
                        // anything else gives -framework, including when val is still XYZ.Zero and
                        // the two points differ.
                        if ((xyzzz - xyzzz1).Normalize().IsAlmostEqualTo(val))
                        {
                            dFramework = framework;
                        }
                        else
                        {
                            dFramework = -framework;
                        }
                        WelviVio.Revit.HYCreatePipeHelper cp = new WelviVio.Revit.HYCreatePipeHelper();
                        // The signed value is written back to the form's distance, so later reads
                        // of it see the value used for this repeat.
                        formRoundBeamUseHand.distance = dFramework;
                        double distanceValue = obmeMex.Line.Distance(Px_);
                        // The horizontal distance between the first pick and this projection is
                        // the shift length.
                        distanceValue = xyzzz.DistanceTo(xyzzz1);
                        // Both points move the same length in the same direction, so the segment
                        // is translated, not resized: with Px_ (0,0,0), Py_ (4,0,0) and length 1,
                        // a positive offset gives (-1,0,0) and (3,0,0), any other gives (1,0,0)
                        // and (5,0,0).
                        if (dFramework > 0)
                        {
                            Px_ = Px_ + (Px_ - Py_).Normalize() * distanceValue;
                            Py_ = Py_ - dirPy_Px_.Multiply(distanceValue);
                        }
                        else
                        {
                            Px_ = Px_ - (Px_ - Py_).Normalize() * distanceValue;
                            Py_ = Py_ + dirPy_Px_.Multiply(distanceValue);
                        }
                    }
                    // Only the shifted first point must lie on the element; a miss is refused with
                    // a message.
                    if (hyConduit.IsPointOnDuctCurve(Px_))
                    {
                        HYCableTrayRoundBeam hYCableTrayRoundBeam = new HYCableTrayRoundBeam();
                        double angle = formRoundBeamUseHand.angle;
                        // A right angle forced by an earlier helper call overrides the form's
                        // angle for this repeat.
                        if (forceRightAngle) { angle = Math.PI / 2; }
                        // The helper receives the shared fields by ref and may update them for the
                        // next repeat; the last argument is false here, while the first operation
                        // in ProcessConduit passes true.
                        hYCableTrayRoundBeam.NewPipePIANYI(conduit, Px_, dFramework, angle, formRoundBeamUseHand.SJORPY, Py_, ref framework, ref val, ref forceRightAngle, false);
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg8"));
                        return;
                    }
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg12"));
                    return;
                }
            }
            else if (elem0 is CableTray)
            {
                // Same steps for a cable tray, using its connector points for the parallel test
                // and IsPointOnDuctCurve for the point check.
                Autodesk.Revit.DB.Electrical.CableTray cableTray = elem0 as Autodesk.Revit.DB.Electrical.CableTray;
                HYCableTray hyCableTray = new HYCableTray(cableTray);
                WelviVio.Revit.ObmeMex obmeMex_hyCableTray = new WelviVio.Revit.ObmeMex(hyCableTray.CustomConnectorStart.XYZ, hyCableTray.CustomConnectorEnd.XYZ);
                XYZ Px_ = hyCableTray.GetProject(m_Px, true);
                XYZ Py_ = hyCableTray.GetProject(m_Py, true);
                XYZ dirPy_Px_ = (Py_ - Px_).Normalize();
                if (obmeMex_hyCableTray.IsParallel(obmeMex.Line, 0.0001))
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        dFramework = 0;
                        XYZ xyzzz = RoundToDouble(Px_);
                        XYZ xyzzz1 = RoundToDouble(m_Px);
                        if ((xyzzz - xyzzz1).Normalize().IsAlmostEqualTo(val))
                        {
                            dFramework = framework;
                        }
                        else
                        {
                            dFramework = -framework;
                        }
                        WelviVio.Revit.HYCreatePipeHelper cp = new WelviVio.Revit.HYCreatePipeHelper();
                        formRoundBeamUseHand.distance = dFramework;
                        double distanceValue = obmeMex.Line.Distance(Px_);
                        distanceValue = xyzzz.DistanceTo(xyzzz1);
                        if (dFramework > 0)
                        {
                            Px_ = Px_ + (Px_ - Py_).Normalize() * distanceValue;
                            Py_ = Py_ - dirPy_Px_.Multiply(distanceValue);
                        }
                        else
                        {
                            Px_ = Px_ - (Px_ - Py_).Normalize() * distanceValue;
                            Py_ = Py_ + dirPy_Px_.Multiply(distanceValue);
                        }
                    }
                    if (hyCableTray.IsPointOnDuctCurve(Px_))
                    {
                        HYCableTrayRoundBeam hYCableTrayRoundBeam = new HYCableTrayRoundBeam();
                        double angle = formRoundBeamUseHand.angle;
                        if (forceRightAngle) { angle = Math.PI / 2; }
                        hYCableTrayRoundBeam.NewPipePIANYI(cableTray, Px_, dFramework, angle, formRoundBeamUseHand.SJORPY, Py_, ref framework, ref val, ref forceRightAngle, false);
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg9"));
                        return;
                    }
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg13"));
                    return;
                }
            }
            else if (elem0 is Duct)
            {
                // Ducts use the HYPiping wrapper: its connector origins define the line and
                // IsPointOnPipingCurve checks the point before HYDuctAlignment runs.
                Duct duct = elem0 as Duct;
                WelviVio.Revit.HYPiping<Duct> hyDuct = new WelviVio.Revit.HYPiping<Duct>(duct);
                WelviVio.Revit.ObmeMex obmeMex_hyDuct = new WelviVio.Revit.ObmeMex(hyDuct.StartConnector.Origin, hyDuct.EndConnector.Origin);
                XYZ Px_ = hyDuct.GetProject(m_Px, true);
                XYZ Py_ = hyDuct.GetProject(m_Py, true);
                XYZ dirPy_Px_ = (Py_ - Px_).Normalize();
                if (obmeMex_hyDuct.IsParallel(obmeMex.Line, 0.0001))
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        dFramework = 0;
                        XYZ xyzzz = RoundToDouble(Px_);
                        XYZ xyzzz1 = RoundToDouble(m_Px);
                        if ((xyzzz - xyzzz1).Normalize().IsAlmostEqualTo(val))
                        {
                            dFramework = framework;
                        }
                        else
                        {
                            dFramework = -framework;
                        }
                        WelviVio.Revit.HYCreatePipeHelper cp = new WelviVio.Revit.HYCreatePipeHelper();
                        formRoundBeamUseHand.distance = dFramework;
                        double distanceValue = obmeMex.Line.Distance(Px_);
                        distanceValue = xyzzz.DistanceTo(xyzzz1);
                        if (dFramework > 0)
                        {
                            Px_ = Px_ + (Px_ - Py_).Normalize() * distanceValue;
                            Py_ = Py_ - dirPy_Px_.Multiply(distanceValue);
                        }
                        else
                        {
                            Px_ = Px_ - (Px_ - Py_).Normalize() * distanceValue;
                            Py_ = Py_ + dirPy_Px_.Multiply(distanceValue);
                        }
                    }
                    if (hyDuct.IsPointOnPipingCurve(Px_))
                    {
                        HYDuctAlignment soldeDex = new HYDuctAlignment();
                        double angle = formRoundBeamUseHand.angle;
                        if (forceRightAngle) { angle = Math.PI / 2; }
                        soldeDex.NewPipePIANYI(duct, Px_, dFramework, angle, formRoundBeamUseHand.SJORPY, Py_, ref framework, ref val, ref forceRightAngle, false);
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg10"));
                        return;
                    }
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg14"));
                    return;
                }
            }
            else if (elem0 is Pipe)
            {
                // Pipes follow the duct steps and call SoldeDex, whose overload takes one more
                // flag, true here, before the final false.
                Pipe pipe = elem0 as Pipe;
                WelviVio.Revit.HYPiping<Pipe> hyPipe = new WelviVio.Revit.HYPiping<Pipe>(pipe);
                WelviVio.Revit.ObmeMex obmeMex_hyPipe = new WelviVio.Revit.ObmeMex(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin);
                XYZ Px_ = hyPipe.GetProject(m_Px, true);
                XYZ Py_ = hyPipe.GetProject(m_Py, true);
                XYZ dirPy_Px_ = (Py_ - Px_).Normalize();
                if (obmeMex_hyPipe.IsParallel(obmeMex.Line, 0.0001))
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        dFramework = 0;
                        XYZ xyzzz = RoundToDouble(Px_);
                        XYZ xyzzz1 = RoundToDouble(m_Px);
                        if ((xyzzz - xyzzz1).Normalize().IsAlmostEqualTo(val))
                        {
                            dFramework = framework;
                        }
                        else
                        {
                            dFramework = -framework;
                        }
                        WelviVio.Revit.HYCreatePipeHelper cp = new WelviVio.Revit.HYCreatePipeHelper();
                        formRoundBeamUseHand.distance = dFramework;
                        double distanceValue = obmeMex.Line.Distance(Px_);
                        distanceValue = xyzzz.DistanceTo(xyzzz1);
                        if (dFramework > 0)
                        {
                            Px_ = Px_ + (Px_ - Py_).Normalize() * distanceValue;
                            Py_ = Py_ - dirPy_Px_.Multiply(distanceValue);
                        }
                        else
                        {
                            Px_ = Px_ - (Px_ - Py_).Normalize() * distanceValue;
                            Py_ = Py_ + dirPy_Px_.Multiply(distanceValue);
                        }
                    }
                    if (hyPipe.IsPointOnPipingCurve(Px_))
                    {
                        SoldeDex soldeDex = new SoldeDex();
                        double angle = formRoundBeamUseHand.angle;
                        if (forceRightAngle) { angle = Math.PI / 2; }
                        soldeDex.NewPipePIANYI(pipe, Px_, dFramework, angle, formRoundBeamUseHand.SJORPY, Py_, ref framework, ref val, ref forceRightAngle, true, false);
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg15"));
                        return;
                    }
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg16"));
                }
            }
        }
        #endregion

        #region DrawPlainGroup
        /// <summary>
        /// One repeat for the BB-mode grouping loop, where the first operation used two points on
        /// one element. Picking and checks follow DrawPlain, except that the parallel test runs
        /// from the first element's line and both shifted points must lie on the new element. In
        /// PIANYI mode the shift moves the two points apart or together instead of translating
        /// them, and the two-point helper overloads are called.
        /// </summary>
        private void DrawPlainGroup(double dFramework, WelviVio.Revit.ObmeMex obmeMex, XYZ m_Px, XYZ m_Py, FormRoundBeamUseHand formRoundBeamUseHand, Autodesk.Revit.DB.Document doc_, Selection selection1)
        {
            Reference reference = selection1.PickObject(ObjectType.Element, m_selectionFilter, LanguageTransferHelper.GetString("tidyBranchPipeMsg11"));
            Element elem0 = doc_.GetElement(reference);
            if (elem0 is Autodesk.Revit.DB.Electrical.Conduit)
            {
                Autodesk.Revit.DB.Electrical.Conduit conduit = elem0 as Autodesk.Revit.DB.Electrical.Conduit;
                HYConduit hyConduit = new HYConduit(conduit);
                WelviVio.Revit.ObmeMex obmeMex_hyConduit = new WelviVio.Revit.ObmeMex(hyConduit.CustomConnectorStart.XYZ, hyConduit.CustomConnectorEnd.XYZ);
                XYZ Px_ = hyConduit.GetProject(m_Px, true);
                XYZ Py_ = hyConduit.GetProject(m_Py, true);
                if (obmeMex.IsParallel(obmeMex_hyConduit.Line, 0.0001))
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        dFramework = 0;
                        XYZ xyzzz = RoundToDouble(Px_);
                        XYZ xyzzz1 = RoundToDouble(m_Px);
                        if ((xyzzz - xyzzz1).Normalize().IsAlmostEqualTo(val))
                        {
                            dFramework = framework;
                        }
                        else
                        {
                            dFramework = -framework;
                        }
                        WelviVio.Revit.HYCreatePipeHelper cp = new WelviVio.Revit.HYCreatePipeHelper();
                        formRoundBeamUseHand.distance = dFramework;
                        double distanceValue = obmeMex.Line.Distance(Px_);
                        distanceValue = xyzzz.DistanceTo(xyzzz1);
                        if (dFramework > 0)
                        {
                            // Px_ moves first and cv2 is taken from the moved Px_, so a positive
                            // offset stretches the segment at both ends: Px_ (0,0,0), Py_ (4,0,0)
                            // and length 1 give (-1,0,0) and (5,0,0). Any other offset shrinks it
                            // to (1,0,0) and (3,0,0).
                            var cv1 = (Px_ - Py_).Normalize() * distanceValue;
                            Px_ = Px_ + cv1;
                            var cv2 = (Py_ - Px_).Normalize() * distanceValue;
                            Py_ = Py_ + cv2;
                        }
                        else
                        {
                            var cv1 = (Px_ - Py_).Normalize() * distanceValue;
                            Px_ = Px_ - cv1;
                            var cv2 = (Py_ - Px_).Normalize() * distanceValue;
                            Py_ = Py_ - cv2;
                        }
                    }
                    // Both shifted points must lie on the conduit before the two-point helper is
                    // called.
                    if (hyConduit.IsPointOnDuctCurve(Px_) && hyConduit.IsPointOnDuctCurve(Py_))
                    {
                        HYCableTrayRoundBeam hYCableTrayRoundBeam = new HYCableTrayRoundBeam();
                        double angle = formRoundBeamUseHand.angle;
                        if (forceRightAngle) { angle = Math.PI / 2; }
                        // The two-point overload gets both points and two trailing false flags.
                        hYCableTrayRoundBeam.NewPipePIANYI(conduit, Px_, Py_, dFramework, angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, false);
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg8"));
                        return;
                    }
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg12"));
                    return;
                }
            }
            else if (elem0 is CableTray)
            {
                // Same steps for a cable tray, with its connector points as the line.
                Autodesk.Revit.DB.Electrical.CableTray cableTray = elem0 as Autodesk.Revit.DB.Electrical.CableTray;
                HYCableTray hyCableTray = new HYCableTray(cableTray);
                WelviVio.Revit.ObmeMex obmeMex_hyCableTray = new WelviVio.Revit.ObmeMex(hyCableTray.CustomConnectorStart.XYZ, hyCableTray.CustomConnectorEnd.XYZ);
                XYZ Px_ = hyCableTray.GetProject(m_Px, true);
                XYZ Py_ = hyCableTray.GetProject(m_Py, true);
                if (obmeMex.IsParallel(obmeMex_hyCableTray.Line, 0.0001))
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        dFramework = 0;
                        XYZ xyzzz = RoundToDouble(Px_);
                        XYZ xyzzz1 = RoundToDouble(m_Px);
                        if ((xyzzz - xyzzz1).Normalize().IsAlmostEqualTo(val))
                        {
                            dFramework = framework;
                        }
                        else
                        {
                            dFramework = -framework;
                        }
                        WelviVio.Revit.HYCreatePipeHelper cp = new WelviVio.Revit.HYCreatePipeHelper();
                        formRoundBeamUseHand.distance = dFramework;
                        double distanceValue = obmeMex.Line.Distance(Px_);
                        distanceValue = xyzzz.DistanceTo(xyzzz1);
                        if (dFramework > 0)
                        {
                            var cv1 = (Px_ - Py_).Normalize() * distanceValue;
                            Px_ = Px_ + cv1;
                            var cv2 = (Py_ - Px_).Normalize() * distanceValue;
                            Py_ = Py_ + cv2;
                        }
                        else
                        {
                            var cv1 = (Px_ - Py_).Normalize() * distanceValue;
                            Px_ = Px_ - cv1;
                            var cv2 = (Py_ - Px_).Normalize() * distanceValue;
                            Py_ = Py_ - cv2;
                        }
                    }
                    if (hyCableTray.IsPointOnDuctCurve(Px_) && hyCableTray.IsPointOnDuctCurve(Py_))
                    {
                        HYCableTrayRoundBeam hYCableTrayRoundBeam = new HYCableTrayRoundBeam();
                        double angle = formRoundBeamUseHand.angle;
                        if (forceRightAngle) { angle = Math.PI / 2; }
                        hYCableTrayRoundBeam.NewPipePIANYI(cableTray, Px_, Py_, dFramework, angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, false);
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg9"));
                        return;
                    }
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg13"));
                    return;
                }
            }
            else if (elem0 is Duct)
            {
                // Same steps for a duct through the HYPiping wrapper and HYDuctAlignment.
                Duct duct = elem0 as Duct;
                WelviVio.Revit.HYPiping<Duct> hyDuct = new WelviVio.Revit.HYPiping<Duct>(duct);
                WelviVio.Revit.ObmeMex obmeMex_hyDuct = new WelviVio.Revit.ObmeMex(hyDuct.StartConnector.Origin, hyDuct.EndConnector.Origin);
                XYZ Px_ = hyDuct.GetProject(m_Px, true);
                XYZ Py_ = hyDuct.GetProject(m_Py, true);
                if (obmeMex.IsParallel(obmeMex_hyDuct.Line, 0.0001))
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        dFramework = 0;
                        XYZ xyzzz = RoundToDouble(Px_);
                        XYZ xyzzz1 = RoundToDouble(m_Px);
                        if ((xyzzz - xyzzz1).Normalize().IsAlmostEqualTo(val))
                        {
                            dFramework = framework;
                        }
                        else
                        {
                            dFramework = -framework;
                        }
                        WelviVio.Revit.HYCreatePipeHelper cp = new WelviVio.Revit.HYCreatePipeHelper();
                        formRoundBeamUseHand.distance = dFramework;
                        double distanceValue = obmeMex.Line.Distance(Px_);
                        distanceValue = xyzzz.DistanceTo(xyzzz1);
                        if (dFramework > 0)
                        {
                            var cv1 = (Px_ - Py_).Normalize() * distanceValue;
                            Px_ = Px_ + cv1;
                            var cv2 = (Py_ - Px_).Normalize() * distanceValue;
                            Py_ = Py_ + cv2;
                        }
                        else
                        {
                            var cv1 = (Px_ - Py_).Normalize() * distanceValue;
                            Px_ = Px_ - cv1;
                            var cv2 = (Py_ - Px_).Normalize() * distanceValue;
                            Py_ = Py_ - cv2;
                        }
                    }
                    if (hyDuct.IsPointOnPipingCurve(Px_) && hyDuct.IsPointOnPipingCurve(Py_))
                    {
                        HYDuctAlignment soldeDex = new HYDuctAlignment();
                        double angle = formRoundBeamUseHand.angle;
                        if (forceRightAngle) { angle = Math.PI / 2; }
                        soldeDex.NewPipePIANYI(duct, Px_, Py_, dFramework, angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, false);
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg10"));
                        return;
                    }
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg14"));
                    return;
                }
            }
            else if (elem0 is Pipe)
            {
                // Same steps for a pipe through SoldeDex, whose overload takes three trailing
                // flags.
                Pipe pipe = elem0 as Pipe;
                WelviVio.Revit.HYPiping<Pipe> hyPipe = new WelviVio.Revit.HYPiping<Pipe>(pipe);
                WelviVio.Revit.ObmeMex obmeMex_hyPipe = new WelviVio.Revit.ObmeMex(hyPipe.StartConnector.Origin, hyPipe.EndConnector.Origin);
                XYZ Px_ = hyPipe.GetProject(m_Px, true);
                XYZ Py_ = hyPipe.GetProject(m_Py, true);
                if (obmeMex.IsParallel(obmeMex_hyPipe.Line, 0.0001))
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        dFramework = 0;
                        XYZ xyzzz = RoundToDouble(Px_);
                        XYZ xyzzz1 = RoundToDouble(m_Px);
                        if ((xyzzz - xyzzz1).Normalize().IsAlmostEqualTo(val))
                        {
                            dFramework = framework;
                        }
                        else
                        {
                            dFramework = -framework;
                        }
                        WelviVio.Revit.HYCreatePipeHelper cp = new WelviVio.Revit.HYCreatePipeHelper();
                        formRoundBeamUseHand.distance = dFramework;
                        double distanceValue = obmeMex.Line.Distance(Px_);
                        distanceValue = xyzzz.DistanceTo(xyzzz1);
                        if (dFramework > 0)
                        {
                            var cv1 = (Px_ - Py_).Normalize() * distanceValue;
                            Px_ = Px_ + cv1;
                            var cv2 = (Py_ - Px_).Normalize() * distanceValue;
                            Py_ = Py_ + cv2;
                        }
                        else
                        {
                            var cv1 = (Px_ - Py_).Normalize() * distanceValue;
                            Px_ = Px_ - cv1;
                            var cv2 = (Py_ - Px_).Normalize() * distanceValue;
                            Py_ = Py_ - cv2;
                        }
                    }
                    if (hyPipe.IsPointOnPipingCurve(Px_) && hyPipe.IsPointOnPipingCurve(Py_))
                    {
                        SoldeDex soldeDex = new SoldeDex();
                        double angle = formRoundBeamUseHand.angle;
                        if (forceRightAngle) { angle = Math.PI / 2; }
                        soldeDex.NewPipePIANYI(pipe, Px_, Py_, dFramework, angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, true, false);
                    }
                    else
                    {
                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg15"));
                        return;
                    }
                }
                else
                {
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg16"));
                }
            }
        }
        #endregion

        #region ProcessConduit
        /// <summary>
        /// Runs one operation on a picked conduit in the mode named by the form's model: AA takes a
        /// second point from a jig on the same conduit, BB takes a jig point and finds the conduit
        /// under it, CC and DD take picked conduits and use the fitting between the first two. Work
        /// is done by HYCableTrayRoundBeam. After a successful AA or same-element BB operation with
        /// grouping checked, the transaction is committed and restarted and repeats run until a
        /// pick is cancelled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessConduit(Reference referenceParmaeter, FormRoundBeamUseHand formRoundBeamUseHand, Autodesk.Revit.DB.Document doc_, Selection selection1, ElemSJPYSelectionFilter SJselectFilter1, Transaction transaction)
        {
            double dFramework = formRoundBeamUseHand.distance;
            Reference reference = referenceParmaeter;
            Autodesk.Revit.DB.Electrical.Conduit conduit1 = doc_.GetElement(reference) as Autodesk.Revit.DB.Electrical.Conduit;
            Autodesk.Revit.DB.Electrical.Conduit conduit2 = null;
            Autodesk.Revit.DB.Electrical.Conduit conduit3 = null;
            Autodesk.Revit.DB.Electrical.Conduit conduit4 = null;
            HYConduit hyConduit1 = new HYConduit(conduit1);
            // PointOne is the pick projected onto the conduit; conduits pass false to GetProject,
            // the other handlers true.
            XYZ PointOne = hyConduit1.GetProject(reference.GlobalPoint, false);
            XYZ PointTwo = null;
            XYZ PointThree = null;
            XYZ PointFour = null;
            if (formRoundBeamUseHand.model == "AA")
            {
                WelviVio.Revit.ObmeMex ObmeMex_ = new WelviVio.Revit.ObmeMex(hyConduit1.StartXYZ, hyConduit1.EndXYZ);
                XYZ xyz_ = null;
                while (true)
                {
                    XYZ XYZ_ = PointOne;
                    XYZ XYZ1_ = null;
                    // GetSecondPoint returning false ends the operation with no change; Execute
                    // then commits the empty pass.
                    if (!WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetSecondPoint(new UIDocument(conduit1.Document), conduit1, formRoundBeamUseHand, XYZ_, ref XYZ1_))
                    {
                        return;
                    }
                    xyz_ = XYZ1_;
                    // The second point must be at least 20.0 / 304.8, about 0.0656, from the
                    // first; a closer point shows a message and the jig runs again.
                    if (xyz_.DistanceTo(PointOne) >= (20.0 / 304.8))
                    {
                        break;
                    }
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg17"));
                }
                // The true last argument is passed only for this first operation; the repeats in
                // DrawPlain pass false.
                if (new HYCableTrayRoundBeam().NewPipePIANYI(conduit1, PointOne, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, xyz_, ref framework, ref val, ref forceRightAngle, true))
                {
                    if (formRoundBeamUseHand.bChkGroup)
                    {
                        // Committing here keeps the first operation even when a later repeat fails
                        // and the restarted transaction is rolled back.
                        transaction.Commit();
                        transaction.Start();
                    }
                    // Repeats until a pick is cancelled; bChkGroup is read again each round.
                    while (formRoundBeamUseHand.bChkGroup)
                    {
                        try
                        {
                            DrawPlain(dFramework, ObmeMex_, PointOne, xyz_, formRoundBeamUseHand, doc_, selection1);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            // If the form has been disposed, the work so far is committed, the
                            // transaction restarted empty, and the cancel rethrown to Execute,
                            // whose finally rolls the empty transaction back. Otherwise the method
                            // returns and Execute commits the pass.
                            if (formRoundBeamUseHand.IsDisposed)
                            {
                                transaction.Commit();
                                transaction.Start();
                                throw;
                            }
                            return;
                        }
                    }
                }
            }
            else if (formRoundBeamUseHand.model == "BB")
            {
                while (true)
                {
                    if (!WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetSecondPoint(new UIDocument(conduit1.Document), conduit1, formRoundBeamUseHand, PointOne, ref PointTwo))
                    {
                        return;
                    }

                    // FindElementAtPoint searches every conduit in the document for one whose line
                    // passes within half its diameter plus 5.0 / 304.8 of the point.
                    conduit2 = FindElementAtPoint(doc_, PointTwo, LanguageTransferHelper.GetString("electricTypeName")) as Autodesk.Revit.DB.Electrical.Conduit;
                    if (conduit2 == null)
                    {
                        WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                    }
                    else
                    {
                        if (!IsOnLine(conduit2, PointTwo))
                        {
                            WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                        }
                        else
                        {
                            double d_ = GetDiameter(conduit1);
                            // The second point must also lie at least 1.2 times the first
                            // conduit's size from the first: a diameter of 0.1 requires 0.12.
                            if (PointTwo.DistanceTo(PointOne) < d_ * 1.2)
                            {
                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg18"));
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                HYConduit hYConduit1 = new HYConduit(conduit2);
                WelviVio.Revit.ObmeMex ObmeMex1_ = new WelviVio.Revit.ObmeMex(hYConduit1.CustomConnectorStart.XYZ, hYConduit1.CustomConnectorEnd.XYZ);
                HYCableTrayRoundBeam statementRoundBeam_ = new HYCableTrayRoundBeam();
                // The jig point can land on the first conduit itself; then a two-point operation
                // on it runs and can be repeated with DrawPlainGroup. A different conduit goes to
                // NewConduitPIANYI with no repeats.
                if (conduit1.Id == conduit2.Id)
                {
                    if (statementRoundBeam_.NewPipePIANYI(conduit1, PointOne, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, true))
                    {
                        if (formRoundBeamUseHand.bChkGroup)
                        {
                            transaction.Commit();
                            transaction.Start();
                        }
                        while (formRoundBeamUseHand.bChkGroup)
                        {
                            try
                            {
                                DrawPlainGroup(dFramework, ObmeMex1_, PointOne, PointTwo, formRoundBeamUseHand, doc_, selection1);
                            }
                            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                            {
                                if (formRoundBeamUseHand.IsDisposed)
                                {
                                    transaction.Commit();
                                    transaction.Start();
                                    throw;
                                }
                                return;
                            }
                        }
                    }
                }
                else if (conduit1.Id != conduit2.Id)
                {
                    statementRoundBeam_.NewConduitPIANYI(conduit1, PointOne, conduit2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                }
            }
            else if (formRoundBeamUseHand.model == "CC" || formRoundBeamUseHand.model == "DD")
            {
                //选择第二个
                while (true)
                {
                    // Unlike BB, the second element comes from a pick with the handler's own
                    // filter, and its pick point is used as is, without projection.
                    Reference reference1 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg19"));
                    if (reference1 != null)
                    {
                        PointTwo = reference1.GlobalPoint;
                        conduit2 = doc_.GetElement(reference1) as Autodesk.Revit.DB.Electrical.Conduit;
                        if (conduit2 == null)
                        {
                            WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                        }
                        else
                        {
                            if (!IsOnLine(conduit2, PointTwo))
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                            }
                            else
                            {
                                double d_ = GetDiameter(conduit1);
                                if (PointTwo.DistanceTo(PointOne) < d_ * 1.2)
                                {
                                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg18"));
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                int connectorCount = 0;
                Autodesk.Revit.DB.FamilyInstance fi = null;
                // A pick on the first conduit sets no fitting, so fi stays null and the check
                // below ends the operation with a message.
                if (conduit1.Id.Equals(conduit2.Id))
                {
                    connectorCount = 0;
                }
                else
                {
                    // The fitting is found through the first conduit's connector that
                    // GetAppropriateConnector returns first for the second conduit; its first
                    // linked family instance is taken and its connector count recorded.
                    ConnectorSetIterator iterator = hyConduit1.GetAppropriateConnector(conduit2).First().AllRefs.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        Connector casted = iterator.Current as Connector;
                        if (casted != null)
                        {
                            if (casted.ConnectorType == ConnectorType.End || casted.ConnectorType == ConnectorType.Curve || casted.ConnectorType == ConnectorType.LogicalCurve)
                            {
                                fi = casted.Owner as FamilyInstance;
                                if (fi != null)
                                {
                                    connectorCount = fi.MEPModel.ConnectorManager.Connectors.Size;
                                    break;
                                }
                            }
                        }
                    }
                }
                // When no family instance links the two runs the operation ends with a message.
                if (fi == null)
                {
                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                    return;
                }
                // Extra branches are asked for only outside PIANYI, where the tee or cross is rebuilt
                // with them. The third and fourth runs must be distinct from the ones already picked.
                if (connectorCount > 2 && formRoundBeamUseHand.SJORPY != "PIANYI")
                {
                    while (true)
                    {
                        // The third point must lie at least 1.2 sizes of the first run from
                        // PointOne and 1.2 sizes of the second run from PointTwo.
                        Reference reference2 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg20"));
                        PointThree = reference2.GlobalPoint;
                        conduit3 = doc_.GetElement(reference2) as Autodesk.Revit.DB.Electrical.Conduit;
                        if (conduit3 != null)
                        {
                            if (conduit3.Id == conduit2.Id || conduit3.Id == conduit1.Id)
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg21"));
                            }
                            else
                            {
                                if (!IsOnLine(conduit3, PointThree))
                                {
                                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                                }
                                else
                                {
                                    double d_ = GetDiameter(conduit1);
                                    if (PointThree.DistanceTo(PointOne) < d_ * 1.2)
                                    {
                                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg22"));
                                    }
                                    else
                                    {
                                        d_ = GetDiameter(conduit2);
                                        if (PointThree.DistanceTo(PointTwo) < d_ * 1.2)
                                        {
                                            WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg23"));
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The fourth point must lie at least 1.2 sizes from each earlier point, each
                // measured with the size of that earlier run.
                if (connectorCount > 3 && formRoundBeamUseHand.SJORPY != "PIANYI")
                {
                    while (true)
                    {
                        Reference reference3 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg24"));
                        PointFour = reference3.GlobalPoint;
                        conduit4 = doc_.GetElement(reference3) as Autodesk.Revit.DB.Electrical.Conduit;
                        if (conduit4 != null)
                        {
                            if (conduit4.Id == conduit3.Id || conduit4.Id == conduit2.Id || conduit4.Id == conduit1.Id)
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg21"));
                            }
                            else
                            {
                                if (!IsOnLine(conduit4, PointFour))
                                {
                                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                                }
                                else
                                {
                                    double d_ = GetDiameter(conduit1);
                                    if (PointFour.DistanceTo(PointOne) < d_ * 1.2)
                                    {
                                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg25"));
                                    }
                                    else
                                    {
                                        d_ = GetDiameter(conduit2);
                                        if (PointFour.DistanceTo(PointTwo) < d_ * 1.2)
                                        {
                                            WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg26"));
                                        }
                                        else
                                        {
                                            d_ = GetDiameter(conduit3);
                                            if (PointFour.DistanceTo(PointThree) < d_ * 1.2)
                                            {
                                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg27"));
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //开始执行
                WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Electrical.Conduit> SJConduit = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Electrical.Conduit>(conduit2);
                WelviVio.Revit.ObmeMex SJConduitLine2 = new WelviVio.Revit.ObmeMex(SJConduit.StartConnector.Origin, SJConduit.EndConnector.Origin);
                HYCableTrayRoundBeam statementRoundBeam_ = new HYCableTrayRoundBeam();
                if (conduit1.Id == conduit2.Id)
                {
                    statementRoundBeam_.NewPipePIANYI(conduit1, PointOne, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, true);
                    return;
                }
                if (connectorCount == 2)
                {
                    // A two-connector fitting whose type value string contains "900" in PIANYI
                    // mode is deleted and the elbow variant runs; every other two-connector case
                    // uses NewConduitPIANYI.
                    if (fi.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString().Contains("900") && formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        doc_.DeleteElement(fi);
                        statementRoundBeam_.NewConduitElbowPIANYI(conduit1, PointOne, conduit2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle);
                        return;
                    }
                    statementRoundBeam_.NewConduitPIANYI(conduit1, PointOne, conduit2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                    return;
                }
                if (connectorCount == 3)
                {
                    // For three and four connectors PIANYI mode uses only the first two runs, like
                    // a straight connection; other modes rebuild the fitting with the third, and
                    // for four connectors the fourth, run and pass fi.
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        statementRoundBeam_.NewConduitPIANYI(conduit1, PointOne, conduit2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                        return;
                    }
                    statementRoundBeam_.NewConduitPIANYITee(conduit1, PointOne, conduit2, PointTwo, conduit3, PointThree, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, fi, true);
                    return;
                }
                if (connectorCount == 4)
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        statementRoundBeam_.NewConduitPIANYI(conduit1, PointOne, conduit2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                        return;
                    }
                    statementRoundBeam_.NewConduitPIANYICross(conduit1, PointOne, conduit2, PointTwo, conduit3, PointThree, conduit4, PointFour, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, fi, true);
                }
            }
        }
        #endregion

        #region ProcessCableTray
        /// <summary>
        /// Same mode flow as ProcessConduit for cable trays, calling the cable tray members of
        /// HYCableTrayRoundBeam. The pick is projected with GetProject passing true, the tray's
        /// size is its width, and refused second picks show the tray message key instead of the
        /// conduit one.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessCableTray(Reference referenceParmaeter, FormRoundBeamUseHand formRoundBeamUseHand, Autodesk.Revit.DB.Document doc_, Selection selection1, ElemSJPYSelectionFilter SJselectFilter1, Transaction transaction)
        {
            double dFramework = formRoundBeamUseHand.distance;
            Reference reference = referenceParmaeter;
            Autodesk.Revit.DB.Electrical.CableTray cableTray1 = doc_.GetElement(reference) as Autodesk.Revit.DB.Electrical.CableTray;
            Autodesk.Revit.DB.Electrical.CableTray cableTray2 = null;
            Autodesk.Revit.DB.Electrical.CableTray cableTray3 = null;
            Autodesk.Revit.DB.Electrical.CableTray cableTray4 = null;
            HYCableTray hyCableTray1 = new HYCableTray(cableTray1);
            XYZ PointOne = hyCableTray1.GetProject(reference.GlobalPoint, true);
            XYZ PointTwo = null;
            XYZ PointThree = null;
            XYZ PointFour = null;
            if (formRoundBeamUseHand.model == "AA")
            {
                WelviVio.Revit.ObmeMex ObmeMex_ = new WelviVio.Revit.ObmeMex(hyCableTray1.StartXYZ, hyCableTray1.EndXYZ);
                XYZ xyz_ = null;
                while (true)
                {
                    XYZ XYZ_ = PointOne;
                    XYZ XYZ1_ = null;
                    if (!WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetSecondPoint(new UIDocument(cableTray1.Document), cableTray1, formRoundBeamUseHand, XYZ_, ref XYZ1_))
                    {
                        return;
                    }
                    xyz_ = XYZ1_;
                    // Same minimum of 20.0 / 304.8 between the two points as for conduits.
                    if (xyz_.DistanceTo(PointOne) >= (20.0 / 304.8))
                    {
                        break;
                    }
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg17"));
                }
                if (new HYCableTrayRoundBeam().NewPipePIANYI(cableTray1, PointOne, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, xyz_, ref framework, ref val, ref forceRightAngle, true))
                {
                    if (formRoundBeamUseHand.bChkGroup)
                    {
                        // Committing before the repeats keeps the first tray operation when a
                        // later repeat is rolled back.
                        transaction.Commit();
                        transaction.Start();
                    }
                    while (formRoundBeamUseHand.bChkGroup)
                    {
                        try
                        {
                            DrawPlain(dFramework, ObmeMex_, PointOne, xyz_, formRoundBeamUseHand, doc_, selection1);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            // Same disposal rule as ProcessConduit: commit, restart and rethrow,
                            // or return.
                            if (formRoundBeamUseHand.IsDisposed)
                            {
                                transaction.Commit();
                                transaction.Start();
                                throw;
                            }
                            return;
                        }
                    }
                }
            }
            else if (formRoundBeamUseHand.model == "BB")
            {
                while (true)
                {
                    if (!WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetSecondPoint(new UIDocument(cableTray1.Document), cableTray1, formRoundBeamUseHand, PointOne, ref PointTwo))
                    {
                        return;
                    }
                    // The search covers every cable tray in the document, with a tolerance of half
                    // its width plus 5.0 / 304.8.
                    cableTray2 = FindElementAtPoint(doc_, PointTwo, LanguageTransferHelper.GetString("cabelTrayTypeName")) as Autodesk.Revit.DB.Electrical.CableTray;
                    if (cableTray2 == null)
                    {
                        WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg8"));
                    }
                    else
                    {
                        if (!IsOnLine(cableTray2, PointTwo))
                        {
                            WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg8"));
                        }
                        else
                        {
                            // Spacing uses the first tray's width: a width of 0.5 requires 0.6
                            // between the two points.
                            double d_ = GetDiameter(cableTray1);
                            if (PointTwo.DistanceTo(PointOne) < d_ * 1.2)
                            {
                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg18"));
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                HYCableTray hyCableTray2 = new HYCableTray(cableTray2);
                WelviVio.Revit.ObmeMex ObmeMex1_ = new WelviVio.Revit.ObmeMex(hyCableTray2.CustomConnectorStart.XYZ, hyCableTray2.CustomConnectorEnd.XYZ);
                HYCableTrayRoundBeam statementRoundBeam_ = new HYCableTrayRoundBeam();
                // The same tray gives a two-point operation with DrawPlainGroup repeats; a
                // different tray goes to NewCableTrayPIANYI.
                if (cableTray1.Id == cableTray2.Id)
                {
                    if (statementRoundBeam_.NewPipePIANYI(cableTray1, PointOne, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, true))
                    {
                        if (formRoundBeamUseHand.bChkGroup)
                        {
                            transaction.Commit();
                            transaction.Start();
                        }
                        while (formRoundBeamUseHand.bChkGroup)
                        {
                            try
                            {
                                DrawPlainGroup(dFramework, ObmeMex1_, PointOne, PointTwo, formRoundBeamUseHand, doc_, selection1);
                            }
                            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                            {
                                if (formRoundBeamUseHand.IsDisposed)
                                {
                                    transaction.Commit();
                                    transaction.Start();
                                    throw;
                                }
                                return;
                            }
                        }
                    }
                }
                else if (cableTray1.Id != cableTray2.Id)
                {
                    statementRoundBeam_.NewCableTrayPIANYI(cableTray1, PointOne, cableTray2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                }
            }
            else if (formRoundBeamUseHand.model == "CC" || formRoundBeamUseHand.model == "DD")
            {
                //选择第二个
                while (true)
                {
                    Reference reference1 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg19"));
                    if (reference1 != null)
                    {
                        PointTwo = reference1.GlobalPoint;
                        cableTray2 = doc_.GetElement(reference1) as Autodesk.Revit.DB.Electrical.CableTray;
                        if (cableTray2 == null)
                        {
                            WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg8"));
                        }
                        else
                        {
                            if (!IsOnLine(cableTray2, PointTwo))
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg8"));
                            }
                            else
                            {
                                double d_ = GetDiameter(cableTray1);
                                if (PointTwo.DistanceTo(PointOne) < d_ * 1.2)
                                {
                                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg18"));
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                int connectorCount = 0;
                Autodesk.Revit.DB.FamilyInstance fi = null;
                // A pick on the first tray leaves fi null, which ends the operation at the check
                // below.
                if (cableTray1.Id.Equals(cableTray2.Id))
                {
                    connectorCount = 0;
                }
                else
                {
                    // Same fitting search as for conduits, from the first tray's connector toward
                    // the second.
                    ConnectorSetIterator iterator = hyCableTray1.GetAppropriateConnector(cableTray2).First().AllRefs.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        Connector casted = iterator.Current as Connector;
                        if (casted != null)
                        {
                            if (casted.ConnectorType == ConnectorType.End || casted.ConnectorType == ConnectorType.Curve || casted.ConnectorType == ConnectorType.LogicalCurve)
                            {
                                fi = casted.Owner as FamilyInstance;
                                if (fi != null)
                                {
                                    connectorCount = fi.MEPModel.ConnectorManager.Connectors.Size;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (fi == null)
                {
                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                    return;
                }
                // Extra runs follow the same distinctness and 1.2-size spacing rules as for
                // conduits.
                if (connectorCount > 2 && formRoundBeamUseHand.SJORPY != "PIANYI")
                {
                    while (true)
                    {
                        Reference reference2 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg20"));
                        PointThree = reference2.GlobalPoint;
                        cableTray3 = doc_.GetElement(reference2) as Autodesk.Revit.DB.Electrical.CableTray;
                        if (cableTray3 != null)
                        {
                            if (cableTray3.Id == cableTray2.Id || cableTray3.Id == cableTray1.Id)
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg21"));
                            }
                            else
                            {
                                if (!IsOnLine(cableTray3, PointThree))
                                {
                                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg8"));
                                }
                                else
                                {
                                    double d_ = GetDiameter(cableTray1);
                                    if (PointThree.DistanceTo(PointOne) < d_ * 1.2)
                                    {
                                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg22"));
                                    }
                                    else
                                    {
                                        d_ = GetDiameter(cableTray2);
                                        if (PointThree.DistanceTo(PointTwo) < d_ * 1.2)
                                        {
                                            WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg23"));
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (connectorCount > 3 && formRoundBeamUseHand.SJORPY != "PIANYI")
                {
                    while (true)
                    {
                        Reference reference3 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg24"));
                        PointFour = reference3.GlobalPoint;
                        cableTray4 = doc_.GetElement(reference3) as Autodesk.Revit.DB.Electrical.CableTray;
                        if (cableTray4 != null)
                        {
                            if (cableTray4.Id == cableTray3.Id || cableTray4.Id == cableTray2.Id || cableTray4.Id == cableTray1.Id)
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg21"));
                            }
                            else
                            {
                                if (!IsOnLine(cableTray4, PointFour))
                                {
                                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg8"));
                                }
                                else
                                {
                                    double d_ = GetDiameter(cableTray1);
                                    if (PointFour.DistanceTo(PointOne) < d_ * 1.2)
                                    {
                                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg25"));
                                    }
                                    else
                                    {
                                        d_ = GetDiameter(cableTray2);
                                        if (PointFour.DistanceTo(PointTwo) < d_ * 1.2)
                                        {
                                            WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg26"));
                                        }
                                        else
                                        {
                                            d_ = GetDiameter(cableTray3);
                                            if (PointFour.DistanceTo(PointThree) < d_ * 1.2)
                                            {
                                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg27"));
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //开始执行
                WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Electrical.CableTray> SJCableTray = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Electrical.CableTray>(cableTray2);
                WelviVio.Revit.ObmeMex SJCableTrayLine2 = new WelviVio.Revit.ObmeMex(SJCableTray.StartConnector.Origin, SJCableTray.EndConnector.Origin);
                HYCableTrayRoundBeam statementRoundBeam_ = new HYCableTrayRoundBeam();
                if (cableTray1.Id == cableTray2.Id)
                {
                    statementRoundBeam_.NewPipePIANYI(cableTray1, PointOne, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, true);
                    return;
                }
                if (connectorCount == 2)
                {
                    // Same elbow test on the type value string "900" as for conduits.
                    if (fi.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString().Contains("900") && formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        doc_.DeleteElement(fi);
                        statementRoundBeam_.NewCableTrayElbowPIANYI(cableTray1, PointOne, cableTray2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle);
                        return;
                    }
                    statementRoundBeam_.NewCableTrayPIANYI(cableTray1, PointOne, cableTray2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                    return;
                }
                // Three and four connectors dispatch as for conduits, to the tray tee and cross
                // members.
                if (connectorCount == 3)
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        statementRoundBeam_.NewCableTrayPIANYI(cableTray1, PointOne, cableTray2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                        return;
                    }
                    statementRoundBeam_.NewCableTrayPIANYITee(cableTray1, PointOne, cableTray2, PointTwo, cableTray3, PointThree, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, fi, true);
                    return;
                }
                if (connectorCount == 4)
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        statementRoundBeam_.NewCableTrayPIANYI(cableTray1, PointOne, cableTray2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                        return;
                    }
                    statementRoundBeam_.NewCableTrayPIANYICross(cableTray1, PointOne, cableTray2, PointTwo, cableTray3, PointThree, cableTray4, PointFour, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, fi, true);
                }
            }
        }
        #endregion

        #region ProcessDuct
        /// <summary>
        /// Same mode flow for ducts, calling HYDuctAlignment; the first duct's line comes from its
        /// connector origins. Extra runs are asked for only when the fitting is in the duct fitting
        /// category, and a duct accessory is handled like a two-connector fitting whatever its
        /// connector count. BB with two different ducts calls the four-point NewPipePIANYI
        /// overload, which takes no final flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessDuct(Reference referenceParmaeter, FormRoundBeamUseHand formRoundBeamUseHand, Autodesk.Revit.DB.Document doc_, Selection selection1, ElemSJPYSelectionFilter SJselectFilter1, Transaction transaction)
        {
            double dFramework = formRoundBeamUseHand.distance;
            Reference reference = referenceParmaeter;
            Autodesk.Revit.DB.Mechanical.Duct duct1 = doc_.GetElement(reference) as Autodesk.Revit.DB.Mechanical.Duct;
            Autodesk.Revit.DB.Mechanical.Duct duct2 = null;
            Autodesk.Revit.DB.Mechanical.Duct duct3 = null;
            Autodesk.Revit.DB.Mechanical.Duct duct4 = null;
            WelviVio.Revit.HYPiping<Duct> HYPiping_ = new WelviVio.Revit.HYPiping<Duct>(duct1);
            // Duct and pipe project the pick with HYPiping.GetProject, while conduit and tray use
            // GetProject on their own wrapper.
            XYZ PointOne = HYPiping_.GetProject(reference.GlobalPoint, true);
            XYZ PointTwo = null;
            XYZ PointThree = null;
            XYZ PointFour = null;
            if (formRoundBeamUseHand.model == "AA")
            {
                WelviVio.Revit.ObmeMex ObmeMex_ = new WelviVio.Revit.ObmeMex(HYPiping_.StartConnector.Origin, HYPiping_.EndConnector.Origin);
                XYZ xyz_ = null;
                while (true)
                {
                    XYZ XYZ_ = PointOne;
                    XYZ XYZ1_ = null;
                    if (!WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetSecondPoint(new UIDocument(duct1.Document), duct1, formRoundBeamUseHand, XYZ_, ref XYZ1_))
                    {
                        return;
                    }
                    xyz_ = XYZ1_;
                    // Same minimum of 20.0 / 304.8 between the two points.
                    if (xyz_.DistanceTo(PointOne) >= (20.0 / 304.8))
                    {
                        break;
                    }
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg17"));
                }
                // The duct's first operation also passes true as its last argument; the repeats
                // pass false.
                if (new HYDuctAlignment().NewPipePIANYI(duct1, PointOne, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, xyz_, ref framework, ref val, ref forceRightAngle, true))
                {
                    if (formRoundBeamUseHand.bChkGroup)
                    {
                        // Committing keeps the first duct operation before the repeats start.
                        transaction.Commit();
                        transaction.Start();
                    }
                    while (formRoundBeamUseHand.bChkGroup)
                    {
                        try
                        {
                            DrawPlain(dFramework, ObmeMex_, PointOne, xyz_, formRoundBeamUseHand, doc_, selection1);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            if (formRoundBeamUseHand.IsDisposed)
                            {
                                transaction.Commit();
                                transaction.Start();
                                throw;
                            }
                            return;
                        }
                    }
                }
            }
            else if (formRoundBeamUseHand.model == "BB")
            {
                while (true)
                {
                    if (!WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetSecondPoint(new UIDocument(duct1.Document), duct1, formRoundBeamUseHand, PointOne, ref PointTwo))
                    {
                        return;
                    }
                    // The search covers every duct in the document; its tolerance uses
                    // GetDiameter, so a round duct's diameter or a rectangular duct's width.
                    duct2 = FindElementAtPoint(doc_, PointTwo, LanguageTransferHelper.GetString("ductTypeName")) as Autodesk.Revit.DB.Mechanical.Duct;
                    if (duct2 == null)
                    {
                        WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                    }
                    else
                    {
                        if (!IsOnLine(duct2, PointTwo))
                        {
                            WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                        }
                        else
                        {
                            // Spacing uses the first duct's width, or its diameter when it has no
                            // width.
                            double d_ = GetDiameter(duct1);
                            if (PointTwo.DistanceTo(PointOne) < d_ * 1.2)
                            {
                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg18"));
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Mechanical.Duct> HYPiping1_ = new WelviVio.Revit.HYPiping<Duct>(duct2);
                WelviVio.Revit.ObmeMex ObmeMex1_ = new WelviVio.Revit.ObmeMex(HYPiping1_.StartConnector.Origin, HYPiping1_.EndConnector.Origin);
                HYDuctAlignment statementRoundBeam_ = new HYDuctAlignment();
                // The same duct gives a two-point operation with DrawPlainGroup repeats; a
                // different duct is handled once and returns.
                if (duct1.Id == duct2.Id)
                {
                    if (statementRoundBeam_.NewPipePIANYI(duct1, PointOne, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, true))
                    {
                        if (formRoundBeamUseHand.bChkGroup)
                        {
                            transaction.Commit();
                            transaction.Start();
                        }
                        while (formRoundBeamUseHand.bChkGroup)
                        {
                            try
                            {
                                DrawPlainGroup(dFramework, ObmeMex1_, PointOne, PointTwo, formRoundBeamUseHand, doc_, selection1);
                            }
                            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                            {
                                if (formRoundBeamUseHand.IsDisposed)
                                {
                                    transaction.Commit();
                                    transaction.Start();
                                    throw;
                                }
                                return;
                            }
                        }
                    }
                }
                else
                {
                    statementRoundBeam_.NewPipePIANYI(duct1, PointOne, duct2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY);
                    return;
                }
            }
            else if (formRoundBeamUseHand.model == "CC" || formRoundBeamUseHand.model == "DD")
            {
                //选择第二个
                while (true)
                {
                    Reference reference1 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg19"));
                    if (reference1 != null)
                    {
                        PointTwo = reference1.GlobalPoint;
                        duct2 = doc_.GetElement(reference1) as Autodesk.Revit.DB.Mechanical.Duct;
                        if (duct2 == null)
                        {
                            WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                        }
                        else
                        {
                            if (!IsOnLine(duct2, PointTwo))
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                            }
                            else
                            {
                                double d_ = GetDiameter(duct1);
                                if (PointTwo.DistanceTo(PointOne) < d_ * 1.2)
                                {
                                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg18"));
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                int connectorCount = 0;
                Autodesk.Revit.DB.FamilyInstance fi = null;
                // A pick on the first duct leaves fi null, which ends the operation at the check
                // below.
                if (HYPiping_.Piping.Id.Equals(duct2.Id))
                {
                    connectorCount = 0;
                }
                else
                {
                    ConnectorSetIterator iterator = HYPiping_.GetAppropriateConnector(duct2).First().AllRefs.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        Connector casted = iterator.Current as Connector;
                        if (casted != null)
                        {
                            if (casted.ConnectorType == ConnectorType.End || casted.ConnectorType == ConnectorType.Curve || casted.ConnectorType == ConnectorType.LogicalCurve)
                            {
                                fi = casted.Owner as FamilyInstance;
                                if (fi != null)
                                {
                                    connectorCount = fi.MEPModel.ConnectorManager.Connectors.Size;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (fi == null)
                {
                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                    return;
                }
                // Besides the count and mode, the fitting must be a duct fitting; for a duct
                // accessory no extra runs are asked for.
                if (connectorCount > 2 && formRoundBeamUseHand.SJORPY != "PIANYI" && fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
                {
                    while (true)
                    {
                        Reference reference2 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg20"));
                        PointThree = reference2.GlobalPoint;
                        duct3 = doc_.GetElement(reference2) as Autodesk.Revit.DB.Mechanical.Duct;
                        if (duct3 != null)
                        {
                            if (duct3.Id == duct1.Id || duct3.Id == duct2.Id)
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg21"));
                            }
                            else
                            {
                                if (!IsOnLine(duct3, PointThree))
                                {
                                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                                }
                                else
                                {
                                    double d_ = GetDiameter(duct1);
                                    if (PointThree.DistanceTo(PointOne) < d_ * 1.2)
                                    {
                                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg22"));
                                    }
                                    else
                                    {
                                        d_ = GetDiameter(duct2);
                                        if (PointThree.DistanceTo(PointTwo) < d_ * 1.2)
                                        {
                                            WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg23"));
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // The fourth run is asked for under the same category condition as the third.
                if (connectorCount > 3 && formRoundBeamUseHand.SJORPY != "PIANYI" && fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctFitting)
                {
                    while (true)
                    {
                        Reference reference3 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg24"));
                        PointFour = reference3.GlobalPoint;
                        duct4 = doc_.GetElement(reference3) as Autodesk.Revit.DB.Mechanical.Duct;
                        if (duct4 != null)
                        {
                            if (duct4.Id == duct3.Id || duct4.Id == duct2.Id || duct4.Id == duct1.Id)
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg21"));
                            }
                            else
                            {
                                if (!IsOnLine(duct4, PointFour))
                                {
                                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                                }
                                else
                                {
                                    double d_ = GetDiameter(duct1);
                                    if (PointFour.DistanceTo(PointOne) < d_ * 1.2)
                                    {
                                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg25"));
                                    }
                                    else
                                    {
                                        d_ = GetDiameter(duct2);
                                        if (PointFour.DistanceTo(PointTwo) < d_ * 1.2)
                                        {
                                            WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg26"));
                                        }
                                        else
                                        {
                                            d_ = GetDiameter(duct3);
                                            if (PointFour.DistanceTo(PointThree) < d_ * 1.2)
                                            {
                                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg27"));
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //开始执行
                WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Mechanical.Duct> SJDuct = new WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Mechanical.Duct>(duct2);
                WelviVio.Revit.ObmeMex SJDuctLine2 = new WelviVio.Revit.ObmeMex(SJDuct.StartConnector.Origin, SJDuct.EndConnector.Origin);
                HYDuctAlignment statementDuctAlignment_ = new HYDuctAlignment();
                if (duct1.Id == duct2.Id)
                {
                    statementDuctAlignment_.NewPipePIANYI(duct1, PointOne, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, true);
                    return;
                }
                // A duct accessory takes this path at any connector count: an accessory with three
                // connectors is handled here, not as a tee.
                if (connectorCount == 2 || fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_DuctAccessory)
                {
                    // In PIANYI mode a fitting whose type value string contains "900" is deleted
                    // and the duct elbow variant runs.
                    if (fi.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString().Contains("900") && formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        doc_.DeleteElement(fi);
                        statementDuctAlignment_.NewDuctElbowPIANYI(duct1, PointOne, duct2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle);
                        return;
                    }
                    statementDuctAlignment_.NewPipePIANYI(duct1, PointOne, duct2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY);
                    return;
                }
                // Three and four connectors dispatch like the other handlers: PIANYI uses only the
                // first two runs, other modes the tee or cross member with fi.
                if (connectorCount == 3)
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        statementDuctAlignment_.NewPipePIANYI(duct1, PointOne, duct2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY);
                        return;
                    }
                    statementDuctAlignment_.NewDuctPIANYITee(duct1, PointOne, duct2, PointTwo, duct3, PointThree, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, fi, true);
                    return;
                }
                if (connectorCount == 4)
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        statementDuctAlignment_.NewPipePIANYI(duct1, PointOne, duct2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY);
                        return;
                    }
                    statementDuctAlignment_.NewDuctPIANYICross(duct1, PointOne, duct2, PointTwo, duct3, PointThree, duct4, PointFour, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, fi, true);
                }
            }
        }
        #endregion

        #region ProcessPipe
        /// <summary>
        /// Same mode flow for pipes, calling SoldeDex. In AA mode a failed first operation shows a
        /// message and skips grouping. Extra runs are asked for only at pipe fittings, a pipe
        /// accessory is handled like a two-connector fitting, and the elbow variant is chosen when
        /// the fitting's type value string contains "90".
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ProcessPipe(Reference referenceParmaeter, FormRoundBeamUseHand formRoundBeamUseHand, Autodesk.Revit.DB.Document doc_, Selection selection1, ElemSJPYSelectionFilter SJselectFilter1, Transaction transaction)
        {
            double dFramework = formRoundBeamUseHand.distance;
            Reference reference = referenceParmaeter;
            Autodesk.Revit.DB.Plumbing.Pipe pipe1 = doc_.GetElement(reference) as Autodesk.Revit.DB.Plumbing.Pipe;
            Autodesk.Revit.DB.Plumbing.Pipe pipe2 = null;
            Autodesk.Revit.DB.Plumbing.Pipe pipe3 = null;
            Autodesk.Revit.DB.Plumbing.Pipe pipe4 = null;
            WelviVio.Revit.HYPiping<Pipe> hyPiping = new WelviVio.Revit.HYPiping<Pipe>(pipe1);
            XYZ PointOne = hyPiping.GetProject(reference.GlobalPoint, true);
            XYZ PointTwo = null;
            XYZ PointThree = null;
            XYZ PointFour = null;
            if (formRoundBeamUseHand.model == "AA")
            {
                WelviVio.Revit.ObmeMex ObmeMex_ = new WelviVio.Revit.ObmeMex(hyPiping.StartConnector.Origin, hyPiping.EndConnector.Origin);
                XYZ xyz_ = null;
                while (true)
                {
                    // The jig writes the second point straight into xyz_; false ends the operation
                    // with no change.
                    if (!WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetSecondPoint(new UIDocument(pipe1.Document), pipe1, formRoundBeamUseHand, PointOne, ref xyz_))
                    {
                        return;
                    }
                    // Same minimum of 20.0 / 304.8 between the two points.
                    if (xyz_.DistanceTo(PointOne) >= (20.0 / 304.8))
                    {
                        break;
                    }
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg17"));
                }
                SoldeDex soldeDex = new SoldeDex();
                // The pipe overload takes two trailing flags, both true for the first operation.
                bool created = soldeDex.NewPipePIANYI(pipe1, PointOne, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, xyz_, ref framework, ref val, ref forceRightAngle, true, true);
                if (!created)
                {
                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg_EndPointEndPoint"));
                }
                if (created)
                {
                    if (formRoundBeamUseHand.bChkGroup)
                    {
                        // Committing keeps the first pipe operation before the repeats start.
                        transaction.Commit();
                        transaction.Start();
                    }
                    while (formRoundBeamUseHand.bChkGroup)
                    {
                        try
                        {
                            DrawPlain(dFramework, ObmeMex_, PointOne, xyz_, formRoundBeamUseHand, doc_, selection1);
                        }
                        catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                        {
                            if (formRoundBeamUseHand.IsDisposed)
                            {
                                transaction.Commit();
                                transaction.Start();
                                throw;
                            }
                            return;
                        }
                    }
                }
            }
            else if (formRoundBeamUseHand.model == "BB")
            {
                while (true)
                {
                    if (!WelviVio.HVAC.DuctSideAirVent.MoveDirectionJigUtil.GetSecondPoint(new UIDocument(pipe1.Document), pipe1, formRoundBeamUseHand, PointOne, ref PointTwo))
                    {
                        return;
                    }
                    // The search covers every pipe in the document, using RBS_PIPE_DIAMETER_PARAM
                    // for its tolerance.
                    pipe2 = FindElementAtPoint(doc_, PointTwo, LanguageTransferHelper.GetString("pipeTypeName")) as Autodesk.Revit.DB.Plumbing.Pipe;
                    if (pipe2 == null)
                    {
                        WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                    }
                    else
                    {
                        if (!IsOnLine(pipe2, PointTwo))
                        {
                            WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                        }
                        else
                        {
                            // Spacing uses the first pipe's RBS_PIPE_DIAMETER_PARAM: a diameter of
                            // 0.25 requires 0.3 between the points.
                            double d_ = GetDiameter(pipe1);
                            if (PointTwo.DistanceTo(PointOne) < d_ * 1.2)
                            {
                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg18"));
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                WelviVio.Revit.HYPiping<Autodesk.Revit.DB.Plumbing.Pipe> HYPiping1_ = new WelviVio.Revit.HYPiping<Pipe>(pipe2);
                WelviVio.Revit.ObmeMex ObmeMex1_ = new WelviVio.Revit.ObmeMex(HYPiping1_.StartConnector.Origin, HYPiping1_.EndConnector.Origin);
                SoldeDex soldeDex = new SoldeDex();
                // The same pipe gives a two-point operation with DrawPlainGroup repeats; a
                // different pipe is handled once with NewPipePIANYI and returns.
                if (pipe1.Id == pipe2.Id)
                {
                    if (soldeDex.NewPipePIANYI(pipe1, PointOne, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, true, true))
                    {
                        if (formRoundBeamUseHand.bChkGroup)
                        {
                            transaction.Commit();
                            transaction.Start();
                        }
                        while (formRoundBeamUseHand.bChkGroup)
                        {
                            try
                            {
                                DrawPlainGroup(dFramework, ObmeMex1_, PointOne, PointTwo, formRoundBeamUseHand, doc_, selection1);
                            }
                            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                            {
                                if (formRoundBeamUseHand.IsDisposed)
                                {
                                    transaction.Commit();
                                    transaction.Start();
                                    throw;
                                }
                                return;
                            }
                        }
                    }
                }
                else
                {
                    soldeDex.NewPipePIANYI(pipe1, PointOne, pipe2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                    return;
                }
            }
            else if (formRoundBeamUseHand.model == "CC" || formRoundBeamUseHand.model == "DD")
            {
                //选择第二个
                while (true)
                {
                    Reference reference1 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg19"));
                    if (reference1 != null)
                    {
                        PointTwo = reference1.GlobalPoint;
                        pipe2 = doc_.GetElement(reference1) as Autodesk.Revit.DB.Plumbing.Pipe;
                        if (pipe2 == null)
                        {
                            WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                        }
                        else
                        {
                            if (!IsOnLine(pipe2, PointTwo))
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                            }
                            else
                            {
                                double d_ = GetDiameter(pipe1);
                                if (PointTwo.DistanceTo(PointOne) < d_ * 1.2)
                                {
                                    WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg18"));
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }

                int connectorCount = 0;
                Autodesk.Revit.DB.FamilyInstance fi = null;
                // A pick on the first pipe leaves fi null, which ends the operation at the check
                // below.
                if (hyPiping.Piping.Id.Equals(pipe2.Id))
                {
                    connectorCount = 0;
                }
                else
                {
                    ConnectorSetIterator iterator = hyPiping.GetAppropriateConnector(pipe2).First().AllRefs.ForwardIterator();
                    while (iterator.MoveNext())
                    {
                        Connector casted = iterator.Current as Connector;
                        if (casted != null)
                        {
                            if (casted.ConnectorType == ConnectorType.End || casted.ConnectorType == ConnectorType.Curve || casted.ConnectorType == ConnectorType.LogicalCurve)
                            {
                                fi = casted.Owner as FamilyInstance;
                                if (fi != null)
                                {
                                    connectorCount = fi.MEPModel.ConnectorManager.Connectors.Size;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (fi == null)
                {
                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                    return;
                }
                // Extra runs are asked for only when the fitting is a pipe fitting, so pipe
                // accessories never prompt for them.
                if (connectorCount > 2 && formRoundBeamUseHand.SJORPY != "PIANYI" && (fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting))
                {
                    while (true)
                    {
                        Reference reference2 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg20"));
                        PointThree = reference2.GlobalPoint;
                        pipe3 = doc_.GetElement(reference2) as Autodesk.Revit.DB.Plumbing.Pipe;
                        if (pipe3 != null)
                        {
                            if (pipe3.Id == pipe2.Id || pipe3.Id == pipe1.Id)
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg21"));
                            }
                            else
                            {
                                if (!IsOnLine(pipe3, PointThree))
                                {
                                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                                }
                                else
                                {
                                    double d_ = GetDiameter(pipe1);
                                    if (PointThree.DistanceTo(PointOne) < d_ * 1.2)
                                    {
                                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg22"));
                                    }
                                    else
                                    {
                                        d_ = GetDiameter(pipe2);
                                        if (PointThree.DistanceTo(PointTwo) < d_ * 1.2)
                                        {
                                            WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg23"));
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                if (connectorCount > 3 && formRoundBeamUseHand.SJORPY != "PIANYI" && fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeFitting)
                {
                    while (true)
                    {
                        Reference reference3 = selection1.PickObject(ObjectType.Element, SJselectFilter1, LanguageTransferHelper.GetString("tidyBranchPipeMsg24"));
                        PointFour = reference3.GlobalPoint;
                        pipe4 = doc_.GetElement(reference3) as Autodesk.Revit.DB.Plumbing.Pipe;
                        if (pipe4 != null)
                        {
                            if (pipe4.Id == pipe1.Id || pipe4.Id == pipe2.Id || pipe4.Id == pipe3.Id)
                            {
                                WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg21"));
                            }
                            else
                            {
                                if (!IsOnLine(pipe4, PointFour))
                                {
                                    WelviVio.Controls.BelbeTec.Information(LanguageTransferHelper.GetString("tidyBranchPipeMsg5"));
                                }
                                else
                                {
                                    double d_ = GetDiameter(pipe1);
                                    if (PointFour.DistanceTo(PointOne) < d_ * 1.2)
                                    {
                                        WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg25"));
                                    }
                                    else
                                    {
                                        d_ = GetDiameter(pipe2);
                                        if (PointFour.DistanceTo(PointTwo) < d_ * 1.2)
                                        {
                                            WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg26"));
                                        }
                                        else
                                        {
                                            d_ = GetDiameter(pipe3);
                                            if (PointFour.DistanceTo(PointThree) < d_ * 1.2)
                                            {
                                                WelviVio.Controls.BelbeTec.Show(LanguageTransferHelper.GetString("tidyBranchPipeMsg27"));
                                            }
                                            else
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                //开始执行
                WelviVio.Revit.HYPiping<Pipe> SJPiping = new WelviVio.Revit.HYPiping<Pipe>(pipe2);
                WelviVio.Revit.ObmeMex SJPipingLine2 = new WelviVio.Revit.ObmeMex(SJPiping.StartConnector.Origin, SJPiping.EndConnector.Origin);
                SoldeDex soldeDex = new SoldeDex();
                if (pipe1.Id == pipe2.Id)
                {
                    soldeDex.NewPipePIANYI(pipe1, PointOne, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, ref framework, ref val, ref forceRightAngle, false, true, true);
                    return;
                }
                // A pipe accessory takes this path at any connector count.
                if (connectorCount == 2 || (fi.Category.Id.IntegerValue == (int)BuiltInCategory.OST_PipeAccessory))
                {
                    // In PIANYI mode a fitting whose type value string contains "90" is deleted
                    // and NewPipeElbowPIANYI runs; otherwise NewPipePIANYI handles the pair.
                    if (fi.get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM).AsValueString().Contains("90") && formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        doc_.DeleteElement(fi);
                        soldeDex.NewPipeElbowPIANYI(pipe1, PointOne, pipe2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle);
                        return;
                    }
                    soldeDex.NewPipePIANYI(pipe1, PointOne, pipe2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                    return;
                }
                // Three and four connectors dispatch like the other handlers, to NewPipePIANYITee
                // and NewPipePIANYICross outside PIANYI mode.
                if (connectorCount == 3)
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        soldeDex.NewPipePIANYI(pipe1, PointOne, pipe2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                        return;
                    }
                    soldeDex.NewPipePIANYITee(pipe1, PointOne, pipe2, PointTwo, pipe3, PointThree, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, fi, true);
                    return;
                }
                if (connectorCount == 4)
                {
                    if (formRoundBeamUseHand.SJORPY == "PIANYI")
                    {
                        soldeDex.NewPipePIANYI(pipe1, PointOne, pipe2, PointTwo, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, formRoundBeamUseHand.SJORPY, true);
                        return;
                    }
                    soldeDex.NewPipePIANYICross(pipe1, PointOne, pipe2, PointTwo, pipe3, PointThree, pipe4, PointFour, formRoundBeamUseHand.distance, formRoundBeamUseHand.angle, fi, true);
                }
            }
        }
        #endregion

        #region FindElementAtPoint
        /// <summary>
        /// Returns the first element of the class selected by name whose location line lies within
        /// half its size plus 5.0 / 304.8 of xyz, searching the whole document, not only the active
        /// view. name is compared with the same localized strings the callers pass; an unmatched
        /// name returns null. The first match in collector order wins, not the nearest, and every
        /// candidate's curve must be a Line.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private Autodesk.Revit.DB.Element FindElementAtPoint(Autodesk.Revit.DB.Document doc, XYZ xyz, string name)
        {
            FilteredElementCollector fiCollector = new FilteredElementCollector(doc);
            if (name == LanguageTransferHelper.GetString("pipeTypeName"))
            {
                fiCollector.OfClass(typeof(Autodesk.Revit.DB.Plumbing.Pipe)).OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_PipeCurves);
                Autodesk.Revit.DB.Element[] ee = fiCollector.ToElements().ToArray();
                foreach (Autodesk.Revit.DB.Element el in ee)
                {
                    if (el is Autodesk.Revit.DB.Plumbing.Pipe)
                    {
                        double d = (((el.Location as LocationCurve).Curve) as Line).Distance(xyz);
                        double dns = el.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble();
                        // For a pipe diameter of 0.25 the limit is 0.125 + 0.0164 = 0.1414.
                        if (d <= (dns / 2 + 5.0 / 304.8))
                        {
                            return el;
                        }
                    }
                }
            }
            else if (name == LanguageTransferHelper.GetString("ductTypeName"))
            {
                fiCollector.OfClass(typeof(Autodesk.Revit.DB.Mechanical.Duct)).OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_DuctCurves);
                Autodesk.Revit.DB.Element[] ee = fiCollector.ToElements().ToArray();
                foreach (Autodesk.Revit.DB.Element el in ee)
                {
                    if (el is Autodesk.Revit.DB.Mechanical.Duct)
                    {
                        double d = (((el.Location as LocationCurve).Curve) as Line).Distance(xyz);
                        // Ducts take their size from GetDiameter, so the width when the duct has
                        // one and the diameter otherwise.
                        double dns = GetDiameter(el);
                        if (d <= (dns / 2 + 5.0 / 304.8))
                        {
                            return el;
                        }
                    }
                }
            }
            else if (name == LanguageTransferHelper.GetString("electricTypeName"))
            {
                fiCollector.OfClass(typeof(Autodesk.Revit.DB.Electrical.Conduit)).OfCategory(Autodesk.Revit.DB.BuiltInCategory.OST_Conduit);
                Autodesk.Revit.DB.Element[] ee = fiCollector.ToElements().ToArray();
                foreach (Autodesk.Revit.DB.Element el in ee)
                {
                    if (el is Autodesk.Revit.DB.Electrical.Conduit)
                    {
                        double d = (((el.Location as LocationCurve).Curve) as Line).Distance(xyz);
                        // Conduits read their diameter parameter directly.
                        double dns = el.get_Parameter(BuiltInParameter.RBS_CONDUIT_DIAMETER_PARAM).AsDouble();
                        if (d <= (dns / 2 + 5.0 / 304.8))
                        {
                            return el;
                        }
                    }
                }
            }
            else if (name == LanguageTransferHelper.GetString("cabelTrayTypeName"))
            {
                fiCollector.OfClass(typeof(Autodesk.Revit.DB.Electrical.CableTray)).OfCategory(BuiltInCategory.OST_CableTray);
                Autodesk.Revit.DB.Element[] ee = fiCollector.ToElements().ToArray();
                foreach (Autodesk.Revit.DB.Element el in ee)
                {
                    if (el is Autodesk.Revit.DB.Electrical.CableTray)
                    {
                        double d = (((el.Location as LocationCurve).Curve) as Line).Distance(xyz);
                        // Cable trays take their width from GetDiameter.
                        double dns = GetDiameter(el);
                        if (d <= (dns / 2 + 5.0 / 304.8))
                        {
                            return el;
                        }
                    }
                }
            }

            return null;
        }
        #endregion

        /// <summary>
        /// Sets val to XYZ.Zero; Execute resets it again before every first pick, so this value
        /// matters only before the first pick.
        /// </summary>
        public PipingSJAndPYALLSpider() : base()
        {
            this.val = XYZ.Zero;
        }
    }
}
