// Stands in for Revit's RevitAPI.dll: the members part 009 (WelviVio.DataModel) calls — extensible storage that
// keeps its schemas and entities, space occupancy, phases, wall kinds, zones and their set points, family loading by
// file or type name, tag text — and ModelFile.Parse for the example host.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
	public enum AccessLevel
	{
		Public = 1,
		Vendor = 2,
		Application = 3
	}

	/// <summary>Builds a schema; Finish registers it, so Schema.Lookup finds it again.</summary>
	public partial class SchemaBuilder
	{
		private readonly Guid guid;
		private readonly List<Field> fields = new List<Field>();
		private string schemaName = string.Empty;

		public SchemaBuilder(Guid guid) { this.guid = guid; }

		public void SetReadAccessLevel(AccessLevel accessLevel) { }

		public void SetWriteAccessLevel(AccessLevel accessLevel) { }

		public void SetVendorId(string vendorId) { }

		public void SetSchemaName(string name) { schemaName = name; }

		public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
		{
			fields.Add(new Field(fieldName, fieldType));
			return new FieldBuilder();
		}

		public Schema Finish() => Schema.Register(guid, schemaName, fields);
	}

	public partial class FieldBuilder
	{
		internal FieldBuilder() { }
	}

	public partial class Schema
	{
		private static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
		private readonly List<Field> fields = new List<Field>();

		public Guid GUID { get; private set; }

		internal static Schema Register(Guid guid, string name, IEnumerable<Field> fields)
		{
			Schema schema = new Schema { GUID = guid, SchemaName = name };
			schema.fields.AddRange(fields);
			registry[guid] = schema;
			return schema;
		}
	}

	public partial class Field
	{
		internal Field(string fieldName, Type valueType)
		{
			FieldName = fieldName;
			ValueType = valueType;
		}

		public string FieldName { get; }

		public Type ValueType { get; }
	}

	public partial class Entity
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Entity(Schema schema) { Schema = schema; }

		public bool IsValid() => Schema != null;

		public T Get<T>(Field field) => field != null && values.TryGetValue(field.FieldName, out object value) && value is T typed ? typed : default(T);

		public void Set<T>(Field field, T value)
		{
			if (field == null) throw new ArgumentNullException(nameof(field));
			values[field.FieldName] = value;
		}
	}
}

namespace Autodesk.Revit.DB
{
	public partial class Element
	{
		private readonly Dictionary<Schema, Entity> entities = new Dictionary<Schema, Entity>();

		public void SetEntity(Entity entity)
		{
			if (entity?.Schema == null) throw new ArgumentException("The entity has no schema.");
			entities[entity.Schema] = entity;
		}
	}

	public partial class Element
	{
		/// <summary>False once the element is deleted from its document.</summary>
		public bool IsValidObject => document == null || document.Contains(Id);
	}

	public partial class Phase : Element
	{
	}

	public partial class Document
	{
		/// <summary>Loads a family by file name (see LoadFamily(string, out Family)).</summary>
		public bool LoadFamily(string filename) => LoadFamily(filename, out Family family);

		/// <summary>Loads one type of a family file: the family is named after the file, the type after symbolName.</summary>
		public bool LoadFamilySymbol(string filename, string symbolName, out FamilySymbol symbol)
		{
			string name = System.IO.Path.GetFileNameWithoutExtension(filename ?? string.Empty);
			symbol = AllElements().OfType<FamilySymbol>().FirstOrDefault(s => s.FamilyName == name && s.Name == symbolName);
			if (symbol != null) return false;
			if (string.IsNullOrEmpty(filename) || !System.IO.File.Exists(filename)) return false;
			Family family = AllElements().OfType<Family>().FirstOrDefault(f => f.Name == name);
			if (family == null)
			{
				family = new Family { Name = name, Category = Category.Of(BuiltInCategory.OST_GenericModel) };
				AddElement(family);
			}
			symbol = new FamilySymbol { Name = symbolName, FamilyName = name, Category = family.Category };
			symbol.familyId = family.Id;
			AddElement(symbol);
			return true;
		}

		public bool LoadFamilySymbol(string filename, string symbolName, IFamilyLoadOptions familyLoadOptions, out FamilySymbol symbol)
		{
			return LoadFamilySymbol(filename, symbolName, out symbol);
		}
	}

	public partial class IndependentTag
	{
		/// <summary>The text the tag shows; here the tagged element's name.</summary>
		public string TagText => document?.GetElement(TaggedLocalElementId)?.Name ?? string.Empty;
	}

	public partial class Wall
	{
		public WallType WallType => document?.GetElement(typeId) as WallType;
	}

	public partial class WallType
	{
		public WallKind Kind { get; set; } = WallKind.Basic;
	}

	public enum WallKind
	{
		Unknown = -1,
		Basic = 0,
		Curtain = 1,
		Stacked = 2
	}
}

namespace Autodesk.Revit.DB.Mechanical
{
	public partial class Zone
	{
		public Phase Phase { get; internal set; }
	}
}
