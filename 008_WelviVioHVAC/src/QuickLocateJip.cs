/*
 * Moves a line jig's cursor point during the end-point stage so the line follows a chosen snapping
 * mode. The constructor starts the jig with no operation. Draw first lets the base class paint,
 * then converts the cursor from client to Revit coordinates and moves it with a JigFuncs helper
 * chosen by ResetPoint.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using TelviNex;

namespace WelviVio.HVAC
{
    public class QuickLocateJip : XLineJig
    {
        public QuickLocateJip(UIDocument uiDoc)
            : base(uiDoc)
        {
            JigStage = EStage.eNoOper;
        }

        public override void Draw(PaintEventArgs paintEventArgs)
        {
            base.Draw(paintEventArgs);
           
            // Nothing is adjusted when no cursor point is recorded or no paint arguments were
            // passed.
            if (!m_ptCur.IsEmpty && paintEventArgs != null)
            {
                if (JigStage == EStage.eEndPt)
                {
                    XYZ ptCurRevit = Client2Revit(m_ptCur);

                    // 正交
                    if (ResetPoint == EResetPoint.eByAngle)
                    {
                        // Projects the cursor onto the direction from StartPoint at LineAngle,
                        // then writes it back to m_ptCur in client coordinates.
                        XYZ ptProjection = JigFuncs.GetProjectPoint(UiDoc, ptCurRevit, StartPoint, LineAngle);
                        m_ptCur = Revit2Client(ptProjection);
                    }
                    // 投影
                    else if (ResetPoint == EResetPoint.eByOrtho)
                    {
                        // Snaps the cursor relative to StartPoint and writes it back to m_ptCur in
                        // client coordinates.
                        XYZ ptOrtho = JigFuncs.GetOrthoPoint(UiDoc, ptCurRevit, StartPoint);
                        m_ptCur = Revit2Client(ptOrtho);
                    }
                    // 对齐
                    else if (ResetPoint == EResetPoint.eByAxis)
                    {
                        XYZ ptCurAlign = JigFuncs.GetAxisPoint(UiDoc, ptCurRevit, StartPoint);
                    }
                }
               
            }
        }
    }


}
