/*
 * Shows a message page with a header, a text and a grid of buttons described by c_params, and
 * reports the clicked button's id to the page named as the return page. on_activate places each
 * c_button in a row and column by its e_align, moving to a new row when the slot it needs is
 * already taken on the current row or when a c_next_row marker appears. on_button_click wraps the
 * original c_params and the button id in c_return_params, so the caller can tell which dialog
 * answered and how. modal_warning and modal_yesno build the usual one-button and two-button
 * dialogs and switch the main window to this page.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using renralio.localization;
using renralio.ui;

namespace brilarex.ui
{
    public partial class c_page_message : UserControl, i_page
    {
        /// <summary>
        /// Button ids used by the helpers below; callers compare a returned result against these.
        /// </summary>
        public static readonly string   cv_button_ok    = "ok";
        public static readonly string   cv_button_no    = "no";
        public static readonly string   cv_button_yes   = "yes";

        /// <summary>
        /// Where a button sits in the button grid: left covers columns 0-1, right covers 2-3,
        /// center covers 1-2 and fill covers 0-3.
        /// </summary>
        public enum e_align
        {
            left,
            right,
            center,
            fill
        }

        /// <summary>
        /// One button entry: _id is returned to the caller on click, and a negative _min_size
        /// leaves MinWidth unset.
        /// </summary>
        public class c_button
        {
            public readonly object       _id;
            public readonly e_align      _align;
            public readonly object       _image;
            public readonly string       _text;
            public readonly int          _min_size;

            public c_button(object id, e_align align, object image, string text, int size)
            {
                _id         = id;
                _align      = align;
                _image      = image;
                _text       = text;
                _min_size   = size;
            }
        }

        /// <summary>
        /// Marker placed in the buttons array to end the current row; it has no data.
        /// </summary>
        public class c_next_row
        {
            public c_next_row()
            {
            }
        }

        /// <summary>
        /// Input for this page: _previous and _return both point at the calling page, so
        /// on_button_click returns there.
        /// </summary>
        public class c_params : c_page_param
        {   
            protected object        _id;
            protected string        _header;
            protected object        _image;
            protected string        _message;
            protected object[]      _buttons;
            protected object        _default;

            public object           id          { get{ return _id; } }
            public string           header      { get{ return _header; } }
            public object           image       { get{ return _image; } }
            public string           message     { get{ return _message; } }
            public object[]         buttons     { get{ return _buttons; } }
            public object           def_button  { get{ return _default; } }

            public c_params(i_page_controller ctrl, i_page ret, object id, string header, object image, string message, object[] buttons, object def_button)
            {
                _controller = ctrl;
                _previous   = ret;
                _return     = ret;
                _redirect   = true;
                _id         = id;
                _header     = header;
                _image      = image;
                _message    = message;
                // Array.Clone makes a shallow copy, so later changes to the caller's array do not
                // reach the dialog, while the button objects are shared; a null array stays null.
                if (buttons != null)  _buttons   = buttons.Clone() as object[];
                _default    = def_button;
            }
        }

        /// <summary>
        /// Output sent back to the calling page; prev_param carries the original id so the caller
        /// can tell which dialog answered.
        /// </summary>
        public class c_return_params : c_page_param
        {
            protected c_params      _prev_params;
            protected object        _result;

            public c_params prev_param
            {
                get { return _prev_params; }
            }
            public object result
            {
                get { return _result; }
            }

            public c_return_params(i_page cur, c_params param, object result)
            {
                _controller     = param.controller;
                _previous       = cur;
                // No further return page and no redirect, so the receiving page handles the result
                // itself.
                _return         = null;
                _redirect       = false;
                _prev_params    = param;
                _result         = result;
            }
        }

        protected readonly c_app    _app = c_app.application;
        protected object            _tag = null;
        protected c_params          _params;

        public c_page_message()
        {
            InitializeComponent();
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        public void on_activate(i_page_param param)
        {
            // Each activation rebuilds the grid from scratch; if param is not c_params, _params
            // becomes null and the grid stays empty.
            _buttons.Children.Clear();
            _buttons.RowDefinitions.Clear();

            if ((_params = param as c_params) != null)
            {
                _header.Text    = _params.header;
                _message.Text   = _params.message;

                if (_params.buttons != null && _params.buttons.Length > 0)
                {
                    // r is the current grid row; c is a bit mask of what is already taken on that
                    // row: 0x01 the left half, 0x02 the right half, 0x03 both halves (a center
                    // button), and 0x07 a fill button.
                    int                 r   = 0;
                    int                 c   = 0;

                    _buttons.RowDefinitions.Add(new RowDefinition());

                    foreach (object o in _params.buttons)
                    {
                        if (o is c_next_row)
                        {
                            // A c_next_row marker on an empty row is ignored, so consecutive
                            // markers do not create blank rows.
                            if (c != 0)
                            {
                                _buttons.RowDefinitions.Add(new RowDefinition());
                                c = 0;
                                ++r;
                            }
                        }
                        else if (o is c_button)
                        {
                            c_button    button  = o as c_button;
                            Button      bt      = new Button();

                            bt.Tag                          = button._id;
                            bt.Focusable                    = true;
                            // The helpers pass -1, which keeps the style's own width.
                            if (button._min_size >= 0)      bt.MinWidth = button._min_size;
                            bt.VerticalAlignment            = System.Windows.VerticalAlignment.Stretch;
                            bt.HorizontalAlignment          = System.Windows.HorizontalAlignment.Stretch;
                            bt.Content                      = button._text;
                            bt.Style                        = (Style)FindResource("style_button_dialog");
                            bt.Click                       += on_button_click;

                            switch (button._align)
                            {
                                case e_align.left:
                                    // A left button starts a new row only if the left half is
                                    // taken. For modal_yesno, "yes" (right) sets c = 0x02 on row
                                    // 0, then "no" (left) finds 0x02 & 0x01 = 0 and shares row 0
                                    // in column 0.
                                    if ((c & 0x01) != 0)
                                    {
                                        _buttons.RowDefinitions.Add(new RowDefinition());
                                        c = 0;
                                        ++r;
                                    }

                                    Grid.SetRow(bt, r);
                                    Grid.SetRowSpan(bt, 1);
                                    Grid.SetColumn(bt, 0);
                                    Grid.SetColumnSpan(bt, 2);

                                    c               |= 0x01;
                                    bt.Margin       = new Thickness(20,0,5,15);
                                    break;
                                case e_align.right:
                                    if ((c & 0x02) != 0)
                                    {
                                        _buttons.RowDefinitions.Add(new RowDefinition());
                                        c = 0;
                                        ++r;
                                    }

                                    Grid.SetRow(bt, r);
                                    Grid.SetRowSpan(bt, 1);
                                    Grid.SetColumn(bt, 2);
                                    Grid.SetColumnSpan(bt, 2);

                                    c               |= 0x02;
                                    bt.Margin       = new Thickness(5,0,20,15);
                                    break;
                                case e_align.center:
                                    // A center button overlaps both halves, so any earlier button
                                    // on the row pushes it to a new row, and it then blocks both
                                    // halves.
                                    if ((c & 0x03) != 0)
                                    {
                                        _buttons.RowDefinitions.Add(new RowDefinition());
                                        c = 0;
                                        ++r;
                                    }

                                    Grid.SetRow(bt, r);
                                    Grid.SetRowSpan(bt, 1);
                                    Grid.SetColumn(bt, 1);
                                    Grid.SetColumnSpan(bt, 2);

                                    // No margin is set here, so a center button keeps the style's
                                    // margin.
                                    c               |= 0x03;
                                    break;
                                case e_align.fill:
                                    // A fill button spans all four columns, so it needs an empty
                                    // row; after it, c = 0x07 makes any following button start a
                                    // new row.
                                    if (c != 0)
                                    {
                                        _buttons.RowDefinitions.Add(new RowDefinition());
                                        c = 0;
                                        ++r;
                                    }

                                    Grid.SetRow(bt, r);
                                    Grid.SetRowSpan(bt, 1);
                                    Grid.SetColumn(bt, 0);
                                    Grid.SetColumnSpan(bt, 4);

                                    c               |= 0x07;
                                    bt.Margin       = new Thickness(20,0,20,15);
                                    break;
                            }

                            _buttons.Children.Add(bt);

                            // Both values are typed object, so == compares references. The helpers
                            // pass null as the default button, so they give no button focus.
                            if (button._id == _params.def_button)   bt.Focus();
                        }
                    }
                }
            }
        }

        public void on_deactivate()
        {
        }

        public object tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        void on_button_click(object sender, RoutedEventArgs e)
        {
            // The clicked button's Tag holds its c_button id, which becomes the result; without a
            // return page the click does nothing.
            if (_params.page_return != null)  _app.main_window.page_change(_params.page_return, new c_return_params(this, _params, ((Button)sender).Tag));
        }

        public static void modal_warning(c_app app, object id, string img, string text, i_page page)
        {
            i_culture                       c   = app.culture;
            // A single OK button that fills its row.
            c_page_message.c_button[]       b   = { new c_page_message.c_button(c_page_message.cv_button_ok, c_page_message.e_align.fill, null, c.localize_uid("button_ok"), -1) };
            // Without an image path the BitmapImage is passed on uninitialised.
            BitmapImage                     i   = new BitmapImage();

            // image
            if (img != null)
            {
                i.BeginInit();
                // The path is read as a relative URI.
                i.UriSource = new Uri(img, UriKind.Relative);
                i.EndInit();
            }

            // display
            c_page_message.c_params         p   = new c_page_message.c_params(app.main_window, page, id,
                    c.localize_uid("header_warning"), i, text, b, null);

            app.main_window.page_change(c_main_window.cv_page_name_message, p);
        }

        public static void modal_yesno(c_app app, object id, string img, string text, i_page page)
        {
            i_culture                       c   = app.culture;
            c_page_message.c_button[]       b   =
            {
                new c_page_message.c_button(c_page_message.cv_button_yes, c_page_message.e_align.right, null, c.localize_uid("button_yes"), -1),
                new c_page_message.c_button(c_page_message.cv_button_no, c_page_message.e_align.left, null, c.localize_uid("button_no"), -1)
            };
            BitmapImage                     i   = new BitmapImage();

            // image
            if (img != null)
            {
                i.BeginInit();
                i.UriSource = new Uri(img, UriKind.Relative);
                i.EndInit();
            }

            // display
            c_page_message.c_params         p   = new c_page_message.c_params(app.main_window, page, id,
                    c.localize_uid("header_warning"), i, text, b, null);

            app.main_window.page_change(c_main_window.cv_page_name_message, p);
        }
    }
}
