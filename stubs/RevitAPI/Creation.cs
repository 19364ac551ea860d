// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.Creation): the factories behind document.Create and
// application.Create; what they make is added to the Document's memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.Creation
{
	/// <summary>The factory shared by project and family documents (curves, groups).</summary>
	public abstract partial class ItemFactoryBase
	{
		protected readonly Autodesk.Revit.DB.Document document;

		internal ItemFactoryBase(Autodesk.Revit.DB.Document document)
		{
			this.document = document;
		}

		public DetailCurve NewDetailCurve(View view, Curve geometryCurve)
		{
			// Any curve that is neither a Line nor an Arc becomes a DetailNurbSpline in this stub,
			// so an ellipse does not give a DetailEllipse as it does in Revit.
			DetailCurve curve = geometryCurve is Line ? new DetailLine() : (geometryCurve is Arc ? (DetailCurve)new DetailArc() : new DetailNurbSpline());
			curve.GeometryCurve = geometryCurve;
			curve.OwnerViewId = view.Id;
			curve.Category = Category.Of(BuiltInCategory.OST_Lines);
			document.AddElement(curve);
			return curve;
		}

		public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
		{
			// Likewise, an ellipse gives a ModelNurbSpline here rather than Revit's ModelEllipse.
			ModelCurve curve = geometryCurve is Line ? new ModelLine() : (geometryCurve is Arc ? (ModelCurve)new ModelArc() : new ModelNurbSpline());
			curve.GeometryCurve = geometryCurve;
			curve.SketchPlane = sketchPlane;
			curve.Category = Category.Of(BuiltInCategory.OST_Lines);
			document.AddElement(curve);
			return curve;
		}

		public Group NewGroup(ICollection<ElementId> elementIds)
		{
			// View-specific members make a detail group in their view, as in Revit; others a model group.
			List<ElementId> views = elementIds.Select(id => document.GetElement(id)?.OwnerViewId ?? ElementId.InvalidElementId).Distinct().ToList();
			bool detail = views.Count == 1 && views[0] != ElementId.InvalidElementId;
			Group group = new Group { Category = Category.Of(detail ? BuiltInCategory.OST_IOSDetailGroups : BuiltInCategory.OST_IOSModelGroups), OwnerViewId = detail ? views[0] : ElementId.InvalidElementId };
			group.memberIds.AddRange(elementIds);
			document.AddElement(group);
			group.Name = "Group " + group.Id.IntegerValue;
			GroupType groupType = new GroupType { Name = group.Name, Category = group.Category };
			document.AddElement(groupType);
			group.typeId = groupType.Id;
			foreach (ElementId id in elementIds)
			{
				Element member = document.GetElement(id);
				if (member != null) member.GroupId = group.Id;
			}
			return group;
		}

	}

	/// <summary>The factory of a family document (document.FamilyCreate).</summary>
	public partial class FamilyItemFactory : ItemFactoryBase
	{
		internal FamilyItemFactory(Autodesk.Revit.DB.Document document) : base(document) { }
	}

	public partial class Document : ItemFactoryBase
	{
		internal Document(Autodesk.Revit.DB.Document document) : base(document) { }

		private FamilyInstance Place(XYZ location, FamilySymbol symbol, Element host, Level level, StructuralType structuralType, View view)
		{
			FamilyInstance instance = new FamilyInstance
			{
				Location = new LocationPoint(location),
				Category = symbol?.Category,
				Name = symbol?.Name ?? string.Empty,
				StructuralType = structuralType,
				Host = host
			};
			instance.typeId = symbol?.Id ?? ElementId.InvalidElementId;
			instance.LevelId = level?.Id ?? host?.LevelId ?? LevelBelow(location)?.Id ?? ElementId.InvalidElementId;
			if (view != null) instance.OwnerViewId = view.Id;
			document.AddElement(instance);
			instance.BuildConnectors();
			if (symbol != null) foreach (KeyValuePair<string, StorageType> parameter in symbol.instanceParameters) instance.EnsureParameter(parameter.Key, parameter.Value);
			Level placed = document.GetElement(instance.LevelId) as Level;
			if (placed != null) instance.get_Parameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM).SetValue(location.Z - placed.Elevation);
			instance.get_Parameter(BuiltInParameter.FAMILY_HOST_LEVEL_PARAM).SetValue(instance.LevelId);
			return instance;
		}

		private Level LevelBelow(XYZ point)
		{
			List<Level> levels = document.AllElements().OfType<Level>().OrderBy(l => l.Elevation).ToList();
			return levels.LastOrDefault(l => l.Elevation <= point.Z + 1e-6) ?? levels.FirstOrDefault();
		}

		public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
			=> Place(location, symbol, null, null, structuralType, null);

		public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Level level, StructuralType structuralType)
			=> Place(location, symbol, null, level, structuralType, null);

		public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, Element host, StructuralType structuralType)
			=> Place(location, symbol, host, null, structuralType, null);

		public FamilyInstance NewFamilyInstance(XYZ origin, FamilySymbol symbol, View specView)
			=> Place(origin, symbol, null, null, StructuralType.NonStructural, specView);

		/// <summary>An instance on a face: placed at the point, its X axis along the reference direction.</summary>
		public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
		{
			// The face is ignored in this stub: the instance gets no host, where Revit hosts it on
			// the face's element.
			FamilyInstance instance = Place(location, symbol, null, null, StructuralType.NonStructural, null);
			Rotate(instance, XYZ.BasisX.AngleOnPlaneTo(referenceDirection, XYZ.BasisZ));
			return instance;
		}

		public FamilyInstance NewFamilyInstance(Reference reference, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
		{
			FamilyInstance instance = Place(location, symbol, document.GetElement(reference), null, StructuralType.NonStructural, null);
			Rotate(instance, XYZ.BasisX.AngleOnPlaneTo(referenceDirection, XYZ.BasisZ));
			return instance;
		}

		private static void Rotate(FamilyInstance instance, double angle)
		{
			if (Math.Abs(angle) < 1e-12) return;
			XYZ point = ((LocationPoint)instance.Location).Point;
			ElementTransformUtils.RotateElement(instance.Document, instance.Id, Line.CreateUnbound(point, XYZ.BasisZ), angle);
		}

		public ICollection<ElementId> NewFamilyInstances2(List<FamilyInstanceCreationData> dataList)
		{
			return dataList.Select(data => Place(data.Location, data.Symbol, data.Host, data.Level, data.StructuralType, null).Id).ToList();
		}

		public ReferencePlane NewReferencePlane2(XYZ bubbleEnd, XYZ freeEnd, XYZ thirdPnt, View view)
		{
			ReferencePlane plane = new ReferencePlane { BubbleEnd = bubbleEnd, FreeEnd = freeEnd, OwnerViewId = view?.Id ?? ElementId.InvalidElementId };
			plane.Normal = freeEnd.Subtract(bubbleEnd).CrossProduct(thirdPnt.Subtract(bubbleEnd)).Normalize();
			plane.Category = Category.Of(BuiltInCategory.OST_CLines);
			document.AddElement(plane);
			return plane;
		}

		public Autodesk.Revit.DB.Mechanical.Space NewSpace(Level level, UV point)
		{
			Autodesk.Revit.DB.Mechanical.Space space = new Autodesk.Revit.DB.Mechanical.Space { LevelId = level.Id, Category = Category.Of(BuiltInCategory.OST_MEPSpaces) };
			space.Location = new LocationPoint(new XYZ(point.U, point.V, level.Elevation));
			document.AddElement(space);
			space.Name = "Space";
			space.Number = space.Id.IntegerValue.ToString();
			Autodesk.Revit.DB.Architecture.Room room = document.AllElements().OfType<Autodesk.Revit.DB.Architecture.Room>()
				.FirstOrDefault(r => r.LevelId == level.Id && r.IsPointInRoom(((LocationPoint)space.Location).Point));
			if (room != null)
			{
				space.boundary = room.boundary.Select(loop => loop.ToList()).ToList();
				space.Room = room;
			}
			return space;
		}

		public Autodesk.Revit.DB.Architecture.RoomTag NewRoomTag(LinkElementId roomId, UV point, ElementId viewId)
		{
			// Only the host id is read, so a room in a linked model is not found here, unlike
			// Revit.
			Autodesk.Revit.DB.Architecture.Room room = document.GetElement(roomId.HostElementId) as Autodesk.Revit.DB.Architecture.Room;
			Autodesk.Revit.DB.Architecture.RoomTag tag = new Autodesk.Revit.DB.Architecture.RoomTag
			{
				Room = room,
				OwnerViewId = viewId,
				Category = Category.Of(BuiltInCategory.OST_RoomTags),
				Location = new LocationPoint(new XYZ(point.U, point.V, 0.0)),
				TagHeadPosition = new XYZ(point.U, point.V, 0.0)
			};
			document.AddElement(tag);
			return tag;
		}

		public Autodesk.Revit.DB.Mechanical.FlexDuct NewFlexDuct(IList<XYZ> points, Autodesk.Revit.DB.Mechanical.FlexDuctType ductType)
		{
			Autodesk.Revit.DB.Mechanical.FlexDuct duct = new Autodesk.Revit.DB.Mechanical.FlexDuct { Category = Category.Of(BuiltInCategory.OST_FlexDuctCurves) };
			duct.typeId = ductType?.Id ?? ElementId.InvalidElementId;
			// Only the first and last points are used, giving a straight line, whereas Revit runs
			// the flex duct through every point; an empty list throws here from First().
			duct.Location = new LocationCurve(Line.CreateBound(points.First(), points.Last()));
			document.AddElement(duct);
			return duct;
		}
	}

	/// <summary>The application-level factory (application.Create).</summary>
	public partial class Application
	{
		public CategorySet NewCategorySet() => new CategorySet();
		public ElementSet NewElementSet() => new ElementSet();
		public InstanceBinding NewInstanceBinding(CategorySet categorySet) => new InstanceBinding(categorySet);
		public TypeBinding NewTypeBinding(CategorySet categorySet) => new TypeBinding(categorySet);
	}
}

namespace Autodesk.Revit.DB
{
	public partial class LinkElementId
	{
		public LinkElementId(ElementId hostElementId) { HostElementId = hostElementId; }
		public ElementId HostElementId { get; }
	}
}
