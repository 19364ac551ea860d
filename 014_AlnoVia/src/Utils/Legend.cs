/*
 * Holds a legend's name and its list of curve entries, which LegendCommon.GetFamily2DImg fills;
 * both properties are plain get/set pairs with no checks.
 */
using AlnoVia.Utils;
using System.Collections.Generic;

namespace AlnoVia.Utils
{
    public class Legend
    {
        string name;
        List<CurList.CurveInfo> curves;
    
        public string Name
        {
            get => name;
            set => name = value;
        }
        public List<CurList.CurveInfo> Curves
        {
            get => curves;
            set => curves = value;
        }
    }
}
