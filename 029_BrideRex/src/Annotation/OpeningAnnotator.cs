/*
 * Draws opening annotations into RevitDocument on a plan view: linear dimensions measured between
 * pairs of 1 mm detail-line stubs, and stacked text labels with a leader and an underline.
 * DrawSpanDimension and DrawDimension place the dimensions, and OffsetLine can shift a dimension
 * sideways by DimensionOffsetMm. DrawOpeningLabels stacks two text notes and sizes the underline
 * from EstimateTextWidth. Every method that creates or deletes elements edits the document, so the
 * caller must already hold an open Revit transaction and must set RevitDocument first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Geometry2;
using VelbeNex.RevitDimensionUtility;
using WelviVio.LIB;
using WelviVio.Revit;
using ResourceStrings;
using SystemDiagramNew.Utils;

namespace Annotation
{
	internal class OpeningAnnotator
	{
		public Dictionary<XYZ, BrideRex.DataWall> WallDataByPoint;

		public Dictionary<XYZ, List<Curve>> CurvesByPoint;

		public FamilyInstance OpeningInstance;

		public Wall HostWall;

		public Document RevitDocument;

		public ViewPlan PlanView;

		/// <summary>
		/// Distance in millimetres, shared by all instances; DrawDimension converts it to feet, so
		/// the default 500 mm shifts a line about 1.64 ft.
		/// </summary>
		public static double DimensionOffsetMm = 500.0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Parameter FindParameter(Element element, string name)
		{
			// Returns the first parameter whose definition name matches exactly, in the element's
			// enumeration order, or null when none matches.
			foreach (Parameter parameter in element.Parameters)
			{
				if (parameter.Definition.Name == name)
				{
					return parameter;
				}
			}
			return null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DrawDimension(XYZ start, XYZ end, XYZ direction, View view, Line dimensionLine, bool offset = false)
		{
			try
			{
				// The dimension needs references, so a 1 mm detail line is drawn at each end along
				// direction and the dimension measures between those two stubs.
				XYZ startTip = start.Add(NumbericTools.mmToFeet(1.0) * direction);
				DetailCurve startCurve = RevitDocument.Create.NewDetailCurve(view, Line.CreateBound(start, startTip));
				XYZ endTip = end.Add(NumbericTools.mmToFeet(1.0) * direction);
				DetailCurve endCurve = RevitDocument.Create.NewDetailCurve(view, Line.CreateBound(end, endTip));
				ReferenceArray referenceArray = new ReferenceArray();
				referenceArray.Append(new Reference(startCurve));
				referenceArray.Append(new Reference(endCurve));
				// The offset moves only the line the dimension is drawn on; the measured points
				// stay at start and end.
				if (offset)
				{
					dimensionLine = OffsetLine(dimensionLine, NumbericTools.mmToFeet(DimensionOffsetMm));
				}
				DimensionType dimensionType = RevitDimensionUtiltyMethod.GetDimensionType(RevitDocument, DimensionTypeEnum.Linear, null);
				Dimension dimension = RevitDocument.Create.NewDimension(view, dimensionLine, referenceArray);
				// If no linear dimension type is found, the dimension keeps the document's default
				// type.
				if (dimensionType != null)
				{
					dimension.DimensionType = dimensionType;
				}
			}
			catch (Exception)
			{
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public Line OffsetLine(Line line, double distance)
		{
			// Turns the direction a quarter turn clockwise in plan, so (1,0,0) gives (0,-1,0); for
			// a unit direction, distance is the shift in feet.
			XYZ normal = new XYZ(line.Direction.Y, -line.Direction.X, line.Direction.Z);
			return line.CreateTransformed(Transform.CreateTranslation(normal * distance)) as Line;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DrawOpeningLabels(XYZ start, XYZ labelPoint, string upperText, string lowerText, ViewPlan view)
		{
			TextNoteType noteType = GeometryHelper.FindTextNoteTypeByName(ResourceStrings.StringLookup.GetString(500), RevitDocument);
			if (noteType == null)
			{
				noteType = RevitUtils.CreateTextNoteType(RevitDocument, 3.5, 0.7, ResourceStrings.StringLookup.GetString(520));
			}
			// The lower note is placed 60 mm below labelPoint, and the upper note is then stacked
			// above it.
			XYZ lowerOffset = XYZ.BasisY * NumbericTools.mmToFeet(60.0);
			double hatchTextNoteWidth = EstimateTextWidth(lowerText, noteType);
			TextNote textNode = RevitDocument.GetTextNode(view, labelPoint - lowerOffset, XYZ.BasisX, XYZ.BasisY, hatchTextNoteWidth, TextAlignFlags.TEF_ALIGN_LEFT | TextAlignFlags.TEF_ALIGN_TOP, lowerText, noteType);
			// Regeneration is needed before Height is read; without it the new note's height is
			// not yet computed.
			RevitDocument.Regenerate();
			// Height is in paper units, so it is multiplied by the view scale to get model
			// distance; at 1:100 a 3 mm high note lifts the upper note 300 mm.
			double lowerHeight = textNode.Height * (double)view.Scale;
			XYZ upperPoint = new XYZ(labelPoint.X, labelPoint.Y + lowerHeight, labelPoint.Z);
			double hatchTextNoteWidth2 = EstimateTextWidth(upperText, noteType);
			TextNote textNode2 = RevitDocument.GetTextNode(view, upperPoint, XYZ.BasisX, XYZ.BasisY, hatchTextNoteWidth2, TextAlignFlags.TEF_ALIGN_LEFT | TextAlignFlags.TEF_ALIGN_TOP, upperText, noteType);
			RevitDocument.Regenerate();
			double maxWidth = 0.0;
			double textNoteWidth = textNode2.GetTextNoteWidth();
			double textNoteWidth2 = textNode.GetTextNoteWidth();
			XYZ baseDirection = textNode2.BaseDirection.Normalize();
			textNode2.UpDirection.Normalize();
			// When both texts are the same, only the upper note is kept.
			if (lowerText.Equals(upperText))
			{
				RevitDocument.Delete(textNode.Id);
			}
			maxWidth = Math.Max(maxWidth, hatchTextNoteWidth);
			maxWidth = Math.Max(maxWidth, hatchTextNoteWidth2);
			Line leaderLine = Line.CreateBound(start, labelPoint);
			RevitDocument.Create.NewDetailCurve(view, leaderLine);
			// The underline runs from labelPoint along the note's base direction for the longer
			// estimated width, scaled to model size.
			Line underline = Line.CreateBound(labelPoint, labelPoint.Add(baseDirection * maxWidth * (double)view.Scale));
			RevitDocument.Create.NewDetailCurve(view, underline);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private double EstimateTextWidth(string text, TextNoteType noteType)
		{
			// Multiplying by 100 and scale and then dividing by 100 leaves text size times scale,
			// and the final division by scale cancels it, so the result is length × size × width
			// factor in paper units, for example 10 × 3.5 mm × 0.7 = 24.5 mm.
			double textSize = noteType.get_Parameter(BuiltInParameter.TEXT_SIZE).AsDouble() * 100.0 * RevitDocument.ActiveView.Scale / 100.0;
			double widthScale = noteType.get_Parameter(BuiltInParameter.TEXT_WIDTH_SCALE).AsDouble();
			double charWidth = textSize * widthScale;
			return (double)text.Length * charWidth / RevitDocument.ActiveView.Scale;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void DrawSpanDimension(XYZ start, XYZ end, XYZ direction, ViewPlan view)
		{
			start.DistanceTo(end);
			// The dimension line runs straight between the two points, with no sideways offset.
			Line dimensionLine = Line.CreateBound(start, end);
			DrawDimension(start, end, direction, view, dimensionLine);
		}
	}
}
