/*
 * Holds a start and end index, both -1 until assigned.
 */
namespace PolygonSupport {
    class RangeIndexPair {
        public int Start;
        public int End;
        public RangeIndexPair() {
            Start = -1;
            End = -1;
        }
    }
}
