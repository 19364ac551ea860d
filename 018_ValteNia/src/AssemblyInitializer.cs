/*
 * Declares a class whose instance constructor, static constructor and static Initialize method all
 * have empty bodies and are marked never to be inlined.
 */
using System.Runtime.CompilerServices;

namespace ValteNia
{
    internal class AssemblyInitializer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public AssemblyInitializer()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static AssemblyInitializer()
        {
        }

        /// <summary>
        /// Calling this does no work, but NoInlining keeps it a real call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void Initialize()
        {
        }

        private static bool initialized = false;
    }
}
