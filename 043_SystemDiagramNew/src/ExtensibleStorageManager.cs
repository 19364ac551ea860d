/*
 * Stores and reads data on Revit elements through two extensible storage schemas, each found by
 * GUID and built when first needed. The first holds a pipe's diameter, start and end offsets and a
 * legend scale on a detail curve: it is written from a Pipe and read back through ref parameters.
 * The second links annotation elements to a view and a pipe, with up to three child mark ids and a
 * text field. The query methods use that second schema to collect annotations by view, or by view
 * and pipe. Write methods build a schema when it is missing, while most read methods only look it
 * up and return defaults until it exists.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Assist;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Plumbing;
using WelviVio.Revit;
//以下为可扩展数据存储方法


namespace SystemDiagramNew
{
    public static class ExtensibleStorageManager
    {
        #region OfTheUpdate

        /// <summary>
        /// Lookups go by this GUID, so data written under it can be found only while the GUID stays
        /// the same.
        /// </summary>
        static readonly Guid PipeSchemaGuid = new Guid("{8C44DEF2-AEC9-45D3-A74E-1B1C2FE8279C}");//pipe
        static readonly string PipeSchemaName = "HYpipeData";
        /// <summary>
        /// Returns the pipe schema already loaded for this GUID, and otherwise builds it. Every
        /// field is a length type, so each Set and Get on it must pass a display unit. A finished
        /// schema cannot be changed, so adding a field here also needs a new GUID.
        /// </summary>
        public static Schema CreateSchema()
        {
            Schema schema = Schema.Lookup(PipeSchemaGuid);
            if (schema != null)
            {
                return schema;
            }
            SchemaBuilder schemaBuilder = new SchemaBuilder(PipeSchemaGuid);
            schemaBuilder.SetSchemaName(PipeSchemaName);
            schemaBuilder.AddSimpleField("diameter", typeof(double)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("startElevation", typeof(double)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("endElevation", typeof(double)).SetUnitType(UnitType.UT_Length);
            schemaBuilder.AddSimpleField("legendScale", typeof(double)).SetUnitType(UnitType.UT_Length);

            return schemaBuilder.Finish();
        }
        public static void WritePipeExtensibleStorageToDetailCurve(Pipe pipe, DetailCurve curve, double legendScale)
        {
            // Create a Schema to hold it.
            Schema schema = CreateSchema();
            // This is our Entity.
            Entity entity = new Entity(schema);

            // The value from feetToMM is truncated toward zero before storing, e.g. 99.97 becomes
            // 99. Because the same inch unit is used on write and read,
            // ReadPipeExtensibleStorageFromDetailCurve gets 99 back.
            int diameter = (int)AssistFunc.feetToMM(pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM).AsDouble());
            Field fieldDiameter = schema.GetField("diameter");

            entity.Set<double>(fieldDiameter, diameter, DisplayUnitType.DUT_DECIMAL_INCHES);

            double startElevation =
                pipe.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM).AsDouble();
            Field fieldStartElevation = schema.GetField("startElevation");
            entity.Set<double>(fieldStartElevation, startElevation, DisplayUnitType.DUT_DECIMAL_INCHES);

            double endElevation =
               pipe.get_Parameter(BuiltInParameter.RBS_END_OFFSET_PARAM).AsDouble();
            Field fieldEndElevation = schema.GetField("endElevation");
            entity.Set<double>(fieldEndElevation, endElevation, DisplayUnitType.DUT_DECIMAL_INCHES);

            Field fieldLegendScale = schema.GetField("legendScale");
            entity.Set<double>(fieldLegendScale, legendScale, DisplayUnitType.DUT_DECIMAL_INCHES);

            // SetEntity replaces any entity of this schema already on the curve, so a second call
            // overwrites all four values. Like every write here, it needs an open transaction.
            curve.SetEntity(entity);
        }
        /// <summary>
        /// Returns false without building the schema when it was never created, and true only when
        /// this line carries an entity of the pipe schema.
        /// </summary>
        public static bool IsPipeDetailCurve(DetailLine line)
        {
            Schema schema = Schema.Lookup(PipeSchemaGuid);
            if (schema == null)
                return false;

            Entity entity = line.GetEntity(schema);
            if (entity.Schema != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// When the schema or the entity is missing, it returns false and leaves every ref argument
        /// as the caller passed it. On success all four arguments are overwritten.
        /// </summary>
        public static bool ReadPipeExtensibleStorageFromDetailCurve(DetailCurve curve, ref int diameter, ref double startElevation,
           ref double endElevation, ref double legendScale)
        {
            Schema schema = Schema.Lookup(PipeSchemaGuid);
            if (null == schema)
                return false;

            // Get the Entity from the curve
            Entity entity = curve.GetEntity(schema);
            if (entity.Schema == null)
                return false;

            double doubleDiameter = entity.Get<double>(schema.GetField("diameter"), DisplayUnitType.DUT_DECIMAL_INCHES);
            // The stored value was written as a whole number, so the cast returns it unchanged.
            diameter = (int)doubleDiameter;

            // The elevations were written from internal feet values with the inch unit, so the read
            // with the same unit gives those feet back, and they are returned as read, like
            // diameter and legendScale.
            startElevation = entity.Get<double>(schema.GetField("startElevation"), DisplayUnitType.DUT_DECIMAL_INCHES);

            endElevation = entity.Get<double>(schema.GetField("endElevation"), DisplayUnitType.DUT_DECIMAL_INCHES);

            legendScale = entity.Get<double>(schema.GetField("legendScale"), DisplayUnitType.DUT_DECIMAL_INCHES);
            return true;
        }
        #endregion
        #region OfTheUpdate - 元素与图标对应
        /// <summary>
        /// This is a separate schema from the pipe one, so one element can carry both entities.
        /// </summary>
        static readonly Guid MarkMapperSchemaGuid = new Guid("{8C44DEF2-AEC9-45D3-A74E-1B1C2FE8279D}");//图例
        /// <summary>
        /// Name of the string field that SetElementText and GetElementText share.
        /// </summary>
        static string textFieldKey = "HYSqkCTV";

        /// <summary>
        /// Reuses the loaded schema or builds it, as CreateSchema does. pipeId and markId1 to
        /// markId4 hold ElementId integer values, and pipetoMark is the flag that
        /// TryGetElementLinks reads back.
        /// </summary>
        private static Schema GetMarkMapperSchema()
        {
            Schema schema = Schema.Lookup(MarkMapperSchemaGuid);
            if (schema != null)
            {
                return schema;
            }
            SchemaBuilder schemaBuilder = new SchemaBuilder(MarkMapperSchemaGuid);
            schemaBuilder.SetSchemaName("HYschemNameOfTheElemMarkMapper");
            schemaBuilder.AddSimpleField("pipetoMark", typeof(bool));
            schemaBuilder.AddSimpleField("pipeId", typeof(int));
            schemaBuilder.AddSimpleField("markId1", typeof(int));
            schemaBuilder.AddSimpleField("markId2", typeof(int));
            schemaBuilder.AddSimpleField("markId3", typeof(int));
            schemaBuilder.AddSimpleField("markId4", typeof(int));
            schemaBuilder.AddSimpleField(textFieldKey, typeof(string));

            return schemaBuilder.Finish();
        }

        /// <summary>
        /// The element's existing entity is reused when it is valid, so link fields stored earlier
        /// survive. Only the text field changes before the entity is written back.
        /// </summary>
        internal static void SetElementText(Element elem, string str)
        {
            Schema schema = GetMarkMapperSchema();
            Entity entity = elem.GetEntity(schema);
            if (!entity.IsValid())
            {
                entity = new Entity(schema);
            }
            Field field = schema.GetField(textFieldKey);
            if (field != null && entity != null)
            {
                entity.Set(field, str);
                elem.SetEntity(entity);
            }
        }

        /// <summary>
        /// This builds the schema when it is missing, unlike the link readers below, which only
        /// look it up.
        /// </summary>
        internal static string GetElementText(Element elem)
        {
            string result = string.Empty;
            Schema schema = GetMarkMapperSchema();
            Entity entity = elem.GetEntity(schema);
            Field field = schema.GetField(textFieldKey);
            if (field != null && entity != null && entity.IsValid())
            {
                // When the element has no entity of this schema the returned entity is not null
                // but invalid, so it is skipped and the empty default is returned.
                result = entity.Get<string>(field);
            }

            return result;
        }

        /// <summary>
        /// A fresh entity is written, so any text or child ids stored earlier on the element are
        /// dropped. markId2 to markId4 then read back as zero and count as absent.
        /// </summary>
        internal static void WriteElementLinks(Element elem, bool isPipeMark, ElementId markId1, ElementId pipeId)
        {
            Schema schema = GetMarkMapperSchema();
            Entity entity = new Entity(schema);
            entity.Set("pipetoMark", isPipeMark);
            entity.Set("markId1", markId1.IntegerValue);
            entity.Set("pipeId", pipeId.IntegerValue);

            elem.SetEntity(entity);
        }
        #region OfTheUpdateAdjust - 管道标记对应在数据库中关系

        static string pipeIdKey = "pipeId";
        static string markId1Key = "markId1";
        static string markId2Key = "markId2";
        static string markId3Key = "markId3";
        static string markId4Key = "markId4";
        static string isPipeMarkKey = "pipetoMark";


        /// <summary>
        /// Works like WriteElementLinks and adds up to three children, taken in order into markId2,
        /// markId3 and markId4. Extra ids are ignored: a list of five keeps only its first three.
        /// </summary>
        internal static void WriteElementLinksWithChildren(Element elem, bool isPipeMark, ElementId markId1, ElementId pipeId, List<ElementId> arrMarkIds)
        {
            // Any exception, for instance from a null arrMarkIds, ends the method before
            // SetEntity. The element is then left unchanged, and the caller gets no signal.
            try
            {
                if (elem == null)
                {
                    return;
                }
                Schema schema = GetMarkMapperSchema();
                Entity entity = new Entity(schema);
                entity.Set("pipetoMark", isPipeMark);
                entity.Set("markId1", markId1.IntegerValue);
                entity.Set("pipeId", pipeId.IntegerValue);
                if (arrMarkIds.Count > 0)
                {
                    entity.Set(markId2Key, arrMarkIds[0].IntegerValue);
                }

                if (arrMarkIds.Count > 1)
                {
                    entity.Set(markId3Key, arrMarkIds[1].IntegerValue);
                }

                if (arrMarkIds.Count > 2)
                {
                    entity.Set(markId4Key, arrMarkIds[2].IntegerValue);
                }

                elem.SetEntity(entity);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get element/mark mapping info
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="isPipeMark">是否为管道标记关系</param>
        /// <param name="pipeId"></param>
        /// <param name="markIds"></param>
        /// <returns></returns>
        internal static bool TryGetElementLinks(this Element elem, out bool isPipeMark, out ElementId pipeId, out IEnumerable<ElementId> markIds)
        {
            isPipeMark = false;
            pipeId = ElementId.InvalidElementId;
            markIds = Enumerable.Empty<ElementId>();
            // The outputs are set first, so they hold defined defaults on every false return.
            Schema schema = Schema.Lookup(MarkMapperSchemaGuid);
            if (schema == null)
            {
                return false;
            }
            Entity entity = elem.GetEntity(schema);
            if (entity.Schema == null)
            {
                return false;
            }
            isPipeMark = entity.Get<bool>(isPipeMarkKey);
            pipeId = new ElementId(entity.Get<int>(pipeIdKey));
            // Only markId2 to markId4 count as children; markId1 holds the view id and is exposed
            // by GetPrimaryLinkId instead. Slots never set read back as zero and are filtered out
            // with invalid ids, so an element linked with no children yields an empty sequence.
            markIds = new List<ElementId>
            {
                new ElementId(entity.Get<int>(markId2Key)),
                new ElementId(entity.Get<int>(markId3Key)),
                new ElementId(entity.Get<int>(markId4Key))
            }.Where(id => id != ElementId.InvalidElementId && id.IntegerValue != 0);
            return true;
        }

        /// <summary>
        /// Unlike TryGetElementLinks, this returns null rather than an empty sequence when no
        /// schema or entity exists, so callers must check for null.
        /// </summary>
        internal static IEnumerable<ElementId> GetChildIds(Element elem)
        {
            Schema schema = Schema.Lookup(MarkMapperSchemaGuid);
            if (schema == null)
            {
                return null;
            }
            Entity entity = elem.GetEntity(schema);
            if (entity.Schema == null)
            {
                return null;
            }
            List<ElementId> source = new List<ElementId>
            {
                new ElementId(entity.Get<int>(markId2Key)),
                new ElementId(entity.Get<int>(markId3Key)),
                new ElementId(entity.Get<int>(markId4Key))
            };
            return source.Where(id => id != ElementId.InvalidElementId && id.IntegerValue != 0);
        }

        internal static bool HasElementSchema(this Element elem)
        {
            Schema schema = Schema.Lookup(MarkMapperSchemaGuid);
            if (schema == null)
            {
                return false;
            }
            Entity entity = elem.GetEntity(schema);
            return entity.Schema != null;
        }

        /// <summary>
        /// Returns the stored markId1, which the view queries compare with a view id. When nothing
        /// is stored it returns InvalidElementId, which never equals a real view id.
        /// </summary>
        internal static ElementId GetPrimaryLinkId(this Element elem)
        {
            Schema schema = Schema.Lookup(MarkMapperSchemaGuid);
            if (schema == null)
            {
                return ElementId.InvalidElementId;
            }
            Entity entity = elem.GetEntity(schema);
            if (entity.Schema == null)
            {
                return ElementId.InvalidElementId;
            }
            return new ElementId(entity.Get<int>(markId1Key));
        }

        /// <summary>
        /// Returns the stored pipeId, the value that GetAnnotatedElementsByOwner compares with its
        /// pipe argument.
        /// </summary>
        internal static ElementId GetSecondaryLinkId(this Element elem)
        {
            ElementId result = ElementId.InvalidElementId;
            Schema schema = Schema.Lookup(MarkMapperSchemaGuid);
            if (schema == null)
            {
                return result;
            }
            Entity entity = elem.GetEntity(schema);
            if (entity.Schema == null)
            {
                return result;
            }
            return new ElementId(entity.Get<int>(pipeIdKey));
        }

        /// <summary>
        /// Packs markId1 and pipeId into a dynamic object. Both members start as InvalidElementId,
        /// so callers can read them even when the element has no link data.
        /// </summary>
        internal static dynamic ToDynamicLinkObject(this Element elem)
        {
            dynamic expandoObject = new ExpandoObject();
            expandoObject.markId1 = ElementId.InvalidElementId;
            expandoObject.pipeId = ElementId.InvalidElementId;
            Schema schema = Schema.Lookup(MarkMapperSchemaGuid);
            if (schema == null)
            {
                return expandoObject;
            }
            Entity entity = elem.GetEntity(schema);
            if (entity.Schema == null)
            {
                return expandoObject;
            }
            expandoObject.markId1 = new ElementId(entity.Get<int>(markId1Key));
            expandoObject.pipeId = new ElementId(entity.Get<int>(pipeIdKey));
            return expandoObject;
        }

        internal static IEnumerable<Element> GetAnnotatedElementsInView(this Document doc, View view)
        {
            Schema schema = Schema.Lookup(MarkMapperSchemaGuid);
            // When the schema was never created, no element can carry links, so the document scan
            // is skipped.
            if (schema == null)
            {
                return Enumerable.Empty<Element>();
            }
            // The collector scans the whole document, not only the view, and keeps curve elements,
            // text notes and filled regions. The view is matched only through the stored markId1.
            ElementClassFilter filter = new ElementClassFilter(typeof(CurveElement));
            ElementClassFilter filter2 = new ElementClassFilter(typeof(TextNote));
            ElementClassFilter filter3 = new ElementClassFilter(typeof(FilledRegion));
            LogicalOrFilter filter4 = new LogicalOrFilter(new List<ElementFilter>
            {
                filter,
                filter2,
                filter3
            });
            IList<Element> elements = new FilteredElementCollector(doc).WherePasses(filter4).ToElements();
            // The Where runs lazily, so each enumeration of the result reads storage for every
            // collected element again.
            return elements.Where(elem => view.Id == elem.GetPrimaryLinkId());
        }

        internal static IEnumerable<Element> GetAnnotatedElementsByOwner(this Document doc, View view, ElementId pipeId)
        {
            Schema schema = Schema.Lookup(MarkMapperSchemaGuid);
            if (schema == null)
            {
                return Enumerable.Empty<Element>();
            }
            // Uses the same candidate set as GetAnnotatedElementsInView, narrowed to elements
            // whose markId1 is the view and whose pipeId is the given pipe.
            ElementClassFilter filter = new ElementClassFilter(typeof(CurveElement));
            ElementClassFilter filter2 = new ElementClassFilter(typeof(TextNote));
            ElementClassFilter filter3 = new ElementClassFilter(typeof(FilledRegion));
            LogicalOrFilter filter4 = new LogicalOrFilter(new List<ElementFilter>
            {
                filter,
                filter2,
                filter3
            });
            IList<Element> elements = new FilteredElementCollector(doc).WherePasses(filter4).ToElements();
            // Each element's entity is read once into the dynamic object. Because the members are
            // dynamic, the two comparisons are bound at run time against ElementId values.
            return elements.Select(elem => new { elem, info = elem.ToDynamicLinkObject() })
                .Where(item => item.info.markId1 == view.Id && item.info.pipeId == pipeId)
                .Select(item => item.elem);
        }
        #endregion
        #endregion
    }
}
