// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB elements): ElementId, Element, ElementType, locations,
// categories, references and the element sets callers pass around. Elements live in their Document's memory.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public partial class ElementId : IComparable<ElementId>, IEquatable<ElementId>
	{
		public ElementId(int id) { IntegerValue = id; }
		/// <summary>
		/// Keeps only the low 32 bits of the value, unlike Revit, whose ElementId holds the full
		/// 64-bit value that Value returns.
		/// </summary>
		public ElementId(long id) { IntegerValue = (int)id; }
		public ElementId(BuiltInCategory id) { IntegerValue = (int)id; }
		public ElementId(BuiltInParameter id) { IntegerValue = (int)id; }

		public int IntegerValue { get; }
		public long Value => IntegerValue;

		public static ElementId InvalidElementId => new ElementId(-1);

		public int CompareTo(ElementId other) => other == null ? 1 : IntegerValue.CompareTo(other.IntegerValue);
		public bool Equals(ElementId other) => !ReferenceEquals(other, null) && other.IntegerValue == IntegerValue;
		public override bool Equals(object obj) => Equals(obj as ElementId);
		public override int GetHashCode() => IntegerValue;
		public override string ToString() => IntegerValue.ToString();

		public static bool operator ==(ElementId left, ElementId right)
		{
			if (ReferenceEquals(left, null)) return ReferenceEquals(right, null);
			return left.Equals(right);
		}

		public static bool operator !=(ElementId left, ElementId right) => !(left == right);
		public static bool operator <(ElementId left, ElementId right) => left.IntegerValue < right.IntegerValue;
		public static bool operator >(ElementId left, ElementId right) => left.IntegerValue > right.IntegerValue;
	}

	public partial class Element : IDisposable
	{
		internal Document document;
		internal List<Parameter> parameterList = new List<Parameter>();
		internal ElementId typeId = ElementId.InvalidElementId;
		private string name = string.Empty;
		private string uniqueId;

		public Element() { }

		public Document Document => document;
		public ElementId Id { get; internal set; } = ElementId.InvalidElementId;

		public string UniqueId
		{
			get => uniqueId ?? (uniqueId = Guid.NewGuid().ToString() + "-" + Id.IntegerValue.ToString("x8"));
			internal set => uniqueId = value;
		}

		public virtual string Name { get => name; set => name = value ?? string.Empty; }
		public Category Category { get; internal set; }
		public virtual Location Location { get; internal set; }
		public ElementId LevelId { get; internal set; } = ElementId.InvalidElementId;
		public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;
		public ElementId GroupId { get; internal set; } = ElementId.InvalidElementId;

		public ElementId GetTypeId() => typeId;

		public ElementId ChangeTypeId(ElementId typeId)
		{
			this.typeId = typeId;
			Parameter typeParameter = get_Parameter(BuiltInParameter.ELEM_TYPE_PARAM);
			typeParameter.SetValue(typeId);
			return typeId;
		}

		public ParameterSet Parameters
		{
			get
			{
				ParameterSet set = new ParameterSet();
				foreach (Parameter parameter in parameterList) set.Insert(parameter);
				return set;
			}
		}

		public ParameterMap ParametersMap
		{
			get
			{
				ParameterMap map = new ParameterMap();
				foreach (Parameter parameter in parameterList) map.Insert(parameter.Definition.Name, parameter);
				return map;
			}
		}

		/// <summary>The element's parameter of that built-in kind (null for one it can't have); one without a value is made when the element has none yet.</summary>
		public Parameter get_Parameter(BuiltInParameter parameterId)
		{
			if (!CanHave(parameterId)) return null;
			Parameter parameter = parameterList.FirstOrDefault(p => p.BuiltIn == parameterId);
			// A missing parameter is created on demand without a value, so this never gives null
			// for a kind CanHave allows, unlike Revit, which gives null when the element does not
			// have that parameter.
			if (parameter == null)
			{
				parameter = new Parameter(this, parameterId.ToString(), parameterId, StorageTypeOf(parameterId));
				parameterList.Add(parameter);
			}
			RefreshComputed(parameter);
			return parameter;
		}

		public Parameter get_Parameter(Guid guid) => parameterList.FirstOrDefault(p => p.GUID == guid);

		public Parameter get_Parameter(Definition definition)
		{
			if (definition == null) return null;
			if (definition is InternalDefinition internalDefinition && internalDefinition.BuiltInParameter != BuiltInParameter.INVALID)
			{
				return get_Parameter(internalDefinition.BuiltInParameter);
			}
			return LookupParameter(definition.Name);
		}

		public Parameter LookupParameter(string name)
		{
			Parameter parameter = parameterList.FirstOrDefault(p => p.Definition.Name == name);
			if (parameter != null) RefreshComputed(parameter);
			return parameter;
		}

		/// <summary>Adds or finds a parameter by name (used by the model file and by creation code).</summary>
		internal Parameter EnsureParameter(string name, StorageType storageType)
		{
			BuiltInParameter builtIn;
			if (Enum.TryParse(name, out builtIn)) return get_Parameter(builtIn);
			Parameter parameter = parameterList.FirstOrDefault(p => p.Definition.Name == name);
			if (parameter == null)
			{
				parameter = new Parameter(this, name, BuiltInParameter.INVALID, storageType);
				parameterList.Add(parameter);
			}
			return parameter;
		}

		internal virtual bool CanHave(BuiltInParameter parameterId) => true;

		/// <summary>
		/// The storage type is inferred from the text of the enum name and falls back to Double,
		/// unlike Revit, where each built-in parameter has its own fixed storage type that these
		/// rules need not match.
		/// </summary>
		internal static StorageType StorageTypeOf(BuiltInParameter parameterId)
		{
			string text = parameterId.ToString();
			if (parameterId == BuiltInParameter.ELEM_TYPE_PARAM || text.EndsWith("_ID") || text.EndsWith("LEVEL_PARAM") || text.EndsWith("SYSTEM_TYPE_PARAM")
				|| parameterId == BuiltInParameter.PHASE_FILTER_PARAM || parameterId == BuiltInParameter.WALL_BASE_CONSTRAINT)
			{
				return StorageType.ElementId;
			}
			if (text.Contains("COMMENTS") || text.Contains("NAME") || text.Contains("MARK") || text.Contains("ABBREVIATION") || parameterId == BuiltInParameter.TEXT_FONT)
			{
				return StorageType.String;
			}
			if (text.StartsWith("TEXT_STYLE_") || parameterId == BuiltInParameter.TEXT_BACKGROUND || parameterId == BuiltInParameter.TEXT_BOX_VISIBILITY
				|| parameterId == BuiltInParameter.VIEW_SCALE || parameterId == BuiltInParameter.FAMILY_HOSTING_BEHAVIOR || parameterId == BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP
				|| parameterId == BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE)
			{
				return StorageType.Integer;
			}
			return StorageType.Double;
		}

		/// <summary>Parameters Revit derives from the element (length from the location curve, the type id).</summary>
		protected virtual void RefreshComputed(Parameter parameter)
		{
			if (parameter.BuiltIn == BuiltInParameter.CURVE_ELEM_LENGTH && Location is LocationCurve locationCurve && locationCurve.Curve != null)
			{
				parameter.SetValue(locationCurve.Curve.Length);
			}
			else if (parameter.BuiltIn == BuiltInParameter.ELEM_TYPE_PARAM)
			{
				parameter.SetValue(typeId);
			}
		}

		/// <summary>Whether a read gives the parameter its value from the element (a derived one), so one made by a read is no change.</summary>
		internal bool Derives(Parameter parameter)
		{
			Parameter fresh = new Parameter(this, parameter.Definition.Name, parameter.BuiltIn, parameter.StorageType);
			RefreshComputed(fresh);
			return fresh.HasValue;
		}

		/// <summary>
		/// Returns only the location curve, if there is one, unlike Revit, whose geometry for most
		/// model elements holds the solids and other objects built from the element.
		/// </summary>
		public virtual GeometryElement get_Geometry(Options options)
		{
			GeometryElement geometry = new GeometryElement();
			if (Location is LocationCurve locationCurve && locationCurve.Curve != null) geometry.Add(locationCurve.Curve);
			return geometry;
		}

		/// <summary>
		/// The view is ignored here. The box spans only the location's points (the tessellated
		/// curve or the single point) and any ExtraBoundingPoints, so a curve element's width or
		/// section adds nothing, unlike Revit's box around the element's whole geometry.
		/// </summary>
		public virtual BoundingBoxXYZ get_BoundingBox(View view)
		{
			List<XYZ> points = new List<XYZ>();
			if (Location is LocationCurve locationCurve && locationCurve.Curve != null) points.AddRange(locationCurve.Curve.Tessellate());
			else if (Location is LocationPoint locationPoint && locationPoint.Point != null) points.Add(locationPoint.Point);
			points.AddRange(ExtraBoundingPoints());
			if (points.Count == 0) return null;
			return new BoundingBoxXYZ
			{
				Min = new XYZ(points.Min(p => p.X), points.Min(p => p.Y), points.Min(p => p.Z)),
				Max = new XYZ(points.Max(p => p.X), points.Max(p => p.Y), points.Max(p => p.Z))
			};
		}

		protected virtual IEnumerable<XYZ> ExtraBoundingPoints() => Enumerable.Empty<XYZ>();

		internal virtual ElementId HostIdFor() => ElementId.InvalidElementId;

		/// <summary>The entity stored under the schema (Element.s3ui.cs); an empty entity (without schema) when none is.</summary>
		public Autodesk.Revit.DB.ExtensibleStorage.Entity GetEntity(Autodesk.Revit.DB.ExtensibleStorage.Schema schema)
		{
			return StoredEntity(schema);
		}

		/// <summary>
		/// returnPaintMaterials is ignored, and only element-id parameters that point at a Material
		/// are counted, unlike Revit, which takes the materials from the element's geometry.
		/// </summary>
		public ICollection<ElementId> GetMaterialIds(bool returnPaintMaterials)
		{
			List<ElementId> ids = new List<ElementId>();
			foreach (Parameter parameter in parameterList)
			{
				if (parameter.StorageType == StorageType.ElementId && document?.GetElement(parameter.AsElementId()) is Material) ids.Add(parameter.AsElementId());
			}
			return ids;
		}

		public bool IsExternalFileReference() => this is RevitLinkType;

		public ExternalFileReference GetExternalFileReference()
		{
			RevitLinkType link = this as RevitLinkType;
			return link == null ? null : new ExternalFileReference(ExternalFileReferenceType.RevitLink, link.PathName);
		}

		/// <summary>Hidden in the view by itself or by its category.</summary>
		public bool IsHidden(View view) => view != null && (view.hiddenIds.Contains(Id) || (Category != null && view.GetCategoryHidden(Category.Id)));

		public void Dispose() { }
	}

	public partial class ElementType : Element
	{
		public string FamilyName { get; internal set; } = string.Empty;

		public virtual ElementType Duplicate(string name)
		{
			ElementType copy = (ElementType)MemberwiseClone();
			copy.ResetCopy();
			copy.Name = name;
			document.AddElement(copy);
			foreach (Parameter parameter in parameterList) copy.parameterList.Add(parameter.CopyTo(copy));
			return copy;
		}
	}

	public partial class Element
	{
		internal void ResetCopy()
		{
			Id = ElementId.InvalidElementId;
			uniqueId = null;
			document = null;
			parameterList = new List<Parameter>();
		}
	}

	public abstract partial class Location
	{
		public virtual bool Move(XYZ translation) => false;
		public virtual bool Rotate(Line axis, double angle) => false;
	}

	public partial class LocationPoint : Location
	{
		public LocationPoint() { }
		public LocationPoint(XYZ point) { Point = point; }
		public XYZ Point { get; set; }
		public double Rotation { get; set; }

		/// <summary>The family instance this location belongs to: its connectors move with it.</summary>
		internal FamilyInstance owner;

		public override bool Move(XYZ translation)
		{
			Point = Point.Add(translation);
			owner?.TransformConnectors(Transform.CreateTranslation(translation));
			return true;
		}

		public override bool Rotate(Line axis, double angle)
		{
			Transform rotation = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
			Point = rotation.OfPoint(Point);
			Rotation += angle;
			owner?.TransformConnectors(rotation);
			return true;
		}
	}

	public partial class LocationCurve : Location
	{
		public LocationCurve() { }
		public LocationCurve(Curve curve) { Curve = curve; }

		public override bool Move(XYZ translation)
		{
			Curve = Curve.CreateTransformed(Transform.CreateTranslation(translation));
			return true;
		}

		public override bool Rotate(Line axis, double angle)
		{
			Curve = Curve.CreateTransformed(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin));
			return true;
		}
	}

	public enum ElementReferenceType
	{
		REFERENCE_TYPE_NONE = 0,
		REFERENCE_TYPE_LINEAR = 1,
		REFERENCE_TYPE_CUT_EDGE = 2,
		REFERENCE_TYPE_SURFACE = 3
	}

	public partial class Reference
	{
		public Reference(Element element)
		{
			ElementId = element.Id;
			GlobalPoint = (element.Location as LocationPoint)?.Point;
			if (GlobalPoint == null && element.Location is LocationCurve locationCurve && locationCurve.Curve != null)
			{
				GlobalPoint = locationCurve.Curve.Evaluate(0.5, true);
			}
			ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_NONE;
		}

		internal Reference(ElementId elementId, XYZ globalPoint)
		{
			ElementId = elementId;
			GlobalPoint = globalPoint;
		}

		internal Reference(XYZ point)
		{
			ElementId = ElementId.InvalidElementId;
			GlobalPoint = point;
			ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_LINEAR;
		}

		internal Reference(GeometryObject geometry)
		{
			ElementId = ElementId.InvalidElementId;
			GeometryObject = geometry;
			ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_LINEAR;
		}

		internal GeometryObject GeometryObject;

		public ElementId ElementId { get; internal set; }
		public ElementId LinkedElementId { get; internal set; } = ElementId.InvalidElementId;
		public XYZ GlobalPoint { get; internal set; }
		public UV UVPoint { get; internal set; }
		public ElementReferenceType ElementReferenceType { get; internal set; }
	}

	public partial class ReferenceArray : IEnumerable
	{
		private readonly List<Reference> items = new List<Reference>();
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Reference this[int index] => items[index];
		public Reference get_Item(int index) => items[index];
		public void Append(Reference reference) => items.Add(reference);
		public void Clear() => items.Clear();
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}

	public partial class ReferenceWithContext
	{
		public ReferenceWithContext(Reference reference, double proximity) { this.reference = reference; Proximity = proximity; }
		private readonly Reference reference;
		public double Proximity { get; }
		public Reference GetReference() => reference;
	}

	public partial class ElementSet : IEnumerable
	{
		private readonly List<Element> items = new List<Element>();
		public int Size => items.Count;
		public bool Insert(Element element)
		{
			if (items.Any(e => e.Id == element.Id)) return false;
			items.Add(element);
			return true;
		}
		public bool Contains(Element element) => items.Any(e => e.Id == element.Id);
		public void Clear() => items.Clear();
		public IEnumerator GetEnumerator() => items.GetEnumerator();
		public ElementSetIterator ForwardIterator() => new ElementSetIterator(items);
	}

	public partial class ElementSetIterator
	{
		private readonly List<Element> items;
		private int position = -1;
		internal ElementSetIterator(List<Element> items) { this.items = items; }
		public bool MoveNext() => ++position < items.Count;
		public object Current => items[position];
		public void Reset() => position = -1;
	}

	public partial class ElementArray : IEnumerable
	{
		private readonly List<Element> items = new List<Element>();
		[System.Runtime.CompilerServices.IndexerName("Items")]
		public Element this[int index] => items[index];
		public Element get_Item(int index) => items[index];
		public void Append(Element element) => items.Add(element);
		public void Clear() => items.Clear();
		public IEnumerator GetEnumerator() => items.GetEnumerator();
	}
}
