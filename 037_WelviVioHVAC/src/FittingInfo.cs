/*
 * Pairs a system class with a fitting name in two public string fields.
 */
using System.Runtime.CompilerServices;

namespace WelviVio.HVAC
{
    public class FittingInfo
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FittingInfo()
        {
            // Both fields start as empty strings, not null, until a caller assigns them.
            this.systemClass = "";
            this.fittingName = "";
        }
        public string systemClass;
        public string fittingName;

    }
}
