// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB views): views with their type, scale, level, hidden
// elements and hidden categories kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public enum ViewType
	{
		FloorPlan = 1,
		EngineeringPlan = 2,
		CeilingPlan = 4,
		Elevation = 5,
		ThreeD = 8,
		DraftingView = 10,
		AreaPlan = 11,
		Detail = 12,
		DrawingSheet = 13,
		Legend = 14,
		ProjectBrowser = 15,
		Schedule = 16,
		Section = 17
	}

	public enum ViewDetailLevel
	{
		Medium = 2,
		Fine = 3,
		Coarse = 1
	}

	public enum ViewFamily
	{
		ThreeDimensional = 1,
		FloorPlan = 2,
		CeilingPlan = 3,
		Drafting = 4,
		StructuralPlan = 5,
		AreaPlan = 6,
		Elevation = 7,
		Section = 8,
		Detail = 9,
		Legend = 10,
		Schedule = 11,
		Sheet = 12
	}

	public partial class View : Element
	{
		internal readonly HashSet<ElementId> hiddenIds = new HashSet<ElementId>();
		private readonly HashSet<int> hiddenCategories = new HashSet<int>();
		private readonly Dictionary<int, OverrideGraphicSettings> overrides = new Dictionary<int, OverrideGraphicSettings>();

		public ViewType ViewType { get; internal set; } = ViewType.FloorPlan;
		public int Scale { get; set; } = 100;
		public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
		public bool IsTemplate { get; internal set; }
		/// <summary>
		/// Revit's View.Title puts the view's kind before the name (a floor plan named Level 1
		/// gives "Floor Plan: Level 1"); this stub returns the bare Name.
		/// </summary>
		public string Title => Name;
		public XYZ Origin { get; internal set; } = XYZ.Zero;
		public XYZ ViewDirection { get; internal set; } = XYZ.BasisZ;
		public XYZ RightDirection { get; internal set; } = XYZ.BasisX;
		public XYZ UpDirection { get; internal set; } = XYZ.BasisY;
		public SketchPlane SketchPlane { get; set; }

		public Level GenLevel => document?.GetElement(LevelId) as Level;

		/// <summary>As in Revit, only a plan has an associated level (PLAN_VIEW_LEVEL).</summary>
		internal override bool CanHave(BuiltInParameter parameterId) => parameterId != BuiltInParameter.PLAN_VIEW_LEVEL || this is ViewPlan;

		/// <summary>VIEW_SCALE is the view's Scale and VIEW_NAME its Name, as in Revit (read and set).</summary>
		protected override void RefreshComputed(Parameter parameter)
		{
			base.RefreshComputed(parameter);
			if (parameter.BuiltIn == BuiltInParameter.VIEW_SCALE) parameter.SetValue(Scale);
			if (parameter.BuiltIn == BuiltInParameter.VIEW_NAME) parameter.SetValue(Name);
		}

		internal override void ParameterChanged(Parameter parameter)
		{
			if (parameter.BuiltIn == BuiltInParameter.VIEW_SCALE) Scale = parameter.AsInteger();
			if (parameter.BuiltIn == BuiltInParameter.VIEW_NAME) Name = parameter.AsString();
		}

		public void HideElements(ICollection<ElementId> elementIdSet)
		{
			foreach (ElementId id in elementIdSet) hiddenIds.Add(id);
		}

		public void UnhideElements(ICollection<ElementId> elementIdSet)
		{
			foreach (ElementId id in elementIdSet) hiddenIds.Remove(id);
		}

		public bool GetCategoryHidden(ElementId categoryId) => hiddenCategories.Contains(categoryId.IntegerValue);

		public void SetCategoryHidden(ElementId categoryId, bool hide)
		{
			if (hide) hiddenCategories.Add(categoryId.IntegerValue);
			else hiddenCategories.Remove(categoryId.IntegerValue);
		}

		/// <summary>Overrides only change drawing; see OverrideGraphicSettings.</summary>
		public void SetElementOverrides(ElementId elementId, OverrideGraphicSettings overrideGraphicSettings) { }
	}

	public partial class ViewPlan : View
	{
		public static ViewPlan Create(Document document, ElementId viewFamilyTypeId, ElementId levelId)
		{
			Level level = document.GetElement(levelId) as Level;
			// Revit's ViewPlan.Create throws when the type is not a plan type or the id is not a
			// level, and it takes the plan's kind from the type (a ceiling plan type gives
			// CeilingPlan). This stub checks neither, names the view "Plan" when no level is
			// found, and always sets FloorPlan.
			ViewPlan view = new ViewPlan { Name = level?.Name ?? "Plan", LevelId = levelId, ViewType = ViewType.FloorPlan, Category = Category.Of(BuiltInCategory.OST_Views) };
			view.typeId = viewFamilyTypeId;
			document.AddElement(view);
			return view;
		}
	}

	public partial class ViewPlan
	{
		private PlanViewRange viewRange;

		/// <summary>The plan's view range: every plane on the plan's level, top 2300 mm, cut 1200 mm, bottom 0 above it.</summary>
		public PlanViewRange GetViewRange() => viewRange ?? (viewRange = new PlanViewRange(LevelId));
	}

	public enum PlanViewPlane
	{
		TopClipPlane = 0,
		CutPlane = 1,
		BottomClipPlane = 2,
		UnderlayBottom = 3,
		ViewDepthPlane = 4
	}

	public partial class PlanViewRange
	{
		private readonly Dictionary<PlanViewPlane, ElementId> levels = new Dictionary<PlanViewPlane, ElementId>();
		private readonly Dictionary<PlanViewPlane, double> offsets = new Dictionary<PlanViewPlane, double>();

		internal PlanViewRange(ElementId levelId)
		{
			foreach (PlanViewPlane plane in Enum.GetValues(typeof(PlanViewPlane))) levels[plane] = levelId;
			offsets[PlanViewPlane.TopClipPlane] = 2300.0 / 304.8;
			offsets[PlanViewPlane.CutPlane] = 1200.0 / 304.8;
			offsets[PlanViewPlane.BottomClipPlane] = 0.0;
			offsets[PlanViewPlane.UnderlayBottom] = 0.0;
			offsets[PlanViewPlane.ViewDepthPlane] = 0.0;
		}

		public ElementId GetLevelId(PlanViewPlane planViewPlane) => levels[planViewPlane];
		public double GetOffset(PlanViewPlane planViewPlane) => offsets[planViewPlane];
	}

	public partial class ViewDrafting : View
	{
		public static ViewDrafting Create(Document document, ElementId viewFamilyTypeId)
		{
			ViewDrafting view = new ViewDrafting { ViewType = ViewType.DraftingView, Category = Category.Of(BuiltInCategory.OST_Views) };
			view.typeId = viewFamilyTypeId;
			document.AddElement(view);
			view.Name = "Drafting " + view.Id.IntegerValue;
			return view;
		}
	}

	public partial class View3D : View
	{
		public static View3D CreateIsometric(Document document, ElementId viewFamilyTypeId)
		{
			View3D view = new View3D { ViewType = ViewType.ThreeD, Category = Category.Of(BuiltInCategory.OST_Views) };
			view.typeId = viewFamilyTypeId;
			document.AddElement(view);
			view.Name = "3D View " + view.Id.IntegerValue;
			// Revit's default isometric: looking down from the south-east.
			view.SetOrientation(new ViewOrientation3D(XYZ.Zero, new XYZ(-1, 1, 2).Normalize(), new XYZ(-1, 1, -1).Normalize()));
			return view;
		}

		public void SetOrientation(ViewOrientation3D newViewOrientation3D)
		{
			Origin = newViewOrientation3D.EyePosition;
			ViewDirection = newViewOrientation3D.ForwardDirection.Negate();
			// Revit's SetOrientation also turns the view's UpDirection to the given up direction.
			// This stub leaves UpDirection as it was, so only Origin, ViewDirection and
			// RightDirection follow the new orientation.
			RightDirection = newViewOrientation3D.UpDirection.CrossProduct(ViewDirection);
		}

		/// <summary>Locking and section boxes only change what Revit draws; the stand-in keeps them for callers to read back.</summary>
		public void SaveOrientationAndLock() => IsLocked = true;

		public void SetSectionBox(BoundingBoxXYZ boundingBox)
		{
			sectionBox = boundingBox;
			IsSectionBoxActive = true;
		}
	}

	public partial class ViewOrientation3D
	{
		public ViewOrientation3D(XYZ eyePosition, XYZ upDirection, XYZ forwardDirection)
		{
			EyePosition = eyePosition;
			UpDirection = upDirection;
			ForwardDirection = forwardDirection;
		}

		public XYZ EyePosition { get; set; }
		public XYZ UpDirection { get; set; }
		public XYZ ForwardDirection { get; set; }
	}

	public partial class ViewFamilyType : ElementType
	{
		public ViewFamily ViewFamily { get; set; }
	}

	public partial class Document
	{
		private const int DefaultViewTypeIds = int.MaxValue - 100;
		private readonly Dictionary<ViewFamily, ViewFamilyType> defaultViewTypes = new Dictionary<ViewFamily, ViewFamilyType>();

		/// <summary>
		/// A view's type when the model file gives it none (Revit's views always have one): the model's first type of the
		/// view's family, else the document's default one of that family, made when first got and kept beside the elements
		/// (neither collected nor listed, as a model file names none).
		/// </summary>
		internal ElementId ViewTypeFor(ViewType viewType)
		{
			string name = viewType == ViewType.ThreeD ? "ThreeDimensional" : viewType == ViewType.DraftingView ? "Drafting"
				: viewType == ViewType.EngineeringPlan ? "StructuralPlan" : viewType == ViewType.DrawingSheet ? "Sheet" : viewType.ToString();
			if (!Enum.TryParse(name, out ViewFamily family)) return ElementId.InvalidElementId;
			return AllElements().OfType<ViewFamilyType>().FirstOrDefault(t => t.ViewFamily == family)?.Id ?? new ElementId(DefaultViewTypeIds + (int)family);
		}

		private ViewFamilyType DefaultViewType(ElementId id)
		{
			if (id == null || id.IntegerValue <= DefaultViewTypeIds || !Enum.IsDefined(typeof(ViewFamily), id.IntegerValue - DefaultViewTypeIds)) return null;
			ViewFamily family = (ViewFamily)(id.IntegerValue - DefaultViewTypeIds);
			if (!defaultViewTypes.TryGetValue(family, out ViewFamilyType type))
				defaultViewTypes[family] = type = new ViewFamilyType { Id = id, Name = System.Text.RegularExpressions.Regex.Replace(family.ToString(), "(?<=[a-z])(?=[A-Z])", " "), ViewFamily = family, document = this };
			return type;
		}
	}

	/// <summary>Graphic overrides only change how Revit draws; the stand-in draws nothing, so the settings are not kept.</summary>
	public partial class OverrideGraphicSettings
	{
		public OverrideGraphicSettings SetProjectionLineColor(Color color) => this;
		public OverrideGraphicSettings SetProjectionLinePatternId(ElementId linePatternId) => this;
		public OverrideGraphicSettings SetProjectionLineWeight(int lineWeight) => this;
		public OverrideGraphicSettings SetSurfaceForegroundPatternColor(Color color) => this;
		public OverrideGraphicSettings SetSurfaceBackgroundPatternColor(Color color) => this;
		public OverrideGraphicSettings SetCutForegroundPatternId(ElementId fillPatternId) => this;
		public OverrideGraphicSettings SetCutForegroundPatternColor(Color color) => this;
	}
}
