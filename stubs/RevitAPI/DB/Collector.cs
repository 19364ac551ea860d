// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.FilteredElementCollector and filters): walks the
// elements the Document holds in memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class FilteredElementCollector : IEnumerable<Element>, IDisposable
	{
		private readonly Document document;
		private readonly List<Func<Element, bool>> conditions = new List<Func<Element, bool>>();

		public FilteredElementCollector(Document document)
		{
			this.document = document;
		}

		public FilteredElementCollector(Document document, ElementId viewId) : this(document)
		{
			// Elements visible in the view: model elements and the view's own annotation (not types, views or families).
			conditions.Add(e => !(e is ElementType) && !(e is View) && !(e is Family) && (e.OwnerViewId == ElementId.InvalidElementId && ShowsModel(document.GetElement(viewId) as View, e) || e.OwnerViewId == viewId)
				&& !(document.GetElement(viewId) is View view && e.IsHidden(view)));
		}

		/// <summary>As Revit's: a drafting view, legend, sheet or schedule shows no model element, and a plan no level.</summary>
		private static bool ShowsModel(View view, Element element) => view == null || !(view.ViewType == ViewType.DraftingView || view.ViewType == ViewType.Legend
			|| view.ViewType == ViewType.DrawingSheet || view.ViewType == ViewType.Schedule) && !(element is Level && view is ViewPlan);

		public FilteredElementCollector(Document document, ICollection<ElementId> elementIds) : this(document)
		{
			HashSet<int> ids = new HashSet<int>(elementIds.Select(id => id.IntegerValue));
			conditions.Add(e => ids.Contains(e.Id.IntegerValue));
		}

		private FilteredElementCollector Where(Func<Element, bool> condition)
		{
			conditions.Add(condition);
			return this;
		}

		public FilteredElementCollector OfClass(Type type) => Where(e => type.IsInstanceOfType(e));
		public FilteredElementCollector OfCategory(BuiltInCategory category) => Where(e => e.Category != null && e.Category.Id.IntegerValue == (int)category);
		public FilteredElementCollector WhereElementIsNotElementType() => Where(e => !(e is ElementType));
		public FilteredElementCollector WhereElementIsElementType() => Where(e => e is ElementType);
		public FilteredElementCollector OwnedByView(ElementId viewId) => Where(e => e.OwnerViewId == viewId);
		public FilteredElementCollector WherePasses(ElementFilter filter) => Where(filter.PassesElement);

		private IEnumerable<Element> Matches() => document.AllElements().Where(e => conditions.All(c => c(e)));

		public IList<Element> ToElements() => Matches().ToList();
		public ICollection<ElementId> ToElementIds() => Matches().Select(e => e.Id).ToList();
		public Element FirstElement() => Matches().FirstOrDefault();
		public int GetElementCount() => Matches().Count();
		public FilteredElementIterator GetElementIterator() => new FilteredElementIterator(Matches().ToList());

		public IEnumerator<Element> GetEnumerator() => Matches().GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		public void Dispose() { }
	}

	public partial class FilteredElementIterator : IEnumerator<Element>
	{
		private readonly List<Element> items;
		private int position = -1;
		internal FilteredElementIterator(List<Element> items) { this.items = items; }
		public bool MoveNext() => ++position < items.Count;
		public Element Current => items[position];
		object IEnumerator.Current => Current;
		public void Reset() => position = -1;
		public void Dispose() { }
	}

	public abstract partial class ElementFilter : IDisposable
	{
		protected ElementFilter(bool inverted) { Inverted = inverted; }
		public bool Inverted { get; }
		public bool PassesElement(Element element) => Passes(element) != Inverted;
		public bool PassesFilter(Element element) => PassesElement(element);
		public bool PassesElement(Document document, ElementId id) => PassesElement(document.GetElement(id));
		protected abstract bool Passes(Element element);
		public void Dispose() { }
	}

	public abstract partial class ElementQuickFilter : ElementFilter
	{
		protected ElementQuickFilter(bool inverted) : base(inverted) { }
	}

	public abstract partial class ElementSlowFilter : ElementFilter
	{
		protected ElementSlowFilter(bool inverted) : base(inverted) { }
	}

	public partial class ElementCategoryFilter : ElementQuickFilter
	{
		private readonly ElementId categoryId;
		public ElementCategoryFilter(BuiltInCategory category) : this(category, false) { }
		public ElementCategoryFilter(BuiltInCategory category, bool inverted) : base(inverted) { categoryId = new ElementId(category); }
		public ElementCategoryFilter(ElementId categoryId) : this(categoryId, false) { }
		public ElementCategoryFilter(ElementId categoryId, bool inverted) : base(inverted) { this.categoryId = categoryId; }
		protected override bool Passes(Element element) => element.Category != null && element.Category.Id == categoryId;
	}

	public partial class ElementClassFilter : ElementQuickFilter
	{
		private readonly Type type;
		public ElementClassFilter(Type type) : this(type, false) { }
		public ElementClassFilter(Type type, bool inverted) : base(inverted) { this.type = type; }
		protected override bool Passes(Element element) => type.IsInstanceOfType(element);
	}

	public partial class FamilySymbolFilter : ElementQuickFilter
	{
		private readonly ElementId familyId;
		public FamilySymbolFilter(ElementId familyId) : base(false) { this.familyId = familyId; }
		protected override bool Passes(Element element) => element is FamilySymbol symbol && symbol.Family != null && symbol.Family.Id == familyId;
	}

	public partial class ElementOwnerViewFilter : ElementQuickFilter
	{
		private readonly ElementId viewId;
		public ElementOwnerViewFilter(ElementId viewId) : this(viewId, false) { }
		public ElementOwnerViewFilter(ElementId viewId, bool inverted) : base(inverted) { this.viewId = viewId; }
		protected override bool Passes(Element element) => element.OwnerViewId == viewId;
	}

	public partial class BoundingBoxIntersectsFilter : ElementQuickFilter
	{
		private readonly Outline outline;
		private readonly double tolerance;
		public BoundingBoxIntersectsFilter(Outline outline) : this(outline, 0.0, false) { }
		public BoundingBoxIntersectsFilter(Outline outline, bool inverted) : this(outline, 0.0, inverted) { }
		public BoundingBoxIntersectsFilter(Outline outline, double tolerance) : this(outline, tolerance, false) { }
		public BoundingBoxIntersectsFilter(Outline outline, double tolerance, bool inverted) : base(inverted) { this.outline = outline; this.tolerance = tolerance; }

		protected override bool Passes(Element element)
		{
			BoundingBoxXYZ box = element.get_BoundingBox(null);
			return box != null && outline.Intersects(new Outline(box.Min, box.Max), tolerance);
		}
	}

	/// <summary>Element-against-element test done on bounding boxes (solid geometry is not kept by this stand-in).</summary>
	public partial class ElementIntersectsElementFilter : ElementSlowFilter
	{
		private readonly Element target;
		public ElementIntersectsElementFilter(Element element) : this(element, false) { }
		public ElementIntersectsElementFilter(Element element, bool inverted) : base(inverted) { target = element; }

		protected override bool Passes(Element element)
		{
			if (element.Id == target.Id) return false;
			BoundingBoxXYZ a = element.get_BoundingBox(null);
			BoundingBoxXYZ b = target.get_BoundingBox(null);
			return a != null && b != null && new Outline(a.Min, a.Max).Intersects(new Outline(b.Min, b.Max), 0.0);
		}
	}

	public abstract partial class ElementLogicalFilter : ElementFilter
	{
		protected readonly List<ElementFilter> filters;
		protected ElementLogicalFilter(IList<ElementFilter> filters) : base(false) { this.filters = filters.ToList(); }
	}

	public partial class LogicalOrFilter : ElementLogicalFilter
	{
		public LogicalOrFilter(ElementFilter filter1, ElementFilter filter2) : base(new List<ElementFilter> { filter1, filter2 }) { }
		public LogicalOrFilter(IList<ElementFilter> filters) : base(filters) { }
		protected override bool Passes(Element element) => filters.Any(f => f.PassesElement(element));
	}

	public partial class LogicalAndFilter : ElementLogicalFilter
	{
		public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2) : base(new List<ElementFilter> { filter1, filter2 }) { }
		public LogicalAndFilter(IList<ElementFilter> filters) : base(filters) { }
		protected override bool Passes(Element element) => filters.All(f => f.PassesElement(element));
	}
}
