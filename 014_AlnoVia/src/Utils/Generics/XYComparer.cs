/*
 * Exposes VelbeNex's XYComparer under this namespace, adding no behavior of its own.
 */
using System.Runtime.CompilerServices;

namespace AlnoVia.Utils.Generics
{
    /// <summary>
    /// XY比较器。
    /// </summary>
    public class XYComparer : VelbeNex.RevitObjectCompareUtility.XYComparer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public XYComparer()
        {

        }
    }
}
