// Stands in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI): the UI application's events, loaded applications and
// posted commands, the UI document's placement prompt and view calls, and the open views' zoom.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
	public partial class ExternalCommandData
	{
		public View View => Application.ActiveUIDocument?.Document.ActiveView;
	}

	public partial class UIApplication
	{
		/// <summary>The commands posted with PostCommand, in order; Revit would run each after the current command.</summary>
		public static readonly List<RevitCommandId> PostedCommands = new List<RevitCommandId>();

		public event EventHandler<ApplicationClosingEventArgs> ApplicationClosing;
		public event EventHandler<IdlingEventArgs> Idling;
		public event EventHandler<ViewActivatingEventArgs> ViewActivating;

		/// <summary>The external applications the host started (UIControlledApplication.ExternalApplications).</summary>
		public ExternalApplicationArray LoadedApplications => new ExternalApplicationArray(UIControlledApplication.ExternalApplications);

		/// <summary>The panels of the Add-Ins tab; none while no add-in has made one.</summary>
		public List<RibbonPanel> GetRibbonPanels()
		{
			return UIControlledApplication.Tabs.Any(t => t.Key == "Add-Ins") ? GetRibbonPanels("Add-Ins") : new List<RibbonPanel>();
		}

		public bool CanPostCommand(RevitCommandId commandId) => commandId != null;

		public void PostCommand(RevitCommandId commandId)
		{
			if (commandId == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException();
			PostedCommands.Add(commandId);
		}

		/// <summary>Activates the document already open under that path (the active one or one the application opened), else reads the model file.</summary>
		public UIDocument OpenAndActivateDocument(string fileName)
		{
			Document active = activeUIDocument?.Document;
			Document document = active != null && string.Equals(active.PathName, fileName, StringComparison.OrdinalIgnoreCase)
				? active
				: Application.OpenedDocument(fileName) ?? Application.OpenDocumentFile(fileName);
			View previous = activeUIDocument?.Document.ActiveView;
			if (document.ActiveView != null) ViewActivating?.Invoke(this, new ViewActivatingEventArgs(previous, document.ActiveView));
			activeUIDocument = new UIDocument(document);
			return activeUIDocument;
		}

		internal void Activate(UIDocument uiDocument) => activeUIDocument = uiDocument;

		/// <summary>Raises Idling once, as Revit does when it has nothing else to do.</summary>
		public void RaiseIdling() => Idling?.Invoke(this, new IdlingEventArgs());
	}

	public partial class UIDocument
	{
		private UIApplication application;

		/// <summary>The UI application over this document's application, with this document active.</summary>
		public UIApplication Application
		{
			get
			{
				if (application == null)
				{
					application = new UIApplication(Document.Application ?? new Autodesk.Revit.ApplicationServices.Application());
					application.Activate(this);
				}
				return application;
			}
		}

		public void RefreshActiveView() { }
		public void ShowElements(ElementId elementId) { }
		public void ShowElements(ICollection<ElementId> elementIds) { }
		public void ShowElements(Element element) { }

		/// <summary>The open view's window, the same one each time (its zoom kept), as Revit's.</summary>
		private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<View, UIView> openViews = new System.Runtime.CompilerServices.ConditionalWeakTable<View, UIView>();

		public IList<UIView> GetOpenUIViews()
		{
			View view = Document.ActiveView;
			return view == null ? new List<UIView>() : new List<UIView> { openViews.GetValue(view, v => new UIView(v.Id)) };
		}

		/// <summary>Places one instance at each queued point pick, each in its own transaction (DocumentChanged tells of it),
		/// until the queue runs out: that is the user pressing Esc, which Revit reports as OperationCanceledException.</summary>
		public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
		{
			while (true)
			{
				PickAnswer answer = Document.Picks.Next(PickKind.Point);
				Transaction transaction = new Transaction(Document, "Place " + familySymbol.Name);
				transaction.Start();
				FamilyInstance instance = Document.Create.NewFamilyInstance(answer.Point, familySymbol, StructuralType.NonStructural);
				transaction.Commit();
				Document.Application?.OnDocumentChanged(new DocumentChangedEventArgs(Document, new[] { instance.Id }, new ElementId[0], new ElementId[0]));
			}
		}
	}

	public partial class UIView
	{
		private IList<XYZ> corners = new List<XYZ> { new XYZ(-50, -50, 0), new XYZ(50, 50, 0) };

		public IList<XYZ> GetZoomCorners() => corners.ToList();

		public void ZoomAndCenterRectangle(XYZ viewCorner1, XYZ viewCorner2) => corners = new List<XYZ> { viewCorner1, viewCorner2 };

		public void ZoomToFit() { }
	}

	/// <summary>The external applications Revit has loaded.</summary>
	public partial class ExternalApplicationArray
	{
		private readonly List<IExternalApplication> applications;

		internal ExternalApplicationArray(IEnumerable<IExternalApplication> applications)
		{
			this.applications = applications.ToList();
		}

		public int Size => applications.Count;

		public IExternalApplication this[int index] => applications[index];
	}

	public enum PostableCommand
	{
		Save = 1
	}

	/// <summary>A Revit command that can be posted; the stand-in names it after the postable command.</summary>
	public partial class RevitCommandId
	{
		private RevitCommandId(string name) { Name = name; }

		public string Name { get; }

		public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) => new RevitCommandId(postableCommand.ToString());
	}
}
