/*
 * Revit command that repeatedly connects pipes to one or more pieces of pump equipment, passing
 * SoldeDex a valve family type taken from the user's HVAC settings. The valve type is resolved
 * once before the loop, either from the document or by loading its family, and is reused in every
 * round. One transaction spans all rounds. Each round gathers pipes and equipment from the current
 * selection or a rectangle pick, hands them to SoldeDex inside its own sub-transaction, and
 * commits that round. Cancelling a pick ends the command as Succeeded, and the outer finally
 * commits the work done.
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
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class SoldeDexWaterPumpBatch : IExternalCommand
    {
        public Result Execute(
          ExternalCommandData commandData,
          ref string message,
          ElementSet elements)
        {
            Transaction transaction = null;
            try
            {
                // The null check sits inside the try, so a missing commandData becomes a message
                // box and Failed rather than an exception leaving the command.
                if (commandData == null) throw new ArgumentNullException("commandData");

                UIDocument rvtUIDoc = commandData.Application.ActiveUIDocument;
                Document doc = rvtUIDoc.Document;
                Selection sel = rvtUIDoc.Selection;

                ISelectionFilter mEPSelFilter_pipeOrEquip = new PipeAndEquipmentSelectionFilter();
                ISelectionFilter pipeSelFilter             = new PipeFilter();
                ISelectionFilter eqSelFilter               = new EquipmentSelectionFilter();
                SoldeDex mCSoldeDex              = new SoldeDex();

                HVACUserSetting userSetting = new HVACUserSetting();
                FamilySymbol PumpfamilyType = null;
                // The valve name comes from the user's default pump valve setting, and the family
                // searched for is that name behind a fixed prefix.
                string typeName = userSetting.GetPumpValveText().DefaultValve;
                HVACDataReader dr = new HVACDataReader(doc);
                // Every pipe accessory type whose family name matches is assigned in turn, so when
                // one family has several types the last one enumerated wins.
                foreach (Element fs in HYElementFilter.GetElementByCategory(doc, typeof(FamilySymbol), BuiltInCategory.OST_PipeAccessory))
                {
                    if (((fs as FamilySymbol).Family as Element).Name == "止回阀-" + typeName)
                    {
                        PumpfamilyType = fs as FamilySymbol;
                    }
                }
                if (PumpfamilyType == null)
                {
                    // When no matching type is in the document, the family is looked up by the
                    // bare valve name through the data reader and loaded into the document.
                    PumpfamilyType = ((FamilyDataReader)dr).FamilyLoad(((FamilyDataReader)dr).GetFamilyByName(typeName), typeName, doc);
                }

                string tsName = "管片连接:用于连接多个管道到一个水泵";
                int _i        = 0;
                transaction   = new Transaction(doc, tsName);
                // The transaction starts after the valve lookup, so a failure there leaves
                // transaction null for the outer finally.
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

                        // Preselected pipes clear pipeMode and preselected plumbing fixtures clear
                        // beamMode, and other preselected elements are ignored. Example: a
                        // preselected fixture with no pipe leaves pipeMode true, so only pipes are
                        // rectangle-picked below.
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
                        // Each branch picks by rectangle, with a filter that matches the kind
                        // still missing; when both kinds are preselected, nothing is picked.
                        if (pipeMode && beamMode)
                        {
                            foreach (Element e in sel.PickElementsByRectangle(mEPSelFilter_pipeOrEquip, "选择管道或水泵设备"))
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

                        // j counts family instances: allBems keeps all of them, and fi keeps the
                        // last one, which is the one used when j is 1.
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
                        // it unstarted and the finally skips it.
                        subTransaction.Start();
                        // With nothing selected, nothing happens. With only pipes or only
                        // equipment, usage help is shown. With both, the connection is attempted.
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
                                    // With one equipment instance the single-instance overload is
                                    // used. allPipes is passed by ref, so the callee may replace
                                    // the list, though it is not read again here. Both calls pass
                                    // an empty string and the valve type found above.
                                    if (!mCSoldeDex.NewBeatchPipeEquipment(fi, ref allPipes, string.Empty, PumpfamilyType))
                                    {
                                        // A false result only shows a message; the round is still
                                        // committed below with whatever the call changed.
                                        MessageBox.Show("管道未能连接到设备. 使用其他设备或放置其他管道尝试.", "连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                                else if (j > 1)
                                {
                                    // Several equipment instances go to the list overload,
                                    // together with every picked pipe.
                                    if (!mCSoldeDex.NewBeatchPipeEquipment(allBems, ref allPipes, string.Empty, PumpfamilyType))
                                    {
                                        MessageBox.Show("管道未能连接到设备. 使用其他设备或放置其他管道尝试.", "连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Information);
                                    }
                                }
                            }
                        }
                        
                        RevitVersionFuncs.ClearSelection(sel);
                        // Regeneration is manual, so the model is regenerated to make this round's
                        // geometry current for the next picks.
                        doc.Regenerate();
                        // After this explicit commit the finally sees a committed status and does
                        // nothing on this path.
                        subTransaction.Commit();
                        continue;
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        // Cancelling a pick ends the command as Succeeded, and earlier committed
                        // rounds are kept by the outer finally.
                        return Result.Succeeded;
                    }
                    catch (Exception ex)
                    {
                        // Other errors are shown, the round is rolled back if it had started, and
                        // the loop asks for the next selection.
                        MessageBox.Show(ex.Message, "SoldeDexWaterPumpBatch - 连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Error);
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
                MessageBox.Show(ex.Message, "SoldeDexWaterPumpBatch - 连接管道到设备", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return Result.Failed;
            }
            finally
            {
                TransactionStatus status = TransactionStatus.Uninitialized;
                // transaction is still null when the failure came before it was created, such as a
                // missing commandData or a valve lookup error. The status then stays Uninitialized
                // and nothing is done.
                if (transaction != null) status = transaction.GetStatus();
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
