/*
 * Replaces family instances with one picked source instance inside a single transaction. After the
 * source pick, FormFamilyUpdate sets the mode. Yes replaces targets picked one by one until ESC.
 * No replaces every instance sharing the picked target's type and family name, found by
 * GetFamilyInstanceAccordFi. The form's istrue flag chooses BradaDor.FamilyInstanceReplace or
 * FamilyInstanceReplaces, and Commit settles the transaction on each exit path.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.Revit;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

namespace WelviVio.Plumbing;

[Regeneration(RegenerationOption.Manual)]
[Transaction(TransactionMode.Manual)]
public class FamilyUpdate : IExternalCommand
{
	public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
	{
		Transaction transaction = null;
		UIApplication app = commandData.Application;
		Autodesk.Revit.ApplicationServices.Application application = app.Application;
		Document document = app.ActiveUIDocument.Document;
		UIDocument activeUIDocument = commandData.Application.ActiveUIDocument;
		// Allowed view types come from BradaDor.ListViewNeed(2) with engineering plans added; any
		// other view cancels the command.
		List<ViewType> list = BradaDor.ListViewNeed(2);
		list.Add(ViewType.EngineeringPlan);
		if (!BradaDor.ViewCheck(activeUIDocument, list, false, ""))
		{
			return Result.Cancelled;
		}
		try
		{
			Autodesk.Revit.DB.View activeView = document.ActiveView;
			transaction = new Transaction(document, "HY族实例更新");
			transaction.Start();
			ISelectionFilter filter = new FamilyInstanceFilter();
			Autodesk.Revit.UI.Selection.Selection selection = activeUIDocument.Selection;
			// The first pick is the replacement source, limited by FamilyInstanceFilter to
			// point-placed family instances.
			Reference reference = selection.PickObject(ObjectType.Element, filter, "选择你要替换用的族实例：(多次替换按ESC退出~)");
			FamilyInstance familyInstance = document.GetElement(reference) as FamilyInstance;
			FormFamilyUpdate formFamilyUpdate = new FormFamilyUpdate();
			switch (formFamilyUpdate.ShowDialog())
			{
			case DialogResult.Yes:
				while (true)
				{
					// ESC on a target pick only ends the loop, so replacements already made are
					// committed below.
					try
					{
						Reference reference2 = selection.PickObject(ObjectType.Element, filter, "选择要被替换的族实例：(多次替换按ESC退出~)");
						FamilyInstance familyInstance2 = document.GetElement(reference2) as FamilyInstance;
						// A hosted source cannot replace an unhosted target; this break leaves the
						// while loop and ends Yes mode.
						if (familyInstance2.Host == null && familyInstance.Host != null)
						{
							BelbeTec.Show("老族是墙上的,新族特殊族类型不符无法替换！");
							break;
						}
						if (!formFamilyUpdate.istrue)
						{
							BradaDor.FamilyInstanceReplace(document, familyInstance2, familyInstance);
						}
						else if (formFamilyUpdate.istrue)
						{
							BradaDor.FamilyInstanceReplaces(document, familyInstance2, familyInstance, istrue: true);
						}
					}
					catch (OperationCanceledException)
					{
						break;
					}
				}
				break;
			case DialogResult.No:
			{
				Reference reference3 = selection.PickObject(ObjectType.Element, filter, "选择要被替换的族实例：(多次替换按ESC退出~)");
				FamilyInstance familyInstance3 = document.GetElement(reference3) as FamilyInstance;
				if (familyInstance3.Host == null && familyInstance.Host != null)
				{
					BelbeTec.Show("老族是墙上的,新族特殊族类型不符无法替换！");
					// This break leaves the switch, so the transaction is still committed, with no
					// replacements.
					break;
				}
				foreach (FamilyInstance matchingInstance in GetFamilyInstanceAccordFi(document, familyInstance3))
				{
					if (!formFamilyUpdate.istrue)
					{
						BradaDor.FamilyInstanceReplace(document, matchingInstance, familyInstance);
					}
					else if (formFamilyUpdate.istrue)
					{
						BradaDor.FamilyInstanceReplaces(document, matchingInstance, familyInstance, istrue: true);
					}
				}
				break;
			}
			}
			transaction.Commit();
			return Result.Succeeded;
		}
		catch (OperationCanceledException)
		{
			// Cancelling the source or the single target pick lands here with the transaction
			// still Started, so the finally block commits it.
			return Result.Succeeded;
		}
		catch (Exception ex3)
		{
			MessageBox.Show(ex3.Message, "程序提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			// Rolled back first, so the finally call finds nothing Started to commit.
			Commit(transaction, commit: false);
			return Result.Failed;
		}
		finally
		{
			Commit(transaction, commit: true);
		}
	}

	/// <summary>
	/// Commits or rolls back a Started transaction as the flag says, always rolls back one in
	/// Error, and ignores null and other statuses, so a call after a commit does nothing.
	/// </summary>
	private void Commit(Transaction t, bool commit)
	{
		if (t != null)
		{
			TransactionStatus transactionStatus = TransactionStatus.Uninitialized;
			transactionStatus = t.GetStatus();
			switch (transactionStatus)
			{
			case TransactionStatus.Started:
				if (commit)
				{
					t.Commit();
				}
				else
				{
					t.RollBack();
				}
				break;
			case TransactionStatus.Error:
				t.RollBack();
				break;
			}
		}
	}

	/// <summary>
	/// Scans all family instances in the document and keeps those whose type name and family name
	/// both equal the given instance's, so the given instance is in the result too.
	/// </summary>
	public List<FamilyInstance> GetFamilyInstanceAccordFi(Document document, FamilyInstance fiSymbol)
	{
		IList<Element> collection = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).ToElements();
		List<FamilyInstance> list = new List<FamilyInstance>();
		foreach (Element item in collection)
		{
			if (item == null || !(item is FamilyInstance))
			{
				continue;
			}
			FamilyInstance familyInstance = item as FamilyInstance;
			if (familyInstance.Symbol.Name == fiSymbol.Symbol.Name && familyInstance.Symbol.Family.Name == fiSymbol.Symbol.Family.Name)
			{
				list.Add(familyInstance);
			}
		}
		return list;
	}
}
