/*
 * Manual-transaction Revit command that overrides HYExcute to show the offer data configuration
 * form as a modal dialog, then returns Succeeded whatever the dialog result; the command data,
 * message and element set are not read.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Assist;

namespace WelviVio.Revit.MEP.Opening;

[Transaction(TransactionMode.Manual)]
[Regeneration(RegenerationOption.Manual)]
public class CmdConfigOfferData : HYCommandManual
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override Result HYExcute(ExternalCommandData cmdData, ref string message, ElementSet elements)
	{
		OfferDataConfigForm offerDataConfigForm = new OfferDataConfigForm();
		offerDataConfigForm.ShowDialog();
		return Result.Succeeded;
	}
}
