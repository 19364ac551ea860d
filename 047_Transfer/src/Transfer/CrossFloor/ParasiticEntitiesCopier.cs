/*
 * Copies a hosted family instance into the destination view by moving it with a transform, finding
 * a matching host there, and placing a new instance on that host. CopyParasiticEntity resolves the
 * same-named symbol, then GetCopyHostElement looks for a destination host of the same class as the
 * original host. It also shifts the placement point onto that host. The instance is then created
 * in one transaction, either on the host element (wall and ceiling modes) or on a host face
 * reference (surface mode). The transform, mirror flag, tolerance and geometry options are set
 * once in the constructor and shared by every search.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Assist;
using WelviVio.Revit;
using WelviVio.Revit.RevitExtension;
using Transfer.Utils;
using Transfer.CommonUnit;

namespace Transfer.CrossFloor
{
	public class ParasiticEntitiesCopier
	{
		/// <summary>
		/// The document and source view come from the active UI document at construction, so the
		/// source elements must belong to that document. The destination view height is read once
		/// here and used by the level-range filter.
		/// </summary>
		public ParasiticEntitiesCopier(ExternalCommandData cmdData, View destinationView, Transform transform, bool mirrored, double tolerance)
		{
			this._cmdData = cmdData;
			this._doc = this._cmdData.Application.ActiveUIDocument.Document;
			this._oriView = this._cmdData.Application.ActiveUIDocument.ActiveView;
			this._destView = destinationView;
			this._viewHeight = Common.GetViewHeight(this._doc, this._destView);
			this._transform = transform;
			this._mirror = mirrored;
			this._tolerance = tolerance;
			// Non-visible objects and references are included because
			// FindParEntHostReference_ByNormal needs face references to place instances on faces.
			this._geometryOption = this._cmdData.Application.Application.Create.NewGeometryOptions();
			this._geometryOption.IncludeNonVisibleObjects = true;
			this._geometryOption.ComputeReferences = true;
			this._geometryOption.View = this._oriView;
		}

		/// <summary>
		/// Stops without creating anything if the family or a same-named symbol can't be found.
		/// </summary>
		public void CopyParasiticEntity(FamilyInstance parEnt, ParasiticEntitiesCopier.BaseOnType BaseOnType)
		{
			Family family_par = parEnt.Symbol.Family;
			if (family_par == null)
			{
				return;
			}
			FamilySymbol family_Symbol_temp = this.GetSymbol(parEnt, family_par);
			if (family_Symbol_temp == null)
			{
				return;
			}
			this.CopyParasiticEntity_DirectToNew(parEnt, family_Symbol_temp, this._transform, BaseOnType);
		}

		/// <summary>
		/// Returns the first symbol whose name matches the instance's symbol name, or null if none
		/// matches.
		/// </summary>
		private FamilySymbol GetSymbol(FamilyInstance instance, Family family)
		{
			FamilySymbol result = null;
			foreach (FamilySymbol familySymbol in family.GetSymbols())
			{
				if (instance.Symbol.Name.CompareTo(familySymbol.Name) == 0)
				{
					result = familySymbol;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Creates the copy, committing its transaction only on success. If no host is found, if
		/// creation throws, or if it yields null, nothing is committed and no error reaches the
		/// caller.
		/// </summary>
		private void CopyParasiticEntity_DirectToNew(FamilyInstance parEnt, FamilySymbol symbol, Transform transform, ParasiticEntitiesCopier.BaseOnType BaseOnType)
		{
			LocationPoint location = parEnt.Location as LocationPoint;
			XYZ point = Geometry.TransformPoint(location.Point, transform);
			XYZ xyz = new XYZ(point.X, point.Y, point.Z);
			// GetCopyHostElement may move xyz so it sits on the found host.
			Element copyHostElement = this.GetCopyHostElement(parEnt, transform, BaseOnType, ref xyz);
			if (copyHostElement == null)
			{
				return;
			}
			// Only the plan X and Y come from the host-adjusted point; Z stays at the transformed
			// height.
			XYZ entXY = new XYZ(xyz.X, xyz.Y, point.Z);
			Transaction transaction = new Transaction(this._doc);
			FamilyInstance familyInstance = null;
			transaction.Start("模型迁移创建新构件");
			try
			{
				// Hosted placement can leave the copy facing the wrong way, so
				// OptimizeMirrorOperation corrects it by mirroring. Surface mode instead sets the
				// direction explicitly from the transformed hand orientation.
				if (BaseOnType == ParasiticEntitiesCopier.BaseOnType.BASEON_WALL || BaseOnType == ParasiticEntitiesCopier.BaseOnType.BASEON_CEILING)
				{
					Geometry.RotateTo(XYZ.BasisY, location.Rotation, XYZ.BasisZ);
					symbol.ActivateFamilySymbol();
					FamilyInstance newParEnt = this._doc.Create.NewFamilyInstance(entXY, symbol, copyHostElement, parEnt.StructuralType);
					ParameterCopier.CopyParameters(parEnt, true, ref newParEnt);
					// The model is updated before reading the new instance's rotation and
					// orientation in OptimizeMirrorOperation.
					Common.UpdateModel(this._cmdData.Application.ActiveUIDocument, false);
					familyInstance = this.OptimizeMirrorOperation(newParEnt, parEnt);
				}
				else
				{
					// Hand × facing gives the normal of the face the original sits on, which is
					// transformed to find the matching face on the new host.
					XYZ hostNormal = parEnt.HandOrientation.CrossProduct(parEnt.FacingOrientation);
					hostNormal = Locator.GetNewDirection(hostNormal, transform);
					Reference reference = this.FindParEntHostReference_ByNormal(copyHostElement, xyz, hostNormal);
					XYZ newDirection = Locator.GetNewDirection(parEnt.HandOrientation, transform);
					symbol.ActivateFamilySymbol();
					familyInstance = this._cmdData.Application.ActiveUIDocument.Document.Create.NewFamilyInstance(reference, entXY, newDirection, symbol);
					ParameterCopier.CopyParameters(parEnt, true, ref familyInstance);
				}
			}
			catch (Exception)
			{
				if (transaction != null && transaction.HasStarted() && !transaction.HasEnded())
				{
					transaction.RollBack();
				}
				return;
			}
			if (familyInstance == null)
			{
				if (transaction != null && transaction.HasStarted() && !transaction.HasEnded())
				{
					transaction.RollBack();
				}
				return;
			}
			transaction.Commit();
		}

		/// <summary>
		/// Returns the reference of a planar face parallel to dirPer, in either direction, onto
		/// which the point projects. A face at zero distance wins at once. Otherwise the nearest
		/// face within _tolerance wins, and the result is null if none is that close. Only Solid
		/// objects at the top level of the geometry are searched.
		/// </summary>
		private Reference FindParEntHostReference_ByNormal(Element eHostEnt, XYZ entLocXY, XYZ dirPer)
		{
			IEnumerator<GeometryObject> enumerator = eHostEnt.get_Geometry(this._geometryOption).GetEnumerator();
			List<GeometryObject> list = new List<GeometryObject>();
			while (enumerator.MoveNext())
			{
				list.Add(enumerator.Current);
			}
			double nearestDistance = this._tolerance;
			Reference result = null;
			foreach (GeometryObject geometryObject in list)
			{
				Solid solid = geometryObject as Solid;
				if (solid != null)
				{
					foreach (Face face in solid.Faces)
					{
						if (!(face.GetType() != typeof(PlanarFace)))
						{
							PlanarFace planarFace = face as PlanarFace;
							IntersectionResult intersectionResult = planarFace.Project(entLocXY);
							if (intersectionResult != null && planarFace.Reference != null && (RevitElementExtension.FaceNormal(planarFace).IsAlmostEqualTo(dirPer) || RevitElementExtension.FaceNormal(planarFace).IsAlmostEqualTo(-dirPer)))
							{
								if (Geometry.IsEqual(intersectionResult.Distance, 0.0))
								{
									return planarFace.Reference;
								}
								if (Geometry.Lessthan_Or_Equal(intersectionResult.Distance, nearestDistance))
								{
									nearestDistance = intersectionResult.Distance;
									result = planarFace.Reference;
								}
							}
						}
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Works out how many mirrors the new instance needs. The expected rotation is the original
		/// rotation plus the turn from the original facing to the transformed facing, reversed by π
		/// when the transform mirrors. A mirroring transform starts with one facing flip. If the
		/// new rotation then matches within 0.0001, only the original's own mirrored state toggles
		/// the facing flip. Example: mirrored transform, unmirrored original, matching rotation:
		/// one facing-plane mirror. The same case with a mirrored original needs no mirror. If the
		/// rotation differs, a mirrored original gets a hand flip, and an unmirrored one gets both
		/// flips.
		/// </summary>
		private FamilyInstance OptimizeMirrorOperation(FamilyInstance parEntNew, FamilyInstance originalEnt)
		{
			LocationPoint location = parEntNew.Location as LocationPoint;
			LocationPoint location2 = originalEnt.Location as LocationPoint;
			XYZ start = Locator.GetNewDirection(originalEnt.FacingOrientation, this._transform).Normalize();
			double newRotation = location.Rotation;
			double expectedRotation = location2.Rotation;
			bool flipFacingPlane = false;
			bool flipHandPlane = false;
			if (this._mirror)
			{
				XYZ xyz = Geometry.RotateTo(start, Math.PI, XYZ.BasisZ);
				double angle = Geometry.getAngle(XYZ.Zero, xyz);
				double facingTurn = Geometry.BetweenTheAngles(Geometry.getAngle(XYZ.Zero, originalEnt.FacingOrientation), angle, true);
				expectedRotation = Geometry.formatAngle(expectedRotation + facingTurn);
				flipFacingPlane = !flipFacingPlane;
			}
			else
			{
				double angle2 = Geometry.getAngle(XYZ.Zero, start);
				double facingTurn = Geometry.BetweenTheAngles(Geometry.getAngle(XYZ.Zero, originalEnt.FacingOrientation), angle2, true);
				expectedRotation = Geometry.formatAngle(expectedRotation + facingTurn);
			}
			if (Geometry.Lessthan_Or_Equal(Math.Abs(newRotation - expectedRotation), 0.0001))
			{
				if (originalEnt.Mirrored)
				{
					flipFacingPlane = !flipFacingPlane;
				}
			}
			else if (originalEnt.Mirrored)
			{
				flipHandPlane = !flipHandPlane;
			}
			else
			{
				flipFacingPlane = !flipFacingPlane;
				flipHandPlane = !flipHandPlane;
			}
			FamilyInstance result = parEntNew;
			// For a double flip, the second mirror uses the instance returned by the first, since
			// its plane is computed from that instance's orientation.
			if (flipFacingPlane && flipHandPlane)
			{
				FamilyInstance familyInstance = this.MirrorParEnt(parEntNew, true);
				result = this.MirrorParEnt(familyInstance, false);
			}
			else if (flipFacingPlane)
			{
				result = this.MirrorParEnt(parEntNew, true);
			}
			else if (flipHandPlane)
			{
				result = this.MirrorParEnt(parEntNew, false);
			}
			return result;
		}

		/// <summary>
		/// When type is true, the plane's normal is the facing orientation. When it is false, the
		/// normal is the facing turned π/2 about Z. Both planes pass through the instance's
		/// location point.
		/// </summary>
		private FamilyInstance MirrorParEnt(FamilyInstance geom, bool type)
		{
			Plane mirror_Plane = null;
			if (type)
			{
				mirror_Plane = this.GetMirrorPlaneOfParasiticEntity(geom, 0.0);
			}
			else
			{
				mirror_Plane = this.GetMirrorPlaneOfParasiticEntity(geom, Math.PI / 2);
			}
			return MirrorOperater.MirrorParasiticElement(this._doc, geom, mirror_Plane, false, true);
		}

		/// <summary>
		/// Returns null when the instance has no facing orientation or is not point-located.
		/// </summary>
		private Plane GetMirrorPlaneOfParasiticEntity(FamilyInstance geom, double rAngle)
		{
			Plane result = null;
			XYZ facingOrientation = geom.FacingOrientation;
			if (facingOrientation == null)
			{
				return result;
			}
			LocationPoint locationPoint = geom.Location as LocationPoint;
			if (locationPoint == null)
			{
				return result;
			}
			XYZ point = locationPoint.Point;
			result = RevitVersionFuncs.CreatePlanByNormalAndOrigin(Geometry.RotateTo(facingOrientation, rAngle, XYZ.BasisZ), point);
			return result;
		}

		/// <summary>
		/// Leaves hostEntity untouched and returns false when the element is not a family instance
		/// or has no host.
		/// </summary>
		private bool getHostOfIncludedEntity(Element element, ref Element hostEntity)
		{
			Element element2 = null;
			FamilyInstance familyInstance = element as FamilyInstance;
			if (familyInstance != null)
			{
				element2 = familyInstance.Host;
			}
			if (element2 == null)
			{
				return false;
			}
			hostEntity = element2;
			return true;
		}

		private Element GetCopyHostElement(FamilyInstance oriHostEnt, Transform transform, ParasiticEntitiesCopier.BaseOnType parType, ref XYZ entLoc)
		{
			Element result = null;
			Element element = null;
			this.getHostOfIncludedEntity(oriHostEnt, ref element);
			if (element == null)
			{
				return result;
			}
			Element element2 = this.GetCopyHostElement(this._doc, element, oriHostEnt, transform, parType, ref entLoc);
			if (element2 != null)
			{
				result = element2;
			}
			return result;
		}

		/// <summary>
		/// The search method depends on the exact type of the original host's location. A curve
		/// location is transformed (honouring the mirror flag) and matched by curve distance. A
		/// point location is matched by point distance. Any other location is searched with a
		/// vertical line through entLoc. That last path never adjusts entLoc. Candidates must have
		/// the same runtime class as the original host.
		/// </summary>
		private Element GetCopyHostElement(Document doc, Element eHostEnt, Element eParEnt, Transform transform, ParasiticEntitiesCopier.BaseOnType parType, ref XYZ entLoc)
		{
			Element result = null;
			Location location = eHostEnt.Location;
			if (location.GetType() == typeof(LocationCurve))
			{
				FindCurveInfo newPosition = Locator.GetNewPosition((location as LocationCurve).Curve, transform, this._mirror);
				result = this.GetCopyHostElement(doc, eHostEnt.GetType(), newPosition, ref entLoc);
			}
			else if (location.GetType() == typeof(LocationPoint))
			{
				XYZ newPosition2 = Locator.GetNewPosition((location as LocationPoint).Point, transform);
				result = this.GetCopyHostElement(doc, eHostEnt.GetType(), newPosition2, ref entLoc);
			}
			else
			{
				Line hyGetUnBound = entLoc.HYGetUnBound(XYZ.BasisZ);
				result = this.GetCopyHostElement(doc, eHostEnt.GetType(), hyGetUnBound);
			}
			return result;
		}

		private Element GetCopyHostElement(Document doc, Type type, FindCurveInfo ciInfo, ref XYZ entLoc)
		{
			// Only elements of that class visible in the destination view are considered.
			IList<Element> list = new FilteredElementCollector(doc, this._destView.Id).OfClass(type).ToElements();
			List<Element> hostsInRange = new List<Element>();
			this.FilterBottomZRange_WARN(list, ref hostsInRange);
			return this.GetElement_ByCurveDistance(hostsInRange, ciInfo, ref entLoc);
		}

		private Element GetCopyHostElement(Document doc, Type type, XYZ ptInfo, ref XYZ entLoc)
		{
			IList<Element> list = new FilteredElementCollector(doc, this._destView.Id).OfClass(type).ToElements();
			List<Element> hostsInRange = new List<Element>();
			this.FilterBottomZRange_WARN(list, ref hostsInRange);
			return this.GetElement_ByPointDistance(hostsInRange, ptInfo, ref entLoc);
		}

		/// <summary>
		/// Keeps elements whose bounding box in the destination view overlaps the open band from
		/// the view's level elevation up by the view height. Example: elevation 10, height 12 gives
		/// a band of 10 to 22. A box from 8 to 10 only touches it and is dropped, while one from 9
		/// to 11 is kept.
		/// </summary>
		private void FilterBottomZRange_WARN(IList<Element> allFilterEles, ref List<Element> filterEles)
		{
			double elevation = this._destView.GenLevel.Elevation;
			double high = elevation + this._viewHeight;
			foreach (Element element in allFilterEles)
			{
				BoundingBoxXYZ boundingBox = element.get_BoundingBox(this._destView);
				if (!Geometry.Lessthan_Or_Equal(boundingBox.Max.Z, elevation) && !Geometry.Greaterthan_Or_Equal(boundingBox.Min.Z, high))
				{
					filterEles.Add(element);
				}
			}
		}

		private Element GetCopyHostElement(Document doc, Type type, Line line)
		{
			IList<Element> list = new FilteredElementCollector(doc, this._destView.Id).OfClass(type).ToElements();
			return this.GetHostElementFromFaces(list, line);
		}

		/// <summary>
		/// Returns the first element, in collector order, with an upward-facing planar face that
		/// the line overlaps, not the nearest one. There is no level-range filter on this path.
		/// </summary>
		private Element GetHostElementFromFaces(IList<Element> eles, Line line)
		{
			foreach (Element element in eles)
			{
				IEnumerator<GeometryObject> enumerator2 = element.get_Geometry(this._geometryOption).GetEnumerator();
				List<GeometryObject> list = new List<GeometryObject>();
				while (enumerator2.MoveNext())
				{
					list.Add(enumerator2.Current);
				}
				foreach (GeometryObject geometryObject in list)
				{
					Solid solid = geometryObject as Solid;
					if (solid != null)
					{
						foreach (Face face in solid.Faces)
						{
							if (!(face.GetType() != typeof(PlanarFace)))
							{
								PlanarFace planarFace = face as PlanarFace;
								IntersectionResultArray intersectionResultArray;
								if (planarFace.ComputeNormal(new UV(planarFace.Origin.X, planarFace.Origin.Y)).IsAlmostEqualTo(XYZ.BasisZ) && planarFace.Intersect(line, out intersectionResultArray) == SetComparisonResult.Overlap)
								{
									return element;
								}
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// An overlapping curve is returned at once, leaving entLoc unchanged. Otherwise the
		/// nearest parallel candidate within _tolerance is kept, with later equal distances winning
		/// ties. entLoc is then shifted by the offset between the transformed curve and that
		/// candidate.
		/// </summary>
		private Element GetElement_ByCurveDistance(IList<Element> eles, FindCurveInfo ciInfo, ref XYZ entLoc)
		{
			double nearestDistance = this._tolerance;
			Element result = null;
			FindCurveInfo findCurveInfo = null;
			foreach (Element element in eles)
			{
				LocationCurve locationCurve = element.Location as LocationCurve;
				if (locationCurve != null)
				{
					FindCurveInfo findCurveInfo2 = new FindCurveInfo(locationCurve.Curve);
					if (findCurveInfo2.IsOverlap(ciInfo, entLoc))
					{
						return element;
					}
					double distance = 0.0;
					if (findCurveInfo2.IsParallel2ndOverlap(ciInfo, entLoc, ref distance) && Geometry.Lessthan_Or_Equal(distance, nearestDistance))
					{
						nearestDistance = distance;
						findCurveInfo = findCurveInfo2;
						result = element;
					}
				}
			}
			if (result != null)
			{
				entLoc += ciInfo.GetOffset(findCurveInfo, entLoc);
			}
			return result;
		}

		/// <summary>
		/// An almost-equal point is returned at once with no shift. Otherwise the nearest point
		/// within _tolerance wins, measured in 3D, so Z differences count. Example: ptInfo
		/// (10,0,0), candidate (10.2,0,0), tolerance 0.5: the distance is 0.2, so entLoc moves by
		/// (0.2,0,0).
		/// </summary>
		private Element GetElement_ByPointDistance(IList<Element> eles, XYZ ptInfo, ref XYZ entLoc)
		{
			double nearestDistance = this._tolerance;
			Element result = null;
			XYZ nearestPoint = null;
			foreach (Element element in eles)
			{
				LocationPoint locationPoint = element.Location as LocationPoint;
				if (locationPoint != null)
				{
					double distance = locationPoint.Point.DistanceTo(ptInfo);
					if (locationPoint.Point.IsAlmostEqualTo(ptInfo))
					{
						return element;
					}
					if (Geometry.Lessthan_Or_Equal(distance, nearestDistance))
					{
						nearestDistance = distance;
						nearestPoint = locationPoint.Point;
						result = element;
					}
				}
			}
			if (result != null)
			{
				entLoc += nearestPoint - ptInfo;
			}
			return result;
		}

		private ExternalCommandData _cmdData;

		private Document _doc;

		private View _oriView;

		private View _destView;

		/// <summary>
		/// The -1 here is always replaced in the constructor by the destination view's height.
		/// </summary>
		private double _viewHeight = -1.0;

		/// <summary>
		/// Maximum distance accepted when matching host faces, curves or points.
		/// </summary>
		private double _tolerance;

		private Transform _transform;

		private bool _mirror;

		private Options _geometryOption;

		/// <summary>
		/// Chosen by the caller. The wall and ceiling modes place on the host element and correct
		/// by mirroring, while the surface mode places on a face reference.
		/// </summary>
		public enum BaseOnType
		{
			BASEON_WALL,
			BASEON_CEILING,
			BASEON_SURFACE
		}
	}
}
