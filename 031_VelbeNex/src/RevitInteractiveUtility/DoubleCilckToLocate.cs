/*
 * Brings an element into view after a double click. The active view is first switched to the
 * requested view. An element from the current document is shown and selected. An element from
 * another document instead has the current document's active view zoomed to its bounding box, and
 * twelve red model lines can be drawn around that box and selected. Both paths then run AdjustView
 * in a transaction; for a 3D view, this narrows the section box to the element's Y range.
 */
namespace RevitInteractiveUtility
{
  using StringTable = VelbeNex.StringTable;
  using System;
  using System.Collections.Generic;
  using Autodesk.Revit.DB;
  using Autodesk.Revit.UI;
  using WelviVio.Revit;
  using ZalreNor.Math;
  using VelbeNex.ElementCreatUtility;
  using VelbeNex.TransactionUtility;
  using VelbeNex.XYZUtility;

  public class DoubleCilckToLocate
  {
    /// <summary>
    /// The lower and upper offsets are built from -10 and +10 on every axis; they grow the drawn
    /// box outward so its lines do not sit on the element's faces.
    /// </summary>
    private static XYZ lowerOffset;

    private static XYZ upperOffset;

    private static string lineTypeName;

    static DoubleCilckToLocate()
    {
      lowerOffset = new XYZ(UnitUtility.MMToFeet(-10d), UnitUtility.MMToFeet(-10d), UnitUtility.MMToFeet(-10d));
      upperOffset = new XYZ(UnitUtility.MMToFeet(10d), UnitUtility.MMToFeet(10d), UnitUtility.MMToFeet(10d));
      lineTypeName = StringTable.StringLookup.ftR4lRkGqW(504);
    }

    /// <summary>
    /// The returned list holds the ids from LocateOtherDocumentElement; the bounding box lines are
    /// only drawn for an element from another document.
    /// </summary>
    public static List<ElementId> DoubleClickToLocate(UIDocument uiDoc, View view, Element elementToLocate, Document currenDoc, bool isAddBoundingBox = false)
    {
      List<ElementId> list = new List<ElementId>();
      // The view is switched only when it differs, which avoids reactivating a view that is
      // already active.
      if (!uiDoc.ActiveView.Id.Equals(view.Id))
      {
        uiDoc.ActiveView = view;
      }
      Document document = elementToLocate.Document;
      // For the current document's element, the returned list stays empty, because no lines are
      // created.
      if (currenDoc.Equals(document))
      {
        uiDoc.ShowElements(elementToLocate);
        List<Element> selectedElements = new List<Element>();
        selectedElements.Add(elementToLocate);
        BoundingBoxXYZ boundingBoxXYZ = elementToLocate.get_BoundingBox(null);
        Assist.RevitVersionFuncs.SetSelection(uiDoc.Selection, selectedElements);
        List<object> input = new List<object> { view, boundingBoxXYZ };
        // Any exception that DoTransaction reports is discarded.
        RevitTransactionManger.DoTransaction(uiDoc.Document, AdjustViewWork, input, out Exception _, false);
        return list;
      }
      list = LocateOtherDocumentElement(currenDoc, elementToLocate, uiDoc, isAddBoundingBox);
      return list;
    }

    private static bool AdjustViewWork(object input)
    {
      AdjustView((input as List<object>)[0] as View, (input as List<object>)[1] as BoundingBoxXYZ);
      return true;
    }

    private static void AdjustView(View view, BoundingBoxXYZ boundingBox)
    {
      if (view == null || boundingBox == null)
      {
        return;
      }
      // 3D views have their section box adjusted; plan views go to AdjustPlanView; other view
      // types are left unchanged.
      if (view is View3D)
      {
        AdjustSectionBox(view as View3D, boundingBox);
        return;
      }
      ViewPlan viewPlan = view as ViewPlan;
      if (viewPlan != null)
      {
        AdjustPlanView(viewPlan, boundingBox);
      }
    }

    private static void AdjustPlanView(ViewPlan viewPlan, BoundingBoxXYZ boundingBox)
    {
    }

    /// <summary>
    /// The Y extent of the section box is set to that of the element's box, and the result is
    /// applied to the view.
    /// </summary>
    private static void AdjustSectionBox(View3D view3D, BoundingBoxXYZ boundingBox)
    {
      BoundingBoxXYZ sectionBox = view3D.GetSectionBox();
      XYZ max = sectionBox.Max;
      XYZ min = sectionBox.Min;
      // Only Y is taken from the element's box; the section box keeps its own X and Z extents.
      sectionBox.Max = XYZUtilityMethod.SetY(max, boundingBox.Max.Y);
      sectionBox.Min = XYZUtilityMethod.SetY(min, boundingBox.Min.Y);
      RevitDocumentExtension.SetHYSectionBox(view3D, sectionBox);
    }

    private static List<ElementId> LocateOtherDocumentElement(Document doc, Element element, UIDocument uiDoc, bool isAddBoundingBox)
    {
      List<ElementId> list = new List<ElementId>();
      View activeView = doc.ActiveView;
      // The box is taken relative to the current document's active view; a null box returns an
      // empty list without zooming or drawing.
      BoundingBoxXYZ boundingBoxXYZ = element.get_BoundingBox(activeView);
      if (boundingBoxXYZ == null)
      {
        return list;
      }
      UIView activeUIView = null;
      // The UIView matching the active view is needed, because zooming is done on a UIView, not a
      // View.
      foreach (UIView openUIView in uiDoc.GetOpenUIViews())
      {
        if (openUIView.ViewId.Equals(activeView.Id))
        {
          activeUIView = openUIView;
          break;
        }
      }
      activeUIView.ZoomAndCenterRectangle(boundingBoxXYZ.Min, boundingBoxXYZ.Max);
      if (isAddBoundingBox)
      {
        List<Element> createdElements = new List<Element>();
        // Line creation commits its own transactions, so the lines exist before they are selected.
        list = CreateBoundingBoxLines(doc, boundingBoxXYZ, ref createdElements);
        if (createdElements.Count > 0)
        {
          Assist.RevitVersionFuncs.SetSelection(uiDoc.Selection, createdElements);
        }
      }
      // The view adjustment runs on uiDoc's document, after any boundary lines have been created.
      List<object> input = new List<object> { activeView, boundingBoxXYZ };
      RevitTransactionManger.DoTransaction(uiDoc.Document, AdjustViewWork, input, out Exception _, false);
      return list;
    }

    private static List<ElementId> CreateBoundingBoxLines(Document doc, BoundingBoxXYZ boundingBox, ref List<Element> createdElements)
    {
      GraphicsStyle lineType = LineTypeCreatUtilityMethod.CreateLineType(doc, lineTypeName, new Color(byte.MaxValue, 0, 0), 1, GraphicsStyleType.Cut);
      List<ElementId> list = new List<ElementId>();
      // Corners A to D share min.Z for the bottom ring and max.Z for the top ring. For example,
      // after the offsets, with min (0,0,0) and max (4,2,3), the bottom ring runs (0,0,0),
      // (4,0,0), (4,2,0), (0,2,0) and back to the start.
      XYZ min = boundingBox.Min + lowerOffset;
      XYZ max = boundingBox.Max + upperOffset;
      XYZ bottomA = min;
      XYZ bottomB = new XYZ(max.X, min.Y, bottomA.Z);
      XYZ bottomC = new XYZ(min.X, max.Y, bottomA.Z);
      XYZ bottomD = new XYZ(max.X, max.Y, bottomA.Z);
      XYZ topA = new XYZ(min.X, min.Y, max.Z);
      XYZ topB = new XYZ(max.X, min.Y, topA.Z);
      XYZ topC = new XYZ(min.X, max.Y, topA.Z);
      XYZ topD = new XYZ(max.X, max.Y, topA.Z);
      List<KeyValuePair<XYZ, XYZ>> bottomEdges = new List<KeyValuePair<XYZ, XYZ>>();
      bottomEdges.Add(new KeyValuePair<XYZ, XYZ>(bottomA, bottomB));
      bottomEdges.Add(new KeyValuePair<XYZ, XYZ>(bottomB, bottomD));
      bottomEdges.Add(new KeyValuePair<XYZ, XYZ>(bottomD, bottomC));
      bottomEdges.Add(new KeyValuePair<XYZ, XYZ>(bottomC, bottomA));
      List<KeyValuePair<XYZ, XYZ>> topEdges = new List<KeyValuePair<XYZ, XYZ>>();
      topEdges.Add(new KeyValuePair<XYZ, XYZ>(topA, topB));
      topEdges.Add(new KeyValuePair<XYZ, XYZ>(topB, topD));
      topEdges.Add(new KeyValuePair<XYZ, XYZ>(topD, topC));
      topEdges.Add(new KeyValuePair<XYZ, XYZ>(topC, topA));
      // The four vertical edges are split into two pairs, and each edge group is made in its own
      // call. A failure therefore rolls back only that group of lines, giving at most twelve lines
      // in total.
      List<KeyValuePair<XYZ, XYZ>> verticalEdges = new List<KeyValuePair<XYZ, XYZ>>();
      verticalEdges.Add(new KeyValuePair<XYZ, XYZ>(topA, bottomA));
      verticalEdges.Add(new KeyValuePair<XYZ, XYZ>(topD, bottomD));
      List<KeyValuePair<XYZ, XYZ>> otherVerticalEdges = new List<KeyValuePair<XYZ, XYZ>>();
      otherVerticalEdges.Add(new KeyValuePair<XYZ, XYZ>(topB, bottomB));
      otherVerticalEdges.Add(new KeyValuePair<XYZ, XYZ>(topC, bottomC));
      list.AddRange(CreateModelLines(doc, lineType, bottomEdges, ref createdElements));
      list.AddRange(CreateModelLines(doc, lineType, topEdges, ref createdElements));
      list.AddRange(CreateModelLines(doc, lineType, verticalEdges, ref createdElements));
      list.AddRange(CreateModelLines(doc, lineType, otherVerticalEdges, ref createdElements));
      return list;
    }

    private static List<ElementId> CreateModelLines(Document doc, GraphicsStyle lineStyle, List<KeyValuePair<XYZ, XYZ>> edges, ref List<Element> createdElements)
    {
      List<ElementId> list = new List<ElementId>();
      // An empty group returns at once, without opening a transaction.
      if (edges.Count == 0)
      {
        return new List<ElementId>();
      }
      Transaction transaction = new Transaction(doc, StringTable.StringLookup.ftR4lRkGqW(466));
      try
      {
        transaction.Start();
        foreach (KeyValuePair<XYZ, XYZ> item in edges)
        {
          XYZ key = item.Key;
          XYZ value = item.Value;
          XYZ direction = (value - key).Normalize();
          XYZ crossDirection = null;
          // A model curve must lie in its sketch plane, so the plane is spanned by the edge
          // direction and a perpendicular. For a horizontal edge, crossing with Z gives a
          // horizontal perpendicular. A vertical edge would give a zero vector with Z, so X is
          // used instead.
          if (MathUtility.IsEqual(key.Z, value.Z))
          {
            crossDirection = direction.CrossProduct(XYZ.BasisZ);
          }
          else
          {
            crossDirection = direction.CrossProduct(XYZ.BasisX);
          }
          Plane plane = Assist.RevitVersionFuncs.CreatePlanByOriginAndBasis(key, crossDirection, direction);
          SketchPlane hostDetail = SketchPlane.Create(doc, plane);
          Curve curve = Line.CreateBound(item.Key, item.Value);
          curve.SetGraphicsStyleId(lineStyle.Id);
          ModelCurve modelCurve = doc.Create.NewModelCurve(curve, hostDetail);
          modelCurve.LineStyle = lineStyle;
          list.Add(modelCurve.Id);
          createdElements.Add(modelCurve);
        }
        transaction.Commit();
      }
      catch (System.Exception)
      {
        // On any failure, the whole group is rolled back and an empty id list is returned.
        transaction.RollBack();
        return new List<ElementId>();
      }
      return list;
    }
  }
}
