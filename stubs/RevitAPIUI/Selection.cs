// Stands in for Revit's RevitAPIUI.dll (Autodesk.Revit.UI.Selection): the current selection, and picks answered
// from the model file's queue of picks; an empty queue acts like the user pressing Esc.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI.Selection
{
	public enum ObjectType
	{
		Element = 1,
		PointOnElement = 2,
		Edge = 3,
		Face = 4,
		LinkedElement = 5
	}

	public enum PickBoxStyle
	{
		Crossing = 0,
		Directional = 2
	}

	[Flags]
	public enum ObjectSnapTypes
	{
		None = 0,
		Nearest = 4
	}

	public interface ISelectionFilter
	{
		bool AllowElement(Element elem);
		bool AllowReference(Reference reference, XYZ position);
	}

	public partial class PickedBox
	{
		internal PickedBox(XYZ min, XYZ max) { Min = min; Max = max; }
		public XYZ Min { get; }
		public XYZ Max { get; }
	}

	public partial class Selection
	{
		private readonly Document document;

		internal Selection(Document document)
		{
			this.document = document;
		}

		private PickQueue Queue => document.Picks;

		public ICollection<ElementId> GetElementIds() => document.SelectedIds.ToList();

		public void SetElementIds(ICollection<ElementId> elementIds)
		{
			document.SelectedIds.Clear();
			document.SelectedIds.AddRange(elementIds);
		}

		/// <summary>Next queued element pick that the filter allows; skipped picks are ones the filter would not let the user make.</summary>
		public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
		{
			Prompt(statusPrompt);
			while (true)
			{
				PickAnswer answer = Queue.Next(PickKind.Object);
				Reference reference = ToReference(answer.ElementIds.FirstOrDefault(), answer.Point);
				if (Allowed(reference, selectionFilter)) return reference;
			}
		}

		public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
		{
			Prompt(statusPrompt);
			PickAnswer answer = Queue.Next(PickKind.Objects);
			return answer.ElementIds.Select(id => ToReference(id, answer.Point)).Where(r => Allowed(r, selectionFilter)).ToList();
		}

		/// <summary>The rectangle waits in Revit's message loop: a window left open over it (a modeless form) answers what is due first.</summary>
		public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt)
		{
			Prompt(statusPrompt);
			System.Windows.Forms.Application.DoEvents();
			PickAnswer answer = Queue.Next(PickKind.Rectangle);
			return answer.ElementIds.Select(id => document.GetElement(new ElementId(id))).Where(e => e != null && (selectionFilter == null || selectionFilter.AllowElement(e))).ToList();
		}

		public XYZ PickPoint(string statusPrompt)
		{
			Prompt(statusPrompt);
			PickAnswer answer = Queue.Next(PickKind.Point);
			return answer.Point;
		}

		public PickedBox PickBox(PickBoxStyle style, string statusPrompt)
		{
			Prompt(statusPrompt);
			PickAnswer answer = Queue.Next(PickKind.Box);
			return new PickedBox(answer.Point, answer.SecondPoint);
		}

		private static void Prompt(string statusPrompt)
		{
			if (!string.IsNullOrEmpty(statusPrompt)) Console.WriteLine("[Pick] " + statusPrompt);
		}

		/// <summary>A reference to the picked element, at the picked point when the pick gives one (else at the element).</summary>
		private Reference ToReference(int id, XYZ point)
		{
			Element element = document.GetElement(new ElementId(id));
			return element == null || point != null ? new Reference(new ElementId(id), point) : new Reference(element);
		}

		private bool Allowed(Reference reference, ISelectionFilter selectionFilter)
		{
			Element element = document.GetElement(reference);
			return element != null && (selectionFilter == null || selectionFilter.AllowElement(element));
		}
	}
}
