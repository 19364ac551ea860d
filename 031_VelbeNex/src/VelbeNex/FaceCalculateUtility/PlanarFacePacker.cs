/*
 * Wraps one planar face of an element, maps its boundary loops onto the XoY plane with a per-face
 * transform, and keeps the resulting polygons and their summed area as EffectArea. AddNeighbour
 * pairs faces whose normals are opposite and whose edges touch. SubtractNeighbourPolygons then
 * intersects each unhandled pair, cuts the common region out of both, and flags the pair so it is
 * processed once. Copies made with the second constructor register as children of their source and
 * never lose area themselves; the source's UpdateEffectArea pulls in their neighbours before
 * recomputing. CheckSplitBox tests the face against a split box and can mark it covered.
 */
using Autodesk.Revit.DB;
using Geometry2;
using ZalreNor.Math;
using ZalreNor.TopologySuite;
using VelbeNex.CurveUtility;
using VelbeNex.RevitTopologySuite;
using VelbeNex.TransformUtility;
using VelbeNex.XYZUtility;
using PolygonOperations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelbeNex.FaceCalculateUtility
{
    public class PlanarFacePacker
    { 
        public PlanarFace ThisFace { get; private set; }

        //Mapped polygon on xoy,the plane is mapped according to the orientation of the proposed building line
        public List<RevitPolygonDataBean> ThisPolygon { get; private set; }

        //Element which faceinfo comes from
        public  BasePacker ThisBasePacker { get; set; }

        //Mapped face area
        public double EffectArea { get; private set; }

        private Transform TransformToXoY { get; set; }

        private List<XYZ> FaceVertices { get; set; }

        /// <summary>
        /// Each key is a facing, touching face. The value becomes true once the common region
        /// between the two has gone through SubtractCommonPolygons, which makes
        /// SubtractNeighbourPolygons skip that entry.
        /// </summary>
        private Dictionary<PlanarFacePacker, bool> m_neighbours 
            = new Dictionary<PlanarFacePacker, bool>();

        /// <summary>
        /// CheckSplitBox can set this to true but never clears it; only SetIsCovered can.
        /// </summary>
        private bool IsCovered { get; set; } = false;

        /// <summary>
        /// Null for a face built from a PlanarFace. The copy constructor points it at the source
        /// face, and a non-null value is what marks a packer as a child.
        /// </summary>
        private PlanarFacePacker Origin { get; set; } = null;

        /// <summary>
        /// A non-empty list is what makes UpdateEffectArea do any work.
        /// </summary>
        private List<PlanarFacePacker> m_children 
            = new List<PlanarFacePacker>();

        /// <summary>
        ///     key - target faceinfo   value - whether the point has been servered
        /// </summary>
        internal Dictionary<PlanarFacePacker, bool> GetNeighbours() { return m_neighbours; }

        void SetNeighbours(Dictionary<PlanarFacePacker, bool> value) { m_neighbours = value; }

        /// <summary>
        ///     The transform from Origion XYZ to face pedistlian XoYz xyz
        /// </summary>
        internal Transform GetTransform() { return TransformToXoY; }

        void SetTransform(Transform value) { TransformToXoY = value; }

        /// <summary>
        /// The first loop from GetEdgesAsCurveLoops is taken as the outer boundary and every other
        /// loop as a hole. SetTransform must run before the loops are mapped, since
        /// TransformCurveLoop reads GetTransform.
        /// </summary>
        internal PlanarFacePacker(PlanarFace inputFace, BasePacker inputElementPacker)
        {
            ThisFace = inputFace;
          ThisBasePacker = inputElementPacker;


          SetFaceVertices(GeometryUtility2.GetOuterBoundaryPoints(ThisFace));
          SetTransform(TransformUtilityMethod
                .CalculateTransformFromPlanarFaceToXoY(ThisFace));


          //Mapping polygon area on xoy plane
          List<CurveLoop> lstAllEdges = inputFace.GetEdgesAsCurveLoops().ToList();
            CurveLoop outEdge = lstAllEdges.First();
            lstAllEdges.Remove(outEdge);


          outEdge = TransformCurveLoop(outEdge, GetTransform());
            List<CurveLoop> lstInEdegs = new List<CurveLoop>();
            if (lstAllEdges.Count != 0)
            {
                foreach (CurveLoop eachloop in lstAllEdges)
                {
                    CurveLoop edge = TransformCurveLoop(eachloop, GetTransform());
                    lstInEdegs.Add(edge);
                }
            }
            else
            {
                // A face without holes hands the polygon a null hole list instead of an empty one.
                lstInEdegs = null;
            }


          RevitPolygonDataBean polygon = new RevitPolygonDataBean(outEdge, lstInEdegs, 3);
            this.ThisPolygon = new List<RevitPolygonDataBean>() { polygon };

            //Get effecjt area of this planarface
            this.EffectArea = polygon.Area.HasValue? polygon.Area.Value : 0;
        }

        /// <summary>
        /// The child adds itself to the source's children first. Its polygon is rebuilt from the
        /// same PlanarFace, so it starts from the full face outline rather than from the source's
        /// current, possibly already cut, polygons.
        /// </summary>
        internal PlanarFacePacker(PlanarFacePacker inputOrigion)
        {
            Origin = inputOrigion;
            inputOrigion.m_children.Add(this);

            ThisFace = inputOrigion.ThisFace;
            ThisBasePacker = inputOrigion.ThisBasePacker;

          SetFaceVertices(GeometryUtility2.GetOuterBoundaryPoints(ThisFace));
          SetTransform(TransformUtilityMethod
                .CalculateTransformFromPlanarFaceToXoY(ThisFace));

          
            List<CurveLoop> lstAllEdges = ThisFace.GetEdgesAsCurveLoops().ToList();
            CurveLoop outEdge = lstAllEdges.First();
            lstAllEdges.Remove(outEdge);


          outEdge = TransformCurveLoop(outEdge, GetTransform());

          // Unlike the first constructor, a face with no holes gets an empty hole list here.
          List<CurveLoop> lstInEdegs = new List<CurveLoop>();
            foreach (CurveLoop eachloop in lstAllEdges)
            {
                CurveLoop edge = TransformCurveLoop(eachloop, GetTransform());
                lstInEdegs.Add(edge);
            }

          RevitPolygonDataBean polygon = new RevitPolygonDataBean(outEdge, lstInEdegs, 3);
            this.ThisPolygon = new List<RevitPolygonDataBean>() { polygon };
            this.EffectArea = polygon.Area.HasValue? polygon.Area.Value : 0;
        }

        internal bool HasChildren() { return m_children.Count != 0; }


        /// <summary>
        /// IsCovered is set only when the projected centre lies in the box and the face also
        /// touches the box boundary.
        /// </summary>
        internal bool CheckSplitBox(SplitBoxPacker a)
        {
            bool b = IsProjectedCenterInBox(a);
            if (b && TouchesBoxBoundary(a)) { IsCovered = true; }
            return b;
        }


        /// <summary>
        /// For each neighbour still flagged false, every intersection between this face's polygons
        /// and the neighbour's is gathered first; only then is that set cut from both faces, so
        /// both subtract the same region. Example: A and B are flagged false both ways. A's pass
        /// finds common C, removes C from A and sets A[B] to true, then removes C from B and sets
        /// B[A] to true. B's own pass later skips A.
        /// </summary>
        internal void SubtractNeighbourPolygons()
        {
            for (int i = 0; i < GetNeighbours().Count; i++)
            {
                KeyValuePair<PlanarFacePacker, bool> eachItem = GetNeighbours().ElementAt(i);
                if (eachItem.Value == false)
                {

                    List<RevitPolygonDataBean> inCommonPolygons = new List<RevitPolygonDataBean>();
                    foreach (RevitPolygonDataBean eachithispoly in ThisPolygon)
                    {
                        foreach (RevitPolygonDataBean eachitemthatpoly
                            in eachItem.Key.ThisPolygon)
                        {
                            List<RevitPolygonDataBean> poly = 
                                PolygonBooleanHelper.Intersect(eachithispoly, eachitemthatpoly);
                            if (poly.Count != 0) inCommonPolygons.AddRange(poly);
                        }
                    }
                    SubtractCommonPolygons(eachItem.Key, inCommonPolygons);
                    eachItem.Key.SubtractCommonPolygons(this, inCommonPolygons);
                }
            }
        }


        /// <summary>
        ///     Refresh the face area from boolean difference calculation result
        /// </summary>
        internal void UpdateEffectArea()
        {
            // Only a face with children recomputes; other faces keep their current EffectArea.
            if (this.HasChildren())
            {
                foreach (PlanarFacePacker eachChildExternalFace in m_children)
                {
                    foreach (KeyValuePair<PlanarFacePacker, bool> eachitem 
                        in eachChildExternalFace.GetNeighbours())
                    {
                        // A neighbour that is itself a child is replaced by its source before
                        // being added, and entries already present keep their flags.
                        PlanarFacePacker addtarget = eachitem.Key.GetOrigin() == null ? 
                            eachitem.Key : eachitem.Key.GetOrigin();
                        if (!this.GetNeighbours().ContainsKey(addtarget))
                        {
                            this.GetNeighbours().Add(addtarget, false);
                        }
                    }
                }

                // Runs after the merge, so neighbours taken over from the children are cut too.
                this.SubtractNeighbourPolygons();

                //Restore area
                double restoreArea = 0;
                for (int j = 0; j < this.ThisPolygon.Count; j++)
                {
                    var curPolygon = ThisPolygon[j];

                    double curArea = curPolygon.Area.HasValue == true ? curPolygon.Area.Value : 0;
                    restoreArea += curArea;
                }

                EffectArea = restoreArea;
            }
        }


      /// <summary>
      ///     Register the target face as a neighbour when it faces this face and touches it
      /// </summary>
      internal void AddNeighbour(PlanarFacePacker a)
        {
            // Registration is mutual: an accepted face is entered in each other's dictionary with
            // a false flag, and an existing entry is left untouched.
            if (a == null) return;
            if (!IsFacingAdjacent(a)) return;
          
            // If a child of a (compared by reference) is already a neighbour, a itself is not
            // added.
            foreach (var eachitemprewhether in this.GetNeighbours())
            {
                if (eachitemprewhether.Key.GetOrigin() != null
                    // return if the target is the one who is updated
                    && (object)eachitemprewhether.Key.GetOrigin() == (object)a) return;
            }

            if (!this.GetNeighbours().ContainsKey(a)) 
                this.GetNeighbours().Add(a, false);
            if (!a.GetNeighbours().ContainsKey(this)) 
                a.GetNeighbours().Add(this, false);
        }

        /// <summary>
        /// True only when the normals are opposite within IsAlmostEqualTo's tolerance and
        /// GetEdgeDistance returns something other than -1 that is at most 1e-10.
        /// </summary>
        private bool IsFacingAdjacent(PlanarFacePacker a)
        {
            if (this.ThisFace.FaceNormal.IsAlmostEqualTo(-a.ThisFace.FaceNormal))
            {
                double distance = GeometryUtility2.GetEdgeDistance(ThisFace, a.ThisFace);
                if (distance != -1 && 
                    distance.Lessthan_Or_Equal(1e-10)) 
                { return true; }
            }
            return false;
        }

        private void SubtractCommonPolygons(
            PlanarFacePacker targetFaceInfo, 
            List<RevitPolygonDataBean> targetExternalFaces)
        { 
            // A child is never cut; it only records that the pair has been handled.
            if (this.GetOrigin() != null) 
            { 
                //childfaceinfocanot be splitted,mark the effectice value as true 
                this.GetNeighbours()[targetFaceInfo] = true; 
                return; 
            }

            List<RevitPolygonDataBean> resultUnionExtEdges = 
                new List<RevitPolygonDataBean>();
            // Each polygon is cut by every common region in turn, and the parts left after one
            // region feed the next. Example: cutting P by R1 gives P1 and P2; R2 touches only P2
            // and covers it, so P2 is dropped, P1 is kept, and P ends as just P1.
            for (int i = 0; i < ThisPolygon.Count; i++)
            {
                List<RevitPolygonDataBean> remainParts = 
                    new List<RevitPolygonDataBean>() { ThisPolygon[i] };
                foreach (RevitPolygonDataBean newExtFace in targetExternalFaces)
                {
                    List<RevitPolygonDataBean> nextParts = new List<RevitPolygonDataBean>();
                    foreach (RevitPolygonDataBean eachPart in remainParts)
                    {
                        // A part the region does not touch is kept as it is (Subtract gives
                        // nothing for it).
                        if (!PolygonBooleanHelper.IsRelated(eachPart, newExtFace)) { nextParts.Add(eachPart); continue; }
                        List<RevitPolygonDataBean> polys = 
                            PolygonBooleanHelper.Subtract(eachPart, newExtFace);
                        // When the difference is empty the part is fully covered and is dropped.
                        if (polys.Count != 0) nextParts.AddRange(polys);
                    }
                    remainParts = nextParts;
                }
                resultUnionExtEdges.AddRange(remainParts);
            }

            // If nothing came out, the face is wholly covered and its polygons are cleared.
            this.ThisPolygon = resultUnionExtEdges;
            // A missing area value counts as 0.
            this.EffectArea = this.ThisPolygon.Sum(p => p.Area.HasValue ? p.Area.Value : 0);

            this.GetNeighbours()[targetFaceInfo] = true;
        }

        private bool IsProjectedCenterInBox(SplitBoxPacker a)
        {
            // The box centre is the midpoint of MinPoint and MaxPoint; for Min (0,0,0) and Max
            // (10,10,3) it is (5,5,1.5).
            XYZ middlePoint = a.MaxPoint.Add(a.MinPoint).Divide(2);
            XYZ projectPoint = new XYZ();

            // Face.Project gives null when the point doesn't project onto the face. The fallback
            // then takes the nearest of the centre's projections onto every edge curve of every
            // loop.
            var value = this.ThisFace.Project(middlePoint);
            if (value != null) projectPoint = value.XYZPoint;
            else
            {
                List<XYZ> _ = new List<XYZ>();
                List<CurveLoop> allloops = this.ThisFace.GetEdgesAsCurveLoops().ToList();
                foreach (CurveLoop loop in allloops)
                {
                    List<Curve> linesloop = loop.ToList();
                    foreach (Curve eachtarget in linesloop)
                    {
                        XYZ clos = eachtarget.Project(middlePoint).XYZPoint;
                        _.Add(clos);
                    }
                }
                projectPoint = _.OrderBy(
                    e => e.DistanceTo(middlePoint)).ToList().First();
            }

            if (projectPoint == null) return false;

            // The point must lie inside the box on all three axes, bounds included through the
            // tolerant comparisons, and the first failing axis returns false. With the box above,
            // a projection of (5,0,1.5) passes every check.
            bool lowerz = projectPoint.Z.Greaterthan_Or_Equal(a.MinPoint.Z);
            bool higherz = projectPoint.Z.Lessthan_Or_Equal(a.MaxPoint.Z);
            if (!lowerz || !higherz) return false;

            bool lowerx = projectPoint.X.Greaterthan_Or_Equal(a.MinPoint.X);
            bool higherx = projectPoint.X.Lessthan_Or_Equal(a.MaxPoint.X);
            if (!lowerx || !higherx) return false;

            bool lowery = projectPoint.Y.Greaterthan_Or_Equal(a.MinPoint.Y);
            bool highery = projectPoint.Y.Lessthan_Or_Equal(a.MaxPoint.Y);
            if (!lowery || !highery) return false;

            return true;
        }


        private bool TouchesBoxBoundary(SplitBoxPacker a)
        {
            // For a horizontal face the test uses height only. It is true when the highest vertex
            // matches the box top, or the lowest vertex matches the box bottom, within 1e-10.
            if (this.ThisFace.FaceNormal.IsAlmostEqualTo(XYZ.BasisZ) ||
                this.ThisFace.FaceNormal.IsAlmostEqualTo(-XYZ.BasisZ))
            {
                List<XYZ> orderzpointsOtherInfo = this.GetFaceVertices()
                    .OrderBy(e => e.Z).ToList();
                bool a1 = Math.Abs(orderzpointsOtherInfo.Last().Z -
                     a.MaxPoint.Z).Lessthan_Or_Equal(1e-10);
                bool a2 = Math.Abs(orderzpointsOtherInfo.First().Z -
                     a.MinPoint.Z).Lessthan_Or_Equal(1e-10);

                return a2 | a1;
            }
            else
            {
                // Each outer-boundary vertex is mapped with this face's XoY transform and
                // projected onto each line in LstBoundary. The first vertex within 1e-10 of a line
                // gives true.
                foreach (XYZ eachitem in this.GetFaceVertices())
                {
                    XYZ trfinfo = eachitem.TransformPoint(this.GetTransform());

                    foreach (Line eachline in a.LstBoundary)
                    {
                        var resit = eachline.Project(trfinfo);
                        if (resit.XYZPoint.DistanceTo(trfinfo).
                            Lessthan_Or_Equal(1e-10)) return true;
                    }
                }


                return false;
            }
        }

        /// <summary>
        /// Returns a new loop of transformed copies and leaves the input loop as it was.
        /// </summary>
        private CurveLoop TransformCurveLoop(CurveLoop a, Transform b)
        {
            List<Curve> _ = new List<Curve>();
            foreach (Curve eachitem in a)
            {
                Curve trf = eachitem.CreateTransformed(b);
                _.Add(trf);
            }
            return CurveLoop.Create(_);
        }

      internal List<XYZ> GetFaceVertices() { return FaceVertices; }

      private void SetFaceVertices(List<XYZ> b) { FaceVertices = b; }

      internal PlanarFacePacker GetOrigin() { return Origin; }

      void SetOrigin(PlanarFacePacker value) { Origin = value; }

      internal bool GetIsCovered() { return IsCovered; }

      internal void SetIsCovered(bool value) { IsCovered = value; }
    }
}
