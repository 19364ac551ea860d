/*
 * Collects picked points and, once at least three are held, draws one detail arc through the first
 * three in the active view, inside its own transaction.
 */
namespace ArcDrawing
{
  using StringTable = VelbeNex.StringTable;
  using System;
  using System.Collections.Generic;
  using Autodesk.Revit.DB;
  using Autodesk.Revit.UI;
  using VelbeNex.FormUtility.ModelessFormControlSuite.ModelLayer;

  internal class ArcStack : IOperateStack
  {
    private UIDocument uiDocument;

    private List<XYZ> points;

    internal ArcStack(UIDocument uiDoc)
    {
      points = new List<XYZ>();
      uiDocument = uiDoc;
    }

    public void AddToStack(object item)
    {
      // Only XYZ items are kept; any other item is dropped without notice.
      if (item is XYZ && item != null)
      {
        points.Add(item as XYZ);
      }
    }

    public void ClearStack()
    {
      points = new List<XYZ>();
    }

    public bool TryFinishStack()
    {
      if (points.Count >= 3)
      {
        Transaction transaction = new Transaction(uiDocument.Document, StringTable.StringLookup.ftR4lRkGqW(272));
        try
        {
          // Arc.Create treats the first two points as the ends and the third as a point on the
          // arc. It runs before Start, so a bad triple throws with no transaction open, which is
          // why the rollback checks HasStarted first.
          Arc curve = Arc.Create(points[0], points[1], points[2]);
          transaction.Start();
          uiDocument.Document.Create.NewDetailCurve(uiDocument.ActiveView, curve);
          transaction.Commit();
        }
        catch (Exception)
        {
          if (transaction.HasStarted())
          {
            transaction.RollBack();
          }
        }
        // True is returned whenever three points exist, even if creation threw and was rolled
        // back.
        return true;
      }
      return false;
    }
  }
}
