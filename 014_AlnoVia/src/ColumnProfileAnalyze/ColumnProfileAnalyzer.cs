/*
 * Collects the bottom outlines of the column family instances visible in the active view.
 * GetCurrentLayerColumeInfos gathers instances of both column categories and hands each one to
 * GetColumnProfile. GetColumnProfile takes the element's solids from GetElementSolids and passes
 * each to GetSolidProfile. GetSolidProfile finds the downward-facing planar faces, turns every
 * edge into a Pole2D for the return value, and appends one ColumnProfileInfo per edge loop to the
 * list passed by ref, so results from every call accumulate in that one list.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using WelviVio.Revit;
using TopologySearch;
using NorvaDor;

namespace AlnoVia.ColumnProfileAnalyze
{
    public class ColumnProfileAnalyzer
    {
        /// <summary>
        /// The document is read from the active UI document once, here, so later calls keep working
        /// on that document.
        /// </summary>
        public ColumnProfileAnalyzer(ExternalCommandData cmdData)
        {
            _cmdData = cmdData;
            _uiapp = cmdData.Application;
            _uidoc = _uiapp.ActiveUIDocument.Document;
        }
        #region 获取柱轮廓
        public void GetCurrentLayerColumeInfos(ref List<ColumnProfileInfo> columnProfileLoopList)
        {
            // Both collectors are limited to the active view, so columns not shown there are
            // skipped. A second collector is needed because OfClass and OfCategory narrow the
            // collector they are called on.
            FilteredElementCollector filter = new FilteredElementCollector(_uidoc, _uidoc.ActiveView.Id);
            var columns = filter.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_Columns).ToElements();
            foreach (var column in columns)
            {
                GetColumnProfile(column, ref columnProfileLoopList);
            }

            var filter1 = new FilteredElementCollector(_uidoc, _uidoc.ActiveView.Id);
            var BeamAndBraces = filter1.OfClass(typeof(FamilyInstance)).OfCategory(BuiltInCategory.OST_StructuralColumns).ToElements();
            foreach (var column in BeamAndBraces)
            {
                GetColumnProfile(column, ref columnProfileLoopList);
            }
        }

        public List<Pole2D> GetColumnProfile(Element column, ref List<ColumnProfileInfo> columnProfileLoopList)
        {
            List<Pole2D> poleLineList = new List<Pole2D>();
            // Point-located columns use their point; curve-located (slanted) columns use the
            // start of their location curve.
            XYZ location = column.Location is LocationPoint ? (column.Location as LocationPoint).Point : (column.Location as LocationCurve).Curve.GetEndPoint(0);

            var solids = GetElementSolids(column);
            foreach (var solid in solids)
            {
                var polelins = GetSolidProfile(location, solid, column.Id, ref columnProfileLoopList);
                poleLineList.AddRange(polelins);
            }
            return poleLineList;
        }
        public List<Solid> GetElementSolids(Element element)
        {
            Options op = _cmdData.Application.Application.Create.NewGeometryOptions();
            op.DetailLevel = ViewDetailLevel.Fine;
            op.IncludeNonVisibleObjects = true;

            GeometryElement geoElment = null;
            // Family instances are read through their family-space geometry and then moved into
            // model space with the instance transform; other elements use their geometry as
            // returned.
            if (element.GetType() == typeof(FamilyInstance))
            {
                var familyIns = element as FamilyInstance;
                geoElment = familyIns.GetOriginalGeometry(op);     // 几何对象信息
                geoElment = geoElment.GetTransformed(familyIns.GetTransform());
            }
            else
            {
                geoElment = element.get_Geometry(op);
            }
            List<Solid> geoObjList = new List<Solid>();
            if (null == geoElment)         // 空值检测
            {
                return geoObjList;
            }
            foreach (GeometryObject geometryObject in geoElment)
            {
                // Only solids lying directly in the geometry element are kept, and nested geometry
                // instances are not entered. Solids whose volume is not greater than 1 (cubic
                // feet, Revit's internal unit) are dropped.
                if (geometryObject.GetType() == typeof(Solid))
                {
                    var solid = geometryObject as Solid;
                    if (null != solid && Geometry.GreaterThan(solid.Volume, 1))
                    {
                        geoObjList.Add(solid);
                    }
                }
            }

            return geoObjList;
        }
        /// <summary>
        /// 获取实体的底面轮廓，后保存为PoleLine，需要知道具体位置，高度可能定一个很大值，也不知道高度
        /// </summary>
        /// <param name="solid"></param>
        /// <returns></returns>
        public List<Pole2D> GetSolidProfile(XYZ location, Solid solid, ElementId columnId, ref List<ColumnProfileInfo> columnProfileLoopList)
        {
            List<Pole2D> poleLines = new List<Pole2D>();
            foreach (Face face in solid.Faces)
            {
                if (face.GetType() != typeof(PlanarFace)) continue;
                // A planar face whose normal equals -Z is taken as a bottom face, so a column with
                // several such faces or several solids yields several profiles.
                if (Geometry.IsEqual((face as PlanarFace).FaceNormal(), -XYZ.BasisZ))    //向下的面恰好为底面
                {
                    foreach (EdgeArray loop in face.EdgeLoops)
                    {
                        List<XYZ> loopEdges = new List<XYZ>();

                        // The loop's points are the tessellated edges in face order, so the vertex
                        // shared by consecutive edges is added twice.
                        foreach (Edge edge in loop)
                        {
                            Curve curve = edge.AsCurveFollowingFace(face);
                            var poleLine = Pole2D.TransformWallToStructure2DPole(curve, columnId, 0, 0);
                            poleLines.Add(poleLine);
                            loopEdges.AddRange(curve.Tessellate());
                        }
                        ColumnProfileInfo profileInfo = new ColumnProfileInfo(location, loopEdges);
                        columnProfileLoopList.Add(profileInfo);
                    }
                }
            }
            return poleLines;
        }

        #endregion

        ExternalCommandData _cmdData;
        UIApplication _uiapp;
        Document _uidoc;
    }
}
