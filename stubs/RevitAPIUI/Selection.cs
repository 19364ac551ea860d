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
		Element = 1
	}

	public enum PickBoxStyle
	{
		Crossing = 0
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
				Reference reference = ToReference(answer, objectType);
				if (Allowed(reference, selectionFilter)) return reference;
			}
		}

		public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
		{
			Prompt(statusPrompt);
			PickAnswer answer = Queue.Next(PickKind.Objects);
			return answer.ElementIds.Select(id => ToReference(new PickAnswer { ElementIds = new List<int> { id }, Point = answer.Point }, objectType))
				.Where(r => Allowed(r, selectionFilter)).ToList();
		}

		public IList<Element> PickElementsByRectangle() => PickElementsByRectangle(null, null);
		public IList<Element> PickElementsByRectangle(string statusPrompt) => PickElementsByRectangle(null, statusPrompt);
		public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter) => PickElementsByRectangle(selectionFilter, null);

		public IList<Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt)
		{
			Prompt(statusPrompt);
			PickAnswer answer = Queue.Next(PickKind.Rectangle);
			return answer.ElementIds.Select(id => document.GetElement(new ElementId(id))).Where(e => e != null && (selectionFilter == null || selectionFilter.AllowElement(e))).ToList();
		}

		public XYZ PickPoint() => PickPoint(ObjectSnapTypes.None, null);
		public XYZ PickPoint(string statusPrompt) => PickPoint(ObjectSnapTypes.None, statusPrompt);
		public XYZ PickPoint(ObjectSnapTypes snapSettings) => PickPoint(snapSettings, null);

		public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt)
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

		private Reference ToReference(PickAnswer answer, ObjectType objectType)
		{
			int id = answer.ElementIds.FirstOrDefault();
			Element element = document.GetElement(new ElementId(id));
			if (element == null) return new Reference(new ElementId(id), answer.Point);
			Reference reference = new Reference(element);
			if (answer.Point != null) reference = new Reference(element.Id, answer.Point);
			return reference;
		}

		private bool Allowed(Reference reference, ISelectionFilter selectionFilter)
		{
			if (selectionFilter == null) return true;
			Element element = document.GetElement(reference);
			if (element == null || !selectionFilter.AllowElement(element)) return false;
			return true;
		}
	}
}
