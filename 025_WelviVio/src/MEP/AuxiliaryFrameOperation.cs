/*
 * Stores and redraws square auxiliary frames for Revit pipes. Each frame's size and related ids
 * are kept as strings in one extensible-storage schema on the pipe. GetSchema creates that schema
 * once per session and finds it by GUID on later calls. The Set methods reuse an existing entity,
 * so writing one field keeps the others. ShowAllAuxiliaryFrame deletes every grouped frame it can
 * find, then redraws a frame for each pipe that has a stored size and writes the new group's id
 * back to that pipe. Every method that creates, deletes or writes data changes the document, so
 * Revit requires an open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using WelviVio.Revit;
using WelviVio.LIB;
using WelviVio.MEP;


namespace WelviVio.MEP
{
    public class AuxiliaryFrameOperation
    {
        /// <summary>
        /// Key used by Schema.Lookup; changing it would make data already stored on elements
        /// unreachable through GetSchema.
        /// </summary>
        public readonly static Guid AuxiliaryFrameGUID = new Guid("B18E6092-06BE-4526-B107-37D0B969757D");

        /// <summary>
        /// 将detailcurve转线型虚线
        /// </summary>
        public void SetAuxiliaryFrameCurve(Document doc, DetailCurve curve)
        {
            // Gives the curve the same line-style name that DeleteAllAuxiliaryFrame matches, so
            // frames drawn here can be found and removed later.
            curve.LineStyle = doc.GetElement(DefinitionLineType.ReturnLineStyleId(doc, curve, "设备辅助线"));
        }
        /// <summary>
        /// 记录管道的辅助框尺寸和详图线ID
        /// </summary>
        public Pipe SetAuxiliaryFramePipe(Document doc, Pipe pipe, bool isAuxiliaryFrame, double Length,string StrIds)
        {
            return (Pipe)SetExtensibleStorage(pipe, Convert.ToString(Length),StrIds);
        }
        /// <summary>
        /// 记录管道和辅助线关系
        /// </summary>
        public Pipe SetAuxiliaryFramePipeGroup(Document doc, Pipe pipe,Group group)
        {
            Schema schema = GetSchema();
            Entity entity = pipe.GetEntity(schema);
            // An existing entity is reused so the AuxiliaryFrameLength and DetailIds values
            // already on the pipe survive this write.
            if (entity == null || entity.Schema == null)
                entity = new Entity(schema);
            Field idField = schema.GetField("GroupId");
            if (idField != null && entity != null)
            {
                entity.Set<String>(idField, group.Id.ToString());
                pipe.SetEntity(entity);
            }
            return pipe;
        }
        public void DeleteAllAuxiliaryFrame(Document doc)
        {
            // The list is built with ToList before any deletion, so removing groups does not
            // change the sequence being looped over.
            foreach (CurveElement dlc in HYElementFilter.GetElementByClass(typeof(CurveElement), doc).Cast<CurveElement>().ToList())
            {
                // Several curves share one group; IsValidObject skips curves already removed when
                // an earlier curve's group was deleted.
                if (dlc.IsValidObject && dlc is DetailCurve && dlc.LineStyle.Name == "设备辅助线" && dlc.GroupId.IntegerValue>0)
                {
                    var group = doc.GetElement(dlc.GroupId);
                    if(group!=null && group.IsValidObject)
                        doc.DeleteElement(group);
                }
            }
        }
        public void ShowAllAuxiliaryFrame(UIDocument uidoc)
        {
            string groupId = string.Empty;
            // Existing frames are cleared first so redrawing does not stack duplicate squares on
            // the same pipes.
            DeleteAllAuxiliaryFrame(uidoc.Document);
            foreach (Pipe pipe in HYElementFilter.GetElementByClass(typeof(Pipe), uidoc.Document).Cast<Pipe>().ToList())
            {
                string length = ReadAuxiliaryFrameLength(pipe);
                // Pipes with no stored size, or with the literal text "null", get no frame.
                if (string.IsNullOrEmpty(length) || length == "null")
                    continue;
                if (!string.IsNullOrEmpty(length))
                {
                    // The frame is centred on the pipe's start point; a Location that is not a
                    // LocationCurve fails here.
                    groupId = GetDetailCurveRectangle(uidoc, (pipe.Location as LocationCurve).Curve.GetEndPoint(0), Convert.ToDouble(length));
                }
                // The new group's id is written into the DetailIds field together with the
                // unchanged length.
                SetAuxiliaryFramePipe(uidoc.Document, pipe, true, Convert.ToDouble(length), groupId);
            }
        }

        /// <summary>
        /// 读取组群ID
        /// </summary>
        public string ReadAuxiliaryFrameGroupId(Element elem)
        {
            string idStr = string.Empty;
            Schema schema = GetSchema();
            Entity e = elem.GetEntity(schema);
            Field idField = schema.GetField("GroupId");
            // An element with no entity for this schema returns an empty string rather than
            // throwing.
            if (idField != null && e != null && e.Schema != null)
            {
                idStr =e.Get<String>(idField);
            }
            return idStr;
        }

        /// <summary>
        /// 读取尺寸
        /// </summary>
        public string ReadAuxiliaryFrameLength(Element elem)
        {
            string lengthStr = string.Empty;
            Schema schema = GetSchema();
            Entity e = elem.GetEntity(schema);
            // Reads the stored size text; it is empty when the element has no entity for this
            // schema.
            Field angleField = schema.GetField("AuxiliaryFrameLength");
            if (angleField != null && e != null && e.Schema != null)
            {
                lengthStr = e.Get<String>(angleField);
            }
            return lengthStr;
        }
        /// <summary>
        /// 读取detailID组
        /// </summary>
        public string ReadAuxiliaryFrameStrIds(Element elem)
        {
            string idStr = string.Empty;
            Schema schema = GetSchema();
            Entity e = elem.GetEntity(schema);
            Field idField = schema.GetField("DetailIds");
            if (idField != null && e != null && e.Schema != null)
            {
                // Holds whatever string was last passed as strIds; ShowAllAuxiliaryFrame writes a
                // group id here.
                idStr = e.Get<String>(idField);
            }
            return idStr;
        }
        /// <summary>
        /// 划定detailcurve辅线方框
        /// </summary>
        private string GetDetailCurveRectangle(UIDocument uidoc, XYZ origin, double size)
        {
            ElementSet elemSet = new ElementSet();

            string idStr = string.Empty;

            // A zero size draws nothing and returns an empty id, which ShowAllAuxiliaryFrame then
            // stores.
            if (size == 0)
                return idStr;
            // Size is a side length in millimetres. For 200, half is 100 mm in feet, so v1 =
            // origin + (-100, +100), v2 = (-100, -100), v3 = (+100, +100) and v4 = (+100, -100).
            XYZ v1 = origin - new XYZ(NumbericTools.mmToFeet(size) / 2, -NumbericTools.mmToFeet(size) / 2, 0);
            XYZ v2 = origin - new XYZ(NumbericTools.mmToFeet(size) / 2, NumbericTools.mmToFeet(size) / 2, 0);
            XYZ v3 = origin - new XYZ(-NumbericTools.mmToFeet(size) / 2, -NumbericTools.mmToFeet(size) / 2, 0);
            XYZ v4 = origin - new XYZ(-NumbericTools.mmToFeet(size) / 2, NumbericTools.mmToFeet(size) / 2, 0);

            List<Curve> cs = new List<Curve>();

            // The order v1→v2→v4→v3→v1 traces the left, bottom, right and top edges as a closed
            // square.
            cs.Add(Line.CreateBound(v1, v2));
            cs.Add(Line.CreateBound(v2, v4));
            cs.Add(Line.CreateBound(v4, v3));
            cs.Add(Line.CreateBound(v3, v1));


            foreach (var curve in cs)
            {
                // Curves are drawn in the active view, so the frame appears only in the view that
                // is active when this runs.
                DetailCurve c = uidoc.Document.Create.NewDetailCurve(uidoc.ActiveView, curve);
                SetAuxiliaryFrameCurve(uidoc.Document, c);
                elemSet.Insert(c);
            }
            // Regenerates the document before the new curves are grouped.
            uidoc.Document.Regenerate();
            idStr = uidoc.Document.CreatHYGroup(elemSet).Id.ToString();
            return idStr;
        }

        private Schema GetSchema()
        {
            // Returns the schema registered earlier in the session; a second Finish with the same
            // GUID is avoided this way.
            Schema schema = Schema.Lookup(AuxiliaryFrameGUID);
            if (schema != null)
                return schema;
            SchemaBuilder schemaBuilder = new SchemaBuilder(AuxiliaryFrameGUID);
            schemaBuilder.SetSchemaName("JkySchema");
            // All three fields are strings, so numbers and ids are converted to text by the
            // callers.
            schemaBuilder.AddSimpleField("AuxiliaryFrameLength", typeof(string));
            schemaBuilder.AddSimpleField("DetailIds", typeof(string));
            schemaBuilder.AddSimpleField("GroupId", typeof(string));
            schema = schemaBuilder.Finish();
            return schema;
        }

        private Element SetExtensibleStorage(Element elem, string length, string strIds)
        {
            Schema schema = GetSchema();
            Entity entity = elem.GetEntity(schema);
            if (entity == null || entity.Schema == null)
                entity = new Entity(schema);
            Field lengthField = schema.GetField("AuxiliaryFrameLength");
            if (lengthField != null && entity != null)
            {
                entity.Set<String>(lengthField, length);
                // SetEntity runs after each field is set, so the length is already saved even if
                // the DetailIds step is skipped.
                elem.SetEntity(entity);
            }
            Field idField = schema.GetField("DetailIds");
            if (idField != null && entity != null)
            {
                entity.Set<String>(idField, strIds);
                elem.SetEntity(entity);
            }
            return elem;
        }
    }
}
