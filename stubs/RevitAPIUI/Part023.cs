// Stands in for Revit's RevitAPIUI.dll: the members part 023 (the family library) calls.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
	public partial class UIDocument
	{
		/// <summary>Placing instances is the user's clicking in Revit; with no user here, none are placed.</summary>
		public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
		{
		}
	}
}
