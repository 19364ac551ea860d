/*
 * Joins four cable trays that meet at one point with a single cross fitting family instance in a
 * Revit document. The constructor finds each tray's end closest to the point and its opposite end,
 * and rejects the set if any near end is missing or already connected. Each public Connect method
 * picks a fitting type from the tray geometry, then places and rotates the fitting. It temporarily
 * resizes some trays to matched sizes, sets the fitting's elevation from tray 3, shifts trays onto
 * the fitting, connects matching connectors and writes the saved sizes back. The connector fields
 * and the fitting field are shared state read by every private helper, so the fitting must be
 * created before it is rotated, sized or connected.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using PipeAutoConnect.CableTray;
using PipeAutoConnect.Fitting;
using WelviVio.HVAC.PipeAutoConnect.Utils;
using WelviVio.Revit;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PipeConnectOperation.CableTrayConnect
{
    /// <summary>
    /// Each Connect call places a new instance through CreateFitting and overwrites the fitting
    /// field, so calling a Connect method twice produces a second fitting.
    /// </summary>
    internal class VerticalCableTrayCrossConnector
    {
        private Document document;
        private HYCableTray<CableTray> tray1;
        private HYCableTray<CableTray> tray2;
        private HYCableTray<CableTray> tray3;
        private HYCableTray<CableTray> tray4;
        /// <summary>
        /// Insertion point of the fitting and the reference for picking near connectors; it is kept
        /// so trays 1 and 2 can be queried again after they are moved.
        /// </summary>
        private XYZ connectPoint;
        private VerticalCableTrayFittingTypeGroup fittingTypeGroup;
        /// <summary>
        /// Stays Undefined until a Connect method sets it; if no geometry test matches, Undefined
        /// is passed unchanged to the symbol lookup.
        /// </summary>
        private VerticalCableTrayFittingType fittingType;
        /// <summary>
        /// Near connectors are each tray's end closest to connectPoint and are the ones joined to
        /// the fitting. Far connectors are the opposite ends, used for each tray's near-to-far
        /// direction and as the point that alignment moves.
        /// </summary>
        private Connector nearConnector1;
        private Connector nearConnector2;
        private Connector nearConnector3;
        private Connector nearConnector4;
        private Connector farConnector1;
        private Connector farConnector2;
        private Connector farConnector3;
        private Connector farConnector4;
        /// <summary>
        /// Null until CreateFitting runs; the rotation, sizing, alignment and connection helpers
        /// all read it.
        /// </summary>
        private FamilyInstance fitting;

        public VerticalCableTrayCrossConnector(Document document, HYCableTray<CableTray> leftTray1, HYCableTray<CableTray> rightTray1, HYCableTray<CableTray> leftTray2, HYCableTray<CableTray> rightTray2, VerticalCableTrayFittingTypeGroup type2, XYZ point)
        {
            RuntimeSupport.RuntimeGuard.Initialize();
            fittingType = VerticalCableTrayFittingType.Undefined;
            this.document = document;
            tray1 = leftTray1;
            tray2 = rightTray1;
            tray3 = leftTray2;
            tray4 = rightTray2;
            fittingTypeGroup = type2;
            connectPoint = point;
            // Construction fails with MyException when any tray has no connector near the point or
            // that connector is already in use, so a new instance starts with four free near
            // connectors.
            InitConnectors(point);
        }

        /// <summary>
        /// Near connectors are checked before far ones are looked up, because
        /// Common.GetOtherConnector takes the near connector as its reference.
        /// </summary>
        private void InitConnectors(XYZ point)
        {
            nearConnector1 = tray1.GetCloseConnector(point);
            nearConnector2 = tray2.GetCloseConnector(point);
            nearConnector3 = tray3.GetCloseConnector(point);
            nearConnector4 = tray4.GetCloseConnector(point);
            // All four null checks come first in the chain, so IsConnected is read only after
            // every connector is known to be non-null.
            if (nearConnector1 == null || nearConnector2 == null || nearConnector3 == null || nearConnector4 == null || nearConnector1.IsConnected ||
               nearConnector2.IsConnected || nearConnector3.IsConnected || nearConnector4.IsConnected)
                throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(17620));
            farConnector1 = Common.GetOtherConnector(tray1, nearConnector1);
            farConnector2 = Common.GetOtherConnector(tray2, nearConnector2);
            farConnector3 = Common.GetOtherConnector(tray3, nearConnector3);
            farConnector4 = Common.GetOtherConnector(tray4, nearConnector4);
        }

        /// <summary>
        /// Trays 1 and 2 are size-matched to each other, and tray 3 is resized from them and tray
        /// 4. Only trays 1 and 2 are moved before connecting. Returns true on every path that does
        /// not throw.
        /// </summary>
        public bool ConnectHorizontalCross()
        {
            // Must follow InitConnectors, because the type is derived from the near and far
            // connector directions and axes.
            fittingType = GetCrossFittingType();
            FamilySymbol familySymbol = CableTrayFittingFamilies.GetCableTrayFittingSymbol(document, fittingType, tray1);
            fitting = CreateFitting(fittingType, familySymbol);
            RotateCrossFitting();
            HYCableTray<CableTray> firstSorted = null;
            // Only the order of the returned array is used: index 0 supplies the size that the
            // other tray is made to match.
            HYCableTray<CableTray>[] sortedTrays = Common.GetTrayWidthSort(new HYCableTray<CableTray>[] { tray1, tray2 });
            firstSorted = sortedTrays[0];
            HYCableTray<CableTray> secondSorted = sortedTrays[1];
            // The second tray's original size is saved here and written back only after the
            // connection is made.
            double secondWidth = secondSorted.CableTray.Width;
            double secondHeight = secondSorted.CableTray.Height;
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(firstSorted.CableTray.Width);
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(firstSorted.CableTray.Height);
            double tray3Width = tray3.CableTray.Width;
            double tray3Height = tray3.CableTray.Height;
            // Tray 3 takes its width from the first-sorted of trays 1 and 2, but its height from
            // tray 4.
            tray3.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(firstSorted.CableTray.Width);
            tray3.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(tray4.CableTray.Height);
            // Regenerate so the model reflects the temporary sizes before the fitting's connectors
            // are sized and the fitting is raised.
            document.Regenerate();
            // For left or right crosses, the first role entry takes tray 4's size and the last
            // takes firstSorted's.
            SetCrossConnectorSizes(fittingType, firstSorted);
            // The fitting elevation is tray 3's level elevation plus tray 3's offset. For example,
            // a level at 10.0 with an offset of 2.5 gives 12.5, which is written to the fitting's
            // free host offset.
            ElementId levelId = tray3.CableTray.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM).AsElementId();
            double levelElevation = (RevitDocumentExtension.GetElementById(document, levelId) as Level).GetParameter(BuiltInParameter.LEVEL_ELEV).AsDouble();
            double elevation = tray3.CableTray.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble() + levelElevation;
            fitting.get_Parameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM).Set(elevation);
            document.Regenerate();
            // Tray 4's width is the largest horizontal shift allowed; a larger offset throws
            // MyException.
            AlignTraysToFitting(tray4.CableTray.Width);
            // Trays 1 and 2 may have been moved, so their near and far connectors are fetched again
            // before connecting.
            nearConnector1 = tray1.GetCloseConnector(connectPoint);
            nearConnector2 = tray2.GetCloseConnector(connectPoint);
            farConnector1 = Common.GetOtherConnector(tray1, nearConnector1);
            farConnector2 = Common.GetOtherConnector(tray2, nearConnector2);
            // Only the near connectors whose tray direction matches a fitting connector's facing
            // are joined.
            ConnectFitting();
            Common.RefreshModel(document, fitting);
            // Sizes are restored only after connecting, so the fitting was sized and joined while
            // the trays still had their matched sizes.
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(secondWidth);
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(secondHeight);
            tray3.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(tray3Width);
            tray3.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(tray3Height);
            document.Regenerate();
            return true;
        }

        /// <summary>
        /// Like ConnectHorizontalCross, but pairs (1,2) and (3,4) are each size-matched within
        /// themselves. The fitting's connectors are sized from the first-sorted tray of each pair,
        /// and the shift limit is the third-sorted tray's width.
        /// </summary>
        public bool ConnectHorizontalCrossByPairs()
        {
            fittingType = GetCrossFittingType();
            FamilySymbol familySymbol = CableTrayFittingFamilies.GetCableTrayFittingSymbol(document, fittingType, tray1);
            fitting = CreateFitting(fittingType, familySymbol);
            RotateCrossFitting();
            HYCableTray<CableTray> firstSorted = null;
            HYCableTray<CableTray> secondSorted = null;
            HYCableTray<CableTray> thirdSorted = null;
            HYCableTray<CableTray>[] firstPair = Common.GetTrayWidthSort(new HYCableTray<CableTray>[] { tray1, tray2 });
            firstSorted = firstPair[0];
            secondSorted = firstPair[1];
            HYCableTray<CableTray>[] secondPair = Common.GetTrayWidthSort(new HYCableTray<CableTray>[] { tray3, tray4 });
            thirdSorted = secondPair[0];
            HYCableTray<CableTray> fourthSorted = secondPair[1];
            double secondWidth = secondSorted.CableTray.Width;
            double secondHeight = secondSorted.CableTray.Height;
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(firstSorted.CableTray.Width);
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(firstSorted.CableTray.Height);
            double fourthWidth = fourthSorted.CableTray.Width;
            double fourthHeight = fourthSorted.CableTray.Height;
            fourthSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(thirdSorted.CableTray.Width);
            fourthSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(thirdSorted.CableTray.Height);
            document.Regenerate();
            // Only the VerticalCrossA and VerticalCrossB types resize connectors; for any other
            // type, including Undefined, the fitting keeps the connector sizes it was placed with.
            SetVerticalCrossConnectorSizes(fittingType, thirdSorted, firstSorted);
            ElementId levelId = tray3.CableTray.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM).AsElementId();
            double levelElevation = (RevitDocumentExtension.GetElementById(document, levelId) as Level).GetParameter(BuiltInParameter.LEVEL_ELEV).AsDouble();
            double elevation = tray3.CableTray.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble() + levelElevation;
            fitting.get_Parameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM).Set(elevation);
            document.Regenerate();
            // thirdSorted is the first-sorted of trays 3 and 4, so its width bounds how far trays
            // 1 and 2 may be shifted.
            AlignTraysToFitting(thirdSorted.CableTray.Width);
            nearConnector1 = tray1.GetCloseConnector(connectPoint);
            nearConnector2 = tray2.GetCloseConnector(connectPoint);
            farConnector1 = Common.GetOtherConnector(tray1, nearConnector1);
            farConnector2 = Common.GetOtherConnector(tray2, nearConnector2);
            ConnectFitting();
            Common.RefreshModel(document, fitting);
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(secondWidth);
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(secondHeight);
            fourthSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(fourthWidth);
            fourthSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(fourthHeight);
            document.Regenerate();
            return true;
        }

        /// <summary>
        /// Uses the up/down cross types from GetVerticalCrossFittingType. Tray 2's height and the
        /// sizes of trays 3 and 4 are matched to the first-sorted of trays 3 and 4. Tray 1's width
        /// changes only for the down variants, and only tray 1 is moved before connecting.
        /// </summary>
        public bool ConnectVerticalCross()
        {
            fittingType = GetVerticalCrossFittingType();
            FamilySymbol familySymbol = CableTrayFittingFamilies.GetCableTrayFittingSymbol(document, fittingType, tray1);
            fitting = CreateFitting(fittingType, familySymbol);
            RotateVerticalCrossFitting(fittingType);
            HYCableTray<CableTray> firstSorted = null;
            HYCableTray<CableTray> secondSorted = null;
            HYCableTray<CableTray>[] sortedTrays = Common.GetTrayWidthSort(new HYCableTray<CableTray>[] { tray3, tray4 });
            firstSorted = sortedTrays[0];
            secondSorted = sortedTrays[1];
            // These start at zero, except tray 1's width, which is saved first so variants that no
            // case below handles keep it at the end.
            double tray2Height = 0.0;
            double secondWidth = 0.0;
            double secondHeight = 0.0;
            double tray1Width = tray1.CableTray.Width;
            tray2Height = tray2.CableTray.Height;
            // Tray 2 changes height only; its width keeps its original value.
            tray2.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(firstSorted.CableTray.Height);
            secondWidth = secondSorted.CableTray.Width;
            secondHeight = secondSorted.CableTray.Height;
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(firstSorted.CableTray.Width);
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(firstSorted.CableTray.Height);
            // Down A matches tray 1's width to tray 2; down B and C match it to the first-sorted
            // of trays 3 and 4. The up variants and Undefined leave tray 1 alone, and the restore
            // at the end writes back the width read before this switch.
            switch (fittingType)
            {
                case VerticalCableTrayFittingType.VerticalDownCrossA:
                    tray1Width = tray1.CableTray.Width;
                    tray1.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(tray2.CableTray.Width);
                    break;
                case VerticalCableTrayFittingType.VerticalDownCrossB:
                case VerticalCableTrayFittingType.VerticalDownCrossC:
                    tray1Width = tray1.CableTray.Width;
                    tray1.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(firstSorted.CableTray.Width);
                    break;
            }
            document.Regenerate();
            // Vertical types take the else branch of SetCrossConnectorSizes. The first role entry
            // gets firstSorted's size; the last gets tray 2's width and tray 1's height, neither
            // of which was changed above.
            SetCrossConnectorSizes(fittingType, firstSorted);
            ElementId levelId = tray3.CableTray.GetParameter(BuiltInParameter.RBS_START_LEVEL_PARAM).AsElementId();
            double levelElevation = (RevitDocumentExtension.GetElementById(document, levelId) as Level).GetParameter(BuiltInParameter.LEVEL_ELEV).AsDouble();
            double elevation = tray3.CableTray.get_Parameter(BuiltInParameter.RBS_OFFSET_PARAM).AsDouble() + levelElevation;
            fitting.get_Parameter(BuiltInParameter.INSTANCE_FREE_HOST_OFFSET_PARAM).Set(elevation);
            document.Regenerate();
            // Only tray 1 is shifted, by at most the first-sorted tray's width. Trays 2, 3 and 4
            // keep their positions, so only tray 1's connectors are read again below.
            AlignFirstTrayToFitting(firstSorted.CableTray.Width);
            nearConnector1 = tray1.GetCloseConnector(connectPoint);
            farConnector1 = Common.GetOtherConnector(tray1, nearConnector1);
            ConnectFitting();
            Common.RefreshModel(document, fitting);
            // Tray 2's height, the second-sorted tray's size and tray 1's width are written back.
            // Tray 1's width is rewritten on every path, with its original value for types the
            // switch skipped.
            tray2.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(tray2Height);
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(secondWidth);
            secondSorted.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_HEIGHT_PARAM).Set(secondHeight);
            tray1.CableTray.GetParameter(BuiltInParameter.RBS_CABLETRAY_WIDTH_PARAM).Set(tray1Width);
            return true;
        }

        /// <summary>
        /// Up or down comes from heights. The A/B/C letter comes from tray 2's run direction
        /// compared with tray 1's near connector: parallel to its BasisY gives A. Otherwise, the
        /// angle about +Z from tray 2's direction to -BasisY picks B at 3π/2 or C at π/2, within
        /// 0.001 rad.
        /// </summary>
        private VerticalCableTrayFittingType GetVerticalCrossFittingType()
        {
            // For example, tray 1's far end at Z 20 and tray 2's near end at Z 12 gives isDown
            // true; equal heights give false.
            bool isDown = false;
            if (farConnector1.Origin.Z > nearConnector2.Origin.Z)
                isDown = true;
            else
                isDown = false;
            VerticalCableTrayFittingType result = VerticalCableTrayFittingType.Undefined;
            Transform coordinateSystem = nearConnector1.CoordinateSystem;
            XYZ direction = (farConnector2.Origin - nearConnector2.Origin).Normalize();
            // Both signs of BasisY are accepted, so the A type does not depend on which way tray 2
            // runs along that axis.
            if (coordinateSystem.BasisY.IsAlmostEqualTo(direction, 0.01) || coordinateSystem.BasisY.IsAlmostEqualTo(-direction, 0.01))
            {
                result = isDown ? VerticalCableTrayFittingType.VerticalDownCrossA : VerticalCableTrayFittingType.VerticalUpCrossA;
                return result;
            }
            // AngleOnPlaneTo returns a value in [0, 2π) measured counterclockwise about the
            // normal; any angle other than the two tested leaves the result Undefined.
            double angle = direction.AngleOnPlaneTo(-coordinateSystem.BasisY, XYZ.BasisZ);
            if (Math.Abs(4.71238898038469 - angle) < 0.001)
                result = isDown ? VerticalCableTrayFittingType.VerticalDownCrossB : VerticalCableTrayFittingType.VerticalUpCrossB;
            else if (Math.Abs(Math.PI / 2 - angle) < 0.001)
                result = isDown ? VerticalCableTrayFittingType.VerticalDownCrossC : VerticalCableTrayFittingType.VerticalUpCrossC;
            return result;
        }

        /// <summary>
        /// Each fitting connector is joined to the tray whose near-to-far direction its BasisZ
        /// matches within 0.01. Trays are tested in order 1 to 4, so a connector matching several
        /// goes to the lowest-numbered one, and a connector matching none is left open. The
        /// directions come from the connector fields, so those must be current.
        /// </summary>
        private void ConnectFitting()
        {
            XYZ direction1 = (farConnector1.Origin - nearConnector1.Origin).Normalize();
            XYZ direction2 = (farConnector2.Origin - nearConnector2.Origin).Normalize();
            XYZ direction3 = (farConnector3.Origin - nearConnector3.Origin).Normalize();
            XYZ direction4 = (farConnector4.Origin - nearConnector4.Origin).Normalize();
            foreach (Connector item in RevitUtils.GetConduitFittingConnectors(fitting))
            {
                if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(direction1, 0.01))
                    nearConnector1.ConnectTo(item);
                else if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(direction2, 0.01))
                    nearConnector2.ConnectTo(item);
                else if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(direction3, 0.01))
                    nearConnector3.ConnectTo(item);
                else if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(direction4, 0.01))
                    nearConnector4.ConnectTo(item);
            }
        }

        /// <summary>
        /// Finds the first fitting connector facing straight up or down and slides tray 1
        /// horizontally so its far end lies directly above or below that connector's origin. The
        /// target keeps the far end's Z, so the move has no vertical part.
        /// </summary>
        private void AlignFirstTrayToFitting(double maxDistance)
        {
            Connector connector = null;
            foreach (Connector conduitFittingConnector in RevitUtils.GetConduitFittingConnectors(fitting))
            {
                if (conduitFittingConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0), 0.01) ||
                   conduitFittingConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, -1.0), 0.01))
                {
                    connector = conduitFittingConnector;
                    break;
                }
            }
            // A far end already connected elsewhere is not moved, so the tray stays where it is.
            if (!farConnector1.IsConnected)
            {
                // For example, a target connector at (10, 5, 3) and a far end at (10.2, 5, 8) give
                // (-0.2, 0, 0), length 0.2. That is moved when maxDistance is 0.5 and throws
                // MyException when it is 0.1.
                XYZ vectorToMove = new XYZ(connector.Origin.X, connector.Origin.Y, farConnector1.Origin.Z) - farConnector1.Origin;
                double length = vectorToMove.GetLength();
                // Offsets within 0.00001 count as already aligned.
                if (length <= 0.00001)
                    return;
                if (length <= maxDistance)
                {
                    tray1.CableTray.Location.Move(vectorToMove);
                    // The wrapper is rebuilt around the same CableTray after the move, and the
                    // callers then read the near and far connectors again from the new wrapper.
                    tray1 = new HYCableTray<CableTray>(tray1.CableTray);
                }
                else
                    throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18264));
            }
        }

        /// <summary>
        /// Same as the method above for trays 1 and 2, but only an upward-facing connector is used
        /// as the target. A tray that needs no move is left in place, and the other tray is still
        /// aligned.
        /// </summary>
        private void AlignTraysToFitting(double maxDistance)
        {
            Connector connector = null;
            foreach (Connector conduitFittingConnector in RevitUtils.GetConduitFittingConnectors(fitting))
            {
                if (conduitFittingConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0), 0.01))
                {
                    connector = conduitFittingConnector;
                    break;
                }
            }
            if (!farConnector1.IsConnected)
            {
                XYZ vectorToMove = new XYZ(connector.Origin.X, connector.Origin.Y, farConnector1.Origin.Z) - farConnector1.Origin;
                double length = vectorToMove.GetLength();
                // A length within 0.00001 matches neither branch, so tray 1 stays in place without
                // throwing, and the method continues to tray 2.
                if (length > 0.00001 && length <= maxDistance)
                {
                    tray1.CableTray.Location.Move(vectorToMove);
                    tray1 = new HYCableTray<CableTray>(tray1.CableTray);
                }
                else if (length > maxDistance)
                    throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18264));
            }
            if (!farConnector2.IsConnected)
            {
                // Both trays aim at the same XY point, so after the moves their far ends lie on
                // one vertical line through the connector's origin.
                XYZ vectorToMove = new XYZ(connector.Origin.X, connector.Origin.Y, farConnector2.Origin.Z) - farConnector2.Origin;
                double length = vectorToMove.GetLength();
                // Returning here skips nothing more, since the tray 2 block is the last step.
                if (length <= 0.00001)
                    return;
                if (length <= maxDistance)
                {
                    tray2.CableTray.Location.Move(vectorToMove);
                    tray2 = new HYCableTray<CableTray>(tray2.CableTray);
                }
                else
                    throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18264));
            }
        }

        /// <summary>
        /// Resizes only the first and last entries of the role dictionary from
        /// VerticalFittingConnectorClassifier, so the result depends on the enumeration order the
        /// classifier builds. First() throws InvalidOperationException if the dictionary is empty.
        /// </summary>
        private void SetCrossConnectorSizes(VerticalCableTrayFittingType type, HYCableTray<CableTray> sizeTray)
        {
            if (type == VerticalCableTrayFittingType.VerticalLeftCross ||
               type == VerticalCableTrayFittingType.VerticalRightCross)
            {
                System.Collections.Generic.Dictionary<Connector, ConnectorRole> dictionary = VerticalFittingConnectorClassifier.GetConnectorRoles(type, fitting);
                // Left and right crosses: the first entry gets tray 4's size and the last gets
                // sizeTray's.
                dictionary.First().Key.Width = tray4.CableTray.Width;
                dictionary.First().Key.Height = tray4.CableTray.Height;
                dictionary.Last().Key.Width = sizeTray.CableTray.Width;
                dictionary.Last().Key.Height = sizeTray.CableTray.Height;
            }
            else
            {
                System.Collections.Generic.Dictionary<Connector, ConnectorRole> dictionary = VerticalFittingConnectorClassifier.GetConnectorRoles(type, fitting);
                // Every other type: the first entry gets sizeTray's size, and the last combines
                // tray 2's width with tray 1's height.
                dictionary.First().Key.Width = sizeTray.CableTray.Width;
                dictionary.First().Key.Height = sizeTray.CableTray.Height;
                dictionary.Last().Key.Width = tray2.CableTray.Width;
                dictionary.Last().Key.Height = tray1.CableTray.Height;
            }
        }

        /// <summary>
        /// Does nothing for types other than VerticalCrossA and VerticalCrossB. For those, the
        /// first role entry takes firstSizeTray's width and height and the last takes
        /// lastSizeTray's.
        /// </summary>
        private void SetVerticalCrossConnectorSizes(VerticalCableTrayFittingType type, HYCableTray<CableTray> firstSizeTray, HYCableTray<CableTray> lastSizeTray)
        {
            if (type == VerticalCableTrayFittingType.VerticalCrossA || type == VerticalCableTrayFittingType.VerticalCrossB)
            {
                System.Collections.Generic.Dictionary<Connector, ConnectorRole> dictionary = VerticalFittingConnectorClassifier.GetConnectorRoles(type, fitting);
                dictionary.First().Key.Width = firstSizeTray.CableTray.Width;
                dictionary.First().Key.Height = firstSizeTray.CableTray.Height;
                dictionary.Last().Key.Width = lastSizeTray.CableTray.Width;
                dictionary.Last().Key.Height = lastSizeTray.CableTray.Height;
            }
        }

        /// <summary>
        /// Returns Undefined for any group other than the two tested, and also when no angle or
        /// axis test matches.
        /// </summary>
        private VerticalCableTrayFittingType GetCrossFittingType()
        {
            VerticalCableTrayFittingType result = VerticalCableTrayFittingType.Undefined;
            if (VerticalCableTrayFittingTypeGroup.VerticalLeftRightCross == fittingTypeGroup)
            {
                XYZ direction3 = (farConnector3.Origin - nearConnector3.Origin).Normalize();
                XYZ direction4 = (farConnector4.Origin - nearConnector4.Origin).Normalize();
                // Angle from tray 3's direction to tray 4's, counterclockwise about +Z. π/2, with
                // tray 4 a quarter turn left of tray 3, gives VerticalLeftCross; 3π/2 gives
                // VerticalRightCross; both within 0.001 rad.
                double angle = direction3.AngleOnPlaneTo(direction4, XYZ.BasisZ);
                if (Math.Abs(Math.PI / 2 - angle) < 0.001)
                    result = VerticalCableTrayFittingType.VerticalLeftCross;
                else if (Math.Abs(4.71238898038469 - angle) < 0.001)
                    result = VerticalCableTrayFittingType.VerticalRightCross;
            }
            else if (VerticalCableTrayFittingTypeGroup.VerticalCross == fittingTypeGroup)
            {
                // Tray 1's near connector BasisY is compared with tray 4's near connector axes.
                // Parallel to BasisX, in either sign, gives VerticalCrossA; parallel to BasisZ
                // gives VerticalCrossB; A is tested first.
                Transform coordinateSystem = nearConnector1.CoordinateSystem;
                Transform coordinateSystem2 = nearConnector4.CoordinateSystem;
                if (coordinateSystem.BasisY.IsAlmostEqualTo(coordinateSystem2.BasisX, 0.01) || coordinateSystem.BasisY.IsAlmostEqualTo(-coordinateSystem2.BasisX, 0.01))
                    result = VerticalCableTrayFittingType.VerticalCrossA;
                else if (coordinateSystem.BasisY.IsAlmostEqualTo(coordinateSystem2.BasisZ, 0.01) || coordinateSystem.BasisY.IsAlmostEqualTo(-coordinateSystem2.BasisZ, 0.01))
                    result = VerticalCableTrayFittingType.VerticalCrossB;
            }
            return result;
        }

        /// <summary>
        /// The symbol is activated first because Revit needs an active type for NewFamilyInstance.
        /// The unhosted instance is placed at connectPoint and regenerated so the rotation step can
        /// read its connectors.
        /// </summary>
        private FamilyInstance CreateFitting(VerticalCableTrayFittingType type, FamilySymbol symbol)
        {
            UnifiedModified.ActivateFamilySymbol(symbol);
            FamilyInstance familyInstance = document.Create.NewFamilyInstance(connectPoint, symbol, StructuralType.NonStructural);
            document.Regenerate();
            return familyInstance;
        }

        /// <summary>
        /// Turns the fitting about a vertical axis through its insertion point until its
        /// upward-facing connector's BasisY points along -BasisY of tray 1's near connector.
        /// Nothing happens for other groups or when the angle is exactly 0.
        /// </summary>
        private void RotateCrossFitting()
        {
            if (VerticalCableTrayFittingTypeGroup.VerticalLeftRightCross == fittingTypeGroup || VerticalCableTrayFittingTypeGroup.VerticalCross == fittingTypeGroup)
            {
                Connector connector = null;
                foreach (Connector conduitFittingConnector in RevitUtils.GetConduitFittingConnectors(fitting))
                {
                    if (conduitFittingConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0), 0.01))
                    {
                        connector = conduitFittingConnector;
                        break;
                    }
                }
                XYZ basisY = connector.CoordinateSystem.BasisY;
                XYZ trayDirection = -nearConnector1.CoordinateSystem.BasisY;
                // For example, BasisY along +X and the tray direction along +Y give π/2, a quarter
                // turn counterclockwise seen from above.
                double angle = basisY.AngleOnPlaneTo(trayDirection, XYZ.BasisZ);
                if (angle != 0.0)
                {
                    Line geometryLine = Line.CreateUnbound((fitting.Location as LocationPoint).Point, XYZ.BasisZ);
                    fitting.Location.Rotate(geometryLine, angle);
                }
            }
        }

        /// <summary>
        /// Picks a vertical fitting connector, then a horizontal reference connector. For the A
        /// types that is one facing along the vertical connector's BasisY; for other types, one
        /// facing along its BasisX. The fitting is turned about +Z by an angle taken from tray 2's
        /// direction, then regenerated so later steps read the rotated connectors.
        /// </summary>
        private void RotateVerticalCrossFitting(VerticalCableTrayFittingType type)
        {
            Connector verticalConnector = null;
            // The connector list is fetched once and reused by both searches.
            IList<Connector> conduitFittingConnectors = RevitUtils.GetConduitFittingConnectors(fitting);
            foreach (Connector item in conduitFittingConnectors)
            {
                if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) || item.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
                {
                    verticalConnector = item;
                    break;
                }
            }
            Connector connector = null;
            foreach (Connector fittingConnector in conduitFittingConnectors)
            {
                if (VerticalCableTrayFittingType.VerticalDownCrossA == type || VerticalCableTrayFittingType.VerticalUpCrossA == type)
                {
                    if (!fittingConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(verticalConnector.CoordinateSystem.BasisY, 0.01) &&
                       !fittingConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(-verticalConnector.CoordinateSystem.BasisY, 0.01))
                        continue;
                    connector = fittingConnector;
                    break;
                }
                if (fittingConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(verticalConnector.CoordinateSystem.BasisX, 0.01) || fittingConnector.CoordinateSystem.BasisZ.IsAlmostEqualTo(-verticalConnector.CoordinateSystem.BasisX, 0.01))
                {
                    connector = fittingConnector;
                    break;
                }
            }
            XYZ trayDirection;
            XYZ connectorDirection;
            trayDirection = (farConnector2.Origin - nearConnector2.Origin).Normalize();
            double angle;
            connectorDirection = connector.CoordinateSystem.BasisZ;
            // The angle runs from tray 2's direction to the reference connector's BasisZ about +Z
            // and is applied as it is; an exact 0 skips the rotation.
            angle = trayDirection.AngleOnPlaneTo(connectorDirection, XYZ.BasisZ);
            if (angle != 0.0)
            {
                Line geometryLine = Line.CreateUnbound((fitting.Location as LocationPoint).Point, XYZ.BasisZ);
                fitting.Location.Rotate(geometryLine, angle);
            }
            document.Regenerate();
        }
    }
}
