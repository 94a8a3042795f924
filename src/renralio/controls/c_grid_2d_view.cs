/*
 * Draws a WPF chart background: a filled area, a horizontal ruler band along the top and/or bottom
 * edge, a vertical ruler band along the left and/or right edge, and light grid lines between the
 * bands. The grid spacing is a power of ten chosen so that the labels fit. on_draw_graphics
 * receives the pixel rectangle, fills the background, and then runs draw_horz and draw_vert. Both
 * read the same data range in _range and the two entries of _rulers, and each uses the other
 * ruler's band to trim its own axis. Every public setter changes one piece of this state and calls
 * redraw_update only when the value really changes.
 */
namespace renralio.controls
{
    using renralio.draw;
    using renralio.math;
    using System;
    using System.ComponentModel;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class c_grid_2d_view : c_image_draw_view
    {
        static c_grid_2d_view()
        {
            // Keys the default style to this type, so a theme or template can supply the control's
            // look.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(c_grid_2d_view), new FrameworkPropertyMetadata(typeof(c_grid_2d_view)));
        }

        /// <summary>
        /// Values for the vertical ruler, which sits on the left (min x) or right (max x) side.
        /// Each member reuses the bit pattern of e_ruler_align, so a cast keeps its meaning, and
        /// all sets both bits.
        /// </summary>
        public enum e_ruler_horz_align : byte
        {
            [Description("Invisible")]
            invisible   = e_ruler_align.invisible,
            [Description("Left")]
            left        = e_ruler_align.min,
            [Description("Right")]
            right       = e_ruler_align.max,
            [Description("All")]
            all         = e_ruler_align.all
        }

        /// <summary>
        /// Values for the horizontal ruler, where min y is the top because WPF screen y grows
        /// downward.
        /// </summary>
        public enum e_ruler_vert_align : byte
        {
            [Description("Invisible")]
            invisible   = e_ruler_align.invisible,
            [Description("Top")]
            top         = e_ruler_align.min,
            [Description("Bottom")]
            bottom      = e_ruler_align.max,
            [Description("All")]
            all         = e_ruler_align.all
        }

        /// <summary>
        /// Data-unit extent that the axes label, kept apart from the pixel rectangle passed to the
        /// draw methods. If its width or height is zero or less, that axis draws only its main
        /// line, with no ticks, numbers or grid.
        /// </summary>
        [Category("Graphics")]
        [DisplayName("Rect per units")]
        public s_range_2d range
        {
            get
            {
                return _range;
            }
            set
            {
                if (_range != value)
                {
                    _range = value;
                    redraw_update();
                }
            }
        }

        /// <summary>
        /// The horizontal ruler runs along the top or bottom edge, so it takes the top/bottom enum.
        /// </summary>
        [Category("Rulers")]
        [DisplayName("Horz align")]
        public e_ruler_vert_align horz_ruler_align
        {
            get
            {
                return (e_ruler_vert_align)_rulers[(int)e_orient.horz]._align;
            }
            set
            {
                // Comparing bytes lets two different enum types be compared, since both share
                // e_ruler_align's values.
                if (((byte)_rulers[(int)e_orient.horz]._align) != ((byte)value))
                {
                    _rulers[(int)e_orient.horz]._align = (e_ruler_align)value;
                    redraw_update();
                }
            }
        }

        [Category("Rulers")]
        [DisplayName("Vert align")]
        public e_ruler_horz_align vert_ruler_align
        {
            get
            {
                return (e_ruler_horz_align)_rulers[(int)e_orient.vert]._align;
            }
            set
            {
                if (((byte)_rulers[(int)e_orient.vert]._align) != ((byte)value))
                {
                    _rulers[(int)e_orient.vert]._align = (e_ruler_align)value;
                    redraw_update();
                }
            }
        }

        /// <summary>
        /// Thickness in pixels of the horizontal band, measured along y. While this ruler is
        /// visible, draw_vert also subtracts it from the vertical span.
        /// </summary>
        [DisplayName("Horz size")]
        [Category("Rulers")]
        public double horz_ruler_size
        {
            get
            {
                return _rulers[(int)e_orient.horz]._size;
            }
            set
            {
                if (_rulers[(int)e_orient.horz]._size != value)
                {
                    _rulers[(int)e_orient.horz]._size = value;
                    redraw_update();
                }
            }
        }

        /// <summary>
        /// Thickness in pixels of the vertical band, measured along x. draw_horz subtracts it from
        /// the horizontal span on the side where this ruler sits.
        /// </summary>
        [Category("Rulers")]
        [DisplayName("Vert size")]
        public double vert_ruler_size
        {
            get
            {
                return _rulers[(int)e_orient.vert]._size;
            }
            set
            {
                if (_rulers[(int)e_orient.vert]._size != value)
                {
                    _rulers[(int)e_orient.vert]._size = value;
                    redraw_update();
                }
            }
        }

        /// <summary>
        /// Unit text kept in the ruler; changing it triggers redraw_update like the other settings.
        /// </summary>
        [Category("Rulers")]
        [DisplayName("Horz unit")]
        public string horz_ruler_unit
        {
            get
            {
                return _rulers[(int)e_orient.horz]._name;
            }
            set
            {
                if (_rulers[(int)e_orient.horz]._name != value)
                {
                    _rulers[(int)e_orient.horz]._name = value;
                    redraw_update();
                }
            }
        }

        [Category("Rulers")]
        [DisplayName("Vert unit")]
        public string vert_ruler_unit
        {
            get
            {
                return _rulers[(int)e_orient.vert]._name;
            }
            set
            {
                if (_rulers[(int)e_orient.vert]._name != value)
                {
                    _rulers[(int)e_orient.vert]._name = value;
                    redraw_update();
                }
            }
        }

        /// <summary>
        /// Edits one coordinate of _range in place. Setting min above max makes the width negative,
        /// and that axis then drops its ticks.
        /// </summary>
        [DisplayName("Horz range min")]
        [Category("Rulers")]
        public double horz_range_min
        {
            get
            {
                return _range._min._x;
            }
            set
            {
                if (_range._min._x != value)
                {
                    _range._min._x = value;
                    redraw_update();
                }
            }
        }

        [DisplayName("Horz range max")]
        [Category("Rulers")]
        public double horz_range_max
        {
            get
            {
                return _range._max._x;
            }
            set
            {
                if (_range._max._x != value)
                {
                    _range._max._x = value;
                    redraw_update();
                }
            }
        }

        [DisplayName("Vert range min")]
        [Category("Rulers")]
        public double vert_range_min
        {
            get
            {
                return _range._min._y;
            }
            set
            {
                if (_range._min._y != value)
                {
                    _range._min._y = value;
                    redraw_update();
                }
            }
        }

        [DisplayName("Vert range max")]
        [Category("Rulers")]
        public double vert_range_max
        {
            get
            {
                return _range._max._y;
            }
            set
            {
                if (_range._max._y != value)
                {
                    _range._max._y = value;
                    redraw_update();
                }
            }
        }

        /// <summary>
        /// Draws the horizontal ruler: the band edge lines, vertical grid lines across the gap
        /// between the bands, and labels turned a quarter turn at each step. Here range is the
        /// pixel rectangle and _range is the data span.
        /// </summary>
        protected void draw_horz(DrawingContext dc, s_range_2d range)
        {
            c_ruler ruler = _rulers[(int)e_orient.horz];
            c_ruler cross_ruler = _rulers[(int)e_orient.vert];
            s_range_1d  wnd = new s_range_1d();
            s_range_1d  min = new s_range_1d();
            s_range_1d  max = new s_range_1d();
            double  shift;
            double  main_pos    = 0f;
            double  number_width= ruler._number_pen.Thickness;
            wnd._min            = range._min._x;
            wnd._max            = range._max._x;
            // Trims the x span on the side where the vertical band sits, so ticks start inside it;
            // the opposite end loses one pixel. With all, both trims apply.
            if ((cross_ruler._align & e_ruler_align.min) != 0)
            {
                wnd._min        = wnd._min + cross_ruler._size;
                wnd._max        = wnd._max - 1;
            }
            if ((cross_ruler._align & e_ruler_align.max) != 0)
            {
                wnd._min        = wnd._min + 1;
                wnd._max        = wnd._max - cross_ruler._size;
            }
            double  wnd_width   = wnd._max - wnd._min;
            // min and max hold the y spans of the top and bottom bands. An invisible side
            // collapses its band to the edge, so grid lines reach that edge.
            if ((ruler._align & e_ruler_align.min) != 0)
            {
                min._min        = range._min._y;
                min._max        = range._min._y + ruler._size;
                main_pos        = min._max;
                dc.DrawLine(ruler._main_pen, new Point(wnd._min, main_pos), new Point(wnd._max, main_pos));
            }
            else
                min._max        = min._min = range._min._y;
            if ((ruler._align & e_ruler_align.max) != 0)
            {
                max._min        = range._max._y - ruler._size;
                max._max        = range._max._y;
                main_pos        = max._min;
                dc.DrawLine(ruler._main_pen, new Point(wnd._min, main_pos), new Point(wnd._max, main_pos));
            }
            else
                max._max        = max._min = range._max._y;
            // Number of labels that fit: each needs number_size plus three tick pen thicknesses.
            // For example, 400 px / (12 + 2*3) gives 22 labels.
            int     count       = (int)((wnd._max - wnd._min) / (ruler._number_size + number_width * 3));
            double  range_width = _range._max._x - _range._min._x;
            if (count > 0 && range_width > 0)
            {
                // Rounds the raw step up to a power of ten. Truncating a negative log toward zero
                // already rounds it up, so only positive non-integer logs need ++order. A width of
                // 100 over 22 labels gives 4.5, log 0.65, order 1, step 10; a width of 1 gives
                // 0.045, log -1.35, order -1, step 0.1.
                double  size    = range_width / count;
                double  log_s   = Math.Log10(size);
                int     order   = (int)log_s;
                if (log_s != order)
                {
                    if (log_s >= 0)
                        ++order;
                }
                size            = Math.Pow(10, order);
                // coef is pixels per data unit, so cf_size is the step in pixels and cf_start is
                // the data minimum in pixels.
                double  coef    = wnd_width / range_width;
                double  cf_size = size * coef;
                double  cf_start= _range._min._x * coef;
                // Remainder of cf_start modulo the pixel step. It keeps the sign of cf_start
                // because the int cast truncates toward zero.
                double  cf_to_st= cf_start - (int)(cf_start / cf_size) * cf_size;
                string  format  = "F0";
                // A negative order needs that many decimals; for example, step 0.01 gives F2.
                if (order < 0)
                    format      = string.Format("F{0}", -order);
                // Maps local (x, y) to screen (y, -x), so the text reads upward. A label placed at
                // local (-number_end, start_gr) lands at screen (start_gr, number_end).
                MatrixTransform     rotate = new MatrixTransform(0,-1,1,0,0,0);
                Typeface            typeface = new Typeface(SystemFonts.MenuFontFamily, SystemFonts.MenuFontStyle, SystemFonts.MenuFontWeight, FontStretches.Normal);
                double              start_gr,   start_num;
                start_gr            = wnd._min;
                start_num           = _range._min._x;
                // Moves the first tick to the first multiple of the step at or above the data
                // minimum. With min 3, step 10 and coef 5: cf_size is 50, cf_to_st is 15 and shift
                // is 35, so the first tick sits 35 px in and reads 10. With min -3 the remainder
                // is -15 and the shift is 15, so the first tick reads 0.
                if (cf_to_st > 0)
                {
                    shift           = cf_size - cf_to_st;
                    start_gr        += shift;
                    start_num       += shift / coef;
                }
                else if (cf_to_st < 0)
                {
                    shift           = -cf_to_st;
                    start_gr        += shift;
                    start_num       += shift / coef;
                }
                // end, pos_start and val_start copy the start point, so the grid loop and each
                // label loop walk from the same first tick on their own.
                double  end         = start_gr;
                double  pos_start   = start_gr;
                double  val_start   = start_num;
                Point   source_top  = new Point();
                Point   source_low  = new Point();
                // Grid lines span from the inner edge of the top band to the inner edge of the
                // bottom band.
                source_top.Y        = min._max;
                source_low.Y        = max._min;
                // Stops before wnd._max, so no line is drawn on the trimmed far end.
                while (pos_start < wnd._max)
                {
                    source_top.X    = pos_start;
                    source_low.X    = pos_start;
                    dc.DrawLine(ruler._grid_pen, source_top, source_low);
                    pos_start       += cf_size;
                }
                double  number_start, number_end;
                if ((ruler._align & e_ruler_align.min) != 0)
                {
                    // The tick crosses the top band's inner edge by 5 px each way. The label is
                    // anchored 5 px above that edge and runs upward into the band.
                    number_start    = min._max + 5;
                    number_end      = min._max - 5;
                    while (start_gr < wnd._max)
                    {
                        dc.DrawLine(ruler._number_pen, new Point(start_gr, number_start), new Point(start_gr, number_end));
                        FormattedText   text    = new FormattedText(start_num.ToString(format), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, SystemFonts.MenuFontSize, ruler._number_brush);
                        dc.PushTransform(rotate);
                        dc.DrawText(text, new Point(-number_end, start_gr));
                        dc.Pop();
                        start_gr    += cf_size;
                        // Numbers advance by the data step while positions advance by its pixel
                        // size, so each label matches its tick.
                        start_num   += size;
                    }
                }
                if ((ruler._align & e_ruler_align.max) != 0)
                {
                    // The bottom band uses the same 5 px tick around its inner edge, walking its
                    // own copies of the start values.
                    number_start    = max._min - 5;
                    number_end      = max._min + 5;
                    while (end < wnd._max)
                    {
                        dc.DrawLine(ruler._number_pen, new Point(end, number_start), new Point(end, number_end));
                        // RightToLeft flips which end of the text sits at the anchor, so the
                        // rotated bottom labels grow away from the grid into the bottom band.
                        FormattedText   text    = new FormattedText(val_start.ToString(format), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.RightToLeft, typeface, SystemFonts.MenuFontSize, ruler._number_brush);
                        dc.PushTransform(rotate);
                        dc.DrawText(text, new Point(-number_end, end));
                        dc.Pop();
                        end         += cf_size;
                        val_start   += size;
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors draw_horz for the y axis. Because screen y grows downward, ticks start at the
        /// bottom of the span and walk upward while the numbers increase.
        /// </summary>
        protected void draw_vert(DrawingContext dc, s_range_2d range)
        {
            c_ruler     ruler       = _rulers[(int)e_orient.vert];
            c_ruler     cross_ruler = _rulers[(int)e_orient.horz];
            s_range_1d  wnd = new s_range_1d();
            s_range_1d  min = new s_range_1d();
            s_range_1d  max = new s_range_1d();
            double      shift;
            double      main_pos    = 0;
            double      number_width= ruler._number_pen.Thickness;
            wnd._min                = range._min._y;
            wnd._max                = range._max._y;
            // Trims the y span by the horizontal band on its side and by one pixel on the other,
            // as draw_horz does for x.
            if ((cross_ruler._align & e_ruler_align.min) != 0)
            {
                wnd._min            = wnd._min + cross_ruler._size;
                wnd._max            = wnd._max - 1;
            }
            if ((cross_ruler._align & e_ruler_align.max) != 0)
            {
                wnd._min            = wnd._min + 1;
                wnd._max            = wnd._max - cross_ruler._size;
            }
            double      wnd_width   = wnd._max - wnd._min;
            if ((ruler._align & e_ruler_align.min) != 0)
            {
                min._min            = range._min._x;
                min._max            = range._min._x + ruler._size;
                main_pos            = min._max;
                dc.DrawLine(ruler._main_pen, new Point(main_pos, wnd._min), new Point(main_pos, wnd._max));
            }
            else
                min._max            = min._min = range._min._x;
            if ((ruler._align & e_ruler_align.max) != 0)
            {
                max._min            = range._max._x - ruler._size;
                max._max            = range._max._x;
                main_pos            = max._min;
                dc.DrawLine(ruler._main_pen, new Point(main_pos, wnd._min), new Point(main_pos, wnd._max));
            }
            else
                max._max            = max._min = range._max._x;
            // Same fit count and power-of-ten rounding as draw_horz, applied to the pixel height
            // and the data height.
            int     count               = (int)((wnd._max - wnd._min) / (ruler._number_size + number_width * 3));
            double  range_width         = _range._max._y - _range._min._y;
            if (count > 0 && range_width > 0)
            {
                double  size            = range_width / count;
                double  log_s           = Math.Log10(size);
                int     order           = (int)log_s;
                if (log_s != order)
                {
                    if (log_s >= 0)
                        ++order;
                }
                size                    = Math.Pow(10, order);
                double  coef            = wnd_width / range_width;
                double  cf_size         = size * coef;
                double  cf_start        = _range._min._y * coef;
                double  cf_to_st        = cf_start - (int)(cf_start / cf_size) * cf_size;
                string  format          = "F0";
                if (order < 0)
                    format              = string.Format("F{0}", -order);
                Typeface    typeface    = new Typeface(SystemFonts.MenuFontFamily, SystemFonts.MenuFontStyle, SystemFonts.MenuFontWeight, FontStretches.Normal);
                double      start_gr    , start_num;
                // Starts from the bottom pixel, which stands for the data minimum.
                start_gr                = wnd._max;
                start_num               = _range._min._y;
                // Same alignment as draw_horz with the direction reversed. With min 3, step 10 and
                // coef 5, shift is -35, so the first tick sits 35 px above the bottom and reads 3
                // + 7 = 10.
                if (cf_to_st > 0)
                {
                    shift               = -cf_size + cf_to_st;
                    start_gr            += shift;
                    start_num           -= shift / coef;
                }
                else if (cf_to_st < 0)
                {
                    shift               = cf_to_st;
                    start_gr            += shift;
                    start_num           -= shift / coef;
                }
                double      source_start= start_gr;
                double      pos_start   = start_gr;
                double      val_start   = start_num;
                Point       source_left = new Point();
                Point       source_right = new Point();
                source_left.X           = min._max;
                source_right.X          = max._min;
                // Horizontal grid lines run between the inner edges of the left and right bands,
                // stepping up until they pass the top of the span.
                while (pos_start >= wnd._min)
                {
                    source_left.Y       = source_right.Y = pos_start;
                    dc.DrawLine(ruler._grid_pen, source_left, source_right);
                    pos_start           -= cf_size;
                }
                double  number_start, number_end;
                if ((ruler._align & e_ruler_align.min) != 0)
                {
                    // Left labels are right-to-left text anchored 5 px left of the band edge, so
                    // they end there and extend into the left band.
                    number_start        = min._max - 5;
                    number_end          = min._max + 5;
                    while (start_gr >= wnd._min)
                    {
                        dc.DrawLine(ruler._number_pen, new Point(number_start, start_gr), new Point(number_end, start_gr));
                        FormattedText   text = new FormattedText(start_num.ToString(format), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.RightToLeft, typeface, SystemFonts.MenuFontSize, ruler._number_brush);
                        dc.DrawText(text, new Point(number_start, start_gr));
                        start_gr        -= cf_size;
                        start_num       += size;
                    }
                }
                if ((ruler._align & e_ruler_align.max) != 0)
                {
                    // Right labels flow left to right from 5 px past the band edge into the right
                    // band.
                    number_start    = max._min - 5;
                    number_end      = max._min + 5;
                    while (source_start >= wnd._min)
                    {
                        dc.DrawLine(ruler._number_pen, new Point(number_start, source_start), new Point(number_end, source_start));
                        FormattedText   text = new FormattedText(val_start.ToString(format), System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, typeface, SystemFonts.MenuFontSize, ruler._number_brush);
                        dc.DrawText(text, new Point(number_end, source_start));
                        source_start    -= cf_size;
                        val_start       += size;
                    }
                }
            }
        }

        /// <summary>
        /// Skips all drawing when the pixel rectangle has no area. Otherwise the background is
        /// filled first so the rulers and grid paint over it, then the horizontal pass runs before
        /// the vertical one.
        /// </summary>
        protected override void on_draw_graphics(DrawingContext dc, s_range_2d range)
        {
            s_vector_2d size = range.size;
            if (size._x > 0 && size._y > 0)
            {
                dc.DrawRectangle(Background, null, range);
                draw_horz(dc, range);
                draw_vert(dc, range);
            }
        }

        /// <summary>
        /// Starts as cv_empty. Until it gets a positive width and height, the rulers show no ticks
        /// or labels.
        /// </summary>
        protected s_range_2d        _range      = s_range_2d.cv_empty;
        /// <summary>
        /// Indexed by e_orient. The horizontal ruler starts at the bottom (max) and the vertical
        /// ruler at the left (min), each with a 50 px band. Labels are sized by the menu font, with
        /// a 3 px gray main line, 2 px ticks and a 1 px light gray grid.
        /// </summary>
        protected c_ruler[]         _rulers     =new c_ruler[]
        {
            new c_ruler(e_ruler_align.max, 50, "", new Pen(new SolidColorBrush(Colors.Gray), 3), new SolidColorBrush(Colors.Black), SystemFonts.MenuFontSize, new Pen(new SolidColorBrush(Colors.Gray), 2), new Pen(new SolidColorBrush(Colors.LightGray), 1)),
            new c_ruler(e_ruler_align.min, 50, "", new Pen(new SolidColorBrush(Colors.Gray), 3), new SolidColorBrush(Colors.Black), SystemFonts.MenuFontSize, new Pen(new SolidColorBrush(Colors.Gray), 2), new Pen(new SolidColorBrush(Colors.LightGray), 1))
        };

        /// <summary>
        /// count is one past the last orientation and equals the length of _rulers.
        /// </summary>
        protected enum  e_orient : byte
        {
            horz,
            vert,
            count
        }
        
        /// <summary>
        /// Bit flags: min and max mark the low and high edge and are tested with &amp;. all sets
        /// every bit, so both tests pass.
        /// </summary>
        protected enum e_ruler_align : byte
        {
            invisible   = 0x00,
            min         = 0x01,
            max         = 0x02,
            all         = 0xFF
        }
        
        /// <summary>
        /// Per-axis settings shared by the property setters and the draw methods, changed in place.
        /// </summary>
        protected class c_ruler
        {
            public c_ruler(e_ruler_align align,
                           double size, string name,
                           Pen main_pen,
                           Brush number_brush, double number_size, Pen number_pen,
                           Pen grid_pen)
            {
                _align          = align;
                _size           = size;
                _name           = name;
                _main_pen       = main_pen;
                _number_brush   = number_brush;
                _number_size    = number_size;
                _number_pen     = number_pen;
                _grid_pen       = grid_pen;
            }
            public e_ruler_align    _align;
            /// <summary>
            /// Band thickness in pixels across the axis; it also trims the other axis.
            /// </summary>
            public double           _size;
            public string           _name;
            /// <summary>
            /// Draws the line along the band's inner edge.
            /// </summary>
            public Pen              _main_pen;
            public Brush            _number_brush;
            /// <summary>
            /// Expected label extent along the axis, used to decide how many labels fit.
            /// </summary>
            public double           _number_size;
            /// <summary>
            /// Draws the tick marks; its thickness also widens the label spacing.
            /// </summary>
            public Pen              _number_pen;
            /// <summary>
            /// Draws the grid lines between the bands.
            /// </summary>
            public Pen              _grid_pen;
        }
    }
}
