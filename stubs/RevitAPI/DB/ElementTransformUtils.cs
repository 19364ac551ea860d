// Stands in for Revit's RevitAPI.dll (Autodesk.Revit.DB.ElementTransformUtils): moving, rotating, mirroring and
// copying elements held in the Document's memory; connectors of family instances go along (moved, with the
// ends of the runs joined to them).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
	public static partial class ElementTransformUtils
	{
		/// <summary>
		/// Copies elements between documents (or views). Types whose names the destination already has are reported to the
		/// options' handler: Abort copies nothing, otherwise the destination's types are kept and those are not copied.
		/// </summary>
		public static ICollection<ElementId> CopyElements(Document sourceDocument, ICollection<ElementId> elementsToCopy, Document destinationDocument, Transform transform, CopyPasteOptions options)
		{
			List<ElementId> copies = new List<ElementId>();
			Func<Element, bool> clashes = source => source is ElementType
				&& destinationDocument.AllElements().OfType<ElementType>().Any(t => t.Name == source.Name && t.GetType() == source.GetType());
			bool anyClash = elementsToCopy.Select(sourceDocument.GetElement).Any(e => e != null && clashes(e));
			if (anyClash && options?.handler != null && options.handler.OnDuplicateTypeNamesFound(new DuplicateTypeNamesHandlerArgs()) == DuplicateTypeAction.Abort)
			{
				return copies;
			}
			foreach (ElementId id in elementsToCopy)
			{
				Element source = sourceDocument.GetElement(id);
				if (source == null || clashes(source)) continue;
				Element copy = source.CopyInto(destinationDocument);
				if (transform != null && !transform.IsIdentity)
				{
					if (copy.Location is LocationPoint point) point.Point = transform.OfPoint(point.Point);
					else if (copy.Location is LocationCurve curve) curve.Curve = curve.Curve.CreateTransformed(transform);
					(copy as FamilyInstance)?.TransformConnectors(transform);
				}
				copies.Add(copy.Id);
			}
			return copies;
		}

		public static ICollection<ElementId> CopyElements(View sourceView, ICollection<ElementId> elementsToCopy, View destinationView, Transform transform, CopyPasteOptions options)
		{
			ICollection<ElementId> copies = CopyElements(sourceView.Document, elementsToCopy, destinationView.Document, transform, options);
			foreach (ElementId id in copies)
			{
				Element copy = destinationView.Document.GetElement(id);
				if (copy.OwnerViewId != ElementId.InvalidElementId) copy.OwnerViewId = destinationView.Id;
			}
			return copies;
		}

		public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
		{
			Element element = document.GetElement(elementToMove);
			element?.Location?.Move(translation);
			// As in Revit, a run's end joined to a moved instance's connector follows it.
			if (element is FamilyInstance instance && instance.MEPModel?.ConnectorManager != null)
				foreach (Connector connector in instance.MEPModel.ConnectorManager.connectors)
					foreach (Connector end in connector.links.Where(l => l.Owner is MEPCurve && l.Id < 2).ToList())
					{
						LocationCurve run = (LocationCurve)end.Owner.Location;
						run.Curve = Line.CreateBound(end.Id == 0 ? connector.Origin : run.Curve.GetEndPoint(0), end.Id == 1 ? connector.Origin : run.Curve.GetEndPoint(1));
					}
		}

		public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
		{
			foreach (ElementId id in elementsToMove) MoveElement(document, id, translation);
		}

		public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
		{
			Element element = document.GetElement(elementToRotate);
			if (element is TextElement text)
			{
				// A text element's location is worked out from its Coord: turn the point and the text's directions.
				Transform rotation = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
				text.Coord = rotation.OfPoint(text.Coord);
				text.BaseDirection = rotation.OfVector(text.BaseDirection);
				text.UpDirection = rotation.OfVector(text.UpDirection);
				return;
			}
			element?.Location?.Rotate(axis, angle);
		}

		public static void RotateElements(Document document, ICollection<ElementId> elementsToRotate, Line axis, double angle)
		{
			foreach (ElementId id in elementsToRotate) RotateElement(document, id, axis, angle);
		}

		public static ICollection<ElementId> CopyElement(Document document, ElementId elementToCopy, XYZ translation)
		{
			return CopyElements(document, new List<ElementId> { elementToCopy }, translation);
		}

		/// <summary>Copies elements (with their parameters and, for family instances, their connectors) and moves the copies.</summary>
		public static ICollection<ElementId> CopyElements(Document document, ICollection<ElementId> elementsToCopy, XYZ translation)
		{
			List<ElementId> copies = new List<ElementId>();
			foreach (ElementId id in elementsToCopy)
			{
				Element source = document.GetElement(id);
				if (source == null) continue;
				Element copy = source.CopyInto(document);
				MoveElement(document, copy.Id, translation);
				copies.Add(copy.Id);
			}
			return copies;
		}

		public static void MirrorElement(Document document, ElementId elementToMirror, Plane plane)
		{
			MirrorElements(document, new List<ElementId> { elementToMirror }, plane, true);
		}

		public static IList<ElementId> MirrorElements(Document document, ICollection<ElementId> elementsToMirror, Plane plane, bool mirrorCopies)
		{
			Transform reflection = Transform.CreateReflection(plane);
			List<ElementId> results = new List<ElementId>();
			foreach (ElementId id in elementsToMirror)
			{
				Element source = document.GetElement(id);
				if (source == null) continue;
				Element target = mirrorCopies ? source.CopyInto(document) : source;
				if (target.Location is LocationPoint point) point.Point = reflection.OfPoint(point.Point);
				else if (target.Location is LocationCurve curve) curve.Curve = curve.Curve.CreateTransformed(reflection);
				if (target is FamilyInstance instance)
				{
					instance.Mirrored = !instance.Mirrored;
					instance.TransformConnectors(reflection);
				}
				results.Add(target.Id);
			}
			return results;
		}
	}

	public partial class Element
	{
		/// <summary>A copy of this element added to the document under a new id.</summary>
		internal Element CopyInto(Document target)
		{
			Element copy = (Element)MemberwiseClone();
			List<Parameter> parameters = parameterList;
			copy.ResetCopy();
			copy.AfterCopy(this);
			target.AddElement(copy);
			if (Location is LocationPoint point) copy.Location = new LocationPoint(point.Point) { Rotation = point.Rotation };
			else if (Location is LocationCurve curve) copy.Location = new LocationCurve(curve.Curve.Clone());
			foreach (Parameter parameter in parameters) copy.parameterList.Add(parameter.CopyTo(copy));
			return copy;
		}

		internal virtual void AfterCopy(Element source) { }
	}
}
