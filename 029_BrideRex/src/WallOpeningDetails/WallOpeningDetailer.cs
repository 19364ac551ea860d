/*
 * Draws 2D opening detail annotations into a plan view inside one Revit transaction.
 * CreateOpeningDetail stores the document, level list, host element and opening list in fields and
 * takes the host's width. It then draws either a slab-style or a wall-style section marker at the
 * nearest crossing, and finally places name labels. Both section routines sort their lookup by
 * distance to the opening center, project that center onto a chosen side line and pass the segment
 * to DrawDimension. Other helpers compute dimension values, find bottom faces and project curves
 * onto them, using OpeningLevelList to pick the level above the view.
 */
using Annotation;
using Autodesk.Revit.DB;
using ElementModels;
using WelviVio.LIB;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace WallOpeningDetails
{
    partial class WallOpeningDetailer : OpeningAnnotator
    {
        /// <summary>
        /// Set by GetBeamBootomLine to the value returned by GetWallThickness, or to the symbol's
        /// m_b_double parameter, and used as the along-line extent of the point rectangle.
        /// </summary>
        private double HalfWidth;
        private Element _wall;
        /// <summary>
        /// Level elevations searched by GetCurheImal, which returns the entry after a matching one.
        /// </summary>
        private List<double> OpeningLevelList;
        private List<HostElementLink> result;

        /// <summary>
        /// 绘制选择行选中的构件的洞口剖面详图
        /// </summary>
        /// <param name="o">选择行选中的构件的开洞信息</param>
        /// <param name="s">选中构件所开洞的所有洞</param>
        /// <param name="t">需要绘制的视图</param>
        /// <param name="u">洞口周边墙的信息</param>
        /// <param name="v">楼层标高列表</param>
        /// <param name="w">水平楼板边界线集合</param>
        /// <param name="x">开洞中心坐标</param>
        /// <param name="y">构件</param>
        public void CreateOpeningDetail(HostElementLink o, List<HostElementLink> s, ViewPlan t, Dictionary<XYZ, BrideRex.DataWall> u, List<double> v, Dictionary<XYZ, List<Curve>> w, XYZ x, Element y, Document z)
        {
            // These fields must be set before GetBeamBootomLine and the drawing routines run,
            // because those read them rather than taking parameters.
            RevitDocument = z;
            OpeningLevelList = v;
            _wall = y;
            result = s;
            // Runs outside the try, so an exception here is not caught by the rollback handler
            // below.
            GetBeamBootomLine();
            Transaction trans = new Transaction(RevitDocument, "按钮");
            try
            {
                trans.Start();

                // A static option on the settings form chooses between the slab crossing data w
                // and the wall data u. Only one section marker is drawn per call.
                if (BrideRex.OpeningViewDataSetForm.BRadSelGrid)
                {
                    fillSlabOpeningSectionView(o, x, t, w, true);
                }
                else
                {
                    fillWallOpeningSectionView(o, x, t, u, true);
                }


                // Labels are drawn whether or not the section routine found data and returned
                // false.
                fillLine(o, x, t, u);
                trans.Commit();
            }
            catch (Exception ex)
            {
                // Any failure, including a non-Line curve in the section routines, rolls back
                // every element created in this call, and the exception is dropped.
                trans.RollBack();
            }


        }

        private void fillLine(HostElementLink o, XYZ heditPoint, ViewPlan curView, Dictionary<XYZ, BrideRex.DataWall> pDic)
        {
            string wallTypeName = null;
            string wallName = null;
            XYZ hostWallCenter = heditPoint;
            // Fills wallTypeName and wallName by reference for the label text.
            GetWallLevelInfo(o, ref wallTypeName, ref wallName, hostWallCenter, curView);

            // The label anchor is 800 mm along +X and 400 mm along -Y from the opening center, at
            // the same Z.
            XYZ wallNameCenter = new XYZ(hostWallCenter.X + NumbericTools.mmToFeet(800), hostWallCenter.Y - NumbericTools.mmToFeet(400), hostWallCenter.Z);
            DrawOpeningLabels(hostWallCenter, wallNameCenter, wallName, wallTypeName, curView);
        }
        /// <summary>
        /// 绘制洞口剖面框
        /// </summary>
        private bool fillWallOpeningSectionView(HostElementLink o, XYZ s, ViewPlan t, Dictionary<XYZ, BrideRex.DataWall> u, bool v = false)
        {

            // Sorting by distance to the opening center makes entry 0 the wall crossing nearest
            // the opening. The source keys are already unique, so ToDictionary cannot hit a
            // duplicate key.
            Dictionary<XYZ, BrideRex.DataWall> pDicWallIdAndCurve = u.OrderBy(pair => pair.Key.DistanceTo(s)).ToDictionary(pair => pair.Key, pair => pair.Value);
            BrideRex.DataWall dataWall = null;
            if (pDicWallIdAndCurve.Count > 0)
            {
                dataWall = pDicWallIdAndCurve.ElementAt(0).Value;
                XYZ point = pDicWallIdAndCurve.ElementAt(0).Key;
            }
            else
            {
                return false;
            }

            Curve curveFirst = dataWall.curvrFirst;
            Curve curveSecond = dataWall.curveSecond;
            double firstWallWidth = dataWall.dFirstWallWidth;
            double secondWallWidth = dataWall.dSecondWallWidth;

            HYCurve hyCUrvfirst = new HYCurve(curveFirst);
            HYCurve hyCUrvSecond = new HYCurve(curveSecond);


            Curve curve = null;
            XYZ norDir = null;
            double width = 0;
            // If the opening lies on the first curve, the marker is placed against the second
            // curve using the second width, and vice versa, so the dimension runs toward the
            // crossing wall.
            if (hyCUrvfirst.PointIsOnCurve(s))
            {
                curve = dataWall.curveSecond;
                Curve curveFir = dataWall.curvrFirst;
                width = dataWall.dSecondWallWidth;
                // The cast yields null for arcs, and reading Direction then throws into the
                // caller's catch.
                norDir = (curve as Line).Direction;
            }
            else
            {
                curve = dataWall.curvrFirst;
                Curve curveFir = dataWall.curveSecond;
                width = dataWall.dFirstWallWidth;
                norDir = (curve as Line).Direction;
            }
            // Offsets the chosen wall line by half its width in the XY plane (normal Z), giving
            // the wall face. For example, a 200 mm wall gives a 100 mm offset.
            HYCurve hyCurveShortSide = new HYCurve(curve.CreateOffset(width * 0.5, XYZ.BasisZ));
            XYZ curvePoint = hyCurveShortSide.GetProject(s, false);
            // Keeps the projected XY but uses the opening's Z, so the segment to s is horizontal.
            XYZ pointStart = new XYZ(curvePoint.X, curvePoint.Y, s.Z);
            Line upLine = Line.CreateBound(pointStart, s);
            DrawDimension(pointStart, s, norDir, t, upLine, v);
            return true;

        }
        /// <summary>
        /// 绘制洞口剖面框
        /// </summary>
        private bool fillSlabOpeningSectionView(HostElementLink o, XYZ s, ViewPlan t, Dictionary<XYZ, List<Curve>> u, bool v = false)
        {

            // Same nearest-first selection as the wall routine, but each entry holds the lines of
            // one slab or grid crossing.
            Dictionary<XYZ, List<Curve>> pDicWallIdAndCurve = u.OrderBy(pair => pair.Key.DistanceTo(s)).ToDictionary(pair => pair.Key, pair => pair.Value);
            List<Curve> pDicLines = null;
            if (pDicWallIdAndCurve.Count > 0)
            {
                XYZ point = pDicWallIdAndCurve.ElementAt(0).Key;
                pDicLines = pDicWallIdAndCurve.ElementAt(0).Value;
            }
            else
            {
                return false;
            }
            Curve CurveFirst = Geometry2.GeometryHelper.GetLocationCurve(o.HostElement);
            // Takes the two grid lines of the nearest crossing at the opening's height. The one
            // parallel to the host element's location line, within 0.0001, is used as the short
            // side.
            List<Curve> cze = Geometry2.GeometryHelper.SetOfTwoCurvesAreParallel(pDicLines, s);
            ObmeMex obmemex = new ObmeMex(cze[0] as Line);
            ObmeMex obmemex2 = new ObmeMex(cze[1] as Line);
            Curve curveShortSlef = null;
            XYZ si = null;
            // The 0.0001 value is the tolerance passed to IsParallel. When neither line is
            // parallel to the host line, cze[1] is used.
            if (obmemex.IsParallel(CurveFirst as Line, 0.0001))
            {
                curveShortSlef = cze[0];
                Curve curveSecond = cze[1];
                si = (curveShortSlef as Line).Direction.Normalize();
            }
            else
            {
                curveShortSlef = cze[1];
                Curve curveSecond = cze[0];
                si = (curveShortSlef as Line).Direction.Normalize();
            }
            HYCurve hyCurveShortSide = new HYCurve(curveShortSlef);
            XYZ curvePoint = hyCurveShortSide.GetProject(s, false);
            // Unlike the wall routine, this segment runs from the opening center to the projected
            // point.
            Line upLine = Line.CreateBound(s, curvePoint);
            DrawDimension(curvePoint, s, si, t, upLine, v);
            return true;

        }


        /// <summary>
        /// 绘制点位框
        /// </summary>
        private void CreallsolationPointRectangle(Element o, XYZ s, ViewPlan t, double u)
        {
            try
            {
                // Padding in millimetres added to u before halving. For example, u = 200 gives a
                // half-extent of 150 mm across the line.
                double farBewteen = 100;
                XYZ norDir = (Geometry2.GeometryHelper.GetLocationCurve(o) as Line).Direction.Normalize();
                // upDir is horizontal and perpendicular to the element's location line, so the
                // rectangle is aligned to the element.
                XYZ upDir = norDir.CrossProduct(XYZ.BasisZ).Normalize();

                XYZ up = 0.5 * upDir * NumbericTools.mmToFeet(u + farBewteen);
                // HalfWidth is used as-is, without mm conversion, and halved here for the
                // along-line half-extent.
                XYZ down = 0.5 * norDir * HalfWidth;
                XYZ fourPoint = s.Add(down).Add(up);
                XYZ twoPoint = s.Add(down).Subtract(up);
                XYZ threePoint = s.Subtract(down).Subtract(up);
                XYZ oneoint = s.Subtract(down).Add(up);

                // The four edges and two diagonals are grouped so the marker moves as one unit.
                // Any failure leaves the lines drawn so far ungrouped and is ignored.
                var ss = new ElementSet();//组

                Line LineByHigh = Line.CreateBound(fourPoint, twoPoint);
                ss.Insert(RevitDocument.Create.NewDetailCurve(t, LineByHigh));
                Line LineBelow = Line.CreateBound(twoPoint, threePoint);
                ss.Insert(RevitDocument.Create.NewDetailCurve(t, LineBelow));
                Line LineMove = Line.CreateBound(threePoint, oneoint);
                ss.Insert(RevitDocument.Create.NewDetailCurve(t, LineMove));
                Line LineReallocation = Line.CreateBound(oneoint, fourPoint);
                ss.Insert(RevitDocument.Create.NewDetailCurve(t, LineReallocation));
                Line LineDiagonalBeforeUp = Line.CreateBound(fourPoint, threePoint);
                ss.Insert(RevitDocument.Create.NewDetailCurve(t, LineDiagonalBeforeUp));
                Line LineDiagonalBeforeDown = Line.CreateBound(twoPoint, oneoint);
                ss.Insert(RevitDocument.Create.NewDetailCurve(t, LineDiagonalBeforeDown));
                RevitDocument.CreatHYGroup(ss);
            }
            catch (Exception ex)
            {

            }
        }


        /// <summary>
        /// 获取构件的宽度
        /// </summary>
        private void GetBeamBootomLine()
        {
            Wall tempWall = _wall as Wall;

            if (tempWall != null)
            {
                HalfWidth = Geometry2.GeometryHelper.GetWallThickness(tempWall);
                return;
            }

            // Any element that is not a Wall is treated as a FamilyInstance. If the m_b_double
            // parameter is absent, HalfWidth keeps its previous value.
            FamilyInstance curInstance = _wall as FamilyInstance;
            if (FindParameter(curInstance.Symbol, "m_b_double") != null)
            {
                HalfWidth = FindParameter(curInstance.Symbol, "m_b_double").AsDouble();
                return;
            }
        }
        ///<summary>
        ///绘制梁2D的底尺寸标注
        /// </summary>
        private double CreazllSolationPoinDimensionBottom(double openingBottomHeight, double crossSectionWidth, double levelHeight)
        {
            if (BrideRex.OpeningViewDataSetForm.BChkBeamDimBottom)
            {
                // Height of the opening bottom above the level in mm, less half the section width.
                // For example, a 1 ft difference with width 200 gives 304.8 − 100 = 204.8.
                return NumbericTools.feetTomm(openingBottomHeight - levelHeight) - 0.5 * crossSectionWidth;
            }
            else
            {
                // Returns 0 when the bottom dimension option is off.
                return 0;
            }

        }
        ///<summary>
        ///绘制洞口2D的顶尺寸标注
        /// </summary>
        private double CreazllSolationPoinDimensionTop(Curve curveFirst, Curve curveSecond, double crossSectionWidth, double openingTopHeight)
        {
            if (BrideRex.OpeningViewDataSetForm.BChkBeamDimTop)
            {
                // Uses the Z difference between the two curves' start points, in mm, less half the
                // section width. openingTopHeight does not enter the result.
                return NumbericTools.feetTomm(curveSecond.GetEndPoint(0).Z - curveFirst.GetEndPoint(0).Z) - 0.5 * crossSectionWidth;
            }
            else
            {
                return 0;
            }
        }
        /// <summary>
        /// 获取墙体最下面的面
        /// </summary>
        /// <param name="a">墙体</param>
        /// <param name="b">墙的变换</param>
        /// <returns>墙底部的面</returns>
        private Face GetWallBottomFace(Element a, Transform b)
        {
            Options opt = new Options();
            opt.ComputeReferences = true;
            // Fine detail with references computed, so the returned face can be used for
            // projection and referencing.
            opt.DetailLevel = ViewDetailLevel.Fine;
            List<Solid> solids = VelbeNex.GeometryUtility.GeometryUtilityMethod.GetAllSolid(a.get_Geometry(opt), b);
            Face bottomFace = null;
            foreach (Solid sd in solids)
            {
                foreach (Face f in sd.Faces)
                {
                    PlanarFace pf = f as PlanarFace;
                    if (pf != null && pf.FaceNormal().Z < 0)
                    {
                        bottomFace = pf;
                        // This break leaves only the inner loop, so a later solid's downward face
                        // replaces an earlier one. The result is null when no planar face points
                        // downward.
                        break;
                    }
                }
            }
            return bottomFace;
        }
        /// <summary>
        /// 获取梁在立面上的投影
        /// </summary>
        private Curve GetBeamVerticalPectiveCurve(List<HostElementLink> beams, Curve curve, ViewPlan t, ref bool wall)
        {
            // An empty list returns null straight away, and so does a list with no matching level
            // or projection.
            if (beams != null && beams.Count < 1) { return null; }
            // Faces are taken only from elements whose level equals the level after the view's
            // level in OpeningLevelList.
            double dLevel = GetCurheImal(t.GenLevel.Elevation);
            List<Face> transformedFace = new List<Face>();
            List<Face> AsTransformedFace = new List<Face>();

            // Family instances and other elements read their level from two different built-in
            // parameters. Linked elements are looked up in the link document and transformed by
            // the link's total transform.
            foreach (var beam in beams)
            {
                if (beam.HostElement is FamilyInstance)
                {
                    Level beamLevel = null;
                    if (beam.LinkInstance != null)
                    {
                        beamLevel = beam.LinkInstance.Document.GetElement(beam.HostElement.GetParameter((BuiltInParameter)(-1001383)).AsElementId()) as Level;
                        if (NorvaDor.Geometry.IsEqual(dLevel, beamLevel.Elevation))
                        {
                            transformedFace.Add(GetWallBottomFace(beam.HostElement, beam.LinkInstance.GetTotalTransform()));
                        }
                    }
                    else
                    {
                        beamLevel = RevitDocument.GetElement(beam.HostElement.GetParameter((BuiltInParameter)(-1001383)).AsElementId()) as Level;
                        if (NorvaDor.Geometry.IsEqual(dLevel, beamLevel.Elevation))
                        {
                            transformedFace.Add(GetWallBottomFace(beam.HostElement, null));
                        }
                    }

                }
                else
                {
                    Level beamLevel = null;
                    if (beam.LinkInstance != null)
                    {
                        beamLevel = beam.LinkInstance.Document.GetElement(beam.HostElement.GetParameter((BuiltInParameter)(-1001952)).AsElementId()) as Level;
                        if (NorvaDor.Geometry.IsEqual(dLevel, beamLevel.Elevation))
                        {
                            AsTransformedFace.Add(GetWallBottomFace(beam.HostElement, beam.LinkInstance.GetTotalTransform()));
                        }
                    }
                    else
                    {
                        beamLevel = RevitDocument.GetElement(beam.HostElement.GetParameter((BuiltInParameter)(-1001952)).AsElementId()) as Level;
                        if (NorvaDor.Geometry.IsEqual(dLevel, beamLevel.Elevation))
                        {
                            AsTransformedFace.Add(GetWallBottomFace(beam.HostElement, null));
                        }
                    }



                }

            }


            Curve re = null;
            bool isTransformedFace = false;

            // Family-instance faces are tried first, and the first successful projection wins.
            // wall is set to true for these faces, false for the others, and left unchanged if
            // nothing projects.
            foreach (Face transface in transformedFace)
            {
                PlanarFace bottomFace = transface as PlanarFace;
                isTransformedFace = TryProjectCurve(curve, bottomFace, out re);
                if (isTransformedFace)
                {
                    wall = true;
                    break;
                }
            }

            if (isTransformedFace == false)
            {
                foreach (Face transface in AsTransformedFace)
                {
                    PlanarFace bottomFace = transface as PlanarFace;
                    isTransformedFace = TryProjectCurve(curve, bottomFace, out re);
                    if (isTransformedFace)
                    {
                        wall = false;
                        break;
                    }
                }
            }
            return re;

        }
        /// <summary>
        /// 自我变换标高
        /// </summary>
        private double GetCurheImal(double db)
        {
            double max = 0;
           
            // Returns the entry after the first match that has a successor. For example, with list
            // [0, 3.5, 7.0], db = 3.5 returns 7.0.
            for (int i = 0; i < OpeningLevelList.Count; i++)
            {
                double dloc = OpeningLevelList[i];
                if (NorvaDor.Geometry.IsEqual(db, dloc))
                {
                    if (i + 1 < OpeningLevelList.Count) { return OpeningLevelList[i + 1]; }
                }
            }
            // With no match, or a match on the last entry, the result is the last elevation plus
            // 20. For example, db = 7.0 gives 27.0. An empty list makes Last() throw.
            max = 20;
            
            return OpeningLevelList.Last()+ max;
        }
        /// <summary>
        /// 将curve映射到平面face上，并获得映射结果
        /// </summary>
        /// <param name="c"></param>
        /// <param name="bottomFace"></param>
        /// <param name="result"></param>
        /// <returns>本次迭代是否投射结果正常</returns>
        public bool TryProjectCurve(Curve c, PlanarFace bottomFace, out Curve result)
        {
            result = null;
            if (null == c || null == bottomFace || !c.IsBound)
            {
                return false;
            }

            List<XYZ> pPoints = new List<XYZ>();//curve上的点集合
            List<XYZ> pFaceInterPoints = new List<XYZ>();//curve的点映射在底面上的点 集合
            bool IS = false;
            // Samples the curve at normalized parameters 0 to 1 in steps of 0.005, about 201
            // points, so partial overlap with the face still yields an end-to-end span.
            for (double i = 0; NorvaDor.Geometry.Lessthan_Or_Equal(i, 1); i += 0.005)
            {

                pPoints.Add(c.Evaluate(i, true));
            }
            IS = false;
            foreach (XYZ pic in pPoints)
            {
                IS = false;
                IntersectionResult FaPro = null;
                // Points with no projection onto the face are skipped. Near-duplicates are dropped
                // with IsAlmostEqualTo, so the list keeps projections in curve order.
                FaPro = bottomFace.Project(pic);
                if (null != FaPro && null != FaPro.XYZPoint)
                {
                    foreach (XYZ piy in pFaceInterPoints)
                    {
                        if (piy.IsAlmostEqualTo(FaPro.XYZPoint))
                        {
                            IS = true;
                            break;
                        }
                    }
                    if (!IS)
                    {
                        pFaceInterPoints.Add(FaPro.XYZPoint);
                    }

                }

            }
            // At least two distinct projected points are needed to define a line or an arc.
            if (pFaceInterPoints.Count < 2)
            {
                return false;
            }


            if (c is Arc&& pFaceInterPoints.Count>2)
            {
                try
                {
                    // The arc passes through the first, last and middle projected points.
                    // Collinear points make creation throw, which returns false.
                    result = Arc.Create(pFaceInterPoints[0], pFaceInterPoints[pFaceInterPoints.Count-1], pFaceInterPoints[pFaceInterPoints.Count/2]);
                }
                catch (Exception ex)
                {
                    return false;
                }
                
            }
            else
            {
                try
                {
                    // A line joins the first and last projected points. A line too short to create
                    // throws and returns false.
                    result = Line.CreateBound(pFaceInterPoints[0], pFaceInterPoints[pFaceInterPoints.Count - 1]);
                }
                catch (Exception ex)
                {
                    return false;
                }
                
            }
            return null != result;
        }


    }
}
