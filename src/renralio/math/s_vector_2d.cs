/*
 * Plain pair of doubles that converts implicitly to a WPF Point, as s_range_2d relies on when it
 * builds a Rect.
 */
using System.Windows;

namespace renralio.math
{
    public struct s_vector_2d
    {
        public double _x;
        public double _y;

        public s_vector_2d(double x, double y)
        {
            _x = x;
            _y = y;
        }

        public static implicit operator Point(s_vector_2d v)
        {
            return new Point(v._x, v._y);
        }
    }
}
