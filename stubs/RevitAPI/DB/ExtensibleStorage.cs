// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.ExtensibleStorage): the callers only look schemas up and
// read entities; nothing in the stand-in creates schemas, so none exist and elements carry no stored entities.
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ExtensibleStorage
{
	public partial class Schema
	{
		private Schema() { }

		public string SchemaName { get; }

		public static Schema Lookup(Guid guid) => null;

		public static IList<Schema> ListSchemas() => new List<Schema>();

		public Field GetField(string fieldName) => null;
	}

	public partial class Field
	{
		private Field() { }
	}

	/// <summary>An entity read from an element; with no schema it stands for "nothing stored".</summary>
	public partial class Entity
	{
		internal Entity() { }

		public Schema Schema { get; }

		public T Get<T>(Field field, DisplayUnitType unitType) => default(T);
	}
}
