// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.ExtensibleStorage): schemas made by SchemaBuilder are kept
// for the session and found again by Lookup; elements keep the entities set on them (stubs/RevitAPI/DB/Part009.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
	public partial class Schema
	{
		private Schema() { }

		public string SchemaName { get; private set; }

		public static Schema Lookup(Guid guid) => registry.TryGetValue(guid, out Schema schema) ? schema : null;

		public static IList<Schema> ListSchemas() => registry.Values.ToList();

		public Field GetField(string fieldName) => fields.FirstOrDefault(f => f.FieldName == fieldName);
	}

	public partial class Field
	{
		private Field() { }
	}

	/// <summary>An entity read from an element; with no schema it stands for "nothing stored".</summary>
	public partial class Entity
	{
		internal Entity() { }

		public Schema Schema { get; private set; }

		public T Get<T>(Field field, DisplayUnitType unitType) => Get<T>(field);
	}
}
