/*
 * Maps a connection style to the operation object that carries it out, passing the UI document and
 * the pick-point flag through to its constructor unchanged.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using WelviVio.Controls;
using WelviVio.HVAC;
using WelviVio.Public;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    /// <summary>
    /// 操作对象的工厂类
    /// </summary>
    public static class OperationFactory
    {
        public static ConnOperation GetConnectOperation(ConnSelectStyle connStyle, UIDocument uiDoc,bool connPointSel)
        {
            // Stays null when connStyle matches none of the seven cases, so callers must check the
            // result before using it.
            ConnOperation connOp = null;
            switch (connStyle)
            {
                case ConnSelectStyle.Elbow:
                    connOp = new ElbowConnOperation(uiDoc, connPointSel);
                    break;
                case ConnSelectStyle.Lateral:
                    connOp = new LateralConnOperation(uiDoc, connPointSel);
                    break;
                case ConnSelectStyle.Tee:
                    connOp = new TeeConnOperation(uiDoc, connPointSel);
                    break;
                case ConnSelectStyle.Cross:
                    connOp = new CrossConnOperation(uiDoc, connPointSel);
                    break;
                case ConnSelectStyle.Reduce:
                    connOp = new ReduceConnOperation(uiDoc, connPointSel);
                    break;
                case ConnSelectStyle.Round:
                    connOp = new RoundConnOperation(uiDoc, connPointSel);
                    break;
                case ConnSelectStyle.Back:
                    connOp = new BackConnOperation(uiDoc, connPointSel);
                    break;
            }
            return connOp;
        }
    }
}
