/*
 * Draws a set of two-dimensional point series as polylines on the cached bitmap of
 * c_image_draw_view, placing each point by its own x and y. Curves live in c_curve records stored
 * both in _curves_arr, whose order sets the painting order, and in _curves, keyed by caller-given
 * identifiers. A record's index field mirrors its slot in the list, so insertion, removal and
 * reordering renumber the shifted records. The data range can be set as a whole or one bound at a
 * time through the four Rulers properties. Changes end in redraw_update, and on_draw_graphics maps
 * the points through that range onto the pixel area.
 */
using System.Collections.Generic;
using renralio.math;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Interop;
using System.Collections;
using renralio.draw;

namespace renralio.controls
{
    public class c_curve_2d_view : c_image_draw_view
    {
        /// <summary>
        /// The whole data range; assigning an equal value leaves the picture untouched.
        /// </summary>
        public s_range_2d range
        {
            get { return _range; }
            set
            {
                if (_range != value)
                {
                    _range = value;
                    redraw_update();
                }
            }
        }

        #region property_range

        /// <summary>
        /// Shown under Rulers in a property grid. It changes the lower x bound of the data range in
        /// place and redraws only if the value differs.
        /// </summary>
        [System.ComponentModel.Category("Rulers")]
        [System.ComponentModel.DisplayName("Horz range min")]
        public double horz_range_min
        {
            get { return _range._min._x; }
            set
            {
                if (_range._min._x != value)
                {
                    _range._min._x = value;
                    redraw_update();
                }
            }
        }

        /// <summary>
        /// Upper x bound, with the same change check as the lower bound.
        /// </summary>
        [System.ComponentModel.Category("Rulers")]
        [System.ComponentModel.DisplayName("Horz range max")]
        public double horz_range_max
        {
            get { return _range._max._x; }
            set
            {
                if (_range._max._x != value)
                {
                    _range._max._x = value;
                    redraw_update();
                }
            }
        }

        /// <summary>
        /// Lower y bound of the data range.
        /// </summary>
        [System.ComponentModel.Category("Rulers")]
        [System.ComponentModel.DisplayName("Vert range min")]
        public double vert_range_min
        {
            get { return _range._min._y; }
            set
            {
                if (_range._min._y != value)
                {
                    _range._min._y = value;
                    redraw_update();
                }
            }
        }

        /// <summary>
        /// Upper y bound. Each of the four setters redraws on its own, so setting all four while
        /// unlocked draws four times; redraw_lock in the base class batches these into one redraw.
        /// </summary>
        [System.ComponentModel.Category("Rulers")]
        [System.ComponentModel.DisplayName("Vert range max")]
        public double vert_range_max
        {
            get { return _range._max._y; }
            set
            {
                if (_range._max._y != value)
                {
                    _range._max._y = value;
                    redraw_update();
                }
            }
        }

        #endregion

        #region function_curves

        /// <summary>
        /// Clears the list and the dictionary together, then redraws.
        /// </summary>
        public void curves_clear()
        {
            _curves_arr.Clear();
            _curves.Clear();
            redraw_update();
        }

        /// <summary>
        /// The overloads without an index pass -1, which becomes an append.
        /// </summary>
        public bool curve_add(object identifier, c_curve_2d curve, Pen pen, bool show)
        {
            return curve_add(identifier, curve, pen, show, -1);
        }

        public bool curve_add(object identifier, c_curve_2d curve, Pen pen)
        {
            return curve_add(identifier, curve, pen, true, -1);
        }

        /// <summary>
        /// The curve object is checked first: if it is already present, the call succeeds with no
        /// change, whatever identifier is given. Only after that is an identifier clash refused
        /// with false. A null identifier throws from the dictionary.
        /// </summary>
        public bool curve_add(object identifier, c_curve_2d curve, Pen pen, bool show, int index)
        {
            if (_curves_arr.Exists(x => x.curve == curve))
                return true;
            else if (_curves.ContainsKey(identifier))
                return false;
            else
            {
                int _count = _curves_arr.Count;

                // Example: with 2 curves, an index of 7 or -1 becomes 2 and the curve goes last,
                // while an index of 0 puts it first.
                if (index < 0 || index > _count)
                    index = _count;

                c_curve _curve = new c_curve(identifier, curve, pen, show, index);
                _curves_arr.Insert(index, _curve);
                _curves.Add(identifier, _curve);

                // After inserting at 0 into 2 curves, the count is 3 and slots 1 and 2 get their
                // new indexes.
                _count++;
                for (int i = index + 1; i < _count; i++)
                    _curves_arr[i].index = i;

                redraw_update();

                return true;
            }
        }

        public bool curve_remove(object identifier)
        {
            c_curve _curve;

            // Removal uses the slot taken from the record's index, so no search is needed.
            if (_curves.TryGetValue(identifier, out _curve))
            {
                int _index = _curve.index;
                int _count = _curves_arr.Count - 1;

                _curves_arr.RemoveAt(_index);
                _curves.Remove(identifier);

                // Every record after the removed slot moves down one. Removing slot 0 of 3 leaves
                // 2 records, renumbered 0 and 1.
                for (; _index < _count; _index++)
                    _curves_arr[_index].index = _index;

                redraw_update();

                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Keeps only listed identifiers that are already known, in the listed order. Unknown
        /// identifiers are skipped, and unlisted curves are forgotten. The old dictionary serves
        /// the lookups while the new one is built, and the new one then replaces it.
        /// </summary>
        public void curves_update(IEnumerable<object> curves)
        {
            IEnumerator<object> _enumerator = curves.GetEnumerator();
            object _identifier;
            c_curve _curve;
            int _idx = 0;
            Dictionary<object, c_curve> _listed = new Dictionary<object, c_curve>();

            _curves_arr.Clear();

            while (_enumerator.MoveNext())
            {
                _identifier     = _enumerator.Current;
                // TryGetValue sets _curve to null on a miss, and the null check below relies on
                // that.
                _curves.TryGetValue(_identifier, out _curve);

                if (_curve != null)
                {
                    _curve.index = _idx;
                    _idx++;
                    _curves_arr.Add(_curve);
                    _listed[_identifier] = _curve;
                }
            }
            _curves = _listed;

            redraw_update();
        }

        /// <summary>
        /// Replaces the pen reference; the new pen gets its join set to bevel the next time the
        /// curve is drawn.
        /// </summary>
        public bool set_curve_pen(object identifier, Pen pen)
        {
            c_curve _curve;

            if (_curves.TryGetValue(identifier, out _curve))
            {
                _curve.pen = pen;
                redraw_update();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Hidden curves keep their slot and data and are only skipped while drawing.
        /// </summary>
        public bool set_curve_show(object identifier, bool show)
        {
            c_curve _curve;

            if (_curves.TryGetValue(identifier, out _curve))
            {
                _curve.show = show;
                redraw_update();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Replaces the point data only. A null value is accepted, and the curve is then skipped
        /// when drawing.
        /// </summary>
        public bool set_curve_data(object identifier, c_curve_2d data)
        {
            c_curve _curve;

            if (_curves.TryGetValue(identifier, out _curve))
            {
                _curve.curve = data;
                redraw_update();
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Swaps a curve with the one before it, so it is drawn earlier and ends up underneath. For
        /// [P,Q,R], curve_up(Q) gives [Q,P,R] and renumbers from slot 0. Returns false for the
        /// first curve or an unknown identifier.
        /// </summary>
        public bool curve_up(object identifier)
        {
            c_curve _curve;

            if (_curves.TryGetValue(identifier, out _curve))
            {
                int _index = _curve.index;

                if (_index > 0)
                {
                    _curves_arr.RemoveAt(_index);
                    _index--;
                    _curves_arr.Insert(_index, _curve);

                    for (int i = _curves_arr.Count; _index < i; _index++)
                        _curves_arr[_index].index = _index;

                    redraw_update();

                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Swaps a curve with the next one, so it is drawn later and on top. For [P,Q,R],
        /// curve_down(Q) removes slot 1 and reinserts at slot 2 to give [P,R,Q], then renumbers
        /// slots 1 and 2. Returns false for the last curve or an unknown identifier.
        /// </summary>
        public bool curve_down(object identifier)
        {
            c_curve _curve;

            if (_curves.TryGetValue(identifier, out _curve))
            {
                int _index = _curve.index;

                if (_index < (_curves_arr.Count - 1))
                {
                    _curves_arr.RemoveAt(_index);
                    _curves_arr.Insert(_index + 1, _curve);

                    for (int i = _curves_arr.Count; _index < i; _index++)
                        _curves_arr[_index].index = _index;

                    redraw_update();

                    return true;
                }
            }
            return false;
        }

        public int count
        {
            get { return _curves_arr.Count; }
        }

        /// <summary>
        /// Returns the slot of the given point series, or -1 when it is absent; the comparison uses
        /// ==.
        /// </summary>
        public int find(c_curve_2d c)
        {
            c_curve _curve = _curves_arr.Find(x => x.curve == c);
            if (_curve != null)
                return _curve.index;
            else
                return -1;
        }

        /// <summary>
        /// Read access by slot; an out-of-range index throws from List.
        /// </summary>
        public c_curve_2d this[int index]
        {
            get { return _curves_arr[index].curve; }
        }

        #endregion

        /// <summary>
        /// Painting order; a record's index equals its position in this list.
        /// </summary>
        protected List<c_curve> _curves_arr = new List<c_curve>();
        /// <summary>
        /// The same records keyed by identifier, maintained alongside _curves_arr.
        /// </summary>
        protected Dictionary<object, c_curve> _curves = new Dictionary<object, c_curve>();
        /// <summary>
        /// Data range that the Rulers properties edit field by field; it is distinct from the base
        /// class's private pixel range.
        /// </summary>
        protected s_range_2d _range = default(s_range_2d);

        /// <summary>
        /// Registers this type as its own default style key so that a theme style for it is
        /// applied.
        /// </summary>
        static c_curve_2d_view()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(c_curve_2d_view),
                new FrameworkPropertyMetadata(typeof(c_curve_2d_view)));
        }
        
        /// <summary>
        /// range is the base class's pixel rectangle. The curves are mapped from this class's
        /// _range, and only the pixel size is taken from range.
        /// </summary>
        protected override void on_draw_graphics(DrawingContext dc, s_range_2d range)
        {
            s_vector_2d _size = range.size;

            if (_size._x > 0 && _size._y > 0)
            {
                // Fills the whole pixel area with Background before any curve is drawn.
                dc.DrawRectangle(Background, null, (Rect)range);

                // A single transform from data range to pixel size is built per redraw and used
                // for every point.
                c_transform _trans = new c_transform(_range, _size);

                foreach (c_curve _curve in _curves_arr)
                {
                    c_curve_2d _curve_data = _curve.curve;

                    // Skips curves that are hidden, have null data or have no points.
                    if (_curve_data != null && _curve_data.count > 0 && _curve.show)
                    {
                        StreamGeometry _geometry    = new StreamGeometry();
                        Pen _pen                    = _curve.pen;
                        Point _point                = new Point();

                        // Mutates the stored pen object, so the bevel join persists on it after
                        // drawing.
                        _pen.LineJoin = PenLineJoin.Bevel;

                        using (StreamGeometryContext _geometr_cntx = _geometry.Open())
                        {
                            // Each point's own x and y go through the transform, so a point such
                            // as (1.5, -2) is placed by data units rather than by its position in
                            // the series.
                            _point.X = _curve_data[0]._x;
                            _point.Y = _curve_data[0]._y;
                            _point = _trans.transform_point(_point);
                            // Starts an open, unfilled figure so that only a stroked polyline
                            // results.
                            _geometr_cntx.BeginFigure(_point, false, false);

                            for (int i = 1, n = _curve_data.count; i < n; i++)
                            {
                                _point.X = _curve_data[i]._x;
                                _point.Y = _curve_data[i]._y;
                                _point = _trans.transform_point(_point);
                                _geometr_cntx.LineTo(_point, true, false);
                            }

                            _geometr_cntx.Close();
                        }

                        // The frozen geometry is read-only when it is passed to DrawGeometry.
                        _geometry.Freeze();

                        dc.DrawGeometry(null, _pen, _geometry);
                    }
                }
            }
        }

        #region class_curve
        /// <summary>
        /// Per-curve record: identifier, point data, pen, visibility and current slot.
        /// </summary>
        protected class c_curve
        {
            protected object _identifier;
            protected c_curve_2d _curve;
            protected Pen _pen;
            protected bool _show;
            protected int _index;

            public c_curve(object identifier, c_curve_2d curve, Pen pen, bool show, int index)
            {
                _identifier     = identifier;
                _curve          = curve;
                _pen            = pen;
                _show           = show;
                _index          = index;
            }

            public object identifier
            {
                get { return _identifier; }
            }

            public c_curve_2d curve
            {
                get { return _curve; }
                set { _curve = value; }
            }

            public Pen pen
            {
                get { return _pen; }
                set { _pen = value; }
            }

            public bool show
            {
                get { return _show; }
                set { _show = value; }
            }

            public int index
            {
                get { return _index; }
                set { _index = value; }
            }

            /// <summary>
            /// Changes Thickness on the stored Pen itself, so every curve sharing that pen object
            /// changes width too.
            /// </summary>
            public double thickness
            {
                get { return _pen.Thickness; }
                set { _pen.Thickness = value; }
            }
        }
        #endregion
    }
}
