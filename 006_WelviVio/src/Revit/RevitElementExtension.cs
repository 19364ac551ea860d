/*
 * Static extension helpers over the Revit API that read and write element parameters, place text
 * notes, query MEP connectors, test categories and vector directions, manage plan-view underlays,
 * fetch datum curves and drive shape-driven rebar. Most members are thin wrappers around a single
 * API call. The connector helpers build on each other: GetConnectorManager finds the manager of a
 * family instance that has an MEP model, or of an MEP curve. GetConnectors turns that manager into
 * a lazy sequence, and the nearest, farthest, open-connector and system-class queries filter or
 * scan that sequence. Every category test goes through IsCategory, and the unit-aware getters and
 * setters share one pair of private parameter accessors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB.Plumbing;

namespace WelviVio.Revit
{
    public static partial class RevitElementExtension
    {
        /// <summary>
        /// Computed once when the type initializes, by passing 0.05 through
        /// UnitConvert.LengthToStd. The field is public and not readonly, so an assignment anywhere
        /// changes it for every caller.
        /// </summary>
        public static double PointEqualTol = UnitConvert.LengthToStd(0.05);
        /// <summary>
        /// 2π/180 radians, which is 2 degrees (about 0.0349 rad). It is also public and writable.
        /// </summary>
        public static double AngleEqualTol = Math.PI * 2 / 180;

        #region "Element基本信息"

        /// <summary>
        /// 获取锁定参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Parameter GetLockProperty(this Element elem)
        {
            // Returns null when the element has no such built-in parameter.
            return elem.get_Parameter(BuiltInParameter.MINIMAP);
        }

        /// <summary>
        /// 创建图纸图像
        /// </summary>
        /// <param name="strImageTypePath"></param>
        /// <param name="doc"></param>
        /// <param name="view"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Element CreateImageInstance(string strImageTypePath,
                                                        Document doc,
                                                        View view,
                                                        XYZ ptLocation,
                                                        BoxPlacement boxPlacement)
        {
            // A new ImageType is created from the file path on every call, so placing the same
            // image twice yields two image types. All three calls modify the document and need an
            // open transaction.
            ImageType imageType = ImageType.Create(doc, new ImageTypeOptions(strImageTypePath));
            ElementId idImageType = imageType.Id;  //获取 要插入 的图像采模型的 Id 
            ImagePlacementOptions options = new ImagePlacementOptions(ptLocation, boxPlacement);
            return ImageInstance.Create(doc, view, idImageType, options);
        }

        /// <summary>
        /// 获取钢筋曲线
        /// </summary>
        /// <param name="inputRebar">钢筋</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<Curve> ComputeRebarDrivingCurves(this Rebar inputRebar)
        {
            // The driving curves come from the bar's ShapeDrivenAccessor, the same way
            // ComputeDrivingCurves further down gets them.
            ShapeDrivenAccessor shapeDrivenAccessor = inputRebar.GetShapeDrivenAccessor();
            return shapeDrivenAccessor
                .ComputeDrivingCurves();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ElementId GetBoundarySegmentElementId(
            BoundarySegment inputBoundarySegment, out ElementId linkedElementId)
        {
            linkedElementId = null;

            // Both ids are read straight from the segment. LinkElementId is the id used when the
            // bounding element sits in a linked model.
            ElementId elementId = inputBoundarySegment.ElementId;
            linkedElementId = inputBoundarySegment.LinkElementId;

            return elementId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Parameter GetParameter(this Element elem, BuiltInParameter parameterId)
        {
            return elem.get_Parameter(parameterId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Parameter GetParameter(this Element elem, Definition definition)
        {
            return elem.get_Parameter(definition);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Parameter GetParameter(this Element elem, Guid guid)
        {
            return elem.get_Parameter(guid);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetMark(this Element elem)
        {
            // Returns an empty string when the element has no mark parameter. When the parameter
            // exists, AsString is passed through unchanged.
            Parameter param = elem.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);
            if (param == null) 
                return string.Empty;
            else
                return param.AsString();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Parameter GetParameter(this Element elem, string paramName)
        {
            return elem.LookupParameter(paramName);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Level GetHYLevel(this Element elem)
        {
            // The 'as' cast returns null when LevelId resolves to nothing or to an element that is
            // not a Level.
            return elem.Document.GetElementById(elem.LevelId) as Level;
        }

        /// <summary>
        /// 获取族名称 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static String GetFamilyNameBySymbol(this FamilySymbol fs)
        {
            return fs.FamilyName;
        }

        /// <summary>
        /// 文字按照方位显示
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="txtAlign"></param>
        /// <param name="dCellHeight"></param>
        /// <param name="dCellWidth"></param>
        /// <param name="txtHeight"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void GetTextNotePosition(ref XYZ pt, TextAlignFlags txtAlign, double dCellHeight, double dCellWidth,
                                          double txtHeight, double dpiY, double scale)
        {
            // The cell border depends on the vertical resolution. For example, dpiY = 96 gives
            // (2/96) × 0.08333 ≈ 0.001736. Every case below multiplies this value by scale before
            // applying it.
            double dCellBorder = (2.0 / dpiY) * 0.08333;

            // pt is moved in place through ref. The case labels are exact OR-combinations of one
            // horizontal and one vertical flag, so any other combination, including a single flag,
            // falls to default.
            switch (txtAlign)
            {
                // Bottom-left: lift by the full cell height, then inset right and down by the
                // scaled border.
                case TextAlignFlags.TEF_ALIGN_LEFT | TextAlignFlags.TEF_ALIGN_BOTTOM:
                    pt += XYZ.BasisY * dCellHeight;
                    pt += XYZ.BasisX * dCellBorder * scale;
                    pt -= XYZ.BasisY * dCellBorder * scale;
                    break;

                // Vertical centering adds half of cell height plus text height. For example, a
                // cell height of 10 and a text height of 2 lift pt by 6.
                case TextAlignFlags.TEF_ALIGN_LEFT | TextAlignFlags.TEF_ALIGN_VCENTER:
                    pt += XYZ.BasisY * 0.5 * (dCellHeight + txtHeight);
                    pt += XYZ.BasisX * dCellBorder * scale;
                    break;

                case TextAlignFlags.TEF_ALIGN_LEFT | TextAlignFlags.TEF_ALIGN_TOP:
                    pt += XYZ.BasisY * txtHeight;
                    pt += XYZ.BasisX * dCellBorder * scale; ;
                    pt += XYZ.BasisY * dCellBorder * scale; ;
                    break;

                case TextAlignFlags.TEF_ALIGN_HCENTER | TextAlignFlags.TEF_ALIGN_BOTTOM:
                    pt += XYZ.BasisX * 0.5 * dCellWidth;
                    pt += XYZ.BasisY * dCellHeight;
                    pt -= XYZ.BasisY * dCellBorder * scale; ;
                    break;

                // Fully centered: half the cell width across and the same half-sum lift as the
                // other VCENTER cases, with no border inset.
                case TextAlignFlags.TEF_ALIGN_HCENTER | TextAlignFlags.TEF_ALIGN_VCENTER:
                    pt += XYZ.BasisX * 0.5 * dCellWidth;
                    pt += XYZ.BasisY * 0.5 * (dCellHeight + txtHeight);
                    break;

                case TextAlignFlags.TEF_ALIGN_HCENTER | TextAlignFlags.TEF_ALIGN_TOP:
                    pt += XYZ.BasisY * txtHeight;
                    pt += XYZ.BasisX * 0.5 * dCellWidth;
                    pt += XYZ.BasisY * dCellBorder * scale;
                    break;

                case TextAlignFlags.TEF_ALIGN_RIGHT | TextAlignFlags.TEF_ALIGN_BOTTOM:
                    pt += XYZ.BasisX * dCellWidth;
                    pt += XYZ.BasisY * dCellHeight;
                    pt -= XYZ.BasisX * dCellBorder * scale;
                    pt -= XYZ.BasisY * dCellBorder * scale;
                    break;

                case TextAlignFlags.TEF_ALIGN_RIGHT | TextAlignFlags.TEF_ALIGN_VCENTER:
                    pt += XYZ.BasisX * dCellWidth;
                    pt += XYZ.BasisY * 0.5 * (dCellHeight + txtHeight);
                    pt -= XYZ.BasisX * dCellBorder * scale;
                    break;

                case TextAlignFlags.TEF_ALIGN_RIGHT | TextAlignFlags.TEF_ALIGN_TOP:
                    pt += XYZ.BasisX * dCellWidth;
                    pt += XYZ.BasisY * txtHeight;
                    pt -= XYZ.BasisX * dCellBorder * scale;
                    pt += XYZ.BasisY * dCellBorder * scale;
                    break;

                // Unmatched flag combinations get the same offsets as left-bottom.
                default:
                    pt += XYZ.BasisY * dCellHeight;
                    pt += XYZ.BasisX * dCellBorder * scale;
                    pt -= XYZ.BasisY * dCellBorder * scale;
                    break;
            }
        }

        /// <summary>
        /// The quar value picks the adjustment. 1 shifts right by 60/304.8. 3 adds a downward shift
        /// that the final upward shift cancels. 4 shifts right, and its vertical shifts cancel the
        /// same way. Any other value only gets the final upward shift. dWidth does not take part in
        /// the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetTextNotePosition(XYZ ptText, int quar, double dH, double dWidth, View view)
        {
            XYZ ptPos = ptText;
            XYZ translate = null;
            if (quar == 1)
                ptPos += (XYZ.BasisX) * 60 / 304.8;
            else if (quar == 3)
            {
                // The vertical offset is dH × view.Scale. For example, dH = 0.01 at scale 100
                // gives 1.0, so quar 3 moves down by 1.0 here and back up by 1.0 below, leaving pt
                // unchanged.
                translate = -(XYZ.BasisY) * dH * view.Scale;

                ptPos += translate;
            }
            else if (quar == 4)
            {
                translate = -(XYZ.BasisY) * dH * view.Scale;

                ptPos += (XYZ.BasisX) * 60 / 304.8;
                ptPos += translate;
            }

            // Applied for every quar value, after the branch.
            ptPos += (XYZ.BasisY) * dH * view.Scale;

            return ptPos;
        }

        /// <summary>
        /// For quar 1, quar 3 and values other than 1, 3 and 4, this returns the same point as
        /// GetTextNotePosition.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetTextNotePositions(XYZ ptText, int quar, double dH, double dWidth, View view)
        {
            XYZ ptPos = ptText;
            XYZ translate = null;
            if (quar == 1)
                ptPos += (XYZ.BasisX) * 60 / 304.8;
            else if (quar == 3)
            {
                translate = -(XYZ.BasisY) * dH * view.Scale;

                ptPos += translate;
            }
            else if (quar == 4)
            {
                translate = -(XYZ.BasisY) * dH * view.Scale;

                ptPos += (XYZ.BasisX) * 60 / 304.8;
            }

            ptPos += (XYZ.BasisY) * dH * view.Scale;

            return ptPos;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ GetTextNoteCoord(this TextNote txtNote)
        {
            return txtNote.Coord;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTextNoteCoord(TextNote txtNote, XYZ ptCoord)
        {
            txtNote.Coord = ptCoord;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetTextNoteWidth(this TextNote txtNote)
        {
            return txtNote.Width;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetTextNoteWidth(this TextNote txtNote, double dWidth)
        {
            txtNote.Width = dWidth;
        }

        #endregion

        #region 管/风管连接件

        /// <summary>
        /// convert ConnectorSet to Connector[] 
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<Connector> AsEnumerable(this ConnectorSet connectorSet)
        {
            // A null set gives an empty sequence instead of an exception. OfType skips any item
            // that is not a Connector, and it evaluates lazily on each enumeration.
            if (connectorSet == null)
                return Enumerable.Empty<Connector>();
            else
                return connectorSet.OfType<Connector>();
        }

        /// <summary>
        /// convert ConnectorManager to Connector[]
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<Connector> AsEnumerable(this ConnectorManager connectorManager)
        {
            // Delegates to the ConnectorSet overload, so the null and lazy behaviour are the same.
            if (connectorManager == null)
                return Enumerable.Empty<Connector>();
            else
                return connectorManager.Connectors.AsEnumerable();
        }

        /// <summary>
        /// calculate the distance between connector and point
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDistanceTo(this Connector connector, XYZ point)
        {
            return connector.Origin.DistanceTo(point);
        }

        /// <summary>
        /// determine the connector types are whether match current element's connector types
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsTypeMatch(this Connector connector, params ConnectorType[] connectorTypes)
        {
            // With no types passed, the params array is empty and the result is false.
            return connectorTypes.Contains(connector.ConnectorType);
        }

        /// <summary>
        /// 连接件位置是否相同
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSamePositionTo(this Connector connector, Connector connectorOther)
        {
            // Connectors that are already joined count as the same position without any further
            // checks.
            if (connector.IsConnectedTo(connectorOther))
                return true;

            // From here the checks are ordered from cheapest to most expensive, and each check
            // returns false as soon as it fails.
            if (connector.ConnectorType != connectorOther.ConnectorType)
                return false;

            // Only End, Curve and Physical connectors take part. Logical and other connector kinds
            // never match unless they are joined.
            if (!IsEndOrCurveOrPhysical(connector) || !IsEndOrCurveOrPhysical(connectorOther))
                return false;

            // IsAlmostEqualTo uses Revit's default tolerance, not PointEqualTol.
            if (!connector.Origin.IsAlmostEqualTo(connectorOther.Origin))
                return false;

            // AllRefs on each side is reduced to the positional connector kinds before comparing.
            var connectors1 = connector.AllRefs.AsEnumerable().Where(IsEndOrCurveOrPhysical);
            var connectors2 = connectorOther.AllRefs.AsEnumerable().Where(IsEndOrCurveOrPhysical);
            // The result is true only if the two reference sets share a connector under
            // ConnectorPositionEquality. Coinciding origins alone are not enough.
            return connectors1.Intersect(connectors2, new ConnectorPositionEquality()).Any();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsEndOrCurveOrPhysical(this Connector connector)
        {
            // These three kinds are the positional connectors that this file filters on
            // throughout.
            return connector.ConnectorType == ConnectorType.End
                || connector.ConnectorType == ConnectorType.Curve
                || connector.ConnectorType == ConnectorType.Physical;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ SetZToZero(this XYZ xyz)
        {
            return BradaDor.SetZToZero(xyz);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetAngleTo(this Connector connector, Connector connectorOther)
        {
            // The result is the angle between the two Z axes of the coordinate systems, from 0 to
            // π. Two connectors facing each other head-on give π.
            var normal = connector.CoordinateSystem.BasisZ;
            var otherNormal = connectorOther.CoordinateSystem.BasisZ;
            return normal.AngleTo(otherNormal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Connector GetConnectedConnector(this Connector connector)
        {
            // An unconnected connector returns null at once, without reading AllRefs.
            if (connector == null || connector.IsConnected==false)
                return null;
            // AllRefs can include connectors of the same owner and non-positional kinds. Both are
            // filtered out, and the first remaining partner in AllRefs order is returned.
            return connector.AllRefs.AsEnumerable()
                .FirstOrDefault(other =>
                        other.Owner.Id != connector.Owner.Id 
                        && IsEndOrCurveOrPhysical(other));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MEPSystemClassification GetSystemClass(this Connector connector)
        {
            if (connector == null)
                return MEPSystemClassification.UndefinedSystemClassification;

            // Each domain reads its own system-type property, and the cast keeps that enum's
            // numeric value. Domains other than piping, HVAC and electrical give
            // UndefinedSystemClassification.
            switch (connector.Domain)
            {
                case Domain.DomainPiping:
                    return (MEPSystemClassification)connector.PipeSystemType;

                case Domain.DomainHvac:
                    return (MEPSystemClassification)connector.DuctSystemType;

                case Domain.DomainElectrical:
                    return (MEPSystemClassification)connector.ElectricalSystemType;

                default:
                    return MEPSystemClassification.UndefinedSystemClassification;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSystemName(this Connector connector)
        {
            // Returns an empty string when the connector, its MEPSystem or the system name is
            // null.
            return connector?.MEPSystem?.Name ?? "";
        }

        /// <summary>
        /// get the nearest connector from connector set of current element
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Connector GetNearestConnector(this IEnumerable<Connector> connectors, XYZ point)
        {
            // A null or empty sequence gives null. The sequence may be re-enumerated by Any, Count
            // and the loop below, so a lazy source is evaluated several times.
            if (connectors == null || !connectors.Any())
                return null;

            // A single connector is returned without measuring its distance.
            if (connectors.Count() == 1)
                return connectors.First();

            Connector nearestConnector = null;
            // Strict less-than keeps the first connector on ties. For example, distances 2, 1, 1
            // select the second connector.
            double distanceMin = double.MaxValue;
            foreach (Connector connector in connectors)
            {
                var distance = connector.GetDistanceTo(point);
                if (distance < distanceMin)
                {
                    nearestConnector = connector;
                    distanceMin = distance;
                }
            }

            return nearestConnector;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Connector GetFarestConnector(this IEnumerable<Connector> connectors, XYZ point)
        {
            if (connectors == null || !connectors.Any())
                return null;

            if (connectors.Count() == 1)
                return connectors.First();

            Connector connectorFarest = null;
            // Distances are never negative, so the first connector always replaces this starting
            // value. Strict greater-than keeps the earliest connector on ties.
            double disMax = double.MinValue;
            foreach (Connector connector in connectors)
            {
                var distance = connector.GetDistanceTo(point);
                if (distance > disMax)
                {
                    connectorFarest = connector;
                    disMax = distance;
                }
            }

            return connectorFarest;
        }

        #endregion

        #region HVAC and PlumbingAndPiping interface

        /// <summary>
        /// determine current element whether has ConnectorManager
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasConnectors(this Element element)
        {
            // Agrees with GetConnectorManager: the check is true exactly for the two element
            // shapes that can yield a manager.
            return element is MEPCurve || (element is FamilyInstance && ((FamilyInstance)element).MEPModel != null);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ConnectorManager GetConnectorManager(this Element element)
        {
            // A family instance without an MEP model, such as plain furniture, gives null, as does
            // any element that is neither kind.
            if (element is FamilyInstance)
            {
                return
                    (element as FamilyInstance).MEPModel != null ?
                    (element as FamilyInstance).MEPModel.ConnectorManager :
                    null;
            }
            else if (element is MEPCurve)
            {
                return (element as MEPCurve).ConnectorManager;
            }
            else
                return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<Connector> GetConnectors(this Element element)
        {
            var conManager = element.GetConnectorManager();
            if (conManager == null)
                return Enumerable.Empty<Connector>();

            // The sequence is built from the manager's Connectors, so it reflects the connectors
            // at the moment it is enumerated.
            return conManager.AsEnumerable();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<Connector> GetConnectors(this Element element,
                                                            Func<Connector, bool> predicate)
        {
            // The predicate runs lazily during enumeration. An element without a manager gives an
            // empty sequence.
            return element.GetConnectors()?.Where(predicate) ?? Enumerable.Empty<Connector>();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<Connector> GetConnectors(this Element element,
                                                            ConnectorType connType)
        {
            return element.GetConnectors(d => d.ConnectorType == connType);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Connector GetNearestConnector(this Element elem, XYZ selectPoint)
        {
            // Any exception thrown while reading or measuring connectors is swallowed and returned
            // as null. The farthest-connector overload below does not catch exceptions.
            try
            {
                var connectors = elem.GetConnectors();
                if (connectors == null || !connectors.Any())
                    return null;
                else
                {
                    return connectors.GetNearestConnector(selectPoint);
                }
            }
            catch
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Connector GetFarestConnector(this Element elem, XYZ selectPoint)
        {
            var connectors = elem.GetConnectors();
            if (connectors == null || !connectors.Any())
                return null;
            else
            {
                return connectors.GetFarestConnector(selectPoint);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Connector GetFirstOpenConnector(this Element elem)
        {
            var connectors = elem.GetConnectors();
            if (connectors != null)
            {
                // Returns the first connector with no link, in manager order, or null when all are
                // connected or the element has none.
                return connectors.FirstOrDefault(c => !c.IsConnected);
            }

            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFamilyInstanceName(this FamilyInstance fi)
        {
            if (fi == null)
                return string.Empty;

            string name = fi.Name;
            // Family name and instance name are joined with '@'. For example, family "Valve" and
            // name "DN50" give "Valve@DN50". Symbol must be non-null.
            return fi.Symbol.Family.Name + "@" + name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsCategory(this Element elem, BuiltInCategory buildInCat)
        {
            if (elem == null)
            {
                return false;
            }

            // The category is looked up in the element's own document, and the two categories are
            // compared by name rather than by id.
            var targetCat = elem.Document.Settings.Categories.get_Item(buildInCat);

            // An element with no category gives false.
            return null != targetCat && elem.Category != null && elem.Category.Name == targetCat.Name;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMEPSystemObject(this Element elem)
        {
            // Plumbing fixtures, duct terminals' mechanical equipment and other categories with
            // their own tests here are not included in the piping set, so IsFixtures and
            // IsMechanicalEquipment elements give false.
            return elem.IsDuctSystemObject()
                    || elem.IsPipingSystemObject();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMEPCurve(this Element elem)
        {
            return elem is MEPCurve;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDuctSystemObject(this Element elem)
        {
            return (elem.IsDuct()
                    || elem.IsFlexDuct()
                    || elem.IsDuctAccessory()
                    || elem.IsDuctFitting()
                    || elem.IsDuctTerminal());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPipingSystemObject(this Element elem)
        {
            // The piping set is pipe, pipe accessory, pipe fitting and flex pipe, each checked by
            // category name.
            return (elem.IsPipe()
                    || elem.IsPipeAccessory()
                    || elem.IsPipeFitting()
                    || elem.IsFlexPipe());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDuct(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_DuctCurves);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFlexDuct(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_FlexDuctCurves);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDuctFitting(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_DuctFitting);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDuctAccessory(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_DuctAccessory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDuctTerminal(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_DuctTerminal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPipe(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_PipeCurves);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFlexPipe(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_FlexPipeCurves);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPipeFitting(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_PipeFitting);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsFixtures(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_PlumbingFixtures);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPipeAccessory(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_PipeAccessory);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsMechanicalEquipment(this Element element)
        {
            return IsCategory(element, BuiltInCategory.OST_MechanicalEquipment);
        }

        #endregion

        #region 设备和构件相关属性

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MEPModel GetMEPModel(this Element element)
        {
            if (element is FamilyInstance)
            {
                return (element as FamilyInstance).MEPModel;
            }
            else
                return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static MEPSystemClassification GetSystemClass(this Element element)
        {
            var connectors = element.GetConnectors();
            if (connectors == null || !connectors.Any())
                return MEPSystemClassification.UndefinedSystemClassification;

            return connectors.FirstOrDefault().GetSystemClass();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetConnectorMinDistanceTo(this Element elem, XYZ point)
        {
            var connector = elem.GetNearestConnector(point);
            if (connector != null)
                return connector.Origin.DistanceTo(point);

            return double.MaxValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool ContainsSystemName(this Element elem, string systemName)
        {
            // Starts as true, so a null system name counts as a match.
            bool nameIsMatch = true;
            var elemSysName = elem.GetSystemName();
            // GetSystemName returns an empty string when the parameter is missing, and
            // "".Contains(x) is true only for an empty x. A null AsString result skips the test
            // and keeps true.
            if (elemSysName != null)
            {
                nameIsMatch = elemSysName.Contains(systemName);
            }
            return nameIsMatch;
        }

        /// <summary>
        /// 判断构件或设备是否有指定参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool HasParameter(this Element elem, BuiltInParameter parameterId)
        {
            return elem.get_Parameter(parameterId) != null;
        }

        /// <summary>
        /// 获取当前构件或设备的系统名称
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetSystemName(this Element elem)
        {
            // Reads the built-in system name parameter. Connector-level names come from the
            // connector overload instead.
            Parameter sysNameParam = elem.get_Parameter(BuiltInParameter.RBS_SYSTEM_NAME_PARAM);

            if (sysNameParam == null)
                return "";
            else
                return sysNameParam.AsString();
        }

        /// <summary>
        /// 判断当前风管是否是回风系统
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsDuctReturnSystem(this Element elem)
        {
            Parameter ductSystemParam = elem.get_Parameter(BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM);

            if (ductSystemParam == null)
                return false;

            // The duct system type parameter holds an element id. When that id does not resolve to
            // an MEPSystemType, the answer is false.
            ElementId systemTypeId = ductSystemParam.AsElementId();

            MEPSystemType mechSystem = elem.Document.GetElementById(systemTypeId) as MEPSystemType;
            if (mechSystem == null)
                return false;

            return mechSystem.SystemClassification == MEPSystemClassification.ReturnAir;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static double GetParameterDouble(this Element element, BuiltInParameter builtInParameter)
        {
            // A missing parameter reads as 0.0, so callers cannot tell it apart from a stored
            // zero.
            Parameter param = element.get_Parameter(builtInParameter);
            if (param == null) return 0.0;

            return param.AsDouble();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetParameterDouble(this Element element, BuiltInParameter builtInParameter, double value)
        {
            var param = element.get_Parameter(builtInParameter);
            // When the parameter is missing, nothing is written and no error is raised.
            param?.Set(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetDistance(this Element elem, BuiltInParameter builtInParam)
        {
            // The raw double is passed through LengthToInternal before it is returned. The
            // matching setter passes its value through LengthToStd.
            return elem.GetParameterDouble(builtInParam).LengthToInternal();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetRevitNumber(this Element elem)
        {
            // Only ducts, pipes, flex ducts and flex pipes return their mark. Every other element
            // type gets an empty string.
            if (elem is Duct || elem is Pipe || elem is FlexDuct || elem is FlexPipe)
            {
                Parameter param = elem.get_Parameter(BuiltInParameter.ALL_MODEL_MARK);

                // HasValue filters out a mark parameter that exists but was never set.
                if (param != null && param.HasValue)
                {
                    return param.AsString();
                }
            }

            return "";
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetCurveLength(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.CURVE_ELEM_LENGTH)
        {
            // Reads the curve length parameter by default and goes through the same length
            // conversion as GetDistance.
            return elem.GetDistance(builtInParam);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetVelocity(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.RBS_VELOCITY)
        {
            // Velocity, flow, additional flow and pressure each read through GetParameterDouble,
            // so a missing parameter converts 0.0.
            return elem.GetParameterDouble(builtInParam).VelocityToInternal();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetFlow(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.RBS_DUCT_FLOW_PARAM)
        {
            return elem.GetParameterDouble(builtInParam).FlowToInternal();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetAdditionFlow(this Element elem, BuiltInParameter builtInParam = BuiltInParameter.RBS_DUCT_ADDITIONAL_FLOW_PARAM)
        {
            return elem.GetParameterDouble(builtInParam).FlowToInternal();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetPressure(this Element elem, BuiltInParameter builtInParam)
        {
            return elem.GetParameterDouble(builtInParam).PressureToInternal();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetDistance(this Element elem, BuiltInParameter builtInParam, double value)
        {
            // The value is converted with LengthToStd before it is written. Setting and then
            // reading through GetDistance applies the two named conversions in turn.
            double toSet = value.LengthToStd();
            elem.SetParameterDouble(builtInParam, toSet);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetVelocity(this Element elem, BuiltInParameter builtInParam, double value)
        {
            double toSet = value.VelocityToStd();
            elem.SetParameterDouble(builtInParam, toSet);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFlow(this Element elem, BuiltInParameter builtInParam, double value)
        {
            var toSet = value.FlowToStd();
            elem.SetParameterDouble(builtInParam, toSet);
        }

        #endregion

        #region 指向关系

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsParallelTo(this XYZ vec1, XYZ vec2)
        {
            var a = vec1.Normalize();
            var b = vec2.Normalize();

            // Both vectors are normalized first, so length does not matter. Opposite directions
            // also count as parallel.
            return a.IsAlmostEqualTo(b) || a.IsAlmostEqualTo(b.Negate());
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsSameDirectionTo(this XYZ vec1, XYZ vec2)
        {
            var a = vec1.Normalize();
            var b = vec2.Normalize();

            return a.IsAlmostEqualTo(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPerpendicularTo(this XYZ vec1, XYZ vec2)
        {
            // The 0.001 bound applies to the raw dot product, so it bounds the cosine only for
            // unit vectors. Longer vectors at the same angle give a larger product.
            return (Math.Abs(vec1.DotProduct(vec2)) < 0.001);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsPerpendicularTo(this XYZ vec, PlanarFace plane)
        {
            // A vector is perpendicular to a planar face when it runs along the face normal, in
            // either sense.
            return vec.IsParallelTo(plane.FaceNormal);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool IsParallelToXYPlane(this XYZ vec)
        {
            // Tests only the Z component, so for a unit vector this means within about 0.001 of
            // the XY plane.
            return Math.Abs(vec.Z) < 0.001;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ Polar(this XYZ basePoint, XYZ vec)
        {
            return basePoint + vec;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ Polar(this XYZ basePoint, double angle, double length)
        {
            // The angle is measured from +Y toward +X, because sin drives X and cos drives Y. For
            // example, angle 0 with length 2 adds (0, 2, 0), and angle π/2 adds (2, 0, 0). Z is
            // never changed.
            return basePoint + length * new XYZ(Math.Sin(angle), Math.Cos(angle), 0);
        }

        #endregion

        #region  Boudary 相关

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Curve GetCurve(this BoundarySegment segment)
        {
            return segment.GetCurve();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Element GetElement(this BoundarySegment segment, Document doc)
        {
            // A null document gives null instead of throwing.
            if (doc == null)
                return null;

            return doc.GetElement(segment.ElementId);
        }
        #endregion

        #region 其他接口暴露优化

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XYZ FaceNormal(this PlanarFace face)
        {
            return face.FaceNormal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LeaderArray HyGetLeaders(this TextNote textNote)
        {
            // The leaders are copied into a new LeaderArray in GetLeaders order.
            LeaderArray leaders = null;
            leaders = new LeaderArray();
            foreach (Leader leader in textNote.GetLeaders())
            {
                leaders.Append(leader);
            }

            return leaders;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LeaderArray HyGetLeaders(this AnnotationSymbol symbol)
        {
            // The leaders are copied into a new array, so appending to the result does not add
            // leaders to the symbol.
            LeaderArray leaders = new LeaderArray();
            foreach (Leader leader in symbol.GetLeaders())
            {
                leaders.Append(leader);
            }

            return leaders;
        }

        /// <summary>
        /// 获取底图参数
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Parameter GetUnderLayParameter(this ViewPlan viewplan)
        {
            return viewplan.GetParameter(BuiltInParameter.PLAN_VIEW_UNDERLAY_ID);
        }

        /// <summary>
        /// 获取视图样板的设置值
        /// </summary>
        /// <param name="viewplan">视图样板参数含义请参照https://knowledge.autodesk.com/zh-cn/support/revit-products/getting-started/caas/CloudHelp/cloudhelp/2014/CHS/Revit-Tech/Files/GUID-AA0343EC-E622-4BF6-A396-03938391B097-htm.html</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BaseLineInfo GetBaseLineParameter(this ViewPlan viewplan)
        {
            // All three parameters must exist on the view. If any get_Parameter call returns null,
            // the chained As call throws a NullReferenceException.
            BaseLineInfo baseLine = new BaseLineInfo()
            {
                BaseLineID = viewplan.GetParameter(BuiltInParameter.PLAN_VIEW_UNDERLAY_ID).AsElementId(),
                TopLevelID = viewplan.GetParameter(BuiltInParameter.VIEW_UNDERLAY_TOP_ID).AsElementId(),
                BaseLineDirection = viewplan.get_Parameter(BuiltInParameter.VIEW_UNDERLAY_ORIENTATION).AsInteger()

            };
            return baseLine;
        }

        /// <summary>
        /// 设置视图样板底图参数
        /// </summary>
        /// <param name="viewplan">视图样板</param>
        /// <param name="baseLineInfo">基准信息集合</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetBaseLineParameter(ViewPlan viewplan, BaseLineInfo baseLineInfo)
        {
            // These parameter writes and Regenerate modify the document, so the method must run
            // inside an open transaction.
            viewplan.GetParameter(BuiltInParameter.PLAN_VIEW_UNDERLAY_ID).Set(baseLineInfo.BaseLineID);
            // Regenerate runs between the underlay write and the writes that depend on the
            // underlay id.
            viewplan.Document.Regenerate();
            // Top level and orientation are written only when the underlay id is valid. Clearing
            // the underlay leaves those two parameters as they were.
            if (ElementId.InvalidElementId != baseLineInfo.BaseLineID)
            {
                viewplan.GetParameter(BuiltInParameter.VIEW_UNDERLAY_TOP_ID).Set(baseLineInfo.TopLevelID);
                viewplan.get_Parameter(BuiltInParameter.VIEW_UNDERLAY_ORIENTATION).Set(baseLineInfo.BaseLineDirection);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static GridType GetGridType(this Grid grid)
        {
            Document doc = grid.Document;
            // Returns null when the type id does not resolve to a GridType.
            return doc.GetElement(grid.GetTypeId()) as GridType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void HyExtendToAllLevels(this Grid grid)
        {

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Plane GetRefPlane(this ReferencePlane refPlane)
        {
            return refPlane.GetPlane();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Reference PlaneReference(this Level level)
        {
            return level.GetPlaneReference();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ChangeLevelType(this Level level, LevelType levelType)
        {
            // Replaces the level's type with the given one, which requires an open transaction.
            level.ChangeTypeId(levelType.Id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LevelType GetLevelType(this Level level, Document doc)
        {
            return doc.GetElement(level.GetTypeId()) as LevelType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetMinimumAllowedWidth(Document doc, ElementId textNodeTypeId)
        {
            // Passes through to TextElement for the given text note type id.
            return TextElement.GetMinimumAllowedWidth(doc, textNodeTypeId);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static double GetMaximumAllowedWidth(Document doc, ElementId textNodeTypeId)
        {
            return TextElement.GetMaximumAllowedWidth(doc, textNodeTypeId);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Curve GetGridCurve(View view, Grid grid)
        {
            if (grid == null)
                return null;
            try
            {
                // Reads the view-specific extents. An empty list or any API exception gives null,
                // and only the first curve is used.
                IList<Curve> gridcurves = grid.GetCurvesInView(DatumExtentType.ViewSpecific, view);
                if (gridcurves.Count > 0)
                {
                    return gridcurves[0];
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Curve GetLevelCurve(View view, Level level)
        {
            if (level == null)
                return null;
            try
            {
                // Same approach as GetGridCurve, applied to a level's view-specific curves.
                IList<Curve> gridcurves = level.GetCurvesInView(DatumExtentType.ViewSpecific, view);
                if (gridcurves.Count > 0)
                {
                    return gridcurves[0];
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetRebarShapeId(this Rebar rebar, ElementId shapeId)
        {
            // The shape is set through the bar's ShapeDrivenAccessor, like the other rebar helpers
            // here.
            ShapeDrivenAccessor shpaeDrivenAccesssor = rebar.GetShapeDrivenAccessor();
            shpaeDrivenAccesssor.SetRebarShapeId(shapeId);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IList<Curve> ComputeDrivingCurves(this Rebar rebar)
        {
            // Same result as ComputeRebarDrivingCurves above, reached by a second extension name.
            ShapeDrivenAccessor shapeDrivenAccessor = rebar.GetShapeDrivenAccessor();
            return shapeDrivenAccessor.ComputeDrivingCurves();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetLayoutAsNumberWithSpacing(this Rebar rebar, int numberOfBarPositions, double spacing,
          bool barsOnNormalSide, bool includeFirstBar, bool includeLastBar)
        {
            // All five layout arguments are forwarded unchanged to the accessor. Changing the
            // layout modifies the bar and needs an open transaction.
            ShapeDrivenAccessor shapeDrivenAccessor = rebar.GetShapeDrivenAccessor();
            shapeDrivenAccessor.SetLayoutAsNumberWithSpacing(numberOfBarPositions, spacing, barsOnNormalSide, includeFirstBar, includeLastBar);
        }

        #endregion
    }
}
