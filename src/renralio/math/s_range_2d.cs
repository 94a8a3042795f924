/*
 * Axis-aligned box given by two corner vectors, with a size, value equality and an implicit
 * conversion to a WPF Rect. The fields are public and unchecked, so the corners may be given in
 * either order.
 */
using System.Windows;

namespace renralio.math
{
    public struct s_range_2d
    {
        public s_vector_2d _min;
        public s_vector_2d _max;

        /// <summary>
        /// Default value: both corners at the origin, so the size is zero.
        /// </summary>
        public static readonly s_range_2d cv_empty = new s_range_2d();

        public s_range_2d(s_vector_2d min, s_vector_2d max)
        {
            _min = min;
            _max = max;
        }

        public s_vector_2d size
        {
            // For example, min (1,2) and max (4,6) give a size of (3,4). Swapped corners give
            // negative components.
            get { return new s_vector_2d(_max._x - _min._x, _max._y - _min._y); }
        }

        public static bool operator ==(s_range_2d a, s_range_2d b)
        {
            // Compares exact doubles, so a NaN component makes the ranges unequal.
            return a._min._x == b._min._x && a._min._y == b._min._y && a._max._x == b._max._x && a._max._y == b._max._y;
        }

        public static bool operator !=(s_range_2d a, s_range_2d b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return obj is s_range_2d && this == (s_range_2d)obj;
        }

        public override int GetHashCode()
        {
            // Hashes the same four components that == compares, keeping hashing consistent with
            // equality.
            return System.HashCode.Combine(_min._x, _min._y, _max._x, _max._y);
        }

        public static implicit operator Rect(s_range_2d r)
        {
            // Rect(Point, Point) builds the smallest rect containing both points, so swapped
            // corners still give a valid Rect.
            return new Rect(r._min, r._max);
        }
    }
}
