/*
 * Gives the loop its point picker and the drawing stack for the chosen mode.
 */
namespace StackFactory
{
  using Autodesk.Revit.UI;
  using VelbeNex.FormUtility.ModelessFormControlSuite.ModelLayer;

  internal class OperateStackFactory : IOperateStackFactory
  {
    private UIDocument uiDocument;

    internal OperateStackFactory(UIDocument uiDoc)
    {
      uiDocument = uiDoc;
    }

    /// <summary>
    /// The index is ignored; every mode picks points with Selection.PickPoint.
    /// </summary>
    public PickObjectMethod GetAPickMethod(int index) => new PickObjectMethod(uiDocument.Selection.PickPoint);

    public IOperateStack GetAStack(int index)
    {
      // 0 gives a line stack; any other index gives an arc stack.
      if (index == 0)
      {
        return new LineDrawing.LineStack(uiDocument);
      }
      return new ArcDrawing.ArcStack(uiDocument);
    }
  }
}
