/*
 * Puts an elevation label on a pipe in a system diagram. Execute takes a picked detail line and
 * finds its linked pipe through GetItsPipe. It reads the pipe's start and end offsets and picks
 * one value: a custom number, a value interpolated at the picked point, or the offset of the
 * nearer end. It formats that value with GetElevationText, and MarkElevation draws it with
 * DrawElevation as detail lines plus a text note. The revitData and referenceObj fields are set in
 * the constructor, and every method reads them. When deleting is asked for, earlier label groups
 * stored on the detail line are removed before the new group's id is appended.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Plumbing;
using System.Runtime.CompilerServices;
using SystemDiagramNew.Utils;
using WelviVio.Revit;
using WelviVio.LIB;
using Assist;
using SystemDiagramNew.TypeDefinition;

namespace SystemDiagramNew
{
    public class SetElevation
    {
        /// <summary>
        /// Text height in feet for a 2.5 mm paper height; DrawElevation multiplies it by the view
        /// scale to get model size.
        /// </summary>
        protected static readonly double TextHeight = RevitUtils.MMtoFeet(2.5);

        /// <summary>
        /// Estimated width of one character, 70% of the text height, used to size the leader line
        /// to fit the label text.
        /// </summary>
        protected static readonly double TextWidth = RevitUtils.MMtoFeet(2.5) * 0.7;

        /// <summary>
        /// Paper gap of 1 mm kept between the leader line and the text.
        /// </summary>
        protected static readonly double TextOffsetLine = Assist.AssistFunc.mmToFeet(1);

        /// <summary>
        /// Set once in the constructor; every method reaches the active document and view through
        /// it.
        /// </summary>
        public ExternalCommandData revitData;
        /// <summary>
        /// The picked detail line; Execute, MarkElevation and GetItsPipe all resolve it, and
        /// MarkElevation stores group ids on it.
        /// </summary>
        public Reference referenceObj;
        public Pipe pipe;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public SetElevation(ExternalCommandData data, Reference reference)
        {
            revitData = data;
            referenceObj = reference;
        }

        /// <summary>
        /// 执行方法
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Boolean Execute(
            Boolean underPipe,
            int precisionIndex,
            Boolean isCustom,
            Boolean isDelete,
            string prefixText,
            string customText,
            ElevationLabelLocation location)
        {
            Boolean bRes = false;

            if (referenceObj != null)
            {
                try
                {
                    //管段
                    Pipe pipe = GetItsPipe();

                    if (pipe != null)
                    {
                        double dInvElev = pipe.get_Parameter(BuiltInParameter.RBS_START_OFFSET_PARAM).AsDouble();//起点标高
                        // Despite its name, dSlope holds the end offset.
                        double dSlope = pipe.get_Parameter(BuiltInParameter.RBS_END_OFFSET_PARAM).AsDouble();//终点标高
                        // Feet are converted to millimetres and then divided by 1000, so the label
                        // shows metres: 3.2808 ft becomes 1000 mm and then 1.0.
                        dInvElev = Assist.AssistFunc.feetToMM(dInvElev) / 1000;
                        dSlope = Assist.AssistFunc.feetToMM(dSlope) / 1000;
                        // customText is parsed only when isCustom is true. Text that is not a
                        // number throws, the catch below swallows it, and Execute returns false.
                        double customElevation = isCustom ? Convert.ToDouble(customText) : 0;

                        // The selected list index is shifted by SetPipeElevation.offset to give
                        // the number of decimals used in formatting.
                        int precision = precisionIndex + SetPipeElevation.offset;
                        XYZ ptSelect = referenceObj.GlobalPoint;

                        Document doc = revitData.Application.ActiveUIDocument.Document;

                        Element curveElem = doc.GetElement(referenceObj);
                        // The reference is cast straight to DetailLine; any other element gives
                        // null here, the resulting exception is caught, and Execute returns false.
                        var testLine = (curveElem as DetailLine).GeometryCurve as Line;
                        XYZ ptStart = testLine.GetHYEndPoint(0);
                        XYZ ptEnd = testLine.GetHYEndPoint(1);
                        // The diagram draws some lines from the pipe's end: the offsets follow the line.
                        if (SystemDiagramManager.IsDrawnFromPipeEnd(ptStart, ptEnd, pipe))
                        {
                            double start = dInvElev;
                            dInvElev = dSlope;
                            dSlope = start;
                        }

                        // Deletion runs before the new label is drawn, so the group created below
                        // is not among the ones removed.
                        if (isDelete)
                        {
                            DeleteDetailGroups(doc, curveElem, ResourceStrings.StringTable.GetString(1298));
                        }

                        string strElevation = string.Empty;
                        double elevationNum = 0;
                        if (isCustom) 
                        {
                            elevationNum = customElevation;
                        }
                        else
                        {
                            // InnerPipe labels the picked point itself, so a sloped pipe needs
                            // interpolation; other locations label the end nearer the pick.
                            if (location == ElevationLabelLocation.InnerPipe)
                            {
                                elevationNum = dInvElev;

                                // With equal offsets the start value is used as it is, which
                                // avoids the division below.
                                if (!(Geometry.IsEqual(dInvElev, dSlope)))
                                {
                                    XYZ vectorStartEnd = ptEnd - ptStart;
                                    double distance = vectorStartEnd.GetLength();

                                    XYZ spliteVecEnd = ptSelect - ptStart;
                                    double lineDistance = spliteVecEnd.GetLength();

                                    // Linear interpolation by straight distance from the start:
                                    // start 1.0, end 2.0, pick 3 ft along a 12 ft line gives 1.0 +
                                    // 1.0 × 3/12 = 1.25.
                                    elevationNum = dInvElev + (dSlope - dInvElev) * lineDistance / distance;
                                }
                            }
                            else
                            {
                                double distanceB = ptSelect.DistanceTo(ptStart);

                                double distanceE = ptStart.DistanceTo(ptEnd);

                                // Past the midpoint the end offset is used: on a 10 ft line a pick
                                // 6 ft from the start labels the end value.
                                if (distanceB > distanceE / 2)
                                {
                                    elevationNum = dSlope;
                                }
                                else
                                {
                                    elevationNum = dInvElev;
                                }
                            }
                        }

                        strElevation = GetElevationText(elevationNum, precision, prefixText);

                        MarkElevation(ptSelect, ptStart, ptEnd, underPipe, strElevation, location);

                        bRes = true;
                    }
                }
                catch (Exception ex)
                {
                    // Any failure in the steps above is swallowed, and bRes stays false.
                    ex.ToString();
                }
            }

            return bRes;
        }

        /// <summary>
        /// 标高
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void MarkElevation(XYZ ptSelect, XYZ ptStart, XYZ ptEnd, Boolean underPipe, string elevation, ElevationLabelLocation location)
        {
            TextNoteType type = revitData.CreateTextNoteType();

            int viewScale = revitData.Application.ActiveUIDocument.ActiveView.Scale;

            CurveArray curves = new CurveArray();

            XYZ direction = (ptEnd - ptStart).Normalize();

            TextNote textnote = null;

            // InnerPipe centres the marker on the picked point without a base line; other
            // locations place it beyond the nearer line end and add a base line.
            if (location == ElevationLabelLocation.InnerPipe)
            {
                curves = DrawElevation(ptSelect, direction, elevation, 1, type, viewScale, underPipe, false, false, ref textnote);
            }
            else
            {
                XYZ insertPt = ptEnd;
                double length = (ptEnd - ptStart).GetLength();
                // Uses the same midpoint test as Execute, so the marker sits at the end whose
                // value was chosen.
                bool onS = Geometry.LessThan((ptSelect - ptStart).GetLength(), length / 2);

                if (onS)
                {
                    insertPt = ptStart;
                    // Reversing the direction makes the offset marker extend outward past the
                    // start instead of back along the line.
                    direction = -direction;
                }

                curves = DrawElevation(insertPt, direction, elevation, 1, type, viewScale, underPipe, true, true, ref textnote);
            }

            View view = revitData.Application.ActiveUIDocument.ActiveView;

            DetailCurveArray detailLines = new DetailCurveArray();

            try
            {
                Document doc = revitData.Application.ActiveUIDocument.Document;

                DetailCurveArray detailCurveArray = doc.Create.NewDetailCurveArray(view, curves);

                ElementSet detailCurveSet = new ElementSet();//草图线组

                // The text note and the new detail curves go into one group, so the label moves or
                // deletes as a unit.
                detailCurveSet.Insert(textnote);

                foreach (DetailCurve detailCurve in detailCurveArray)
                {
                    detailCurveSet.Insert(detailCurve);
                }

                Group group = doc.CreatHYGroup(detailCurveSet);

                Element element = doc.GetElement(this.referenceObj);

                string groupIds = ExtensibleStorageManager.GetElementText(element);

                // Ids are appended only when the line already carries storage text. A separator is
                // added only when earlier ids exist, so the first id gets no leading separator.
                if (groupIds != null)
                {
                    if (groupIds != string.Empty)
                    {
                        groupIds += ResourceStrings.StringTable.GetString(1312);
                    }

                    groupIds += group.Id.ToString();

                    ExtensibleStorageManager.SetElementText(element, groupIds);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }


        /// <summary>
        /// 绘制管线井室标高
        /// </summary>
        /// <param name="ptInsert">标记插入点</param>
        /// <param name="direction">方向</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected CurveArray DrawElevation(
            XYZ ptInsert, 
            XYZ direction, 
            string strElevation, 
            double legendScale, 
            TextNoteType type,
            int viewScale, 
            Boolean underPipe,
            Boolean offset,
            Boolean drawBottomLine,
            ref TextNote textnote)
        {
            //绘制的参数
            CurveArray curves = new CurveArray();

            // Base size of 100 mm, scaled by legendScale; the marker's base line is twice this
            // length.
            double heightScale = Assist.AssistFunc.mmToFeet(100) * legendScale;

            double offsetLen = heightScale * 2;//下部

            // By default the base line is centred on ptInsert.
            XYZ pt1 = ptInsert - direction * offsetLen / 2;

            XYZ pt2 = ptInsert + direction * offsetLen / 2;

            if (offset)
            {
                // With offset, the base line starts one heightScale past ptInsert and runs
                // offsetLen further along the direction.
                pt1 = ptInsert + direction * heightScale;

                pt2 = ptInsert + direction * (heightScale + offsetLen);
            }

            // Midpoint of the base line and apex of the triangle drawn below.
            XYZ pt3 = pt1 + (pt2 - pt1) / 2;

            if (drawBottomLine)
            {
                Line detailLine1 = CreateLine(pt1, pt2);

                if (null != detailLine1)
                {
                    curves.Append(detailLine1);
                }
            }

            double angle = Geometry.getAngle(XYZ.Zero, direction);

            double textAngle = angle;

            XYZ pt4 = null;

            // For directions between 90° and 270° the text would read upside down. The
            // perpendicular is therefore turned the other way, and the text angle is flipped by
            // 180°.
            if (Geometry.GreaterThan(angle, Geometry.HALF_PAI) && Geometry.Lessthan_Or_Equal(angle, 3 * Geometry.HALF_PAI))
            {
                pt4 = Geometry.RotateTo(direction, -Geometry.HALF_PAI, XYZ.BasisZ);

                textAngle = Geometry.formatAngle(textAngle - Geometry.PAI);
            }
            else
            {
                pt4 = Geometry.RotateTo(direction, Geometry.HALF_PAI, XYZ.BasisZ);
            }

            // Flipping the perpendicular puts the marker on the other side of the pipe line.
            if (!underPipe)
            {
                pt4 = -pt4;
            }

            // pt5 and pt6 raise the base-line ends by offsetLen/2 toward the label side, forming a
            // triangle with the apex at pt3.
            XYZ pt5 = pt1 + pt4 * offsetLen / 2;

            XYZ pt6 = pt2 + pt4 * offsetLen / 2;

            // The leader is extended by an estimate of the text length. Five characters at scale
            // 100 give 5 × 0.00574 ft × 100 × 0.6 ≈ 1.72 ft past offsetLen.
            XYZ pt7 = pt5 + direction * (offsetLen + strElevation.Length * TextWidth * viewScale * 0.60);

            // Null lines, from points too close to form a line, are skipped, so the marker may
            // have fewer segments.
            Line detailLine2 = CreateLine(pt3, pt5);

            if (null != detailLine2)
            {
                curves.Append(detailLine2);
            }

            Line detailLine3 = CreateLine(pt3, pt6);

            if (null != detailLine3)
            {
                curves.Append(detailLine3);
            }

            Line detailLine4 = CreateLine(pt5, pt7);

            if (null != detailLine4)
            {
                curves.Append(detailLine4);
            }


            //在detailLine4 上确定插入文字的坐标
            XYZ pt8 = pt6 + (pt7 - pt6) / 2;

            pt4 = pt4.Normalize();

            // The text is pushed off the leader by half the text height, the 1 mm gap and a
            // configured draw size, all multiplied by the view scale to get model units.
            XYZ cmdLocationScreen = Geometry.GetXY(pt8) + pt4 * (0.5 * TextHeight + TextOffsetLine + WelviVio.Revit.UnifiedModified.GetSystemDiagramDrawSize()[1]) * viewScale;

            var doc = this.revitData.Application.ActiveUIDocument;

            var currentView = doc.ActiveView;
            //create the annotation
            textnote = RevitUtils.CreateTextNote(currentView, strElevation, cmdLocationScreen, GetVector(textAngle));

            return curves;
        }

        /// <summary>
        /// 获取管道
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Pipe GetItsPipe()
        {
            // Null comes back when there is no reference, no element, no stored link, or a linked
            // element that is not a Pipe.
            Pipe bRes = null;

            Document doc = revitData.Application.ActiveUIDocument.Document;

            if (referenceObj != null)
            {
                Element element = doc.GetElement(referenceObj);

                if (element != null)
                {
                    // The pipe id is read from data stored on the detail line, not from the line's
                    // geometry.
                    ElementId eleID = ExtensibleStorageManager.GetSecondaryLinkId(element);

                    if (eleID != ElementId.InvalidElementId)
                    {
                        bRes = doc.GetElement(eleID) as Pipe;
                    }
                }

            }

            return bRes;
        }

        /// <summary>
        /// 保留指定小数位数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string DoublePrecision(double dVal, int nDotNum = 2)
        {
            string strResult = dVal.ToString();
            try
            {
                // The format string is a resource prefix followed by the decimal count. If
                // formatting throws, the plain ToString result set above is returned.
                string formatStr = ResourceStrings.StringTable.GetString(1318) + nDotNum.ToString();

                strResult = dVal.ToString(formatStr);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            return strResult;
        }

        /// <summary>
        /// 执行文本旋转
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected XYZ GetVector(double angle)
        {
            // Unit vector in the XY plane at the given angle in radians, used as the text note
            // direction.
            return new XYZ(Math.Cos(angle), Math.Sin(angle), 0);
        }

        /// <summary>
        /// 创建线
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected Line CreateLine(XYZ ptStart, XYZ ptEnd)
        {
            Line curLine;
            try
            {
                // Line.CreateBound throws for points that are too close together. Callers get null
                // and skip the segment.
                curLine = Line.CreateBound(ptStart, ptEnd);
            }
            catch (Exception ex)
            {
                string strEx = ex.ToString();
                strEx.ToString();
                return null;
            }
            return curLine;
        }

        /// <summary>
        /// 获取标高文本
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected string GetElevationText(double elevation, int precision, string prefix)
        {
            // Stays empty if formatting fails, so the label would then show no text.
            string strRes = string.Empty;

            try
            {
                string strElevation = DoublePrecision(elevation, precision);
                strRes = prefix + strElevation;

            }
            catch (Exception ex)
            {
                ex.ToString();
            }

            return strRes;
        }

        /// <summary>
        /// 设置组合参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void SetDetailGroupsParameter()
        {
            // The shared parameter file is looked up in the product data folder.
            string shareFile = Path.Combine(Product.DataLocation, ResourceStrings.StringTable.GetString(1324));

            // Binds a shared parameter, named from resources, to instances of the Lines category.
            BradaDor.SetInstanceParameter(
                revitData.Application,
                shareFile,
                ResourceStrings.StringTable.GetString(1374),
                ResourceStrings.StringTable.GetString(1298),
                BuiltInCategory.OST_Lines,
                true);
        }

        /// <summary>
        /// 删除组
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void DeleteDetailGroups(Document doc, Element elem, string paraName)
        {

            string groupIds = ExtensibleStorageManager.GetElementText(elem);

            // All detail groups in the document are collected, and only those whose id is stored
            // on this element are deleted.
            List<Element> elements = HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_IOSDetailGroups);
            // With no stored text nothing is deleted and the storage is not cleared.
            if (groupIds != null)
            {

                // The stored text is split on '*', and each piece is compared with the text form
                // of a group id.
                List<string> ids = new List<string>(groupIds.Split(new char[] { '*' }));

                foreach (Element element in elements)
                {
                    if (ids.Contains(element.Id.ToString()))
                    {
                        doc.DeleteElement(element);
                    }
                }

                // Clearing the stored text keeps later deletions from looking for groups already
                // removed.
                ExtensibleStorageManager.SetElementText(elem, string.Empty);

            }
        }

    }
}
