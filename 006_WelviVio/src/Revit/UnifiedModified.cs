/*
 * Wraps Revit API calls in static helpers for a few jobs: activating family symbols, placing text
 * notes in the active view, collecting planar faces and edges from family instance, duct and cable
 * tray geometry, and editing the routing preference rules and segment sizes of pipe and duct
 * types. The geometry helpers share one pattern: they build Options with the document's active
 * view and ComputeReferences, walk the resulting GeometryElement, and keep the PlanarFace faces of
 * each Solid. The routing helpers turn an integer groupCode into a RoutingPreferenceRuleGroupType;
 * a code with no mapping leaves Undefined, and the rule loop is then skipped. Each DuctSetFitting*
 * method puts a given symbol at the top of a group, while its CheckDuctSetFitting* partner
 * promotes a rule that is already there, matched by family name. Many of these calls change the
 * document (Activate, TextNote.Create, parameter Set, rule and size edits), so callers must run
 * them inside an open transaction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;


namespace WelviVio.Revit
{
	/// <summary>
	/// Every member is static and carries MethodImplOptions.NoInlining, so the class holds no state
	/// and each helper stays a separate call frame.
	/// </summary>
	public class UnifiedModified
	{
		/// <summary>
		/// Activate is called only when the symbol is inactive, because Revit requires an active
		/// symbol before instances of it are placed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ActivateFamilySymbol(FamilySymbol fs)
		{
			if (!fs.IsActive)
				fs.Activate();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static SiteLocation GetSiteLocation(ProjectLocation proLocation)
		{
			return proLocation.GetSiteLocation();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TextNote HYCreatTextNote(Document doc, string textFontName, string strTextNode, XYZ startPoint)
		{
			// A type whose name merely contains textFontName is enough, so "Arial" also matches a
			// type named "Arial Narrow"; if nothing matches, the first TextNoteType in the
			// document is used.
			var textNoteType = FindTextNoteTypeByName(doc, textFontName);
			
			textNoteType.GetParameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);
			textNoteType.GetParameter(BuiltInParameter.TEXT_FONT).Set(textFontName);

			var view = doc.ActiveView;
			// The note goes into doc.ActiveView, so the active view must be one that accepts text
			// notes.
			return TextNote.Create(doc, view.Id, startPoint, strTextNode, textNoteType.Id);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static TextNote HYCreatTextNote(Document doc, string strTextNode, XYZ startPoint, TextNoteType textNoteType)
		{
			textNoteType.GetParameter(BuiltInParameter.TEXT_BACKGROUND).Set(1);
            
			var view = doc.ActiveView;
			return TextNote.Create(doc, view.Id, startPoint, strTextNode, textNoteType.Id);
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetTextNoteWidth(Document doc, TextNote txtNote)
		{
			// Scales the note's Width by the view scale, e.g. a width of 0.05 in a 1:100 view
			// gives 0.05 × 100 = 5 in the same length unit.
			return txtNote.Width * doc.ActiveView.Scale;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static TextNoteType FindTextNoteTypeByName(Document d, string h)
		{
			var filter = new FilteredElementCollector(d);
			filter.OfClass(typeof(TextNoteType));
			TextNoteType textNoteType = null;
			// The collector is restricted to TextNoteType by OfClass, so the cast of each item in
			// the foreach loop holds.
			foreach (TextNoteType item in (IEnumerable)filter)
			{
				if (item.Name.Contains(h))
				{
					textNoteType = item;
					break;
				}
			}
			if (textNoteType == null)
				textNoteType = filter.FirstElement() as TextNoteType;
			
			return textNoteType;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DisplayUnitType GetDisplayUnitType(Document doc, UnitType unitType)
		{
			// Reads the display unit that the document's project units assign to the given unit
			// type.
			return doc.GetUnits().GetFormatOptions(unitType).DisplayUnits;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetFormatOptionsName(Document doc, UnitType unitType)
		{
			return doc.GetUnits().GetFormatOptions(unitType).ToString();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static BoundingBoxXYZ GetFamilyInstanceBox(FamilyInstance fi)
		{
			var option = new Options
			{
				View = fi.Document.ActiveView,
                ComputeReferences = true
			};
			var geometryElement = fi.get_Geometry(option);
			return geometryElement.GetBoundingBox();
		}
		
		/// <summary>
		/// 获取PlanarFace面的点（用于极值法计算包裹）
		/// </summary>
		/// <param name="pFace"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<XYZ> GetPlanarFacePoints(PlanarFace pFace)
		{
			var ptLst = new List<XYZ>();

			// Triangulate returns a mesh, and its vertices are the face's corner points plus any
			// extra points needed to tessellate curved boundary edges.
			var tMesh = pFace.Triangulate();
			return tMesh.Vertices;
		}
		
		/// <summary>
		/// 获取PlanarFace面的边界边（用于相交计算）
		/// </summary>
		/// <param name="pFace"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<Edge> GetPlanarFaceEdges(PlanarFace pFace)
		{
			IList<Edge> edges = new List<Edge>();

			// EdgeLoops holds every loop of the face, both the outer boundary and the inner loops
			// around holes; all of their edges are flattened into one list, loop by loop.
			foreach (var o in pFace.EdgeLoops)
			{
				foreach (Edge ed in (EdgeArray)o)
				{
					edges.Add(ed);
				}
			}
			return edges;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<PlanarFace> GetFamilyInstanceSpecialSurface(Document doc, FamilyInstance fi, bool beHandOrientation)
		{
			var facelst = new List<PlanarFace>();
			var planarFaceLst = GetFamilyInstanceSurface(doc, fi);
			// HandOrientation is in model coordinates. The faces from GetFamilyInstanceSurface are
			// also in model coordinates, because nested instance geometry is taken through
			// GetInstanceGeometry, so the two can be compared directly.
			XYZ handOrientation = fi.HandOrientation;
			foreach (var pFace in planarFaceLst)
			{
				if (beHandOrientation)
				{
					XYZ faceNormal = pFace.FaceNormal();
					// The check is made against both the vector and its negation, so a face counts
					// whichever side it faces.
					if (faceNormal.IsAlmostEqualTo(handOrientation, 0.0001) || faceNormal.IsAlmostEqualTo(-1 * handOrientation, 0.0001))
					{
						facelst.Add(pFace);
					}
				}
				else
				{
					facelst.Add(pFace);
				}
			}

			return facelst;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static XYZ GetPlanarFaceNormal(PlanarFace face)
		{
			var returnValue = XYZ.Zero;
			if (null == face)
			{
				return returnValue;
			}

			returnValue = face.FaceNormal().Normalize();

			return returnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<PlanarFace> GetFamilyInstanceSurface(Document doc, FamilyInstance fi)
		{
			var facelst = new List<PlanarFace>();
			var option1 = new Options {ComputeReferences = true, View = doc.ActiveView};
            GeometryElement geometryElement1 = fi.get_Geometry(option1);
			var geometryObjects = new List<GeometryObject>();
			var enumerator1 = geometryElement1.GetEnumerator();
			while (enumerator1.MoveNext())
			{
				GeometryObject current = enumerator1.Current;
				geometryObjects.Add(current);
			}

			for (int index = 0; index < geometryObjects.Count; ++index)
			{
				GeometryObject geometryObject = geometryObjects[index];
				// Family instances often expose their solids through a GeometryInstance rather
				// than directly, so this branch is where most faces are found.
				if (geometryObject is GeometryInstance)
				{
					CollectInstanceFaces(geometryObject, ref facelst);
				}
				else if (geometryObject is Solid)
				{
					foreach (var pface in (geometryObject as Solid).Faces)
					{
						if (pface is PlanarFace)
							facelst.Add((PlanarFace) pface);
					}
                }
			}

			return facelst;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void CollectInstanceFaces(object obj, ref List<PlanarFace> facelst)
		{
			var g = obj as GeometryInstance;
            GeometryElement geometryElement = g.GetInstanceGeometry();
            var geometryObjects = new List<GeometryObject>();
            var enumerator1 = geometryElement.GetEnumerator();
            while (enumerator1.MoveNext())
            {
                GeometryObject current = enumerator1.Current;
                geometryObjects.Add(current);
            }

            foreach (var _obj in geometryObjects)
            {
                if (_obj is GeometryInstance)
                {
                    CollectInstanceFaces(_obj, ref facelst);
                }
                else if (_obj is Solid)
                {
                    foreach (var pface in (_obj as Solid).Faces)
                    {
                        if (pface is PlanarFace)
                            facelst.Add((PlanarFace)pface);
                    }
                }

            }
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<PlanarFace> GetDuctSurface(Autodesk.Revit.DB.Mechanical.Duct duct)
		{
            IList<PlanarFace> planarFaceLst = new List<PlanarFace>();
            var option = new Options { View = duct.Document.ActiveView, ComputeReferences = true };
			
			var geometryObjectEnumerator = duct.get_Geometry(option).GetEnumerator();
			// Reset places the enumerator before its first item, so the first MoveNext returns the
			// first geometry object.
			geometryObjectEnumerator.Reset();
			while (geometryObjectEnumerator.MoveNext())
			{
				var geometryObject = geometryObjectEnumerator.Current;
				if (geometryObject is Solid)
				{
					foreach (var face in (geometryObject as Solid).Faces)
					{
						if (face is PlanarFace)
						{
							planarFaceLst.Add(face as PlanarFace);
						}
					}
				}
			}
			return planarFaceLst;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<PlanarFace> GetCableTraySurface(CableTray cableTray)
		{
			IList<PlanarFace> planarFaceLst = new List<PlanarFace>();
			var option = new Options { View = cableTray.Document.ActiveView, ComputeReferences = true };
			
			var geometryObjectEnumerator = cableTray.get_Geometry(option).GetEnumerator();
			geometryObjectEnumerator.Reset();
			while (geometryObjectEnumerator.MoveNext())
			{
				var geometryObject = geometryObjectEnumerator.Current;
				if (geometryObject is Solid)
				{
					foreach (var face in (geometryObject as Solid).Faces)
					{
						if (face is PlanarFace)
						{
							planarFaceLst.Add(face as PlanarFace);
						}
					}
				}
			}
			
			return planarFaceLst;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<Edge> GetDuctEdges(Autodesk.Revit.DB.Mechanical.Duct duct)
		{
			IList<Edge> edgesLst = new List<Edge>();
			var option = new Options { View = duct.Document.ActiveView, ComputeReferences = true };
			
			var geometryObjectEnumerator = duct.get_Geometry(option).GetEnumerator();
			geometryObjectEnumerator.Reset();
			while (geometryObjectEnumerator.MoveNext())
			{
				var geometryObject = geometryObjectEnumerator.Current;
				if (geometryObject is Solid)
				{
					foreach (Edge face in (geometryObject as Solid).Edges)
					{
						edgesLst.Add(face);
					}
				}
			}
			return edgesLst;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Color GetElementFillColor(View view, Element elem)
		{
			var elementIdList = new List<ElementId>();
			var hyeElem = new HYElement(elem);
			elementIdList.Add(hyeElem.GetHYElementId());
			
			return null;
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Reference GetReference(ReferencePlane refPlane)
		{
			return refPlane.GetReference();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<double> GetDuctTerminalTagSize()
		{
			return new List<double> {260, 670};
		}
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static List<double> GetSystemDiagramDrawSize()
		{
			return new List<double> {0.00984251968503937, 0.00557742782152231};
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Color GetElementProjectColor(View view, Element elem)
		{
			var elementIdList = new List<ElementId>();
			var hyeElem = new HYElement(elem);
			elementIdList.Add(hyeElem.GetHYElementId());
			
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetElementFillColor(View view, Element elem, Color color)
		{
			var elementIdList = new List<ElementId>();
			var hyeElem = new HYElement(elem);
			elementIdList.Add(hyeElem.GetHYElementId());
		}
		
		/// <summary>
		/// 计算文字的水平长度
		/// </summary>
		/// <param name="withArea"></param>
		/// <param name="withFloor"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetTextLength(bool withArea, bool withFloor)
		{
			double textLength = 1100;

			if (withArea && withFloor)
			{
				textLength = 1800;
			}
			else if (!withArea && withFloor)
			{
				textLength = 1350;
			}
			else if (withArea && !withFloor)
			{
				textLength = 1350;
			}
			else if (!withArea && !withFloor)
			{
				textLength = 1000;
			}
			return textLength;
		}
		
		/// <summary>
		/// 房间名称标记在水平方向的偏移量
		/// </summary>
		/// <param name="withArea"></param>
		/// <param name="withFloor"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetTextXOffsetHori(bool withArea, bool withFloor)
		{
			// Both flags true gives 910, exactly one true gives 750, and both false gives 460.
			double offset = 550;
			if (withArea && withFloor)
			{
				offset = 910;
			}
			else if (!withArea && withFloor)
			{
				offset = 750;
			}
			else if (withArea && !withFloor)
			{
				offset = 750;
			}
			else if (!withArea && !withFloor)
			{
				offset = 460;
			}
			return offset;
		}
		
		/// <summary>
		/// 房间名称标记在垂直方向的偏移量
		/// </summary>
		/// <param name="withArea"></param>
		/// <param name="withFloor"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static double GetTextYOffsetVert(bool withArea, bool withFloor)
		{
			double offset = 540;
			// Both flags true gives 900, exactly one true gives 740, and both false gives 600.
			if (withArea && withFloor)
			{
				offset = 900;
			}
			else if (!withArea && withFloor)
			{
				offset = 740;
			}
			else if (withArea && !withFloor)
			{
				offset = 740;
			}
			else if (!withArea && !withFloor)
			{
				offset = 600;
			}
			return offset;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void SetElementProjectColor(View view, Element elem, Color color)
		{
			var elementIdList = new List<ElementId>();
			var hyeElem = new HYElement(elem);
			elementIdList.Add(hyeElem.GetHYElementId());
			
			return;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static BuiltInCategory GetAreaAreaSeparationLines()
		{
			// Area separation lines are queried through the OST_AreaSchemeLines category.
			return BuiltInCategory.OST_AreaSchemeLines;
		}

		/// <summary>
		/// 获取分隔边界线
		/// </summary>
		/// <param name="segment"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Curve GetBoundarySegmentCurve(BoundarySegment segment)
		{
			return segment.GetCurve();
		}

		/// <summary>
		/// 获取元素
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="segment"></param>
		/// <returns></returns>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Element GetBoundarySegmentElement(Document doc, BoundarySegment segment)
		{
			// GetElementById looks the id up in doc only. For a segment bounded by an element in a
			// linked model, ElementId names the link instance, and the element inside the link is
			// given by LinkElementId.
			return doc.GetElementById(segment.ElementId);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ElementId GetBoundarySegmentLinkElementId(BoundarySegment segment)
		{
			return segment.LinkElementId;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ElementSet HYNewFamilyInstances(Document doc, List<Autodesk.Revit.Creation.FamilyInstanceCreationData> dataList)
		{
			var result = new ElementSet();
			var familyInstanceIds = doc.Create.NewFamilyInstances2(dataList).ToList();

			foreach (var item in familyInstanceIds)
			{
				if (null != item && item.IntegerValue != -1)
				{
					result.Insert(doc.GetElementById(item));
				}
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void SetRuleFirst(RoutingPreferenceManager rpm, RoutingPreferenceRuleGroupType group, FamilySymbol fs, string description)
		{
			for (int i = 0; i < rpm.GetNumberOfRules(group); i++)
			{
				if (fs.Id == rpm.GetRule(group, i).MEPPartId)
				{
					rpm.RemoveRule(group, i);
					break;
				}
			}
			rpm.AddRule(group, new RoutingPreferenceRule(fs.Id, description), 0);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool MoveNamedRuleFirst(RoutingPreferenceManager rpm, RoutingPreferenceRuleGroupType group, string description, Document doc)
		{
			bool returnValue = false;
			if ("" == description && rpm.GetNumberOfRules(group) > 0)
				return true;
			for (int i = 0; i < rpm.GetNumberOfRules(group); i++)
			{
				// The rule object is kept before RemoveRule, so the same rule, with its
				// description, can be added back at the top.
				RoutingPreferenceRule rul = rpm.GetRule(group, i);
				if (rul != null)
				{
					// Negative part ids (such as -1 for an invalid id) are skipped, because they
					// have no family to look up.
					if (rpm.GetRule(group, i).MEPPartId.IntegerValue >= 0)
					{
						Family fl = (doc.GetElementById(rpm.GetRule(group, i).MEPPartId) as FamilySymbol).Family;
						if (null == fl)
						{
							returnValue = false;
						}
						else if (fl.Name == "弯头-方形-" + description)
						{
							rpm.RemoveRule(group, i);
							rpm.AddRule(group, rul, 0);
							returnValue = true;
							break;
						}
					}
				}
			}
			return returnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ICollection<MEPSize> GetAllMepSize(Autodesk.Revit.DB.Plumbing.PipeType pipeType)
		{
			// Takes the first rule of the Segments group as the pipe's segment, so the pipe type
			// must have at least one segment rule.
			var rul = pipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Segments, 0);

			var pipeSeg = pipeType.Document.GetElementById(rul.MEPPartId) as Autodesk.Revit.DB.Plumbing.PipeSegment;

			return pipeSeg.GetSizes();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool DeleteMepSize(Autodesk.Revit.DB.Plumbing.PipeType pipeType, double nominalDiameter)
		{
			bool returnValue = false;
			try
			{
				var rul = pipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Segments, 0);
				var pipeSeg = pipeType.Document.GetElementById(rul.MEPPartId) as Autodesk.Revit.DB.Plumbing.PipeSegment;
				bool contain = false;
				foreach (var it in pipeSeg.GetSizes())
				{
					if (Math.Abs(it.NominalDiameter - nominalDiameter) < 0.000001)
					{
						contain = true;
						break;
					}
				}
				if (contain)
				{
					pipeSeg.RemoveSize(nominalDiameter);
				}
				returnValue = true;
			}
			catch (Exception)
			{
				returnValue = false;
				throw;
			}
			return returnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool AddMepSize(Autodesk.Revit.DB.Plumbing.PipeType pipeType, double nominalDiameter, double innerDiameter, double outDiameter)
		{
			bool returnValue = false;
			try
			{
				var rul = pipeType.RoutingPreferenceManager.GetRule(RoutingPreferenceRuleGroupType.Segments, 0);
				var pipeSeg = pipeType.Document.GetElementById(rul.MEPPartId) as Autodesk.Revit.DB.Plumbing.PipeSegment;
				var mepSize = new MEPSize(nominalDiameter, innerDiameter, outDiameter, true, true);
				pipeSeg.AddSize(mepSize);
				returnValue = true;
			}
			catch (Exception)
			{
				returnValue = false;
				throw;
			}
			return returnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static BuiltInCategory GetPipeSegments()
		{
			return BuiltInCategory.OST_PipeSegments;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ClearSegmentFitting(Autodesk.Revit.DB.Plumbing.PipeType pipeType, int groupCode)
		{
			var rulemgr = pipeType.RoutingPreferenceManager;
			var rufft = RoutingPreferenceRuleGroupType.Undefined;
			// The groupCode values are 0 Segments, 1 Elbows, 2 Junctions, 3 Crosses, 4 Transitions, 5
			// Unions and 10 Caps. Any other value leaves the type unchanged.
			switch (groupCode)
			{
				case 0: 
					rufft = RoutingPreferenceRuleGroupType.Segments; 
					break;
				case 1:
					rufft = RoutingPreferenceRuleGroupType.Elbows; 
					break;
				case 2: 
					rufft = RoutingPreferenceRuleGroupType.Junctions; 
					break;
				case 3:
					rufft = RoutingPreferenceRuleGroupType.Crosses; 
					break;
				case 4: 
					rufft = RoutingPreferenceRuleGroupType.Transitions; 
					break;
				case 5: 
					rufft = RoutingPreferenceRuleGroupType.Unions; 
					break;
				case 10: 
					rufft = RoutingPreferenceRuleGroupType.Caps; 
					break;
				default: 
					break;
			}
			if (rufft != RoutingPreferenceRuleGroupType.Undefined)
			{
				// Rules are removed from the last index down to 0, so each removal leaves the
				// indices still to be visited unchanged.
				for (int i = rulemgr.GetNumberOfRules(rufft) - 1; i >= 0; i--)
				{
					rulemgr.RemoveRule(rufft, i);
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<ElementId> GetSegmentFitting(Autodesk.Revit.DB.Plumbing.PipeType pipeType, int groupCode)
		{
			var idList = new List<ElementId>();
			var rulemgr = pipeType.RoutingPreferenceManager;
			var rufft = RoutingPreferenceRuleGroupType.Undefined;
			switch (groupCode)
			{
				case 0: 
					rufft = RoutingPreferenceRuleGroupType.Segments; 
					break;
				case 1: 
					rufft = RoutingPreferenceRuleGroupType.Elbows; 
					break;
				case 2: 
					rufft = RoutingPreferenceRuleGroupType.Junctions; 
					break;
				case 3: 
					rufft = RoutingPreferenceRuleGroupType.Crosses; 
					break;
				case 4: 
					rufft = RoutingPreferenceRuleGroupType.Transitions; 
					break;
				default: 
					break;
			}
			if (rufft != RoutingPreferenceRuleGroupType.Undefined)
			{
				for (int i = 0; i < rulemgr.GetNumberOfRules(rufft); i++)
				{
					var id = rulemgr.GetRule(rufft, i).MEPPartId;
					if (!(id == null) && id.IntegerValue >= 0)
					{
						idList.Add(id);
					}
				}
			}
			return idList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool SetSegmentFitting(Autodesk.Revit.DB.Plumbing.PipeType pipeType, int groupCode, ElementId elemId, string description)
		{
			bool returnValue = false;
			var rulemgr = pipeType.RoutingPreferenceManager;
			var rufft = RoutingPreferenceRuleGroupType.Undefined;
			switch (groupCode)
			{
				case 0: 
					rufft = RoutingPreferenceRuleGroupType.Segments; 
					break;
				case 1: 
					rufft = RoutingPreferenceRuleGroupType.Elbows; 
					break;
				case 2: 
					rufft = RoutingPreferenceRuleGroupType.Junctions; 
					break;
				case 3: 
					rufft = RoutingPreferenceRuleGroupType.Crosses; 
					break;
				case 4: 
					rufft = RoutingPreferenceRuleGroupType.Transitions; 
					break;
				case 5: 
					rufft = RoutingPreferenceRuleGroupType.Unions; 
					break;
				case 10: 
					rufft = RoutingPreferenceRuleGroupType.Caps; 
					break;
				default: 
					break;
			}
			if (rufft != RoutingPreferenceRuleGroupType.Undefined)
			{
				// Any rule that already uses elemId is taken out first, so the part is not listed
				// twice at the top; this mirrors SetRuleFirst.
				for (int i = 0; i < rulemgr.GetNumberOfRules(rufft); i++)
				{
					if (elemId == rulemgr.GetRule(rufft, i).MEPPartId)
					{
						rulemgr.RemoveRule(rufft, i);
						break;
					}
				}
				rulemgr.AddRule(rufft, new RoutingPreferenceRule(elemId, description), 0);
				// The result is true whenever groupCode maps to a group; it does not check that elemId
				// refers to a usable part.
				returnValue = true;
			}
			return returnValue;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<RoutingPreferenceRule> GetSegmentRuleFitting(Autodesk.Revit.DB.Plumbing.PipeType pipeType, int groupCode)
		{
			var rulemgr = pipeType.RoutingPreferenceManager;
			var rufft = RoutingPreferenceRuleGroupType.Undefined;
			switch (groupCode)
			{
				case 0: 
					rufft = RoutingPreferenceRuleGroupType.Segments; 
					break;
				case 1: 
					rufft = RoutingPreferenceRuleGroupType.Elbows; 
					break;
				case 2: 
					rufft = RoutingPreferenceRuleGroupType.Junctions; 
					break;
				case 3: 
					rufft = RoutingPreferenceRuleGroupType.Crosses; 
					break;
				case 4: 
					rufft = RoutingPreferenceRuleGroupType.Transitions; 
					break;
				default: 
					break;
			}
			var ruleList = new List<RoutingPreferenceRule>();
			if (rufft != RoutingPreferenceRuleGroupType.Undefined)
			{
				for (int i = 0; i < rulemgr.GetNumberOfRules(rufft); i++)
				{
					ruleList.Add(rulemgr.GetRule(rufft, i));
				}
			}
			return ruleList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static IList<RoutingPreferenceRule> GetSegmentRuleFitting(Autodesk.Revit.DB.Mechanical.DuctType pipeType, int groupCode)
		{
			var rulemgr = pipeType.RoutingPreferenceManager;
			var rufft = RoutingPreferenceRuleGroupType.Undefined;
			switch (groupCode)
			{
				case 0:
					rufft = RoutingPreferenceRuleGroupType.Segments;
					break;
				case 1:
					rufft = RoutingPreferenceRuleGroupType.Elbows;
					break;
				case 2:
					rufft = RoutingPreferenceRuleGroupType.Junctions;
					break;
				case 3:
					rufft = RoutingPreferenceRuleGroupType.Crosses;
					break;
				case 4:
					rufft = RoutingPreferenceRuleGroupType.Transitions;
					break;
				case 5:
					rufft = RoutingPreferenceRuleGroupType.TransitionsRectangularToRound;
					break;
				case 6:
					rufft = RoutingPreferenceRuleGroupType.Junctions;
					break;
				default:
					break;
			}
			var ruleList = new List<RoutingPreferenceRule>();
			if (rufft != RoutingPreferenceRuleGroupType.Undefined)
			{
				for (int i = 0; i < rulemgr.GetNumberOfRules(rufft); i++)
				{
					ruleList.Add(rulemgr.GetRule(rufft, i));
				}
			}
			return ruleList;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool SetSegmentRuleFitting(Autodesk.Revit.DB.Plumbing.PipeType pipeType, int groupCode, IList<RoutingPreferenceRule> ruleList)
		{
			var rulemgr = pipeType.RoutingPreferenceManager;
			var rufft = RoutingPreferenceRuleGroupType.Undefined;
			switch (groupCode)
			{
				case 0:
					rufft = RoutingPreferenceRuleGroupType.Segments;
					break;
				case 1:
					rufft = RoutingPreferenceRuleGroupType.Elbows;
					break;
				case 2:
					rufft = RoutingPreferenceRuleGroupType.Junctions;
					break;
				case 3:
					rufft = RoutingPreferenceRuleGroupType.Crosses;
					break;
				case 4:
					rufft = RoutingPreferenceRuleGroupType.Transitions;
					break;
				default:
					break;
			}
			if (rufft != RoutingPreferenceRuleGroupType.Undefined)
			{
				foreach (var rul in ruleList)
				{
					rulemgr.AddRule(rufft, rul);
				}
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool SetSegmentRuleFitting(Autodesk.Revit.DB.Mechanical.DuctType ductType, int groupCode, IList<RoutingPreferenceRule> ruleList)
		{
			var rulemgr = ductType.RoutingPreferenceManager;
			var rufft = RoutingPreferenceRuleGroupType.Undefined;
			switch (groupCode)
			{
				case 0:
					rufft = RoutingPreferenceRuleGroupType.Segments;
					break;
				case 1:
					rufft = RoutingPreferenceRuleGroupType.Elbows;
					break;
				case 2:
					rufft = RoutingPreferenceRuleGroupType.Junctions;
					break;
				case 3:
					rufft = RoutingPreferenceRuleGroupType.Crosses;
					break;
				case 4:
					rufft = RoutingPreferenceRuleGroupType.Transitions;
					break;
				case 5:
					rufft = RoutingPreferenceRuleGroupType.TransitionsRectangularToRound;
					break;
				case 6:
					rufft = RoutingPreferenceRuleGroupType.Junctions;
					break;
				default:
					break;
			}
			for (int i = rulemgr.GetNumberOfRules(rufft) - 1; i >= 0; i--)
			{
				rulemgr.RemoveRule(rufft, i);
			}
			if (rufft != RoutingPreferenceRuleGroupType.Undefined)
			{
				foreach (var rul in ruleList)
				{
					rulemgr.AddRule(rufft, rul);
				}
			}
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool DuctSetFittingElbow(Autodesk.Revit.DB.Mechanical.DuctType ductType, FamilySymbol fs)
		{
			SetRuleFirst(ductType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Elbows, fs, "方-弯头");
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool SetViewBottomDepth(ViewPlan viewPlan, double offSet)
		{
			return false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CheckDuctSetFittingElbow(Autodesk.Revit.DB.Mechanical.Duct duct, string fsName)
		{
			bool result = false;
			if (MoveNamedRuleFirst(duct.DuctType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Elbows, fsName, duct.Document))
			{
				result = true;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool DuctSetFittingTee(Autodesk.Revit.DB.Mechanical.DuctType ductType, FamilySymbol fs)
		{
			SetRuleFirst(ductType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Junctions, fs, "方-T形三通");
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CheckDuctSetFittingTee(Autodesk.Revit.DB.Mechanical.Duct duct, string fsName)
		{
			bool result = false;
			if (MoveNamedRuleFirst(duct.DuctType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Junctions, fsName, duct.Document))
			{
				result = true;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool DuctSetFittingCross(Autodesk.Revit.DB.Mechanical.DuctType ductType, FamilySymbol fs)
		{
			SetRuleFirst(ductType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Crosses, fs, "方-四方通");
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CheckDuctSetFittingCross(Autodesk.Revit.DB.Mechanical.Duct duct, string fsName)
		{
			bool result = false;
			if (MoveNamedRuleFirst(duct.DuctType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Crosses, fsName, duct.Document))
			{
				result = true;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool DuctSetFittingTakeOff(Autodesk.Revit.DB.Mechanical.DuctType ductType, FamilySymbol fs)
		{
			SetRuleFirst(ductType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Junctions, fs, "方-侧接三通");
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CheckDuctSetFittingTakeOff(Autodesk.Revit.DB.Mechanical.Duct duct, string fsName)
		{
			bool result = false;
			if (MoveNamedRuleFirst(duct.DuctType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Junctions, fsName, duct.Document))
			{
				result = true;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool DuctSetFittingTrans(Autodesk.Revit.DB.Mechanical.DuctType ductType, FamilySymbol fs)
		{
			SetRuleFirst(ductType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Transitions, fs, "方-大小头");
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CheckDuctSetFittingTrans(Autodesk.Revit.DB.Mechanical.Duct duct, string fsName)
		{
			bool result = false;
			if (MoveNamedRuleFirst(duct.DuctType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.Transitions, fsName, duct.Document))
			{
				result = true;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool DuctSetFittingTYDF(Autodesk.Revit.DB.Mechanical.DuctType ductType, FamilySymbol fs)
		{
			SetRuleFirst(ductType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.TransitionsRectangularToRound, fs, "通用风管管件_通用");
			return true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool CheckDuctSetFittingTYDF(Autodesk.Revit.DB.Mechanical.Duct duct, string fsName)
		{
			bool result = false;
			if (MoveNamedRuleFirst(duct.DuctType.RoutingPreferenceManager, RoutingPreferenceRuleGroupType.TransitionsRectangularToRound, fsName, duct.Document))
			{
				result = true;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetMarkTagPath(string tagStyle)
		{
			string text = LIB.Product.InstallLocation + v3xJbIq93CWgL8W9KG.rkWUZJ3dKLTbfImHWk.zdBiyOJyDS(3);
			switch (tagStyle)
			{
				case "带引线非高程":
					text += v3xJbIq93CWgL8W9KG.rkWUZJ3dKLTbfImHWk.zdBiyOJyDS(12);
					break;
				case "不带引线非高程":
					text += v3xJbIq93CWgL8W9KG.rkWUZJ3dKLTbfImHWk.zdBiyOJyDS(11);
					break;
				case "带模型标记高程":
					text += v3xJbIq93CWgL8W9KG.rkWUZJ3dKLTbfImHWk.zdBiyOJyDS(0);
					break;
			}

			return text;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetTakeOffFittingPath()
		{
			// Joins the install location and two pieces by plain string concatenation, with no
			// separator added between them.
			return LIB.Product.InstallLocation + v3xJbIq93CWgL8W9KG.rkWUZJ3dKLTbfImHWk.zdBiyOJyDS(13) + v3xJbIq93CWgL8W9KG.rkWUZJ3dKLTbfImHWk.zdBiyOJyDS(9);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetMarkFamilyPath(Document doc, string familyName)
		{
			// Path.Combine inserts directory separators between the family location, the
			// document's version number string and a fixed piece. The last part is familyName with
			// a suffix piece appended.
			return System.IO.Path.Combine(LIB.Product.FamilyLocation, RevitVersion.GetVersionNumber(doc), v3xJbIq93CWgL8W9KG.rkWUZJ3dKLTbfImHWk.zdBiyOJyDS(15), familyName + v3xJbIq93CWgL8W9KG.rkWUZJ3dKLTbfImHWk.zdBiyOJyDS(2));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Definition GetDefinition(DefinitionGroup sharedParameterGroup, string name, ParameterType type, bool visible, bool ifModify = true)
		{
			var options = new ExternalDefinitionCreationOptions(name, type)
			{
				Visible = visible,
				UserModifiable = ifModify
			};

			return sharedParameterGroup.Definitions.Create(options);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Plane CreatePlane(XYZ norm, XYZ origin)
		{
			return Plane.CreateByNormalAndOrigin(norm, origin);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static NurbSpline CreateNurbSpline(IList<XYZ> controlPoints, IList<double> weights)
		{
			// CreateCurve returns a Curve, and the as cast yields null when the result is not a
			// NurbSpline; weights needs one entry per control point.
			return NurbSpline.CreateCurve(controlPoints, weights) as NurbSpline;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Autodesk.Revit.DB.Element CreateDirectShapeElement(Document document, ElementId categoryId)
		{
			return DirectShape.CreateElement(document, categoryId);
		}
	}
}
