/*
 * Static helpers and extension methods that wrap Revit API calls on a document, view, curve or
 * wall. They create model and detail lines, walls, ducts, pipes, grids, levels, text notes, 3D
 * views and structural loads, and they read or override per-view visibility and graphics. Most
 * members pass their arguments straight to one API call. The rest add lookups, such as taking the
 * first text note type or 3D view family type, convert millimetre inputs to Revit's internal feet
 * by dividing by 304.8, or resolve elements through linked documents. Only CreateModelLineBox
 * opens its own transaction, so the other document-changing helpers need the caller to have one
 * open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using System.IO;
using System.Runtime.CompilerServices;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using WelviVio.Revit;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.Events;

namespace WelviVio.Revit
{
	/// <summary>
	/// Extension methods, so callers write doc.CreatHYWall(...) or view.SetHYVisibility(...). Every
	/// member is marked NoInlining, so each call stays a real call to this class.
	/// </summary>
	public static class RevitDocumentExtension
	{
		/// <summary>
		/// 镜像指定图元
		/// </summary>
		/// <param name="inputPlan">对称平面</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void MirrorElements(Document inputDoc, ICollection<ElementId> inputElementId, Plane inputPlan, bool ifNonCopy)
		{
			// The flag is passed as the API's mirror-copies argument: true mirrors new copies and
			// leaves the originals, false moves the originals themselves to the mirrored position.
			ElementTransformUtils.MirrorElements(inputDoc, inputElementId, inputPlan, ifNonCopy);
		}

		/// <summary>
		/// 英文
		/// </summary>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetTextWidthFactory()
		{
			// Returns a fixed factor. No shown code derives it.
			return 0.59;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetFilledRegionTypeFillPattern(this FilledRegionType filledRegionType, ElementId elemId)
		{
			// Sets only the foreground pattern of the filled region type. The background pattern
			// is left as it was.
			filledRegionType.ForegroundPatternId = elemId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetVersionTextWidthFactory()
		{
			return 1.25;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Element GetElementById(this Document revitDocument, ElementId elementId)
		{
			// Returns null when the id matches no element in this document. Contains and the
			// reference helpers below depend on that null.
			return revitDocument.GetElement(elementId);
		}

		/// <summary>
		/// 在指定范围内创建二维参照平面
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ReferencePlane CreatReferencePlane2(this Document revitDoc, XYZ bubbleEnd, XYZ freeEnd, XYZ thirdPnt, View pView)
		{
			// The three points and the view go straight to the document's creation API. Which
			// region the plane is created in is left to that call.
			return revitDoc.Create.NewReferencePlane2(bubbleEnd, freeEnd, thirdPnt, pView);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetHYOutDoorAirPerPerson(this Zone zone)
		{
			// Stays 0 when the zone has no spaces or none of its entries is a Space, so 0 also
			// means nothing was found.
			double value = 0;
			SpaceSetIterator it = zone.Spaces.ForwardIterator();
			it.Reset();
			while (it.MoveNext())
			{
				Space space = it.Current as Space;
				if (space != null)
				{
					// Only the first Space found is read, and the loop stops there. Other spaces
					// in the zone, even with different values, do not affect the result.
					value = space.OutdoorAirPerPerson;
					break;
				}
			}
			return value;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Curve HYCreateEllipse(XYZ center, Double xRadius, Double yRadius, XYZ xAxis, XYZ yAxis, Double startParameter, Double endParameter)
		{
			// The start and end parameters are angles along the ellipse. A full ellipse runs from
			// 0 to 2π.
			return Ellipse.CreateCurve(center, xRadius, yRadius, xAxis, yAxis, startParameter, endParameter);
		}

		/// <summary>
		/// 设置该视图对象的可见性
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void HYSetVisibility(this View view, Category category, bool visible)
		{
			// The API takes a hidden flag, so visible=true becomes hidden=false.
			view.SetCategoryHidden(category.Id, !visible);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Group CreatHYGroup(this Document revitDocument, ElementSet elemSet)
		{
			// The API needs ids rather than elements, so each element's Id is copied into a new
			// list in set order.
			ICollection<ElementId> groupIds = new List<ElementId>();
			foreach (Element elem in elemSet)
			{
				groupIds.Add(elem.Id);
			}
			return revitDocument.Create.NewGroup(groupIds);
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Arc CreatHYArc(this Document revitDocument, XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
		{
			// Stays null if Arc.Create throws, so callers must treat a null return as failure. The
			// exception itself is discarded.
			Arc arc = null;
			try
			{
				arc = Arc.Create(center, radius, startAngle, endAngle, xAxis, yAxis);
			}
			catch (Exception ex)
			{
			}
			return arc;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Arc CreatHYArc(this Document revitDocument, Plane plane, double radius, double startAngle, double endAngle)
		{
			Arc arc = null;
			try
			{
				// The arc is built in the plane's own axes, with angles in radians measured from
				// the plane's X direction.
				arc = Arc.Create(plane, radius, startAngle, endAngle);
			}
			catch (Exception ex)
			{

			}
			return arc;
		}
		/// <summary>
		/// 起始点，结束点，弧线上任意一点
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Autodesk.Revit.DB.Arc CreatHYArc(this Document revitDocument, XYZ startPnt, XYZ endPnt, XYZ radianPnt)
		{
			// The arc starts at startPnt, ends at endPnt and passes through radianPnt. The
			// document argument is not used for the geometry.
			return Arc.Create(startPnt, endPnt, radianPnt);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Autodesk.Revit.DB.Arc CreatHYArc(this Autodesk.Revit.ApplicationServices.Application revitApp, XYZ startPnt, XYZ endPnt, XYZ radianPnt)
		{
			// Same construction as the Document overload, offered on the Application object for
			// callers without a document.
			return Arc.Create(startPnt, endPnt, radianPnt);
		}
		/// <summary>
		/// 创建详图线
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DetailCurve CreatHYDetailCurve(this Document revDoc, Curve curve)
		{
			// Always draws in the document's active view. Use the View overload to target another
			// view.
			return revDoc.Create.NewDetailCurve(revDoc.ActiveView, curve);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DetailCurve CreatHYDetailCurve(this Document revDoc, View view, Curve curve)
		{
			return revDoc.Create.NewDetailCurve(view, curve);
		}
		/// <summary>
		/// 创建模次线
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ModelCurve CreatVelnoZaCurve(this Document revDoc, Curve curve)
		{
			// Uses the active view's sketch plane, so that view must have one, and the curve has
			// to lie in that plane.
			return revDoc.Create.NewModelCurve(curve, revDoc.ActiveView.SketchPlane);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ModelLine CreatVelnoZaLine(this Document revDoc, XYZ sPnt, XYZ ePnt)
		{
			// With bound set to true, ePnt is the end point rather than a direction.
			Autodesk.Revit.DB.Line line = revDoc.CreatObmeMex(sPnt, ePnt, true);
			// The sketch plane has normal X and passes through the start point, so the model line
			// fits it only when both points share the same X.
			Plane geomPlane = Plane.CreateByNormalAndOrigin(new XYZ(1, 0, 0), sPnt);
			SketchPlane skplane = SketchPlane.Create(revDoc, geomPlane);
			return revDoc.Create.NewModelCurve(line, skplane) as ModelLine;
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ICollection<ElementId> DeleteElement(this Document revitDocument, Element elem)
		{
			// Deleting an element also deletes its dependents. The returned collection holds every
			// id removed.
			return revitDocument.Delete(elem.Id);
		}
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Wall CreatHYWall(this Document revitDocument, Curve curve, WallType wallType, Level level, double height, double offset, bool flip, bool structural)
		{
			// Height and offset are in internal feet. The flip and structural flags go straight to
			// Wall.Create.
			return Wall.Create(revitDocument, curve, wallType.Id, level.Id, height, offset, flip, structural);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Duct CreateHYDuct(this Document document, Connector startConnector, Connector endConnector, DuctType ductType, ElementId levelId)
		{
			// The duct connects the two existing connectors. Its system type comes from them
			// rather than being passed in.
			return Duct.Create(document, ductType.Id, levelId, startConnector, endConnector);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Duct CreateHYDuct(this Document document, XYZ endPoint, Connector startConnector, DuctType ductType, ElementId levelId)
		{
			// The duct starts at the connector and ends at a free point.
			return Duct.Create(document, ductType.Id, levelId, startConnector, endPoint);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Duct CreateHYDuct(this Document document, XYZ startPoint, XYZ endPoint, ElementId systemTypeId, DuctType ductType, ElementId levelId)
		{
			// Free-standing duct between two points, with the system type given explicitly.
			return Duct.Create(document, systemTypeId, ductType.Id, levelId, startPoint, endPoint);
		}
		/// <summary>
		/// 创建管线
		/// </summary>
		/// <param name="diameter">单位为mm</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Pipe CreatHYPipe(this Document revitDocument, PipingSystemType pipingSystemType, PipeType pipeType, Level level, XYZ start, XYZ end, double diameter)
		{
			// The pipe is created first, then resized. The diameter is not part of Pipe.Create.
			Pipe pipe = Pipe.Create(revitDocument, pipingSystemType.Id, pipeType.Id, level.Id, start, end);
			Parameter parameter = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
			// The input is in millimetres and Revit stores feet. For example, 100 mm becomes 100 /
			// 304.8 ≈ 0.328 ft.
			parameter.Set(diameter / 304.8);
			// Regenerating makes the new diameter show in the pipe's geometry and connectors
			// before the caller reads them.
			revitDocument.Regenerate();
			return pipe;
		}
		/// <summary>
		/// 创建管线
		/// </summary>
		/// <param name="diameter">单位为mm</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Pipe CreatHYPipe(this Document revitDocument, PipeType pipeType, Level level, Connector conn, XYZ end, double diameter)
		{
			// The start is taken from the connector. The system type comes from that connection,
			// so no system type is passed.
			Pipe pipe = Pipe.Create(revitDocument, pipeType.Id, level.Id, conn, end);
			Parameter parameter = pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM);
			// Same millimetre-to-feet conversion as the other overload.
			parameter.Set(diameter / 304.8);
			revitDocument.Regenerate();
			return pipe;
		}

		/// <summary>
		/// Returns the first pipe whose inner diameter equals 920.0 and whose
		/// nominal diameter text is not "300". Otherwise it returns null. The inner diameter is
		/// compared in internal units as a number.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Pipe CopyPipe(Document document)
		{
			// Candidates come from a class-based lookup. The loop below still rechecks each entry
			// for null and for being a Pipe.
			List<Element> pipeList = HYElementFilter.GetElementByClass(typeof(Pipe), document);
			Pipe p = null;
			foreach (Element elem in pipeList)
			{
				if (elem != null && elem is Pipe)
				{
					// Exact floating-point equality is used, so a value that differs only by
					// rounding does not match.
					if ((elem as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_INNER_DIAM_PARAM).AsDouble() == 920.0 &&
						(elem as Pipe).get_Parameter(BuiltInParameter.RBS_PIPE_NOMINAL_DIAMETER_PARAM).AsValueString() != "300")
					{
						p = (Pipe)elem;
						break;
					}
				}
			}
			return p;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static View3D CreatBraleZa3D(this Document doc, XYZ viewDirection)
		{
			View3D view = doc.ActiveView as View3D;
			XYZ upDirection = new XYZ(0, 0, 0);
			FilteredElementCollector viewFamilyCollector = new FilteredElementCollector(doc);
			viewFamilyCollector.OfClass(typeof(ViewFamilyType));
			// Keeps only view family types whose family is ThreeDimensional. The anonymous wrapper
			// adds nothing beyond the cast.
			IEnumerable<ViewFamilyType> viewFamilyEnumerator = viewFamilyCollector.Select(n => new { elem = n, type = n as ViewFamilyType })
				.Where(n => n.type.ViewFamily == ViewFamily.ThreeDimensional).Select(n => n.type);
			ElementId viewFamilyTypeId = null;

			if (viewFamilyEnumerator.Count() > 0)
			{
				// Takes the first 3D view family type in collector order. Later ones are ignored.
				viewFamilyTypeId = viewFamilyEnumerator.First().Id;
			}
			view = View3D.CreateIsometric(doc, viewFamilyTypeId);
			if (view != null)
			{
				XYZ startDirection = new XYZ(0, 1, 1);
				XYZ endDirection1 = new XYZ(0, 1, -1);
				// The constructor takes eye, up and forward in that order. Here the eye is the
				// origin, the up direction is (0,1,1) and the forward direction is (0,1,-1). Their
				// dot product is 0+1−1 = 0, which keeps the two perpendicular as the API requires.
				ViewOrientation3D orientation = new ViewOrientation3D(upDirection, startDirection, endDirection1);
				view.SetOrientation(orientation);
			}
			return view;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static View3D CreatHYSubView3D(this Document doc, XYZ viewDirection, XYZ eye)
		{
			View3D view = doc.ActiveView as View3D;
			FilteredElementCollector viewFamilyCollector = new FilteredElementCollector(doc);
			viewFamilyCollector.OfClass(typeof(ViewFamilyType));

			IEnumerable<ViewFamilyType> viewFamilyEnumerator = viewFamilyCollector.Select(n => new { elem = n, type = n as ViewFamilyType })
				.Where(n => n.type.ViewFamily == ViewFamily.ThreeDimensional).Select(n => n.type);
			ElementId viewFamilyTypeId = null;

			if (viewFamilyEnumerator.Count() > 0)
			{
				viewFamilyTypeId = viewFamilyEnumerator.First().Id;
			}
			// Each call adds a new isometric view to the document. The active view read above is
			// replaced by this new one.
			view = View3D.CreateIsometric(doc, viewFamilyTypeId);

			if (view != null)
			{
				XYZ startDirection = new XYZ(-1, 1, Math.Sqrt(2));
				XYZ endDirection1 = new XYZ(-1, 1, -Math.Sqrt(2));
				// The eye comes from the caller. Up (-1,1,√2) and forward (-1,1,−√2) have a dot
				// product of 1+1−2 = 0, so they are perpendicular. The view looks down toward +Y
				// and −X.
				ViewOrientation3D orientation = new ViewOrientation3D(eye, startDirection, endDirection1);
				view.SetOrientation(orientation);
			}
			return view;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static View3D CreatBraleZa3DSystem(this Document doc, XYZ viewDirection, XYZ eye)
		{
			View3D view = doc.ActiveView as View3D;
			FilteredElementCollector viewFamilyCollector = new FilteredElementCollector(doc);
			viewFamilyCollector.OfClass(typeof(ViewFamilyType));
			IEnumerable<ViewFamilyType> viewFamilyEnumerator = viewFamilyCollector.Select(n => new { elem = n, type = n as ViewFamilyType })
				.Where(n => n.type.ViewFamily == ViewFamily.ThreeDimensional).Select(n => n.type);
			ElementId viewFamilyTypeId = null;

			if (viewFamilyEnumerator.Count() > 0)
			{
				viewFamilyTypeId = viewFamilyEnumerator.First().Id;
			}
			view = View3D.CreateIsometric(doc, viewFamilyTypeId);

			if (view != null)
			{
				XYZ startDirection = new XYZ(-1, 1, 2);
				XYZ endDirection1 = new XYZ(-1, 1, -1);
				// Up (-1,1,2) and forward (-1,1,-1) also have a dot product of 1+1−2 = 0. The
				// forward vector is steeper than in CreatHYSubView3D.
				ViewOrientation3D orientation = new ViewOrientation3D(eye, startDirection, endDirection1);
				view.SetOrientation(orientation);
			}
			return view;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void HYSaveOrientationAndLock(this View3D view3D)
		{
			// Saves the current orientation and locks the view so it can no longer be orbited.
			view3D.SaveOrientationAndLock();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetHYSectionBox(this View3D view3D, BoundingBoxXYZ boundingBox)
		{
			// The box is given in the view's model coordinates and replaces any section box the
			// view already has.
			view3D.SetSectionBox(boundingBox);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Autodesk.Revit.DB.Line CreatObmeMex(this Document doc, XYZ point, XYZ endOrDirection, bool bound = true)
		{
			Autodesk.Revit.DB.Line line = null;
			// With bound true, the second point is an end point. Otherwise it is a direction, and
			// the line is infinite.
			if (bound)
			{
				line = Autodesk.Revit.DB.Line.CreateBound(point, endOrDirection);
			}
			else
			{
				line = Autodesk.Revit.DB.Line.CreateUnbound(point, endOrDirection);
			}
			return line;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Autodesk.Revit.DB.Line CreatObmeMex(this Autodesk.Revit.ApplicationServices.Application revitApp, XYZ point, XYZ endOrDirection, bool bound)
		{
			Autodesk.Revit.DB.Line line = null;
			if (bound)
			{
				// Same rule as the Document overload, but here the caller must always pass bound
				// explicitly.
				line = Autodesk.Revit.DB.Line.CreateBound(point, endOrDirection);
			}
			else
			{
				line = Autodesk.Revit.DB.Line.CreateUnbound(point, endOrDirection);
			}
			return line;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ GetHYEndPoint(this Autodesk.Revit.DB.Curve curve, int index)
		{
			// The index selects the end: 0 is the start and 1 is the end. Other values are
			// rejected by the API.
			return curve.GetEndPoint(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetHYEndParameter(this Autodesk.Revit.DB.Curve curve, int index)
		{
			// Returns the raw curve parameter at that end, not a normalized 0 to 1 value.
			return curve.GetEndParameter(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Reference GetHYEndPointReference(this Autodesk.Revit.DB.Curve curve, int index)
		{
			// Gives a reference to the curve's end point that can be used for dimensions or
			// alignment.
			return curve.GetEndPointReference(index);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static SketchPlane CreatHYSketchPlane(this Document doc, Plane plane)
		{
			// Every call creates a new sketch plane element, even for a plane already in use.
			return SketchPlane.Create(doc, plane);
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetHYProjColorOverrideByElement(this View view, ICollection<ElementId> ids, Color color)
		{
			// One settings object carries the same colour for surface background, surface
			// foreground and projection lines, and it is applied to every id.
			OverrideGraphicSettings ogs = new OverrideGraphicSettings();
			ogs.SetSurfaceBackgroundPatternColor(color);
			ogs.SetSurfaceForegroundPatternColor(color);
			ogs.SetProjectionLineColor(color);

			foreach (ElementId id in ids)
			{
				// SetElementOverrides replaces the element's whole override set in this view.
				// Calling this method and then the line-weight method therefore keeps only the
				// weight.
				view.SetElementOverrides(id, ogs);
			}
		}





		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void HYRotateElements(this Document doc, ICollection<ElementId> elementsToRotate, Autodesk.Revit.DB.Line axis, double angle)
		{
			// The angle is in radians, and the line is the rotation axis. The elements turn about
			// it in place.
			ElementTransformUtils.RotateElements(doc, elementsToRotate, axis, angle);
		}






		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetHYVisibility(this Document doc, Category cate, bool bVisible)
		{
			// Works on the document's active view, with the same visible-to-hidden inversion as
			// the View overloads.
			doc.ActiveView.SetCategoryHidden(cate.Id, !bVisible);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool GetHYVisibility(this Document doc, Category cate)
		{
			// Inverts the hidden flag, so true means the category is shown in the active view.
			return !doc.ActiveView.GetCategoryHidden(cate.Id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetHYVisibility(this View view, Category category, bool visible)
		{
			view.SetCategoryHidden(category.Id, !visible);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool GetHYVisibility(this View view, Category category)
		{
			// Same check as above, but for an explicit view.
			return !view.GetCategoryHidden(category.Id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetHYProjLineWeightOverrideByElement(this View view, ICollection<ElementId> ids, int weight)
		{
			OverrideGraphicSettings ogs = new OverrideGraphicSettings();
			// Only the projection line weight is set. Because the whole override set is replaced,
			// any colour or pattern overrides on these elements are cleared.
			ogs.SetProjectionLineWeight(weight);
			foreach (ElementId id in ids)
			{
				view.SetElementOverrides(id, ogs);
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetHYProjLinePatternOverrideByElement(this View view, ICollection<ElementId> ids, LinePatternElement linePattern)
		{
			OverrideGraphicSettings ogs = new OverrideGraphicSettings();
			// Takes the pattern element's id. A null linePattern throws before any element is
			// changed.
			ogs.SetProjectionLinePatternId(linePattern.Id);
			foreach (ElementId id in ids)
			{
				view.SetElementOverrides(id, ogs);
			}
		}



		/// <summary>
		/// 能量分析
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool EnergyAnalysis(this Document doc)
		{
			// An energy model is built only when the document has at least one MEP space.
			// Otherwise nothing is created and false is returned.
			if (HYElementFilter.GetElementByCategory(doc, BuiltInCategory.OST_MEPSpaces).Count != 0)
			{
				EnergyAnalysisDetailModelOptions options = new EnergyAnalysisDetailModelOptions();
				// Requests the Final tier before creation. The created model is not returned, so
				// callers only learn whether it was attempted.
				options.Tier = EnergyAnalysisDetailModelTier.Final;
				EnergyAnalysisDetailModel emodel = EnergyAnalysisDetailModel.Create(doc, options);
				return true;
			}
			return false;
		}


		/// <summary>
		///  创建文字
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TextNote GetTextNode(this Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText)
		{
			// Takes the first TextNoteType the collector yields, whatever its size or font.
			TextNoteType tnt = null;
			FilteredElementCollector textFilteredElementCollector = new FilteredElementCollector(doc);
			textFilteredElementCollector.OfClass(typeof(TextNoteType));
			FilteredElementIterator textFilteredElementIterator = textFilteredElementCollector.GetElementIterator();
			textFilteredElementIterator.Reset();
			while (textFilteredElementIterator.MoveNext())
			{
				TextNoteType textNoteType = textFilteredElementIterator.Current as TextNoteType;
				if (textNoteType != null)
				{
					tnt = textNoteType;
					break;
				}
			}
			XYZ xyz = view.RightDirection;
			XYZ xyz1 = view.ViewDirection;
			// The rotation is the angle from the view's right direction to baseVec, measured about
			// the view direction. The text follows baseVec as seen in this view, not in world
			// axes.
			double sAngle = xyz.AngleOnPlaneTo(baseVec, xyz1);
			TextNoteOptions textNoteOptions1 = new TextNoteOptions();
			textNoteOptions1.Rotation = sAngle;
			// With neither the right nor the center flag set the text aligns left. Right wins over
			// center when both are set. Unlike the other overloads, no flags gives Left here.
			if ((textAlign & (TextAlignFlags.TEF_ALIGN_RIGHT | TextAlignFlags.TEF_ALIGN_CENTER)) == 0)
			{
				textNoteOptions1.HorizontalAlignment = HorizontalTextAlignment.Left;
			}
			else if ((TextAlignFlags.TEF_ALIGN_RIGHT & textAlign) == TextAlignFlags.TEF_ALIGN_RIGHT)
			{
				textNoteOptions1.HorizontalAlignment = HorizontalTextAlignment.Right;
			}
			else
			{
				textNoteOptions1.HorizontalAlignment = HorizontalTextAlignment.Center;
			}
			textNoteOptions1.TypeId = tnt.Id;
			return TextNote.Create(doc, view.Id, origin, lineWidth, strText, textNoteOptions1);
		}



		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TextNote GetTextNode(this Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText, TextNoteType tnt)
		{
			// The rotation is measured from world X about world Z. This fits plan-like views and
			// ignores the view's own axes.
			double sAngle = XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ);
			TextNoteOptions textNoteOptions1 = new TextNoteOptions();
			textNoteOptions1.Rotation = sAngle;
			// Left wins over right, and right wins over center. With no alignment flags this
			// overload gives Center.
			if (((TextAlignFlags.TEF_ALIGN_LEFT & textAlign) == TextAlignFlags.TEF_ALIGN_LEFT))
			{
				textNoteOptions1.HorizontalAlignment = HorizontalTextAlignment.Left;
			}
			else if ((TextAlignFlags.TEF_ALIGN_RIGHT & textAlign) == TextAlignFlags.TEF_ALIGN_RIGHT)
			{
				textNoteOptions1.HorizontalAlignment = HorizontalTextAlignment.Right;
			}
			else
			{
				textNoteOptions1.HorizontalAlignment = HorizontalTextAlignment.Center;
			}
			// Uses the type the caller passes instead of searching for one.
			textNoteOptions1.TypeId = tnt.Id;
			return TextNote.Create(doc, view.Id, origin, lineWidth, strText, textNoteOptions1);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TextNote GetTextNode(this Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, string strText, double width)
		{
			TextNoteType tnt = null;
			FilteredElementCollector textFilteredElementCollector = new FilteredElementCollector(doc);
			textFilteredElementCollector.OfClass(typeof(TextNoteType));
			FilteredElementIterator textFilteredElementIterator = textFilteredElementCollector.GetElementIterator();
			textFilteredElementIterator.Reset();
			while (textFilteredElementIterator.MoveNext())
			{
				TextNoteType textNoteType = textFilteredElementIterator.Current as TextNoteType;
				if (textNoteType != null)
				{
					tnt = textNoteType;
					break;
				}
			}

			// Same world-axis rotation as the overload above.
			double sAngle = XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ);
			TextNoteOptions textNoteOptions = new TextNoteOptions();
			textNoteOptions.Rotation = sAngle;
			if (((TextAlignFlags.TEF_ALIGN_LEFT & textAlign) == TextAlignFlags.TEF_ALIGN_LEFT))
			{
				textNoteOptions.HorizontalAlignment = HorizontalTextAlignment.Left;
			}
			else if ((TextAlignFlags.TEF_ALIGN_RIGHT & textAlign) == TextAlignFlags.TEF_ALIGN_RIGHT)
			{
				textNoteOptions.HorizontalAlignment = HorizontalTextAlignment.Right;
			}
			else
			{
				textNoteOptions.HorizontalAlignment = HorizontalTextAlignment.Center;
			}

			textNoteOptions.TypeId = tnt.Id;
			TextNote textNote = TextNote.Create(doc, view.Id, origin, lineWidth, strText, textNoteOptions);
			// Applied after creation. The width is in millimetres, so 50 mm becomes 50 / 304.8 ≈
			// 0.164 ft.
			textNote.Width = width / 304.8;
			return textNote;
		}

		/// <param name="textHeight">字体大小，单位为mm</param>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TextNoteType GetTextNoteType(this Document document, double textHeight, double widthFactor, string fontName)
		{
			// The type name is built from height and font. For example, 3.5 and "Arial" give
			// "3.5mm Arial". ToString follows the current culture, so the decimal separator can
			// differ between machines.
			string name = textHeight.ToString() + "mm " + fontName;
			TextNoteType tnt = null;
			FilteredElementCollector collector = new FilteredElementCollector(document);
			collector.OfClass(typeof(TextNoteType));
			FilteredElementIterator it = collector.GetElementIterator();
			it.Reset();
			TextNoteType firstType = null;
			while (it.MoveNext())
			{
				var t = it.Current as TextNoteType;
				if (t != null)
				{
					// Updated on every non-null type seen before a match, so after the loop it
					// holds the last type visited, not the first.
					firstType = t;
				}
				if (t.Name == name)
				{
					tnt = t;
					break;
				}
			}
			if (tnt == null && firstType != null)
			{
				// When no type has that name, the last visited type is duplicated under the new
				// name. That new type is then adjusted below.
				tnt = firstType.Duplicate(name) as TextNoteType;
			}
			if (tnt == null)
			{
				return null;
			}
			// These settings are written to the found type as well as a new one. An existing type
			// with this name is overwritten with the given width factor and font. The height is
			// converted from millimetres to feet.
			tnt.get_Parameter(BuiltInParameter.TEXT_SIZE).Set(textHeight / 304.8);
			tnt.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).Set(widthFactor);
			tnt.get_Parameter(BuiltInParameter.TEXT_BACKGROUND).Set(0);
			tnt.get_Parameter(BuiltInParameter.LEADER_OFFSET_SHEET).Set(1);
			tnt.get_Parameter(BuiltInParameter.TEXT_FONT).Set(fontName);
			return tnt;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TextNote GetTextNode(this Document doc, View view, XYZ origin, XYZ baseVec, XYZ upVec, double lineWidth, TextAlignFlags textAlign, TextNoteLeaderTypes leaderType, TextNoteLeaderStyles leaderStyle, XYZ leaderEnd, XYZ leaderElbow, string strText)
		{
			TextNoteType tnt = null;
			FilteredElementCollector textFilteredElementCollector = new FilteredElementCollector(doc);
			textFilteredElementCollector.OfClass(typeof(TextNoteType));
			FilteredElementIterator textFilteredElementIterator = textFilteredElementCollector.GetElementIterator();
			textFilteredElementIterator.Reset();
			while (textFilteredElementIterator.MoveNext())
			{
				TextNoteType textNoteType = textFilteredElementIterator.Current as TextNoteType;
				if (textNoteType != null)
				{
					tnt = textNoteType;
					break;
				}
			}

			double sAngle = XYZ.BasisX.AngleOnPlaneTo(baseVec, XYZ.BasisZ);
			TextNoteOptions textNoteOptions = new TextNoteOptions();
			textNoteOptions.Rotation = sAngle;
			if (((TextAlignFlags.TEF_ALIGN_LEFT & textAlign) == TextAlignFlags.TEF_ALIGN_LEFT))
			{
				textNoteOptions.HorizontalAlignment = HorizontalTextAlignment.Left;
			}
			else if ((TextAlignFlags.TEF_ALIGN_RIGHT & textAlign) == TextAlignFlags.TEF_ALIGN_RIGHT)
			{
				textNoteOptions.HorizontalAlignment = HorizontalTextAlignment.Right;
			}
			else
			{
				textNoteOptions.HorizontalAlignment = HorizontalTextAlignment.Center;
			}

			textNoteOptions.TypeId = tnt.Id;
			TextNote textNote = TextNote.Create(doc, view.Id, origin, lineWidth, strText, textNoteOptions);
			// The leader is added after the note exists, and its elbow and end are set afterwards
			// from the caller's points.
			Leader leader = textNote.AddLeader(leaderType);
			leader.Elbow = leaderElbow;
			leader.End = leaderEnd;
			return textNote;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TextNote CreateTextNoteAutoWrapping(this Document doc, View view, XYZ origin, XYZ vtBase, XYZ vtUp, TextAlignFlags textAlign, string strText, int iWrappingWordCount)
		{
			// The loop bound comes from the length before any insertion.
			int iInsertCount = (strText.Length - 1) / iWrappingWordCount;
			for (int i = 0; i < iInsertCount; i++)
			{
				// Each earlier insertion shifts later positions by one, so i is added. For
				// example, "ABCDEFG" with a count of 3 gives 6/3 = 2 inserts, at 3 and then 7,
				// which produces "ABC DEF G". An empty string gives (0−1)/3 = 0 inserts, and a
				// count of 0 throws DivideByZeroException.
				strText = strText.Insert((i + 1) * iWrappingWordCount + i, " ");
			}

			TextNoteType tnt = null;
			FilteredElementCollector textFilteredElementCollector = new FilteredElementCollector(doc);
			textFilteredElementCollector.OfClass(typeof(TextNoteType));
			FilteredElementIterator textFilteredElementIterator = textFilteredElementCollector.GetElementIterator();
			textFilteredElementIterator.Reset();
			while (textFilteredElementIterator.MoveNext())
			{
				TextNoteType textNoteType = textFilteredElementIterator.Current as TextNoteType;
				if (textNoteType != null)
				{
					tnt = textNoteType;
					break;
				}
			}

			double sAngle = XYZ.BasisX.AngleOnPlaneTo(vtBase, XYZ.BasisZ);
			TextNoteOptions textNoteOptions = new TextNoteOptions();
			textNoteOptions.Rotation = sAngle;
			if (((TextAlignFlags.TEF_ALIGN_LEFT & textAlign) == TextAlignFlags.TEF_ALIGN_LEFT))
			{
				textNoteOptions.HorizontalAlignment = HorizontalTextAlignment.Left;
			}
			else if ((TextAlignFlags.TEF_ALIGN_RIGHT & textAlign) == TextAlignFlags.TEF_ALIGN_RIGHT)
			{
				textNoteOptions.HorizontalAlignment = HorizontalTextAlignment.Right;
			}
			else
			{
				textNoteOptions.HorizontalAlignment = HorizontalTextAlignment.Center;
			}

			textNoteOptions.TypeId = tnt.Id;

			// No width is passed to this Create overload. The spaces inserted above are the only
			// break points added.
			return TextNote.Create(doc, view.Id, origin, strText, textNoteOptions);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<double> GetFloorPipeMarkSizes()
		{
			// Returns a new list on each call, so callers may change it freely.
			return new List<double>() { 1000, 200, 820, 500, 15 };
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static System.Drawing.Bitmap GetImageFromRevit(Document doc, Element elemImg)
		{
			if (elemImg == null || doc == null)
			{
				return null;
			}
			// Reads the element's type and returns its image only when that type is an ImageType.
			// Any other type yields null.
			return doc.GetElementById(elemImg.GetTypeId()) as ImageType != null ? ((ImageType)doc.GetElementById(elemImg.GetTypeId())).GetImage() : null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<ElementId> GetStackedWallMemberIds(this Wall wall)
		{
			if (wall == null)
			{
				return null;
			}
			// C# prefers an instance method over an extension method, so this call reaches Wall's
			// own method and does not recurse.
			return wall.GetStackedWallMemberIds();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Element GetElementByRef(this UIDocument uiDoc, Reference reference)
		{
			if (uiDoc == null || uiDoc.Document == null)
			{
				return null;
			}
			// Delegates to the Document overload, which also resolves references into linked
			// documents.
			return RevitDocumentExtension.GetElementByRef(uiDoc.Document, reference);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Autodesk.Revit.DB.Element GetElementById(this UIDocument uiDoc, ElementId id)
		{
			return RevitDocumentExtension.GetElementById(uiDoc.Document, id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ModelLine CreateModelLine(this Autodesk.Revit.DB.Document document, XYZ p1, XYZ p2)
		{
			// When the ends differ in Z by more than 0.01 ft, the sketch plane is vertical with
			// normal X. Otherwise it is horizontal with normal Z. For example, (0,0,0) to (0,3,4)
			// uses the X-normal plane, so a sloped line must keep a constant X.
			Plane plane = Autodesk.Revit.DB.Plane.CreateByNormalAndOrigin(Math.Abs(p1.Z - p2.Z) > 0.01 ? new XYZ(1, 0, 0) : new XYZ(0, 0, 1), p1);
			SketchPlane sketchPlane = Autodesk.Revit.DB.SketchPlane.Create(document, plane);
			Autodesk.Revit.DB.Line line = Autodesk.Revit.DB.Line.CreateBound(p1, p2);

			return document.Create.NewModelCurve(line, sketchPlane) as ModelLine;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CreateModelLineBox(this Autodesk.Revit.DB.Document document, Outline outLine)
		{
			XYZ bottomLeft = outLine.MinimumPoint;
			XYZ topRight = outLine.MaximumPoint;
			// The outline's minimum and maximum corners become the box's opposite corners.
			document.CreateModelLineBox(bottomLeft, topRight);
		}

		/// <summary>
		///        0___________1
		///       /|          /|
		///    2 /_|_________/ 3|
		///     |  |         |  |
		///     |  |         |  |
		///     |4 |_________|__| 5
		///     |  /         |  /
		///     | /          | /
		///     |/___________|/
		///    6              7
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void CreateModelLineBox(this Autodesk.Revit.DB.Document document, XYZ bottomLeft, XYZ topRight)
		{
			// Points 0 to 3 are the lower face at minimum Z and points 4 to 7 the upper face. Each
			// upper point sits above the lower point with the same index minus 4.
			XYZ[] points = bottomLeft.GetBoxPoints(topRight);

			// Opens and commits its own transaction, so it must not be called while another
			// transaction is open on this document.
			using (var t = new Autodesk.Revit.DB.Transaction(document, "CreateModelLineBox"))
			{
				t.Start();

				// Four edges close the lower face: 0-1-2-3 and back to 0.
				document.CreateModelLine(points[0], points[1]);
				document.CreateModelLine(points[1], points[2]);
				document.CreateModelLine(points[2], points[3]);
				document.CreateModelLine(points[3], points[0]);

				// The same loop on the upper face: 4-5-6-7 and back to 4.
				document.CreateModelLine(points[4], points[5]);
				document.CreateModelLine(points[5], points[6]);
				document.CreateModelLine(points[6], points[7]);
				document.CreateModelLine(points[7], points[4]);

				// The four vertical edges join each lower corner to the upper corner above it. If
				// the box has zero extent on an axis, some edges have coincident ends, which
				// Line.CreateBound rejects.
				document.CreateModelLine(points[0], points[4]);
				document.CreateModelLine(points[1], points[5]);
				document.CreateModelLine(points[2], points[6]);
				document.CreateModelLine(points[3], points[7]);

				t.Commit();
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<T> GetElements<T>(this Autodesk.Revit.DB.Document document) where T : Autodesk.Revit.DB.Element
		{
			var classFilter = new FilteredElementCollector(document).OfClass(typeof(T));

			// The class filter already limits the elements to type T, so the Cast does not fail
			// for exact class matches.
			return classFilter.ToElements().Cast<T>();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<Element> GetElements<T>(this Autodesk.Revit.DB.Document document, XYZ searchPoint, double searchBoxLength) where T : Autodesk.Revit.DB.Element
		{
			// The search region is a cube of side searchBoxLength centred on the point. For
			// example, point (10,0,0) with length 2 gives (9,-1,-1) to (11,1,1).
			double halfLength = searchBoxLength / 2;
			XYZ bottomLeft = new XYZ((searchPoint.X - halfLength), (searchPoint.Y - halfLength), (searchPoint.Z - halfLength));
			XYZ topRight = new XYZ((searchPoint.X + halfLength), (searchPoint.Y + halfLength), (searchPoint.Z + halfLength));

			var outline = new Outline(bottomLeft, topRight);

			var filter = new BoundingBoxIntersectsFilter(outline);

			var classFilter = new FilteredElementCollector(document).OfClass(typeof(T));

			// Returns elements of class T whose bounding boxes intersect the cube.
			return classFilter.WherePasses(filter).ToElements();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<Element> GetElements(this Autodesk.Revit.DB.Document document, XYZ searchPoint, double searchBoxLength)
		{
			double halfLength = searchBoxLength / 2;
			XYZ bottomLeft = new XYZ((searchPoint.X - halfLength), (searchPoint.Y - halfLength), (searchPoint.Z - halfLength));
			XYZ topRight = new XYZ((searchPoint.X + halfLength), (searchPoint.Y + halfLength), (searchPoint.Z + halfLength));

			var outline = new Outline(bottomLeft, topRight);

			var filter = new BoundingBoxIntersectsFilter(outline);

			// Same cube test with no class filter, so views and other non-model elements that have
			// a bounding box can also match.
			return new FilteredElementCollector(document).WherePasses(filter).ToElements();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Boolean HasLinkDocuments(this Autodesk.Revit.DB.Document document)
		{
			var links = document.GetElements<RevitLinkInstance>();
			// True when at least one RevitLinkInstance exists, whether or not its link is loaded.
			return links != null && links.Any();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IEnumerable<Autodesk.Revit.DB.Document> GetLinkDocuments(this Autodesk.Revit.DB.Document document)
		{
			var links = document.GetElements<RevitLinkInstance>();

			// Returns null rather than an empty sequence when there are no link instances.
			if (links == null || !links.Any())
				return null;

			// Lazy, with one entry per instance. Unloaded links give null entries, and a file
			// placed twice appears twice.
			return links.Select(d => d.GetLinkDocument());
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Autodesk.Revit.DB.Document GetLinkDocument(this Autodesk.Revit.DB.Document document, ElementId elementIdInLinkDocument)
		{
			var links = document.GetLinkDocuments();
			if (links != null)
			{
				// Element ids are unique only within one document, so the first linked document
				// holding this id wins, in collector order. Null documents are skipped.
				return links.FirstOrDefault(d => d != null && d.Contains(elementIdInLinkDocument));
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Boolean Contains(this Autodesk.Revit.DB.Document doc, ElementId elementId)
		{
			// True when the id resolves in this document alone. Linked documents are not searched.
			return doc.GetElementById(elementId) != null;
		}

		/// <summary>
		/// A reference with no linked id resolves in this document. Otherwise the linked id is
		/// looked up in the document of the link instance the reference points to.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Element GetElementByRef(this Autodesk.Revit.DB.Document document, Reference reference)
		{
			if (document == null || reference == null)
			{
				// A null document or reference returns null instead of throwing.
				return null;
			}

			ElementId linkedId = reference.LinkedElementId;

			if (linkedId == ElementId.InvalidElementId)//Element in current doc
			{
				return document.GetElementById(reference.ElementId);
			}
			else//Element in linked doc
			{
				// For a linked reference, ElementId is the link instance in this document and
				// LinkedElementId is the element inside the link.
				RevitLinkInstance linkInstance = document.GetElementById(reference.ElementId) as RevitLinkInstance;
				Autodesk.Revit.DB.Document linkedDoc = linkInstance != null ? linkInstance.GetLinkDocument() : null;
				if (linkedDoc != null)
				{
					return linkedDoc.GetElementById(linkedId);
				}
			}

			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ[] GetBoxPoints(this XYZ bottomLeft, XYZ topRight)
		{
			XYZ p0 = bottomLeft;
			XYZ p1 = topRight;

			// Points 0 to 3 go around at minimum Z: min, (minX,maxY), (maxX,maxY), (maxX,minY).
			// Points 4 to 7 repeat that order at maximum Z, with point 6 being the max corner.
			var points = new XYZ[]{
                p0,
                new XYZ(p0.X, p1.Y, p0.Z),
                new XYZ(p1.X,p1.Y,p0.Z),
                new XYZ(p1.X,p0.Y,p0.Z),

                new XYZ(p0.X,p0.Y,p1.Z),
                new XYZ(p0.X,p1.Y,p1.Z),
                p1,
                new XYZ(p1.X,p0.Y,p1.Z)
            };

			return points;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ElementSet GetNewGrids(this Autodesk.Revit.DB.Document doc, CurveArray curves)
		{
			ElementSet elementSet = new ElementSet();
			foreach (Curve c in curves)
			{
				Grid grid = null;
				if (c is Autodesk.Revit.DB.Line)
				{
					// Lines become straight grids. Every other curve is cast to Arc, so a curve of
					// any other kind reaches Grid.Create as null.
					grid = Grid.Create(doc, c as Autodesk.Revit.DB.Line);
				}
				else
				{
					grid = Grid.Create(doc, c as Autodesk.Revit.DB.Arc);
				}
				// Each new grid is stretched from the lowest to the highest level before it is
				// added to the set.
				setGridHeight(grid, doc);
				elementSet.Insert(grid);
			}
			return elementSet;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Grid HyNewGrid(this Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Arc arc)
		{
			Grid grid = null;
			CurveArray curveArray = new CurveArray();
			curveArray.Append(arc);
			// The single curve goes through the same path as batches, so it also gets the
			// level-based vertical extent.
			ElementSet set = doc.GetNewGrids(curveArray);
			if (set.Size > 0)
			{
				ElementSetIterator setIterator = set.ForwardIterator();
				setIterator.Reset();
				while (setIterator.MoveNext())
				{
					// Only the first element is taken. The set holds one grid for one curve.
					grid = setIterator.Current as Element as Grid;
					break;
				}
			}
			return grid;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Grid HyNewGrid(this Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Line line)
		{
			Grid grid = null;
			CurveArray curveArray = new CurveArray();
			curveArray.Append(line);
			ElementSet set = doc.GetNewGrids(curveArray);
			if (set.Size > 0)
			{
				ElementSetIterator setIterator = set.ForwardIterator();
				setIterator.Reset();
				while (setIterator.MoveNext())
				{
					// Same single-grid extraction as the Arc overload.
					grid = setIterator.Current as Element as Grid;
					break;
				}
			}
			return grid;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Level HyNewLevel(this Autodesk.Revit.DB.Document doc, double dElevation)
		{
			// The elevation is in internal feet.
			return Level.Create(doc, dElevation);
		}


		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void setGridHeight(Grid grid, Autodesk.Revit.DB.Document doc)
		{
			try
			{
				double lowLevelElevation = 0;
				double highLevelElevation = 0;
				// With no levels, the bounds stay at double.MaxValue and double.MinValue. Any
				// exception from SetVerticalExtents is discarded, and the grid keeps its extents.
				getUpDownElevations(doc, ref lowLevelElevation, ref highLevelElevation);
				grid.SetVerticalExtents(lowLevelElevation, highLevelElevation);
			}
			catch (Exception e)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ElementId CreateMultiSegmentGrid(
		 Autodesk.Revit.DB.Document document,
		 ElementId typeId,
		 CurveLoop curveLoop,
		 ElementId sketchPlaneId
			)
		{

			ElementId multiSegmentGridId = MultiSegmentGrid.Create(document, typeId, curveLoop, sketchPlaneId);
			// The member grids get the same level-based extent as single grids.
			setMultiSegmentGridHeight(document.GetElement(multiSegmentGridId) as MultiSegmentGrid, document);

			return multiSegmentGridId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void setMultiSegmentGridHeight(MultiSegmentGrid multiSegmentGrid, Autodesk.Revit.DB.Document doc)
		{
			double lowLevelElevation = 0;
			double highLevelElevation = 0;
			getUpDownElevations(doc, ref lowLevelElevation, ref highLevelElevation);

			ICollection<ElementId> gridIds = multiSegmentGrid.GetGridIds();
			foreach (ElementId eid in gridIds)
			{
				// Each member grid has its own try, so one failing grid does not stop the rest
				// from being set.
				try
				{
					Grid grid = doc.GetElement(eid) as Grid;
					grid.SetVerticalExtents(lowLevelElevation, highLevelElevation);
				}
				catch (Exception e)
				{
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void getUpDownElevations(Autodesk.Revit.DB.Document doc, ref double lowLevelElevation, ref double highLevelElevation)
		{
			// These start at the opposite extremes so that the first level sets both bounds. For
			// example, levels at 0, 3.5 and -1 give low = -1 and high = 3.5.
			lowLevelElevation = double.MaxValue;
			highLevelElevation = double.MinValue;
			FilteredElementCollector collector = new FilteredElementCollector(doc);
			IList<Element> viewSections = collector.OfClass(typeof(Level)).ToElements();
			foreach (Element elem in viewSections)
			{
				double elevation = (elem as Level).Elevation;
				if (isLower(elevation, lowLevelElevation))
				{
					lowLevelElevation = elevation;
				}
				if (isLower(highLevelElevation, elevation))
				{
					highLevelElevation = elevation;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool isLower(double first, double second)
		{
			// True only when first is below second by more than 1e-9. Nearly equal elevations do
			// not replace the current bound.
			return first - second < -1e-9;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static LineLoad CreateObmeMexLoad(this Document doc, XYZ startPoint, XYZ endPoint, XYZ forceVector, XYZ momentVector, LineLoadType symbol, SketchPlane plane)
		{
			// The force and moment vectors and the sketch plane go straight to LineLoad.Create,
			// with no unit conversion.
			return LineLoad.Create(doc, startPoint, endPoint, forceVector, momentVector, symbol, plane);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static AreaLoad CreateHYAreaLoad(this Document doc, IList<XYZ> points, XYZ forceVector, AreaLoadType symbol)
		{
			IList<CurveLoop> loops = new List<CurveLoop>();
			CurveLoop curveLoop = new CurveLoop();
			for (int i = 0; i < points.Count; i++)
			{
				Curve line = null;
				// The last point is joined back to the first, which closes the loop. For example,
				// four points give the edges 0-1, 1-2, 2-3 and 3-0.
				if (i == points.Count - 1)
				{
					line = Autodesk.Revit.DB.Line.CreateBound(points[i], points[0]);
				}
				else
				{
					line = Autodesk.Revit.DB.Line.CreateBound(points[i], points[i + 1]);
				}
				curveLoop.Append(line);
			}
			loops.Add(curveLoop);
			// Exactly one loop is passed, so the area load has no holes.
			return Autodesk.Revit.DB.Structure.AreaLoad.Create(doc, loops, forceVector, symbol);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static PointLoad CreateHYPointLoad(this Document doc, XYZ point, XYZ forceVector, XYZ momentVector, PointLoadType symbol, SketchPlane plane)
		{
			return PointLoad.Create(doc, point, forceVector, momentVector, symbol, plane);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static LoadCase CreateHYLoadCase(this Document doc, string name, LoadNature nature, Category category)
		{
			// The load case takes the ids of the nature and category, not the objects themselves.
			return LoadCase.Create(doc, name, nature.Id, category.Id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static LoadNature CreateHYLoadNature(this Document doc, string name)
		{
			// The name is passed unchanged. What happens with a duplicate name is left to
			// LoadNature.Create.
			return LoadNature.Create(doc, name);
		}
	}
}
