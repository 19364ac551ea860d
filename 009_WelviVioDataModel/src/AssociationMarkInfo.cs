using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace WelviVio.HVAC
{
    /// <summary>
    /// Records on a tag or a group of tags which kind of mark it is, in the element's extensible
    /// storage, so the mark commands can tell their own marks apart.
    /// </summary>
    public static class AssociationMarkInfo
    {
        private static readonly Guid MarkInfoSchemaGuid = new Guid("307A5AFD-5EB3-47BE-ACBF-1E460D86716D");
        private const string MarkTypeField = "MarkType";

        public static void WriteMarkInfoToElement(this Element elem, MarkType markType)
        {
            Schema schema = Schema.Lookup(MarkInfoSchemaGuid);
            if (schema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(MarkInfoSchemaGuid);
                schemaBuilder.SetReadAccessLevel(AccessLevel.Public);
                schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);
                schemaBuilder.AddSimpleField(MarkTypeField, typeof(int));
                schemaBuilder.SetSchemaName("HYMarkInfo");
                schema = schemaBuilder.Finish();
            }
            Entity entity = new Entity(schema);
            entity.Set<int>(schema.GetField(MarkTypeField), (int)markType);
            elem.SetEntity(entity);
        }
    }
}
