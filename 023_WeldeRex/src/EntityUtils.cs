/*
 * Reads and writes string values kept in Revit extensible storage on elements, found by a schema
 * GUID and a field name. CreateSchema returns the schema registered for a GUID or builds one from
 * SchemaData name and type pairs. The read and write methods look the schema up by that same GUID,
 * so it must be created before any write. Reads turn every failure into an empty string, while
 * writes run in their own transaction and show errors in a message box.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Category = Autodesk.Revit.DB.Category;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace WeldeRex
{
    public class SchemaData
    {
        public string Name;
        public Type Type;

        public SchemaData(string name, Type type)
        {
            Name = name;
            Type = type;
        }
    }

    public class EntityUtils
    {
        public static Schema CreateSchema(Guid guid, string name, List<SchemaData> schemaDataList)
        {
            // An existing schema is returned as it is, so the field list is ignored whenever the
            // GUID is already registered.
            Schema schema = Schema.Lookup(guid);
            if (schema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(guid);    
                schemaBuilder.SetSchemaName(name);

                foreach (SchemaData item in schemaDataList)
                {
                    schemaBuilder.AddSimpleField(item.Name, item.Type);
                }

                return schemaBuilder.Finish();
            }

            return schema;
        }


        public static string GetValueString(Element elem, Guid guid, string fieldName)
        {
            try
            {
                Schema schema = Schema.Lookup(guid);
                if (schema != null)
                {
                    var entity = elem.GetEntity(schema);

                    if (entity == null)
                    {
                        return "";
                    }
               
                    Field fd = schema.GetField(fieldName);

                    return entity.Get<string>(fd);
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }

        public static void SetValueString(Element elem, Guid guid, string fieldName, string value)
        {
            // The transaction starts before the try block, so a failure to start goes to the
            // caller instead of the message box.
            Transaction transaction = new Transaction(elem.Document, "entity");
            transaction.Start();

            try
            {
                Schema schema = Schema.Lookup(guid);              
                Field fd = schema.GetField(fieldName);
                
                // A new entity replaces the one of this schema that the element already held, so
                // its other fields are not kept.
                Entity entity = new Entity(schema);
                entity.Set(fd, value);
                elem.SetEntity(entity);

                transaction.Commit();
            }
            catch(Exception ex)
            {

                transaction.RollBack();
                MessageBox.Show(ex.Message);
            }
        }
    }
}
