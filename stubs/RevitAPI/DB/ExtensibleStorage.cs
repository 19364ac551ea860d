// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.ExtensibleStorage): schemas registered in memory and
// entities holding field values on elements.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
	public partial class Schema
	{
		private static readonly Dictionary<Guid, Schema> registry = new Dictionary<Guid, Schema>();
		internal readonly List<Field> fields = new List<Field>();

		internal Schema(Guid guid, string name)
		{
			GUID = guid;
			SchemaName = name;
		}

		public Guid GUID { get; }
		public string SchemaName { get; }
		public bool IsValidObject => true;

		public static Schema Lookup(Guid guid)
		{
			lock (registry)
			{
				Schema schema;
				return registry.TryGetValue(guid, out schema) ? schema : null;
			}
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
		private readonly Schema schema;
		public SchemaBuilder(Guid guid) { schema = new Schema(guid, guid.ToString()); }
		private string name;
		public SchemaBuilder SetSchemaName(string schemaName) { name = schemaName; return this; }

		public FieldBuilder AddSimpleField(string fieldName, Type fieldType)
		{
			Field field = new Field(fieldName, fieldType);
			schema.fields.Add(field);
			return new FieldBuilder(field);
		}

		public Schema Finish()
		{
			Schema finished = new Schema(schema.GUID, name ?? schema.SchemaName);
			finished.fields.AddRange(schema.fields);
			Schema.Register(finished);
			return finished;
		}
	}

	public partial class FieldBuilder
	{
		private readonly Field field;
		internal FieldBuilder(Field field) { this.field = field; }
		public FieldBuilder SetUnitType(UnitType unitType) { field.UnitType = unitType; return this; }
		public FieldBuilder SetDocumentation(string documentation) { return this; }
	}

	public partial class Field
	{
		internal Field(string name, Type valueType)
		{
			FieldName = name;
			ValueType = valueType;
		}

		public string FieldName { get; }
		public Type ValueType { get; }
		public UnitType UnitType { get; internal set; } = UnitType.UT_Undefined;
	}

	public partial class Entity
	{
		private readonly Dictionary<string, object> values = new Dictionary<string, object>();

		public Entity() { }
		public Entity(Schema schema) { Schema = schema; }

		public Schema Schema { get; }
		public bool IsValid() => Schema != null;

		public T Get<T>(string fieldName) => values.TryGetValue(fieldName, out object value) ? (T)value : default(T);
		public T Get<T>(Field field) => Get<T>(field.FieldName);
		public T Get<T>(string fieldName, DisplayUnitType unitType) => FromInternal(Get<T>(fieldName), unitType);
		public T Get<T>(Field field, DisplayUnitType unitType) => Get<T>(field.FieldName, unitType);

		public void Set<T>(string fieldName, T value) => values[fieldName] = value;
		public void Set<T>(Field field, T value) => values[field.FieldName] = value;
		public void Set<T>(string fieldName, T value, DisplayUnitType unitType) => values[fieldName] = ToInternal(value, unitType);
		public void Set<T>(Field field, T value, DisplayUnitType unitType) => values[field.FieldName] = ToInternal(value, unitType);

		private static object ToInternal<T>(T value, DisplayUnitType unitType)
		{
			if (value is double d) return UnitUtils.ConvertToInternalUnits(d, unitType);
			return value;
		}

		private static T FromInternal<T>(T value, DisplayUnitType unitType)
		{
			if (value is double d) return (T)(object)UnitUtils.ConvertFromInternalUnits(d, unitType);
			return value;
		}
	}
}
