/*
 * Initialize, the instance constructor and the static constructor have empty bodies; NoInlining
 * keeps each a real method call.
 */
using System.Runtime.CompilerServices;

namespace RuntimeSupport
{
    internal class RuntimeGuard
    {
        private static bool initialized;

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public RuntimeGuard()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static RuntimeGuard()
        {
        }
    }
}
