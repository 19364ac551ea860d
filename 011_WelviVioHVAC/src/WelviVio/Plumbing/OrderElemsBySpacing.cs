/*
 * Lines up Revit pipes, ducts, cable trays and conduits at a set spacing from a reference element
 * the user picks. GetDatumLine or GetDatumLineSpider keeps asking for a pick until the reference
 * gives an ObmeMex datum, usually moved from the centre line to the element's edge on the clicked
 * side. Those two methods also store the reference's insulation thickness in a field that
 * OrderByOutlineSpacing reads later, so they must run first. GetElementsByRectangle or its Spider
 * variant collects the elements parallel to the datum. OrderByCentreSpacing or
 * OrderByOutlineSpacing then moves them, nearest first, which needs an open Revit transaction.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI.Selection;
using WelviVio.LIB.HYControls;
using WelviVio.Revit;
using WelviVio.Controls;
using Assist;


namespace  WelviVio.Plumbing
{
    /// <summary>
    /// 按间距排列管道
    /// </summary>
    public class OrderElemsBySpacing
    {
        /// <summary>
        /// 当前文档
        /// </summary>
        UIDocument uiDoc;
        /// <summary>
        /// 当前文档操作
        /// </summary>
        Document doc;
        /// <summary>
        /// 当前UI文档的选择模块
        /// </summary>
        Selection selection;

        /// <summary>
        /// 保温厚度
        /// </summary>
        private double insulationThickness;





        /// <summary>
        /// 管道外径
        /// </summary>
        public double PipeDiameter;




        /// <summary>
        /// 按间距排列管道
        /// </summary>
        public OrderElemsBySpacing()
        {

        }

        /// <summary>
        /// 按间距排列管道
        /// </summary>
        /// <param name="externalCommandData"></param>
        public OrderElemsBySpacing(ExternalCommandData externalCommandData)
        {
            // Only this constructor fills uiDoc, doc and selection. Every method that reads the
            // active view, picks elements or moves them goes through these fields, so an instance
            // built with the parameterless constructor cannot use those methods.
            uiDoc = externalCommandData.Application.ActiveUIDocument;
            doc = uiDoc.Document;
            selection = uiDoc.Selection;
        }


        /// <summary>
        /// 获取管道直径或线宽
        /// </summary>
        /// <param name="elem">管道</param>
        /// <param name="pointXYZ">选择的点</param>
        /// <param name="directXYZ">方向</param>
        /// <param name="elemselect">作为基准的管道</param>
        /// <param name="beCalcInsulationThickness">是否计入保温</param>
        /// <returns></returns>
        public double GetDiameterOrWidth(Element elem, XYZ pointXYZ, XYZ directXYZ, Element elemselect, bool beCalcInsulationThickness)
        {
            // Starts at -1 and stays -1 for any category the switch does not list, which
            // GetDatumLine treats as an unusable reference. Lines, grids and structural framing
            // give 0, so callers keep their centre line. Every other case reads a size in Revit
            // internal feet.
            double diameter = -1;
            BuiltInCategory categoryName = (BuiltInCategory)(elem.Category.Id.IntegerValue);

            switch (categoryName)
            {
                #region  mark
                case BuiltInCategory.OST_Lines:
                    {
                        #region 线
                        diameter = 0;
                        #endregion
                        break;
                    }
                case BuiltInCategory.OST_Grids:
                    {
                        #region 轴网
                        diameter = 0;
                        #endregion
                        break;
                    }
                case BuiltInCategory.OST_CableTray:
                    {
                        #region 电缆桥架
                        // A vertical tray has no horizontal width to read, so its apparent width
                        // is measured in the view. The active-view bounding box corners are
                        // flattened to Z=0 and projected onto the plane through the view origin
                        // with the view direction as normal, and the distance between the two
                        // projections is the width.
                        if (IsVertical(elem))
                        {
                            Plane dyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection,
                                              doc.ActiveView.Origin);
                            BoundingBoxXYZ pipeBoundingBox = elem.get_BoundingBox(doc.ActiveView);
                            XYZ xyzMax = new XYZ(pipeBoundingBox.Max.X, pipeBoundingBox.Max.Y, 0);
                            XYZ xyzMin = new XYZ(pipeBoundingBox.Min.X, pipeBoundingBox.Min.Y, 0);
                            XYZ xyzMax1 = GetProjectPointByPlane(xyzMax, dyPlane);
                            XYZ xyzMin1 = GetProjectPointByPlane(xyzMin, dyPlane);
                            diameter = xyzMax1.DistanceTo(xyzMin1);
                        }
                        else
                        {
                            // A horizontal tray uses its width parameter. If the parameter is
                            // missing, diameter stays -1 and the tray is rejected like an unknown
                            // category.
                            if (elem.get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM) != null)
                            {
                                diameter = elem.get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsDouble();
                            }

                        }
                        #endregion
                        break;
                    }
                case BuiltInCategory.OST_DuctCurves:
                    {
                        #region 风管
                        // A vertical duct is measured the same way as a vertical tray. The duct
                        // branches return directly, so insulation is added here and not after the
                        // switch.
                        if (IsVertical(elem))
                        {
                            Plane dyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
                            BoundingBoxXYZ pipeBoundingBox = elem.get_BoundingBox(doc.ActiveView);
                            XYZ xyzMax = new XYZ(pipeBoundingBox.Max.X, pipeBoundingBox.Max.Y, 0);
                            XYZ xyzMin = new XYZ(pipeBoundingBox.Min.X, pipeBoundingBox.Min.Y, 0);
                            XYZ xyzMax1 = GetProjectPointByPlane(xyzMax, dyPlane);
                            XYZ xyzMin1 = GetProjectPointByPlane(xyzMin, dyPlane);
                            diameter = xyzMax1.DistanceTo(xyzMin1);
                            if (beCalcInsulationThickness == false) return diameter;
                            diameter = diameter + this.GetInsulationThickness(elem);
                            return diameter;
                        }
                        else
                        {
                            // Rectangular ducts carry a width parameter and round ducts a
                            // diameter, so width is tried first and diameter second.
                            Parameter para = elem.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                            Parameter para1 = elem.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                            if (para != null) diameter = para.AsDouble();
                            else if (para1 != null) diameter = para1.AsDouble();
                            if (beCalcInsulationThickness == false) return diameter;
                            diameter = diameter + this.GetInsulationThickness(elem);
                            return diameter;
                        }
                        #endregion
                        break;
                    }
                case BuiltInCategory.OST_Walls:
                    {
                        #region 墙
                        // Wall thickness is derived as computed volume divided by computed area.
                        // For example, 20 cubic feet over 100 square feet gives 0.2 ft.
                        diameter = elem.GetParameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble() / elem.GetParameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble();
                        #endregion
                        break;
                    }
                case BuiltInCategory.OST_Conduit:
                    {
                        #region 线管
                        // Conduit uses its outer diameter. Insulation is never added for conduit,
                        // matching GetInsulationThickness, which only reads pipes and ducts.
                        diameter = elem.GetParameter(BuiltInParameter.RBS_CONDUIT_OUTER_DIAM_PARAM).AsDouble();
                        #endregion
                        break;
                    }
                case BuiltInCategory.OST_PipeCurves:
                    {
                        #region 水管
                        // Pipe width is the outer diameter plus, when requested, insulation on
                        // both sides. For example, a 0.1 ft pipe with 0.05 ft insulation gives 0.1
                        // + 0.1 = 0.2 ft.
                        diameter = elem.GetParameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                        if (beCalcInsulationThickness == false) return diameter;
                        diameter = diameter + this.GetInsulationThickness(elem);
                        #endregion
                        break;
                    }
                case BuiltInCategory.OST_StructuralFraming:
                    {
                        #region 结构框架
                        diameter = 0;
                        #endregion
                        break;
                    }
                    
            }
            #endregion
            return diameter;
        }
        /// <summary>
        /// 判断管道是否垂直于xy平面
        /// </summary>
        /// <param name="e">管道</param>
        /// <returns>是否垂直于xy平面</returns>
        private bool IsVertical(Element e)
        {
            // Treats an element as vertical when its two end points differ by less than 0.0001 ft
            // in both X and Y, so only the Z coordinate changes along it. Elements without a
            // LocationCurve are reported as not vertical.
            bool beVertical = false;
            LocationCurve locationCurve = e.Location as LocationCurve;
            if (locationCurve == null) return false;
            Line line = locationCurve.Curve as Line;
            XYZ startPointXYZ = line.GetHYEndPoint(0);
            XYZ endPointXYZ = line.GetHYEndPoint(1);
            if (Math.Abs(startPointXYZ.X - endPointXYZ.X) < 0.0001 && Math.Abs(startPointXYZ.Y - endPointXYZ.Y) < 0.0001) beVertical = true;
            return beVertical;
        }

        /// <summary>
        /// 获取保温厚度
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private double GetInsulationThickness(Element e)
        {
            // Returns twice the reference insulation thickness, because the insulation wraps both
            // sides and callers add the result to a full diameter. For example, 0.05 ft gives 0.1.
            // Elements other than Pipe or Duct, and a missing or empty parameter, give 0.
            double thickness = 0;
            if (e is Pipe || e is Duct)
            {
                Parameter insulationThicknessParameter = e.GetParameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS);
                if (insulationThicknessParameter != null)
                {
                    if (insulationThicknessParameter.HasValue) thickness = insulationThicknessParameter.AsDouble() * 2;
                }
            }
            return thickness;
        }

        /// <summary>
        /// 判断选择的元素类型是否一致
        /// </summary>
        /// <param name="elemList">所选的元素组</param>
        /// <returns></returns>
        public bool JudgElemsCategory(List<Element> elemList)
        {
            // Compares every category ID with the first element's. The list must not be empty,
            // because ElementAt(0) throws on an empty list. Only the first mismatch shows message
            // 2008, and then the loop stops.
            bool beConsistent = true;
            int categoryId = elemList.ElementAt(0).Category.Id.IntegerValue;
            foreach (Element e in elemList)
            {
                if (categoryId != e.Category.Id.IntegerValue)
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2008));
                    beConsistent = false;
                    break;
                }
            }
            return beConsistent;
        }

        /// <summary>
        /// 获取基准线
        /// </summary>
        /// <param name="selectElement"></param>
        /// <param name="beCalcInsulationThickness"></param>
        /// <returns></returns>
        public ObmeMex GetDatumLine(out Element selectElement, bool beCalcInsulationThickness)
        {
            // Loops until a pick gives a usable datum, showing message 2078 and asking again after
            // each rejected pick. The element behind the accepted pick is returned through
            // selectElement.
            ObmeMex datumLine = null;
            bool isWhile = true;
            SelectedElement se = null;
            while (isWhile)
            {
                se = RevitUtility.PickElementsByPoint(uiDoc, LanguageConvert.ChineseString(2050), 0.05);
                if (se.Element == null || se.Element.Location is LocationCurve == false)
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2078));
                    continue;
                }
                Element elem = se.Element;
                XYZ pointXYZ = se.SelectedPoint;
                // Two categories, identified here only by their raw IDs, are refused as references
                // even though they have a curve location.
                if (elem.Category.Id.IntegerValue == -2000530 || elem.Category.Id.IntegerValue == -2000260)
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2078));
                    continue;
                }
                if (elem.Location is LocationPoint)
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2078));
                    continue;
                }
                LocationCurve locationCurve = elem.Location as LocationCurve;
                // An element whose ends coincide in plan is refused. After flattening it would be
                // a single point with no direction to measure spacing against.
                if (locationCurve == null || (Math.Abs(locationCurve.Curve.GetEndPoint(0).X - locationCurve.Curve.GetEndPoint(1).X) < 0.0001 && Math.Abs(locationCurve.Curve.GetEndPoint(0).Y - locationCurve.Curve.GetEndPoint(1).Y) < 0.0001))
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2078));
                    continue;
                }
                // Saved for OrderByOutlineSpacing, which adds half of it (one side's thickness)
                // before placing the first element.
                this.insulationThickness = GetInsulationThickness(elem);
                // The reference is flattened to Z=0 so that the on-line test, the perpendicular
                // intersection and later parallel checks all work in plan.
                Line referringLineElement = Line.CreateBound(new XYZ(locationCurve.Curve.GetEndPoint(0).X, locationCurve.Curve.GetEndPoint(0).Y, 0),
                    new XYZ(locationCurve.Curve.GetEndPoint(1).X, locationCurve.Curve.GetEndPoint(1).Y, 0));

                XYZ p7 = referringLineElement.GetEndPoint(0);
                XYZ p8 = referringLineElement.GetEndPoint(1);
                // For an element in a linked model, the picked point and both end points are
                // converted with LinkedDocument.GetPointInLinkDocument before the datum is built.
                if (elem.Document.IsLinked)
                {
                    LinkedDocument lkd = RevitUtility.GetLinkedDocument(this.doc, elem.Id);
                    pointXYZ = lkd.GetPointInLinkDocument(pointXYZ);
                    p7 = lkd.GetPointInLinkDocument(referringLineElement.GetEndPoint(0));
                    p8 = lkd.GetPointInLinkDocument(referringLineElement.GetEndPoint(1));
                }

                ObmeMex datumLineOri = new ObmeMex(p7, p8);
                XYZ pipeDirection = new XYZ();
                // A width of -1 rejects the pick. A width of 0 (lines, grids, framing) keeps the
                // centre line. A positive width moves the datum to the element's edge.
                double diameter = GetDiameterOrWidth(elem, null, null, null, beCalcInsulationThickness);
                if (diameter == -1)
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2078));
                    continue;
                }
                else if (diameter == 0)
                {
                    datumLine = datumLineOri;
                }
                else if (diameter > 0)
                {
                    // The value is the Z of the cross product of (start − pick) and (end − pick),
                    // which equals the distance from the pick to the line times the segment
                    // length. On a 10 ft pipe, the threshold of 0.5 means a pick within 0.05 ft of
                    // the axis counts as on the line, and the centre line is kept.
                    if (Math.Abs((referringLineElement.GetEndPoint(0).X - pointXYZ.X) * (referringLineElement.GetEndPoint(1).Y - pointXYZ.Y) - (referringLineElement.GetEndPoint(1).X - pointXYZ.X) * (referringLineElement.GetEndPoint(0).Y - pointXYZ.Y)) < 0.5)//在线上
                    {
                        datumLine = datumLineOri;
                    }
                    else
                    {
                        // For a plan direction (dx, dy) with both non-zero, (1, −dx/dy) is
                        // perpendicular, since dx·1 + dy·(−dx/dy) = 0. A line parallel to Y takes
                        // the X axis as its perpendicular, and a line parallel to X takes the Y
                        // axis.
                        if (datumLineOri.StartPoint.X != datumLineOri.EndPoint.X && datumLineOri.StartPoint.Y != datumLineOri.EndPoint.Y)
                        {
                            pipeDirection = new XYZ(1, -(datumLineOri.EndPoint.X - datumLineOri.StartPoint.X) / (datumLineOri.EndPoint.Y - datumLineOri.StartPoint.Y), 0).Normalize();
                        }
                        else if (datumLineOri.StartPoint.X == datumLineOri.EndPoint.X)
                        {
                            pipeDirection = new XYZ(1, 0, 0);
                        }
                        else if (datumLineOri.StartPoint.Y == datumLineOri.EndPoint.Y)
                        {
                            pipeDirection = new XYZ(0, 1, 0);
                        }
                        // The perpendicular through the pick meets the datum at the foot point.
                        // The unit vector from the pick to that foot, negated and scaled by half
                        // the width, shifts the datum toward the pick. For a 0.2 ft pipe along X
                        // at y=0 picked at (3, 0.5), the foot is (3, 0), the vector is (0, −1),
                        // and the datum moves to y=0.1.
                        Line lineSelect = Line.CreateUnbound(new XYZ(pointXYZ.X, pointXYZ.Y, 0), pipeDirection);
                        XYZ vector = (datumLineOri.IntersectionPoint(lineSelect) - new XYZ(pointXYZ.X, pointXYZ.Y, 0)).Normalize();
                        datumLine = new ObmeMex(datumLineOri.StartPoint - vector * diameter / 2, datumLineOri.EndPoint - vector * diameter / 2);
                    }
                }
                // The loop ends only once a datum exists. A width other than -1, 0 or positive
                // would leave it null and ask for another pick.
                if (datumLine != null) isWhile = false;
            }
            selectElement = se.Element;
            return datumLine;
        }

        /// <summary>
        /// 求某点在某个平面上的投影点
        /// </summary>
        /// <param name="ptTest">要求投影点的坐标</param>
        /// <param name="pl">某个平面</param>
        /// <returns>投影点的坐标</returns>
        private XYZ GetProjectPointOnPlane(XYZ ptTest, Plane pl)
        {
            // Reflecting the point across the plane and taking the midpoint of the point and its
            // mirror gives the orthogonal projection. For the plane z=0 and the point (1, 2, 4),
            // the mirror is (1, 2, −4) and the midpoint is (1, 2, 0).
            Transform tf = Autodesk.Revit.DB.Transform.CreateReflection(pl);

            return (tf.OfPoint(ptTest) + ptTest) * 0.5;
        }


        /// <summary>
        /// 获取基准线
        /// </summary>
        /// <param name="dlg"></param>
        /// <returns></returns>
        public ObmeMex GetDatumLineSpider(out Element selectElement, out XYZ GlobalPoint, FormGetPipeSpacingSpider dlg)
        {
            // Like GetDatumLine, but driven by the dialog's horizontal and vertical option, which
            // adds section-view handling and an elevation-based datum. It returns null, with the
            // element and the point, for walls, floors, levels and two raw category IDs.
            // GetElementsByRectangleSpider then builds their datum from the elements the user
            // selects.
            ObmeMex datumLine = null;
            bool isWhile = true;
            Element elem = null;
            XYZ pointXYZ = new XYZ();
            while (isWhile)
            {
                Reference r = null;
                #region 选择线元素
                // The pick filter admits line-based MEP elements, lines, grids and framing.
                // Horizontal mode also admits columns and walls, and vertical mode floors and
                // levels. SelectionLinkFilter receives doc and the list, so linked elements can
                // also be picked.
                List<BuiltInCategory> filter1 = new List<BuiltInCategory>();
                filter1.Add(BuiltInCategory.OST_Lines);//添加过滤器
                filter1.Add(BuiltInCategory.OST_Grids);
                filter1.Add(BuiltInCategory.OST_CableTray);
                filter1.Add(BuiltInCategory.OST_DuctCurves);
                filter1.Add(BuiltInCategory.OST_Conduit);
                filter1.Add(BuiltInCategory.OST_PipeCurves);
                filter1.Add(BuiltInCategory.OST_StructuralFraming);
                filter1.Add(BuiltInCategory.OST_StructuralFraming);
                if (dlg.radHori.Checked)
                {
                    filter1.Add(BuiltInCategory.OST_StructuralColumns);
                    filter1.Add(BuiltInCategory.OST_Columns);
                    filter1.Add(BuiltInCategory.OST_Walls);
                    SelectionLinkFilter selectionFilter = new SelectionLinkFilter(doc, false, filter1);
                    r = this.uiDoc.Selection.PickObject(ObjectType.PointOnElement, selectionFilter, LanguageConvert.ChineseString(2118));
                }
                else
                {
                    filter1.Add(BuiltInCategory.OST_Floors);
                    filter1.Add(BuiltInCategory.OST_Levels);
                    SelectionLinkFilter selectionFilter = new SelectionLinkFilter(doc, false, filter1);
                    r = this.uiDoc.Selection.PickObject(ObjectType.PointOnElement, selectionFilter, LanguageConvert.ChineseString(2118));
                }
                #endregion
                // A pick inside a linked model returns the RevitLinkInstance, so the actual
                // element is fetched from the link document through LinkedElementId.
                pointXYZ = r.GlobalPoint;
                elem = doc.GetElement(r);
                if (elem is RevitLinkInstance)
                {
                    elem = (elem as RevitLinkInstance).GetLinkDocument().GetElement(r.LinkedElementId);
                }
                Line referringLineElement;
                if (elem is Grid)
                {
                    referringLineElement = (elem as Grid).Curve as Line;
                }
                else
                {
                    // These references have no usable line of their own here. Returning a null
                    // datum with the element and the point lets GetElementsByRectangleSpider
                    // derive the datum from the elements the user selects next.
                    if (elem.Category.Id.IntegerValue == -2001330 || elem.Category.Id.IntegerValue == -2000100 || elem is Wall || elem is Floor || elem is Level)
                    {
                        selectElement = elem;
                        GlobalPoint = pointXYZ;
                        return null;
                    }
                    // An element with neither a grid curve nor a LocationCurve ends the method
                    // with a null element and a null point as well as a null datum, so callers
                    // must check all three.
                    if (elem.Location is LocationCurve)
                    {
                        LocationCurve lco = elem.Location as LocationCurve;
                        referringLineElement = lco.Curve as Line;
                    }
                    else
                    {
                        selectElement = null;
                        GlobalPoint = null;
                        return null;
                    }
                }
                // A curve location that is not a straight Line gives null after the cast and is
                // rejected with message 2170.
                if (referringLineElement == null)
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2170));
                    continue;
                }
                XYZ p1 = referringLineElement.GetHYEndPoint(0);
                XYZ p2 = referringLineElement.GetHYEndPoint(1);
                XYZ p3 = referringLineElement.Origin;
                // End points and the curve origin are mapped from the linked model before any
                // projection, so every later step works in host coordinates.
                if (elem.Document.IsLinked)
                {
                    LinkedDocument lkd = RevitUtility.GetLinkedDocument(this.doc, elem.Id);
                    p1 = lkd.GetPointInLinkDocument(p1);
                    p2 = lkd.GetPointInLinkDocument(p2);
                    p3 = lkd.GetPointInLinkDocument(p3);
                }
                // Outside section views, a vertical element cannot serve as a reference, because
                // in plan it is only a point. Message 2142 is shown and the user picks again.
                if (elem.Category.Id.IntegerValue != -2001330 && elem.Category.Id.IntegerValue != -2000100 && IsVertical(elem) && this.doc.ActiveView.ViewType != ViewType.Section)
                {
                    BelbeTec.Information(LanguageConvert.ChineseString(2142));
                    continue;
                }
                if (elem == null || referringLineElement == null)
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2170));
                    continue;
                }
                if (elem.Category.Id.IntegerValue == -2000530 || elem.Category.Id.IntegerValue == -2000260)
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2170));
                    continue;
                }

                int count = 0;
                if (dlg.radHori.Checked)
                {
                    if (!IsVertical(elem) && count == 0)
                    {
                        #region             //直线元素：管,风管，电线
                        // Elements whose ends coincide in plan are refused for the same reason as
                        // in GetDatumLine.
                        if (referringLineElement == null || (Math.Abs(p1.X - p2.X) < 0.0001 && Math.Abs(p1.Y - p2.Y) < 0.0001))
                        {
                            BelbeTec.Show(LanguageConvert.ChineseString(2170));
                            continue;
                        }
                        // Stored for OrderByOutlineSpacing, exactly as in GetDatumLine.
                        this.insulationThickness = GetInsulationThickness(elem);
                        Line referringLine = Line.CreateBound(new XYZ(p1.X, p1.Y, 0),
                            new XYZ(p2.X, p2.Y, 0));
                        XYZ p4 = referringLine.GetEndPoint(0);
                        XYZ p5 = referringLine.GetEndPoint(1);

                        ObmeMex datumLineOri = new ObmeMex(p4, p5);
                        // The flattened datum is made unbound before the perpendicular is
                        // intersected with it and before it is returned.
                        datumLineOri.MakeUnBound();
                        XYZ pipeDirection = new XYZ();
                        double diameter = GetDiameterOrWidth(elem, null, null, null, dlg.BeCaclInsulationThickness());
                        if (diameter == -1)
                        {
                            BelbeTec.Show(LanguageConvert.ChineseString(2170));
                            continue;
                        }
                        // Category -2001320 is treated as having width even when the measured
                        // width is 0, so it takes the edge-shift branch below.
                        if (diameter == 0 && elem.Category.Id.IntegerValue != -2001320)
                        {
                            // In a section view a grid is drawn vertically. The datum becomes a 2
                            // ft upright segment starting at the grid origin projected onto the
                            // view plane, and any other zero-width element keeps its flattened
                            // centre line.
                            if (elem is Grid && doc.ActiveView.ViewType == ViewType.Section)//针对轴网的特殊处理
                            {
                                Plane dyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
                                XYZ ptMirror = GetProjectPointByPlane(p3, dyPlane);

                                XYZ ptMirror1 = new XYZ(ptMirror.X, ptMirror.Y, ptMirror.Z + 2);
                                datumLine = new ObmeMex(ptMirror, ptMirror1);
                            }

                            else datumLine = datumLineOri;
                        }
                        else if (diameter > 0 || elem.Category.Id.IntegerValue == -2001320)
                        {
                            // Same cross product on-line test as in GetDatumLine. A pick close to
                            // the axis keeps the centre line.
                            if (Math.Abs((referringLine.GetEndPoint(0).X - pointXYZ.X) * (referringLine.GetEndPoint(1).Y - pointXYZ.Y) - (referringLine.GetEndPoint(1).X - pointXYZ.X) * (referringLine.GetEndPoint(0).Y - pointXYZ.Y)) < 0.5)//在线上
                            {
                                datumLine = datumLineOri;
                            }
                            else
                            {
                                if (datumLineOri.StartPoint.X != datumLineOri.EndPoint.X && datumLineOri.StartPoint.Y != datumLineOri.EndPoint.Y)
                                {
                                    pipeDirection = new XYZ(1, -(datumLineOri.EndPoint.X - datumLineOri.StartPoint.X) / (datumLineOri.EndPoint.Y - datumLineOri.StartPoint.Y), 0).Normalize();
                                }
                                else if (datumLineOri.StartPoint.X == datumLineOri.EndPoint.X)
                                {
                                    pipeDirection = new XYZ(1, 0, 0);
                                }
                                else if (datumLineOri.StartPoint.Y == datumLineOri.EndPoint.Y)
                                {
                                    pipeDirection = new XYZ(0, 1, 0);
                                }
                                Line lineSelect = Line.CreateUnbound(new XYZ(pointXYZ.X, pointXYZ.Y, 0), pipeDirection);
                                // IntersectionPoint can return null, and in that case the centre
                                // line is used instead of shifting by half the width.
                                XYZ insertPoint = datumLineOri.IntersectionPoint(lineSelect);
                                if (insertPoint == null)
                                {
                                    datumLine = datumLineOri;
                                }
                                else
                                {
                                    XYZ vector = (insertPoint - new XYZ(pointXYZ.X, pointXYZ.Y, 0)).Normalize();
                                    datumLine = new ObmeMex(datumLineOri.StartPoint - vector * diameter / 2, datumLineOri.EndPoint - vector * diameter / 2);

                                }
                            }
                        }
                        //判断基准线不为空
                        if (datumLine != null) isWhile = false;
                        #endregion
                    }
                    else
                    {
                        #region  //垂直管道的情况
                        // A vertical element is only accepted in a section view, because the check
                        // above rejects it elsewhere. Its end points are projected onto the view
                        // plane, so the datum lies in the plane the section shows.
                        if (referringLineElement == null)
                        {
                            BelbeTec.Show(LanguageConvert.ChineseString(2170));
                            continue;
                        }
                        this.insulationThickness = GetInsulationThickness(elem);
                        Plane dyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
                        Line referringLine = null;
                        XYZ ptMirror0 = GetProjectPointByPlane(p1, dyPlane);
                        XYZ ptMirror1 = GetProjectPointByPlane(p2, dyPlane);

                        referringLine = Line.CreateBound(ptMirror0, ptMirror1);
                        XYZ p4 = referringLine.GetEndPoint(0);
                        XYZ p5 = referringLine.GetEndPoint(1);
                        if (elem.Document.IsLinked)
                        {
                            LinkedDocument lkd = RevitUtility.GetLinkedDocument(this.doc, elem.Id);
                            p4 = lkd.GetPointInLinkDocument(referringLine.GetEndPoint(0));
                            p5 = lkd.GetPointInLinkDocument(referringLine.GetEndPoint(1));
                        }

                        ObmeMex datumLineOri = new ObmeMex(p4, p5);
                        datumLineOri.MakeUnBound();
                        XYZ pipeDirection = new XYZ();
                        double diameter = GetDiameterOrWidth(elem, null, null, null, dlg.BeCaclInsulationThickness());
                        if (diameter == -1)
                        {
                            BelbeTec.Show(LanguageConvert.ChineseString(2170));
                            continue;
                        }
                        // A zero-width vertical reference only gives a datum when it is a
                        // DetailLine in a section: a 2 ft upright segment through its projected
                        // origin. In any other case datumLine stays null and the loop asks for
                        // another pick.
                        if (diameter == 0 && elem.Category.Id.IntegerValue != -2001320)
                        {
                            if (elem is DetailLine && doc.ActiveView.ViewType == ViewType.Section)
                            {
                                XYZ ptMirror = GetProjectPointByPlane(p3, dyPlane);

                                XYZ ptMirrora = new XYZ(ptMirror.X, ptMirror.Y, ptMirror.Z + 2);
                                datumLine = new ObmeMex(ptMirror, ptMirrora);
                            }
                        }
                        else if (diameter > 0 || elem.Category.Id.IntegerValue == -2001320)
                        {

                            // The element direction crossed with the view normal gives the
                            // perpendicular inside the view plane. For an element along (0, 0, 1)
                            // and a normal (0, −1, 0), the cross product is (1, 0, 0), a
                            // horizontal line across the section.
                            pipeDirection = new XYZ(p5.X - p4.X, p5.Y - p4.Y, p5.Z - p4.Z);//判断方向
                            XYZ normal = dyPlane.Normal;
                            pipeDirection = pipeDirection.CrossProduct(normal);//叉乘
                            XYZ tempPointXYZ = GetProjectPointByPlane(pointXYZ, dyPlane);
                            Line lineSelect = Line.CreateUnbound(tempPointXYZ, pipeDirection);
                            XYZ insertPoint = datumLineOri.IntersectionPoint(lineSelect);
                            if (insertPoint == null)
                            {
                                datumLine = datumLineOri;
                            }
                            else
                            {
                                XYZ vector = (insertPoint - tempPointXYZ).Normalize();
                                datumLine = new ObmeMex(datumLineOri.StartPoint - vector * diameter / 2, datumLineOri.EndPoint - vector * diameter / 2);

                            }
                        }

                        if (datumLine != null) isWhile = false;
                        #endregion
                    }
                }
                else
                {
                    #region //这里是第二种情况

                    // Vertical mode measures the element's height instead of its plan position.
                    // Top and bottom are relative to the reference level, so the level elevation
                    // is added to both. Types not listed leave all three values at 0, which gives
                    // a datum at height 0.
                    double z1 = 0;
                    double z2 = 0;
                    double central = 0;
                    if (elem is Duct)
                    {
                        z1 = elem.get_Parameter(BuiltInParameter.RBS_DUCT_TOP_ELEVATION).AsDouble();
                        z2 = elem.get_Parameter(BuiltInParameter.RBS_DUCT_BOTTOM_ELEVATION).AsDouble();
                        central = (elem as MEPCurve).ReferenceLevel.Elevation;
                    }
                    else if (elem is Pipe)
                    {
                        // A pipe has no top or bottom parameter, so they are derived from offset ±
                        // half the outer diameter. With an offset of 3 ft, a 0.5 ft pipe and a
                        // level at 10 ft, this gives z1 = 3.25, z2 = 2.75 and tem = 13.
                        double dn = elem.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble();
                        double wt = elem.get_Parameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                        z1 = dn + wt / 2;
                        z2 = dn - wt / 2;
                        central = (elem as Pipe).ReferenceLevel.Elevation;

                    }
                    else if (elem is CableTray)
                    {
                        z1 = elem.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
                        z2 = elem.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
                        central = (elem as CableTray).ReferenceLevel.Elevation;
                    }
                    else if (elem is Conduit)
                    {
                        z1 = elem.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
                        z2 = elem.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
                        central = (elem as Conduit).ReferenceLevel.Elevation;
                    }
                    else if (elem.Category.Id.IntegerValue == -2001320)
                    {
                        z1 = elem.get_Parameter(BuiltInParameter.ROOF_HEIGHTABOVELEVEL_PARAM).AsDouble();
                        z2 = elem.get_Parameter(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM).AsDouble();
                        central = 0;
                    }
                    // The datum is a fixed horizontal segment from X=0 to X=5 at the averaged
                    // absolute height. Its end points do not depend on the picked element.
                    double tem = (z1 + central + z2 + central) / 2;

                    datumLine = new ObmeMex(new XYZ(0, 0, tem), new XYZ(5, 0, tem));

                    if (datumLine != null) isWhile = false;
                    #endregion
                }

            }
            selectElement = elem;
            GlobalPoint = pointXYZ;
            return datumLine;
        }

        /// <summary>
        /// Same reflect-and-average projection as GetProjectPointOnPlane, exposed as static so
        /// other code can project points without an instance.
        /// </summary>
        public static XYZ GetProjectPointByPlane(XYZ ptTest, Plane pl)
        {
            ///计算对称点
            XYZ irrPoint = Autodesk.Revit.DB.Transform.CreateReflection(pl).OfPoint(ptTest);
            irrPoint = (ptTest + irrPoint) * 0.5;

            return irrPoint;

        }


        /// <summary>
        /// 通过框选选择配管并确定选择的配管是否被选中
        /// </summary>
        /// <param name="elem">基准元素基准</param>
        /// <param name="datumLine"></param>基准线
        /// <returns></returns>
        public List<Element> GetElementsByRectangle(Element elem, ObmeMex datumLine)
        {
            // Repeats the rectangle pick until it is non-empty and every element shares one
            // category. JudgElemsCategory shows its own message on a mismatch, so the loop here
            // simply picks again.
            RectangleSelectFilter PipeSelectFilter = new RectangleSelectFilter();
            List<Element> rectangleSelectedPipes = new List<Element>();
            bool whileRectangle = true;
            while (whileRectangle)
            {
                rectangleSelectedPipes = selection.PickElementsByRectangle(PipeSelectFilter, LanguageConvert.ChineseString(2212)).ToList();
                if (rectangleSelectedPipes.Count == 0)
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2264));
                    continue;
                }
                if (JudgElemsCategory(rectangleSelectedPipes) == false)
                {
                    continue;
                }
                else
                {
                    whileRectangle = false;
                }
            }
            List<Element> rectangleSelectedPipeTrue = new List<Element>();
            foreach (Element e in rectangleSelectedPipes)
            {
                LocationCurve locationCurve = e.Location as LocationCurve;
                // Each selected element is flattened to Z=0 like the datum and kept only when it
                // is parallel within 0.0001. The datum element itself is left out by comparing
                // Ids. Every selected element must have a LocationCurve.
                Line referringLine = Line.CreateBound(new XYZ(locationCurve.Curve.GetEndPoint(0).X, locationCurve.Curve.GetEndPoint(0).Y, 0),
                    new XYZ(locationCurve.Curve.GetEndPoint(1).X, locationCurve.Curve.GetEndPoint(1).Y, 0));
                if (datumLine.IsParallel(referringLine, 0.0001))
                {
                    if (elem.Id != e.Id)
                    {
                        rectangleSelectedPipeTrue.Add(e);
                    }
                }
            }
            return rectangleSelectedPipeTrue;
        }

        /// <summary>
        /// 通过框选选择配管并确定选择的配管是否被选中
        /// </summary>
        /// <param name="elem">基准元素基准</param>
        /// <param name="datumLine"></param>基准线
        /// <returns></returns>
        public List<Element> GetElementsByRectangleSpider(Element elem, XYZ GlobalPoint, ref ObmeMex datumLine, FormGetPipeSpacingSpider dlg)
        {
            // The selection method depends on the dialog's ConnectStyle: FRAME uses a rectangle
            // and SINGLE uses individual picks. Both loops only end with a non-empty list, which
            // the [0] accesses below rely on. datumLine is passed by ref because walls, floors,
            // levels and line references replace the caller's datum here.
            PipeSelectFilter PipeSelectFilter = new PipeSelectFilter();
            List<Element> rectangleSelectedPipes = new List<Element>();
            bool whileRectangle = true;
            ObmeMex datumLeftLine;
            Plane dyPlane;
            int count;
            if (dlg.ConnectStyle == ConnectStyleEnum.FRAME)
            {
                while (whileRectangle)
                {
                    rectangleSelectedPipes = selection.PickElementsByRectangle(PipeSelectFilter, LanguageConvert.ChineseString(2212)).ToList();
                    if (rectangleSelectedPipes.Count == 0)
                    {
                        BelbeTec.Show(LanguageConvert.ChineseString(2264));
                        continue;
                    }
                    if (rectangleSelectedPipes.Count > 0)
                    {
                        whileRectangle = false;
                    }

                    //判断元素是否满足条件？
                    foreach (Element temp in rectangleSelectedPipes)
                    {
                        XYZ begin = ((temp.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                        XYZ end = ((temp.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                        // A selected element counts as vertical when its plan ends coincide and
                        // its ends differ in height by more than 0.015 ft. Outside section views
                        // one such element rejects the whole selection: the list is cleared,
                        // message 2142 is shown and the user selects again.
                        if (Math.Abs(begin.X - end.X) < 0.0001 && Math.Abs(begin.Y - end.Y) < 0.0001 && Math.Abs(begin.Z - end.Z) > 0.015)
                        {
                            if (doc.ActiveView.ViewType != ViewType.Section)
                            {
                                whileRectangle = true;
                                rectangleSelectedPipes = new List<Element>();
                                //不能竖向选择
                                BelbeTec.Information(LanguageConvert.ChineseString(2142));
                                break;
                            }
                        }
                    }
                }
            }
            else if (dlg.ConnectStyle == ConnectStyleEnum.SINGLE)
            {
                while (whileRectangle)
                {
                    // PickObjects returns references in the host document, and each one is turned
                    // into its element. The list is only cleared when a vertical element rejects
                    // the selection.
                    foreach (Reference r in this.uiDoc.Selection.PickObjects(ObjectType.Element, PipeSelectFilter, LanguageConvert.ChineseString(2212)))
                    {
                        rectangleSelectedPipes.Add(doc.GetElement(r));
                    }
                    if (rectangleSelectedPipes.Count == 0)
                    {
                        BelbeTec.Show(LanguageConvert.ChineseString(2264));
                        continue;
                    }
                    if (rectangleSelectedPipes.Count > 0)
                    {
                        whileRectangle = false;
                    }
                    //判断元素是否满足条件？
                    foreach (Element temp in rectangleSelectedPipes)
                    {
                        XYZ begin = ((temp.Location as LocationCurve).Curve as Line).GetHYEndPoint(0);
                        XYZ end = ((temp.Location as LocationCurve).Curve as Line).GetHYEndPoint(1);
                        if (Math.Abs(begin.X - end.X) < 0.0001 && Math.Abs(begin.Y - end.Y) < 0.0001 && Math.Abs(begin.Z - end.Z) > 0.015)
                        {
                            if (doc.ActiveView.ViewType != ViewType.Section)
                            {
                                whileRectangle = true;
                                rectangleSelectedPipes = new List<Element>();
                                BelbeTec.Information(LanguageConvert.ChineseString(2142));
                                break;
                            }
                        }
                    }
                }
            }
            //判断是否是线元素
            if (elem.Category.Id.IntegerValue == -2001330 || elem.Category.Id.IntegerValue == -2000100)
            {
                // For these two raw category IDs, the datum is laid through the reference's
                // location point, or the midpoint of its curve, along the direction of the first
                // selected element. The second point is twice that direction vector away. A
                // reference with neither kind of location gives message 2296 and an empty result.
                LocationCurve lc = rectangleSelectedPipes[0].Location as LocationCurve;
                XYZ tmp1 = lc.Curve.GetHYEndPoint(0);
                XYZ tmp2 = lc.Curve.GetHYEndPoint(1);
                XYZ ptLocation = XYZ.Zero;
                if (elem.Location is LocationPoint)
                {
                    ptLocation = (elem.Location as LocationPoint).Point;
                }
                else if (elem.Location is LocationCurve)
                {
                    XYZ t1 = (elem.Location as LocationCurve).Curve.GetEndPoint(0);
                    XYZ t2 = (elem.Location as LocationCurve).Curve.GetEndPoint(1);
                    ptLocation = (t1 + t2) / 2;
                }
                else
                {
                    BelbeTec.Show(LanguageConvert.ChineseString(2296));
                    return new List<Element>(0);
                }
                XYZ value = tmp2 - tmp1;
                XYZ endoint = ptLocation + value * 2;

                dyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
                XYZ firstPt, secondPt;
                // In section and elevation views both points are projected onto the view plane. In
                // other views they are flattened to Z=0, matching how the selected elements are
                // compared below.
                if (doc.ActiveView.ViewType == ViewType.Section || doc.ActiveView.ViewType == ViewType.Elevation)
                {
                    firstPt = GetProjectPointByPlane(ptLocation, dyPlane);
                    secondPt = GetProjectPointByPlane(endoint, dyPlane);
                }
                else
                {
                    firstPt = new XYZ(ptLocation.X, ptLocation.Y, 0);
                    secondPt = new XYZ(endoint.X, endoint.Y, 0);
                }

                if (elem.Document.IsLinked)
                {
                    LinkedDocument lkd = RevitUtility.GetLinkedDocument(this.doc, elem.Id);
                    firstPt = lkd.GetPointInLinkDocument(firstPt);
                    secondPt = lkd.GetPointInLinkDocument(secondPt);
                }
                datumLeftLine = new ObmeMex(firstPt, secondPt);
                datumLeftLine.MakeUnBound();

                XYZ pipeDirection = new XYZ();
                // Whichever branch runs and whatever the intersection gives, the datum ends up
                // through the start and end points of datumLeftLine.
                if (IsVertical(rectangleSelectedPipes[0]))
                {
                    XYZ dirction = value;
                    XYZ normal = dyPlane.Normal;
                    pipeDirection = dirction.CrossProduct(normal);//叉乘
                    XYZ tempPointXYZ = GetProjectPointByPlane(GlobalPoint, dyPlane);
                    Line lineSelect = Line.CreateUnbound(tempPointXYZ, pipeDirection);
                    XYZ insertPoint = datumLeftLine.IntersectionPoint(lineSelect);
                    if (insertPoint == null)
                    {
                        datumLine = datumLeftLine;
                    }
                    else
                    {
                        XYZ vector = (insertPoint - tempPointXYZ).Normalize();
                        datumLine = new ObmeMex(datumLeftLine.StartPoint, datumLeftLine.EndPoint);
                    }
                }
                else
                {
                    if (datumLeftLine.StartPoint.X != datumLeftLine.EndPoint.X && datumLeftLine.StartPoint.Y != datumLeftLine.EndPoint.Y)
                    {
                        pipeDirection = new XYZ(1, -(datumLeftLine.EndPoint.X - datumLeftLine.StartPoint.X) / (datumLeftLine.EndPoint.Y - datumLeftLine.StartPoint.Y), 0).Normalize();
                    }
                    else if (datumLeftLine.StartPoint.X == datumLeftLine.EndPoint.X)
                    {
                        pipeDirection = new XYZ(1, 0, 0);
                    }
                    else if (datumLeftLine.StartPoint.Y == datumLeftLine.EndPoint.Y)
                    {
                        pipeDirection = new XYZ(0, 1, 0);
                    }
                    Line lineSelect = Line.CreateUnbound(new XYZ(GlobalPoint.X, GlobalPoint.Y, 0), pipeDirection);
                    XYZ insertPoint = datumLeftLine.IntersectionPoint(lineSelect);
                    if (insertPoint == null)
                    {
                        datumLine = datumLeftLine;
                    }
                    else
                    {
                        XYZ vector = (insertPoint - new XYZ(GlobalPoint.X, GlobalPoint.Y, 0)).Normalize();
                        datumLine = new ObmeMex(datumLeftLine.StartPoint, datumLeftLine.EndPoint);
                    }
                }
            }
            else if (elem is Wall)
            {
                // When the first selected element is vertical, the wall's datum is a 2 ft upright
                // segment starting at the wall's first end point projected onto the view plane.
                // Otherwise it is the wall's location line flattened to Z=0. Both are mapped from
                // a linked model when needed.
                if (IsVertical(rectangleSelectedPipes[0]))
                {
                    Line lineUpDown = null;

                    dyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
                    XYZ firstPt = GetProjectPointByPlane(((elem.Location as LocationCurve).Curve as Line).GetEndPoint(0), dyPlane);
                    XYZ secondPt = new XYZ(firstPt.X, firstPt.Y, firstPt.Z + 2);

                    lineUpDown = Line.CreateBound(firstPt, secondPt);
                    if (elem.Document.IsLinked)
                    {
                        LinkedDocument lkd = RevitUtility.GetLinkedDocument(this.doc, elem.Id);
                        firstPt = lkd.GetPointInLinkDocument(lineUpDown.GetEndPoint(0));
                        secondPt = lkd.GetPointInLinkDocument(lineUpDown.GetEndPoint(1));
                    }

                    ObmeMex datumLineLast = new ObmeMex(firstPt, secondPt);
                    datumLine = datumLineLast;
                }
                else
                {
                    Line referringLine = (((elem.Location as LocationCurve).Curve as Line));
                    Line referringLine1 = Line.CreateBound(new XYZ(referringLine.GetEndPoint(0).X, referringLine.GetEndPoint(0).Y, 0),
                        new XYZ(referringLine.GetEndPoint(1).X, referringLine.GetEndPoint(1).Y, 0));

                    XYZ p1 = referringLine1.GetEndPoint(0);
                    XYZ p2 = referringLine1.GetEndPoint(1);
                    if (elem.Document.IsLinked)
                    {
                        LinkedDocument lkd = RevitUtility.GetLinkedDocument(this.doc, elem.Id);
                        p1 = lkd.GetPointInLinkDocument(referringLine1.GetEndPoint(0));
                        p2 = lkd.GetPointInLinkDocument(referringLine1.GetEndPoint(1));
                    }
                    ObmeMex datumLineOri1 = new ObmeMex(p1, p2);
                    datumLine = datumLineOri1;

                }
            }
            else if (elem is Floor)
            {

                // A floor's datum is a fixed horizontal segment at half the sum of its
                // height-above-level and thickness parameters. A level's datum uses its elevation
                // directly.
                double z1 = elem.get_Parameter(BuiltInParameter.ROOF_HEIGHTABOVELEVEL_PARAM).AsDouble();
                double z2 = elem.get_Parameter(BuiltInParameter.ROOF_ATTR_THICKNESS_PARAM).AsDouble();
                double tem = (z1 + z2) / 2;
                datumLine = new ObmeMex(new XYZ(0, 0, tem), new XYZ(5, 0, tem));
            }
            else if (elem is Level)
            {
                double tem = (elem as Level).Elevation;
                datumLine = new ObmeMex(new XYZ(0, 0, tem), new XYZ(5, 0, tem));
            }


            List<Element> trueList = new List<Element>();
            // Recomputed here because not every branch above sets dyPlane, and vertical elements
            // below need it for projection.
            dyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
            count = 0;


            foreach (Element e in rectangleSelectedPipes)
            {
                LocationCurve locationCurve = e.Location as LocationCurve;
                XYZ tp1 = locationCurve.Curve.GetHYEndPoint(0);
                XYZ tp2 = locationCurve.Curve.GetHYEndPoint(1);

                if (dlg.radHori.Checked)
                {
                    Line referringLine;
                    // Horizontal elements are flattened to Z=0. Vertical ones are projected onto
                    // the view plane so they can be compared with a datum drawn in a section.
                    if (IsVertical(e) == false)
                    {
                        referringLine = Line.CreateBound(new XYZ(locationCurve.Curve.GetEndPoint(0).X, locationCurve.Curve.GetEndPoint(0).Y, 0),
                            new XYZ(locationCurve.Curve.GetEndPoint(1).X, locationCurve.Curve.GetEndPoint(1).Y, 0));
                    }
                    else
                    {
                        XYZ ptMirror = GetProjectPointByPlane(locationCurve.Curve.GetEndPoint(0), dyPlane);

                        XYZ ptMirror1 = GetProjectPointByPlane(locationCurve.Curve.GetEndPoint(1), dyPlane);

                        referringLine = Line.CreateBound(ptMirror, ptMirror1);
                    }
                    // The tolerance is 0.2 degrees in radians, about 0.00349. Elements that are
                    // not parallel are dropped, and message 2316 is shown only for the first of
                    // them because count is set to 1.
                    if (datumLine.IsParallel(referringLine, 0.2 * Math.PI / 180))
                    {
                        ///相对平行
                        trueList.Add(e);
                    }
                    else if (count == 0)
                    {
                        BelbeTec.Show(LanguageConvert.ChineseString(2316));
                        count = 1;
                    }
                }
                else//垂直的不用判断平行
                {
                    // In vertical mode every selected element is kept, since the datum there is a
                    // horizontal line at one height.
                    trueList.Add(e);
                }
            }
            return trueList;
        }

        /// <summary>
        /// 按中心线距离排序
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="verticalVector"></param>
        /// <param name="spacing"></param>
        public void OrderByCentreSpacing(Dictionary<Element, double> dictionary, XYZ verticalVector, double spacing)
        {
            // Each pass takes the entry with the smallest value and moves it by
            // −verticalVector·(i·spacing − value). An element whose value is its distance along
            // −verticalVector therefore ends at exactly i·spacing. For spacing 0.5 and values {A:
            // 0.3, B: 1.2}, A moves 0.2 and lands at 0.5, and B moves −0.2 and lands at 1.0.
            int i = 1;
            do
            {
                // The first entry is only a placeholder. The loop replaces it with the minimum,
                // and equal values resolve to whichever comes first in enumeration. The dictionary
                // must not be empty, because ElementAt(0) throws, and it is emptied by the time
                // the method returns.
                KeyValuePair<Element, double> minusDictionaryFirst = dictionary.ElementAt<KeyValuePair<Element, double>>(0);
                double min = dictionary.Min(e => e.Value);
                foreach (KeyValuePair<Element, double> kvp in dictionary)
                {
                    if (kvp.Value == min)
                    {
                        XYZ vectorMove = -verticalVector * (i * spacing - kvp.Value);
                        ElementTransformUtils.MoveElement(doc, kvp.Key.Id, vectorMove);
                        minusDictionaryFirst = kvp;
                        i++;
                        break;
                    }
                }
                dictionary.Remove(minusDictionaryFirst.Key);
            } while (dictionary.Count > 0);
        }

        /// <summary>
        /// 按外轮廓距离排序
        /// </summary>
        /// <param name="dictionary"></param>
        /// <param name="verticalVector"></param>
        /// <param name="spacing"></param>
        /// <param name="datumElem"></param>
        /// <param name="dlg"></param>
        public void OrderByOutlineSpacing(Dictionary<Element, double> dictionary, XYZ verticalVector, double spacing, Element datumElem, FormGetPipeSpacingSpider dlg)
        {
            // Spaces elements by the gap between their outlines instead of their centres.
            // translation collects the half widths already passed, and the target distance for the
            // i-th nearest element is i·spacing + translation. Values are read and moved exactly
            // as in OrderByCentreSpacing.
            double translation = 0;
            int i = 1;
            Element preElement = datumElem;
            double sumMinus = 0;
            double sumPlus = 0;
            do
            {
                KeyValuePair<Element, double> minusDictionaryFirst = dictionary.ElementAt<KeyValuePair<Element, double>>(0);
                double min = dictionary.Min(e => e.Value);
                foreach (KeyValuePair<Element, double> kvp in dictionary)
                {
                    if (kvp.Value == min)
                    {
                        // Half of this element's width is added before it is placed and the other
                        // half after it, so the next element is pushed past the whole width. For
                        // the first element, PipeDiameter is also added, plus insulationThickness
                        // / 2 (one side) when insulation is counted.
                        translation += GetDiameterOrWidthNew(kvp.Key, datumElem, dlg) * 0.5;
                        if (i == 1)
                        {
                            translation += this.PipeDiameter;
                        }
                        if (i == 1 && dlg.BeCaclInsulationThickness())
                            translation += this.insulationThickness / 2;

                        if (dlg.ckbRound.Checked)
                        {
                            // Rounding mode works in millimetres, using 304.8 mm per internal
                            // foot. sumMinus holds the sum of earlier unrounded steps and sumPlus
                            // the sum of earlier rounded ones. x is the step from the previous
                            // element's target, and z is that step rounded up to a multiple of the
                            // combo value.
                            int valueInt = dlg.cmbValue.Text.ToInt(0);
                            double x = ((i * spacing + translation) * 304.8 - sumMinus);
                            double z = 0;
                            if (preElement is Duct)
                            {
                                // The previous element's flow string comes from the name of its
                                // start connector, and so does the current element's when it is a
                                // Duct. A Pipe or Conduit is given the first marker string
                                // directly, so it always qualifies for rounding in this branch.
                                string flowPre = IsFlowDirectionInorOut(preElement as Duct);
                                string flow = string.Empty;
                                if (kvp.Key is Duct)
                                {
                                    flow = IsFlowDirectionInorOut(kvp.Key as Duct);
                                }
                                else if (kvp.Key is Pipe || kvp.Key is Conduit)
                                {
                                    flow = "进";
                                }
                                if (flowPre.Equals("进") || flowPre.Equals("人") || flow.Equals("进") || flow.Equals("人"))
                                {
                                    // x is rounded to a whole millimetre away from zero, then
                                    // raised to the next multiple of valueInt. With valueInt 50: a
                                    // first target of 512.3 mm gives x = 512 and z = 550. A second
                                    // target of 812.7 mm gives x = 300.7 − rounded to 301, which
                                    // becomes z = 350, so that element lands at 550 + 350 = 900
                                    // mm.
                                    x = (double)Math.Round((decimal)x, 0, MidpointRounding.AwayFromZero);
                                    double y = x % valueInt;
                                    // When valueInt is 0 the double remainder is NaN, so the
                                    // rounded millimetre value is used without snapping to a
                                    // multiple.
                                    if (y == 0 || double.IsNaN(y))
                                    {
                                        z = x;
                                    }
                                    else
                                    {
                                        double h = valueInt - y;
                                        z = x + h;
                                    }
                                    // The new distance is the sum of all rounded steps so far,
                                    // converted back to feet. Subtracting the current value gives
                                    // the move along −verticalVector.
                                    double len = (z + sumPlus) / 304.8 - kvp.Value;
                                    XYZ vectorMove1 = -verticalVector * len;
                                    ElementTransformUtils.MoveElement(doc, kvp.Key.Id, vectorMove1);
                                    sumMinus += x;
                                    sumPlus += z;
                                }
                                else
                                {
                                    // Without a matching flow marker the step is neither rounded
                                    // nor snapped. It is still added to both sums, so later steps
                                    // continue from this element's exact position.
                                    z = x;
                                    double len = (z + sumPlus) / 304.8 - kvp.Value;
                                    XYZ vectorMove1 = -verticalVector * len;
                                    ElementTransformUtils.MoveElement(doc, kvp.Key.Id, vectorMove1);
                                    sumMinus += x;
                                    sumPlus += z;
                                }
                            }
                            else if (preElement is Pipe || preElement is Conduit)
                            {
                                // When the previous element is a Pipe or Conduit, the step is
                                // always rounded and snapped, whatever the current element is.
                                x = (double)Math.Round((decimal)x, 0, MidpointRounding.AwayFromZero);
                                double y = x % valueInt;
                                if (y == 0 || double.IsNaN(y))
                                {
                                    z = x;
                                }
                                else
                                {
                                    double h = valueInt - y;
                                    z = x + h;
                                }
                                double len = (z + sumPlus) / 304.8 - kvp.Value;
                                XYZ vectorMove1 = -verticalVector * len;
                                ElementTransformUtils.MoveElement(doc, kvp.Key.Id, vectorMove1);
                                sumMinus += x;
                                sumPlus += z;
                            }
                            else
                            {
                                // When the previous element is neither a Duct, a Pipe nor a
                                // Conduit (for example the datum element), only the current
                                // element's flow decides whether the step is snapped.
                                string flow = string.Empty;
                                if (kvp.Key is Duct)
                                {
                                    flow = IsFlowDirectionInorOut(kvp.Key as Duct);
                                }
                                else if (kvp.Key is Pipe || kvp.Key is Conduit)
                                {
                                    flow = "进";
                                }
                                if (flow.Equals("进") || flow.Equals("人"))
                                {
                                    x = (double)Math.Round((decimal)x, 0, MidpointRounding.AwayFromZero);
                                    double y = x % valueInt;
                                    if (y == 0 || double.IsNaN(y))
                                    {
                                        z = x;
                                    }
                                    else
                                    {
                                        double h = valueInt - y;
                                        z = x + h;
                                    }
                                    double len = (z + sumPlus) / 304.8 - kvp.Value;
                                    XYZ vectorMove1 = -verticalVector * len;
                                    ElementTransformUtils.MoveElement(doc, kvp.Key.Id, vectorMove1);
                                    sumMinus += x;
                                    sumPlus += z;
                                }
                                else
                                {
                                    z = x;
                                    double len = (z + sumPlus) / 304.8 - kvp.Value;
                                    XYZ vectorMove1 = -verticalVector * len;
                                    ElementTransformUtils.MoveElement(doc, kvp.Key.Id, vectorMove1);
                                    sumMinus += x;
                                    sumPlus += z;
                                }
                            }

                        }
                        else
                        {
                            // Without rounding, the element is moved straight to i·spacing +
                            // translation, measured in feet.
                            XYZ vectorMove = -verticalVector * (i * spacing + translation - kvp.Value);
                            ElementTransformUtils.MoveElement(doc, kvp.Key.Id, vectorMove);
                        }

                        minusDictionaryFirst = kvp;
                        i++;

                        translation += GetDiameterOrWidthNew(kvp.Key, datumElem, dlg) * 0.5;
                        // The element just placed becomes the previous element that the next
                        // iteration checks for flow and type.
                        preElement = kvp.Key;
                        break;
                    }
                }
                dictionary.Remove(minusDictionaryFirst.Key);
            } while (dictionary.Count > 0);
        }

        private string IsFlowDirectionInorOut(Duct e)
        {
            // Wraps the duct in HYPiping<Duct> and returns BradaDor's name for its start
            // connector. OrderByOutlineSpacing compares this name with two marker strings.
            HYPiping<Duct> duct = new HYPiping<Duct>(e);
            return BradaDor.GetConnectorSharpName(duct.StartConnector.Connector);
        }

        /// <summary>
        /// 获取管道直径或线宽（区分水平与竖向排列）
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="datumElem"></param>
        /// <param name="dlg"></param>
        /// <returns></returns>
        public double GetDiameterOrWidthNew(Element elem, Element datumElem, FormGetPipeSpacingSpider dlg)
        {
            // Works like GetDiameterOrWidth, except that in vertical mode trays and ducts report
            // their height (top minus bottom elevation) instead of their width. Grids and
            // structural framing are not listed here, so they return -1.
            double diameter = -1;
            BuiltInCategory categoryName = (BuiltInCategory)(elem.Category.Id.IntegerValue);

            switch (categoryName)
            {
                case BuiltInCategory.OST_Lines:
                    {
                        diameter = 0;
                        break;
                    }
                case BuiltInCategory.OST_CableTray:
                    {
                        // In vertical mode the spacing runs up and down, so a tray's size is its
                        // top elevation minus its bottom elevation. Insulation is not added for
                        // trays.
                        if (dlg.radVert.Checked)
                        {
                            double z1 = elem.get_Parameter(BuiltInParameter.RBS_CTC_TOP_ELEVATION).AsDouble();
                            double z2 = elem.get_Parameter(BuiltInParameter.RBS_CTC_BOTTOM_ELEVATION).AsDouble();
                            diameter = z1 - z2;

                        }
                        else
                        {
                            if (IsVertical(elem))
                            {
                                Plane dyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection,
                                                  doc.ActiveView.Origin);
                                BoundingBoxXYZ pipeBoundingBox = elem.get_BoundingBox(doc.ActiveView);
                                XYZ xyzMax = new XYZ(pipeBoundingBox.Max.X, pipeBoundingBox.Max.Y, 0);
                                XYZ xyzMin = new XYZ(pipeBoundingBox.Min.X, pipeBoundingBox.Min.Y, 0);
                                XYZ xyzMax1 = GetProjectPointByPlane(xyzMax, dyPlane);
                                XYZ xyzMin1 = GetProjectPointByPlane(xyzMin, dyPlane);
                                diameter = xyzMax1.DistanceTo(xyzMin1);
                            }
                            else
                            {
                                if (elem.get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM) != null)
                                {
                                    diameter = elem.get_Parameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).AsDouble();
                                }

                            }
                        }

                        break;
                    }
                case BuiltInCategory.OST_DuctCurves:
                    {
                        // A duct's vertical size is likewise top minus bottom elevation, with
                        // insulation on both sides added when the dialog asks for it.
                        if (dlg.radVert.Checked)
                        {
                            double z1 = elem.get_Parameter(BuiltInParameter.RBS_DUCT_TOP_ELEVATION).AsDouble();
                            double z2 = elem.get_Parameter(BuiltInParameter.RBS_DUCT_BOTTOM_ELEVATION).AsDouble();
                            diameter = z1 - z2;

                            if (dlg.BeCaclInsulationThickness() == false) return diameter;
                            diameter = diameter + this.GetInsulationThickness(elem);
                            return diameter;
                        }
                        else
                        {
                            if (IsVertical(elem))
                            {
                                Plane dyPlane = RevitVersionFuncs.CreatePlanByNormalAndOrigin(doc.ActiveView.ViewDirection, doc.ActiveView.Origin);
                                BoundingBoxXYZ pipeBoundingBox = elem.get_BoundingBox(doc.ActiveView);
                                XYZ xyzMax = new XYZ(pipeBoundingBox.Max.X, pipeBoundingBox.Max.Y, 0);
                                XYZ xyzMin = new XYZ(pipeBoundingBox.Min.X, pipeBoundingBox.Min.Y, 0);
                                XYZ xyzMax1 = GetProjectPointByPlane(xyzMax, dyPlane);
                                XYZ xyzMin1 = GetProjectPointByPlane(xyzMin, dyPlane);
                                diameter = xyzMax1.DistanceTo(xyzMin1);
                                if (dlg.BeCaclInsulationThickness() == false) return diameter;
                                diameter = diameter + this.GetInsulationThickness(elem);
                                return diameter;
                            }
                            else
                            {
                                Parameter para = elem.GetParameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM);
                                Parameter para1 = elem.GetParameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM);
                                if (para != null) diameter = para.AsDouble();
                                else if (para1 != null) diameter = para1.AsDouble();

                                if (dlg.BeCaclInsulationThickness() == false) return diameter;
                                diameter = diameter + this.GetInsulationThickness(elem);
                                return diameter;
                            }
                        }
                        break;
                    }

                case BuiltInCategory.OST_Walls:
                    {
                        // Wall, conduit and pipe sizes are read the same way as in
                        // GetDiameterOrWidth. Only the pipe adds insulation, and it does so
                        // according to the dialog setting.
                        diameter = elem.GetParameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble() / elem.GetParameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble();
                        break;
                    }
                case BuiltInCategory.OST_Conduit:
                    {
                        diameter = elem.GetParameter(BuiltInParameter.RBS_CONDUIT_OUTER_DIAM_PARAM).AsDouble();
                        break;
                    }
                case BuiltInCategory.OST_PipeCurves:
                    {
                        diameter = elem.GetParameter(BuiltInParameter.RBS_PIPE_OUTER_DIAMETER).AsDouble();
                        if (dlg.BeCaclInsulationThickness() == false) return diameter;
                        diameter = diameter + this.GetInsulationThickness(elem);
                        break;
                    }

            }
            return diameter;
        }
    }
}
