/*
 * Process-wide registry of objects keyed by integer, created empty once and replaceable as a whole
 * through its setter.
 */
namespace SharedState
{
  using System.Collections.Generic;

  internal static class SharedData
  {
    private static Dictionary<int, object> registry;

    public static Dictionary<int, object> GetRegistry()
    {
      return registry;
    }

    public static void SetRegistry(Dictionary<int, object> value)
    {
      registry = value;
    }

    static SharedData()
    {
      registry = new Dictionary<int, object>();
    }
  }
}
