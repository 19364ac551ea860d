/*
 * Keeps a per-element record in Revit extensible storage under one fixed schema GUID. The record
 * holds a model name and handle, a position, a list of element ids and a bool flag.
 * StoreElementData creates the schema on first use, then either writes a full record or, when the
 * element already carries one, refreshes only the handle. ReadElementValue looks up the same
 * schema and returns one field by name, boxed. Writer and reader must agree on the field names and
 * on decimal inches as the unit for pos, since both convert through that unit.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace ExtensibleStorageData
{
    internal class SchemaStorage
    {
        /// <summary>
        /// There are three outcomes. A new schema gets a full record. An element that already has a
        /// record gets only strModelHandle rewritten when it differs, and its name, pos, ids and
        /// flag stay as first stored. An element with no record gets a full record.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void StoreElementData(Document doc, Element elm, string strModelName, string strModelHandle, XYZ pos, List<ElementId> instIds)
        {
            Entity entity = null;
            Field field = null;
            Guid savedElement = new Guid("21608816-a43e-4709-84e5-fd11b129a40b");
            Schema schema = Schema.Lookup(savedElement);
            // Schema.Lookup returns null when no schema with this GUID is loaded yet, so the
            // builder branch runs then and later calls reuse the found schema.
            if (schema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(savedElement);
                schemaBuilder.SetSchemaName("httfLegendBlk3DInfoMapping");
                schemaBuilder.AddSimpleField("strModelName", typeof(string));
                schemaBuilder.AddSimpleField("strModelHandle", typeof(string));
                // Marking the field as a length lets Set convert the value it gets with a display
                // unit into internal units on write.
                schemaBuilder.AddSimpleField("pos", typeof(XYZ)).SetUnitType(UnitType.UT_Length);
                schemaBuilder.AddSimpleField("bHas", typeof(bool));
                schemaBuilder.AddArrayField("instIDs", typeof(ElementId));
                schema = schemaBuilder.Finish();
            }
            else
            {
                // Any exception in this branch is discarded and the method still returns normally.
                // Since SetEntity is the last step, a throw before it writes nothing.
                try
                {
                    entity = elm.GetEntity(schema);
                    if (entity != null && entity.Schema != null)
                    {
                        if (!entity.Get<string>("strModelHandle").Equals(strModelHandle))
                        {
                            field = schema.GetField("strModelHandle");
                            entity.Set(field, strModelHandle);
                            elm.SetEntity(entity);
                        }
                    }
                    else
                    {
                        Entity entity2 = new Entity(schema);
                        Field field2 = schema.GetField("strModelName");
                        entity2.Set(field2, strModelName);
                        Field field3 = schema.GetField("strModelHandle");
                        entity2.Set(field3, strModelHandle);
                        Field field4 = schema.GetField("pos");
                        entity2.Set(field4, pos, DisplayUnitType.DUT_DECIMAL_INCHES);
                        Field field5 = schema.GetField("instIDs");
                        entity2.Set(field5, (IList<ElementId>)instIds);
                        Field field6 = schema.GetField("bHas");
                        // bHas is always stored as true. For an element with no record,
                        // ReadElementValue gives null rather than false.
                        entity2.Set(field6, true);
                        elm.SetEntity(entity2);
                    }
                }
                catch (Exception)
                {
                }

                return;
            }

            // Reached only when the schema was just built, so the GetEntity check is skipped and
            // the full record is written directly.
            Entity entity3 = new Entity(schema);
            Field field7 = schema.GetField("strModelName");
            entity3.Set(field7, strModelName);
            Field field8 = schema.GetField("strModelHandle");
            entity3.Set(field8, strModelHandle);
            Field field9 = schema.GetField("pos");
            entity3.Set(field9, pos, DisplayUnitType.DUT_DECIMAL_INCHES);
            Field field10 = schema.GetField("instIDs");
            entity3.Set(field10, (IList<ElementId>)instIds);
            Field field11 = schema.GetField("bHas");
            entity3.Set(field11, true);
            elm.SetEntity(entity3);
        }

        /// <summary>
        /// Returns null when the schema isn't loaded, the element has no record, or fieldName
        /// matches none of the five names. Otherwise it returns the value typed per field; for
        /// example, "pos" comes back as an XYZ converted to decimal inches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object ReadElementValue(Document doc, Element elm, string fieldName)
        {
            Schema schema = Schema.Lookup(new Guid("21608816-a43e-4709-84e5-fd11b129a40b"));
            if (schema == null)
            {
                return null;
            }

            Entity entity = elm.GetEntity(schema);
            if (entity == null || entity.Schema == null)
            {
                return null;
            }

            if (fieldName.Equals("bHas"))
            {
                return entity.Get<bool>(fieldName);
            }

            if (fieldName.Equals("strModelName") || fieldName.Equals("strModelHandle"))
            {
                return entity.Get<string>(fieldName);
            }

            if (fieldName.Equals("pos"))
            {
                return entity.Get<XYZ>(fieldName, DisplayUnitType.DUT_DECIMAL_INCHES);
            }

            if (fieldName.Equals("instIDs"))
            {
                // The as cast gives null instead of throwing if the stored list object is not a
                // List<ElementId>.
                return entity.Get<IList<ElementId>>(fieldName) as List<ElementId>;
            }

            return null;
        }
    }
}
