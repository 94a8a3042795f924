/*
 * Maps a data rectangle onto a view of a given pixel size, with y pointing up, and applies that
 * mapping to points, sizes, vectors and rectangles. The matrix is built once in the constructor by
 * generate_transform_matrix, and every method reads it. Size methods use only the scale part,
 * while point and vector methods also add the offset.
 */
namespace renralio.draw
{
    using renralio.math;
    using System.Windows;
    using System.Windows.Media;

    public class c_transform
    {
        public c_transform(s_range_2d range_show, s_vector_2d size_view)
        {
            _transform          = generate_transform_matrix(range_show, size_view);
        }

        public Transform    transform
        {
            get
            {
                return _transform;
            }
        }

        /// <summary>
        /// Absolute values keep sizes positive even though the y scale is negative.
        /// </summary>
        public Size transform_size(Size s)
        {
            Matrix  mx  = _transform.Matrix;
            return new Size(System.Math.Abs(s.Width * mx.M11 + s.Height * mx.M21), System.Math.Abs(s.Width * mx.M12 + s.Height * mx.M22));
        }

        public Size transform_size(s_vector_2d s)
        {
            Matrix  mx  = _transform.Matrix;
            return new Size(System.Math.Abs(s._x * mx.M11 + s._y * mx.M21), System.Math.Abs(s._x * mx.M12 + s._y * mx.M22));
        }

        /// <summary>
        /// Keeps the sign, so a positive data height comes back negative.
        /// </summary>
        public s_vector_2d transform_size_vector(Size s)
        {
            Matrix  mx  = _transform.Matrix;
            return new s_vector_2d(s.Width * mx.M11 + s.Height * mx.M21, s.Width * mx.M12 + s.Height * mx.M22);
        }

        public s_vector_2d transform_size_vector(s_vector_2d s)
        {
            Matrix  mx  = _transform.Matrix;
            return new s_vector_2d(s._x * mx.M11 + s._y * mx.M21, s._x * mx.M12 + s._y * mx.M22);
        }

        public Point transform_point(Point p)
        {
            return _transform.Transform(p);
        }

        /// <summary>
        /// Computes by hand what Transform.Transform does, for the library's own vector type.
        /// </summary>
        public Point transform_point(s_vector_2d p)
        {
            Matrix  mx  = _transform.Matrix;
            return new Point(p._x * mx.M11 + p._y * mx.M21 + mx.OffsetX, p._x * mx.M12 + p._y * mx.M22 + mx.OffsetY);
        }

        public s_vector_2d transform_vector(Point p)
        {
            Matrix  mx  = _transform.Matrix;
            return new s_vector_2d(p.X * mx.M11 + p.Y * mx.M21 + mx.OffsetX, p.X * mx.M12 + p.Y * mx.M22 + mx.OffsetY);
        }

        public s_vector_2d transform_vector(s_vector_2d p)
        {
            Matrix  mx  = _transform.Matrix;
            return new s_vector_2d(p._x * mx.M11 + p._y * mx.M21 + mx.OffsetX, p._x * mx.M12 + p._y * mx.M22 + mx.OffsetY);
        }

        /// <summary>
        /// Corners keep their order, so after the y flip the result's _min has the larger screen y.
        /// </summary>
        public s_range_2d   transform_range(s_range_2d r)
        {
            return new s_range_2d(transform_vector(r._min), transform_vector(r._max));
        }

        public s_range_2d transform_range(Rect r)
        {
            return new s_range_2d(transform_vector(r.TopLeft), transform_vector(r.BottomRight));
        }

        /// <summary>
        /// The Rect is built from the two transformed corners, which swap top and bottom because of
        /// the y flip.
        /// </summary>
        public Rect transform_rect(s_range_2d r)
        {
            return new Rect(transform_vector(r._min), transform_vector(r._max));
        }

        public Rect transform_rect(Rect r)
        {
            return new Rect(transform_vector(r.TopLeft), transform_vector(r.BottomRight));
        }

        /// <summary>
        /// Computes x' = (x - min.x) * sx and y' = view height - (y - min.y) * sy. For example,
        /// range (0,0)-(10,5) in a 100x50 view gives sx = sy = 10, so (0,0) maps to (0,50) and
        /// (10,5) maps to (100,0). A zero width or height gives an infinite scale.
        /// </summary>
        public static MatrixTransform generate_transform_matrix(s_range_2d range_show, s_vector_2d size_view)
        {
            s_vector_2d range_size              = range_show.size;
            s_vector_2d range_offset            = range_show._min;
            double scale_horz                   = size_view._x / range_size._x;
            double scale_vert                   = size_view._y / range_size._y;
            return new MatrixTransform(scale_horz, 0, 0, -scale_vert, -range_offset._x * scale_horz, size_view._y + range_offset._y * scale_vert);
        }

        protected MatrixTransform   _transform;
    }
}
