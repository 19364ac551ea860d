/*
 * Holds topology search's default tolerance in a shared, writable static field.
 */
namespace TopologySearch.LoopSearch
{
    public class Tolerance
    {
        /// <summary>
        /// 拓补搜索的默认搜索允许范围
        /// </summary>
        public static double m_Tolerance = 0.0001;
    }
}
