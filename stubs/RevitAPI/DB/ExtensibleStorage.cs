// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.ExtensibleStorage): schemas made with SchemaBuilder
// (DB/Part023.cs) are found again by Lookup, and entities set on elements are read back; until then none exist.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
	public partial class Schema
	{
		private Schema() { }

		public string SchemaName { get; }

		public static Schema Lookup(Guid guid) => Find(guid);

		public static IList<Schema> ListSchemas() => All();

		public Field GetField(string fieldName) => FindField(fieldName);
	}

	public partial class Field
	{
		private Field() { }
	}

	/// <summary>An entity stored on an element; one without schema stands for "nothing stored".</summary>
	public partial class Entity
	{
		internal Entity() { }

		public Schema Schema { get; }

		public T Get<T>(Field field, DisplayUnitType unitType) => field == null || Schema == null ? default(T) : Get<T>(field);
	}
}
