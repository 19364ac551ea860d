/*
 * Stores one 3D point on a Revit model curve through extensible storage and reads it back. The
 * static constructor loads the schema GUID text from a resource string. SavePoint builds the
 * schema on first use, with a single XYZ length field, and attaches a new entity holding the
 * point. HasPoint and TryGetPoint return false when the schema is absent or the curve has no
 * entity for it.
 */
using StringTable = Transfer.StringTable;

namespace ModelCurveStorage
{
	internal class CurvePointStore
	{
		/// <summary>
		/// Set once by the static constructor, so all three methods resolve the same schema.
		/// </summary>
		private static string schemaGuidText;

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static void SavePoint(Autodesk.Revit.DB.ModelCurve a, Autodesk.Revit.DB.XYZ b)
		{
			System.Guid guid = new System.Guid(schemaGuidText);
			Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(guid);
			// Lookup returns null until the schema exists in the session, so the first save
			// defines it.
			if (schema == null)
			{
				Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder schemaBuilder = new Autodesk.Revit.DB.ExtensibleStorage.SchemaBuilder(guid);
				schemaBuilder.SetSchemaName(StringTable.ResourceStrings.GetString(2436));
				schemaBuilder.AddSimpleField(StringTable.ResourceStrings.GetString(2498), typeof(Autodesk.Revit.DB.XYZ)).SetUnitType(Autodesk.Revit.DB.UnitType.UT_Length);
				schema = schemaBuilder.Finish();
			}
			Autodesk.Revit.DB.ExtensibleStorage.Entity entity = new Autodesk.Revit.DB.ExtensibleStorage.Entity(schema);
			Autodesk.Revit.DB.ExtensibleStorage.Field field = schema.GetField(StringTable.ResourceStrings.GetString(2498));
			// Writing in decimal inches matches the unit TryGetPoint reads with, so the point
			// round-trips unchanged.
			entity.Set<Autodesk.Revit.DB.XYZ>(field, b, Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_INCHES);
			a.SetEntity(entity);
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool HasPoint(Autodesk.Revit.DB.ModelCurve a)
		{
			Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(new System.Guid(schemaGuidText));
			if (schema == null)
			{
				return false;
			}
			// A curve without data for this schema yields an entity whose Schema is null.
			if (a.GetEntity(schema).Schema == null)
			{
				return false;
			}
			return true;
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public static bool TryGetPoint(Autodesk.Revit.DB.ModelCurve a, ref Autodesk.Revit.DB.XYZ b)
		{
			Autodesk.Revit.DB.ExtensibleStorage.Schema schema = Autodesk.Revit.DB.ExtensibleStorage.Schema.Lookup(new System.Guid(schemaGuidText));
			if (schema == null)
			{
				return false;
			}
			Autodesk.Revit.DB.ExtensibleStorage.Entity entity = a.GetEntity(schema);
			if (entity.Schema == null)
			{
				return false;
			}
			// b is assigned only on this path; on a false return it keeps the caller's value.
			b = entity.Get<Autodesk.Revit.DB.XYZ>(schema.GetField(StringTable.ResourceStrings.GetString(2498)), Autodesk.Revit.DB.DisplayUnitType.DUT_DECIMAL_INCHES);
			return true;
		}

		public CurvePointStore()
		{
		}

		static CurvePointStore()
		{
			schemaGuidText = StringTable.ResourceStrings.GetString(2514);
		}
	}
}
