/*
 * Revit command that repeatedly connects pipes to one or more pieces of equipment, each round in
 * its own sub-transaction under one transaction that spans the whole run. A round takes pipes and
 * plumbing fixtures from the current selection and rectangle-picks whatever kind is still missing.
 * It passes the result to SoldeDex, choosing the single-equipment or multi-equipment overload by
 * how many family instances were gathered. The round is committed whether or not the connection
 * succeeds. Cancelling a pick ends the command as Succeeded, and the outer finally keeps the
 * earlier rounds.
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

using WelviVio.DataModel;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Connect a pipe to an equipment on a mep engineering plan.
    /// </summary>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    public class SoldeDexWaterTanksBatch : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            Transaction transaction = null;
            try
            {
                // The null check is inside the try, so a missing commandData is reported in a
                // message box and the command returns Failed.
                if (commandData == null) throw new ArgumentNullException("commandData");

                UIDocument rvtUIDoc = commandData.Application.ActiveUIDocument;
                Document doc = rvtUIDoc.Document;
                Selection sel = rvtUIDoc.Selection;

                ISelectionFilter mEPSelFilter_pipeOrEquip = new PipeAndEquipmentSelectionFilter();
                ISelectionFilter pipeSelFilter = new PipeFilter();
                ISelectionFilter eqSelFilter = new EquipmentSelectionFilter();
                SoldeDex mCSoldeDex = new SoldeDex();

                string tsName = "管片连接:用于连接多个管道到一个水箱";
                int _i = 0;
                transaction = new Transaction(doc, tsName);
                // One transaction covers every round, and each round nests a sub-transaction
                // inside it.
                transaction.Start();
                while (true)
                {
                    SubTransaction subTransaction = new SubTransaction(doc);

                    try
                    {
                        // From the second round on, the selection is cleared first, so preselected
                        // elements feed only the first round.
                        if (_i > 0) RevitVersionFuncs.ClearSelection(sel);
                        _i++;
                        IList<Pipe> allPipes = new List<Pipe>();
                        FamilyInstance fi = null;
                        List<FamilyInstance> allBems = new List<FamilyInstance>();
                        IList<Element> selectedELements = new List<Element>();
                        IList<Element> newSelectedEles = new List<Element>();

                        if (sel.GetElementIds().Any())
                        {
                            foreach (var iID in sel.GetElementIds())
                            {
                                newSelectedEles.Add(doc.GetElementById(iID));
                            }
                        }

                        // A preselected pipe clears pipeMode and a preselected plumbing fixture
                        // clears beamMode; other elements are ignored. Example: one preselected
                        // pipe leaves beamMode true, so only equipment is rectangle-picked below.
                        bool pipeMode = true;
                        bool beamMode = true;
                        foreach (Element e in newSelectedEles)
                        {
                            if (e is Pipe)
                            {
                                selectedELements.Add(e);
                                pipeMode = false;
                            }
                            else if ((int)BuiltInCategory.OST_PlumbingFixtures == e.Category.Id.IntegerValue)
                            {
                                selectedELements.Add(e);
                                beamMode = false;
                            }
                        }
                        RevitVersionFuncs.ClearSelection(sel);
                        // With nothing preselected, one rectangle picks pipes and equipment
                        // together; with both kinds preselected, no pick happens.
                        if (pipeMode && beamMode)
                        {
                            foreach (Element e in sel.PickElementsByRectangle(mEPSelFilter_pipeOrEquip, "选择管道或风机设备"))
                            {
                                selectedELements.Add(e);
                            }
                        }
                        else if (pipeMode)
                        {
                            foreach (Element e in sel.PickElementsByRectangle(pipeSelFilter, "选择管道"))
                            {
                                selectedELements.Add(e);
                            }
                        }
                        else if (beamMode)
                        {
                            foreach (Element e in sel.PickElementsByRectangle(eqSelFilter, "选择设备"))
                            {
                                selectedELements.Add(e);
                            }
                        }

                        // j counts family instances: allBems keeps them all, and fi keeps the last
                        // one, which is used when j is 1.
                        int j = 0;
                        foreach (Element e in selectedELements)
                        {
                            if (e is Pipe)
                            {
                                allPipes.Add(e as Pipe);
                            }
                            else if (e is FamilyInstance)
                            {
                                allBems.Add(e as FamilyInstance);
                                fi = e as FamilyInstance;
                                ++j;
                            }
                        }
                        // The sub-transaction starts after the picks, so a cancelled pick leaves
                        // nothing started for the finally.
                        subTransaction.Start();

                        // With no usable elements, the round does nothing. With only pipes or only
                        // equipment, usage help is shown. With both, a connection is attempted.
                        if (fi != null || allPipes.Count >= 1)
                        {
                            if (fi == null || allPipes.Count < 1)
                            {
                                MessageBox.Show("此命令可创建从任意多个水泵管道到一个水泵的连接.\n管道,设备,或两者...\n1:请选择任意管道\n2:选择并连接到1个设备", "连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                            else
                            {
                                if (j == 1)
                                {
                                    // For a single instance the overload taking the pipe list by
                                    // ref is used, so the callee may replace allPipes.
                                    if (!mCSoldeDex.NewBeatchPipeEquipment(fi, ref allPipes))
                                    {
                                        MessageBox.Show("管道未能连接到设备. 使用其他设备或放置其他管道尝试.", "连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                                else if (j > 1)
                                {
                                    // Several instances go to the list overload together with
                                    // every picked pipe.
                                    if (!mCSoldeDex.NewBeatchPipeEquipment(allBems, allPipes))
                                    {
                                        MessageBox.Show("管道未能连接到设备. 使用其他设备或放置其他管道尝试.", "连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                            }
                        }
                        RevitVersionFuncs.ClearSelection(sel);
                        // Regeneration is manual, so the model is regenerated to make this round's
                        // changes current before the next picks.
                        doc.Regenerate();
                        // The round is committed even after a failed connection message, and the
                        // finally then finds nothing left to do.
                        subTransaction.Commit();
                        continue;
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        // Cancelling a pick ends the command as Succeeded, and the outer finally
                        // commits the earlier rounds.
                        return Result.Succeeded;
                    }
                    catch (Exception ex)
                    {
                        // Other errors are shown, the round is rolled back if it had started, and
                        // the loop continues with a new selection.
                        MessageBox.Show(ex.Message, "SoldeDexWaterTanksBatch - 连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        if (subTransaction.GetStatus() == TransactionStatus.Started) subTransaction.RollBack();
                        continue;
                    }
                    finally
                    {
                        // A sub-transaction still open here is committed; one in error status is
                        // rolled back.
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
                MessageBox.Show(ex.Message, "SoldeDexWaterTanksBatch - 连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return Result.Failed;
            }
            finally
            {
                // On every exit a still started transaction is committed, so rounds finished
                // before an escaped error remain in the model.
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
