/*
 * Keeps four text values for a beam opening, three level strings and a mark, on a Revit element
 * through extensible storage under one fixed schema GUID. WriteOpeningXData looks up the schema,
 * builds it with CreateSchema2 when it is not yet registered, fills a new Entity from the instance
 * fields and attaches it to the element. ReadOpeningXData copies the stored values back into the
 * same fields, and the static IsIncludeSchema only checks whether an element already carries an
 * entity of this schema.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System;
using System.Linq;

namespace SeltaZo.OpeningEX
{
    public class BeamOpeningXData
    {
        /// <summary>
        /// Empty-string defaults mean a freshly created instance writes empty values for any field
        /// the caller has not assigned.
        /// </summary>
        public string m_strTopLevel = "";
        public string m_strCenterLevel = "";
        public string m_strBottomLevel = "";
        public string m_strMark = "";

        /// <summary>
        /// Identifies the schema in every lookup and in CreateSchema2; a Revit schema cannot change
        /// once built, so altering the field list needs a different GUID.
        /// </summary>
        static string schemaGuidStr = "1D896972-0128-4831-AAAC-0681DF03DE88";

        public void WriteOpeningXData(Element elem3D)
        {
            Guid schemaGuid2 = new Guid(schemaGuidStr);
            // Lookup yields null while no schema with this GUID is registered in the session,
            // which sends the first call through CreateSchema2.
            Schema schema2 = Schema.Lookup(schemaGuid2);

            if (schema2 == null)
            {
                CreateSchema2(schemaGuid2, out schema2);
            }

            if (schema2 == null)
            {
                return;
            }

            Entity entity2 = new Entity(schema2);

            SetEntityWriteOpeningXData(ref entity2, schema2);

            // SetEntity modifies the element, so Revit requires the caller to have a transaction
            // open around this call.
            SetElementEntityWriteOpeningXData(ref elem3D, entity2);
        }

        private void CreateSchema2(Guid schemaGuid, out Schema schema)
        {
            SchemaBuilder schemaBuilder2 = new SchemaBuilder(schemaGuid);

            schemaBuilder2.SetSchemaName("BeamOpeningXData");

            // These names must match the strings passed to GetField in SetEntityWriteOpeningXData
            // and ReadOpeningXData exactly, since fields are looked up by name.
            schemaBuilder2.AddSimpleField("m_strTopLevel", typeof(String));
            schemaBuilder2.AddSimpleField("m_strCenterLevel", typeof(String));
            schemaBuilder2.AddSimpleField("m_strBottomLevel", typeof(String));
            schemaBuilder2.AddSimpleField("m_strMark", typeof(String));
            schema = schemaBuilder2.Finish();
        }

        private void SetEntityWriteOpeningXData(ref Entity entity, Schema schema)
        {
            Field f_m_strTopLevel2 = schema.GetField("m_strTopLevel");
            entity.Set<String>(f_m_strTopLevel2, m_strTopLevel);

            Field f_m_strCenterLevel2 = schema.GetField("m_strCenterLevel");
            entity.Set<String>(f_m_strCenterLevel2, m_strCenterLevel);

            Field f_m_strBottomLevel2 = schema.GetField("m_strBottomLevel");
            entity.Set<String>(f_m_strBottomLevel2, m_strBottomLevel);

            Field f_m_strMark2 = schema.GetField("m_strMark");
            entity.Set<String>(f_m_strMark2, m_strMark);

        }

        private void SetElementEntityWriteOpeningXData(ref Element elem, Entity entity)
        {
            elem.SetEntity(entity);
        }

        public bool ReadOpeningXData(Element element)
        {
            // Any exception during the read lands in the empty catch and yields false; fields
            // assigned before the throw keep their newly read values.
            try
            {
                Schema schema2 = Schema.Lookup(new Guid(schemaGuidStr));
                if (schema2 == null)
                {
                    return false;
                }
                Entity entity2 = element.GetEntity(schema2);
                if (entity2 == null)
                {
                    return false;
                }
                if (entity2.Schema == null)
                {
                    return false;
                }
                Field fieldType2 = schema2.GetField("m_strTopLevel");
                m_strTopLevel = entity2.Get<String>(fieldType2);

                fieldType2 = schema2.GetField("m_strCenterLevel");
                m_strCenterLevel = entity2.Get<String>(fieldType2);

                fieldType2 = schema2.GetField("m_strBottomLevel");
                m_strBottomLevel = entity2.Get<String>(fieldType2);

                fieldType2 = schema2.GetField("m_strMark");
                m_strMark = entity2.Get<String>(fieldType2);

                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        public static bool IsIncludeSchema(Element elem3D)
        {
            if (elem3D == null)
            {
                return false;
            }
            Schema schema = Schema.Lookup(new Guid(schemaGuidStr));

            if (schema == null)
            {
                return false;
            }
            Entity entity = elem3D.GetEntity(schema);
            // GetEntity returns an entity object even when none is stored, so presence is judged
            // by IsValid rather than by a null check.
            if (!entity.IsValid())
            {
                return false;
            }
            if (entity.Schema == null)
            {
                return false;
            }
            return true;
        }

    }
}
