/*
 * Pairs an element with the link instance it was read from; a null LinkInstance marks an element
 * of the host document itself.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.ApplicationServices;
using View = Autodesk.Revit.DB.View;
using WelviVio.LIB;
using System.Runtime.CompilerServices;
namespace ElementModels
{
	internal class HostElementLink
	{
		public Element HostElement;

		public RevitLinkInstance LinkInstance;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public HostElementLink()
		{
		}
	}
}
