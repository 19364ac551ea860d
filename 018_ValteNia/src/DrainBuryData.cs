/*
 * Stores and reads drain data on a Revit Group through Extensible Storage. The schema's fields
 * come from DrainBuryDataStruct's public fields by reflection: each string becomes a simple field
 * and each List<string> becomes an array field, under the same name. CreatSchema has to run first,
 * because BuryDataToDrain and ReadDataFromDrain only look the schema up by GUID. Both of those
 * also return false unless the schema's name matches the given name.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ValteNia
{
	public class DrainBuryData
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Schema CreatSchema(Document doc, string strSchemaGuid, string strSchemaName)
		{
			Guid guid = new Guid(strSchemaGuid);
			// An existing schema with this GUID is returned as is, without checking its name or
			// fields.
			Schema schema = Schema.Lookup(guid);
			if (schema == null)
			{
				Transaction transaction = new Transaction(doc, "数据事务");
				try
				{
					transaction.Start();
					SchemaBuilder schemaBuilder = new SchemaBuilder(guid);
					Type structType = typeof(DrainBuryDataStruct);
					schemaBuilder.SetSchemaName(strSchemaName);
					FieldInfo[] fields = structType.GetFields();
					foreach (FieldInfo fieldInfo in fields)
					{
						Type fieldType = fieldInfo.FieldType;
						if (fieldType == typeof(string))
						{
							schemaBuilder.AddSimpleField(fieldInfo.Name, typeof(string));
						}
						else if (fieldType == typeof(List<string>))
						{
							schemaBuilder.AddArrayField(fieldInfo.Name, typeof(string));
						}
					}
					schema = schemaBuilder.Finish();
					transaction.Commit();
				}
				catch (Exception)
				{
					// If building fails, the transaction is rolled back and the method returns
					// null.
					transaction.RollBack();
				}
			}
			return schema;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool BuryDataToDrain(string inputGuid, Group DrainGroup, string strSchemaName, DrainBuryDataStruct dataStruct)
		{
			Guid guid = new Guid(inputGuid);
			Document document = DrainGroup.Document;
			Schema schema = Schema.Lookup(guid);
			Type structType = typeof(DrainBuryDataStruct);
			Transaction trans = new Transaction(document, "数据事务");
			Entity entity = null;
			// Without a registered schema of the expected name, nothing is written and the method
			// returns false.
			if (schema != null && schema.SchemaName.Equals(strSchemaName))
			{
				if (entity == null)
				{
					entity = new Entity(schema);
				}
				try
				{
					trans.Start();
					FieldInfo[] fields = structType.GetFields();
					foreach (FieldInfo fieldInfo in fields)
					{
						Field field = schema.GetField(fieldInfo.Name);
						Type fieldType = fieldInfo.FieldType;
						// Types are compared by Name only, so typeof(List<string>).Name ("List`1")
						// matches any List<T> field.
						if (fieldType.Name.Equals(typeof(string).Name))
						{
							entity.Set<string>(field, (string)fieldInfo.GetValue(dataStruct));
						}
						else if (fieldType.Name.Equals(typeof(List<string>).Name))
						{
							entity.Set<IList<string>>(field, fieldInfo.GetValue(dataStruct) as IList<string>);
						}
					}
					// All fields go into one new Entity, which replaces whatever entity of this
					// schema the group held before.
					DrainGroup.SetEntity(entity);
					trans.Commit();
					return true;
				}
				catch (Exception)
				{
					// Any failure rolls back the started transaction and reports false.
					if (trans.HasStarted())
					{
						trans.RollBack();
					}
					return false;
				}
			}
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool ReadDataFromDrain(string inputGuid, Group DrainGroup, string strSchemaName, out DrainBuryDataStruct buryData)
		{
			// buryData is always assigned, and it keeps its constructor defaults whenever false is
			// returned.
			buryData = new DrainBuryDataStruct();
			Guid guid = new Guid(inputGuid);
			Schema schema = Schema.Lookup(guid);
			Type structType = typeof(DrainBuryDataStruct);
			if (schema != null && schema.SchemaName.Equals(strSchemaName))
			{
				Entity entity = DrainGroup.GetEntity(schema);
				if (entity != null && entity.Schema != null)
				{
					FieldInfo[] fields = structType.GetFields();
					foreach (FieldInfo fieldInfo in fields)
					{
						Field field = schema.GetField(fieldInfo.Name);
						Type fieldType = fieldInfo.FieldType;
						string value = "";
						IList<string> value2 = new List<string>();
						if (fieldType == typeof(string))
						{
							value = entity.Get<string>(field);
							// Values are written back into the struct by field name, mirroring the
							// order used when writing.
							fieldInfo.SetValue(buryData, value);
						}
						else if (fieldType == typeof(List<string>))
						{
							value2 = entity.Get<IList<string>>(field);
							fieldInfo.SetValue(buryData, value2);
						}
					}
					return true;
				}
			}
			return false;
		}
	}

	/// <summary>
	/// Its public fields define the storage schema, so adding, renaming or retyping a field changes
	/// the schema layout that CreatSchema builds.
	/// </summary>
	public class DrainBuryDataStruct
	{
		public string m_strDeep;
		public string m_strGroup;
		public string m_strLocationPoint;
		public string m_strMaxPoint;
		public string m_strMinPoint;
		public List<string> m_lstLineString;
		public List<string> m_lstSlopeString;
		public string m_strStartLine;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public List<SlopDataInfo> GetAllSlopDataInfo()
		{
			List<SlopDataInfo> list = new List<SlopDataInfo>();
			SlopDataInfo result = null;
			// Entries that SlopDataInfo.TryParse rejects are skipped, so the result can be shorter
			// than the stored list.
			foreach (string item in m_lstSlopeString)
			{
				if (SlopDataInfo.TryParse(item, out result))
				{
					list.Add(result);
				}
			}
			return list;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public DrainBuryDataStruct()
		{
			// Every field starts as an empty string or an empty list, so a fresh instance has no
			// null members.
			m_strDeep = string.Empty;
			m_strGroup = string.Empty;
			m_strLocationPoint = string.Empty;
			m_strMaxPoint = string.Empty;
			m_strMinPoint = string.Empty;
			m_lstLineString = new List<string>();
			m_lstSlopeString = new List<string>();
			m_strStartLine = string.Empty;
		}
	}
}
