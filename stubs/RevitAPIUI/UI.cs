// Stands in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI): the UI application and documents over in-memory
// Documents, external-command plumbing, and TaskDialog writing its text to the console.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
	public enum Result
	{
		Failed = -1,
		Succeeded = 0,
		Cancelled = 1
	}

	public interface IExternalCommand
	{
		Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
	}

	/// <summary>What Revit hands a command; the host builds it with new ExternalCommandData(uiApplication).</summary>
	public partial class ExternalCommandData
	{
		public ExternalCommandData(UIApplication application)
		{
			Application = application;
		}

		public UIApplication Application { get; }
	}

	public partial class UIApplication
	{
		private UIDocument activeUIDocument;

		public UIApplication(Autodesk.Revit.ApplicationServices.Application application)
		{
			Application = application;
		}

		/// <summary>A UI application with the given document open and active.</summary>
		public UIApplication(Document document) : this(document.Application ?? new Autodesk.Revit.ApplicationServices.Application())
		{
			Application.Register(document);
			activeUIDocument = new UIDocument(document);
		}

		public Autodesk.Revit.ApplicationServices.Application Application { get; }
		public UIDocument ActiveUIDocument => activeUIDocument;
		public Rectangle DrawingAreaExtents => new Rectangle(0, 0, 1280, 800);
	}

	public partial class UIDocument
	{
		public UIDocument(Document document)
		{
			Document = document;
			Selection = new Autodesk.Revit.UI.Selection.Selection(document);
		}

		public Document Document { get; }
		public Autodesk.Revit.UI.Selection.Selection Selection { get; }

		public View ActiveView
		{
			get => Document.ActiveView;
			set => Document.ActiveView = value;
		}
	}

	/// <summary>An open view window; the stand-in reports a fixed drawing area.</summary>
	public partial class UIView
	{
		internal UIView(ElementId viewId) { ViewId = viewId; }
		public ElementId ViewId { get; }
		public Rectangle GetWindowRectangle() => new Rectangle(0, 0, 1280, 800);
	}

	public enum TaskDialogResult
	{
		Ok = 1
	}

	/// <summary>Writes the dialog's text to the console and answers as a user pressing Ok.</summary>
	public partial class TaskDialog
	{
		public TaskDialog(string title) { Title = title; }

		public string Title { get; set; }
		public string MainInstruction { get; set; }

		public TaskDialogResult Show()
		{
			Console.WriteLine("[TaskDialog] " + Title + ": " + MainInstruction);
			return TaskDialogResult.Ok;
		}

		public static TaskDialogResult Show(string title, string mainInstruction)
		{
			return new TaskDialog(title) { MainInstruction = mainInstruction }.Show();
		}
	}

	public partial class DockablePaneState
	{
		public Rectangle FloatingRectangle { get; set; }
		public void SetFloatingRectangle(Rectangle rect) => FloatingRectangle = rect;
	}

	public partial class DockablePaneProviderData
	{
		public DockablePaneState InitialState { get; set; } = new DockablePaneState();
	}
}
