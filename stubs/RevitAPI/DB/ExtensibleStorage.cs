// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.ExtensibleStorage): schemas built with SchemaBuilder are
// kept in memory for the session, entities hold their field values, and elements keep the entities set on them
// (a copy each way, as Revit does). An element with nothing stored hands back an entity without schema.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
	public enum AccessLevel
	{
		Public = 1
	}

	public partial class Schema
	{
		private static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
		internal readonly List<Field> fields = new List<Field>();

		internal Schema(Guid guid, string schemaName)
		{
			GUID = guid;
			SchemaName = schemaName;
		}


		public Guid GUID { get; }
		public string SchemaName { get; }

		public static Schema Lookup(Guid guid)
		{
			lock (registry) return registry.TryGetValue(guid, out Schema schema) ? schema : null;
		}

		public static IList<Schema> ListSchemas()
		{
			lock (registry) return registry.Values.ToList();
		}

		internal static void Register(Schema schema)
		{
			lock (registry) registry[schema.GUID] = schema;
		}

		public Field GetField(string fieldName) => fields.FirstOrDefault(f => f.FieldName == fieldName);
	}

	public partial class SchemaBuilder
	{
		private readonly Guid guid;
		private readonly List<Field> fields = new List<Field>();
		private string schemaName;

		public SchemaBuilder(Guid guid)
		{
			this.guid = guid;
		}

		public SchemaBuilder SetSchemaName(string schemaName)
		{
			this.schemaName = schemaName;
			return this;
		}

		public SchemaBuilder SetDocumentation(string documentation) => this;
		public SchemaBuilder SetVendorId(string vendorId) => this;
		public SchemaBuilder SetReadAccessLevel(AccessLevel accessLevel) => this;
		public SchemaBuilder SetWriteAccessLevel(AccessLevel accessLevel) => this;

		public FieldBuilder AddSimpleField(string fieldName, Type fieldType) => Add(new Field(fieldName, fieldType));

		/// <summary>A field holding an IList of the given value type.</summary>
		public FieldBuilder AddArrayField(string fieldName, Type valueType) => Add(new Field(fieldName, valueType));

		/// <summary>A field holding an IDictionary from the key type to the value type.</summary>
		public FieldBuilder AddMapField(string fieldName, Type keyType, Type valueType) => Add(new Field(fieldName, valueType));

		private FieldBuilder Add(Field field)
		{
			if (fields.Any(f => f.FieldName == field.FieldName))
				throw new Autodesk.Revit.Exceptions.ArgumentException("A field with this name is already in the schema.");
			fields.Add(field);
			return new FieldBuilder(field);
		}

		/// <summary>The schema, registered for the session so that Schema.Lookup finds it.</summary>
		public Schema Finish()
		{
			Schema schema = new Schema(guid, schemaName ?? string.Empty);
			schema.fields.AddRange(fields);
			Schema.Register(schema);
			return schema;
		}
	}

	public partial class FieldBuilder
	{
		private readonly Field field;

		internal FieldBuilder(Field field)
		{
			this.field = field;
		}

		public FieldBuilder SetUnitType(UnitType unitType)
		{
			field.UnitType = unitType;
			return this;
		}
	}

	public partial class Field
	{
		internal Field(string fieldName, Type valueType)
		{
			FieldName = fieldName;
			ValueType = valueType;
		}

		internal string FieldName { get; }
		internal Type ValueType { get; }
		internal UnitType UnitType { get; set; } = UnitType.UT_Undefined;
	}

	/// <summary>Field values of one schema; an entity without schema stands for "nothing stored".</summary>
	public partial class Entity
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

		internal Entity() { }

		public Entity(Schema schema)
		{
			Schema = schema;
		}

		public Schema Schema { get; }
		public Guid SchemaGUID => Schema?.GUID ?? Guid.Empty;

		public bool IsValid() => Schema != null;

		internal Entity Copy()
		{
			Entity copy = new Entity(Schema);
			foreach (KeyValuePair<string, object> value in values) copy.values[value.Key] = value.Value;
			return copy;
		}

		public T Get<T>(string fieldName)
		{
			// A field never set answers as Revit's does: a string field "", an array or map field an empty list or map.
			if (values.TryGetValue(fieldName, out object value) && value is T typed) return typed;
			if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
			Type generic = typeof(T).IsGenericType ? typeof(T).GetGenericTypeDefinition() : null;
			if (generic == typeof(IList<>) || generic == typeof(IDictionary<,>))
				return (T)Activator.CreateInstance((generic == typeof(IList<>) ? typeof(List<>) : typeof(Dictionary<,>)).MakeGenericType(typeof(T).GetGenericArguments()));
			return default(T);
		}

		public T Get<T>(Field field) => Get<T>(field.FieldName);

		/// <summary>The stored value, given back in the display unit (doubles and XYZ are kept in internal units).</summary>
		public T Get<T>(Field field, DisplayUnitType unitType) => Get<T>(field.FieldName, unitType);

		public T Get<T>(string fieldName, DisplayUnitType unitType) => (T)Convert(Get<T>(fieldName), unitType, false);

		public void Set<T>(string fieldName, T value) => values[fieldName] = value;

		public void Set<T>(Field field, T value) => Set(field.FieldName, value);

		/// <summary>Stores the value, taken as given in the display unit, in internal units.</summary>
		public void Set<T>(Field field, T value, DisplayUnitType unitType) => values[field.FieldName] = Convert(value, unitType, true);

		private static object Convert(object value, DisplayUnitType unitType, bool toInternal)
		{
			Func<double, double> convert = d => toInternal ? UnitUtils.ConvertToInternalUnits(d, unitType) : UnitUtils.ConvertFromInternalUnits(d, unitType);
			if (value is double number) return convert(number);
			if (value is XYZ point) return new XYZ(convert(point.X), convert(point.Y), convert(point.Z));
			return value;
		}
	}
}
