/*
 * Joins three cable trays at one point with a vertical tee fitting, which is a family instance
 * placed in the Revit document. The constructor finds each tray's connector nearest the point and
 * that tray's far-end connector. It rejects the trays if any near connector is missing or already
 * connected. Each of the four public Connect methods then picks a fitting type from the connector
 * geometry and places and rotates the fitting. It temporarily writes tray sizes through parameters
 * so the fitting sizes follow them, moves a tray into line where needed, links the connectors, and
 * writes the saved sizes back. The fitting, the fitting type and the connector fields are state
 * shared across these steps, and the steps read and overwrite it in a fixed order.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Structure;
using WelviVio.HVAC.PipeAutoConnect.Utils;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using PipeAutoConnect.CableTray;
using PipeAutoConnect.Fitting;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PipeConnectOperation.CableTrayConnect
{
	internal class VerticalCableTrayTeeConnector
	{
		/// <summary>
		/// All placement, parameter writes and regeneration go to this document, so the caller must
		/// already have an open transaction on it.
		/// </summary>
		private Document doc;
		private HYCableTray<CableTray> mainTray;
		private HYCableTray<CableTray> firstBranchTray;
		private HYCableTray<CableTray> secondBranchTray;
		private XYZ insertPoint;
		private VerticalCableTrayFittingTypeGroup fittingTypeGroup;
		private VerticalCableTrayFittingType fittingType;
		/// <summary>
		/// Near-end connectors of the three trays, the ones that face the joint. The Connect
		/// methods re-fetch some of them after a tray has been moved.
		/// </summary>
		private Connector mainConnector;
		private Connector firstBranchConnector;
		private Connector secondBranchConnector;
		/// <summary>
		/// Far-end connectors. The type choice compares their positions with the near ends to work
		/// out which way each tray runs away from the joint.
		/// </summary>
		private Connector mainOtherConnector;
		private Connector firstBranchOtherConnector;
		private Connector secondBranchOtherConnector;
		/// <summary>
		/// Tee instance created by CreateFitting. It stays null until a Connect method runs.
		/// </summary>
		private FamilyInstance fitting;
		/// <summary>
		/// Throws through InitConnectors if any tray has no connector near the point, or if that
		/// connector is already connected. In that case no object is built.
		/// </summary>
		public VerticalCableTrayTeeConnector(Document document, HYCableTray<CableTray> mainCableTray, HYCableTray<CableTray> firstBranchCableTray, HYCableTray<CableTray> secondBranchCableTray, VerticalCableTrayFittingTypeGroup typeGroup, XYZ point)
		{
			// Undefined until a Connect method classifies the geometry. The Get…Type helpers also
			// return Undefined when no case matches.
			fittingType = VerticalCableTrayFittingType.Undefined;
			doc = document;
			mainTray = mainCableTray;
			firstBranchTray = firstBranchCableTray;
			secondBranchTray = secondBranchCableTray;
			fittingTypeGroup = typeGroup;
			insertPoint = point;
			InitConnectors(point);
		}
		private void InitConnectors(XYZ point)
		{
			// Each tray offers the connector closest to the shared point. These become the ends
			// the fitting will join.
			mainConnector = mainTray.GetCloseConnector(point);
			firstBranchConnector = firstBranchTray.GetCloseConnector(point);
			secondBranchConnector = secondBranchTray.GetCloseConnector(point);
			// All three near ends must exist and be free. A connected end would mean the joint is
			// already occupied, so construction stops here with an exception.
			if (mainConnector == null || firstBranchConnector == null || secondBranchConnector == null || mainConnector.IsConnected || firstBranchConnector.IsConnected || secondBranchConnector.IsConnected)
			{
				throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(17620));
			}
			// The far end of each tray gives its running direction, which later type checks
			// compare against the near end.
			mainOtherConnector = Common.GetOtherConnector(mainTray, mainConnector);
			firstBranchOtherConnector = Common.GetOtherConnector(firstBranchTray, firstBranchConnector);
			secondBranchOtherConnector = Common.GetOtherConnector(secondBranchTray, secondBranchConnector);
		}
		/// <summary>
		/// Flow for the up/down and side tees. Choose the type, place and turn the fitting, and
		/// temporarily give the branches one reference size. Set the connector sizes and the
		/// fitting's elevation, slide the main tray under the fitting, connect, then write the
		/// saved sizes back.
		/// </summary>
		public bool ConnectVerticalTee()
		{
			fittingType = GetVerticalTeeType();
			FamilySymbol symbol = CableTrayFittingFamilies.GetCableTrayFittingSymbol(doc, fittingType, mainTray);
			fitting = CreateFitting(fittingType, symbol);
			RotateVerticalTee();
			HYCableTray<CableTray> referenceTray = null;
			// The entry at index 0 of this sorted pair serves as the size reference. The entry at
			// index 1 is the branch whose size is temporarily overwritten.
			HYCableTray<CableTray>[] sortedTrays = Common.GetTrayWidthSort(new HYCableTray<CableTray>[2]
			{
				firstBranchTray,
				secondBranchTray
			});
			referenceTray = sortedTrays[0];
			HYCableTray<CableTray> resizedTray = sortedTrays[1];
			// A value of 0.0 means the main tray was not resized. The restore at the end runs only
			// when this holds a saved width.
			double mainWidth = 0.0;
			double resizedWidth = resizedTray.CableTray.Width;
			double resizedHeight = resizedTray.CableTray.Height;
			// Both parameters receive the reference tray's Width and Height. Giving both branches
			// the same values lets the fitting's branch connectors take one size.
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(referenceTray.CableTray.Width);
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140121))).Set(referenceTray.CableTray.Height);
			// Only the plain up/down tees bring the main tray's Width in line with the reference.
			// The side tees keep the main width and size that connector separately in
			// SetTeeConnectorSizes.
			if (fittingType == VerticalCableTrayFittingType.VerticalDownTee || fittingType == VerticalCableTrayFittingType.VerticalUpTee)
			{
				if (mainTray.CableTray.Width != referenceTray.CableTray.Width)
				{
					mainWidth = mainTray.CableTray.Width;
					mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(referenceTray.CableTray.Width);
				}
			}
			// Regenerate so the new parameter values are applied before the fitting's connectors
			// are sized from them.
			doc.Regenerate();
			SetTeeConnectorSizes(fittingType, referenceTray);
			// The elevation comes from the second branch. It is the level element's parameter
			// value plus the tray's own parameter value, written to the fitting. For example, a
			// level value of 10.0 and a tray value of 2.5 give 12.5.
			ElementId levelId = secondBranchTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1114000))).AsElementId();
			double levelElevation = (doc.GetElementById(levelId) as Level).GetParameter(unchecked((BuiltInParameter)(-1007102))).AsDouble();
			double elevation = secondBranchTray.CableTray.get_Parameter(unchecked((BuiltInParameter)(-1114132))).AsDouble() + levelElevation;
			fitting.get_Parameter(unchecked((BuiltInParameter)(-1001364))).Set(elevation);
			// The reference width is the largest horizontal shift allowed when moving the main
			// tray under the fitting. A bigger gap throws.
			AlignMainTray(referenceTray.CableTray.Width);
			// If the main and first branch lines do not intersect, the main tray's end point
			// projected onto the second branch line stands in as the joint.
			XYZ intersection = mainTray.IntersectionPoint(firstBranchTray.CableTray);
			if (intersection == null)
			{
				intersection = secondBranchTray.GetLineProject(mainTray.EndXYZ);
			}
			// AlignMainTray may have moved the main tray and rebuilt its wrapper, so the near
			// connector is looked up again at the new position.
			mainConnector = mainTray.GetCloseConnector(intersection);
			ConnectFitting();
			Common.RefreshModel(doc, fitting);
			// Writes the saved Width and Height back through the same two parameters after the
			// fitting is connected. The tray then returns to its own size while staying linked.
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(resizedWidth);
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140121))).Set(resizedHeight);
			if (mainWidth != 0.0)
			{
				mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(mainWidth);
			}
			doc.Regenerate();
			return true;
		}
		/// <summary>
		/// The corner tee needs one branch whose near connector faces along the main connector's
		/// BasisY; that branch is the aligned tray and the other is the side tray. The first branch
		/// is tried first. If neither matches, an exception is thrown.
		/// </summary>
		public bool ConnectVerticalCornerTee()
		{
			HYCableTray<CableTray> alignedTray = null;
			HYCableTray<CableTray> sideTray = null;
			Connector alignedConnector = null;
			Connector sideConnector = null;
			if (fittingTypeGroup == VerticalCableTrayFittingTypeGroup.VerticalCornerTee)
			{
				if (mainConnector.CoordinateSystem.BasisY.IsAlmostEqualTo(firstBranchConnector.CoordinateSystem.BasisZ, 0.01))
				{
					alignedTray = firstBranchTray;
					sideTray = secondBranchTray;
					alignedConnector = firstBranchConnector;
					sideConnector = secondBranchConnector;
				}
				else
				{
                    XYZ basisY = mainConnector.CoordinateSystem.BasisY;
                    XYZ basisZ = secondBranchConnector.CoordinateSystem.BasisZ;
					if (!basisY.IsAlmostEqualTo(basisZ, 0.01))
					{
						throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18264));
					}
					alignedTray = secondBranchTray;
					sideTray = firstBranchTray;
					alignedConnector = secondBranchConnector;
					sideConnector = firstBranchConnector;
				}
			}
			// Whether the tee goes up or down comes from the aligned branch. The A/B variant comes
			// from the angle between the aligned and side branches.
			fittingType = GetCornerTeeType(alignedConnector, sideConnector);
			FamilySymbol symbol = CableTrayFittingFamilies.GetCableTrayFittingSymbol(doc, fittingType, mainTray);
			fitting = CreateFitting(fittingType, symbol);
			RotateCornerTee(alignedConnector);
			// The main Width and side Height are saved and overwritten with the aligned tray's
			// values. They are restored unconditionally after connecting.
			double mainWidth = mainTray.CableTray.Width;
			double sideHeight = sideTray.CableTray.Height;
			mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(alignedTray.CableTray.Width);
			sideTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140121))).Set(alignedTray.CableTray.Height);
			doc.Regenerate();
			// Sizes the fitting's connectors and also writes the fitting's elevation, taken from
			// the second branch.
			SetCornerTeeConnectorSizes(fittingType, alignedTray, sideTray);
			AlignMainTray(alignedTray.CableTray.Width);
			XYZ intersection = mainTray.IntersectionPoint(firstBranchTray.CableTray);
			if (intersection == null)
			{
				intersection = secondBranchTray.GetLineProject(mainTray.EndXYZ);
			}
			mainConnector = mainTray.GetCloseConnector(intersection);
			ConnectFitting();
			doc.Regenerate();
			Common.RefreshModel(doc, fitting);
			mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(mainWidth);
			sideTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140121))).Set(sideHeight);
			doc.Regenerate();
			return true;
		}
		/// <summary>
		/// Same sizing and restore steps as ConnectVerticalTee. This path gives the fitting the
		/// extra quarter turn in RotateStraightTee and takes the elevation from the main tray. It
		/// does not move the main tray and links through ConnectFittingNormalized.
		/// </summary>
		public bool ConnectVerticalStraightTee()
		{
			fittingType = GetStraightTeeType();
			FamilySymbol symbol = CableTrayFittingFamilies.GetCableTrayFittingSymbol(doc, fittingType, mainTray);
			fitting = CreateFitting(fittingType, symbol);
			RotateStraightTee(fittingType);
			HYCableTray<CableTray> referenceTray = null;
			HYCableTray<CableTray>[] sortedTrays = Common.GetTrayWidthSort(new HYCableTray<CableTray>[2]
			{
				firstBranchTray,
				secondBranchTray
			});
			referenceTray = sortedTrays[0];
			HYCableTray<CableTray> resizedTray = sortedTrays[1];
			double mainWidth = 0.0;
			double resizedWidth = resizedTray.CableTray.Width;
			double resizedHeight = resizedTray.CableTray.Height;
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(referenceTray.CableTray.Width);
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140121))).Set(referenceTray.CableTray.Height);
			if (fittingType == VerticalCableTrayFittingType.VerticalDownTee || fittingType == VerticalCableTrayFittingType.VerticalUpTee)
			{
				if (mainTray.CableTray.Width != referenceTray.CableTray.Width)
				{
					mainWidth = mainTray.CableTray.Width;
					mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(referenceTray.CableTray.Width);
				}
			}
			doc.Regenerate();
			SetTeeConnectorSizes(fittingType, referenceTray);
			// The elevation here is the main tray's level value plus its own parameter value,
			// unlike ConnectVerticalTee, which reads the second branch.
			ElementId levelId = mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1114000))).AsElementId();
			double levelElevation = (doc.GetElementById(levelId) as Level).GetParameter(unchecked((BuiltInParameter)(-1007102))).AsDouble();
			double elevation = mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1114132))).AsDouble() + levelElevation;
			fitting.GetParameter(unchecked((BuiltInParameter)(-1001364))).Set(elevation);
			// Regenerate so the elevation change moves the fitting's connectors before they are
			// matched to trays.
			doc.Regenerate();
			XYZ intersection = mainTray.IntersectionPoint(firstBranchTray.CableTray);
			if (intersection == null)
			{
				intersection = secondBranchTray.GetLineProject(mainTray.EndXYZ);
			}
			mainConnector = mainTray.GetCloseConnector(intersection);
			ConnectFittingNormalized();
			Common.RefreshModel(doc, fitting);
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(resizedWidth);
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140121))).Set(resizedHeight);
			if (mainWidth != 0.0)
			{
				mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(mainWidth);
			}
			doc.Regenerate();
			return true;
		}
		/// <summary>
		/// The left/right tee leaves the main tray's size alone and moves the branch trays instead
		/// of the main tray. The main tray's Width is the largest shift allowed.
		/// </summary>
		public bool ConnectVerticalLeftRightTee()
		{
			fittingType = GetLeftRightTeeType();
			FamilySymbol symbol = CableTrayFittingFamilies.GetCableTrayFittingSymbol(doc, fittingType, mainTray);
			fitting = CreateFitting(fittingType, symbol);
			RotateLeftRightTee();
			HYCableTray<CableTray> referenceTray = null;
			HYCableTray<CableTray>[] sortedTrays = Common.GetTrayWidthSort(new HYCableTray<CableTray>[2]
			{
				firstBranchTray,
				secondBranchTray
			});
			referenceTray = sortedTrays[0];
			HYCableTray<CableTray> resizedTray = sortedTrays[1];
			double resizedWidth = resizedTray.CableTray.Width;
			double resizedHeight = resizedTray.CableTray.Height;
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(referenceTray.CableTray.Width);
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140121))).Set(referenceTray.CableTray.Height);
			doc.Regenerate();
			SetTeeConnectorSizes(fittingType, referenceTray);
			ElementId levelId = mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1114000))).AsElementId();
			double levelElevation = (doc.GetElementById(levelId) as Level).GetParameter(unchecked((BuiltInParameter)(-1007102))).AsDouble();
			double elevation = mainTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1114132))).AsDouble() + levelElevation;
			fitting.GetParameter(unchecked((BuiltInParameter)(-1001364))).Set(elevation);
			// Each free branch is slid horizontally under the fitting's vertical connector. The
			// branch wrappers may be rebuilt, so both branch connectors are looked up again
			// afterwards.
			AlignBranchTrays(firstBranchConnector, secondBranchConnector, fitting, mainTray.CableTray.Width);
			// The first branch's end point projected onto the main tray line marks the joint used
			// to pick the branches' near connectors.
			XYZ projection = mainTray.GetLineProject(firstBranchTray.EndXYZ);
			secondBranchConnector = secondBranchTray.GetCloseConnector(projection);
			firstBranchConnector = firstBranchTray.GetCloseConnector(projection);
			ConnectFittingNormalized();
			Common.RefreshModel(doc, fitting);
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140122))).Set(resizedWidth);
			resizedTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1140121))).Set(resizedHeight);
			doc.Regenerate();
			return true;
		}
		/// <summary>
		/// The tee counts as down when the main tray's far end is above the first branch's near
		/// end. For example, a far end at Z=10 against a branch end at Z=3 gives a down tee, and
		/// equal heights give an up tee.
		/// </summary>
		private VerticalCableTrayFittingType GetVerticalTeeType()
		{
			bool isDown = false;
			if (mainOtherConnector.Origin.Z > firstBranchConnector.Origin.Z)
			{
				isDown = true;
			}
			else
			{
				isDown = false;
			}
			return GetTeeTypeByGroup(isDown);
		}
		/// <summary>
		/// The VerticalTee group gives the up/down tee and the VerticalSideTee group gives the side
		/// variants. Any other group yields Undefined.
		/// </summary>
		private VerticalCableTrayFittingType GetTeeTypeByGroup(bool isDown)
		{
			VerticalCableTrayFittingType type = VerticalCableTrayFittingType.Undefined;
			if (fittingTypeGroup == VerticalCableTrayFittingTypeGroup.VerticalTee)
			{
				type = ((!isDown) ? VerticalCableTrayFittingType.VerticalUpTee : VerticalCableTrayFittingType.VerticalDownTee);
			}
			else if (VerticalCableTrayFittingTypeGroup.VerticalSideTee == fittingTypeGroup)
			{
				type = ((!isDown) ? VerticalCableTrayFittingType.VerticalUpSideTee : VerticalCableTrayFittingType.VerticalDownSideTee);
			}
			return type;
		}
		/// <summary>
		/// Turns the fitting about a vertical axis through its location. The first connector facing
		/// straight up or down then has its BasisY opposite the main connector's BasisY.
		/// </summary>
		private void RotateVerticalTee()
		{
			Transform coordinateSystem = mainConnector.CoordinateSystem;
			Connector verticalConnector = null;
			List<Connector> conduitFittingConnectors = RevitUtils.GetConduitFittingConnectors(fitting);
			// Only the first connector whose BasisZ is within 0.01 of +Z or -Z is used.
			foreach (Connector item in conduitFittingConnectors)
			{
				if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0), 0.01) || item.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, -1.0), 0.01))
				{
					verticalConnector = item;
					break;
				}
			}
			// AngleOnPlaneTo measures counter-clockwise about +Z in the range 0 to 2π. The
			// rotation therefore brings the connector's BasisY onto the target direction.
			double angle = verticalConnector.CoordinateSystem.BasisY.AngleOnPlaneTo(-coordinateSystem.BasisY, XYZ.BasisZ);
			if (angle != 0.0)
			{
				Line line = Line.CreateUnbound((fitting.Location as LocationPoint).Point, XYZ.BasisZ);
				fitting.Location.Rotate(line, angle);
			}
		}
		/// <summary>
		/// Slides the main tray horizontally, keeping its Z, so its near connector sits directly
		/// above or below the fitting's vertical connector. Only the first vertical connector found
		/// is considered, because every branch inside the check leaves the loop. If no connector is
		/// vertical, nothing moves.
		/// </summary>
		private void AlignMainTray(double maxDistance)
		{
			List<Connector> conduitFittingConnectors = RevitUtils.GetConduitFittingConnectors(fitting);
			foreach (Connector item in conduitFittingConnectors)
			{
				if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(XYZ.BasisZ, 0.01) || item.CoordinateSystem.BasisZ.IsAlmostEqualTo(-XYZ.BasisZ, 0.01))
				{
					// The offset ignores height. For example, a fitting connector at (5, 2, 0) and
					// a main connector at (4, 2, 8) give an offset of (1, 0, 0), length 1.
					XYZ offset = new XYZ(item.Origin.X, item.Origin.Y, mainConnector.Origin.Z) - mainConnector.Origin;
					double length = offset.GetLength();
					// An offset this small counts as already aligned, and the tray is left where
					// it is.
					if (length <= 1E-05)
					{
						break;
					}
					if (length <= maxDistance)
					{
						// The tray is moved only if its far end is free. A tray joined at the far
						// end, or an offset longer than maxDistance, raises the exception.
						if (!mainOtherConnector.IsConnected)
						{
							Element cableTray = mainTray.CableTray;
							Location location = cableTray.Location;
							XYZ translation = offset;
							location.Move(translation);
							// The wrapper is rebuilt from the moved element so that later geometry
							// queries use the new position.
							mainTray = new HYCableTray<CableTray>(mainTray.CableTray);
							break;
						}
						throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18264));
					}
					throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18264));
				}
			}
		}
		/// <summary>
		/// A fitting connector is paired with a branch when its BasisZ matches, within 0.01, the
		/// direction that branch runs from its near to its far end. The first branch is tested
		/// first, and every other fitting connector is joined to the main tray.
		/// </summary>
		private void ConnectFitting()
		{
			XYZ firstDirection = GetTrayDirection(doc, firstBranchTray, firstBranchConnector);
			XYZ secondDirection = GetTrayDirection(doc, secondBranchTray, secondBranchConnector);
			List<Connector> conduitFittingConnectors = RevitUtils.GetConduitFittingConnectors(fitting);
			foreach (Connector item in conduitFittingConnectors)
			{
				if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(firstDirection, 0.01))
				{
					firstBranchConnector.ConnectTo(item);
				}
				else if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(secondDirection, 0.01))
				{
					secondBranchConnector.ConnectTo(item);
				}
				else
				{
					mainConnector.ConnectTo(item);
				}
			}
		}
		/// <summary>
		/// Like GetVerticalTeeType, but it compares the main tray's far end with the aligned
		/// branch's near connector rather than the first branch's.
		/// </summary>
		private VerticalCableTrayFittingType GetCornerTeeType(Connector alignedConnector, Connector sideConnector)
		{
			bool isDown = false;
			if (mainOtherConnector.Origin.Z > alignedConnector.Origin.Z)
			{
				isDown = true;
			}
			else
			{
				isDown = false;
			}
			return GetCornerTeeTypeByAngle(alignedConnector, sideConnector, isDown);
		}
		/// <summary>
		/// The main direction runs from its near to its far connector. Opposite to the first
		/// branch's BasisY it gives a down tee, and equal gives an up tee. Any other direction
		/// leaves the type Undefined.
		/// </summary>
		private VerticalCableTrayFittingType GetStraightTeeType()
		{
			VerticalCableTrayFittingType type = VerticalCableTrayFittingType.Undefined;
			XYZ mainDirection = (mainOtherConnector.Origin - mainConnector.Origin).Normalize();
			if (mainDirection.IsAlmostEqualTo(-firstBranchConnector.CoordinateSystem.BasisY, 0.01))
			{
				type = VerticalCableTrayFittingType.VerticalDownTee;
			}
			else if (mainDirection.IsAlmostEqualTo(firstBranchConnector.CoordinateSystem.BasisY, 0.01))
			{
				type = VerticalCableTrayFittingType.VerticalUpTee;
			}
			return type;
		}
		/// <summary>
		/// First turns the fitting about +Z through its location, by the negated angle from the
		/// first branch's BasisY to the vertical connector's BasisY. Then it tips the fitting a
		/// quarter turn about a horizontal axis to stand it up or down. Types other than the
		/// up/down tees get no turn about Z and no tip.
		/// </summary>
		private void RotateStraightTee(VerticalCableTrayFittingType type)
		{
			XYZ origin = (fitting.Location as LocationPoint).Point;
			List<Connector> conduitFittingConnectors = RevitUtils.GetConduitFittingConnectors(fitting);
			Connector verticalConnector = null;
			foreach (Connector item in conduitFittingConnectors)
			{
				if (item.CoordinateSystem.BasisZ.Normalize().IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0), 0.01) || item.CoordinateSystem.BasisZ.Normalize().IsAlmostEqualTo(new XYZ(0.0, 0.0, -1.0), 0.01))
				{
					verticalConnector = item;
					break;
				}
			}
			double angle = 0.0;
			if (type == VerticalCableTrayFittingType.VerticalDownTee || type == VerticalCableTrayFittingType.VerticalUpTee)
			{
				angle = -firstBranchConnector.CoordinateSystem.BasisY.AngleOnPlaneTo(verticalConnector.CoordinateSystem.BasisY, XYZ.BasisZ);
			}
			if (angle != 0.0)
			{
				Line line = Line.CreateUnbound(origin, XYZ.BasisZ);
				fitting.Location.Rotate(line, angle);
			}
			// Regenerate so the connectors read next reflect the turn about Z.
			doc.Regenerate();
			List<Connector> rotatedConnectors = RevitUtils.GetConduitFittingConnectors(fitting);
			// With no break, the last connector facing up or down after the turn supplies the
			// BasisX used as the tilt axis.
			foreach (Connector rotatedItem in rotatedConnectors)
			{
				if (rotatedItem.CoordinateSystem.BasisZ.Normalize().IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0), 0.01) || rotatedItem.CoordinateSystem.BasisZ.Normalize().IsAlmostEqualTo(new XYZ(0.0, 0.0, -1.0), 0.01))
				{
					verticalConnector = rotatedItem;
				}
			}
			Line horizontalAxis = Line.CreateUnbound(origin, verticalConnector.CoordinateSystem.BasisX);
			// A down tee turns by +π/2 about that axis and an up tee by -π/2, measured through the
			// fitting origin read before the rotation.
			if (type == VerticalCableTrayFittingType.VerticalDownTee)
			{
				ElementTransformUtils.RotateElement(doc, fitting.Id, horizontalAxis, Math.PI / 2.0);
			}
			else if (type == VerticalCableTrayFittingType.VerticalUpTee)
			{
				ElementTransformUtils.RotateElement(doc, fitting.Id, horizontalAxis, -Math.PI / 2.0);
			}
		}
		/// <summary>
		/// Only a connector facing +Z is used here, not -Z. Its BasisY is turned about +Z to lie
		/// opposite the first branch's BasisY.
		/// </summary>
		private void RotateLeftRightTee()
		{
			Connector upConnector = null;
			List<Connector> conduitFittingConnectors = RevitUtils.GetConduitFittingConnectors(fitting);
			foreach (Connector item in conduitFittingConnectors)
			{
				if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0), 0.01))
				{
					upConnector = item;
					break;
				}
			}
			XYZ basisY = upConnector.CoordinateSystem.BasisY;
			XYZ targetDirection = -firstBranchConnector.CoordinateSystem.BasisY;
			double angle = basisY.AngleOnPlaneTo(targetDirection, XYZ.BasisZ);
			if (angle != 0.0)
			{
				Line line = Line.CreateUnbound((fitting.Location as LocationPoint).Point, XYZ.BasisZ);
				fitting.Location.Rotate(line, angle);
			}
		}
		/// <summary>
		/// The angle from the main direction to the reversed first-branch BasisY is taken about +Z.
		/// For example, a main tray running +X with branchDirection +Y gives π/2, a right tee.
		/// 4.71238898038469 is 3π/2, which gives a left tee. Any other angle, within 0.001, yields
		/// Undefined.
		/// </summary>
		private VerticalCableTrayFittingType GetLeftRightTeeType()
		{
			VerticalCableTrayFittingType type = VerticalCableTrayFittingType.Undefined;
			XYZ mainDirection = (mainOtherConnector.Origin - mainConnector.Origin).Normalize();
			XYZ branchDirection = -firstBranchConnector.CoordinateSystem.BasisY;
			double angle = mainDirection.AngleOnPlaneTo(branchDirection, XYZ.BasisZ);
			if (Math.Abs(Math.PI / 2.0 - angle) < 0.001)
			{
				type = VerticalCableTrayFittingType.VerticalRightTee;
			}
			else if (Math.Abs(4.71238898038469 - angle) < 0.001)
			{
				type = VerticalCableTrayFittingType.VerticalLeftTee;
			}
			return type;
		}
		/// <summary>
		/// Performs AlignMainTray's horizontal alignment for the two branches, each handled on its
		/// own if its near connector is still free. If the second branch is too far away, the
		/// exception comes after the first branch may already have moved.
		/// </summary>
		private void AlignBranchTrays(Connector firstConnector, Connector secondConnector, FamilyInstance teeFitting, double maxDistance)
		{
			Connector connector = null;
			List<Connector> conduitFittingConnectors = RevitUtils.GetConduitFittingConnectors(teeFitting);
			foreach (Connector item in conduitFittingConnectors)
			{
				if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0), 0.01) || item.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, -1.0), 0.01))
				{
					connector = item;
					break;
				}
			}
			// An already connected first branch is never moved, whatever its offset.
			if (!firstConnector.IsConnected)
			{
				XYZ firstOffset = new XYZ(connector.Origin.X, connector.Origin.Y, firstConnector.Origin.Z) - firstConnector.Origin;
				double firstLength = firstOffset.GetLength();
				if (firstLength <= 1E-05)
				{
					// If the first branch is already aligned, it stays in place and the second
					// branch is still checked.
				}
				else if (firstLength <= maxDistance)
				{
					Element cableTray = firstBranchTray.CableTray;
					Location location = cableTray.Location;
					XYZ translation = firstOffset;
					location.Move(translation);
					firstBranchTray = new HYCableTray<CableTray>(firstBranchTray.CableTray);
				}
				else
				{
					throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18264));
				}
			}
			if (!secondConnector.IsConnected)
			{
				XYZ secondOffset = new XYZ(connector.Origin.X, connector.Origin.Y, secondConnector.Origin.Z) - secondConnector.Origin;
				double secondLength = secondOffset.GetLength();
				// Returns here, leaving nothing after this step to run.
				if (secondLength <= 1E-05)
				{
					return;
				}
				if (secondLength <= maxDistance)
				{
					Element cableTray2 = secondBranchTray.CableTray;
					Location location2 = cableTray2.Location;
					XYZ translation = secondOffset;
					location2.Move(translation);
					secondBranchTray = new HYCableTray<CableTray>(secondBranchTray.CableTray);
				}
				else
				{
					throw new MyException(PU6ef3QPUnPwE1C0FA4.KT2qFEQKtZXZ0FfxgoW.uP5HJJSYA9(18264));
				}
			}
		}
		/// <summary>
		/// Same pairing rule as ConnectFitting. The extra Normalize leaves the unit vectors from
		/// GetTrayDirection unchanged.
		/// </summary>
		private void ConnectFittingNormalized()
		{
			List<Connector> conduitFittingConnectors = RevitUtils.GetConduitFittingConnectors(fitting);
			XYZ firstDirection = GetTrayDirection(doc, firstBranchTray, firstBranchConnector).Normalize();
			XYZ secondDirection = GetTrayDirection(doc, secondBranchTray, secondBranchConnector).Normalize();
			foreach (Connector item in conduitFittingConnectors)
			{
				if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(firstDirection, 0.01))
				{
					firstBranchConnector.ConnectTo(item);
				}
				else if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(secondDirection, 0.01))
				{
					secondBranchConnector.ConnectTo(item);
				}
				else
				{
					mainConnector.ConnectTo(item);
				}
			}
		}
		/// <summary>
		/// Returns the unit direction of the bound that ObmeMexEx.HYGetBound builds from the given
		/// connector's origin to the tray's other connector's origin.
		/// </summary>
		private XYZ GetTrayDirection(Document document, HYCableTray<CableTray> tray, Connector connector)
		{
			XYZ origin = Common.GetOtherConnector(tray, connector).Origin;
			return ObmeMexEx.HYGetBound(connector.Origin, origin).Direction.Normalize();
		}
		/// <summary>
		/// Sizes come from the classifier's role dictionary, taken as its first and last entries in
		/// enumeration order. Every type is first given the reference tray's size on the first
		/// entry. Types outside the three handled pairs get no size change, but the model is still
		/// regenerated.
		/// </summary>
		private void SetTeeConnectorSizes(VerticalCableTrayFittingType type, HYCableTray<CableTray> referenceTray)
		{
			if (type == VerticalCableTrayFittingType.VerticalDownTee || type == VerticalCableTrayFittingType.VerticalUpTee)
			{
				Dictionary<Connector, ConnectorRole> dictionary = VerticalFittingConnectorClassifier.GetConnectorRoles(type, fitting);
				dictionary.First().Key.Width = referenceTray.CableTray.Width;
				dictionary.First().Key.Height = referenceTray.CableTray.Height;
				// For the up/down tee only the Height of the last entry follows the main tray. Its
				// Width is left as the family sets it.
				dictionary.Last().Key.Height = mainTray.CableTray.Height;
			}
			else if (type == VerticalCableTrayFittingType.VerticalDownSideTee || type == VerticalCableTrayFittingType.VerticalUpSideTee)
			{
				Dictionary<Connector, ConnectorRole> dictionary2 = VerticalFittingConnectorClassifier.GetConnectorRoles(type, fitting);
				dictionary2.First().Key.Width = referenceTray.CableTray.Width;
				dictionary2.First().Key.Height = referenceTray.CableTray.Height;
				double width = mainTray.CableTray.Width;
				double height = mainTray.CableTray.Height;
				// The main connector's height is kept below the reference width. For example, a
				// reference width of 1.0 and a main height of 1.2 give 1.0 − 0.0328… ≈ 0.967.
				if (height >= referenceTray.CableTray.Width)
				{
					height = referenceTray.CableTray.Width - 0.03280839895013123;
				}
				dictionary2.Last().Key.Width = width;
				dictionary2.Last().Key.Height = height;
			}
			else if (type == VerticalCableTrayFittingType.VerticalRightTee || type == VerticalCableTrayFittingType.VerticalLeftTee)
			{
				Dictionary<Connector, ConnectorRole> dictionary3 = VerticalFittingConnectorClassifier.GetConnectorRoles(type, fitting);
				dictionary3.First().Key.Width = referenceTray.CableTray.Width;
				dictionary3.First().Key.Height = referenceTray.CableTray.Height;
				dictionary3.Last().Key.Width = mainTray.CableTray.Width;
				dictionary3.Last().Key.Height = mainTray.CableTray.Height;
			}
			doc.Regenerate();
		}
		/// <summary>
		/// Corner types set the first entry to the aligned tray's size, the second entry's Width to
		/// the side tray's width, and the third entry's Height to the main tray's height. The
		/// dictionary needs at least three entries.
		/// </summary>
		private void SetCornerTeeConnectorSizes(VerticalCableTrayFittingType type, HYCableTray<CableTray> alignedTray, HYCableTray<CableTray> sideTray)
		{
			if (type == VerticalCableTrayFittingType.VerticalDownCornerTeeA || type == VerticalCableTrayFittingType.VerticalDownCornerTeeB || type == VerticalCableTrayFittingType.VerticalUpCornerTeeA || type == VerticalCableTrayFittingType.VerticalUpCornerTeeB)
			{
				Dictionary<Connector, ConnectorRole> dictionary = VerticalFittingConnectorClassifier.GetConnectorRoles(type, fitting);
				dictionary.First().Key.Width = alignedTray.CableTray.Width;
				dictionary.First().Key.Height = alignedTray.CableTray.Height;
				double width = sideTray.CableTray.Width;
				double height = mainTray.CableTray.Height;
				// As in SetTeeConnectorSizes, the height is held just under the width. For
				// example, a side width of 0.5 and a main height of 0.5 give 0.5 − 0.0328….
				if (height >= width)
				{
					height = width - 0.03280839895013123;
				}
				dictionary.Keys.ToList()[1].Width = width;
				dictionary.Keys.ToList()[2].Height = height;
			}
			// Elevation is always taken from the second branch here, whichever tray is the aligned
			// one.
			ElementId levelId = secondBranchTray.CableTray.GetParameter(unchecked((BuiltInParameter)(-1114000))).AsElementId();
			double levelElevation = (doc.GetElementById(levelId) as Level).GetParameter(unchecked((BuiltInParameter)(-1007102))).AsDouble();
			double elevation = secondBranchTray.CableTray.get_Parameter(unchecked((BuiltInParameter)(-1114132))).AsDouble() + levelElevation;
			fitting.get_Parameter(unchecked((BuiltInParameter)(-1001364))).Set(elevation);
			doc.Regenerate();
		}
		/// <summary>
		/// The symbol is activated before placement and the instance is placed at the stored insert
		/// point, not at any recomputed intersection. Regenerating makes the new instance's
		/// connectors readable by the rotate steps.
		/// </summary>
		private FamilyInstance CreateFitting(VerticalCableTrayFittingType type, FamilySymbol symbol)
		{
			UnifiedModified.ActivateFamilySymbol(symbol);
			FamilyInstance result = doc.Create.NewFamilyInstance(insertPoint, symbol, StructuralType.NonStructural);
			doc.Regenerate();
			return result;
		}
		/// <summary>
		/// The angle is measured about +Z from the aligned branch's facing direction to the side
		/// branch's. About π/2 gives variant A and about 3π/2 gives variant B, each up or down by
		/// isDown. Anything else stays Undefined.
		/// </summary>
		private VerticalCableTrayFittingType GetCornerTeeTypeByAngle(Connector alignedConnector, Connector sideConnector, bool isDown)
		{
			VerticalCableTrayFittingType type = VerticalCableTrayFittingType.Undefined;
			XYZ alignedDirection = alignedConnector.CoordinateSystem.BasisZ;
			XYZ sideDirection = sideConnector.CoordinateSystem.BasisZ;
			double angle = alignedDirection.AngleOnPlaneTo(sideDirection, XYZ.BasisZ);
			if (Math.Abs(Math.PI / 2.0 - angle) < 0.001)
			{
				type = ((!isDown) ? VerticalCableTrayFittingType.VerticalUpCornerTeeA : VerticalCableTrayFittingType.VerticalDownCornerTeeA);
			}
			else if (Math.Abs(4.71238898038469 - angle) < 0.001)
			{
				type = ((!isDown) ? VerticalCableTrayFittingType.VerticalUpCornerTeeB : VerticalCableTrayFittingType.VerticalDownCornerTeeB);
			}
			return type;
		}
		/// <summary>
		/// Turns the fitting about a vertical axis through its location. The first up- or
		/// down-facing connector's BasisY then points opposite the aligned branch connector's
		/// BasisZ.
		/// </summary>
		private void RotateCornerTee(Connector alignedConnector)
		{
			Connector verticalConnector = null;
			List<Connector> conduitFittingConnectors = RevitUtils.GetConduitFittingConnectors(fitting);
			foreach (Connector item in conduitFittingConnectors)
			{
				if (item.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, 1.0), 0.01) || item.CoordinateSystem.BasisZ.IsAlmostEqualTo(new XYZ(0.0, 0.0, -1.0), 0.01))
				{
					verticalConnector = item;
					break;
				}
			}
			XYZ basisY = verticalConnector.CoordinateSystem.BasisY;
			XYZ targetDirection = -alignedConnector.CoordinateSystem.BasisZ;
			double angle = basisY.AngleOnPlaneTo(targetDirection, XYZ.BasisZ);
			if (angle != 0.0)
			{
				Line line = Line.CreateUnbound((fitting.Location as LocationPoint).Point, XYZ.BasisZ);
				fitting.Location.Rotate(line, angle);
			}
		}
	}
}
