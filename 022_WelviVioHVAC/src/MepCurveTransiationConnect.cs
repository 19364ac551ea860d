/*
 * Joins a list of ducts with a transition fitting whose family is chosen from the profile shapes
 * of the first and last duct. TransiationConnect picks a family name from those two shapes and
 * looks up its symbol in the owning document. It then asks the duct connect helper to create the
 * fitting and, on success, assigns the symbol and regenerates the document. It returns true only
 * when both the symbol and the fitting were obtained.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using WelviVio.Revit;

namespace WelviVio.HVAC
{
    public class MepCurveTransiationConnect
    {
        public static bool TransiationConnect(List<MEPCurve> lstMep)
        {
            // Stays false for non-duct curves, a symbol that is not found, or a fitting that is
            // not created.
            bool b = false;

            // An empty list throws here, and the first element alone decides both the document
            // used and whether the duct branch runs.
            MEPCurve mep = lstMep.First();
            Document doc = mep.Document;

            if (mep is Duct)
            {
                // Cast throws when this list is enumerated if any later element is not a Duct.
                List<Duct> ducts = lstMep.Cast<Duct>().ToList();

                string msg = string.Empty;
                HYDuctConnect ductConnect = new HYDuctConnect();
                ConnectDuctManage ductManage = new ConnectDuctManage();

                //取首尾两根风管
                HYPiping<Duct> ctor1 = new HYPiping<Duct>(ducts.First());
                HYPiping<Duct> ctor2 = new HYPiping<Duct>(ducts.Last());

                //通过使用Document、FamilyName获得特定的风管过渡件FamilySymbol
                string FamilyName = "风管等径多形状过渡件_同心_1W2_Duct_TransitionFitting_Concentric_Manifold";

                //如果两者都是矩形风管，则改变FamilyName
                if (ctor1.IsRect() && ctor2.IsRect())
                {
                    // Both ends rectangular keep the concentric name that was already set as the
                    // default.
                    FamilyName = "风管等径多形状过渡件_同心_1W2_Duct_TransitionFitting_Concentric_Manifold";
                }
                //如果两者都是圆形风管，则调整FamilyName
                else if (ctor1.Shape == ConnectorProfileType.Round && ctor2.Shape == ConnectorProfileType.Round)
                {
                    FamilyName = "风管等径多形状过渡件_偏心_1W2_Duct_TransitionFitting_Eccentric_Manifold";
                }
                //如果两者都是椭圆形风管，则调整FamilyName
                else if (ctor1.Shape == ConnectorProfileType.Oval && ctor2.Shape == ConnectorProfileType.Oval)
                {
                    FamilyName = "风管等径多形状过渡件_偏心_1W2_Duct_TransitionFitting_Eccentric_Manifold";
                }
                //如果只有一根是矩形风管，则调整FamilyName
                else if ((!ctor1.IsRect() && ctor2.IsRect()) || (ctor1.IsRect() && !ctor2.IsRect()))
                {
                    // A round end paired with an oval end matches no branch and keeps the
                    // concentric default.
                    FamilyName = "风管等径多形状过渡件_等径_1W2_Duct_TransitionFitting_Equal_Manifold";
                }

                // msg collects messages from this lookup and the fitting call, but the method
                // never returns it.
                FamilySymbol symbol = ductManage.GetFamilySymbol(FamilyName, doc, ref msg);
                FamilyInstance fitting = null;

                if (symbol != null)
                {
                    fitting = ductConnect.NewTransitionFitting(ducts, true, symbol, ref msg);
                }

                if (fitting != null && symbol != null)
                {
                    b = true;
                    fitting.Symbol = symbol;
                    // Regenerate updates the model after the symbol is reassigned.
                    mep.Document.Regenerate();
                }
            }

            return b;
        }
    }
}
