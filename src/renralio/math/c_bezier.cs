/*
 * Evaluates Bézier curves of degree one to three at parameter t using the Bernstein weights, for
 * scalars and for 2D vectors. t = 0 returns the first point and t = 1 the last. t is not clamped,
 * so values outside 0..1 extrapolate.
 */
namespace renralio.math
{
    public static class c_bezier
    {
        public static double linear(double v1, double v2, double t)
        {
            return (1 - t) * v1 + t * v2;
        }

        /// <summary>
        /// At t = 0.5 the weights are 1/4, 1/2, 1/4; for example, values 0, 4, 0 give 2.
        /// </summary>
        public static double square(double v1, double v2, double v3, double t)
        {
            double r1 = 1 - t;
            double r2 = r1 * r1;
            return r2 * v1 + 2 * t * r1 * v2 + t * t * v3;
        }

        /// <summary>
        /// At t = 0.5 the weights are 1/8, 3/8, 3/8, 1/8; for example, values 0, 0, 8, 8 give 4.
        /// </summary>
        public static double cubic(double v1, double v2, double v3, double v4, double t)
        {
            double  r1  = 1 - t;
            double  r2  = r1 * r1;
            double  r3  = t * t;
            double  r4  = t * r3;
            return r1 * r2 * v1 + 3 * t * r2 * v2 + 3 * r3 * r1 * v3 + r4 * v4;
        }

        /// <summary>
        /// The scalar linear form rewritten as v1 + (v2 - v1) * t, giving the same result per
        /// coordinate.
        /// </summary>
        public static s_vector_2d linear(s_vector_2d v1, s_vector_2d v2, double t)
        {
            return new s_vector_2d
            (
                v1._x + (v2._x - v1._x) * t, v1._y + (v2._y - v1._y) * t
            );
        }

        public static s_vector_2d square(s_vector_2d v1, s_vector_2d v2, s_vector_2d v3, double t)
        {
            double r1   = 1 - t;
            return new s_vector_2d
            (
                r1 * r1 * v1._x + 2 * t * r1 * v2._x + t * t* v3._x,
                r1 * r1 * v1._y + 2 * t * r1 * v2._y + t * t* v3._y
            );
        }

        public static s_vector_2d cubic(s_vector_2d v1, s_vector_2d v2, s_vector_2d v3, s_vector_2d v4, double t)
        {
            double  r1  = 1 - t;
            double  r2  = r1 * r1;
            double  r3  = t * t;
            double  r4  = t * r3;
            return new s_vector_2d
            (
                r1 * r2 * v1._x + 3 * t * r2 * v2._x + 3 * r3 * r1 * v3._x + r4 * v4._x,
                r1 * r2 * v1._y + 3 * t * r2 * v2._y + 3 * r3 * r1 * v3._y + r4 * v4._y
            );
        }
    }
}
