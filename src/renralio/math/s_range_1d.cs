/*
 * Pair of bounds; nothing ensures that _min does not exceed _max.
 */
namespace renralio.math
{
    public struct s_range_1d
    {
        public double _min;
        public double _max;
    }
}
