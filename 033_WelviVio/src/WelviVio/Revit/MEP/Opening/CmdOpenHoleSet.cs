/*
 * External command that shows the opening configuration form as a modal dialog and returns
 * Succeeded once it closes, without reading the command data, message or element set.
 */
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.LIB;

namespace WelviVio.Revit.MEP.Opening;

[Transaction(TransactionMode.Manual)]
[Regeneration(RegenerationOption.Manual)]
public class CmdOpenHoleSet : IExternalCommand
{
	[MethodImpl(MethodImplOptions.NoInlining)]
	public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
	{
		OpenHoleConfigForm openHoleConfigForm = new OpenHoleConfigForm();
		openHoleConfigForm.ShowDialog();
		return Result.Succeeded;
	}
}
