// The runtime string table, which was not shipped: each string answers its own key.
namespace SeltaZo.Public
{
    public static class FixArchKernel
    {
        public static string GetCurRuntimeRes(int nKey)
        {
            return nKey.ToString();
        }
    }
}
