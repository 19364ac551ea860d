/*
 * Holds an internal class whose Initialize method, instance constructor and static constructor
 * have empty bodies and are marked never to be inlined.
 */
using System.Runtime.CompilerServices;

namespace DuctConnectOperationPro
{
internal class ModuleStartup
{
private static bool initialized;

[MethodImpl(MethodImplOptions.NoInlining)]
internal static void Initialize()
{
}

[MethodImpl(MethodImplOptions.NoInlining)]
public ModuleStartup()
{
}

[MethodImpl(MethodImplOptions.NoInlining)]
static ModuleStartup()
{
}

}
}
