/*
 * Collects picked points and, once at least two are held, draws one straight detail line between
 * the first two in the active view, inside its own transaction.
 */
namespace LineDrawing
{
  using StringTable = VelbeNex.StringTable;
  using System;
  using System.Collections.Generic;
  using Autodesk.Revit.DB;
  using Autodesk.Revit.UI;
  using VelbeNex.FormUtility.ModelessFormControlSuite.ModelLayer;

  internal class LineStack : IOperateStack
  {
    private UIDocument uiDocument;

    private List<XYZ> points;

    internal LineStack(UIDocument uiDoc)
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
      if (points.Count >= 2)
      {
        Transaction transaction = new Transaction(uiDocument.Document, StringTable.StringLookup.ftR4lRkGqW(288));
        try
        {
          // The line is built before Start, so coincident points throw with no transaction open,
          // which is why the rollback checks HasStarted first.
          Line curve = Line.CreateBound(points[0], points[1]);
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
        // True is returned whenever two points exist, even if creation threw and was rolled back.
        return true;
      }
      return false;
    }
  }
}
