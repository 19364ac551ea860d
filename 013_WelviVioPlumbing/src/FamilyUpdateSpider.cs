/*
 * Same replacement flow as the plan-view command, but runs in any active view, with no view-type
 * check. One picked instance is the source. The FormFamilyUpdate result either loops over single
 * target picks until ESC or replaces all instances whose type and family names match one picked
 * target. All edits share one transaction that Commit settles on exit.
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
public class FamilyUpdateSpider : IExternalCommand
{
	public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
	{
		Transaction transaction = null;
		UIDocument activeUIDocument = commandData.Application.ActiveUIDocument;
		UIApplication app = commandData.Application;
		Autodesk.Revit.ApplicationServices.Application application = app.Application;
		Document document = app.ActiveUIDocument.Document;
		try
		{
			Autodesk.Revit.DB.View activeView = document.ActiveView;
			transaction = new Transaction(document, "HY族实例更新");
			transaction.Start();
			ISelectionFilter filter = new FamilyInstanceFilter();
			Autodesk.Revit.UI.Selection.Selection selection = activeUIDocument.Selection;
			// Source of the replacement; the filter allows only point-placed family instances.
			Reference reference = selection.PickObject(ObjectType.Element, filter, "选择你要替换用的族实例：(多次替换按ESC退出~)");
			FamilyInstance familyInstance = document.GetElement(reference) as FamilyInstance;
			FormFamilyUpdate formFamilyUpdate = new FormFamilyUpdate();
			switch (formFamilyUpdate.ShowDialog())
			{
			case DialogResult.Yes:
				while (true)
				{
					// A cancelled target pick breaks out of the loop only, keeping earlier
					// replacements for the commit below.
					try
					{
						Reference reference2 = selection.PickObject(ObjectType.Element, filter, "选择要被替换的族实例：(多次替换按ESC退出~)");
						FamilyInstance familyInstance2 = document.GetElement(reference2) as FamilyInstance;
						// A hosted source is refused for an unhosted target, and the break stops
						// the whole picking loop.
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
					// Leaves the switch without replacing anything; the empty transaction is still
					// committed.
					break;
				}
				foreach (FamilyInstance item in GetFamilyInstanceAccordFi(document, familyInstance3))
				{
					if (!formFamilyUpdate.istrue)
					{
						BradaDor.FamilyInstanceReplace(document, item, familyInstance);
					}
					else if (formFamilyUpdate.istrue)
					{
						BradaDor.FamilyInstanceReplaces(document, item, familyInstance, istrue: true);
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
			// Cancelling the first pick or the No-mode target pick ends here with the transaction
			// Started, and the finally block commits it.
			return Result.Succeeded;
		}
		catch (Exception ex3)
		{
			MessageBox.Show(ex3.Message, "程序提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			// The rollback here leaves the finally block's Commit call with nothing to do.
			Commit(transaction, commit: false);
			return Result.Failed;
		}
		finally
		{
			Commit(transaction, commit: true);
		}
	}

	/// <summary>
	/// Acts only on a non-null transaction: Started is committed or rolled back per the flag, Error
	/// is rolled back, and any other status, such as Committed, is left alone.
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
	/// Collects every family instance in the document whose type name and family name both match
	/// the given instance, comparing names as strings.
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
