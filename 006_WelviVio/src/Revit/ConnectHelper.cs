/*
 * Static and instance helpers for laying out and connecting MEP elements in a Revit document. They
 * compute placement points for terminals and sprinklers as centred, fixed-spacing and staggered
 * grids, optionally snapping spacings to a step N in millimetres, and they create family instances
 * and text notes. They also prepare, order and align connection data between a main pipe or duct
 * and the elements around it. The class holds no state, so each method works only on its arguments
 * and the document. The connection path builds AutoConnectParameter or FanCoilParameter records
 * with an InitHYElement or InitHYPipe overload; OrderByDistanceOfEnd then fills DistanceOfEnd,
 * which PositionAssign and IsElementAlign read later, while OrderByOfVector groups by direction
 * and the AlignElement overloads move elements; creating, duplicating or moving elements needs an
 * open transaction.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;
using FamilyInstanceCreationData = Autodesk.Revit.Creation.FamilyInstanceCreationData;
using Autodesk.Revit.DB.Structure;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    /// <summary>
    /// Revit连接，连接件连接 公共帮助类：主要是各种计算，效验等公共方法
    /// </summary>
    public class ConnectHelper
    {
        /// <summary>
        /// 检测连接件之间的位置关系
        /// </summary>
        /// <param name="connBase"></param>
        /// <param name="conn"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static int CheckPositionBetweenElement(Connector connBase, Connector conn)
        {
            // Return codes: 0 when connBase's Z axis points the same way as the height step from
            // connBase to conn; otherwise 1 if that axis is world +Z, 2 if it is world −Z, and 3
            // for any other axis. Example: connBase at height 10 facing up with conn at height 12
            // gives 0; with conn at height 8 it gives 1.
            int type = 0;// 前后关系

            // Both origins are collapsed onto the world Z axis, so objVector carries only the
            // direction of the height difference (up or down); horizontal offsets between the two
            // connectors play no part in the result.
            XYZ basePoint = new XYZ(0, 0, connBase.Origin.Z);
            XYZ objVector = (new XYZ(0, 0, conn.Origin.Z) - basePoint).Normalize();

            // A connector facing sideways can never equal a purely vertical objVector, so it
            // always falls into the else branch and, being neither +Z nor −Z, gets 3.
            if (connBase.CoordinateSystem.BasisZ.Normalize().IsAlmostEqualTo(objVector))
            {
                type = 0;
            }
            else
            {
                if (connBase.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, 1)))
                {
                    type = 1;
                }
                else if (connBase.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                {
                    type = 2;
                }
                else
                {
                    type = 3;
                }

            }
            return type;
        }

        /// <summary>
        /// Finds where a connection sits on a duct and passes back the facing direction through
        /// faceVector. Code 11 (tee) uses the face origin and takes the Z axis of the duct end that
        /// origin matches. Codes 22 and 33 take the point GetProject gives for pickPoint on the
        /// line through the duct's curve ends, together with the face normal. Any other code
        /// returns null and leaves faceVector as the caller passed it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetConnPointOnDuct(Duct duct, XYZ pickPoint, PlanarFace connFace, int connType, ref XYZ faceVector)
        {
            XYZ connPoint = null;
            HYPiping<Duct> piping = new HYPiping<Duct>(duct);
            // Tolerance, in model length units, for deciding that the face origin sits on the
            // start end of the duct.
            double deviation = 0.0001;
            switch (connType)
            {
                //三通
                case 11:
                    connPoint = connFace.Origin;
                    var start = piping.StartConnector.Origin;
                    var end = piping.EndConnector.Origin;
                    // Both duct end points are moved to the face origin's height, so the
                    // comparison below tests only the plan position and ignores any elevation
                    // difference between the face and the duct ends.
                    start = new XYZ(start.X, start.Y, connPoint.Z);
                    end = new XYZ(end.X, end.Y, connPoint.Z);
                    if (connPoint.IsAlmostEqualTo(start, deviation))
                    {
                        faceVector = piping.StartConnector.Connector.CoordinateSystem.BasisZ;
                    }
                    else
                    {
                        // Every origin that is not at the start end takes the end connector's
                        // axis, whether or not it actually sits at that end.
                        faceVector = piping.EndConnector.Connector.CoordinateSystem.BasisZ;
                    }
                    break;
                //除三通以外的连接
                case 22:
                case 33:
                    //投影点
                    Curve curve = piping.GetLocationCurve();
                    // The line is built from the curve's two end points, so only the straight
                    // chord of the location curve takes part in the projection.
                    ObmeMex line = new ObmeMex(curve.GetEndPoint(0), curve.GetEndPoint(1));
                    connPoint = line.GetProject(pickPoint);
                    // For these codes the facing direction comes from the picked face itself
                    // rather than from a duct connector.
                    faceVector = connFace.FaceNormal();
                    break;
            }
            return connPoint;
        }
        /// <summary>
        /// 计算偏移后的坐标
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ CalLayPoint(XYZ basePoint, XYZ vector, double distance)
        {

            // vector is used as given, without normalising, so the offset length is the converted
            // distance times the vector's length; callers wanting an exact offset must pass a unit
            // vector.
            distance = UnitConvert.CovertToAPI(distance, DisplayUnitType.DUT_MILLIMETERS);
            // 计算投影距离
            return basePoint.Add(distance * vector);
        }

        /// <summary>
        /// 标注几何,创建TextNote
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="textNoteStr"></param>
        /// <param name="layPoint"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextNote CreatTextNote(Document doc, string textNoteStr, XYZ layPoint)
        {
            // GetTextNoteType may duplicate a new type into the document, so this call needs an
            // open transaction, just like the note creation itself.
            TextNoteType type = GetTextNoteType(doc);
            return UnifiedModified.HYCreatTextNote(doc, textNoteStr, layPoint, type);
        }

        /// <summary>
        /// 获取TextNote的高和宽
        /// </summary>
        /// <param name="tagText"></param>
        /// <param name="doc"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetTagTextWidthAndHeight(string tagText, Document doc, ref double width, ref double height)
        {
            // The note exists only to be measured: it is created inside this sub-transaction and
            // then rolled back, so the document is left unchanged. A sub-transaction can only
            // start while an outer transaction is open.
            SubTransaction sub = new SubTransaction(doc);
            try
            {
                sub.Start();
                XYZ creatPoint = new XYZ(0, 0, 0);
                TextNoteType type = GetTextNoteType(doc);
                TextNote tn = UnifiedModified.HYCreatTextNote(doc, tagText, creatPoint, type);

                // Regenerate so that the freshly created note's dimensions are computed before
                // they are read.
                doc.Regenerate();
                // 12 × 25.4 = 304.8 converts feet to millimetres. The height is additionally
                // multiplied by the active view's scale, while the width below is converted
                // without the scale.
                double scale = doc.ActiveView.Scale * 12 * 25.4;
                width = UnifiedModified.GetTextNoteWidth(doc, tn) * 12 * 25.4;
                height = tn.Height * scale;
                // The sub-transaction is rolled back on success as well, so only the measured
                // numbers survive.
                sub.RollBack();
            }
            catch (Exception ex)
            {
                // Any failure is swallowed. width and height keep what they held before, or
                // whatever had already been assigned when the failure happened, and the
                // sub-transaction is rolled back if it is still open.
                string errMsg = ex.Message;
                if (sub != null && sub.GetStatus() == TransactionStatus.Started)
                {
                    sub.RollBack();
                }
            }
        }

        /// <summary>
        /// 获取TextNoteType
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static TextNoteType GetTextNoteType(Document d)
        {
            // Returns the first text note type whose name is one of two fixed names. Only when
            // neither exists is a new type created, and that new type carries one of those names,
            // so later calls find and reuse it.
            FilteredElementCollector tncollector = new FilteredElementCollector(d);
            ICollection<Element> allnote = tncollector.OfClass(typeof(TextNoteType)).ToElements();
            foreach (Element tn in allnote)
            {
                if (tn.Name.Equals("2.5mm 宋体") || tn.Name.Equals("HYTextNoteType"))
                {
                    return (tn as TextNoteType);
                }
            }
            string textNoteTypeName = "2.5mm 宋体";
            // The first text note type in the document serves as the template for the copy;
            // First() throws when the document holds no text note type at all.
            TextNoteType minName = allnote.First() as TextNoteType;
            // Duplicate adds a new element to the document, so this path requires an open
            // transaction.
            TextNoteType textNoteType = ((Autodesk.Revit.DB.ElementType)minName).Duplicate(textNoteTypeName) as TextNoteType;
            textNoteType.get_Parameter(BuiltInParameter.TEXT_FONT).Set("宋体");
            // Text size is set in feet: 3 / 304.8 is 3 mm.
            textNoteType.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(3 / 304.8);
            textNoteType.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(0);
            textNoteType.get_Parameter(BuiltInParameter.TEXT_STYLE_BOLD).Set(0);
            textNoteType.get_Parameter(BuiltInParameter.TEXT_STYLE_ITALIC).Set(0);
            textNoteType.get_Parameter(BuiltInParameter.TEXT_STYLE_UNDERLINE).Set(0);
            // Width factor 0.7 narrows the glyphs. The other parameters get fixed values: 0 for
            // background, bold, italic, underline and leader offset, and 1 for box visibility.
            textNoteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(0.7);
            textNoteType.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET).Set(0);
            textNoteType.get_Parameter(BuiltInParameter.TEXT_BOX_VISIBILITY).Set(1);
            return textNoteType;
        }

        /// <summary>
        /// 检查末端与侧接风口是否满足偏移的条件，不满足侧接风口将被移除doc
        /// </summary>
        /// <param name="xyzs"></param>
        /// <param name="offSet"></param>
        /// <param name="angle"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool CheckOffSet(IList<XYZ> xyzs, double offSet, double angle)
        {
            // Checks that two runs of length h fit between the first two points, where h = |offSet
            // / tan(angle)| with angle in radians. Example: offSet 1 and angle π/4 give h = 1, so
            // the points must be more than 2 apart. Points after the second are ignored, and fewer
            // than two points or a null list give false.
            bool result = true;
            if (xyzs == null || xyzs.Count < 2)
            {
                return false;
            }
            double tan = Math.Tan(angle);
            // A tangent below 0.0001, including any negative tangent, is treated as zero so h
            // stays 0 instead of growing very large. The check then fails only when the two points
            // coincide.
            if (tan < 0.0001)
            {
                tan = 0;
            }
            double h = 0;
            if (tan != 0)
            {
                h = Math.Abs(offSet / tan);
            }
            if (Math.Abs(h) < 0.0001)
            {
                h = 0;
            }
            // Equality fails too: two runs that exactly fill the distance leave nothing between
            // them.
            if (h * 2 >= xyzs[0].DistanceTo(xyzs[1]))
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 布置单族实例
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ElementSet LayFamilyInstance(List<FamilyInstanceCreationData> dataList, Document doc)
        {
            // Creates every entry in one batch call through UnifiedModified.HYNewFamilyInstances;
            // the overloads that build creation data from points end up here.
            return UnifiedModified.HYNewFamilyInstances(doc, dataList);
        }

        /// <summary>
        /// 布置单族实例
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ElementSet LayFamilyInstance(List<XYZ> xyzList, FamilySymbol familySymbol, StructuralType structuralType, Document doc)
        {
            List<FamilyInstanceCreationData> dataList = new List<FamilyInstanceCreationData>();
            ElementSet ess = new ElementSet();
            foreach (var xyz in xyzList)
            {
                // Revit rejects placing an instance of an inactive symbol, so the symbol is
                // activated first. After the first pass IsActive is true and activation is
                // skipped.
                if (!familySymbol.IsActive)
                {
                    familySymbol.Activate();
                }
                // Each point gets a free-standing, non-structural instance, created one at a time
                // rather than in a batch.
                FamilyInstance fmsnew = doc.Create.NewFamilyInstance(xyz, familySymbol, StructuralType.NonStructural);
                if (fmsnew != null)
                {
                    // Only instances that were actually created go into the result set.
                    ess.Insert(fmsnew);
                }
            }
            if (ess != null || ess.Size > 0)
            {
                return ess;
            }
            return null;
        }

        /// <summary>
        /// 布置单族实例
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ElementSet LayFamilyInstance(List<XYZ> xyzList, FamilySymbol familySymbol, Level level, StructuralType structuralType, Document doc)
        {
            // Creation data is built per point and placed in one batch. Null points are skipped,
            // and when no point is left (an empty list included) null is returned instead of an
            // empty set.
            List<FamilyInstanceCreationData> dataList = new List<FamilyInstanceCreationData>();
            foreach (var xyz in xyzList)
            {
                if (xyz == null)
                {
                    continue;
                }
                FamilyInstanceCreationData fmsdata = new FamilyInstanceCreationData(xyz, familySymbol, level, structuralType);
                if (fmsdata != null)
                {
                    dataList.Add(fmsdata);
                }
            }
            if (dataList.Count > 0)
            {
                return LayFamilyInstance(dataList, doc);
            }
            return null;
        }

        /// <summary>
        /// 布置单族实例
        /// </summary>
        /// <param name="dic"></param>
        /// <param name="structuralType"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ElementSet LayFamilyInstance(Dictionary<XYZ, FamilySymbol> dic, Level level, StructuralType structuralType, Document doc)
        {
            // Each key point is paired with its own symbol, so one call can place several types on
            // the same level; an empty dictionary returns null.
            List<FamilyInstanceCreationData> dataList = new List<FamilyInstanceCreationData>();
            foreach (var item in dic)
            {
                FamilyInstanceCreationData fmsdata = new FamilyInstanceCreationData(item.Key, item.Value, level, structuralType);
                if (fmsdata != null)
                {
                    dataList.Add(fmsdata);
                }
            }
            if (dataList.Count > 0)
            {
                return LayFamilyInstance(dataList, doc);
            }
            return null;
        }

        /// <summary>
        /// 布置单族实例
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ElementSet LayFamilyInstance(List<XYZ> xyzList, Reference face, FamilySymbol familySymbol, Document doc)
        {
            // Face-based placement: every point is placed on the referenced face with the same
            // reference direction. The set is returned even when empty and is never null.
            ElementSet ess = new ElementSet();
            List<FamilyInstanceCreationData> dataList = new List<FamilyInstanceCreationData>();
            // World +X is fixed as the in-face reference direction, so all instances get the same
            // orientation on the face.
            XYZ faceVector = new XYZ(1, 0, 0);

            foreach (var xyz in xyzList)
            {
                // Activation is requested for each point because placement requires an active
                // symbol.
                UnifiedModified.ActivateFamilySymbol(familySymbol);
                FamilyInstance fmsnew = doc.Create.NewFamilyInstance(face, xyz, faceVector, familySymbol);
                if (fmsnew != null)
                {
                    ess.Insert(fmsnew);
                }
            }
            return ess;
        }

        /// <summary>
        /// 布置单族实例
        /// </summary>
        /// <param name="dataList"></param>
        /// <param name="doc"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ElementSet LayFamilyInstance(XYZ xyz, Reference face, FamilySymbol familySymbol, Document doc)
        {
            // Single-point form of the face-based overload, with the same +X reference direction;
            // it returns a set holding zero or one element.
            ElementSet ess = new ElementSet();
            XYZ faceVector = new XYZ(1, 0, 0);
            UnifiedModified.ActivateFamilySymbol(familySymbol);
            Element fmsnew = doc.Create.NewFamilyInstance(face, xyz, faceVector, familySymbol);
            if (fmsnew != null)
            {
                ess.Insert(fmsnew);
            }
            return ess;
        }

        /// <summary>
        /// 根据位置 布置族实例
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="rowDistance"></param>
        /// <param name="colDistance"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, double rowDistance, double colDistance, double offSet)
        {
            // Builds a row-major grid centred in the min–max rectangle, at height offSet. Row
            // spacing runs along Y and column spacing along X, so disX (from rowDistance) steps Y
            // and disY (from colDistance) steps X. Counts are rounded up and the leftover span is
            // split evenly between both edges.
            double offSetZ = offSet;
            List<XYZ> xyzList = new List<XYZ>();
            // Null corners or non-positive spacings are rejected before any division by a spacing
            // happens.
            if (min == null || max == null || rowDistance <= 0 || colDistance <= 0)
            {
                throw new Exception("布置坐标计算：布置面坐标和行距列距不能全部为空！");
            }
            double tmpRowDistance = 0.0;
            double tmpColDistance = 0.0;
            // Spacings are divided by 1000 and passed through UnitConvert.LengthToStd before being
            // compared with the coordinate spans of min and max.
            double disX = UnitConvert.LengthToStd(rowDistance / 1000); // 行距
            double disY = UnitConvert.LengthToStd(colDistance / 1000); //列距
            // Fails when either span is shorter than one spacing. The X span is checked against
            // the column spacing and the Y span against the row spacing.
            if (Math.Abs(max.X - min.X) < disY || Math.Abs(max.Y - min.Y) < disX)
            {
                throw new Exception("布置坐标计算：布置面小于最小布置面（行距+列距）！");
            }
            double totalHeigth = 0.0;
            int rowNum = 0;
            int colNum = 0;

            double length = max.X - min.X;
            totalHeigth = (max.Y - min.Y);
            // 四舍五入计算行数和列数
            rowNum = (int)Math.Ceiling(Math.Abs(totalHeigth / disX));
            // Counts are rounded up, so (count − 1) × spacing is always below the span and the
            // edge margins computed next are positive.
            colNum = (int)Math.Ceiling(Math.Abs(length / disY));
            // The margin is half of what remains after the gaps between points, so both edges get
            // the same margin. Example: length 10 and disY 3 give colNum 4, gaps totalling 9,
            // margin 0.5, and columns at 0.5, 3.5, 6.5 and 9.5 from min.X.
            tmpColDistance = (length - (colNum - 1) * disY) / 2;
            tmpRowDistance = (totalHeigth - (rowNum - 1) * disX) / 2;

            double x = min.X;
            double y = min.Y;
            // The output height is offSet itself, not min.Z plus an offset.
            double z = offSetZ;
            for (int i = 0; i < rowNum; i++)
            {
                // The first-row branch yields the same value as the general formula with i = 0:
                // row i always sits at margin + i × disX from min.Y.
                if (i == 0)
                {
                    y = min.Y + tmpRowDistance;
                }
                else
                {
                    y = min.Y + disX * i + tmpRowDistance;
                }
                for (int j = 0; j < colNum; j++)
                {
                    if (j == 0)
                    {
                        x = min.X + tmpColDistance;
                    }
                    else
                    {
                        x = min.X + disY * j + tmpColDistance;
                    }

                    xyzList.Add(new XYZ(x, y, z));
                }
            }
            return xyzList;
        }

        /// <summary>
        /// 计算散流器布局,菱形布置
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="rowCount">行数</param>
        /// <param name="colCount">列数</param>
        /// <param name="ratio">间距系数（短对角线和长对角线的比值）</param>
        /// <param name="offSet">偏移量,暂未使用默认0</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLayFamilyInstanceForLingXingXYZ(XYZ min, XYZ max, int rowCount, int colCount, double ratio, double offSet, int N)
        {
            //N用来装在模型上的管线的最小分度一致性,取整后可以保证装在模型上的散流器与设计立管的风量统一。N为管线最小分度，单位为mm。比如N=50时，低于50时取50，最接近50倍数取整。

            double offSetZ = offSet;
            //计算菱形布置的坐标点位集合
            List<XYZ> xyzList = new List<XYZ>();

            // Invalid input returns an empty list here, whereas the rectangular overloads throw.
            if (min == null || max == null || rowCount < 1 || colCount < 1 || ratio < 0)
            {
                return xyzList;
            }
            //斜行
            double tmpRowDistance = 0.0;
            //斜列
            double tmpColDistance = 0.0;

            double distanceAndX = 0.0;
            double distanceAndY = 0.0;
            double lenX = max.X - min.X;
            double lenY = max.Y - min.Y;
            // With a single column there is no pitch; the only offset is lenX × ratio, applied as
            // a quarter or three quarters further down.
            if (colCount == 1)
            {
                distanceAndX = lenX * ratio;
                tmpColDistance = 0;
            }
            else
            {
                // Column pitch is lenX / (colCount − 1 + ratio) and the stagger band distanceAndX
                // is ratio × pitch, so (colCount − 1) pitches plus one band fill lenX exactly.
                // Example: lenX 10, colCount 3 and ratio 1 give pitch and band 3.333. Even rows
                // then sit at 0.833, 4.167 and 7.5, and odd rows at 2.5, 5.833 and 9.167.
                distanceAndX = (lenX * ratio) / (colCount - 1 + ratio);
                tmpColDistance = (lenX) / (colCount - 1 + ratio);
                //管线最小分度
                if (N > 0)
                {
                    // N millimetres converted to feet, at 304.8 mm per foot.
                    double m = N / 304.8;
                    double mod = tmpColDistance % m;
                    // The pitch is cut down to a whole multiple of N mm and the band takes up the
                    // remainder, so the total stays lenX. Example: a 3.333 ft (1016 mm) pitch with
                    // N 50 becomes 1000 mm (3.281 ft), and with lenX 10 ft the band becomes 10 − 2
                    // × 3.281 = 3.438 ft.
                    tmpColDistance = tmpColDistance - mod;
                    distanceAndX = lenX - (colCount - 1) * tmpColDistance;
                }
            }

            if (rowCount == 1)
            {
                distanceAndY = lenY * ratio;
                tmpRowDistance = 0;
            }
            else
            {
                // Rows use the centred scheme: pitch lenY / (rowCount − 1 + 2 × ratio) with a
                // margin of ratio × pitch at each end, so two margins plus (rowCount − 1) pitches
                // equal lenY.
                distanceAndY = (lenY * ratio) / (rowCount - 1 + 2 * ratio);
                tmpRowDistance = (lenY) / (rowCount - 1 + 2 * ratio);
                //管线最小分度一致性,取整后可以保证装在模型上的散流器与设计立管的风量统一。N为管线最小分度，单位为mm。比如N=50时，低于50时取50，最接近50倍数取整。
                if (N > 0)
                {
                    double m = N / 304.8;
                    double mod = tmpRowDistance % m;
                    tmpRowDistance = tmpRowDistance - mod;
                    // After the row pitch is snapped to a multiple of N mm, the leftover is split
                    // into equal margins at min.Y and max.Y, whereas the column band keeps the
                    // whole remainder.
                    distanceAndY = (lenY - (rowCount - 1) * tmpRowDistance) / 2;
                }
            }
            double x = min.X;
            double y = min.Y;
            double z = offSetZ;
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    y = min.Y + distanceAndY;                   //斜行间隔放在斜行的第二行
                }
                else
                {
                    y = min.Y + tmpRowDistance * i + distanceAndY;     //斜行中
                }
                for (int j = 0; j < colCount; j++)
                {
                    // Row parity alone picks the stagger. Rows 0, 2, 4 … start a quarter band in
                    // and rows 1, 3 … three quarters in, which shifts alternate rows by half a
                    // band.
                    if (i == 0 || i % 2 == 0)                 //偶数行没有进行斜列间隔
                    {
                        x = min.X + tmpColDistance * j + distanceAndX / 4;
                    }
                    else                                              //奇数行进行斜列间隔
                    {
                        x = min.X + tmpColDistance * j + distanceAndX * 3 / 4;
                    }
                    xyzList.Add(new XYZ(x, y, z));
                }
            }
            return xyzList;
        }

        /// <summary>
        /// 散流器布局，行间距和列间距通过行数和列数计算
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="rowCount"></param>
        /// <param name="colCount"></param>
        /// <param name="ratio"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, int rowCount, int colCount, double ratio, double offSet, int N)
        {
            //N用来装在模型上的管线的最小分度一致性,取整后可以保证装在模型上的散流器与设计立管的风量统一。N为管线最小分度，单位为mm。比如N=50时，低于50时取50，最接近50倍数取整。
            double offSetZ = offSet;
            List<XYZ> xyzList = new List<XYZ>();
            // The same centred grid as the overload without N, plus optional snapping of both
            // pitches to multiples of N mm. Here tmpColDistance and tmpRowDistance are the edge
            // margins and distanceX and distanceY the pitches, the reverse of the naming in the
            // diamond method.
            if (min == null || max == null || rowCount < 1 || colCount < 1 || ratio < 0)
            {
                throw new Exception("布置坐标计算：布置面坐标和行距列距不能全部为空！");
            }
            double tmpRowDistance = 0.0;
            double tmpColDistance = 0.0;
            double distanceX = 0.0;
            double distanceY = 0.0;
            double lenX = max.X - min.X;
            double lenY = max.Y - min.Y;
            if (colCount == 1)
            {
                // A single column sits lenX × ratio from min.X: ratio 0.5 centres it and ratio 0
                // puts it on the min.X edge.
                tmpColDistance = lenX * ratio;
                distanceX = 0;
            }
            else
            {
                // Pitch = lenX / (colCount − 1 + 2 × ratio) and margin = ratio × pitch, so both
                // margins plus all gaps add up to lenX. Example: lenX 12, colCount 3 and ratio 0.5
                // give pitch 4, margin 2, and columns at 2, 6 and 10.
                tmpColDistance = (lenX * ratio) / (colCount - 1 + 2 * ratio);
                distanceX = (lenX) / (colCount - 1 + 2 * ratio);
                if (N > 0)
                {
                    double m = N / 304.8;
                    double mod = distanceX % m;
                    // The pitch is truncated to a multiple of N mm (N / 304.8 feet) and the margin
                    // is recomputed as half the leftover, so the grid stays centred after
                    // snapping.
                    distanceX = distanceX - mod;
                    tmpColDistance = (lenX - (colCount - 1) * distanceX) / 2;
                }
            }

            if (rowCount == 1)
            {
                tmpRowDistance = lenY * ratio;
                distanceY = 0;
            }
            else
            {
                tmpRowDistance = (lenY * ratio) / (rowCount - 1 + 2 * ratio);
                distanceY = (lenY) / (rowCount - 1 + 2 * ratio);
                // Rows are snapped the same way as columns, keeping equal margins at min.Y and
                // max.Y.
                if (N > 0)
                {
                    double m = N / 304.8;
                    double mod = distanceY % m;
                    distanceY = distanceY - mod;
                    tmpRowDistance = (lenY - (rowCount - 1) * distanceY) / 2;
                }
            }
            double x = min.X;
            double y = min.Y;
            double z = offSetZ;
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    y = min.Y + tmpRowDistance;
                }
                else
                {
                    y = min.Y + distanceY * i + tmpRowDistance;
                }
                for (int j = 0; j < colCount; j++)
                {
                    if (j == 0)
                    {
                        x = min.X + tmpColDistance;
                    }
                    else
                    {
                        x = min.X + distanceX * j + tmpColDistance;
                    }
                    xyzList.Add(new XYZ(x, y, z));
                }
            }
            return xyzList;
        }

        /// <summary>
        /// 根据安装区域和四边距离，计算布置点位
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="rowCount"></param>
        /// <param name="colCount"></param>
        /// <param name="ratio"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, int rowCount, int colCount, double ratio, double offSet)
        {
            // Centred grid without snapping: margin ratio × pitch on both sides, with pitch len /
            // (count − 1 + 2 × ratio). With ratio 0 the outer points lie exactly on the
            // rectangle's edges, which the edge-distance overload relies on.
            double offSetZ = offSet;
            List<XYZ> xyzList = new List<XYZ>();
            if (min == null || max == null || rowCount < 1 || colCount < 1 || ratio < 0)
            {
                throw new Exception("布置坐标计算：布置面坐标和行距列距不能全部为空！");
            }
            double tmpRowDistance = 0.0;  //行距
            double tmpColDistance = 0.0;  //列距
            double distanceX = 0.0;
            double distanceY = 0.0;
            // lenX and lenY are signed. When max lies below min on an axis, pitch and margin turn
            // negative and the grid still runs from min toward max.
            double lenX = max.X - min.X;
            double lenY = max.Y - min.Y;
            //列距=长方向/（列数+2*比例）
            if (colCount == 1)
            {
                tmpColDistance = lenX * ratio;
                distanceX = 0;
            }
            else
            {
                // Example: lenX 9, colCount 4 and ratio 0 give pitch 3 and margin 0, so columns
                // sit at min.X + 0, 3, 6 and 9.
                tmpColDistance = (lenX * ratio) / (colCount - 1 + 2 * ratio);
                distanceX = (lenX) / (colCount - 1 + 2 * ratio);
            }

            if (rowCount == 1)
            {
                tmpRowDistance = lenY * ratio;
                distanceY = 0;
            }
            else
            {
                tmpRowDistance = (lenY * ratio) / (rowCount - 1 + 2 * ratio);
                distanceY = (lenY) / (rowCount - 1 + 2 * ratio);
            }
            double x = min.X;
            double y = min.Y;
            double z = offSetZ;
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    y = min.Y + tmpRowDistance;
                }
                else
                {
                    y = min.Y + distanceY * i + tmpRowDistance;
                }
                for (int j = 0; j < colCount; j++)
                {
                    if (j == 0)
                    {
                        x = min.X + tmpColDistance;
                    }
                    else
                    {
                        x = min.X + distanceX * j + tmpColDistance;
                    }
                    xyzList.Add(new XYZ(x, y, z));
                }
            }
            return xyzList;
        }

        /// <summary>
        /// 已知三个点，按行数、列数和间距系数计算矩形中的布置点位
        /// </summary>
        /// <param name="pt1">起点</param>
        /// <param name="pt2">判断矩形长度的一点</param>
        /// <param name="pt3">判断矩形宽度的另一点</param>
        /// <param name="rowCount">行数</param>
        /// <param name="colCount">列数</param>
        /// <param name="ratio">间距系数</param>
        /// <param name="offSet">布置点的标高</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ pt1, XYZ pt2, XYZ pt3, int rowCount, int colCount, double ratio, double offSet)
        {
            // Rectangle from three points: pt1→pt2 gives the length direction oaxis and pt3
            // supplies only the width. Rows step along zaxis from pt1 and columns along oaxis,
            // using the same margin and pitch formulas as the min–max overload. Every point gets Z
            // = offSet, whatever pt1's height.
            List<XYZ> xyzList = new List<XYZ>();
            if (pt1 == null || pt2 == null || pt3 == null || rowCount < 1 || colCount < 1 || ratio < 0)
            {
                throw new Exception("布置坐标计算：布置面坐标和行距列距不能全部为空！");
            }
            double tmpRowDistance = 0.0;
            double tmpColDistance = 0.0;
            double distanceY = 0.0;
            double distanceX = 0.0;
            double sideX = 0.0;
            double sideY = 0.0;

            XYZ oaxis = (pt2 - pt1).Normalize();
            // zaxis is world Z crossed with oaxis, i.e. oaxis turned 90° in plan, so it is always
            // horizontal.
            XYZ zaxis = XYZ.BasisZ.CrossProduct(oaxis).Normalize();

            // pt3 is replaced by the point GetProject returns for pt2 on the unbounded line
            // through pt3 parallel to oaxis. The distance from pt2 to that point is the
            // rectangle's width, wherever along the length pt3 was picked.
            ObmeMex line = new ObmeMex(pt3, pt3 + 100 * oaxis);
            line.MakeUnBound();
            pt3 = line.GetProject(pt2);

            sideX = pt1.DistanceTo(pt2);
            sideY = pt3.DistanceTo(pt2);

            // (pt2 + zaxis × sideY − pt2) is just zaxis × sideY. If it points more than 90° away
            // from pt2→pt3, zaxis is flipped so the rows grow toward the side where pt3 lies.
            if ((pt2 + zaxis * sideY - pt2).AngleTo(pt3 - pt2) > Math.PI / 2.0)
            {
                zaxis = -zaxis;
            }

            //第四个点
            pt3 = pt2 + sideY * zaxis;
            if (colCount == 1)
            {
                tmpColDistance = sideX * ratio;
                distanceX = 0;
            }
            else
            {
                // Example: sideX 20, colCount 4 and ratio 1 give pitch 20 / 5 = 4 and margin 4, so
                // points sit at 4, 8, 12 and 16 along oaxis from pt1.
                tmpColDistance = (sideX * ratio) / (colCount - 1 + 2 * ratio);
                distanceX = (sideX) / (colCount - 1 + 2 * ratio);
            }

            if (rowCount == 1)
            {
                tmpRowDistance = sideY * ratio;
                distanceY = 0;
            }
            else
            {
                tmpRowDistance = (sideY * ratio) / (rowCount - 1 + 2 * ratio);
                distanceY = (sideY) / (rowCount - 1 + 2 * ratio);
            }

            XYZ start = null;
            for (int i = 0; i < rowCount; i++)
            {
                if (i == 0)
                {
                    start = pt1 + tmpRowDistance * zaxis;
                }
                else
                {
                    start = pt1 + (distanceY * i + tmpRowDistance) * zaxis;
                }
                for (int j = 0; j < colCount; j++)
                {
                    XYZ pt4 = null;
                    if (j == 0)
                    {
                        pt4 = start + tmpColDistance * oaxis;
                    }
                    else
                    {
                        pt4 = start + (distanceX * j + tmpColDistance) * oaxis;
                    }
                    xyzList.Add(new XYZ(pt4.X, pt4.Y, offSet));
                }
            }
            return xyzList;
        }


        /// <summary>
        /// 计算散流器布局,已知三个点 距离其中两边的距离,放置与矩形中
        /// </summary>
        /// <param name="pt1">起点</param>
        /// <param name="pt2">判断矩形长度的一点</param>
        /// <param name="pt3">判断矩形宽度的另一点</param>
        /// <param name="colDistance">散流器间的列距</param>
        /// <param name="rowDistance">散流器间的行距</param>
        /// <param name="rowDistanceSide">第一行到矩形第二边的最小距离</param>
        /// <param name="colDistanceSide">距离矩形第一边的最小距离</param>
        /// <param name="offSet">散流器中心躲避等高表面的偏移量，暂未使用，默认0</param>
        /// <returns>散流器中心的列表</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ pt1, XYZ pt2, XYZ pt3, double colDistance, double rowDistance, double rowDistanceSide, double colDistanceSide, double offSet)
        {

            // Fixed-spacing version: counts follow from how many spacings fit after a single start
            // margin, and points start at the margins from pt1 without centring, so the far side
            // gets whatever is left over.
            List<XYZ> xyzList = new List<XYZ>();
            if (pt1 == null || pt2 == null || pt3 == null || rowDistance <= 0 || colDistance <= 0)
            {
                throw new Exception("布置坐标计算：布置面坐标和行距列距不能全部为空！");
            }
            // Row spacing and margin (disX, disSideX) step along oaxis, and column spacing and
            // margin (disY, disSideY) step along zaxis. The outer loop runs along oaxis, so the
            // output lists all points across zaxis for one oaxis position before the next.
            double disX = UnitConvert.LengthToStd(rowDistance / 1000); // 行距
            double disY = UnitConvert.LengthToStd(colDistance / 1000); // 列距
            double disSideX = UnitConvert.LengthToStd(rowDistanceSide / 1000); // 距离右侧第一排的距离
            double disSideY = UnitConvert.LengthToStd(colDistanceSide / 1000); //距离矩形右侧第一排的距离
            int rowNum = 0, colNum = 0;
            double sideX = 0.0, sideY = 0.0;

            XYZ oaxis = (pt2 - pt1).Normalize();
            XYZ zaxis = XYZ.BasisZ.CrossProduct(oaxis).Normalize();

            ObmeMex line = new ObmeMex(pt3, pt3 + 100 * oaxis);
            line.MakeUnBound();
            pt3 = line.GetProject(pt2);

            sideX = pt1.DistanceTo(pt2);
            sideY = pt3.DistanceTo(pt2);

            if ((pt2 + zaxis * sideY - pt2).AngleTo(pt3 - pt2) > Math.PI / 2.0)
            {
                zaxis = -zaxis;
            }

            //第四个点
            pt3 = pt2 + sideY * zaxis;
            // A spacing of 0.01 model units or less yields a single line of points instead of
            // being divided by.
            if (disY <= 0.01)
            {
                rowNum = 1;
            }
            else
            {
                // floor((side − margin) / spacing + 1) counts the points that fit from the margin
                // up to the far edge. Example: sideY 10, margin 1 and spacing 3 give floor(4) = 4
                // points at 1, 4, 7 and 10, the last one on the edge.
                rowNum = Convert.ToInt32(Math.Floor((sideY - disSideY) / disY + 1));
            }

            if (disX <= 0.01)
            {
                colNum = 1;
            }
            else
            {
                colNum = Convert.ToInt32(Math.Floor((sideX - disSideX) / disX + 1));
            }

            // A side shorter than its margin gives a count below 1, and the method then returns
            // null rather than an empty list.
            if (rowNum < 1 || colNum < 1)
            {
                return null;
            }

            XYZ start = null;
            for (int i = 0; i < colNum; i++)
            {
                if (i == 0)
                {
                    start = pt1 + disSideX * oaxis;
                }
                else
                {
                    start = pt1 + (disX * i + disSideX) * oaxis;
                }
                for (int j = 0; j < rowNum; j++)
                {
                    XYZ pt4 = null;
                    if (j == 0)
                    {
                        pt4 = start + disSideY * zaxis;
                    }
                    else
                    {
                        pt4 = start + (disY * j + disSideY) * zaxis;
                    }
                    xyzList.Add(new XYZ(pt4.X, pt4.Y, offSet));
                }
            }


            return xyzList;
        }

        /// <summary>
        /// 已知四个点 距离其中两边的距离,放置与矩形中
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="colDistance">发布器间的列距</param>
        /// <param name="rowDistance">发布器间的行距</param>
        /// <param name="rowDistanceSide">第一行到矩形第二边的最小距离</param>
        /// <param name="colDistanceSide">距离矩形第一边的最小距离</param>
        /// <param name="offSet">散流器中心躲避等高表面的偏移量，暂未使用，默认0</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double offSet)
        {
            // Fixed-spacing grid between two corners that must be at the same height within 0.001,
            // otherwise an exception is thrown. Counts are how many spacings fit after the start
            // margin, and points run from min toward max in either direction.
            double offSetZ = offSet;
            List<XYZ> xyzList = new List<XYZ>();
            if (min == null || max == null || rowDistance <= 0 || colDistance <= 0 || Math.Abs(min.Z - max.Z) > 0.001)
            {
                throw new Exception("布置坐标计算：布置面坐标和行距列距不能全部为空！");
            }
            double disX = UnitConvert.LengthToStd(rowDistance / 1000); // 行距
            double disY = UnitConvert.LengthToStd(colDistance / 1000); // 列距
            double disSideX = UnitConvert.LengthToStd(rowDistanceSide / 1000); // 距离右侧第一排的距离            
            double disSideY = UnitConvert.LengthToStd(colDistanceSide / 1000); //距离矩形右侧第一排的距离
            int rowNum = 0, colNum = 0;

            double sideX = Math.Abs(max.X - min.X);
            double sideY = Math.Abs(max.Y - min.Y);
            if (disY <= 0.01)
            {
                colNum = 1;
            }
            else
            {
                // The X span is paired with the column spacing and margin (disY, disSideY) and the
                // Y span with the row ones (disX, disSideX). Example: sideX 10, disSideY 1 and
                // disY 3 give 4 columns.
                colNum = Convert.ToInt32(Math.Floor((sideX - disSideY) / disY + 1));
            }

            if (disX <= 0.01)
            {
                rowNum = 1;
            }
            else
            {
                rowNum = Convert.ToInt32(Math.Floor((sideY - disSideX) / disX + 1));
            }
            // Counts were taken from absolute spans; flipping the signs now makes the same counts
            // step from min toward a max on the negative side. Example: min.X 10, max.X 0, margin
            // 1 and spacing 3 give X at 9, 6, 3 and 0.
            if (max.X - min.X < 0)
            {
                disY = -disY;  //若为Y值负向
                disSideY = -disSideY;
            }
            if (max.Y - min.Y < 0)
            {
                disX = -disX;  //若为Y值负向
                disSideX = -disSideX;
            }
            double X = min.X;
            double Y = min.Y;   //间距计算使用的最小点Y
            double Z = offSetZ;
            // Null rather than an empty list is returned when a span is shorter than its margin.
            if (rowNum < 1 || colNum < 1)
            {
                return null;
            }
            for (int i = 0; i < rowNum; i++)
            {
                if (i == 0)
                {
                    Y = min.Y + disSideX;
                }
                else
                {
                    Y = min.Y + disX * i + disSideX;
                }
                for (int j = 0; j < colNum; j++)
                {
                    if (j == 0)
                    {
                        X = min.X + disSideY;
                    }
                    else
                    {
                        X = min.X + disY * j + disSideY;
                    }
                    xyzList.Add(new XYZ(X, Y, Z));
                }
            }
            return xyzList;
        }

        /// <summary>
        /// 已知四个点 距离其中两边的距离,放置与矩形中
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="rowCount"></param>
        /// <param name="colCount"></param>
        /// <param name="leftDistance"></param>
        /// <param name="rightDistance"></param>
        /// <param name="topDistance"></param>
        /// <param name="bottomDistance"></param>
        /// <param name="offSet"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLayFamilyInstanceXYZ(XYZ min, XYZ max, int rowCount, int colCount, double leftDistance, double rightDistance, double topDistance, double bottomDistance, double offSet)
        {
            //计算安装区域原有方向
            List<XYZ> xyzList = new List<XYZ>();
            // Negative distances are rejected; zero is allowed and leaves that edge unshrunk.
            if (topDistance < 0 || bottomDistance < 0 || leftDistance < 0 || rightDistance < 0)
            {
                throw new Exception("布置坐标计算：布置面坐标和行距列距不能全部为空！");
            }
            //转为内部单位
            double disLX = UnitConvert.LengthToStd(leftDistance / 1000);  //左长距离
            double disRX = UnitConvert.LengthToStd(rightDistance / 1000); //右长距离
            double disTY = UnitConvert.LengthToStd(topDistance / 1000);   //上宽距离
            double disBY = UnitConvert.LengthToStd(bottomDistance / 1000);//下宽距离
            XYZ pointMin = null;
            XYZ pointMax = null;
            // The four distances must leave more than 0.0001 model units in each direction,
            // otherwise an exception is thrown.
            if (Math.Abs(max.X - min.X) - disLX - disRX < 0.0001 || Math.Abs(max.Y - min.Y) - disTY - disBY < 0.0001)
            {
                throw new Exception("布置坐标计算：布置面小于最小布置面（行距+列距）！");
            }
            // Left and right always mean the smaller and larger X, and bottom and top the smaller
            // and larger Y, whichever of min and max lies there. The four branches apply each
            // distance to the corner on its side. Example: with max.X < min.X, max is the left
            // corner and moves right by disLX.
            if (max.X > min.X) //X+
            {
                if (max.Y > min.Y) //Y+
                {
                    pointMax = new XYZ(max.X - disRX, max.Y - disTY, max.Z);
                    pointMin = new XYZ(min.X + disLX, min.Y + disBY, min.Z);
                }
                else//Y-
                {
                    pointMax = new XYZ(max.X - disRX, max.Y + disBY, max.Z);
                    pointMin = new XYZ(min.X + disLX, min.Y - disTY, min.Z);
                }
            }
            else//X-
            {
                if (max.Y > min.Y) //Y+
                {
                    pointMax = new XYZ(max.X + disLX, max.Y - disTY, max.Z);
                    pointMin = new XYZ(min.X - disRX, min.Y + disBY, min.Z);
                }
                else//Y-
                {
                    pointMax = new XYZ(max.X + disLX, max.Y + disBY, max.Z);
                    pointMin = new XYZ(min.X - disRX, min.Y - disTY, min.Z);
                }
            }
            // Ratio 0 in the centred overload puts the outer rows and columns exactly on the
            // shrunk rectangle's edges, so the edge distances become the clearances of the outer
            // points. A single row or column lands on pointMin's edge.
            xyzList = CalculateLayFamilyInstanceXYZ(pointMin, pointMax, rowCount, colCount, 0, offSet);
            return xyzList;
        }

        /// <summary>
        /// 已知四个点 距离其中两边的距离,放置与矩形中
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="colDistance">散流器间的列距</param>
        /// <param name="rowDistance">散流器间的行距</param>
        /// <param name="rowDistanceSide">第一行到矩形第二边的最小距离</param>
        /// <param name="colDistanceSide">距离矩形第一边的最小距离</param>
        /// <param name="lessDistance">喷淋据边缘的最小距离</param>
        /// <param name="N"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLaySprinklersXYZ(XYZ min, XYZ max, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N)
        {
            // Sprinkler grid worked out in whole millimetres: spacings and margins are computed in
            // mm, adjusted to the step N when N > 0, and converted to feet with 304.8 at the end.
            // Row spacing steps Y and column spacing steps X, with disSideY and disSideX as the Y
            // and X margins. With N > 0 an exception is thrown when no row or column spacing is
            // accepted.
            List<XYZ> xyzList = new List<XYZ>();
            #region 参数转换

            double disX = rowDistance;
            double disY = colDistance;
            double disSideY = rowDistanceSide;
            double disSideX = colDistanceSide;
            //最小矩形长宽
            double sideY = (int)(Math.Abs(min.Y - max.Y) * 304.8);
            // Spans are converted to millimetres and truncated to whole numbers, so the modulo
            // tests below compare exact values when spacings and margins are whole too.
            double sideX = (int)(Math.Abs(min.X - max.X) * 304.8);
            #endregion
            //四舍五入计算行数和列数
            int rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / disSideY)) + 1;
            // These counts are early estimates used only for the non-positive check that follows;
            // every branch that sets rowsFound or columnsFound recomputes them.
            int colNum = (int)(Math.Ceiling((sideX - disSideX * 2) / disSideX)) + 1;

            if (rowNum <= 0 || colNum <= 0)
            {
                throw new Exception("喷淋坐标计算错误");
            }

            bool rowsFound = false;
            bool columnsFound = false;
            //判断N的大小
            if (0 < N)
            {
                // Searches spacings from rowDistance down in steps of N, stopping below
                // lessDistance, all in whole millimetres. The first spacing that either divides
                // the inner length exactly or leaves an acceptable edge margin wins. If no spacing
                // qualifies, rowsFound stays false and the method throws further down.
                for (int i = (int)rowDistance; i >= lessDistance; i = i - N)
                {
                    // A spacing that divides the inner length (span minus both margins) exactly
                    // keeps the requested margins. Example: sideY 7000 and margin 500 give an
                    // inner length of 6000, and i = 3000 gives 3 rows.
                    if ((sideY - disSideY * 2) % i == 0)
                    {
                        rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / i)) + 1;
                        rowsFound = true;
                        disX = i;
                        break;
                    }
                    else if ((sideY - disSideY * 2) % i > 0)
                    {
                        // 排数  灯长/方向间隔
                        int ICount = (int)Math.Ceiling((sideY - disSideY * 2) / i);
                        //长度  灯长-排数*方向间隔
                        double s = sideY - ICount * i;

                        // s is the span left for the two margins when ICount gaps of i are used.
                        // ICount is rounded up, so s / 2 never exceeds the requested margin, and
                        // the test in effect asks for s > 0 and at least 100 mm per margin.
                        // Example: sideY 7200, margin 500, N 100: spacings 3000 down to 2400 give
                        // s ≤ 0, while 2300 gives s = 300 and is accepted with 150 mm margins and
                        // 4 rows.
                        if (s > 0 && (s / 2) <= disSideY && (s / 2) >= 100)
                        {
                            rowsFound = true;
                            disX = i;
                            disSideY = ((s) / 2);
                            rowNum = ICount + 1;   //排数
                            // Keeps lowering the spacing by N while each margin can grow by ICount
                            // × N / 2 without passing the requested margin, so 2 × margin + ICount
                            // × spacing still equals the span. Continuing the example with
                            // lessDistance at most 2000: 2200 gives 300 mm margins, 2100 gives 450
                            // mm, and 2000 would need 600 mm and is refused, ending at spacing
                            // 2100.
                            for (int j = i - N; j >= lessDistance; j = j - N)
                            {
                                if (((ICount * N) / 2 + disSideY) <= rowDistanceSide)
                                {
                                    disSideY = ((ICount * N) / 2) + disSideY;
                                    disX = j;
                                    continue;
                                }
                            }
                            // The first accepted spacing ends the search. Larger spacings are
                            // tried first, so the widest workable spacing is the starting point.
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without N the requested margins are kept. When the spacing does not divide the
                // inner length, it shrinks to inner / ICount so the rows fill it evenly. Example:
                // inner 6200 and spacing 3000 give ICount 3, a spacing of 2066.67 mm and 4 rows.
                if ((sideY - disSideY * 2) % rowDistance == 0)
                {
                    rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / rowDistance)) + 1;
                    rowsFound = true;
                    disX = rowDistance;
                }
                else
                {
                    int ICount = (int)Math.Ceiling((sideY - disSideY * 2) / rowDistance);
                    //按用户指定方式创建喷淋
                    rowsFound = true;
                    disSideY = rowDistanceSide;
                    rowNum = ICount + 1;   //排数
                    disX = (sideY - disSideY * 2) / ICount;
                }
            }

            if (0 < N)
            {
                // Columns follow the same search along X, using colDistance and colDistanceSide in
                // place of the row values.
                for (int i = (int)colDistance; i >= lessDistance; i = i - N)
                {
                    if ((sideX - disSideX * 2) % i == 0)
                    {
                        colNum = (int)(Math.Ceiling((sideX - disSideX * 2) / i)) + 1;
                        columnsFound = true;
                        disY = i;
                        break;
                    }
                    else if ((sideX - disSideX * 2) % i > 0)
                    {
                        //排数  灯长/方向间隔
                        int ICount = (int)Math.Ceiling((sideX - disSideX * 2) / i);
                        //长度  灯长-排数*方向间隔
                        double s = sideX - ICount * i;

                        if (s > 0 && (s / 2) <= disSideX && (s / 2) >= 100)
                        {
                            columnsFound = true;
                            disY = i;
                            disSideX = ((s) / 2);
                            colNum = ICount + 1;   //排数
                            if (N <= 0)
                            {
                                N = 1; //防止N=0时出错
                            }
                            if (N <= 0)
                            {
                                break;
                            }
                            for (int j = i - N; j >= lessDistance; j = j - N)
                            {
                                if (((ICount * N) / 2 + disSideX) <= colDistanceSide)
                                {
                                    disSideX = ((ICount * N) / 2) + disSideX;
                                    disY = j;
                                    continue;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                if ((sideX - disSideX * 2) % colDistance == 0)
                {
                    colNum = (int)(Math.Ceiling((sideX - disSideX * 2) / colDistance)) + 1;
                    columnsFound = true;
                    disY = colDistance;
                }
                else
                {
                    //排数  灯长/方向间隔
                    int ICount = (int)Math.Ceiling((sideX - disSideX * 2) / colDistance);
                    //按用户指定方式创建喷淋
                    columnsFound = true;
                    disSideX = colDistanceSide;
                    colNum = ICount + 1;   //排数
                    disY = (sideX - disSideX * 2) / ICount;
                }
            }

            if (rowsFound && columnsFound)
            {
                double X = min.X;
                double Y = min.Y;
                double Z = offSet;
                // Spacing and margin are negated only after the counts are fixed, so the same loop
                // lays points from min toward a max that lies on the negative side.
                if (max.X - min.X < 0)
                {
                    disY = -disY;  //若为Y值负向
                    disSideX = -disSideX;
                }
                if (max.Y - min.Y < 0)
                {
                    disX = -disX;  //若为Y值负向
                    disSideY = -disSideY;
                }
                // Millimetres are converted to feet, Revit's internal length unit, only now that
                // all exact modulo tests are done.
                disX = disX / 304.8;
                disY = disY / 304.8;
                disSideY = disSideY / 304.8;
                disSideX = disSideX / 304.8;
                for (int i = 0; i < rowNum; i++)
                {
                    if (i == 0)
                    {
                        Y = min.Y + disSideY;
                    }
                    else
                    {
                        Y = min.Y + disX * i + disSideY;
                    }
                    for (int j = 0; j < colNum; j++)
                    {
                        if (j == 0)
                        {
                            X = min.X + disSideX;
                        }
                        else
                        {
                            X = min.X + disY * j + disSideX;
                        }
                        // Row-major output: all columns of the row nearest min.Y come first, each
                        // at height offSet.
                        xyzList.Add(new XYZ(X, Y, Z));
                    }
                }
            }
            else
            {
                throw new Exception("喷淋坐标计算错误");
            }
            return xyzList;
        }

        /// <summary>
        /// 计算竖直喷淋布置点位
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="end">终点用来描述偏移向量</param>
        /// <param name="rowDistance"></param>
        /// <param name="rowDistanceSide"></param>
        /// <param name="lessDistance"></param>
        /// <param name="offSet"></param>
        /// <param name="N"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateVerticalLaySprinklers(XYZ min, XYZ max, XYZ end, double rowDistance, double rowDistanceSide, double lessDistance, double offSet, int N)
        {
            // Lays one line of sprinklers over the min→max distance, taken in whole millimetres,
            // with spacing and margin adjusted to step N the same way as the grid method. When no
            // spacing is accepted, no exception is raised: the initial count, the requested
            // spacing and the requested margin are kept.
            List<XYZ> xyzList = new List<XYZ>();
            #region 参数转换

            double disX = rowDistance;
            double disSideY = rowDistanceSide;
            //水平线间的长度
            //最小矩形长宽
            double sideY = (int)(min.DistanceTo(max) * 304.8);
            ObmeMex line = new ObmeMex(min, max);
            line.MakeUnBound();
            var l = min.DistanceTo(max);
            #endregion
            //四舍五入计算行数和列数
            int rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / rowDistance)) + 1;
            XYZ xyzDevice = new XYZ();
            // The line runs along world +Y or −Y, chosen only by the sign of max.Y − min.Y; an X
            // difference between min and max does not turn it.
            if ((max.Y - min.Y) > 0)
            {
                xyzDevice = new XYZ(0, 1, 0);
            }
            else
            {
                xyzDevice = new XYZ(0, -1, 0);
            }
            XYZ zaxis = XYZ.BasisZ.CrossProduct(xyzDevice).Normalize();

            if ((max + zaxis * sideY - max).AngleTo(end - max) > Math.PI / 2.0)
            {
                zaxis = -zaxis;
            }

            //判断N的大小
            if (0 < N)
            {
                // Same downward search over spacings in steps of N as the grid method, here
                // without found flags.
                for (int i = (int)rowDistance; i >= lessDistance; i = i - N)
                {
                    if ((sideY - disSideY * 2) % i == 0)
                    {
                        rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / i)) + 1;
                        disX = i;
                        break;
                    }
                    else if ((sideY - disSideY * 2) % i > 0)
                    {
                        // 排数  灯长/方向间隔
                        int ICount = (int)Math.Ceiling((sideY - disSideY * 2) / i);
                        //长度  灯长-排数*方向间隔
                        double s = sideY - ICount * i;

                        if (s > 0 && (s / 2) <= disSideY && (s / 2) >= 100)
                        {
                            disX = i;
                            disSideY = ((s) / 2);
                            rowNum = ICount + 1;   //排数
                            for (int j = i - N; j >= lessDistance; j = j - N)
                            {
                                if (((ICount * N) / 2 + disSideY) <= rowDistanceSide)
                                {
                                    disSideY = ((ICount * N) / 2) + disSideY;
                                    disX = j;
                                    continue;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                // Without N the margin stays as requested and a non-dividing spacing is shrunk to
                // fill the inner length evenly.
                if ((sideY - disSideY * 2) % rowDistance == 0)
                {
                    rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / rowDistance)) + 1;
                    disX = rowDistance;
                }
                else
                {
                    int ICount = (int)Math.Ceiling((sideY - disSideY * 2) / rowDistance);
                    disSideY = rowDistanceSide;
                    rowNum = ICount + 1;   //排数
                    disX = (sideY - disSideY * 2) / ICount;
                }
            }

            XYZ pt3 = null;
            // The margin is rounded to the nearest multiple of N mm before placing;
            // RoundToMultiple covers how fractions and halves are handled.
            RoundToMultiple(ref disSideY, N);
            //解决只有一个侧面喷淋时和设计不一致的问题
            if (rowNum == 1)
            {
                // A lone sprinkler is put at half the length.
                disSideY = sideY / 2;
            }
            pt3 = min;
            for (int i = 0; i < rowNum; i++)
            {
                XYZ pt4 = null;
                if (i == 0)
                {
                    // Millimetre values are divided by 304.8 at each use to step in feet along the
                    // chosen Y direction, and Z is replaced by offSet.
                    pt4 = pt3 + disSideY / 304.8 * xyzDevice;
                }
                else
                {
                    pt4 = pt3 + (disX / 304.8 * i + disSideY / 304.8) * xyzDevice;
                }
                xyzList.Add(new XYZ(pt4.X, pt4.Y, offSet));
            }

            return xyzList;
        }

        /// <summary>
        /// 计算水平喷淋布置点位
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="end">终点用来描述偏移的方向向量</param>
        /// <param name="rowDistance"></param>
        /// <param name="colDistance"></param>
        /// <param name="rowDistanceSide"></param>
        /// <param name="colDistanceSide"></param>
        /// <param name="lessDistance"></param>
        /// <param name="offSet"></param>
        /// <param name="N"></param>
        /// <param name="type">0是横向布置，1是纵向布置</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateWidthLessLaySprinklers(XYZ min, XYZ max, XYZ end, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N, int type)
        {
            // Lays one line of sprinklers whose direction depends on type. Type 0 runs along ±Y
            // over the max→end distance, starting from the midpoint of min and max. Type 1 runs
            // along ±X over the max→min distance, starting halfway between min and (min.X, end.Y,
            // end.Z). Any other type returns an empty list; spacing and margins use the same
            // N-step search as the grid methods.
            List<XYZ> xyzList = new List<XYZ>();
            #region 参数转换

            double disX = rowDistance;
            double disY = colDistance;
            double disSideY = rowDistanceSide;
            double disSideX = colDistanceSide;
            XYZ xyzDevice = new XYZ();
            //最小矩形长宽
            double sideY = (int)(max.DistanceTo(end) * 304.8);
            // Both lengths are taken in whole millimetres: sideY serves only type 0 and sideX only
            // type 1.
            double sideX = (int)(max.DistanceTo(min) * 304.8);
            #endregion
            #region 水平布置
            if (type == 0)
            {

                // The direction along Y comes from where end lies relative to min.
                if ((end.Y - min.Y) > 0)
                {
                    xyzDevice = new XYZ(0, 1, 0);
                }
                else
                {
                    xyzDevice = new XYZ(0, -1, 0);
                }
                //四舍五入计算行数和列数
                int rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / rowDistance)) + 1;

                //判断N的大小
                if (0 < N)
                {
                    for (int i = (int)rowDistance; i >= lessDistance; i = i - N)
                    {
                        if ((sideY - disSideY * 2) % i == 0)
                        {
                            rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / i)) + 1;
                            disX = i;
                            break;
                        }
                        else if ((sideY - disSideY * 2) % i > 0)
                        {
                            // 排数  灯长/方向间隔
                            int ICount = (int)Math.Ceiling((sideY - disSideY * 2) / i);
                            //长度  灯长-排数*方向间隔
                            double s = sideY - ICount * i;

                            if (s > 0 && (s / 2) <= disSideY && (s / 2) >= 100)
                            {
                                disX = i;
                                disSideY = ((s) / 2);
                                rowNum = ICount + 1;   //排数
                                for (int j = i - N; j >= lessDistance; j = j - N)
                                {
                                    if (((ICount * N) / 2 + disSideY) <= rowDistanceSide)
                                    {
                                        disSideY = ((ICount * N) / 2) + disSideY;
                                        disX = j;
                                        continue;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Without N the margin stays as requested and a non-dividing spacing is shrunk
                    // to inner / ICount.
                    if ((sideY - disSideY * 2) % rowDistance == 0)
                    {
                        rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / rowDistance)) + 1;
                        disX = rowDistance;
                    }
                    else
                    {
                        int ICount = (int)Math.Ceiling((sideY - disSideY * 2) / rowDistance);
                        disSideY = rowDistanceSide;
                        rowNum = ICount + 1;   //排数
                        disX = (sideY - disSideY * 2) / ICount;
                    }
                }
                XYZ pt3 = null;
                // Only the margin is snapped to N; the spacing keeps the value chosen above.
                RoundToMultiple(ref disSideY, N);
                // The line starts at the midpoint between min and max, and the first sprinkler
                // sits one margin from it along xyzDevice.
                pt3 = (min + max) / 2;
                for (int i = 0; i < rowNum; i++)
                {
                    XYZ pt4 = null;
                    if (i == 0)
                    {
                        pt4 = pt3 + disSideY / 304.8 * xyzDevice;
                    }
                    else
                    {
                        pt4 = pt3 + (disX / 304.8 * i + disSideY / 304.8) * xyzDevice;
                    }
                    xyzList.Add(new XYZ(pt4.X, pt4.Y, offSet));
                }
            }
            #endregion
            #region 纵向布置
            if (type == 1)
            {

                // For type 1 the direction along X comes from where end lies relative to min.
                if ((end.X - min.X) > 0)
                {
                    xyzDevice = new XYZ(1, 0, 0);
                }
                else
                {
                    xyzDevice = new XYZ(-1, 0, 0);
                }

                //四舍五入计算行数和列数
                int colNum = (int)(Math.Ceiling((sideX - disSideX * 2) / colDistance)) + 1;

                //判断N的大小
                if (0 < N)
                {
                    for (int i = (int)colDistance; i >= lessDistance; i = i - N)
                    {
                        if ((sideX - disSideX * 2) % i == 0)
                        {
                            colNum = (int)(Math.Ceiling((sideX - disSideX * 2) / i)) + 1;
                            disY = i;
                            break;
                        }
                        else if ((sideX - disSideX * 2) % i > 0)
                        {
                            //排数  灯长/方向间隔
                            int ICount = (int)Math.Ceiling((sideX - disSideX * 2) / i);
                            //长度  灯长-排数*方向间隔
                            double s = sideX - ICount * i;

                            if (s > 0 && (s / 2) <= disSideX && (s / 2) >= 100)
                            {
                                disY = i;
                                disSideX = ((s) / 2);
                                colNum = ICount + 1;   //排数
                                if (N <= 0)
                                {
                                    N = 1; //防止N=0时出错
                                }
                                if (N <= 0)
                                {
                                    break;
                                }
                                for (int j = i - N; j >= lessDistance; j = j - N)
                                {
                                    if (((ICount * N) / 2 + disSideX) <= colDistanceSide)
                                    {
                                        disSideX = ((ICount * N) / 2) + disSideX;
                                        disY = j;
                                        continue;
                                    }
                                }
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Same fallback as type 0, for the X direction.
                    if ((sideX - disSideX * 2) % colDistance == 0)
                    {
                        colNum = (int)(Math.Ceiling((sideX - disSideX * 2) / colDistance)) + 1;
                        disY = colDistance;
                    }
                    else
                    {
                        //排数  灯长/方向间隔
                        int ICount = (int)Math.Ceiling((sideX - disSideX * 2) / colDistance);
                        //按用户指定方式创建喷淋
                        disSideX = colDistanceSide;
                        colNum = ICount + 1;   //排数
                        disY = (sideX - disSideX * 2) / ICount;
                    }
                }
                XYZ pt3 = null;
                RoundToMultiple(ref disSideX, N);
                // end2 has min's X with end's Y and Z, so the start point (min + end2) / 2 lies at
                // min's X, halfway between min and end in Y and Z.
                XYZ end2 = new XYZ(min.X, end.Y, end.Z);
                pt3 = (min + end2) / 2;
                //横着布置分正方向布置和反方向布置
                for (int i = 0; i < colNum; i++)
                {
                    XYZ pt4 = null;
                    if (i == 0)
                    {
                        pt4 = pt3 + disSideX / 304.8 * xyzDevice;
                    }
                    else
                    {
                        pt4 = pt3 + (disY / 304.8 * i + disSideX / 304.8) * xyzDevice;
                    }
                    //可调方向布置
                    xyzList.Add(new XYZ(pt4.X, pt4.Y, offSet));
                }
            }
            #endregion
            return xyzList;
        }

        /// <summary>
        /// 计算喷淋布置点位,侧边可调
        /// </summary>
        /// <param name="min">左下角</param>
        /// <param name="max">反向角</param>
        /// <param name="end">终点 描述偏移向量</param>
        /// <param name="rowDistance"></param>
        /// <param name="colDistance"></param>
        /// <param name="rowDistanceSide"></param>
        /// <param name="colDistanceSide"></param>
        /// <param name="lessDistance"></param>
        /// <param name="offSet"></param>
        /// <param name="N"></param>
        /// <param name="bl">true横向布置时以纵向一侧调整，false反之</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLaySprinklersXYZ(XYZ min, XYZ max, XYZ end, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N, bool bl)
        {
            // Sprinkler grid in a rectangle that may be turned in plan: min→max is one edge, and
            // end, on the side the grid grows toward, gives the width. Columns run along oaxis
            // (the min→max direction) and rows along zaxis. Both spacings and margins use the
            // N-step search in whole millimetres before being divided by 304.8.
            List<XYZ> xyzList = new List<XYZ>();

            #region 参数转换

            double disX = rowDistance;
            double disY = colDistance;
            double disSideY = rowDistanceSide;
            double disSideX = colDistanceSide;
            // sideY is the edge length min→max. sideX is the distance from end to the point
            // GetProject returns on this unbounded line, i.e. the rectangle's width. Both are
            // truncated to whole mm.
            ObmeMex line = new ObmeMex(min, max);
            line.MakeUnBound();
            //最小矩形长宽
            double sideY = (int)(min.DistanceTo(max) * 304.8);
            double sideX = (int)(line.GetProject(end).DistanceTo(end) * 304.8);
            #endregion
            //四舍五入计算行数和列数
            int rowNum = (int)(Math.Ceiling((sideX - disSideY * 2) / rowDistance)) + 1;
            // Rows are counted across the width (sideX) with rowDistance and the Y margin, and
            // columns along the edge (sideY) with colDistance and the X margin, so the names cross
            // between the two directions.
            int colNum = (int)(Math.Ceiling((sideY - disSideX * 2) / colDistance)) + 1;

            XYZ oaxis = (max - min).Normalize();
            XYZ zaxis = XYZ.BasisZ.CrossProduct(oaxis).Normalize();

            // zaxis, oaxis turned 90° in plan, is flipped when it points more than 90° away from
            // max→end, so the rows grow toward end.
            if ((max + zaxis * sideX - max).AngleTo(end - max) > Math.PI / 2.0)
            {
                zaxis = -zaxis;
            }

            //判断N的大小
            if (0 < N)
            {
                // Row spacing search across the width, identical in steps and acceptance to the
                // other sprinkler methods.
                for (int i = (int)rowDistance; i >= lessDistance; i = i - N)
                {
                    if ((sideX - disSideY * 2) % i == 0)
                    {
                        rowNum = (int)(Math.Ceiling((sideX - disSideY * 2) / i)) + 1;
                        disX = i;
                        break;
                    }
                    else if ((sideX - disSideY * 2) % i > 0)
                    {
                        // 排数  灯长/方向间隔
                        int ICount = (int)Math.Ceiling((sideX - disSideY * 2) / i);
                        //长度  灯长-排数*方向间隔
                        double s = sideX - ICount * i;

                        if (s > 0 && (s / 2) <= disSideY && (s / 2) >= 100)
                        {
                            disX = i;
                            disSideY = ((s) / 2);
                            rowNum = ICount + 1;   //排数
                            for (int j = i - N; j >= lessDistance; j = j - N)
                            {
                                if (((ICount * N) / 2 + disSideY) <= rowDistanceSide)
                                {
                                    disSideY = ((ICount * N) / 2) + disSideY;
                                    disX = j;
                                    continue;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                if ((sideX - disSideY * 2) % rowDistance == 0)
                {
                    rowNum = (int)(Math.Ceiling((sideX - disSideY * 2) / rowDistance)) + 1;
                    disX = rowDistance;
                }
                else
                {
                    int ICount = (int)Math.Ceiling((sideX - disSideY * 2) / rowDistance);
                    disSideY = rowDistanceSide;
                    rowNum = ICount + 1;   //排数
                    disX = (sideX - disSideY * 2) / ICount;
                }
            }
            // Column spacing search along the edge, with colDistance and colDistanceSide.
            if (0 < N)
            {
                for (int i = (int)colDistance; i >= lessDistance; i = i - N)
                {
                    if ((sideY - disSideX * 2) % i == 0)
                    {
                        colNum = (int)(Math.Ceiling((sideY - disSideX * 2) / i)) + 1;
                        disY = i;
                        break;
                    }
                    else if ((sideY - disSideX * 2) % i > 0)
                    {
                        //排数  灯长/方向间隔
                        int ICount = (int)Math.Ceiling((sideY - disSideX * 2) / i);
                        //长度  灯长-排数*方向间隔
                        double s = sideY - ICount * i;
                        if (s > 0 && (s / 2) <= disSideX && (s / 2) >= 100)
                        {
                            disY = i;
                            disSideX = ((s) / 2);
                            colNum = ICount + 1;   //排数
                            if (N <= 0)
                            {
                                N = 1; //防止N=0时出错
                            }
                            if (N <= 0)
                            {
                                break;
                            }
                            for (int j = i - N; j >= lessDistance; j = j - N)
                            {
                                if (((ICount * N) / 2 + disSideX) <= colDistanceSide)
                                {
                                    disSideX = ((ICount * N) / 2) + disSideX;
                                    disY = j;
                                    continue;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                if ((sideY - disSideX * 2) % colDistance == 0)
                {
                    colNum = (int)(Math.Ceiling((sideY - disSideX * 2) / colDistance)) + 1;
                    disY = colDistance;
                }
                else
                {
                    //排数  灯长/方向间隔
                    int ICount = (int)Math.Ceiling((sideY - disSideX * 2) / colDistance);
                    //按用户指定方式创建喷淋
                    disSideX = colDistanceSide;
                    colNum = ICount + 1;   //排数
                    disY = (sideY - disSideX * 2) / ICount;
                }
            }

            XYZ pt3 = null;
            // Both margins are rounded to multiples of N mm before the single-line centring below,
            // which replaces a rounded margin with half the span.
            RoundToMultiple(ref disSideY, N);
            RoundToMultiple(ref disSideX, N);
            //解决只有一个侧边喷淋时和设计不一致问题
            if (rowNum == 1)
            {
                // A lone row sits at half the width and a lone column at half the edge length.
                disSideY = sideX / 2;
            }
            if (colNum == 1)
            {
                disSideX = sideY / 2;
            }
            if (bl)
            {
                //多一侧喷淋
                if (rowNum == 0)
                {
                    pt3 = min;
                    //横着布置分正方向布置和反方向布置
                    for (int i = 0; i < colNum; i++)
                    {
                        XYZ pt4 = null;
                        if (i == 0)
                        {
                            pt4 = pt3 + disSideX / 304.8 * oaxis;
                        }
                        else
                        {
                            pt4 = pt3 + (disY / 304.8 * i + disSideX / 304.8) * oaxis;
                        }

                        xyzList.Add(new XYZ(pt4.X, pt4.Y, offSet));
                    }
                }
                if (colNum == 0)
                {
                    pt3 = min;
                    for (int i = 0; i < rowNum; i++)
                    {
                        XYZ pt4 = null;
                        if (i == 0)
                        {
                            pt4 = pt3 + disSideY / 304.8 * oaxis;
                        }
                        else
                        {
                            pt4 = pt3 + (disX / 304.8 * i + disSideY / 304.8) * oaxis;
                        }
                        xyzList.Add(new XYZ(pt4.X, pt4.Y, offSet));
                    }
                }
            }

            // Main grid: row ic starts on the min–max edge, moved ic spacings plus one margin
            // along zaxis, and its columns step along oaxis from there. Output goes row by row,
            // with Z replaced by offSet.
            for (int ic = 0; ic < rowNum; ic++)
            {
                if (ic == 0)
                {
                    pt3 = min + disSideY / 304.8 * zaxis;
                }
                else
                {
                    pt3 = min + (disX / 304.8 * ic + disSideY / 304.8) * zaxis;
                }
                //横着布置分正方向布置和反方向布置
                for (int i = 0; i < colNum; i++)
                {
                    XYZ pt4 = null;
                    if (i == 0)
                    {
                        pt4 = pt3 + disSideX / 304.8 * oaxis;
                    }
                    else
                    {
                        pt4 = pt3 + (disY / 304.8 * i + disSideX / 304.8) * oaxis;
                    }

                    xyzList.Add(new XYZ(pt4.X, pt4.Y, offSet));
                }
            }
            return xyzList;
        }

        /// <summary>
        /// 改变数值为N的整数倍，与比较大小的代码分两个方法防止了一些不必要的重复
        /// </summary>
        /// <param name="d"></param>
        /// <param name="N"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RoundToMultiple(ref double d, int N)
        {
            // Rounds d to the nearest multiple of N. An N of zero or less leaves d unchanged,
            // which is how callers without a step skip rounding.
            if (N <= 0)
            {
                return;
            }
            // The fractional part is dropped first, so rounding works on whole units. Example: d
            // 175.6 with N 50 becomes 175 with remainder 25, which is not above 25, giving 150; d
            // 180 gives remainder 30 and rounds up to 200.
            int roundedValue = (int)d;
            int v = roundedValue % N;
            // N / 2 is integer division and the test is strict, so an exact half rounds down. A
            // negative d has a non-positive remainder and always moves toward zero: −180 with N 50
            // gives −150.
            if (v > N / 2)
            {
                roundedValue += N - v;
            }
            else
            {
                roundedValue -= v;
            }
            d = roundedValue;
        }

        /// <summary>
        /// 计算喷淋布置在面上点位
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <param name="rowDistance"></param>
        /// <param name="colDistance"></param>
        /// <param name="rowDistanceSide"></param>
        /// <param name="colDistanceSide"></param>
        /// <param name="lessDistance"></param>
        /// <param name="offSet"></param>
        /// <param name="N"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public List<XYZ> CalculateLaySprinklersForLingXingXYZ(XYZ min, XYZ max, double rowDistance, double colDistance, double rowDistanceSide, double colDistanceSide, double lessDistance, double offSet, int N)
        {
            // Staggered sprinkler grid between two corners. Rows use the same N-step search as the
            // rectangular grid. Columns reserve one band, disSideX = colDistanceSide × 4/3, shared
            // by both edges, because even rows start a quarter band in and odd rows three quarters
            // in. An empty list is returned when no spacing is accepted.
            List<XYZ> xyzList = new List<XYZ>();

            #region 参数转换

            double disX = rowDistance;
            double disY = colDistance;
            double disSideY = rowDistanceSide;
            // With the band split 1/4 and 3/4, each row's outermost points are band / 4 =
            // colDistanceSide / 3 and 3 × band / 4 = colDistanceSide from the edges. Example:
            // colDistanceSide 300 gives a 400 mm band, so even rows start 100 mm in and end 300 mm
            // before the far edge, and odd rows the reverse (before rounding to N).
            double disSideX = colDistanceSide * 4 / 3;
            //最小矩形长宽
            double sideY = (int)(Math.Abs(min.Y - max.Y) * 304.8);
            double sideX = (int)(Math.Abs(min.X - max.X) * 304.8);
            #endregion
            //四舍五入计算行数和列数
            int rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / rowDistance)) + 1;
            // Only one band is taken off the X span, not two margins.
            int colNum = (int)(Math.Ceiling((sideX - disSideX) / colDistance)) + 1;

            if (rowNum <= 0 || colNum <= 0)
            {
                return xyzList;
            }
            bool rowsFound = false;
            bool columnsFound = false;
            //判断N的大小
            if (0 < N)
            {
                for (int i = (int)rowDistance; i >= lessDistance; i = i - N)
                {
                    if ((sideY - disSideY * 2) % i == 0)
                    {
                        rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / i)) + 1;
                        rowsFound = true;
                        disX = i;
                        break;
                    }
                    else if ((sideY - disSideY * 2) % i > 0)
                    {
                        // 排数  灯长/方向间隔
                        int ICount = (int)Math.Ceiling((sideY - disSideY * 2) / i);
                        //长度  灯长-排数*方向间隔
                        double s = sideY - ICount * i;

                        if (s > 0 && (s / 2) <= disSideY && (s / 2) >= 100)
                        {
                            rowsFound = true;
                            disX = i;
                            disSideY = ((s) / 2);
                            rowNum = ICount + 1;   //排数
                            for (int j = i - N; j >= lessDistance; j = j - N)
                            {
                                if (((ICount * N) / 2 + disSideY) <= rowDistanceSide)
                                {
                                    disSideY = ((ICount * N) / 2) + disSideY;
                                    disX = j;
                                    continue;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                if ((sideY - disSideY * 2) % rowDistance == 0)
                {
                    rowNum = (int)(Math.Ceiling((sideY - disSideY * 2) / rowDistance)) + 1;
                    rowsFound = true;
                    disX = rowDistance;
                }
                else
                {
                    int ICount = (int)Math.Ceiling((sideY - disSideY * 2) / rowDistance);
                    //按用户指定方式创建喷淋
                    rowsFound = true;
                    disSideY = rowDistanceSide;
                    rowNum = ICount + 1;   //排数
                    disX = (sideY - disSideY * 2) / ICount;
                }
            }

            if (0 < N)
            {
                for (int i = (int)colDistance; i >= lessDistance; i = i - N)
                {
                    if ((sideX - disSideX) % i == 0)
                    {
                        colNum = (int)(Math.Ceiling((sideX - disSideX) / i)) + 1;
                        columnsFound = true;
                        disY = i;
                        break;
                    }
                    else if ((sideX - disSideX) % i > 0)
                    {
                        //排数  灯长/方向间隔
                        int ICount = (int)Math.Ceiling((sideX - disSideX) / i);
                        //长度  灯长-排数*方向间隔
                        double s = sideX - ICount * i;

                        // The whole remainder s becomes the band. It is accepted when positive and
                        // when a quarter of it, the smallest edge gap, is at least 100 mm.
                        if (s > 0 && s <= disSideX && (s / 4) >= 100)
                        {
                            columnsFound = true;
                            disY = i;
                            disSideX = s;
                            colNum = ICount + 1;   //排数
                            for (int j = i - N; j >= lessDistance; j = j - N)
                            {
                                // Each lowering of the spacing by N widens the band by ICount × N,
                                // kept within the requested 4/3 band.
                                if (((ICount * N) + disSideX) <= colDistanceSide * 4 / 3)
                                {
                                    disSideX = (ICount * N) + disSideX;
                                    disY = j;
                                    continue;
                                }
                            }
                            break;
                        }
                    }
                }
            }
            else
            {
                if ((sideX - disSideX) % colDistance == 0)
                {
                    colNum = (int)(Math.Ceiling((sideX - disSideX) / colDistance)) + 1;
                    columnsFound = true;
                    disY = colDistance;
                }
                else
                {
                    //排数  灯长/方向间隔
                    int ICount = (int)Math.Ceiling((sideX - disSideX) / colDistance);
                    //按用户指定方式创建喷淋
                    columnsFound = true;
                    disY = (sideX - disSideX) / ICount;
                    colNum = ICount + 1;   //排数
                }
            }

            if (rowsFound && columnsFound)
            {
                double X = min.X;
                double Y = min.Y;
                double Z = offSet;
                if (max.X - min.X < 0)
                {
                    disY = -disY;  //若为Y值负向
                    disSideX = -disSideX;
                }
                if (max.Y - min.Y < 0)
                {
                    disX = -disX;  //若为Y值负向
                    disSideY = -disSideY;
                }
                disX = (disX / 304.8);
                disY = (disY / 304.8);
                // Rounding happens after any sign flip and before the conversion to feet, so the
                // margins are multiples of N mm.
                RoundToMultiple(ref disSideY, N);
                RoundToMultiple(ref disSideX, N);
                disSideY = disSideY / 304.8;
                disSideX = disSideX / 304.8;
                for (int i = 0; i < rowNum; i++)
                {
                    if (i == 0)
                    {
                        Y = min.Y + disSideY;
                    }
                    else
                    {
                        Y = min.Y + disX * i + disSideY;
                    }
                    for (int j = 0; j < colNum; j++)
                    {
                        // Even rows begin a quarter band from min.X and odd rows three quarters,
                        // shifting alternate rows by half a band.
                        if (i == 0 || i % 2 == 0)
                        {
                            X = min.X + disY * j + disSideX / 4;
                        }
                        else
                        {
                            X = min.X + disY * j + disSideX * 3 / 4;
                        }
                        xyzList.Add(new XYZ(X, Y, Z));
                    }
                }
            }
            return xyzList;
        }

        /// <summary>
        /// 根据WCS将点 指定 向量 上的投影 
        /// </summary>
        /// <param name="point"></param>
        /// <param name="curve"></param>
        /// <param name="deviation"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ Project(XYZ point, Curve curve, double deviation = 0.0001)
        {
            // Returns the point Curve.Project finds, or null when there is none or when, on a
            // bound curve, it lies within deviation of either end. A point beyond an end of a
            // bound curve projects onto that end, so such elements also get null.
            IntersectionResult projection = new IntersectionResult();
            projection = curve.Project(point);
            if (projection != null && projection.XYZPoint != null)
            {
                //计算如果点在曲线终点上返回null
                if (curve.IsBound)
                {
                    // deviation is compared with distances in model units; callers pass 0.33,
                    // 0.03, 0.001 or the default 0.0001.
                    if (curve.GetHYEndPoint(0).DistanceTo(projection.XYZPoint) < deviation || curve.GetHYEndPoint(1).DistanceTo(projection.XYZPoint) < deviation)
                    {
                        return null;
                    }
                }
                return projection.XYZPoint;
            }
            return null;
        }

        /// <summary>
        /// 初始化HYElement
        /// </summary>
        /// <param name="duct">选择风管</param>
        /// <param name="listElement"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<AutoConnectParameter> InitHYElement(Duct duct, IList<Element> listElement)
        {
            // Builds one AutoConnectParameter per element, in input order. Every element must have
            // a LocationPoint, since its point is read without a null check.
            IList<AutoConnectParameter> listParam = new List<AutoConnectParameter>();
            // The duct's first end connector supplies the reference height; indexing with [0]
            // throws when the duct has no end connectors.
            Connector ductConnEnd = GetDuctConnectorEnd(duct)[0];
            foreach (Element elem in listElement)
            {
                AutoConnectParameter param = new AutoConnectParameter();
                param.ElementId = elem.Id;
                param.Connector = GetHYElementConnector(elem);
                param.LocationPoint = GetLocationPoint(elem);
                // 0.33 ft (about 100 mm) is the end tolerance: terminals whose projection lands
                // that close to a duct end get no PointOnDuct and therefore no VectorToDuct.
                param.PointOnDuct = GetProjectOnDuct(duct, elem, 0.33);
                // The terminal position moved to the duct connector's height, so VectorToDuct runs
                // from the terminal's plan position to its projection on the duct.
                param.PointOnFace = new XYZ(param.LocationPoint.Point.X, param.LocationPoint.Point.Y, ductConnEnd.Origin.Z);
                if (param.PointOnDuct != null)
                {
                    param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
                }
                listParam.Add(param);
            }
            return listParam;
        }

        /// <summary>
        /// 初始化HYElement再斜对面布置散流器
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="listElement"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<AutoConnectParameter> InitHYElement(Pipe pipe, IList<Element> listElement)
        {
            IList<AutoConnectParameter> listParam = new List<AutoConnectParameter>();
            Connector conn = GetPipeConnectorEnd(pipe)[0];
            foreach (Element elem in listElement)
            {
                AutoConnectParameter param = new AutoConnectParameter();
                param.ElementId = elem.Id;
                param.Connector = GetHYElementConnector(elem);
                param.LocationPoint = GetLocationPoint(elem);
                // Same as the duct overload, but with a 0.03 ft end tolerance against the pipe
                // curve.
                param.PointOnDuct = GetProjectOnPipe(pipe, elem, 0.03);
                param.PointOnFace = new XYZ(param.LocationPoint.Point.X, param.LocationPoint.Point.Y, conn.Origin.Z);
                if (param.PointOnDuct != null)
                {
                    param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
                }
                listParam.Add(param);
            }
            return listParam;
        }

        /// <summary>
        /// 初始化HYElement
        /// </summary>
        /// <param name="pipe">选择管道</param>
        /// <param name="listElement"></param>
        /// <param name="pinoutLength"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<AutoConnectParameter> InitHYElement(Pipe pipe, IList<Element> listElement, double pinoutLength)
        {
            // Only elements that have a free piping connector matching the pipe's system are kept;
            // the rest are dropped, so the result can be shorter than listElement.
            IList<AutoConnectParameter> listParam = new List<AutoConnectParameter>();
            Connector conn = GetPipeConnectorEnd(pipe)[0];
            foreach (Element elem in listElement)
            {
                AutoConnectParameter param = new AutoConnectParameter();
                Connector connNear = GetMatchedConnector(conn, elem as FamilyInstance);
                if (connNear != null)
                {
                    param.ElementId = elem.Id;
                    param.Connector = connNear;
                    param.LocationPoint = GetLocationPoint(elem);
                    // This GetProjectOnPipe overload uses the unbounded line through the pipe's
                    // end connectors, without the end check that Project applies.
                    param.PointOnDuct = GetProjectOnPipe(pipe, connNear.Origin);
                    param.PointOnFace = new XYZ(connNear.Origin.X, connNear.Origin.Y, conn.Origin.Z);
                    if (param.PointOnDuct != null)
                    {
                        param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
                    }
                    // ExtendPoint lies pinoutLength out from the connector along its facing axis.
                    // Its projection onto the pipe line is stored separately from the connector's
                    // own projection.
                    param.ExtendPoint = connNear.CoordinateSystem.BasisZ * pinoutLength + connNear.Origin;
                    param.ExtendPointOnDuct = GetProjectOnPipe(pipe, param.ExtendPoint);
                    param.ReDirection = CanBeCover(pipe, connNear);
                    listParam.Add(param);

                }
            }
            return listParam;
        }

        /// <summary>
        /// 水管布置风机盘管
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="listElement"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<FanCoilParameter> InitHYElement(Pipe pipe, double pinoutLength, IList<Element> listElement)
        {
            // Fan coil variant: connectors that are already connected are skipped too, and
            // PointOnPipe is used without a null check.
            IList<FanCoilParameter> listParam = new List<FanCoilParameter>();
            Connector conn = GetPipeConnectorEnd(pipe)[0];
            foreach (Element elem in listElement)
            {
                FanCoilParameter param = new FanCoilParameter();
                Connector connNear = GetMatchedConnector(conn, elem as FamilyInstance);
                if (connNear != null && !connNear.IsConnected)
                {
                    param.ElementId = elem.Id;
                    param.Connector = connNear; //存储可见的Connector
                    param.ConnPoint = connNear.Origin;
                    param.ExtendPoint = connNear.CoordinateSystem.BasisZ * pinoutLength + connNear.Origin;  //存储向外偏移的连接件
                    // From here the route from the extend point to the pipe is split into a leg at
                    // the connector's height and a vertical leg. Example: a connector at (0,0,3)
                    // facing +Y with pinout 1 and pipe point (0,5,10) gives extend point (0,1,3)
                    // and face point (0,5,3). HorizontalVector is then (0,4,0) and VerticalVector
                    // (0,0,7).
                    param.PointOnPipe = GetProjectOnPipe(pipe, param.ExtendPoint); //存储投影点
                                                                                   //新添加的连接件z轴应与预留管道垂直
                    param.PointOnFace = new XYZ(param.PointOnPipe.X, param.PointOnPipe.Y, connNear.Origin.Z);
                    //存储向量
                    param.HorizontalVector = param.PointOnFace - param.ExtendPoint;
                    param.VerticalVector = param.PointOnPipe - param.PointOnFace;
                    param.ReDirection = CanBeCover(pipe, connNear);
                    listParam.Add(param);

                }
            }
            return listParam;
        }

        /// <summary>
        /// 风管找预留连接件
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="listElement"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<AutoConnectParameter> InitHYPipe(Pipe pipe, IList<Element> listElement)
        {
            // Every element must be a Pipe. Its first connector in iteration order becomes
            // param.Connector, and the midpoint of its two end connectors becomes PipePoint, which
            // OrderByDistanceOfEnd falls back on when PointOnDuct is missing.
            IList<AutoConnectParameter> listParam = new List<AutoConnectParameter>();
            Connector ductConnEnd = GetPipeConnectorEnd(pipe)[0];
            foreach (Element elem in listElement)
            {
                AutoConnectParameter param = new AutoConnectParameter();
                param.ElementId = elem.Id;
                ConnectorSetIterator pipeIt = null;
                pipeIt = ((elem as Pipe) as MEPCurve).ConnectorManager.Connectors.ForwardIterator();
                while (pipeIt.MoveNext())
                {
                    Connector localConn = pipeIt.Current as Connector;
                    param.Connector = localConn;
                    break;
                }

                HYPiping<Pipe> piping = new HYPiping<Pipe>(elem as Pipe);
                param.PipePoint = (piping.StartConnector.Origin + piping.EndConnector.Origin) / 2;
                //主管道 风管
                LocationCurve locationDuct = ((Element)pipe).Location as LocationCurve;
                // Projected onto the main pipe's location curve with a 0.03 ft end tolerance; a
                // null result leaves VectorToDuct unset.
                param.PointOnDuct = Project(param.Connector.Origin, locationDuct.Curve, 0.03);
                param.PointOnFace = new XYZ(param.Connector.Origin.X, param.Connector.Origin.Y, ductConnEnd.Origin.Z);
                if (param.PointOnDuct != null)
                {
                    param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
                }
                listParam.Add(param);
            }
            return listParam;
        }
        /// <summary>
        /// 获取连接件根据WCS的投影点坐标
        /// </summary>
        /// <param name="duct"></param>
        /// <param name="elem"></param>
        /// <param name="deviation"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetProjectOnDuct(Duct duct, Element elem, double deviation = 0.0001)
        {
            // The element's location point is projected onto the duct's location curve, giving
            // null when it falls within deviation of an end.
            LocationCurve locationDuct = ((Element)duct).Location as LocationCurve;
            LocationPoint locationTarget = GetLocationPoint(elem);
            //投影点
            return Project(locationTarget.Point, locationDuct.Curve, deviation);
        }

        /// <summary>
        /// 获取连接件根据WCS的投影点坐标
        /// </summary>
        /// <param name="pipe"></param>
        /// <param name="point"></param>
        /// <param name="deviation"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetProjectOnPipe(Pipe pipe, XYZ point, double deviation = 0.001)
        {
            LocationCurve locationPipe = ((Element)pipe).Location as LocationCurve;
            //投影点
            return Project(point, locationPipe.Curve, deviation);
        }

        /// <summary>
        /// 寻找连接件匹配
        /// </summary>
        /// <param name="pipeConn"></param>
        /// <param name="fi"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Connector GetMatchedConnector(Connector pipeConn, FamilyInstance fi)
        {
            // Returns the first unconnected piping connector that either has the same system type
            // as pipeConn, or is OtherPipe while pipeConn is neither SupplyHydronic nor
            // ReturnHydronic. Returns null when none qualifies or fi is null.
            Connector connector = null;
            IList<Connector> connectors = GetHYElementConnector(fi, Domain.DomainPiping);
            foreach (Connector conn in connectors)
            {
                if (conn.PipeSystemType == pipeConn.PipeSystemType
                    || (conn.PipeSystemType == PipeSystemType.OtherPipe
                        && pipeConn.PipeSystemType != PipeSystemType.SupplyHydronic
                        && pipeConn.PipeSystemType != PipeSystemType.ReturnHydronic))
                {
                    if (!conn.IsConnected)
                    {
                        connector = conn;
                        break;
                    }
                }
            }
            return connector;
        }

        /// <summary>
        /// Classifies a connector against the pipe's plan direction: 0 when its axis is parallel or
        /// opposite, 1 when at right angles, and 2 for any other angle, each within 0.0001 rad.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private int CanBeCover(Pipe pipe, Connector connNear)
        {
            int relation = 0;
            HYPiping<Pipe> pipePing = new HYPiping<Pipe>(pipe);
            // The end point is moved to the start's height, so pipeVector is the pipe's horizontal
            // direction and any slope is ignored.
            XYZ conn2 = new XYZ(pipePing.EndConnector.Origin.X, pipePing.EndConnector.Origin.Y, pipePing.StartConnector.Origin.Z);
            XYZ pipeVector = (pipePing.StartConnector.Origin.Subtract(conn2)).Normalize();
            //风管应该只有一条可以匹配的线
            XYZ ductConnVector = connNear.CoordinateSystem.BasisZ;
            //找到与风管轴向相同的风口
            double angle = pipeVector.AngleTo(ductConnVector);
            //与风管方向一样
            if (angle <= 0.0001 || Math.Abs(angle - Math.PI) <= 0.0001)
            {
                relation = 0;
            }
            else if (Math.Abs(angle - Math.PI / 2) <= 0.0001 || Math.Abs(angle - Math.PI * 3 / 2) <= 0.0001)
            {
                relation = 1;
            }
            else
            {
                relation = 2;
            }
            return relation;
        }

        /// <summary>
        /// 获取连接件投影位置
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetProjectOnPipe(Pipe pipe, Element elem, double deviation = 0.0001)
        {
            LocationCurve locationPipe = ((Element)pipe).Location as LocationCurve;
            LocationPoint locationTarget = GetLocationPoint(elem);
            //投影点
            return Project(locationTarget.Point, locationPipe.Curve, deviation);
        }

        /// <summary>
        /// 获取连接件投影位置
        /// </summary>
        /// <param name="connPoint"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYZ GetProjectOnPipe(Pipe pipe, XYZ connPoint)
        {
            // Unlike the other projections, this one uses the unbounded line through the pipe's
            // end connectors, so no end tolerance applies.
            Location locationPipe = ((Element)pipe).Location;
            HYPiping<Pipe> pipePing = new HYPiping<Pipe>(pipe);
            ObmeMex line = new ObmeMex(pipePing.StartConnector.Origin, pipePing.EndConnector.Origin);
            line.MakeUnBound();
            return line.GetProject(connPoint);
        }

        /// <summary>
        /// 获取位置点
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public LocationPoint GetLocationPoint(Element elem)
        {
            // Null for elements that are not point-based, such as curve-based ones.
            return elem.Location as LocationPoint;
        }

        /// <summary>
        /// 获取Connector
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Connector GetHYElementConnector(Element elem)
        {
            // Returns the first connector of a family instance in iteration order, and null for
            // any element that is not a FamilyInstance.
            ConnectorSetIterator elemIt = null;
            Connector connector = null;
            if (elem is FamilyInstance)
            {
                elemIt = (elem as FamilyInstance).MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (elemIt.MoveNext())
                {
                    Connector localConn = elemIt.Current as Connector;
                    if (localConn != null)
                    {
                        connector = localConn;
                        break;
                    }
                }
            }
            return connector;
        }
        /// <summary>
        /// 获取Connector
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Connector> GetHYElementConnector(FamilyInstance elem, Domain domain)
        {
            // Returns all connectors of the given domain, and an empty list for a null instance.
            ConnectorSetIterator elemIt = null;
            IList<Connector> connector = new List<Connector>();
            if (elem != null)
            {
                elemIt = elem.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (elemIt.MoveNext())
                {
                    Connector localConn = elemIt.Current as Connector;
                    if (localConn != null && localConn.Domain == domain)
                    {
                        connector.Add(localConn);
                    }
                }
            }
            return connector;
        }

        /// <summary>
        /// 获取平面式风口主支管
        /// </summary>
        /// <param name="fi"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Connector GetTeeMainConnector(FamilyInstance fi)
        {
            // Returns the connector whose axis is world −X. The loop does not stop at a match, so
            // with several matches the last one in iteration order wins; with none it returns
            // null.
            ConnectorSetIterator elemIt = null;
            Connector connector = null;
            if (fi != null)
            {
                elemIt = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (elemIt.MoveNext())
                {
                    Connector localConn = elemIt.Current as Connector;
                    if (localConn != null && localConn.CoordinateSystem.BasisZ.
                        IsAlmostEqualTo(new XYZ(-1, 0, 0)))
                    {
                        connector = localConn;
                    }
                }
            }
            return connector;
        }

        /// <summary>
        /// 获取三通主风管连接件
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="vector">偏移向量</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Connector GetTeeOutConnector(FamilyInstance fi, XYZ vector)
        {
            // Returns the connector facing opposite to vector; as above, the last match in
            // iteration order wins.
            ConnectorSetIterator elemIt = null;
            Connector connector = null;
            if (fi != null)
            {
                elemIt = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (elemIt.MoveNext())
                {
                    Connector localConn = elemIt.Current as Connector;
                    if (localConn != null && localConn.CoordinateSystem.BasisZ.
                        IsAlmostEqualTo(-vector))
                    {
                        connector = localConn;
                    }
                }
            }
            return connector;
        }

        /// <summary>
        /// 获取三通主风管翻转180后的连接件
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="vector">偏移向量</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Connector GetTeeSideConnector(FamilyInstance fi, XYZ vector)
        {
            // Returns a connector whose axis is neither along nor against vector; the last such
            // connector in iteration order wins.
            ConnectorSetIterator elemIt = null;
            Connector connector = null;
            if (fi != null)
            {
                elemIt = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (elemIt.MoveNext())
                {
                    Connector localConn = elemIt.Current as Connector;
                    if (localConn != null && !localConn.CoordinateSystem.BasisZ.
                        IsAlmostEqualTo(-vector) && !localConn.CoordinateSystem.BasisZ.IsAlmostEqualTo(vector))
                    {
                        connector = localConn;
                    }
                }
            }
            return connector;
        }

        /// <summary>
        /// 找距离connector最近的那个副连接件
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="connector"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Connector GetNearConnector(FamilyInstance fi, Connector connector)
        {
            // Returns the connector of fi closest to the given connector's origin. On a tie the
            // earlier one is kept, and a connector at the same origin (distance 0) wins. Null when
            // either argument is null.
            ConnectorSetIterator elemIt = null;
            Connector result = null;
            if (fi != null)
            {
                elemIt = fi.MEPModel.ConnectorManager.Connectors.ForwardIterator();
                while (elemIt.MoveNext())
                {
                    Connector localConn = elemIt.Current as Connector;
                    if (localConn != null && connector != null)
                    {
                        if (result != null)
                        {
                            if (localConn.Origin.DistanceTo(connector.Origin) < result.Origin.DistanceTo(connector.Origin))
                            {
                                result = localConn;
                            }
                        }
                        else
                        {
                            result = localConn;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 根据WCS中的距离排序
        /// </summary>
        /// <param name="point"></param>
        /// <param name="endPoint"></param>
        /// <param name="listParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<AutoConnectParameter> OrderByDistanceOfEnd(XYZ point, XYZ endPoint, IList<AutoConnectParameter> listParam)
        {
            // Sets DistanceOfEnd for each parameter, filling PointOnDuct and VectorToDuct from the
            // unbounded point→endPoint line when PointOnDuct is missing, then sorts and numbers
            // them. The input objects are modified in place, and PositionAssign and IsElementAlign
            // read the DistanceOfEnd set here.
            foreach (AutoConnectParameter param in listParam)
            {
                if (param.PointOnDuct != null)
                {
                    param.DistanceOfEnd = param.PointOnDuct.DistanceTo(point);
                }
                else
                {
                    // Parameters built by InitHYPipe have no LocationPoint, so PipePoint is used
                    // instead.
                    XYZ projectPoint = null;
                    if (param.LocationPoint != null)
                    {
                        projectPoint = param.LocationPoint.Point;
                    }
                    else
                    {
                        projectPoint = param.PipePoint;
                    }
                    ObmeMex line = new ObmeMex(point, endPoint);
                    line.MakeUnBound();
                    param.PointOnDuct = line.GetProject(projectPoint);
                    param.DistanceOfEnd = param.PointOnDuct.DistanceTo(point);
                    if (param.PointOnFace != null && param.PointOnDuct != null)
                    {
                        param.VectorToDuct = param.PointOnDuct - param.PointOnFace;
                    }
                }

            }
            // OrderBy is stable, so parameters at equal distance keep their input order.
            IList<AutoConnectParameter> newList = listParam.OrderBy(c => c.DistanceOfEnd).ToList();

            int order = 1;
            for (int i = 0; i < newList.Count; i++)
            {
                if (i == 0)
                {
                    newList[i].IndexOfDuct = order;
                }
                else
                {
                    // IndexOfDuct groups neighbours less than 0.33 ft apart. The gap is measured
                    // to the previous item, so a chain 0, 0.3, 0.6 shares one index even though
                    // its ends are 0.6 apart.
                    if (Math.Abs(newList[i].DistanceOfEnd - newList[i - 1].DistanceOfEnd) < 0.33)
                    {
                        newList[i].IndexOfDuct = order;
                    }
                    else
                    {
                        order++;
                        newList[i].IndexOfDuct = order;
                    }
                }
            }
            return newList;
        }

        /// <summary>
        /// 水管布置风机模型  按WCS排序  对每个米级的进行了排序
        /// </summary>
        /// <param name="point"></param>
        /// <param name="listParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<FanCoilParameter> OrderByDistanceOfEnd(XYZ point, IList<FanCoilParameter> listParam)
        {
            // Parameters without PointOnPipe keep whatever DistanceOfEnd they already held and are
            // sorted by it.
            foreach (FanCoilParameter param in listParam)
            {
                if (param.PointOnPipe != null)
                {
                    param.DistanceOfEnd = param.PointOnPipe.DistanceTo(point);
                }

            }
            IList<FanCoilParameter> newList = listParam.OrderBy(c => c.DistanceOfEnd).ToList();

            int order = 1;
            for (int i = 0; i < newList.Count; i++)
            {
                if (i == 0)
                {
                    newList[i].IndexOfPipe = order;
                }
                else
                {
                    // Neighbours closer than 10 mm (10 / 304.8 ft) share an IndexOfPipe.
                    if (Math.Abs(newList[i].DistanceOfEnd - newList[i - 1].DistanceOfEnd) < 10 / 304.8)
                    {
                        newList[i].IndexOfPipe = order;
                    }
                    else
                    {
                        order++;
                        newList[i].IndexOfPipe = order;
                    }
                }
            }
            return newList;
        }

        /// <summary>
        /// 对齐风口
        /// </summary>
        /// <param name="point"></param>
        /// <param name="endPoint"></param>
        /// <param name="elem"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AlignElement(XYZ point, XYZ endPoint, Element elem)
        {
            // Moves a point-based element onto the unbounded point→endPoint line, working at the
            // line's height, and returns false without moving when it is already within 0.001. The
            // move runs from the element's position at that height to its GetProject point, so the
            // element's height is unchanged only when point and endPoint are level.
            bool moved = false;
            ObmeMex line = new ObmeMex(point, endPoint);
            Location location = elem.Location;
            XYZ pointBegin = (location as LocationPoint).Point;
            XYZ newPoiinBegin = new XYZ(pointBegin.X, pointBegin.Y, point.Z);
            line.MakeUnBound();
            XYZ pt = line.GetProject(newPoiinBegin);
            double disTance = line.GetDistance(newPoiinBegin);
            if (disTance > 0.001)
            {
                // Distance times the unit direction reproduces pt − newPoiinBegin. Location.Move
                // changes the model and needs an open transaction.
                XYZ vec = disTance * (pt - newPoiinBegin).Normalize();
                location.Move(vec);
                moved = true;
            }
            return moved;
        }

        /// <summary>
        /// 对齐风机盘管
        /// </summary>
        /// <param name="point"></param>
        /// <param name="endPoint"></param>
        /// <param name="fcParam"></param>
        /// <param name="doc"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AlignElement(XYZ point, XYZ endPoint, FanCoilParameter fcParam, Document doc)
        {
            // Same move, but measured from the stored ExtendPoint instead of the element's
            // location, so the fan coil's extension point ends on the line. fcParam.ExtendPoint is
            // not updated afterwards.
            bool moved = false;
            ObmeMex line = new ObmeMex(point, endPoint);
            Location location = doc.GetElementById(fcParam.ElementId).Location;
            XYZ pointBegin = fcParam.ExtendPoint;
            XYZ newPointBegin = new XYZ(pointBegin.X, pointBegin.Y, point.Z);
            line.MakeUnBound();
            XYZ pt = line.GetProject(newPointBegin);
            double disTance = line.GetDistance(newPointBegin);
            if (disTance > 0.001)
            {
                XYZ vec = disTance * (pt - newPointBegin).Normalize();
                location.Move(vec);
                moved = true;
            }
            return moved;
        }

        /// <summary>
        /// 管道连接风口的对齐功能
        /// </summary>
        /// <param name="point"></param>
        /// <param name="endPoint"></param>
        /// <param name="elem"></param>
        /// <param name="elem2"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AlignElement(XYZ point,
            XYZ endPoint, Element elem, Element elem2)
        {
            // Slides elem along the line so its position along it matches elem2's: both locations
            // are projected and elem is moved by the difference. Example: projections 2 and 5
            // units along the line move elem 3 units toward elem2. Always returns true.
            ObmeMex line = new ObmeMex(point, endPoint);
            Location location = elem.Location;
            XYZ pointBegin = (location as LocationPoint).Point;
            XYZ pointEnd = (elem2.Location as LocationPoint).Point;
            line.MakeUnBound();
            XYZ pt1 = line.GetProject(pointBegin);
            XYZ pt2 = line.GetProject(pointEnd);
            XYZ vector = pt1.DistanceTo(pt2) * (pt2 - pt1).Normalize();
            location.Move(vector);
            return true;
        }

        /// <summary>
        /// 将其余构件沿直线方向对齐到第一个构件
        /// </summary>
        /// <param name="point"></param>
        /// <param name="endPoint"></param>
        /// <param name="elems"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AlignElement(XYZ point, XYZ endPoint, List<Element> elems)
        {
            // Every element after the first is moved along the line to the first element's
            // position along it; fewer than two elements return false with nothing moved.
            // Curve-based elements are measured at the Origin of their Line.
            bool aligned = false;
            if (elems == null || elems.Count < 2)
            {
                return aligned;
            }
            ObmeMex line = new ObmeMex(point, endPoint);
            line.MakeUnBound();

            Location location = elems[0].Location;
            XYZ pointBegin;
            if (!(location is LocationPoint))
            {
                pointBegin = ((location as LocationCurve).Curve as Line).Origin;
            }
            else
            {
                pointBegin = (location as LocationPoint).Point;
            }
            for (int i = 1; i < elems.Count; i++)
            {
                Location location2 = elems[i].Location;
                XYZ pointEnd;
                if (!(location2 is LocationPoint))
                {
                    pointEnd = ((location2 as LocationCurve).Curve as Line).Origin;
                }
                else
                {
                    pointEnd = (location2 as LocationPoint).Point;
                }
                XYZ pt1 = line.GetProject(pointBegin);
                XYZ pt2 = line.GetProject(pointEnd);
                // pt1 − pt2 points from element i's projection to the first element's, so moving
                // by it lines them up along the line without changing their distance from it.
                XYZ vector = (pt1.DistanceTo(pt2) * (pt1 - pt2).Normalize());
                location2.Move(vector);
            }
            aligned = true;
            return aligned;
        }

        /// <summary>
        /// 水管布置风机盘管
        /// </summary>
        /// <param name="point"></param>
        /// <param name="endPoint"></param>
        /// <param name="fcParams"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool AlignElement(XYZ point,
            XYZ endPoint, List<FanCoilParameter> fcParams, Document doc)
        {
            // Uses each parameter's ExtendPoint as its along-line position, moving elements so
            // their extension points line up with the first parameter's.
            bool aligned = false;
            if (fcParams == null || fcParams.Count < 2)
            {
                return aligned;
            }
            ObmeMex line = new ObmeMex(point, endPoint);
            line.MakeUnBound();
            Location location = doc.GetElementById(fcParams[0].ElementId).Location;
            XYZ pointBegin = fcParams[0].ExtendPoint;
            for (int i = 1; i < fcParams.Count; i++)
            {
                Location location2 = doc.GetElementById(fcParams[i].ElementId).Location;
                XYZ pointEnd = fcParams[i].ExtendPoint;
                XYZ pt1 = line.GetProject(pointBegin);
                XYZ pt2 = line.GetProject(pointEnd);
                XYZ vector = (pt1.DistanceTo(pt2) * (pt1 - pt2).Normalize());
                location2.Move(vector);
            }
            aligned = true;
            return aligned;
        }

        /// <summary>
        /// 获取风管上的所有连接件
        /// </summary>
        /// <param name="duct"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Connector> GetDuctConnector(Duct duct)
        {
            // Returns every connector of the duct, whatever its type.
            IList<Connector> connectors = new List<Connector>();
            ConnectorSetIterator connIt = duct.ConnectorManager.Connectors.ForwardIterator();
            while (connIt.MoveNext())
            {
                Connector conn = connIt.Current as Connector;
                if (conn != null)
                {
                    connectors.Add(conn);
                }
            }
            return connectors;
        }

        /// <summary>
        /// 获取末端连接件
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Connector> GetDuctConnectorEnd(Duct duct)
        {
            // Keeps only End connectors, the duct ends; connectors of other types, such as taps on
            // the curve, are left out.
            IList<Connector> connectors = new List<Connector>();
            ConnectorSetIterator connIt = duct.ConnectorManager.Connectors.ForwardIterator();
            while (connIt.MoveNext())
            {
                Connector conn = connIt.Current as Connector;
                if (conn != null)
                {
                    if (conn.ConnectorType == ConnectorType.End)
                    {
                        connectors.Add(conn);
                    }
                }
            }
            return connectors;
        }

        /// <summary>
        /// 获取末端连接件
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Connector> GetFlexDuctConnectorEnd(FlexDuct flexDuct)
        {
            // Same End-connector filter for a flex duct.
            IList<Connector> connectors = new List<Connector>();
            ConnectorSetIterator connIt = flexDuct.ConnectorManager.Connectors.ForwardIterator();
            while (connIt.MoveNext())
            {
                Connector conn = connIt.Current as Connector;
                if (conn != null)
                {
                    if (conn.ConnectorType == ConnectorType.End)
                    {
                        connectors.Add(conn);
                    }
                }
            }
            return connectors;
        }

        /// <summary>
        /// 获取末端连接件
        /// </summary>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<Connector> GetPipeConnectorEnd(Pipe pipe)
        {
            // Same End-connector filter for a pipe; the pipe InitHYElement overloads and
            // InitHYPipe take [0] of this list.
            IList<Connector> connectors = new List<Connector>();
            ConnectorSetIterator connIt = pipe.ConnectorManager.Connectors.ForwardIterator();
            while (connIt.MoveNext())
            {
                Connector conn = connIt.Current as Connector;
                if (conn != null)
                {
                    if (conn.ConnectorType == ConnectorType.End)
                    {
                        connectors.Add(conn);
                    }
                }
            }
            return connectors;
        }

        /// <summary>
        /// 根据连接件向量方向分组排序
        /// </summary>
        /// <param name="listParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<AutoConnectParameter> OrderByOfVector(IList<AutoConnectParameter> listParam)
        {
            // Groups parameters by the direction of VectorToDuct, longest vector first within each
            // direction, then numbers them 1, 2, 3 … inside each direction group. Parameters
            // without a VectorToDuct are left out of the result.
            IList<AutoConnectParameter> newList = new List<AutoConnectParameter>();
            XYZ vector = new XYZ();
            double length = 0;
            foreach (AutoConnectParameter param in listParam)
            {
                if (param.VectorToDuct != null)
                {
                    bool inserted = false;
                    vector = param.VectorToDuct.Normalize();
                    length = param.VectorToDuct.GetLength();
                    if (newList.Count < 1)
                    {
                        newList.Add(param);
                        inserted = true;
                    }
                    else
                    {
                        AutoConnectParameter preparam = null;
                        // Inserts before the first same-direction item that is shorter; otherwise
                        // the last same-direction item is remembered and the new one goes right
                        // after it. This keeps each group together and in decreasing length.
                        // Example: lengths 2, 5, 3 arriving in that order end as 5, 3, 2. A new
                        // direction is appended at the end.
                        foreach (var item in newList)
                        {
                            if (item.VectorToDuct.Normalize().IsAlmostEqualTo(vector))
                            {
                                if (item.VectorToDuct.GetLength() < length)
                                {
                                    // break right after the insert, so the enumeration does not
                                    // continue over the modified list.
                                    newList.Insert(newList.IndexOf(item), param);
                                    inserted = true;
                                    break;
                                }
                                else
                                {
                                    preparam = item;
                                }
                            }
                        }
                        if (!inserted)
                        {
                            if (preparam == null)
                            {
                                newList.Add(param);
                            }
                            else
                            {
                                newList.Insert(newList.IndexOf(preparam) + 1, param);
                            }
                        }
                    }
                }
            }
            //根据结果设定序号
            var order = 1;
            // order counts up along a run and restarts at 1 whenever the direction differs from
            // the previous item's.
            for (int i = 0; i < newList.Count; i++)
            {
                if (i == 0)
                {
                    newList[i].IndexOfElement = order;
                }
                else if (i > 0 && newList[i].VectorToDuct != null)
                {
                    if (newList[i].VectorToDuct.Normalize().IsAlmostEqualTo(newList[i - 1].VectorToDuct.Normalize()))
                    {
                        newList[i].IndexOfElement = order;
                    }
                    else
                    {
                        order = 1;
                        newList[i].IndexOfElement = order;
                    }
                }
                order++;
            }
            return newList;
        }

        /// <summary>
        /// 根据WCS中向量是否一致分组 风机盘管
        /// </summary>
        /// <param name="listParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<FanCoilParameter> OrderByOfVector(IList<FanCoilParameter> listParam)
        {
            // Same grouping and numbering as the AutoConnectParameter overload, keyed on
            // HorizontalVector; parameters without it are left out.
            IList<FanCoilParameter> newList = new List<FanCoilParameter>();
            XYZ vector = new XYZ();
            double length = 0;
            foreach (FanCoilParameter param in listParam)
            {
                if (param.HorizontalVector != null)
                {
                    bool inserted = false;
                    vector = param.HorizontalVector.Normalize();
                    length = param.HorizontalVector.GetLength();
                    if (newList.Count < 1)
                    {
                        newList.Add(param);
                        inserted = true;
                    }
                    else
                    {
                        FanCoilParameter preparam = null;
                        foreach (var item in newList)
                        {
                            if (item.HorizontalVector.Normalize().IsAlmostEqualTo(vector))
                            {
                                if (item.HorizontalVector.GetLength() < length)
                                {
                                    newList.Insert(newList.IndexOf(item), param);
                                    inserted = true;
                                    break;
                                }
                                else
                                {
                                    preparam = item;
                                }
                            }
                        }

                        if (!inserted)
                        {
                            if (preparam == null)
                            {
                                newList.Add(param);
                            }
                            else
                            {
                                newList.Insert(newList.IndexOf(preparam) + 1, param);
                            }
                        }
                    }
                }
            }
            //根据结果设定序号
            var order = 1;
            for (int i = 0; i < newList.Count; i++)
            {
                if (i == 0)
                {
                    newList[i].IndexOfElement = order;
                }
                else if (i > 0 && newList[i].HorizontalVector != null)
                {
                    if (newList[i].HorizontalVector.Normalize().IsAlmostEqualTo(newList[i - 1].HorizontalVector.Normalize()))
                    {
                        newList[i].IndexOfElement = order;
                    }
                    else
                    {
                        order = 1;
                        newList[i].IndexOfElement = order;
                    }
                }
                order++;
            }
            return newList;
        }
        /// <summary>
        /// 根据WCS中向量是否一致分组 风机盘管,完成横向分组
        /// </summary>
        /// <param name="listParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<List<FanCoilParameter>> OrderByFanCoilOfVector(IList<FanCoilParameter> listParam)
        {
            // Splits fan coils into at most two lists. The first holds those whose
            // HorizontalVector direction matches the first one seen, within 0.01; the second holds
            // all others, whatever their direction. Each list is kept in decreasing vector length
            // and numbered from 1, and empty lists are not returned.
            IList<List<FanCoilParameter>> newListAll = new List<List<FanCoilParameter>>();
            
            XYZ vector = null;
            double length = 0;
            List<FanCoilParameter> newList = new List<FanCoilParameter>();
            List<FanCoilParameter> newList1 = new List<FanCoilParameter>();
            foreach (FanCoilParameter param in listParam)
            {
                bool inserted = false;
                if (param.HorizontalVector != null)
                {
                    if (vector == null)
                    {
                        vector = param.HorizontalVector.Normalize();
                    }

                    length = param.HorizontalVector.GetLength();
                    if (newList.Count < 1)
                    {
                        newList.Add(param);
                    }
                    else if (vector.IsAlmostEqualTo(param.HorizontalVector.Normalize(), 0.01))
                    {
                        foreach (var item in newList)
                        {
                            // Inserted before the first shorter member, giving decreasing length
                            // order; an equal or shortest vector goes to the end.
                            if (item.HorizontalVector.GetLength() < length)
                            {
                                newList.Insert(newList.IndexOf(item), param);
                                inserted = true;
                                break;
                            }
                        }
                        if (!inserted)
                        {
                            newList.Add(param);
                        }
                    }
                    else
                    {
                         if (newList1.Count < 1)
                        {
                            newList1.Add(param);
                        }
                        else
                        {
                            foreach (var item in newList1)
                            {
                                if (item.HorizontalVector.GetLength() < length)
                                {
                                    newList1.Insert(newList1.IndexOf(item), param);
                                    inserted = true;
                                    break;
                                }
                            }
                            if (!inserted)
                            {
                                newList1.Add(param);
                            }
                        }
                    }
                }
            }
            var x = 1;
            for (int i = 0; i < newList.Count; i++)
            {
                newList[i].IndexOfElement = x;
                x = x + 1;
            }
            var xx = 1;
            for (int i = 0; i < newList1.Count; i++)
            {
                newList1[i].IndexOfElement = xx;
                xx = xx + 1;

            }
            if (newList.Count > 0)
            {
                newListAll.Add(newList);
            }

            if (newList1.Count > 0)
            {
                newListAll.Add(newList1);
            }
            return newListAll;
        }

        /// <summary>
        /// 位置关系赋值
        /// </summary>
        /// <param name="listParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<AutoConnectParameter> PositionAssign(IList<AutoConnectParameter> listParam, XYZ point, XYZ endPoint)
        {
            //赋值
            double lengthMain = point.DistanceTo(endPoint);
            // Needs DistanceOfEnd from OrderByDistanceOfEnd. Flag 2 means no VectorToDuct, or a
            // short vector within 0.33 ft of either end of the main line; flag 1 is a short vector
            // elsewhere; flag 3 is a vector of 0.33 ft or longer. Example: main length 10, vector
            // 0.2 and distance 9.8 give 2; distance 5 gives 1.
            foreach (var param in listParam)
            {
                if (param.VectorToDuct == null)
                {
                    param.PositionFlag = 2;
                    continue;
                }
                if (param.VectorToDuct.GetLength() < 0.33)
                {
                    param.PositionFlag = 1;
                    if ((param.DistanceOfEnd < 0.33 || Math.Abs(param.DistanceOfEnd - lengthMain) < 0.33))
                    {
                        param.PositionFlag = 2;
                    }
                }
                else
                {
                    param.PositionFlag = 3;
                }
            }
            return listParam;
        }

        /// <summary>
        /// 位置关系赋值 风机盘管
        /// </summary>
        /// <param name="listParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IList<FanCoilParameter> PositionAssign(IList<FanCoilParameter> listParam, XYZ point, XYZ endPoint)
        {
            //赋值
            double lengthMain = point.DistanceTo(endPoint);
            foreach (var param in listParam)
            {

                // 250 / 12 is integer division and yields 20, so the threshold is 20 / 304.8 ft,
                // about 20 mm. Shorter vectors get flag 1, or flag 2 within 50 mm of either end.
                // HorizontalVector must not be null.
                if (param.HorizontalVector.GetLength() < 250 / 12 / 304.8)
                {
                    param.PositionFlag = 1;
                    if ((param.DistanceOfEnd < 50 / 304.8 || Math.Abs(param.DistanceOfEnd - lengthMain) < 50 / 304.8))
                    {
                        param.PositionFlag = 2;
                    }
                }
                else
                {
                    if ((param.DistanceOfEnd < 50 / 304.8 || Math.Abs(param.DistanceOfEnd - lengthMain) < 50 / 304.8))
                    {
                        param.PositionFlag = 2;
                    }
                    param.PositionFlag = 3;
                }
            }
            return listParam;
        }

        /// <summary>
        /// 判断是否已对齐
        /// </summary>
        /// <param name="listParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsElementAlign(IList<AutoConnectParameter> listParam)
        {
            // Returns true when the largest pairwise difference of DistanceOfEnd is at most
            // 0.0001, i.e. all parameters sit at the same position along the main line. An empty
            // or single-item list counts as aligned.
            bool aligned = true;
            //判断在WCS中的距离值是否一致
            double areaLength = 0;
            for (int i = 0; i < listParam.Count; i++)
            {
                if (i + 1 >= listParam.Count)
                {
                    break;
                }
                for (int j = i + 1; j < listParam.Count; j++)
                {
                    if (Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd) > areaLength)
                    {
                        areaLength = Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd);
                    }
                }
            }
            if (areaLength > 0.0001)
            {
                aligned = false;
            }
            return aligned;
        }

        /// <summary>
        /// 判断是否已对齐 风机盘管模型
        /// </summary>
        /// <param name="listParam"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsElementAlign(IList<FanCoilParameter> listParam)
        {
            // Same test for fan coil parameters, using the DistanceOfEnd set by their
            // OrderByDistanceOfEnd overload.
            bool aligned = true;
            //判断在WCS中的距离值是否一致
            double areaLength = 0;
            for (int i = 0; i < listParam.Count; i++)
            {
                if (i + 1 >= listParam.Count)
                {
                    break;
                }
                for (int j = i + 1; j < listParam.Count; j++)
                {
                    if (Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd) > areaLength)
                    {
                        areaLength = Math.Abs(listParam[i].DistanceOfEnd - listParam[j].DistanceOfEnd);
                    }
                }
            }
            if (areaLength > 0.0001)
            {
                aligned = false;
            }
            return aligned;
        }

        /// <summary>
        /// 检查是否可以连接
        /// </summary>
        /// <param name="ductConn">风管连接件</param>
        /// <param name="terminalConn">风口连接件</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSupportConnect(Connector ductConn, Connector terminalConn)
        {
            // Connection is allowed only when both connectors exist, the duct connector is not
            // oval, and both share the same valid shape.
            if (ductConn == null || terminalConn == null)
            {
                return false;
            }
            //椭圆风管不能有侧接风口
            if (ductConn.Shape == ConnectorSharp.Oval)
            {
                return false;
            }
            if (ductConn.Shape != terminalConn.Shape)
            {
                return false;
            }
            if (ductConn.Shape == ConnectorSharp.Invalid || terminalConn.Shape == ConnectorSharp.Invalid)
            {
                return false;
            }
            return true;
        }
    }
}
