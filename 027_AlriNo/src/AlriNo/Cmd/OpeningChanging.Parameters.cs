/*
 * Keeps on each placed opening a record of the MEP curve it was cut for, stored in extensible
 * storage so that it stays with the opening element. AddOpeningParameter runs inside one
 * transaction: it finds or builds the schema, then writes one entity per qualifying opening.
 * BradaDorShape reads the service's first connector to choose between the round and rectangular
 * fields. GetWallLines returns a host's extent as two corner points.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using SeltaZo.DataEnum;
using SeltaZo.DbOpening;

namespace AlriNo.Cmd
{
    public partial class OpeningChanging
    {
        /// <summary>
        /// Records on each opening made (state eOpen, m_strGuid its instance's UniqueId) the service it was cut for and
        /// that service's size in mm, in the strOPGuid schema the change command reads back (GetSchema): the service's
        /// id, its diameter (round) or height and width (rectangular).
        /// </summary>
        public void AddOpeningParameter(Document doc, LinkedList<DbOpeningBase> lstOpenings)
        {
            // Start sits outside the try, so only failures after it reach the catch. There, any
            // entities already written are rolled back together, and the method returns normally
            // either way.
            Transaction trans = new Transaction(doc, TextForChangeOpenings.ChangeOpeningTranslationStrOne);
            trans.Start();
            try
            {
                // Schema.Lookup searches the whole session, so the builder runs only when no
                // schema with this id is registered yet.
                Schema schema = Schema.Lookup(strOPGuid);
                if (schema == null)
                {
                    SchemaBuilder builder = new SchemaBuilder(strOPGuid);
                    builder.SetSchemaName("OpeningChanging");
                    builder.AddSimpleField(AlriNo.Properties.Resources.OPChangingGetSchemaStr, typeof(string));
                    builder.AddSimpleField(AlriNo.Properties.Resources.OPChangingPipeRadiusStr, typeof(string));
                    builder.AddSimpleField(AlriNo.Properties.Resources.OPChangingPipeHeightStr, typeof(string));
                    builder.AddSimpleField(AlriNo.Properties.Resources.OPChangingPipeWidthStr, typeof(string));
                    schema = builder.Finish();
                }
                foreach (DbOpeningBase opening in lstOpenings)
                {
                    // Openings that were never placed, or that have no element id, are skipped
                    // without notice.
                    if (opening.m_eOpeningState != EOpeningState.eOpen || string.IsNullOrEmpty(opening.m_strGuid))
                        continue;
                    Element elemOpening = doc.GetElement(opening.m_strGuid);
                    // The service is resolved by UniqueId. A missing cut element, or one that is
                    // not an MEPCurve, leaves the opening without an entity.
                    MEPCurve service = string.IsNullOrEmpty(opening.m_strCutUniqueId) ? null : doc.GetElement(opening.m_strCutUniqueId) as MEPCurve;
                    if (elemOpening == null || service == null)
                        continue;
                    Entity entity = new Entity(schema);
                    entity.Set<string>(AlriNo.Properties.Resources.OPChangingGetSchemaStr, service.Id.IntegerValue.ToString());
                    // Pipes always take the round branch. Other curves take it only when their
                    // first connector reports FL_Circul. The rectangular branch writes height and
                    // width and leaves the diameter field empty.
                    if (service is Autodesk.Revit.DB.Plumbing.Pipe || BradaDorShape(service) == TextForChangeOpenings.ChangeOpeningConnectorStrCircular)
                    {
                        // Each size is stored as the text of a double, and double.ToString uses
                        // the current culture, so the decimal separator depends on the machine's
                        // settings.
                        entity.Set<string>(AlriNo.Properties.Resources.OPChangingPipeRadiusStr, (service.Diameter * feetToMm).ToString());
                    }
                    else
                    {
                        entity.Set<string>(AlriNo.Properties.Resources.OPChangingPipeHeightStr, (service.Height * feetToMm).ToString());
                        entity.Set<string>(AlriNo.Properties.Resources.OPChangingPipeWidthStr, (service.Width * feetToMm).ToString());
                    }
                    // An element holds one entity per schema, so running this again replaces the
                    // earlier record.
                    elemOpening.SetEntity(entity);
                }
                trans.Commit();
            }
            catch (Exception)
            {
                trans.RollBack();
            }
        }

        /// <summary>The host's extent for PointInsideLines (which tests the two axes across the opening's facing): the
        /// corners of its bounding box.</summary>
        public List<XYZ> GetWallLines(Autodesk.Revit.UI.UIDocument uidoc, ElementId hostId, XYZ ptHoleFacing)
        {
            // Passing null as the view gives the model-space box, so the list holds Min first and
            // then Max.
            BoundingBoxXYZ box = uidoc.Document.GetElement(hostId).get_BoundingBox(null);
            return new List<XYZ> { box.Min, box.Max };
        }

        private static string BradaDorShape(MEPCurve service)
        {
            // The loop returns on its first pass. A curve with no connectors gives an empty
            // string, which never equals the circular name, so that curve falls to the rectangular
            // branch.
            foreach (Connector conn in service.ConnectorManager.Connectors)
                return WelviVio.Revit.BradaDor.GetConnectorSharpName(conn);
            return string.Empty;
        }
    }
}
