/*
 * Extends the pipe update for plumbing systems by also storing a flow value on sprinklers through
 * Revit extensible storage. Update changes pipes in one transaction and collects sprinkler records
 * along the way. After committing, it writes each sprinkler's flow in its own transaction.
 * WriteFlowToSprinkler and ReadFlowFromSrpinkler share one schema, found by a fixed GUID, whose
 * FlowRate field is written and read in litres per second.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Plumbing;


namespace WelviVio.Revit
{
    public class PlumbingSystemUpdater : ElementsUpdater
    {
        public PlumbingSystemUpdater(Document doc, List<HYUpdateElementInfo> listNodes)
           : base(doc, listNodes)
        { }
        /// <summary>
        /// Unlike the base version, a title mismatch only stops the loop. Records already applied
        /// are still regenerated and committed, but the result is false.
        /// </summary>
        protected override bool Update(string docTitle)
        {
            // Starts true; each pipe update, a title mismatch and the commit result below can
            // only clear it.
            bool succeeded = true;

            // 处理喷头数据
            List<HYUpdateElementInfo> sprinklerList = new List<HYUpdateElementInfo>();

            Transaction transaction = new Transaction(document, "Update pipe DN");
            transaction.Start();
            try
            {
                foreach (HYUpdateElementInfo info in nodesToUpdate)
                {
                    if (info.DocumentTitle == docTitle)
                    {
                        ElementId eId = new ElementId(info.ElementID);
                        Element ele = document.GetElement(eId);

                        if (ele == null)
                        {
                            continue;
                        }

                        if (CheckCategory(ele, BuiltInCategory.OST_PipeCurves))
                        {
                            succeeded &= UpdatePipe(ele, info);
                        }
                        // 拿到所有的喷头数据
                        else if (CheckCategory(ele, BuiltInCategory.OST_Sprinklers))
                        {
                            // Sprinklers are only queued here. Their writes open transactions of
                            // their own, and Revit allows only one open transaction at a time.
                            sprinklerList.Add(info);
                        }
        
                     
                    }
                    else
                    {
                        FailedString = "文档标题不匹配";
                        succeeded = false;
                        break;
                    }
                }

                document.Regenerate();
                // Combining with &= keeps an earlier failure even when the commit succeeds.
                succeeded &= transaction.Commit() == TransactionStatus.Committed;

                // 写喷头数据
                foreach (HYUpdateElementInfo info in sprinklerList)
                {
                    // Runs after the commit, so a failed sprinkler write lowers the result but
                    // does not undo the pipe changes. Each element is looked up again by its id.
                    ElementId eId = new ElementId(info.ElementID);
                    Element ele = document.GetElement(eId);

                    if (ele == null)
                    {
                        continue;
                    }

                    succeeded &= WriteFlowToSprinkler(ele, info.FLow);
                }
            }
            catch (Exception e)
            {
                FailedString = e.ToString();
                succeeded = false;
            }
            finally
            {
                if (transaction != null)
                {
                    if (transaction.HasStarted())
                    {
                        // After a successful commit the status is Committed, so an exception in
                        // the sprinkler stage sets the result to false without any rollback.
                        if (transaction.GetStatus() != TransactionStatus.Committed)
                        {
                            transaction.RollBack();
                            succeeded = false;
                        }
                    }
                }
            }
            return succeeded;
        }

        /// <summary>
        /// The fixed id under which the sprinkler schema is looked up and created; reading and
        /// writing both depend on it staying the same.
        /// </summary>
        public static readonly Guid guidOfSprinklerSchema = new Guid("4C58D4E9-B0E4-49de-99F7-96F43F3D30DB");

        // 准备喷头流量的存储数据类型
        private static Schema GetOrCreateSprinklerFlowSchema(Document doc,Guid guid, double sampleFlow)
        {
            // Reuses a schema already registered under this GUID. Otherwise it builds one in its
            // own transaction, so it must be called while no other transaction is open. If the
            // build fails, it is rolled back and null is returned.
            var schema = Schema.Lookup(guid);
            if (schema == null)
            {
                var trans = new Transaction(doc, "SchemaBuild");
                try
                {
                    trans.Start();

                    SchemaBuilder builder = new SchemaBuilder(guid);

                    // allow anyone to read the object
                    builder.SetReadAccessLevel(AccessLevel.Public);

                    // allow anyone to write the object
                    builder.SetWriteAccessLevel(AccessLevel.Public);

                    // create a name for the schema
                    builder.SetSchemaName("SprinklerSchemaDataStorage");

                    // create a field to store the flow rate
                    builder.AddSimpleField("FlowRate", typeof(double)).SetUnitType(UnitType.UT_Piping_Flow);


                    // The finished schema allows public read and write access and has a single
                    // double field, FlowRate, with a piping-flow unit type.
                    schema = builder.Finish();

                    trans.Commit();
                }
                catch
                {
                    trans.RollBack();
                }
            }
            return schema;
        }

        /// <summary>
        /// Write Flow to sprinkler
        /// </summary>
        public static bool WriteFlowToSprinkler(Element elem, double flow)
        {
            bool succeeded = false;
            var doc = elem.Document;
            Transaction transaction = new Transaction(doc, "Save Flow of sprinkler");
            // The schema is obtained before this transaction starts, because creating it may need
            // a transaction of its own.
            var schema = GetOrCreateSprinklerFlowSchema(doc, guidOfSprinklerSchema, flow);
            // Writing goes ahead only when the schema exists and has the expected name; otherwise
            // false is returned and nothing is changed.
            if (schema != null && schema.SchemaName == "SprinklerSchemaDataStorage")
            {
                try
                {
                    transaction.Start();

                    Entity ent = new Entity(schema);

                    var field = schema.GetField("FlowRate");
                    // The flow is taken as litres per second and converted from that display unit
                    // when stored, so 1.5 is kept as 1.5 L/s.
                    ent.Set<double>(field, flow, DisplayUnitType.DUT_LITERS_PER_SECOND);
                    
                    // SetEntity replaces any entity of this schema already on the element, so a
                    // repeated run overwrites the flow.
                    elem.SetEntity(ent);

                    // Each sprinkler commits on its own. An exception rolls back only this write
                    // and returns false.
                    transaction.Commit();
                    succeeded = true;
                }
                catch { transaction.RollBack(); }

            }
            return succeeded;
        }

        /// <summary>
        /// 读取喷头水流量
        /// </summary>
        public static double ReadFlowFromSrpinkler(Element elem)
        {
            // Stays 0 when the schema is absent or has another name, when the element has no valid
            // entity, or when reading throws, so a stored zero looks the same as having no data.
            double flow = 0;
            var doc = elem.Document;

            var schema = Schema.Lookup(guidOfSprinklerSchema);

            if (schema != null && schema.SchemaName == "SprinklerSchemaDataStorage")
            {
                try
                {
                    var ent = elem.GetEntity(schema);
                    if (ent != null && ent.IsValid())
                    {
                        Field field;
                        field = schema.GetField("FlowRate");
                        flow = ent.Get<double>(field, DisplayUnitType.DUT_LITERS_PER_SECOND);
                    }
 
                }
                catch { }
            }
            return flow;
        }
    }

}
