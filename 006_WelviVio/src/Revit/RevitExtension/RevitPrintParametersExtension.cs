/*
 * Extension on PrintParameters that reads the mask-coincident-lines setting. A null object yields
 * false instead of throwing.
 */
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;

namespace WelviVio.Revit.RevitExtension
{
    public static class RevitPrintParametersExtension
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool GetMaskCoincidentLines(this PrintParameters printParam)
        {
            if (printParam == null) { return false; }
            return printParam.MaskCoincidentLines;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetMaskCoincidentLines(this PrintParameters printParam, bool bVal)
        {
        }
    }
}
