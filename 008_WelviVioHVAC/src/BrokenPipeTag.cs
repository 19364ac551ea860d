/*
 * Lets the user repeatedly box-select pipes in the active view and draws a pair of detail arcs at
 * each pipe end that has no connection, marking the open end. Execute drives each round:
 * ChoosePipe fills the pipe list, GetBrokenCons maps every connector to its pipe's midpoint, and
 * CreatBrokenDetailCurve draws arcs for the open ends. A second transaction then restyles those
 * arcs through LineStyleHelper and groups each pair. Pressing Escape during picking cancels the
 * selection and ends the loop.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit;
using Autodesk.Revit.DB.Plumbing;
using Assist;
using WelviVio.Controls;
using Autodesk.Revit.UI.Events;
using WelviVio.HVAC;
using LineStyleHelpers;

namespace WelviVio.HVAC
{
    public class BrokenPipeTag
    {
        private Document m_doc;
        private UIDocument m_uidoc;
        private Selection m_sel;

        /// <summary>
        /// Refilled on every round by ChoosePipe and read by GetBrokenCons.
        /// </summary>
        private List<Autodesk.Revit.DB.Plumbing.Pipe> m_chosenPipe;

        /// <summary>
        /// Each connector of the chosen pipes, keyed to the midpoint of its own pipe's location
        /// curve, which gives the direction in which that end points.
        /// </summary>
        private Dictionary<Connector, XYZ> m_broken_dic_con_xyz;
        private Autodesk.Revit.DB.Transaction m_trans;
        /// <summary>
        /// One set per open connector, holding its two arcs; filled in the first transaction and
        /// restyled and grouped in the second.
        /// </summary>
        private List<ElementSet> m_dicail_set_groups;

        /// <summary>
        /// Ratio of the active view scale to 100, so 1:50 gives 0.5 and the drawn mark keeps the
        /// same printed size at any scale.
        /// </summary>
        private double m_scale;

        public BrokenPipeTag(Document doc)
        {
            m_chosenPipe = new List<Autodesk.Revit.DB.Plumbing.Pipe>();
            m_broken_dic_con_xyz = new Dictionary<Connector, XYZ>();
            m_dicail_set_groups = new List<ElementSet>();

            m_scale = 1;
            m_doc = doc;
            SetUp();
        }

        public void Execute()
        {
            // If no open end is found, continue jumps through finally, which rolls back the
            // still-started transaction before the next prompt.
            while (true)
            {
                try
                {
                    m_trans = new Autodesk.Revit.DB.Transaction(m_doc, "broken");
                    m_trans.Start();
                    ChoosePipe();
                    GetBrokenCons();
                    if (!CreatBrokenDetailCurve())
                    {
                        BelbeTec.Show("连接件未断开连接！");
                        continue;
                    }
                    m_trans.Commit();

                    m_trans = new Autodesk.Revit.DB.Transaction(m_doc, "detail");
                    m_trans.Start();
                    ChangeDetailCurveType();
                    CreatGroup();
                    m_trans.Commit();

                    // Any exception other than cancellation is swallowed and the user is simply
                    // prompted again.
                    m_doc.Regenerate();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException e)
                {
                    e.ToString();
                    break;
                }
                catch (Exception e)
                {
                    e.ToString();
                    continue;
                }
                finally
                {
                    if (m_trans != null)
                    {
                        // Rolls back whatever transaction a failed or skipped round left open, so
                        // the next round can start a new one.
                        if (m_trans.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Started || m_trans.GetStatus() == Autodesk.Revit.DB.TransactionStatus.Error)
                        {
                            m_trans.RollBack();
                        }
                    }
                }
            }
        }

        private void SetUp()
        {
            m_uidoc = new UIDocument(m_doc);
            m_sel = m_uidoc.Selection;
            m_scale = m_doc.ActiveView.Scale / 100.0;
        }


        private void ChoosePipe()
        {
            m_chosenPipe.Clear();
            IList<Autodesk.Revit.DB.Element> references;
            do
            {
                // An empty selection is not accepted; the prompt repeats until at least one
                // element is picked.
                references = m_sel.PickElementsByRectangle(new PipeFilter(), "框选风管");
            } while (references.Count == 0);


            foreach (Autodesk.Revit.DB.Element item in references)
            {
                m_chosenPipe.Add(item as Autodesk.Revit.DB.Plumbing.Pipe);
            }
        }

        private void GetBrokenCons()
        {
            m_broken_dic_con_xyz.Clear();

            ConnectorSetIterator csi = null;
            foreach (Autodesk.Revit.DB.Plumbing.Pipe item in m_chosenPipe)
            {
                // Midpoint of the pipe in 3D; only its X and Y are used later.
                XYZ xyz = ((item.Location as LocationCurve).Curve.GetEndPoint(0) + (item.Location as LocationCurve).Curve.GetEndPoint(1)) / 2;
                csi = item.ConnectorManager.Connectors.ForwardIterator();
                while (csi.MoveNext())
                {

                    Connector tempcon = csi.Current as Connector;
                    m_broken_dic_con_xyz.Add(tempcon, xyz);
                }
            }
        }

        private bool CreatBrokenDetailCurve()
        {
            bool isBroken = false;
            m_dicail_set_groups.Clear();
            foreach (var item in m_broken_dic_con_xyz)
            {
                // Only unconnected ends whose plan offset from the midpoint is nonzero qualify. A
                // vertical pipe has the same X and Y at both ends and its midpoint, so it is
                // skipped, which also keeps Normalize from getting a zero vector.
                if (!item.Key.IsConnected && !new XYZ(item.Key.Origin.X - item.Value.X, item.Key.Origin.Y - item.Value.Y, 0).IsZeroLength())
                {
                    m_dicail_set_groups.Add(ReturnElementSetByOneConAndOnxyz(item));
                    isBroken = true;

                }
            }
            return isBroken;
        }

        private ElementSet ReturnElementSetByOneConAndOnxyz(KeyValuePair<Connector, XYZ> item)
        {
            ElementSet elementSet = new ElementSet();
            Connector tempCon = item.Key;
            XYZ xyz1 = new XYZ(tempCon.Origin.X, tempCon.Origin.Y, 0);
            XYZ xyz2 = new XYZ(item.Value.X, item.Value.Y, 0);
            // Plan direction from the pipe midpoint out toward this end.
            XYZ dir1 = (xyz1 - xyz2).Normalize();
            XYZ center = xyz1;
            // Rotating by a quarter turn about -Z gives the horizontal perpendicular to the pipe
            // in plan.
            XYZ Crossdir = Transform.CreateRotation(new XYZ(0, 0, -1), Math.PI / 2).OfVector(dir1).Normalize();
            // Distances are written in millimetres, multiplied by m_scale and divided by 304.8 to
            // get Revit's feet. Each arc runs from the connector point to a point 100 mm to one
            // side and passes through a third point 50 mm to that side. At 1:100 the end point
            // lies about 0.328 ft away; the second arc mirrors the first on the other side.
            DetailCurve detailCurve1 = m_doc.CreatHYDetailCurve(Arc.Create(center, center + Crossdir * m_scale * 100 / 304.8, center + dir1 * (58 - Math.Sqrt(864)) * m_scale / 304.8 + Crossdir * 50 * m_scale / 304.8));
            DetailCurve detailCurve2 = m_doc.CreatHYDetailCurve(Arc.Create(center, center - Crossdir * m_scale * 100 / 304.8, center - dir1 * (58 - Math.Sqrt(864)) * m_scale / 304.8 - Crossdir * 50 * m_scale / 304.8));
            elementSet.Insert(detailCurve1);
            elementSet.Insert(detailCurve2);
            return elementSet;
        }

        private void CreatGroup()
        {
            foreach (var item in m_dicail_set_groups)
            {
                // Each arc pair becomes its own group, and the group is marked with
                // MarkType.PositionTag.
                AssociationMarkInfo.WriteMarkInfoToElement(RevitVersionFuncs.NewGroup(m_doc, item), MarkType.PositionTag);
            }
        }

        private void ChangeDetailCurveType()
        {
            /*创建线样式*/
            ElementId lin_style_id = null;
            foreach (ElementSet dc_es in m_dicail_set_groups)
            {
                foreach (DetailCurve dc in dc_es)
                {
                    // The style id is looked up once, from the first curve, and reused for every
                    // curve.
                    if (lin_style_id == null)
                        lin_style_id = LineStyleHelper.GetOrCreateLineStyle(m_doc, dc, "风管损坏报警");
                    using (SubTransaction decorator = new SubTransaction(m_doc))
                    {
                        decorator.Start();
                        // Assigning the graphics style parameter moves the curve onto the named
                        // line style.
                        dc.get_Parameter(BuiltInParameter.BUILDING_CURVE_GSTYLE).Set(lin_style_id);
                        decorator.Commit();
                    }
                    m_doc.Regenerate();

                }
            }
        }
    }

}

namespace LineStyleHelpers
{
    internal class LineStyleHelper
    {
        /// <summary>
        /// Searches the line styles the curve accepts for one named styleName. If none exists, it
        /// adds a Lines subcategory of that name with projection weight 1, regenerates and searches
        /// again. It returns null when the second search still finds nothing. It opens a
        /// SubTransaction, so the caller must already have a transaction started.
        /// </summary>
        public static ElementId GetOrCreateLineStyle(Document doc, DetailCurve detailCurve, string styleName)
        {

            ElementId lineStyleId = null;

            foreach (ElementId objectId in detailCurve.GetLineStyleIds())
            {
                Element element = doc.GetElement(objectId);

                if (element.Name == styleName)
                {
                    lineStyleId = element.Id;
                    break;
                }
            }

            if (lineStyleId == null)
            {
                using (SubTransaction subTransaction = new SubTransaction(doc))
                {
                    subTransaction.Start();
                    Category category = doc.Settings.Categories.get_Item(BuiltInCategory.OST_Lines);
                    doc.Settings.Categories.NewSubcategory(category, styleName).SetLineWeight(1, GraphicsStyleType.Projection);
                    subTransaction.Commit();
                }
                doc.Regenerate();

                foreach (ElementId objectId in detailCurve.GetLineStyleIds())
                {
                    Element element = doc.GetElement(objectId);

                    if (element.Name == styleName)
                    {
                        lineStyleId = element.Id;
                        break;
                    }
                }
            }

            return lineStyleId;
        }
    }
}
