/*
 * Collects the planar faces of a set of Revit elements and runs them through grouped runners.
 * ElementFaceCalculateManager builds one ElementPacker per distinct element. Each packer walks the
 * element's geometry, including nested instances, and wraps every face returned for each solid it
 * finds in a PlanarFacePacker. Together those wrappers form the shared input list. Calculate then
 * has a FaceGroupHandler, built from the packers and the per-axis counts, split the faces into
 * runners. It starts them, waits until all are finished, runs one more runner over the covered
 * faces and finally updates each face's effect area.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using Runners;
using Geometry2;

namespace VelbeNex.FaceCalculateUtility
{
    public abstract class BaseCalculateManager
    {
        protected List<PlanarFacePacker> m_lstAllInputFace;
        protected FaceGroupHandler m_useFaceGroupHandler;
        internal List<PlanarFaceRunner> FaceGroups;

        protected List<PlanarFacePacker> LstAllInputFace { get { return m_lstAllInputFace; } set { m_lstAllInputFace = value; } }

        /// <summary>
        /// LstAllInputFace and m_useFaceGroupHandler must already be set, as the derived
        /// constructor does. The effect-area pass at the end runs only after the wait loop sees
        /// every grouped runner finished.
        /// </summary>
        public void Calculate()
        {
            FaceGroups = m_useFaceGroupHandler.GroupFacesIntoRunners(LstAllInputFace);

            foreach (var v in FaceGroups)
            {
                v.Start();
            }

            var ifFinish = false;

            // Polls without sleeping. The flag starts true on each pass and is ANDed with every
            // runner's state, so one unfinished runner forces another pass.
            while (!ifFinish)
            {
                ifFinish = true;

                foreach (var v in FaceGroups)
                {
                    ifFinish &= v.IsFinished();
                }
            }

            // A further runner over only the faces that report being covered, started once all
            // grouped runners are done.
            var lastGroup = new PlanarFaceRunner(LstAllInputFace.Where(p => p.GetIsCovered()).ToList(), false);
            lastGroup.Start();

            foreach (var v in LstAllInputFace)
            {
                v.UpdateEffectArea();
            }
        }

        /// <summary>
        /// Raises a zero count to 1 and leaves any other value unchanged; for example 0 becomes 1
        /// and 4 stays 4.
        /// </summary>
        internal static void EnsureNonZero(ref uint a)
        {
            if (a == 0)
            {
                a = 1;
            }
        }
    }

    public abstract class BasePacker
    {
        private List<PlanarFacePacker> m_lstFace;

        public List<PlanarFacePacker> ThisLstFace { get { return m_lstFace; } set { m_lstFace = value; } }

        protected static List<PlanarFace> GetSolidPlanarFace(Solid solid)
        {
            return GeometryUtility2.GetPlanarFaces(solid);
        }

        protected BasePacker()
        {
            ThisLstFace = new List<PlanarFacePacker>();
        }
    }
    public class ElementPacker : BasePacker
    {
        private Element m_thisElement;

        public Element ThisElement { get { return m_thisElement; } private set { m_thisElement = value; } }
        /// <summary>
        /// Faces are gathered once, at construction, and each wrapper is given a reference back to
        /// this packer.
        /// </summary>
        internal ElementPacker(Element input)
        {
            ThisElement = input;

            foreach (var v in GetAllPlanarFaces())
            {
                ThisLstFace.Add(new PlanarFacePacker(v, this));
            }
        }

        private List<PlanarFace> GetAllPlanarFaces()
        {
            List<PlanarFace> retLst = new List<PlanarFace>();

            var solidList = new List<Solid>();
            // Default Options are passed to get_Geometry.
            Options op = new Options();
            var ge = ThisElement.get_Geometry(op);
            SlolidSearch(ge, ref solidList);

            foreach (var v in solidList)
            {
                retLst.AddRange(GetSolidPlanarFace(v));
            }

            return retLst;
        }

        /// <summary>
        /// Recursively collects solids while carrying the combined transform of the enclosing
        /// instances. Top-level solids, where trf is null, are added untransformed.
        /// </summary>
        private void SlolidSearch(GeometryElement geometryElement, ref List<Solid> solidList, Transform trf = null)
        {
            foreach (GeometryObject obj in geometryElement)
            {
                if (null != (obj as Solid))
                {
                    Solid solid = obj as Solid;
                    if (trf != null)
                    {
                        solid = SolidUtils.CreateTransformed(solid, trf);
                    }
                    solidList.Add(solid);
                }
                else if (null != (obj as GeometryInstance))
                {
                    var ginstance = obj as GeometryInstance;
                    Transform trf2 = ginstance.Transform;
                    if (trf != null)
                    {
                        // Composes the outer transform with this instance's own, so solids nested
                        // two or more levels deep are mapped through every enclosing transform.
                        trf2 = trf.Multiply(trf2);
                    }
                    var geometryElement2 = ginstance.SymbolGeometry;
                    SlolidSearch(geometryElement2, ref solidList, trf2);
                }
            }
        }
    }

    public class ElementFaceCalculateManager : BaseCalculateManager
    {
        private List<ElementPacker> m_LstElementPacker;
        public List<ElementPacker> LstElementPacker { get { return m_LstElementPacker; } private set { m_LstElementPacker = value; } }

        public ElementFaceCalculateManager(List<Element> inputElement, uint nXDirectionNumber = 1, uint nYDirectionNumber = 1, uint nZDirectionNumber = 1)
        {
            if (inputElement == null)
            {
                inputElement = new List<Element>();
            }
            // Duplicate entries are dropped so that no element's faces are gathered twice.
            inputElement = inputElement.Distinct().ToList();

            LstElementPacker = inputElement.Select(p => new ElementPacker(p)).ToList();
            LstAllInputFace = new List<PlanarFacePacker>();
            foreach (var v in LstElementPacker)
            {
                LstAllInputFace.AddRange(v.ThisLstFace);
            }

            // Zero counts are raised to 1, so the handler never receives 0 for any axis.
            EnsureNonZero(ref nXDirectionNumber);
            EnsureNonZero(ref nYDirectionNumber);
            EnsureNonZero(ref nZDirectionNumber);

            m_useFaceGroupHandler = new FaceGroupHandler(LstElementPacker.Cast<BasePacker>().ToList(), (int)nXDirectionNumber, (int)nYDirectionNumber, (int)nZDirectionNumber);
        }
    }
}
