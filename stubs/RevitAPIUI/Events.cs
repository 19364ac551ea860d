// Stands in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI.Events): the arguments of the UI application's events.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Events
{
	public partial class ApplicationClosingEventArgs : EventArgs
	{
	}

	public partial class ViewActivatingEventArgs : EventArgs
	{
		internal ViewActivatingEventArgs(View currentActiveView, View newActiveView)
		{
			CurrentActiveView = currentActiveView;
			NewActiveView = newActiveView;
		}

		public View CurrentActiveView { get; }
		public View NewActiveView { get; }
	}
}
