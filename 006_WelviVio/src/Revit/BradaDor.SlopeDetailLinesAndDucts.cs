/*
 * Static helpers for Revit MEP work. They compute pipe slope heights from plan distances and
 * generate endpoint pairs for grids of detail lines, then draw and colour those lines. They also
 * read and write duct sizes, fill empty system abbreviations, test which side of a line a point
 * lies on, delete tags in the active view, and copy ducts or flex ducts onto new endpoints. No
 * state is shared: every method works on the document, view or elements passed in, or on the
 * active view. GetSlopPoint is built on GetElementCurve and GetEndValue, and both tag-deleting
 * overloads go through GetAllTag. Methods that change the model need an open transaction, which
 * the caller must supply because none is started here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Revit.RevitExtension;

namespace WelviVio.Revit
{
    /// <summary>
    /// 常用功能
    /// </summary>
    public partial class BradaDor
    {
        #region 坡度相关

        /// <summary>
        /// 求管道中间点的坡度
        /// </summary>
        /// <param name="startPnt"></param>
        /// <param name="endPnt"></param>
        /// <param name="intersectionPnt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetSlopValue(XYZ startPnt, XYZ endPnt, XYZ intersectionPnt)
        {
            var st = new XYZ(startPnt.X, startPnt.Y, 0);
            var en = new XYZ(endPnt.X, endPnt.Y, 0);
            // Both ends are flattened to Z 0, so dis is the plan length of the run, not its sloped
            // length.
            double dis = st.DistanceTo(en);
            double end = new XYZ(intersectionPnt.X, intersectionPnt.Y, 0).DistanceTo(st);

            // Returns the rise from startPnt's height at the plan distance of intersectionPnt from
            // the start, proportional to the full plan length. intersectionPnt is flattened like
            // the ends, so only its plan position counts. Example: start Z 0, end Z 2, plan length 10,
            // point 5 along gives 1. Coincident start and end in plan divides by zero.
            return (endPnt.Z - startPnt.Z) * end / dis;
        }

        /// <summary>
        /// 管道求末端点Z高
        /// </summary>
        /// <param name="startPnt"></param>
        /// <param name="endPnt"></param>
        /// <param name="pnt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetEndValue(XYZ startPnt, XYZ endPnt, XYZ pnt)
        {
            var st = new XYZ(startPnt.X, startPnt.Y, 0);
            var en = new XYZ(endPnt.X, endPnt.Y, 0);
            var project = new XYZ(pnt.X, pnt.Y, 0);
            double dis = st.DistanceTo(en);
            double end = project.DistanceTo(st);

            // Works the other way from GetSlopValue: it takes the rise from startPnt to pnt,
            // measured over pnt's plan distance, and stretches it to the full plan length. The
            // result is a rise relative to startPnt.Z, not an absolute height. Example: start Z 0,
            // pnt Z 1 at plan distance 5, plan length 10 gives 1 * 10 / 5 = 2. A pnt at the
            // start's plan position divides by zero.
            return (pnt.Z - startPnt.Z) * dis / end;
        }

        /// <summary>
        /// 管道坡度在点处的数据
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="pnt"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<XYZ> GetSlopPoint(Pipe pipe, XYZ pnt)
        {
            IList<XYZ> ptlst = new List<XYZ>();
            // Either argument being null returns null instead of an empty list, so callers must
            // test for null.
            if (null == pipe || null == pnt)
            {
                return null;
            }

            XYZ startPnt = GetElementCurve(pipe, 0);
            XYZ endPnt = GetElementCurve(pipe, 1);

            // The ends are ordered so startPnt is always the lower one, and the slope is measured
            // upward from it.
            if (startPnt.Z > endPnt.Z)
            {
                XYZ temp = startPnt;
                startPnt = endPnt;
                endPnt = temp;
            }

            double slopValue = GetEndValue(startPnt, endPnt, pnt);

            ptlst.Add(startPnt);
            // Keeps the higher end's plan position but replaces its Z with the lower end's Z plus
            // the extrapolated rise. Example: lower end Z 0, pnt Z 1 halfway along in plan, gives
            // a new end at Z 2.
            endPnt = new XYZ(endPnt.X, endPnt.Y, startPnt.Z + slopValue);
            ptlst.Add(endPnt);
            return ptlst;
        }

        #endregion 坡度相关

        /// <summary>
        /// 获取Pipe首末点
        /// </summary>
        /// <param name="elem"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetElementCurve(Element elem, int index)
        {
            // The element must have a curve location: for any other Location the `as` cast yields
            // null and the member access throws. Index 0 and 1 are used by callers as the two
            // ends.
            return (elem.Location as LocationCurve)
                .Curve.GetHYEndPoint(index);
        }

        #region DetailLine

        /// <summary>
        ///  画详图线
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="sPoint"></param>
        /// <param name="ePoint"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static DetailLine DrawDetailLine(Document doc, XYZ sPoint, XYZ ePoint)
        {
            // The final argument to CreatObmeMex is passed as true, so the line is created with
            // bounds.
            var obmeMex = doc.CreatObmeMex(sPoint, ePoint, true);
            // The curve is created in the document's active view, and that same view is checked
            // and unhidden below.
            DetailLine detail = doc.Create.NewDetailCurve(doc.ActiveView, obmeMex) as DetailLine;
            //确保显示
            ElementSet detailELSet = new ElementSet();
            // The single new line is wrapped in a set because the unhide call below takes a set of
            // elements.
            detailELSet.Insert(detail);
            // Unhides only when the new line is hidden in the active view, so the drawn line
            // always shows.
            if (detail.IsHidden(doc.ActiveView))
            {
                doc.ActiveView.UnHideHYElements(detailELSet);
            }

            return detail;
        }

        /// <summary>
        /// 传入最大最小点和xy方向间距，返回一个点集合
        /// </summary>
        /// <param name="minPoint"></param>
        /// <param name="maxPoint"></param>
        /// <param name="xDis"></param>
        /// <param name="yDis"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<XYZ, XYZ> GetDLEndPoint(XYZ minPoint, XYZ maxPoint, double xDis, double yDis)
        {
            Dictionary<XYZ, XYZ> dict = new Dictionary<XYZ, XYZ>();
            double firstXValue = minPoint.X;
            double secondYalue = maxPoint.Y;
            // With neither spacing positive there is nothing to step by, so an empty dictionary is
            // returned; a non-positive spacing on one axis just skips that axis.
            if (xDis <= 0 && yDis <= 0)
            {
                return dict;
            }

            if (xDis > 0)
            {
                // The do-while always adds at least one line at minPoint.X, even when minPoint.X
                // is already at or past maxPoint.X. Lines run from minY to maxY at Z 0. Example: X
                // 0 to 10 with xDis 4 gives lines at 0, 4 and 8; 12 fails the strict test, and so
                // does exactly 10 when reached.
                do
                {
                    XYZ xOne = new XYZ(firstXValue, minPoint.Y, 0);
                    XYZ xTwo = new XYZ(firstXValue, maxPoint.Y, 0);
                    dict.Add(xOne, xTwo);
                    firstXValue = firstXValue + xDis;
                }
                while (firstXValue < maxPoint.X);
            }

            if (yDis > 0)
            {
                // Horizontal lines start at the top edge and step down by yDis while still
                // strictly above minPoint.Y. Example: Y 0 to 5 with yDis 2 gives lines at 5, 3 and
                // 1.
                do
                {
                    XYZ yOne = new XYZ(minPoint.X, secondYalue, 0);
                    XYZ yTwo = new XYZ(maxPoint.X, secondYalue, 0);
                    dict.Add(yOne, yTwo);
                    secondYalue = secondYalue - yDis;
                }
                while (secondYalue > minPoint.Y);
            }
            return dict;
        }

        /// <summary>
        /// 任意直线方向轴网布置
        /// </summary>
        /// <param name="xOnePoint"></param>
        /// <param name="xTwoPoint"></param>
        /// <param name="yPoint"></param>
        /// <param name="xDis"></param>
        /// <param name="yDis"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<XYZ, XYZ> GetDLEndPoint(XYZ xOnePoint, XYZ xTwoPoint, XYZ yPoint, double xDis, double yDis)
        {
            Dictionary<XYZ, XYZ> dicts = new Dictionary<XYZ, XYZ>();

            // xOnePoint to xTwoPoint sets the first grid direction and its length; xTwoPoint to
            // yPoint sets the second. Z is kept from the inputs here, not flattened.
            double lenx = xOnePoint.DistanceTo(xTwoPoint);
            double leny = yPoint.DistanceTo(xTwoPoint);

            var dirx = (xTwoPoint - xOnePoint).Normalize();
            var diry = (yPoint - xTwoPoint).Normalize();

            XYZ pOne = new XYZ(0, 0, 0);
            XYZ pTwo = new XYZ(0, 0, 0);

            double firValue = 0;
            double secValue = 0;
            if (xDis > 0)
            {
                // Lines along the second direction, each leny long, start at xOnePoint and step by
                // xDis along the first direction while the offset stays below lenx. Example: xOne
                // (0,0), xTwo (10,0), yPoint (10,6), xDis 5 gives (0,0)-(0,6) and (5,0)-(5,6).
                do
                {
                    pOne = xOnePoint + firValue * dirx;
                    pTwo = xOnePoint + firValue * dirx + leny * diry;
                    dicts.Add(pOne, pTwo);
                    firValue = firValue + xDis;
                }
                while (firValue < lenx);
            }

            if (yDis > 0)
            {
                // Lines parallel to xOnePoint-xTwoPoint are shifted along the second direction by
                // multiples of yDis, starting at offset 0, while the offset stays below leny.
                do
                {
                    pOne = xOnePoint + secValue * diry;
                    pTwo = xTwoPoint + secValue * diry;
                    dicts.Add(pOne, pTwo);
                    secValue = secValue + yDis;
                }
                while (secValue < leny);
            }

            return dicts;
        }

        /// <summary>
        /// geometry的直线构造一个白模的矩形
        /// </summary>
        /// <param name="onePoint"></param>
        /// <param name="twoPoint"></param>
        /// <param name="xSide"></param>
        /// <param name="ySide"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<XYZ> GetDiagonalPoint(XYZ onePoint, XYZ twoPoint, double xSide, double ySide)
        {
            IList<XYZ> hyList = new List<XYZ>();
            double xMin = 0, yMin = 0, yMax = 0;
            // Takes the axis-aligned bounds of the two points, whichever order they are given in,
            // and returns two corners at Z 0. The lower-left corner is moved right by xSide and
            // the upper-right corner is moved down by ySide. Example: points (10,0) and (0,8) with
            // xSide 2 and ySide 3 give (2,0) and (10,5).
            xMin = (onePoint.X > twoPoint.X) ? twoPoint.X : onePoint.X;
            double xMax = (onePoint.X < twoPoint.X) ? twoPoint.X : onePoint.X;

            yMin = (onePoint.Y > twoPoint.Y) ? twoPoint.Y : onePoint.Y;
            yMax = (onePoint.Y < twoPoint.Y) ? twoPoint.Y : onePoint.Y;

            XYZ p1 = new XYZ(xMin + xSide, yMin, 0);    //这里需要以点集合里面x更小的点为起始点
            XYZ p2 = new XYZ(xMax, yMax - ySide, 0);    // 终点相对较远
            hyList.Insert(0, p1);
            hyList.Insert(1, p2);
            return hyList;
        }

        /// <summary>
        /// geometry的直线构造一个白模矩形（不规则）
        /// </summary>
        /// <param name="onePoint"></param>
        /// <param name="twoPoint"></param>
        /// <param name="xSide"></param>
        /// <param name="ySide"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<XYZ> GetDiagonalPoint(XYZ onePoint, XYZ twoPoint, XYZ yPoint, double xSide, double ySide)
        {
            IList<XYZ> xyzlist = new List<XYZ>();
            // normalTw is the unit direction from onePoint to twoPoint, used to shift the first
            // returned point along that edge.
            XYZ normalTw = (twoPoint - onePoint).Normalize();

            ObmeMex hy1 = new ObmeMex(onePoint, twoPoint);
            hy1.MakeUnBound();
            // projectXY is what hy1.GetProject returns for yPoint, taken on the unbounded line
            // through onePoint and twoPoint.
            XYZ projectXY = hy1.GetProject(yPoint);

            // normalY is the unit vector from projectXY toward yPoint. It sets the side on which
            // the ySide offset is applied, and hy2 runs from twoPoint along it.
            XYZ normalY = (yPoint - projectXY).Normalize();
            ObmeMex hy2 = new ObmeMex(twoPoint, twoPoint + normalY);
            hy2.MakeUnBound();

            // The first point is onePoint moved ySide along normalY and xSide along the edge; the
            // second is twoPoint moved only ySide along normalY.
            XYZ xyzp1 = onePoint + ySide * normalY + xSide * normalTw;
            XYZ xyzp2 = twoPoint + ySide * normalY;
            xyzlist.Insert(0, xyzp1);
            xyzlist.Insert(1, xyzp2);

            // The third point is yPoint itself when hy2.IsPointOnLine accepts it, and otherwise
            // hy2's projection of yPoint, so it lies on hy2.
            if (hy2.IsPointOnLine(yPoint))
            {
                xyzlist.Insert(2, yPoint);
            }
            else
            {
                xyzlist.Insert(2, hy2.GetProject(yPoint));
            }

            return xyzlist;
        }

        /// <summary>
        /// 设置所有dl的颜色
        /// </summary>
        /// <param name="ids"></param>
        /// <param name="commandData"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetDetailLineView(ICollection<ElementId> ids, ExternalCommandData commandData)
        {
            // A fixed grey (200,200,200) is set as the projection colour override for every given
            // id. It is applied in the active view of the active UI document, not in a view passed
            // in.
            Color color = new Color(200, 200, 200);
            commandData.Application.ActiveUIDocument.Document.ActiveView.SetHYProjColorOverrideByElement(ids, color);
        }

        #endregion DetailLine

        /// <summary>
        /// 布置管道时选择了考虑管道道系统后，发现管道默认系统类型为单元系统
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="duct"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetSystemSimple(Document doc, Duct duct)
        {
            string bindSavePath = "";
            // A duct without a mechanical system is left alone.
            if (!(duct.MEPSystem is MechanicalSystem))
            {
                return;
            }
            // The enum name of the mechanical system type is passed to GetDuctSystemTypeCH, and
            // the switch compares that result with the HYKeyData keys.
            DuctSystemType stype = (duct.MEPSystem as MechanicalSystem).SystemType;
            string sss = GetDuctSystemTypeCH(stype.ToString());
            switch (sss)
            {
                case HYKeyData.SupplyAir:
                    bindSavePath = HYKeyData.SupplyAirQH;
                    break;
                case HYKeyData.ReturnAir:
                    bindSavePath = HYKeyData.ReturnAirQH;
                    break;
                case HYKeyData.ExhaustAir:
                    bindSavePath = HYKeyData.ExhaustAirQH;
                    break;

                // Any other system type, including user-defined ones, gets a fixed fallback
                // abbreviation.
                default:
                    bindSavePath = "CN1111111^^定义类型";
                    break;
            }
            // The abbreviation parameter is read from the system's type element, not from the
            // system, so setting it affects every system of that type.
            var para = doc.GetElementById(duct.MEPSystem.GetTypeId()).get_Parameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM);
            // Only an empty abbreviation is filled in, so a value already set on the system type
            // is never overwritten.
            if (para.AsString() == "")
            {
                para.Set(bindSavePath);
            }
        }

        /// <summary>
        /// 计算点与直线的位置关系
        /// </summary>
        /// <param name="judgePoint"></param>
        /// <param name="lPointOne"></param>
        /// <param name="lPointTwo"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string JudgePointLineSite(XYZ judgePoint, XYZ lPointOne, XYZ lPointTwo)
        {
            string st = HYKeyData.inNeither;
            // i is the negated 2D cross product of (lPointTwo - lPointOne) and (judgePoint -
            // lPointOne); Z is ignored. Positive means the point is right of the direction from
            // lPointOne to lPointTwo. Example: line (0,0) to (1,0) and point (0,-1) give i = 1, so
            // inRight.
            double i = (lPointTwo.Y - lPointOne.Y) * judgePoint.X + (lPointOne.X - lPointTwo.X) * judgePoint.Y +
                       (lPointTwo.X * lPointOne.Y - lPointOne.X * lPointTwo.Y);
            if (i > 0.0)
            {
                st = HYKeyData.inRight;
            }
            else if (i == 0.0)
            {
                st = HYKeyData.inOnLine;
            }
            else if (i < 0)
            {
                st = HYKeyData.inNeither;
            }
            return st;
        }

        #region 风管相关

        /// <summary>
        /// 获取风管宽度或者直径
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDuctWidthorDiameter(Duct duct)
        {
            double para = 0;
            // The first connector with an oval, rectangular or round shape decides which parameter
            // is read; a duct with none of these returns 0. The value is in Revit internal units.
            foreach (Connector con in duct.ConnectorManager.Connectors)
            {
                //椭圆——宽
                if (con.Shape == ConnectorSharp.Oval)
                {
                    para = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                    break;
                }
                //矩形——宽
                else if (con.Shape == ConnectorSharp.Rect)
                {
                    para = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).AsDouble();
                    break;
                }
                //圆
                else if (con.Shape == ConnectorSharp.Round)
                {
                    para = duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                    break;
                }
            }
            return para;
        }

        /// <summary>
        /// 获取风管高度或直径
        /// </summary>
        /// <param name="duct"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDuctHeightorDiameter(Duct duct)
        {
            double para = 0;
            // There is no break here, so every matching connector overwrites para and the last one
            // decides. Oval and rectangular read the height, round reads the diameter.
            foreach (Connector con in duct.ConnectorManager.Connectors)
            {
                //椭圆
                if (con.Shape == ConnectorSharp.Oval)
                {
                    para = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble();
                }
                //矩形——高
                else if (con.Shape == ConnectorSharp.Rect)
                {
                    para = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).AsDouble();
                }
                //圆
                else if (con.Shape == ConnectorSharp.Round)
                {
                    para = duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).AsDouble();
                }
            }
            return para;
        }

        /// <summary>
        /// 修改风管宽高
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ModifyDuctWidthHeight(Duct duct, int width, int height)
        {
            try
            {
                bool flag = false;
                // width and height are taken in millimetres and divided by 304.8 to get feet,
                // Revit's internal length unit. Example: 500 mm becomes about 1.640 ft. The same
                // sets are repeated for each connector.
                foreach (Connector con in duct.ConnectorManager.Connectors)
                {
                    //椭圆——宽——高
                    if (con.Shape == ConnectorSharp.Oval || con.Shape == ConnectorSharp.Rect)
                    {
                        flag = duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM).Set((double)width / 304.8);

                        // A failed width set returns false at once, before the height is tried.
                        if (!flag)
                            return false;

                        flag = duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM).Set((double)height / 304.8);
                    }
                    //圆
                    else if (con.Shape == ConnectorSharp.Round)
                    {
                        // A round duct uses the width argument as its diameter, and the height
                        // argument is ignored.
                        flag = duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM).Set((double)width / 304.8);
                    }
                }
                // The result is that of the last set performed, and false when no connector has
                // one of the three shapes.
                return flag;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 共享参数是否已加载
        /// </summary>
        /// <param name="element"></param>
        /// <param name="pName"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ShareParaBeExist(Element element, string pName)
        {
            bool ss = false;
            // Returns true at the first parameter that is shared and whose definition name equals
            // pName exactly. A non-shared parameter with the same name does not count.
            foreach (Parameter pa in element.Parameters)
            {
                if (pa.IsShared && pa.Definition.Name == pName)
                {
                    ss = true;
                    break;
                }
            }
            return ss;
        }

        /// <summary>
        /// 修改风管宽高
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="elemId"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ModifyDuctWidthHeight(Document doc, ElementId elemId, int width, int height)
        {
            // Scans every duct element from HYElementFilter for the matching id and resizes it.
            // The bool result of the resize is discarded, so a failed set is not reported to the
            // caller.
            var fltEls = HYElementFilter.GetElementByClass(typeof(Duct), doc);
            foreach (Element el in fltEls)
            {
                if (el.Id == elemId)
                {
                    ModifyDuctWidthHeight(el as Duct, width, height);
                }
            }
        }

        #endregion

        #region 管道相关

        /// <summary>
        /// 布置管道时选择了考虑管道道系统后，发现管道默认系统类型为单元系统
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="pipe"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetSystemSimple(Document doc, Pipe pipe)
        {
            // Without a system the abbreviation is left alone and a message box points the user to
            // tutorial material on slopes.
            if (null != pipe.MEPSystem)
            {
                string bindSavePath = "";
                // The system is cast with `as`, so it must be a piping system: any other kind
                // yields null and SystemType throws.
                PipeSystemType stype = (pipe.MEPSystem as PipingSystem).SystemType;
                string sss = GetPipeSystemTypeCH(stype.ToString());
                switch (sss)
                {
                    case HYKeyData.生活给水:
                        bindSavePath = HYKeyData.生活给水QH;
                        break;

                    case HYKeyData.生活废水:
                        bindSavePath = HYKeyData.生活废水QH;
                        break;

                    case HYKeyData.生活热水:
                        bindSavePath = HYKeyData.生活热水QH;
                        break;

                    case HYKeyData.污水:
                        bindSavePath = HYKeyData.污水QH;
                        break;

                    case HYKeyData.废水:
                        bindSavePath = HYKeyData.废水QH;
                        break;

                    case HYKeyData.雨水:
                        bindSavePath = HYKeyData.雨水QH;
                        break;

                    case HYKeyData.通气:
                        bindSavePath = HYKeyData.通气QH;
                        break;

                    // Types not among the seven mapped keys get HYKeyData.CN joined to a fixed
                    // suffix with "^^".
                    default:
                        bindSavePath = HYKeyData.CN + "^^" + "定义类型";
                        break;
                }
                // As in the duct overload, the abbreviation lives on the system type element and
                // is written only when empty.
                var para = doc.GetElementById(pipe.MEPSystem.GetTypeId()).get_Parameter(BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM);
                if (para.AsString() == "")
                {
                    para.Set(bindSavePath);
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("请在教程栏查看视频尾部关于坡度问题讲解");
            }
        }

        #endregion 管道相关

        #region 标记 Tag

        /// <summary>
        /// 删除构件的所有标记
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <param name="elem"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteTagOfElement(Document doc, BuiltInCategory builtInCategory, Element elem)
        {
            // GetAllTag returns a materialised list, so deleting tags inside this loop does not
            // disturb the enumeration.
            var taglst = GetAllTag(doc, builtInCategory);

            foreach (var item in taglst)
            {
                IndependentTag tag = item as IndependentTag;
                if (tag != null)
                {
                    // Tags are matched by the integer id of the local element they tag, so a tag
                    // whose host is in a linked model is not matched here.
                    if (tag.TaggedLocalElementId.IntegerValue == elem.Id.IntegerValue)
                    {
                        doc.DeleteElement(tag);
                    }
                }
            }
        }

        /// <summary>
        /// 删除风管管件类型标记
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <param name="elem"></param>
        /// <param name="szName"></param>
        /// <param name="bName"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void DeleteTagOfElement(Document doc, BuiltInCategory builtInCategory, Element elem, string szName, bool bName)
        {
            var taglst = GetAllTag(doc, builtInCategory);

            foreach (var item in taglst)
            {
                IndependentTag tag = item as IndependentTag;
                if (tag != null)
                {
                    // bName chooses the filter: true deletes the element's tags with name szName,
                    // false deletes its tags with any other name.
                    if (bName)
                    {
                        if (tag.TaggedLocalElementId.IntegerValue == elem.Id.IntegerValue && tag.Name == szName)
                        {
                            doc.DeleteElement(tag);
                        }
                    }
                    else
                    {
                        if (tag.TaggedLocalElementId.IntegerValue == elem.Id.IntegerValue && tag.Name != szName)
                        {
                            doc.DeleteElement(tag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 获取所有tag
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="builtInCategory"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ICollection<Element> GetAllTag(Document doc, BuiltInCategory builtInCategory)
        {
            FilteredElementCollector fltTag = new FilteredElementCollector(doc);
            // ElementOwnerViewFilter keeps only elements owned by the active view, so tags in
            // other views are never returned. Category and the IndependentTag class narrow the
            // result further.
            ElementOwnerViewFilter eFilter = new ElementOwnerViewFilter(doc.ActiveView.Id);
            return fltTag.WherePasses(eFilter).OfCategory(builtInCategory).OfClass(typeof(IndependentTag)).ToList();
        }

        #endregion 标记 Tag

        #region 拷贝风管

        /// <summary>
        /// 提供要复制的风管，返回一个新的风管
        /// </summary>
        /// <param name="sourceDuct"></param>
        /// <param name="startXYZ"></param>
        /// <param name="endXYZ"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Duct NewDuct(Duct sourceDuct, XYZ startXYZ, XYZ endXYZ)
        {
            Duct newDuct = null;
            if (null == sourceDuct || null == startXYZ || null == endXYZ)
            {
                return null;
            }
            var doc = sourceDuct.Document;
            HYDocument hyDoc = new HYDocument(doc);
            {
                // The source is copied in place with a zero offset; only its curve is moved
                // afterwards, so type, size and system come from the copy.
                var newids = ElementTransformUtils.CopyElement(doc, sourceDuct.Id, new XYZ(0, 0, 0));

                // When several ids are returned, the last one that is a Duct is kept.
                foreach (ElementId eid in newids)
                {
                    newDuct = hyDoc.GetElement(eid) as Duct;
                }
                // The document is regenerated so the copy is fully formed before its location
                // curve is replaced, and again afterwards so the new geometry takes effect.
                doc.Regenerate();
                if (null != newDuct)
                {
                    // The bounded curve from HYGetBound becomes the copy's location, so the new
                    // duct runs from startXYZ to endXYZ.
                    var obmemex = ObmeMexEx.HYGetBound(startXYZ, endXYZ);
                    (newDuct.Location as LocationCurve).Curve = obmemex;
                }
                doc.Regenerate();
            }
            return newDuct;
        }

        /// <summary>
        ///  根据已有风管软风管创建新的风管软风管
        /// </summary>
        /// <param name="sourceFlexDuct"></param>
        /// <param name="startXYZ"></param>
        /// <param name="endXYZ"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FlexDuct NewFlexDuct(FlexDuct sourceFlexDuct, XYZ startXYZ, XYZ endXYZ)
        {
            FlexDuct newflexDuct = null;
            if (null == sourceFlexDuct || null == startXYZ || null == endXYZ)
            {
                return null;
            }
            var doc = sourceFlexDuct.Document;
            HYDocument hyDoc = new HYDocument(doc);
            {
                // Same steps as NewDuct: copy in place, keep the last id that is a FlexDuct,
                // regenerate, set the curve, regenerate.
                var newids = ElementTransformUtils.CopyElement(doc, sourceFlexDuct.Id, new XYZ(0, 0, 0));

                foreach (ElementId eid in newids)
                {
                    newflexDuct = hyDoc.GetElement(eid) as FlexDuct;
                }
                doc.Regenerate();
                if (null != newflexDuct)
                {
                    var obmemex = ObmeMexEx.HYGetBound(startXYZ, endXYZ);
                    (newflexDuct.Location as LocationCurve).Curve = obmemex;
                }
                doc.Regenerate();
            }
            return newflexDuct;
        }

        /// <summary>
        /// 已知软风管类型创建软风管
        /// </summary>
        /// <param name="startXYZ"></param>
        /// <param name="endXYZ"></param>
        /// <param name="flexDuctType"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static FlexDuct NewFlexDuct(XYZ startXYZ, XYZ endXYZ, FlexDuctType flexDuctType, Document doc)
        {
            if (null == startXYZ || null == endXYZ)
            {
                return null;
            }
            // The two endpoints become the point list passed to Revit's NewFlexDuct, so the flex
            // duct runs straight between them with the given type. The document is regenerated
            // before it is returned.
            IList<XYZ> closeCurve = new List<XYZ>();
            closeCurve.Add(startXYZ);
            closeCurve.Add(endXYZ);
            var flex = doc.Create.NewFlexDuct(closeCurve, flexDuctType);
            doc.Regenerate();
            return flex;
        }

        #endregion 拷贝风管
    }
}
