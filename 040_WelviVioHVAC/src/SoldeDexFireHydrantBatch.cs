/*
 * Revit command that repeatedly joins any number of pipes to one fire hydrant adapter. After a
 * module authorization check and a view check, it opens one transaction and asks for the hydrant
 * type in a dialog. It then loops: each round gathers pipes and an adapter from the current
 * selection or from picks, runs ConnFireHydrant inside its own sub-transaction, and commits or
 * rolls back that round alone. The loop ends when the user cancels a pick, which returns
 * Succeeded, and the outer finally then commits every round kept so far.
 */
using System;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using Assist;

using WelviVio.Revit;
using WelviVio.LIB;
using WelviVio.Controls;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 管道连接消火栓（管道可多选）
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class SoldeDexFireHydrantBatch : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            // Without HVAC module authorization the command fails at once, before any view check
            // or transaction.
            if (!EMIAutorizeCheck.IsEmiAuthorizeOk(EMIModuleType.HVAC_Operate))
            {
                return Result.Failed;
            }
            Transaction transaction = null;
            if (commandData == null) throw new ArgumentNullException("commandData");

            UIDocument rvtUIDoc = commandData.Application.ActiveUIDocument;
            Document doc = rvtUIDoc.Document;
            Selection sel = rvtUIDoc.Selection;

            // The active view must pass BradaDor.ViewCheck against the view types listed for
            // argument 2; otherwise the command is cancelled with no transaction opened.
            List<ViewType> okTypes = BradaDor.ListViewNeed(2);
            if (!BradaDor.ViewCheck(rvtUIDoc, okTypes))
            {
                return Result.Cancelled;
            }
            try
            {
                ISelectionFilter mEPSelFilter_pipeOrEquip = new PipeAndFireHydrantSelectionFilter();
                ISelectionFilter pipeSelFilter = new WelviVio.Revit.PipeNoSlopeFilter();
                ISelectionFilter eqSelFilter = new EquipmentSelectionFilter();
                SoldeDex mCSoldeDex = new SoldeDex();

                string tsName = "管道连接:用于连接管道到水泵";
                int _i = 0;
                // The transaction starts before the type dialog, so closing the dialog without OK
                // commits an empty transaction and returns Succeeded.
                transaction = new Transaction(doc, tsName);
                transaction.Start();
                FireHydrantTypeForm fHTypeF = new FireHydrantTypeForm();
                DialogResult DR = fHTypeF.ShowDialog();
                // The chosen hydrant type is read whatever the dialog result is, and the same
                // value is passed to ConnectHydrant in every round.
                string fHType = fHTypeF.fireHdType;
                if (DR != DialogResult.OK)
                {
                    transaction.Commit();
                    return Autodesk.Revit.UI.Result.Succeeded;
                }
                while (true)
                {
                    // A new sub-transaction per round lets a failed connection be undone without
                    // losing earlier rounds.
                    SubTransaction subTransaction = new SubTransaction(doc);

                    try
                    {
                        // From the second round on, the selection is cleared first, so elements
                        // preselected before the command feed only the first round.
                        if (_i > 0) RevitVersionFuncs.ClearSelection(sel);
                        _i++;
                        IList<Pipe> allPipes = new List<Pipe>();
                        FamilyInstance newfi = null;
                        IList<Element> selectedELements = new List<Element>();
                        IList<Element> newSelectedEles = new List<Element>();

                        if (sel.GetElementIds().Any())
                        {
                            foreach (var iID in sel.GetElementIds())
                            {
                                newSelectedEles.Add(doc.GetElementById(iID));
                            }
                        }

                        // pipeMode stays true while no pipe is preselected, and beamMode while no
                        // mechanical equipment is; true means that kind still has to be picked.
                        // Example: one preselected pipe sets pipeMode false, so only the adapter
                        // is picked below.
                        bool pipeMode = true;
                        bool beamMode = true;
                        // Preselected elements that are neither pipes nor mechanical equipment are
                        // dropped here.
                        foreach (Element e in newSelectedEles)
                        {
                            if (e is Pipe)
                            {
                                selectedELements.Add(e);
                                pipeMode = false;
                            }
                            else if ((int)BuiltInCategory.OST_MechanicalEquipment == e.Category.Id.IntegerValue)
                            {
                                selectedELements.Add(e);
                                beamMode = false;
                            }
                        }
                        RevitVersionFuncs.ClearSelection(sel);
                        if (pipeMode && beamMode)
                        {
                            // With nothing preselected, BePickStyle chooses two single picks, one
                            // pipe then one adapter. Otherwise one rectangle is used, which may
                            // catch any number of pipes and adapters.
                            if (fHTypeF.BePickStyle())
                            {
                                Reference pipeR = sel.PickObject(ObjectType.Element, pipeSelFilter, "选择管道");
                                selectedELements.Add(doc.GetElement(pipeR));

                                Reference fitR = sel.PickObject(ObjectType.Element, eqSelFilter, "选择消火栓适配器");
                                selectedELements.Add(doc.GetElement(fitR));
                            }
                            else
                            {
                                foreach (Element e in sel.PickElementsByRectangle(mEPSelFilter_pipeOrEquip, "选择管道或消火栓适配器"))
                                {
                                    selectedELements.Add(e);
                                }
                            }
                        }
                        else if (pipeMode)
                        {
                            Reference pipeR = sel.PickObject(ObjectType.Element, pipeSelFilter, "选择管道");
                            selectedELements.Add(doc.GetElement(pipeR));
                        }
                        else if (beamMode)
                        {
                            Reference fitR = sel.PickObject(ObjectType.Element, eqSelFilter, "选择消火栓适配器");
                            selectedELements.Add(doc.GetElement(fitR));
                        }

                        // Every pipe is kept, but each family instance overwrites newfi, so when a
                        // rectangle catches several adapters the last one enumerated is the one
                        // connected.
                        foreach (Element e in selectedELements)
                        {
                            if (e is Pipe)
                            {
                                allPipes.Add(e as Pipe);
                            }
                            else if (e is FamilyInstance)
                            {
                                newfi = e as FamilyInstance;
                            }
                        }
                        // The sub-transaction starts after all picks, so a cancelled pick leaves
                        // it unstarted and the finally block has nothing to commit.
                        subTransaction.Start();

                        // There are three cases. With nothing usable selected, the round is
                        // skipped silently. With only pipes or only an adapter, usage help is
                        // shown. With both, the connection is attempted.
                        if (newfi != null || allPipes.Count >= 1)
                        {
                            if (newfi == null || allPipes.Count < 1)
                            {
                                BelbeTec.Information("此命令可创建从任意多个消火栓管道到一个消火栓的连接.\n管道,设备,或两者...\n1:请选择任意管道\n2:选择并连接到1个消火栓适配器");
                            }
                            else
                            {
                                ConnFireHydrant CFH = new ConnFireHydrant(newfi, allPipes);
                                // On failure the reason in ConnMSG is shown and this round's
                                // changes are rolled back; the finally then finds the round rolled
                                // back and leaves it.
                                if (!CFH.ConnectHydrant(fHType))
                                {
                                    BelbeTec.Information(CFH.ConnMSG);
                                    subTransaction.RollBack();
                                }
                            }
                        }

                        RevitVersionFuncs.ClearSelection(sel);
                        // The command runs with manual regeneration, so the model is regenerated
                        // here to make this round's geometry current before the next picks.
                        doc.Regenerate();
                        // The sub-transaction is still started here unless it was rolled back, and
                        // the finally commits it.
                        continue;
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        // Cancelling a pick ends the whole command as Succeeded, and the outer
                        // finally keeps the committed rounds.
                        return Result.Succeeded;
                    }
                    catch (Exception ex)
                    {
                        // Any other error undoes this round, is reported, and the loop asks for
                        // the next selection.
                        if (subTransaction.GetStatus() == TransactionStatus.Started)
                        {
                            subTransaction.RollBack();
                        }
                        BelbeTec.Error(ex.Message);
                        continue;
                    }
                    finally
                    {
                        // Commits the open round; a round that threw was already rolled back, and
                        // only an error status causes a rollback here.
                        if (subTransaction != null)
                        {
                            TransactionStatus status = TransactionStatus.Uninitialized;
                            status = subTransaction.GetStatus();
                            if (status == TransactionStatus.Started)
                            {
                                subTransaction.Commit();
                            }
                            else if (status == TransactionStatus.Error)
                            {
                                subTransaction.RollBack();
                            }
                        }
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return Result.Succeeded;
            }
            catch (Exception ex)
            {
                // Errors outside the round loop, such as from the type dialog, are shown and the
                // command fails.
                MessageBox.Show(ex.Message, "SoldeDexFireHydrantBatch - 连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return Result.Failed;
            }
            finally
            {
                // This runs on every exit, including Failed: a transaction that is still started
                // is committed, so rounds finished before an escaped error stay in the model.
                TransactionStatus status = TransactionStatus.Uninitialized;
                status = transaction.GetStatus();
                if (status == TransactionStatus.Started)
                {
                    transaction.Commit();
                }
                else if (status == TransactionStatus.Error)
                {
                    transaction.RollBack();
                }
            }
        }
    }

}
