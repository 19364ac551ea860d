/*
 * Holds one shared public tolerance constant. The class has no other state or behaviour.
 */
using Autodesk.Revit.DB;
using System.Runtime.CompilerServices;

namespace AlnoVia.Utils
{
    public class Tolerance
    {
        public const double m_Tolerance = 0.032;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Tolerance()
        {            
        }
    }
}
