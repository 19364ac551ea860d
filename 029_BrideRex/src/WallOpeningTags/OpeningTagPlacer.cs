/*
 * Places dimension lines and a text label around an opening family instance in a plan view.
 * PlaceTags opens one transaction and picks one of two paths on a form flag: PlaceTagsFromCurves
 * dimensions from the opening's anchor point to the nearest group of boundary curves, and
 * PlaceTagsFromWalls dimensions to the nearest pair of wall curves. Both paths read the instance's
 * location point and move it through the link transform when the host sits in a linked model.
 * CurveIntersectsOpening and FlattenCurves support the curve path, and AddOpeningLabel runs after
 * the dimensions only for mode 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using WelviVio.Revit;
using WelviVio.LIB;
using Autodesk.Revit.UI;

namespace WallOpeningTags
{
    class OpeningTagPlacer : OpeningWallGeometry.OpeningProjector
    {
        // 围绕开洞
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void PlaceTags(
                             ElementModels.HostElementLink o,
                             Autodesk.Revit.DB.ViewPlan s,
                             System.Collections.Generic.Dictionary<XYZ, BrideRex.DataWall> t,
                             System.Collections.Generic.Dictionary<XYZ, System.Collections.Generic.List<Curve>> u,
                             Document v, int w)
        {
            // RevitDocument is set first because the transaction and the inherited drawing helpers
            // that follow use it.
            RevitDocument = v;

            // The transaction's name comes from resource string 0. Every element created below is
            // inside it.
            Autodesk.Revit.DB.Transaction
            x = new Autodesk.Revit.DB.Transaction(RevitDocument, ResourceStrings.StringLookup.GetString(0));
            try
            {
                x.Start();
                // The form flag chooses the data source, so only one of the two dictionaries
                // passed in is read on each call.
                if (BrideRex.OpeningViewDataSetForm.BRadSelGrid)
                {
                    PlaceTagsFromCurves(o, s, u);

                }
                else
                {
                    PlaceTagsFromWalls(o, s, t);
                }
                // The label is added only when w equals 4. Any other value produces dimensions
                // alone.
                if (w == 4)
                {
                    AddOpeningLabel(o, s, w);
                }
                x.Commit();
            }
            catch (System.Exception)
            {
                // Any exception undoes everything created in this call and is not rethrown, so the
                // caller sees no error and the view is left unchanged.
                x.RollBack();
            }
        }
        /// <summary>
        /// 4面围成 开洞
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool PlaceTagsFromCurves(ElementModels.HostElementLink o, Autodesk.Revit.DB.ViewPlan s, Dictionary<XYZ, List<Curve>> t)
        {

            // The holder object carries the opening's point, in host-model coordinates, through
            // the rest of this method.
            AnchorPointContext u = new AnchorPointContext();//开洞点。
            u.AnchorPoint = null;

            Autodesk.Revit.DB.FamilyInstance v = o.HostElement as Autodesk.Revit.DB.FamilyInstance;
            LocationPoint w = v.Location as LocationPoint;

            Transform x = null;
            // For a linked host, the link transform maps the location point into the current
            // document's coordinates. The same transform is later passed to
            // CurveIntersectsOpening.
            if (o.LinkInstance != null)
            {
                x = (o.LinkInstance as Instance).GetTransform();
                u.AnchorPoint = x.OfPoint(w.Point);
            }
            else
            {
                u.AnchorPoint = w.Point;
            }

            XYZ y = null;
            System.Collections.Generic.List<Curve> z = null;

            // Entries are ordered by the distance from their key to the anchor, so the first entry
            // is the curve group nearest the opening.
            t = t.OrderBy<KeyValuePair<XYZ, List<Curve>>, double>(o1 => o1.Key.DistanceTo(u.AnchorPoint)).ToDictionary(c => c.Key, c => c.Value);

            if (t.Count > 0)
            {
                y = t.ElementAt(0).Key;
                z = t.ElementAt(0).Value;
            }
            else
            {
                return false;
            }

            List<Curve> aa = new List<Curve>();


            // Projections are taken on copies of the curves and key lowered to the anchor's
            // height, so the dimension points share the anchor's Z.
            FlattenCurves(ref y, z, ref aa, u.AnchorPoint);

            // Only the first two curves of the nearest group are tested, so the group must hold at
            // least two curves.
            bool ab = CurveIntersectsOpening(z[0], v, x);
            bool ac = CurveIntersectsOpening(z[1], v, x);

            // If neither curve crosses the opening, two dimensions run from each curve's
            // GetProject point to the anchor. Each dimension's direction is the unit vector from
            // the group key to that point.
            if (ab == false && ac == false)
            {
                Curve ad = aa[0];
                Curve ae = aa[1];
                XYZ af = new HYCurve(ad).GetProject(u.AnchorPoint, false);
                XYZ ag = new HYCurve(ae).GetProject(u.AnchorPoint, false);

                XYZ ah = af.Subtract(y).Normalize();
                XYZ ai = ag.Subtract(y).Normalize();

                Line aj = Line.CreateBound(af, u.AnchorPoint);
                DrawDimension(af, u.AnchorPoint, ah, s, aj, false);
                Line
                ak = Line.CreateBound(u.AnchorPoint, ag);
                DrawDimension(u.AnchorPoint, ag, ai, s, ak, false);

            }
            // If exactly one curve crosses the opening, the flattened curves are tested again to
            // pick the one that does not cross. Only that curve gets a dimension, measured along
            // its own line direction.
            if (ab == true && ac == false || ab == false && ac == true)
            {
                Curve al = null;
                Curve am = null;
                if (CurveIntersectsOpening(aa[0], v, x))
                {
                    al = aa[1];
                    am = aa[0];
                }
                if (CurveIntersectsOpening(aa[1], v, x))
                {
                    al = aa[0];
                    am = aa[1];
                }

                XYZ an = new HYCurve(al).GetProject(u.AnchorPoint, false);
                XYZ
                ao = new HYCurve(am).GetProject(u.AnchorPoint, false);

                XYZ
                ap = (al as Line).Direction.Normalize();

                Line
                aq = Line.CreateBound(an, u.AnchorPoint);
                DrawDimension(an, u.AnchorPoint, ap, s, aq, false);
            }
            // When both curves cross the opening, nothing is drawn and false is returned.
            if (ab == true && ac == true)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 3面围成 开洞
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private bool PlaceTagsFromWalls(ElementModels.HostElementLink o, Autodesk.Revit.DB.ViewPlan s, System.Collections.Generic.Dictionary<XYZ, BrideRex.DataWall> t)
        {
            WallAnchorContext u = new WallAnchorContext();//族坐标点

            u.WallAnchorPoint = null;
            Autodesk.Revit.DB.FamilyInstance v = o.HostElement as Autodesk.Revit.DB.FamilyInstance;
            LocationPoint w = v.Location as LocationPoint;

            if (o.LinkInstance != null)
            {
                Transform linkTransform = (o.LinkInstance as Instance).GetTransform();
                u.WallAnchorPoint = linkTransform.OfPoint(w.Point);
            }
            else
            {
                u.WallAnchorPoint = w.Point;
            }
            BrideRex.DataWall ig = null;

            // The same nearest-first ordering as the curve path is used, here keyed on wall data.
            t = t.OrderBy<KeyValuePair<XYZ, BrideRex.DataWall>, double>(o1 => o1.Key.DistanceTo(u.WallAnchorPoint)).ToDictionary(c => c.Key, c => c.Value);

            if (t.Count > 0)
            {
                ig = t.ElementAt(0).Value;
                XYZ ih = t.ElementAt(0).Key;

            }
            else
            {
                return false;
            }
            double
            ii = ig.dFirstWallWidth;
            // Each wall's dimension point is moved from the GetProject point on its curve toward
            // the anchor by half that wall's width. For example, with a 200 mm wide wall it moves
            // 100 mm, which reaches the wall face nearer the opening rather than its centre line.
            XYZ ij = new ObmeMex(ig.curvrFirst as Line).GetProject(u.WallAnchorPoint);
            XYZ
            ik = u.WallAnchorPoint.Subtract(ij).Normalize();
            XYZ il = ij.Add(ik * 0.5 * ii);


            double im = ig.dSecondWallWidth;

            XYZ
            io = new ObmeMex(ig.curveSecond as Line).GetProject(u.WallAnchorPoint);
            XYZ ip = u.WallAnchorPoint.Subtract(io).Normalize();
            XYZ iq = io.Add(ip * 0.5 * im);



            // Two dimensions are drawn from the anchor, one to each offset wall point.
            Line ir = Line.CreateBound(u.WallAnchorPoint, il);
            DrawDimension(u.WallAnchorPoint, il, ip, s, ir, false);
            Line is2 = Line.CreateBound(iq, u.WallAnchorPoint);
            DrawDimension(u.WallAnchorPoint, iq, ik, s, is2, false);

            return true;
        }

        /// <summary>
        /// 四面围成开洞标注
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void AddOpeningLabel(
                              ElementModels.HostElementLink o,
                              Autodesk.Revit.DB.ViewPlan s, int t)
        {
            XYZ u = null;
            // The label is anchored at the opening's location point, moved through the link
            // transform when the host is linked.
            LocationPoint v = (o.HostElement as Autodesk.Revit.DB.FamilyInstance).Location as LocationPoint;
            if (o.LinkInstance != null)
            {
                u = (o.LinkInstance as Instance).GetTransform().OfPoint(v.Point);
            }
            else
            {
                u = v.Point;
            }
            String w = null;
            String x = null;
            GetOpeningLabelText(o, t, ref w, ref x);

            XYZ y = u;
            // The label's second point sits 800 mm along +X and 400 mm along −Y from the anchor,
            // with both distances converted by mmToFeet. Z is unchanged.
            XYZ z = new XYZ(y.X + WelviVio.LIB.NumbericTools.mmToFeet(800d), y.Y - WelviVio.LIB.NumbericTools.mmToFeet(400d), y.Z);

            // The argument order matters. x receives the fixed resource text, and w receives the
            // size text that GetOpeningLabelText builds.
            DrawOpeningLabels(y, z, x, w, s);

        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void GetOpeningLabelText(ElementModels.HostElementLink o, int s, ref string t, ref string u)
        {
            Autodesk.Revit.DB.FamilyInstance v = o.HostElement as Autodesk.Revit.DB.FamilyInstance;

            double w = 0;
            double x = 0;

            // The two parameters are looked up by resource names 222 and 230. The same strings are
            // reused as prefixes in the label text.
            Parameter y = FindParameter(v, ResourceStrings.StringLookup.GetString(222));
            Parameter z = FindParameter(v, ResourceStrings.StringLookup.GetString(230));

            // A parameter that is not found leaves its value at 0, so the text then ends in "0".
            if (y != null)
            {
                w = WelviVio.LIB.NumbericTools.feetTomm(y.AsDouble());
            }
            if (z != null)
            {
                x = WelviVio.LIB.NumbericTools.feetTomm(z.AsDouble());
            }

            // Convert.ToInt32 rounds the millimetre value to the nearest whole number. For
            // example, 2.5 ft becomes 762 mm and gives the text "762" after the prefix.
            string aa = ResourceStrings.StringLookup.GetString(222) + System.Convert.ToInt32(w).ToString();
            string ab = ResourceStrings.StringLookup.GetString(230) + System.Convert.ToInt32(x).ToString();


            System.String
            ac = v.Symbol.Family.Name.ToString();
            u = ResourceStrings.StringLookup.GetString(238);
            // t joins the two size texts with resource string 248 between them, and u is always
            // resource string 238.
            t = aa + ResourceStrings.StringLookup.GetString(248) + ab;
        }
        /// <summary>
        /// 获取
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool TryGetFaceCurves(Autodesk.Revit.DB.Face o, ref System.Collections.Generic.List<Curve> s)
        {
            // Edges from every non-empty loop are appended to s in loop order. Existing items in s
            // are kept, so callers should pass an empty list.
            Autodesk.Revit.DB.EdgeArrayArray t = o.EdgeLoops;

            if (t.Size < 1)
            {
                return false;
            }

            foreach (Autodesk.Revit.DB.EdgeArray v in t)
            {
                if (v.Size >= 1)
                {
                    foreach (Autodesk.Revit.DB.Edge z in v)
                    {
                        Curve x = z.AsCurve();
                        s.Add(x);
                    }
                }
            }

            // A face whose loops yield no edges returns false, just like a face with no loops at
            // all.
            if (s.Count < 1)
            {
                return false;
            }

            return true;
        }
        /// <summary>
        /// 简单线是否和几何体相交
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool CurveIntersectsOpening(Autodesk.Revit.DB.Curve o, Autodesk.Revit.DB.FamilyInstance s, Transform t)
        {

            Transform u = s.GetTransform();

            System.Collections.Generic.List<Autodesk.Revit.DB.Face> v = new System.Collections.Generic.List<Autodesk.Revit.DB.Face>();
            // Faces are gathered through the geometry helper using BasisZ as the normal argument,
            // and the last face in the resulting list is the one tested.
            Geometry2.GeometryHelper.CollectFacesByNormal(s, ref v, Autodesk.Revit.DB.XYZ.BasisZ, null);
            v.OrderBy<Face, double>(o1 => -o1.Area);

            if (v.Count < 1)
            {
                return false;
            }

            Autodesk.Revit.DB.Face w = v[v.Count - 1];

            List<Curve> x = new List<Curve>();
            if (!TryGetFaceCurves(w, ref x))
            {
                return false;
            }

            // Without a link transform, each face edge is moved only by the instance transform.
            // With one, it is then moved by the link transform too, so the edge ends up in the
            // same coordinates as curve o.
            if (t == null)
            {
                List<XYZ> y = null;
                foreach (Curve aa in x)
                {
                    Curve ab = aa.CreateTransformed(u);

                    // The test line keeps o's X and Y but takes each Z from the transformed edge's
                    // endpoints, so it lies at the edge's height and a plan-view crossing can
                    // register as an intersection.
                    Line
                    ac = Line.CreateBound(
                                          new XYZ(o.GetEndPoint(0).X, o.GetEndPoint(0).Y, ab.GetEndPoint(0).Z),
                                          new XYZ(o.GetEndPoint(1).X, o.GetEndPoint(1).Y, ab.GetEndPoint(1).Z));
                    HYCurve
                    ad = new HYCurve(ac);
                    y = ad.IntersectionAllPoint(ab);
                    // The first edge with any intersection point ends the search with true.
                    if (y.Count > 0)
                    {
                        return true;
                    }
                }
            }
            else
            {
                foreach (Curve ae in x)
                {
                    Curve af = ae.CreateTransformed(u);
                    Curve
                    ag = af.CreateTransformed(t);

                    Line
                    ah = Line.CreateBound(
                                          new XYZ(o.GetEndPoint(0).X, o.GetEndPoint(0).Y, ag.GetEndPoint(0).Z),
                                          new XYZ(o.GetEndPoint(1).X, o.GetEndPoint(1).Y, ag.GetEndPoint(1).Z));

                    HYCurve
                    ai = new HYCurve(ah);
                    System.Collections.Generic.List<Autodesk.Revit.DB.XYZ> aj = ai.IntersectionAllPoint(ag);
                    if (aj.Count > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void FlattenCurves(ref XYZ o, System.Collections.Generic.List<Curve> s, ref System.Collections.Generic.List<Curve> t, XYZ u)
        {
            // Every output point takes u's Z. Each curve is replaced by the straight line between
            // its endpoints, so an arc becomes its chord, and Line.CreateBound needs the two
            // endpoints to be distinct in plan.
            o = new XYZ(o.X, o.Y, u.Z);
            foreach (Curve w in s)
            {
                XYZ x = new XYZ(w.GetEndPoint(0).X, w.GetEndPoint(0).Y, u.Z);
                XYZ
                y = new XYZ(w.GetEndPoint(1).X, w.GetEndPoint(1).Y, u.Z);

                Line z = Line.CreateBound(x, y);
                t.Add(z);
            }
        }

        /// <summary>
        /// Holds the opening's anchor point for PlaceTagsFromCurves.
        /// </summary>
        private sealed class AnchorPointContext
        {
            public XYZ AnchorPoint;
        }

        /// <summary>
        /// Holds the opening's anchor point for PlaceTagsFromWalls.
        /// </summary>
        private sealed class WallAnchorContext
        {
            public XYZ WallAnchorPoint;
        }

    }
}
