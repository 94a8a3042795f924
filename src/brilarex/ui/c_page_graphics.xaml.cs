/*
 * Displays up to three time-series graphs of archived measurement results for the current profile.
 * The constructor fills a list with radio buttons whose integer tags select what is shown: 0 is
 * the common functional state, 1 to 18 are entries from the nosology list, and 19 is the
 * psychoemotional characteristics. Checking a list entry stores its tag in _last_select and
 * redraws. A period button calls set_range, which sets the horizontal range, ruler unit and
 * hours-to-x factor, then redraws the last selection. on_activate reapplies the period and hides
 * nosology entries that do not fit the profile's sex.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using renralio.ui;
using renralio.math;
using renralio.controls;
using renralio.localization;

using brilarex.program;
using brilarex.program.last;
using brilarex.software;

namespace brilarex.ui
{
  /// <summary>
  /// Interaction logic for c_page_graphics.xaml
  /// </summary>
  public partial class c_page_graphics: UserControl, i_page, i_localization
  {
    /// <summary>
    /// Selected period; its integer value indexes cv_range, cv_unit, cv_transf and _radio.
    /// </summary>
    protected e_period _period;
    /// <summary>
    /// Factor that turns a record's age in hours into an x coordinate, taken from cv_transf for the
    /// current period.
    /// </summary>
    protected double   _transform;

    protected readonly c_app _app     = c_app.application;
    protected object         _tag     = null;
    protected i_culture      _culture = null;
    protected c_curve_2d     _curve1  = new c_curve_2d();
    protected c_curve_2d     _curve2  = new c_curve_2d();
    protected c_curve_2d     _curve3  = new c_curve_2d();
    /// <summary>
    /// Name under which each curve is registered with its graph.
    /// </summary>
    protected static readonly string   cv_grp_name  = "grp";
    protected System.Windows.Media.Pen _pen         = new System.Windows.Media.Pen(System.Windows.Media.Brushes.Red, 1);
    /// <summary>
    /// Tag of the last checked list entry; -1 means nothing is selected yet, and update_graphics
    /// then clears and hides every graph.
    /// </summary>
    protected int                      _last_select = -1;

    /// <summary>
    /// Period buttons indexed by e_period, so set_range can check the one matching a period set
    /// from code.
    /// </summary>
    protected RadioButton[] _radio = new RadioButton[5];

    /// <summary>
    /// The order of these values must match the order of the three tables below and of _radio.
    /// </summary>
    protected enum e_period { day, week, mon1, mon3, year }

    /// <summary>
    /// Horizontal maximum per period in the units that cv_transf produces: 24 hours, 7 days, 31
    /// days, 92 days, or 12 blocks of 31 days.
    /// </summary>
    protected static readonly double[] cv_range = { 24.0, 7.0, 31.0, 92.0, 12.0 };
    protected static readonly string[] cv_unit = { "label_day", "label_week", "label_month1", "label_month3", "label_year" };
    /// <summary>
    /// Hours-to-x factors per period. For example, in week mode a record 48 hours old gets x = 48 *
    /// 1/24 = 2.0. In year mode a record 744 hours old gets x = 744 / (31*24) = 1.0.
    /// </summary>
    protected static readonly double[] cv_transf = { 1.0, 1.0/24.0, 1.0/24.0, 1.0/24.0, 1.0/(31.0*24.0) };

    /// <summary>
    /// Stores the culture. A null culture leaves _culture null and skips localize, but set_range
    /// and update_graphics still dereference _culture, so a non-null culture must arrive before the
    /// page is activated.
    /// </summary>
    public void localization(i_culture culture)
    {
      _culture = culture;
      if (_culture == null) return;
      localize();
    }

    public c_page_graphics()
    {
      InitializeComponent();
      // Each curve is attached to its graph once, with the same red pen. Later redraws only change
      // the curve contents.
      _grp1.curve_add(cv_grp_name, _curve1, _pen);
      _grp2.curve_add(cv_grp_name, _curve2, _pen);
      _grp3.curve_add(cv_grp_name, _curve3, _pen);

      // Must follow the e_period order, because set_range indexes this array with (int) period.
      _radio[0] = _button_day;
      _radio[1] = _button_week;
      _radio[2] = _button_mon;
      _radio[3] = _button_mon3;
      _radio[4] = _button_year;

      // FindResource throws if the style key cannot be resolved from this control's resources.
      Style    st = (Style) FindResource("style_button_textradio_dialog");
      RadioButton r;

      // First list entry, tag 0: the common functional state graph only. Content and Uid are both
      // set to the same key string.
      r         = new RadioButton();
      // NaN size lets the button size itself from the stretch alignment and its content.
      r.Height  = r.Width = double.NaN;
      r.HorizontalAlignment = HorizontalAlignment.Stretch;
      r.VerticalAlignment   = VerticalAlignment.Stretch;
      r.Content = r.Uid = "text_common_functional_state";
      r.Margin  = new Thickness(0, 0, 0, 0);
      r.FontSize= 18;
      r.Style   = st;
      r.Padding = new Thickness(0, 3, 0, 3);
      r.Checked += RadioButton_Checked;
      r.Tag     = 0;
      _list.Children.Add(r);

      // Eighteen entries tagged 1 to 18. The tag is i + 1, so tag - 1 later indexes
      // cv_nosologies_indexes and the result columns.
      for (int i = 0; i < 18; i ++)
      {
        r         = new RadioButton();
        r.Height  = r.Width = double.NaN;
        r.HorizontalAlignment = HorizontalAlignment.Stretch;
        r.VerticalAlignment   = VerticalAlignment.Stretch;
        r.Content = r.Uid = c_sys.cv_nosologies_list[i];
        r.Margin  = new Thickness(0, 0, 0, 0);
        r.FontSize= 18;
        r.Style   = st;
        r.Padding = new Thickness(0, 3, 0, 3);
        r.Checked += RadioButton_Checked;
        _list.Children.Add(r);
        r.Tag     = i + 1;
      }

      // Last entry, tag 19, which update_graphics handles as its own branch with three fixed
      // result columns.
      r         = new RadioButton();
      r.Height  = r.Width = double.NaN;
      r.HorizontalAlignment = HorizontalAlignment.Stretch;
      r.VerticalAlignment   = VerticalAlignment.Stretch;
      r.Content = r.Uid = "text_psychoemotional_characteristics";
      r.Margin  = new Thickness(0, 0, 0, 0);
      r.FontSize= 18;
      r.Style   = st;
      r.Padding = new Thickness(0, 3, 0, 3);
      r.Checked += RadioButton_Checked;
      _list.Children.Add(r);
      r.Tag     = 19;

      // Default period. It is applied to the buttons, graphs and label only when on_activate calls
      // set_range.
      _period = e_period.mon1;
    }

    public c_page_navigation on_redirect(i_page_param param)
    {
      return null;
    }

    /// <summary>
    /// Reapplies the stored period, which refreshes the range label and redraws the last selection,
    /// then updates list visibility for the current profile.
    /// </summary>
    public void on_activate(i_page_param param)
    {
      set_range(_period);

      c_profile profile = _app.states.profiles.current;

      for (int i = 0, e = _list.Children.Count; i < e; i ++)
      {
        RadioButton r = (RadioButton) _list.Children[i];
        // Every child was created with an int tag, so this unboxing cast holds.
        int         s = (int) r.Tag;
        int         r_index = -1;

        // Only tags 1 to 18 map to a nosology record. Tags 0 and 19 keep r_index at -1 and stay
        // visible.
        if (s >= 1 && s <= 18) r_index = c_sys.cv_nosologies_indexes[s - 1];
        bool visible;
        // Visible if the nosology applies to all sexes, or if its sex flag matches the profile's
        // sex.
        if (r_index >= 0) visible = c_sys.cv_nosologies[r_index].sex.is_all || (c_sys.cv_nosologies[r_index].sex.is_man && profile.sex == e_human_sex.man) || (c_sys.cv_nosologies[r_index].sex.is_woman && profile.sex == e_human_sex.woman);
        else              visible = true;

        // Collapsed, unlike Hidden, removes the entry from layout, so the list closes the gap.
        if (visible) r.Visibility = Visibility.Visible; else r.Visibility = Visibility.Collapsed;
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

    protected void localize()
    {
    }

    /// <summary>
    /// Switches the period. The factor is stored before update_graphics runs, because the redraw
    /// reads _transform.
    /// </summary>
    protected void set_range(e_period p)
    {
      _period = p;
      int    i = (int) p;
      double r  = cv_range[i];
      string s  = cv_unit [i];

      // Setting IsChecked does not raise Click, so calling this from on_activate does not re-enter
      // the period click handlers.
      _radio[i].IsChecked  = true;
      _transform           = cv_transf[i];
      _grp1.horz_range_max = r;
      _grp2.horz_range_max = r;
      _grp3.horz_range_max = r;
      _grd_hor1.horz_range_max = r;
      _grd_hor2.horz_range_max = r;
      _grd_hor3.horz_range_max = r;
      _grd1.horz_ruler_unit = s;
      _grd2.horz_ruler_unit = s;
      _grd3.horz_ruler_unit = s;
      _lab_range.Content   = _culture.localize_uid("label_time_interval") + " " + _culture.localize_uid(cv_unit[i]);

      // Redraws the current selection under the new range; with -1 this only clears and hides.
      update_graphics(_last_select);
    }

    private void _button_day_Click(object sender, RoutedEventArgs e)
    {
      set_range(e_period.day);
    }

    private void _button_week_Click(object sender, RoutedEventArgs e)
    {
      set_range(e_period.week);
    }

    private void _button_mon1_Click(object sender, RoutedEventArgs e)
    {
      set_range(e_period.mon1);
    }

    private void _button_mon3_Click(object sender, RoutedEventArgs e)
    {
      set_range(e_period.mon3);
    }

    private void _button_year_Click(object sender, RoutedEventArgs e)
    {
      set_range(e_period.year);
    }

    /// <summary>
    /// Redraws for selection s. -1 or an empty archive hides everything; 0 fills one graph; 19
    /// fills three graphs with fixed columns; 1 to 18 fill a score graph, a norm graph and a range
    /// graph.
    /// </summary>
    private void update_graphics(int s)
    {
      c_archive       arch = _app.states.archive;
      c_archive_item  item;
      c_shape_info    info = null;

      // The count check also guarantees that the do-while loops below run on a non-empty archive
      // and never read arch[-1].
      if (s == -1 || arch == null || arch.count == 0)
      {
        _curve1.clear();
        _curve2.clear();
        _curve3.clear();
        _lab_all .Visibility = Visibility.Hidden;
        _lab_func.Visibility = Visibility.Hidden;
        _lab_psyc.Visibility = Visibility.Hidden;
        _grd1    .Visibility = Visibility.Hidden;
        _grd2    .Visibility = Visibility.Hidden;
        _grd3    .Visibility = Visibility.Hidden;
        _grp1    .Visibility = Visibility.Hidden;
        _grp2    .Visibility = Visibility.Hidden;
        _grp3    .Visibility = Visibility.Hidden;
        _grd_hor1.Visibility = Visibility.Hidden;
        _grd_hor2.Visibility = Visibility.Hidden;
        _grd_hor3.Visibility = Visibility.Hidden;
      }
      else if (s == 0)
      {
        _lab_all .Content    = _culture.localize_uid("text_common_functional_state");
        _lab_all .Visibility = Visibility.Visible;
        _lab_func.Visibility = Visibility.Hidden;
        _lab_psyc.Visibility = Visibility.Hidden;
        _grd1    .Visibility = Visibility.Visible;
        _grd2    .Visibility = Visibility.Hidden;
        _grd3    .Visibility = Visibility.Hidden;
        _grp1    .Visibility = Visibility.Visible;
        _grp2    .Visibility = Visibility.Hidden;
        _grp3    .Visibility = Visibility.Hidden;
        _grd_hor1.Visibility = Visibility.Visible;
        _grd_hor2.Visibility = Visibility.Hidden;
        _grd_hor3.Visibility = Visibility.Hidden;

        // Curve changes are bracketed by redraw_lock and redraw_update/redraw_unlock on the graph
        // that shows them.
        _grp1.redraw_lock();
        _curve1.clear();
        _curve2.clear();
        _curve3.clear();

        // The loop walks from the last archive index backward and stops after the first point with
        // x >= max. The early stop therefore relies on the archive being ordered by time with the
        // newest last. Example in day mode with max 24 and records 1, 10, 30 and 50 hours old: it
        // appends x = 1, 10 and 30, then stops, so one point past the edge lets the line reach it.
        double max = _grp1.range._max._x;
        int i = arch.count;
        DateTime now = DateTime.Now;
        double x;
        do
        {
          i --;
          item = arch[i];
          // Age of the record in hours relative to now; later records give smaller x.
          double dt = (now - item.time).TotalHours;
          x = dt * _transform;

          // The y value is the semaphore score computed from entries 4 and 5 of the record's
          // "another" result row.
          info = c_fennevan_message_controller.TurnOnSemaphoreNew(item.result[(int)e_page_app_profile_measures_index.another][4], item.result[(int)e_page_app_profile_measures_index.another][5], _culture);
          _curve1.append(new s_vector_2d(x, info.score_semafore));
        }
        while (i > 0 && x < max);

        _grp1.redraw_update();
        _grp1.redraw_unlock();
      }
      else if (s == 19)
      {
        // Labels come from keys 18 to 20 of the nosology list, matching the norm columns plotted
        // below.
        _lab_all .Content    = _culture.localize_uid(c_sys.cv_nosologies_list[18]);
        _lab_func.Content    = _culture.localize_uid(c_sys.cv_nosologies_list[19]);
        _lab_psyc.Content    = _culture.localize_uid(c_sys.cv_nosologies_list[20]);
        _lab_all .Visibility = Visibility.Visible;
        _lab_func.Visibility = Visibility.Visible;
        _lab_psyc.Visibility = Visibility.Visible;
        _grd1    .Visibility = Visibility.Visible;
        _grd2    .Visibility = Visibility.Visible;
        _grd3    .Visibility = Visibility.Visible;
        _grp1    .Visibility = Visibility.Visible;
        _grp2    .Visibility = Visibility.Visible;
        _grp3    .Visibility = Visibility.Visible;
        _grd_hor1.Visibility = Visibility.Visible;
        _grd_hor2.Visibility = Visibility.Visible;
        _grd_hor3.Visibility = Visibility.Visible;

        _grp1.redraw_lock();
        _grp2.redraw_lock();
        _grp3.redraw_lock();
        _curve1.clear();
        _curve2.clear();
        _curve3.clear();

        double max = _grp1.range._max._x;
        int i = arch.count;
        DateTime now = DateTime.Now;
        double x;
        do
        {
          i --;
          item = arch[i];
          double dt  = (now - item.time).TotalHours;
          x          = dt * _transform;

          // All three curves share each record's x and read columns 18, 19 and 20 of the norm row.
          _curve1.append(new s_vector_2d(x, item.result[(int)e_page_app_profile_measures_index.norm][18]));
          _curve2.append(new s_vector_2d(x, item.result[(int)e_page_app_profile_measures_index.norm][19]));
          _curve3.append(new s_vector_2d(x, item.result[(int)e_page_app_profile_measures_index.norm][20]));
        }
        while (i > 0 && x < max);

        _grp1.redraw_update();
        _grp2.redraw_update();
        _grp3.redraw_update();
        _grp1.redraw_unlock();
        _grp2.redraw_unlock();
        _grp3.redraw_unlock();
      }
      else
      {
        _lab_all .Content    = _culture.localize_uid("text_common_functional_state");
        _lab_func.Content    = _culture.localize_uid("text_functional_state");
        _lab_psyc.Content    = _culture.localize_uid("text_resurse_and_risk");
        _lab_all .Visibility = Visibility.Visible;
        _lab_func.Visibility = Visibility.Visible;
        _grd1    .Visibility = Visibility.Visible;
        _grd2    .Visibility = Visibility.Visible;
        _grp1    .Visibility = Visibility.Visible;
        _grp2    .Visibility = Visibility.Visible;
        _grd_hor1.Visibility = Visibility.Visible;
        _grd_hor2.Visibility = Visibility.Visible;

        c_profile profile = _app.states.profiles.current;
        // Maps the list position to the nosology record, as on_activate does.
        int       s_index = c_sys.cv_nosologies_indexes[s - 1];

        // Inclusive age bounds. For example, with from_age 18, till_age 60 and year_old 60, the
        // third graph is shown. Curve 3 is still filled when it is hidden.
        if (c_sys.cv_nosologies[s_index].from_age <= profile.year_old && c_sys.cv_nosologies[s_index].till_age >= profile.year_old)
        {
          _lab_psyc.Visibility = Visibility.Visible;
          _grd3    .Visibility = Visibility.Visible;
          _grp3    .Visibility = Visibility.Visible;
          _grd_hor3.Visibility = Visibility.Visible;
        }
        else
        {
          _lab_psyc.Visibility = Visibility.Hidden;
          _grd3    .Visibility = Visibility.Hidden;
          _grp3    .Visibility = Visibility.Hidden;
          _grd_hor3.Visibility = Visibility.Hidden;
        }

        _grp1.redraw_lock();
        _grp2.redraw_lock();
        _grp3.redraw_lock();
        _curve1.clear();
        _curve2.clear();
        _curve3.clear();

        double max = _grp1.range._max._x;
        int i = arch.count;
        DateTime  now = DateTime.Now;
        double x;
        do
        {
          i --;
          item = arch[i];
          double dt  = (now - item.time).TotalHours;
          x          = dt * _transform;

          info = c_fennevan_message_controller.TurnOnSemaphoreNew(item.result[(int)e_page_app_profile_measures_index.another][4], item.result[(int)e_page_app_profile_measures_index.another][5], _culture);
          _curve1.append(new s_vector_2d(x, info.score_semafore));
          // Column s - 1 matches the tag offset set in the constructor: tag 1 reads column 0.
          _curve2.append(new s_vector_2d(x, item.result[(int)e_page_app_profile_measures_index.norm][s - 1]));
          _curve3.append(new s_vector_2d(x, item.result[(int)e_page_app_profile_measures_index.range][s - 1]));
        }
        while (i > 0 && x < max);
        
        _grp1.redraw_update();
        _grp2.redraw_update();
        _grp3.redraw_update();
        _grp1.redraw_unlock();
        _grp2.redraw_unlock();
        _grp3.redraw_unlock();
      }
    }

    private void RadioButton_Checked(object sender, RoutedEventArgs e)
    {
      // Remembers the selection so that later period changes redraw the same graph.
      _last_select = (int) ((RadioButton) sender).Tag;

      update_graphics(_last_select);
    }
  }
}
