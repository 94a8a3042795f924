/*
 * Hosts every page of the program in one frame and switches between them through a page
 * controller, whose activate and deactivate events the window turns into Visible and Collapsed.
 * Each page is registered with an optional toolbar radio button, which is checked when that page
 * becomes current. A one-second dispatcher timer keeps looking for a device while none is
 * connected and refreshes the countdown to the next allowed measurement, the disconnect label and
 * the start button. Window_Loaded applies the configured language and binds the current device.
 * update_next_measure_time reads _device, which only on_create_device sets. Localization walks the
 * logical tree, filling elements that carry a Uid and handing off to children that localize
 * themselves.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using brilarex.program;
using brilarex.hardware;
using renralio.localization;
using renralio.ui;

namespace brilarex.ui {
  public partial class c_main_window: Window, i_localization, i_page_controller {
    /// <summary>
    /// Each name is the page type's Name, which is the same key page_add registers under (it uses
    /// page.GetType().Name), so lookups with these constants find the registered page.
    /// </summary>
    public readonly static string cv_page_name_help                     = typeof(c_page_help).Name;
    public readonly static string cv_page_name_settings                 = typeof(c_page_settings).Name;
    public readonly static string cv_page_name_profile_change           = typeof(c_page_profile_change).Name;
    public readonly static string cv_page_name_profile_current          = typeof(c_page_profile_current).Name;
    public readonly static string cv_page_name_profile_new              = typeof(c_page_profile_new).Name;
    public readonly static string cv_page_name_profile_edit             = typeof(c_page_profile_edit).Name;
    public readonly static string cv_page_name_password_restore         = typeof(c_page_password_restore).Name;
    public readonly static string cv_page_name_password_new             = typeof(c_page_password_new).Name;
    public readonly static string cv_page_name_home                     = typeof(c_page_home).Name;
    public readonly static string cv_page_name_graphics                 = typeof(c_page_graphics).Name;
    public readonly static string cv_page_name_journal                  = typeof(c_page_journal).Name;
    public readonly static string cv_page_name_compare                  = typeof(c_page_compare).Name;
    public readonly static string cv_page_name_measure_begin            = typeof(c_page_measure_begin).Name;
    public readonly static string cv_page_name_measuring                = typeof(c_page_measuring).Name;
    public readonly static string cv_page_name_measure_end              = typeof(c_page_measure_end).Name;
    public readonly static string cv_page_name_send_mail                = typeof(c_page_send_mail).Name;
    public readonly static string cv_page_name_message                  = typeof(c_page_message).Name;
    public readonly static string cv_page_name_shop                     = typeof(c_page_shop).Name;
    public readonly static string cv_page_name_imt                      = typeof(c_page_imt).Name;

    /// <summary>
    /// Static access to the single window; it is assigned in the constructor only after every page
    /// has been added.
    /// </summary>
    public static c_main_window window {
      get { return _window; }
    }

    public i_culture culture {
      get { return _culture; }
    }

    #region protected fields

    /// <summary>
    /// The running application, from which states, mode and config are read throughout the window.
    /// </summary>
    protected readonly c_app _app = (c_app)c_app.Current;
    protected i_culture _culture = null;

    /// <summary>
    /// Created in the constructor; every page change in this window goes through it.
    /// </summary>
    protected c_page_controller _page_controller = null;
    /// <summary>
    /// Every page is created once as a field initializer and the same instance is reused on each
    /// visit.
    /// </summary>
    protected c_page_help _page_help = new c_page_help();
    protected c_page_settings _page_settings = new c_page_settings();
    protected c_page_profile_change _page_profile_change = new c_page_profile_change();
    protected c_page_profile_current _page_profile_current = new c_page_profile_current();
    protected c_page_profile_new _page_profile_new = new c_page_profile_new();
    protected c_page_profile_edit _page_profile_edit = new c_page_profile_edit();
    protected c_page_password_restore _page_password_restore = new c_page_password_restore();
    protected c_page_password_new _page_password_new = new c_page_password_new();
    protected c_page_home _page_home = new c_page_home();
    protected c_page_graphics _page_graphics = new c_page_graphics();
    protected c_page_journal _page_journal = new c_page_journal();
    protected c_page_compare _page_compare = new c_page_compare();
    protected c_page_measure_begin _page_measure_begin = new c_page_measure_begin();
    protected c_page_measuring _page_measuring = new c_page_measuring();
    protected c_page_measure_end _page_measure_end = new c_page_measure_end();
    protected c_page_send_mail _page_send_mail = new c_page_send_mail();
    protected c_page_message _page_message = new c_page_message();
    protected c_page_shop _page_shop = new c_page_shop();
    protected c_page_imt _page_imt = new c_page_imt();
    
    /// <summary>
    /// Device whose events this window is subscribed to; on_create_device swaps it and moves the
    /// subscriptions.
    /// </summary>
    protected brilarex.hardware.i_device _device = null;
    /// <summary>
    /// Ticks once per second to poll for devices and refresh the measurement countdown.
    /// </summary>
    protected System.Windows.Threading.DispatcherTimer _timer = null;
    #endregion

    #region construction

    static protected c_main_window _window = null;
    /// <summary>
    /// InitializeComponent must run first so the named buttons and _frame_page exist before
    /// page_add uses them, and the controller events are hooked before the first page_change so
    /// that page is made visible. Several profile pages share _button_profiles or _button_edit, and
    /// pages given a null button have no toolbar highlight.
    /// </summary>
    public c_main_window() {
      InitializeComponent();
      
      _page_controller = new c_page_controller();
      _page_controller.event_page_preactivate  += new c_page_controller.delegate_page_preactivate(on_page_preactivate);
      _page_controller.event_page_activate += new c_page_controller.delegate_page_activate(on_page_activate);
      _page_controller.event_page_deactivate += new c_page_controller.delegate_page_deactivate(on_page_deactivate);
      page_add(cv_page_name_help,              _page_help, _button_help);
      page_add(cv_page_name_settings,          _page_settings, _button_settings);
      page_add(cv_page_name_profile_change,    _page_profile_change, _button_profiles);
      page_add(cv_page_name_profile_current,   _page_profile_current, _button_profiles);
      page_add(cv_page_name_profile_new,       _page_profile_new, _button_profiles);
      page_add(cv_page_name_profile_edit,      _page_profile_edit, _button_edit);
      page_add(cv_page_name_password_restore,  _page_password_restore, _button_profiles);
      page_add(cv_page_name_password_new,      _page_password_new, _button_edit);
      page_add(cv_page_name_send_mail,         _page_send_mail, null);
      page_add(cv_page_name_home,              _page_home, _button_home);
      page_add(cv_page_name_graphics,          _page_graphics, _button_history);
      page_add(cv_page_name_journal,           _page_journal, _button_journal);
      page_add(cv_page_name_compare,           _page_compare, _button_compare);
      page_add(cv_page_name_measure_begin,     _page_measure_begin, null);
      page_add(cv_page_name_measuring,         _page_measuring, null);
      page_add(cv_page_name_measure_end,       _page_measure_end, null);
      page_add(cv_page_name_message,           _page_message, null);
      page_add(cv_page_name_shop,              _page_shop, null);
      page_add(cv_page_name_imt,               _page_imt, null);

      _window = this;

      // Startup always begins on the profile selection page.
      page_change(_page_profile_change);
      toolbars_enable = true;
      toolbars_update_state();

      _timer = new System.Windows.Threading.DispatcherTimer();
      _timer.Interval = new TimeSpan(0, 0, 1);
      _timer.Tick += timer_tick;
      _timer.Start();
    }

    #endregion
    /// <summary>
    /// Devices are re-enumerated only while there is no device or it is disconnected, and the
    /// status display is refreshed on every tick.
    /// </summary>
    private void timer_tick(object sender, EventArgs e) {
      if (_app.states.device == null || !_app.states.device.is_connected)
        _app.states.enumerate_devices();

      update_next_measure_time();
    }

    /// <summary>
    /// Returns early when the state still holds the same device, so handlers are not attached
    /// twice. Otherwise it detaches from the old device before attaching to the new one. The
    /// accepted key list comes from the mode when it supplies one. If there is no mode, or the mode
    /// returns null, one of two fixed lists is used, chosen by whether a mode exists.
    /// </summary>
    public void on_create_device(c_state state) {
      if (_device == _app.states.device)
        return;
      if (_device != null) {
        _device.update_event -= on_device_state_update;
        _device.update_key_event -= on_update_key;
      }
      _device = _app.states.device;
      _device.update_event += on_device_state_update;
      _device.update_key_event += on_update_key;
      if (_app.mode == null  || _app.mode.get_valid_devices() == null) {
        if (_app.mode != null)
          _device.valid_keys = new System.Collections.Generic.List<string> { "0xA8000000", "0xA8500000" };
        else
          _device.valid_keys = new System.Collections.Generic.List<string> {
            "0x00000000", "0xA6000000", "0xA6090000", "0xA7000000", "0xA7100000", "0xA7200000",
            "0xA7300000", "0xA7400000", "0xA7500000", "0xA7600000", "0xA7700000", "0xA7800000",
            "0xA7900000", "0xB0000000", "0xA7090000", "0xA4090000" };
      }
      else {
        // Copies the mode's list, so the device's list is a separate List from whatever the mode
        // returned.
        _device.valid_keys = new System.Collections.Generic.List<string>(_app.mode.get_valid_devices());
      }
    }

    /// <summary>
    /// A key report of false opens the measurement start page, but only when the toolbar is
    /// enabled, the start button is enabled and that page is not already current. These are the
    /// same conditions under which the user could press start.
    /// </summary>
    public void on_update_key(object sender, bool key) {
      if (!key && this.toolbars_enable && _button_start.IsEnabled && _page_controller.current != _page_measure_begin)
        _page_controller.page_change(_page_measure_begin);
    }

    /// <summary>
    /// A null culture is stored but leaves the UI untouched. Otherwise the profile text is rebuilt
    /// first, then the whole window tree is localized.
    /// </summary>
    public void localization(i_culture culture) {
      _culture = culture;
      if (_culture == null)
        return;

      this.update_profile_info();
      this.localize_object(culture, this);      
    }

    /// <summary>
    /// Children implementing i_localization have their subtree localized before their own
    /// localization is called. An element with a Uid has its Content or Text replaced, and then its
    /// children are visited, so content produced by the lookup is also walked. Other children are
    /// just recursed into.
    /// </summary>
    public void localize_object(i_culture culture, DependencyObject obj) {
      foreach (object o in LogicalTreeHelper.GetChildren(obj)) {
        DependencyObject child = o as DependencyObject;
        if (child == null)
          continue;

        i_localization ilocalization = child as i_localization;
        if (ilocalization != null) {
          localize_object(culture, child);
          ilocalization.localization(culture);
        }

        UIElement element = child as UIElement;
        if (element != null) {
          string uid = element.Uid;
          if (uid != null && uid.Length > 0) {
            ContentControl cc = element as ContentControl;
            if (cc != null) {
              cc.Content = culture.localize_uid(uid);
              localize_object(culture, element);
              continue;
            }
            TextBox tb = element as TextBox;
            if (tb != null) {
              tb.Text = culture.localize_uid(uid);
              localize_object(culture, element);
              continue;
            }
            TextBlock block = element as TextBlock;
            if (block != null) {
              block.Text = culture.localize_uid(uid);
              localize_object(culture, element);
              continue;
            }
          }
        }
        localize_object(culture, child);
      }

      // This runs at the end of every call, recursive ones included, and reads the stored _culture
      // rather than the culture argument. The version comes from the mode when there is one,
      // otherwise from the executing assembly.
      if (_app.mode == null)
        _version_info.Content = _culture.localize_uid("version") + ' ' + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
      else
        _version_info.Content = _culture.localize_uid("version") + ' ' + _app.mode.get_version();
      // In test mode the label gets a fixed suffix after the version text.
      if (_app.states.test_mode) {
        _version_info.Content += " test mode";
      }
    }

    /// <summary>
    /// Builds a new localization from the embedded localization resource on each call. When a mode
    /// is present, the mode's own localization source is passed as the third argument.
    /// </summary>
    public c_localization get_localizator() {
      if (_app.mode != null )
        return new c_localization(Application.GetResourceStream(new Uri("/resource/localization.xml", UriKind.Relative)).Stream, null, _app.mode.get_localization());
      else
        return new c_localization(Application.GetResourceStream(new Uri("/resource/localization.xml", UriKind.Relative)).Stream, null, null);
    }

    #region Localization
    /// <summary>
    /// Falls back to "en" and then "ru" when the requested code is not found. Reassigning code
    /// means the mode is told the language that was actually applied: asking for an unknown "xx"
    /// when "en" exists passes "en" to the mode.
    /// </summary>
    public void localization(string code) {

      var c = this.get_localizator();
      c.change_current_by_code(code);
      if (c.current == null)
        c.change_current_by_code(code = "en");
      if (c.current == null)
        c.change_current_by_code(code = "ru");

      if (_app.mode != null) {
        _app.mode.localization(code);
      }
      localization(c.current);

      // Mode branding overrides the window icon, toolbar logo and title, each only when the mode
      // returns a non-null value.
      if (_app.mode != null) {
        var icon = _app.mode.get_main_icon();
        if (icon != null)
          this.Icon = icon;
        BitmapSource logo = _app.mode.get_toolbar_logo();
        if (logo != null)
          _toolbar_image.Source = logo;
        string header = _app.mode.main_header();
        if (header != null)
          this.Title = header;
      }
    }
    #endregion

    public i_page get_page_by_name(string name) {
      return _page_controller.get_page_by_name(name);
    }

    /// <summary>
    /// When the controller refuses the change but the page is registered, the same call is queued
    /// on the dispatcher and true is returned at once. An unregistered page returns false. After a
    /// change succeeds, the current page's radio button is checked. If that page has no button,
    /// every page's button is unchecked.
    /// </summary>
    public bool page_change(i_page page) {
      if (!_page_controller.page_change(page)) {
        if (_page_controller.page_present(page)) {
          this.Dispatcher.BeginInvoke(new Action(
              () => page_change(page)
          ));
          return true;
        }
        else
          return false;
      }

      object tag = _page_controller.current.tag;
      if (tag is RadioButton)
        ((RadioButton)tag).IsChecked = true;
      else {
        foreach (i_page p in _page_controller.pages) {
          if (p.tag is RadioButton)
            ((RadioButton)p.tag).IsChecked = false;
        }
      }
      return true;
    }

    /// <summary>
    /// Passes straight to the controller without the retry or toolbar button update of page_change.
    /// </summary>
    protected void page_change_run(i_page page, i_page_param param) {
      _page_controller.page_change(page, param);
    }

    /// <summary>
    /// Same retry and toolbar button logic as page_change(i_page), with the parameter passed
    /// through on the retry as well.
    /// </summary>
    public bool page_change(i_page page, i_page_param param) {
      if (!_page_controller.page_change(page, param)) {
        if (_page_controller.page_present(page)) {
          this.Dispatcher.BeginInvoke(new Action(
              () => page_change(page, param)
          ));
          return true;
        }
        else
          return false;
      } else {
        object tag = _page_controller.current.tag;
        if (tag is RadioButton)
          ((RadioButton)tag).IsChecked = true;
        else {
          foreach (i_page p in _page_controller.pages) {
            if (p.tag is RadioButton)
              ((RadioButton)p.tag).IsChecked = false;
          }
        }
        return true;
      }
    }

    /// <summary>
    /// Looks the page up by registered type name, so the cv_page_name_ constants are the expected
    /// arguments.
    /// </summary>
    public bool page_change(string page) {
      return this.page_change(_page_controller.get_page_by_name(page));
    }

    public bool page_change(string page, i_page_param param) {
      return this.page_change(_page_controller.get_page_by_name(page), param);
    }

    /// <summary>
    /// Disables the whole toolbar area. on_update_key checks this before starting a measurement
    /// from the device key.
    /// </summary>
    public bool toolbars_enable {
      get { return _toolbars.IsEnabled; }
      set { _toolbars.IsEnabled = value; } 
    }

    public bool toolbar_profile_enable {
      get { return _toolbar_profile.IsEnabled; }
      set { _toolbar_profile.IsEnabled = value; }
    }

    /// <summary>
    /// The profile toolbar is usable only while a profile is selected.
    /// </summary>
    public void toolbars_update_state() {
      _toolbar_profile.IsEnabled = (_app.states.profiles.current != null);
    }

    #region elements

    #region event page history

    protected void on_page_preactivate(object sender, c_page_controller.c_page_preactivate_args args) {
    }

    /// <summary>
    /// Showing and hiding pages is done only here and in on_page_deactivate; pages that are not
    /// UIElements are ignored.
    /// </summary>
    public void on_page_activate(object sender, c_page_controller.c_page_activate_args args) {
      UIElement element = args.page as UIElement;
      if (element == null)
        return;

      element.Visibility = Visibility.Visible;
    }

    public void on_page_deactivate(object sender, c_page_controller.c_page_deactivate_args args) {
      UIElement element = args.page as UIElement;
      if (element == null)
        return;

      element.Visibility = Visibility.Collapsed;
    }
    #endregion

    /// <summary>
    /// Language is applied before device binding, and on_create_device is called directly because
    /// the device may already exist before the subscription. The shop button is set up last.
    /// </summary>
    private void Window_Loaded(object sender, RoutedEventArgs e) {
      localization(_app.states.config.localize);
      _app.states.on_create_device += new c_state.delegate_create_device(on_create_device);

      on_create_device(_app.states);
      this.state_update();

      update_shop();
    }

    /// <summary>
    /// Hidden rather than Collapsed keeps the profile toolbar's layout space when no profile is
    /// selected.
    /// </summary>
    public void update_profile_info() {
      var p = _app.states.profiles.current;
      if (p != null) {
        _profile_info.Content = p.make_info(_culture);
        _toolbar_profile.Visibility = Visibility.Visible;
      }
      else {
        _profile_info.Content = string.Empty;
        _toolbar_profile.Visibility = Visibility.Hidden;
      }
    }

    /// <summary>
    /// False without a profile, or within 20 minutes of the profile's last measurement. A profile
    /// whose last_time equals cv_zerotime skips the interval check. For example, with a last
    /// measurement at 10:00 it is false at 10:15, and at 10:25 it depends only on whether the
    /// device is connected.
    /// </summary>
    public bool is_valid_measure_time {
      get {
        var p = _app.states.profiles.current;
        if (p == null)
          return false;
        if (p.last_time != c_profile.cv_zerotime) {
          if ((DateTime.Now - p.last_time).TotalMinutes < 20)
            return false;
        }
        return _device.is_connected;
      }
    }

    /// <summary>
    /// When disconnected, the label text depends on is_valid_key and the device's device reference
    /// is cleared.
    /// </summary>
    protected void update_next_measure_time() {
      if (_device.is_connected) {
        _label_device_disconnect.Visibility = Visibility.Collapsed;
      }
      else {
        _label_device_disconnect.Visibility = Visibility.Visible;
        if (_device.is_valid_key)
          _label_device_disconnect.Content = _culture.localize_uid("error_device_invalid");
        else
          _label_device_disconnect.Content = _culture.localize_uid("error_device_invalid_key");
        _device.device = null;
      }


      // Shows the time left until 20 minutes have passed. With a last measurement 7 min 30 s ago,
      // delta becomes 12:30 and is shown as "12 : 30": minutes unpadded, seconds padded to two
      // digits. While the countdown runs, the start button is disabled even in test mode.
      var p = _app.states.profiles.current;
      if (p != null  &&  p.last_time != c_profile.cv_zerotime) {
        TimeSpan delta = DateTime.Now - p.last_time;
        if (delta.TotalMinutes < 20) {
          delta = TimeSpan.FromMinutes(20.0) - delta;
          _measure_timer.Content = _culture.localize_uid("error_next_measure_time") + " " + delta.Minutes.ToString() + " : " + delta.Seconds.ToString("D2");
          _measure_timer.Visibility = Visibility.Visible;
          _button_start.IsEnabled = false;
          return;
        }
      }
      // Outside the countdown, start is allowed when the device is connected or test mode is on.
      _measure_timer.Visibility = Visibility.Hidden;
      if (_device.is_connected || _app.states.test_mode)
        _button_start.IsEnabled = true;
      else
        _button_start.IsEnabled = false;
    }

    /// <summary>
    /// Pages that are not Controls are silently skipped. The controller key is the page's type
    /// name. Each page is added to the frame collapsed, so only activation makes it visible. The
    /// button is stored in the page's tag for page_change to check.
    /// </summary>
    protected void page_add(string name, i_page page, RadioButton button) {
      Control control = page as Control;
      if (control == null) return;
      control.Visibility = Visibility.Visible;

      page.tag = button;
      _page_controller.add(page.GetType().Name, page);
      UIElement element = page as UIElement;
      if (element != null) {
        element.Visibility = Visibility.Collapsed;
        _frame_page.Children.Add(element);
      }
    }

    /// <summary>
    /// Toolbar handlers call the controller directly, so they get neither the dispatcher retry nor
    /// the radio-button sync of page_change.
    /// </summary>
    private void on_button_help_click(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_help, null);
    }

    private void on_button_profiles_click(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_profile_change);
    }

    private void on_button_imt_click(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_imt);
    }

    private void on_button_measure_click(object sender, RoutedEventArgs e) {
      
    }

    private void on_button_profile_edit_click(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_profile_edit);
    }

    private void on_button_options_click(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_settings);
    }

    private void on_button_home_click(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_home);
    }

    private void on_button_graphics_click(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_graphics);
    }

    private void on_button_journal_Click(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_journal);
    }

    private void on_button_compare_Click(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_compare);
    }

    /// <summary>
    /// The window cannot be closed while a measurement is running.
    /// </summary>
    private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
      if (_app.states.is_measuring) {
        e.Cancel = true;
      }
    }


    #region device
    protected void state_update() {
      update_next_measure_time();
    }

    /// <summary>
    /// Any device state change refreshes the same display as the timer tick.
    /// </summary>
    protected void on_device_state_update(object sender, a_device.c_event_update_state_args e) {
      state_update();
    }
    #endregion

    #endregion

    /// <summary>
    /// Only update_event is detached here, not update_key_event.
    /// </summary>
    private void Window_Closed(object sender, EventArgs e) {
      _device.update_event -= on_device_state_update;
    }

    private void on_button_start(object sender, RoutedEventArgs e) {
      this._page_controller.page_change(this._page_measure_begin);
    }

    /// <summary>
    /// Hidden unless a mode enables the shop. When shown, it displays the shop count, and blank
    /// when the count is zero.
    /// </summary>
    public void update_shop() {
      if (_app.mode == null || !_app.mode.enable_shop()) {
        _shop_button.Visibility = Visibility.Collapsed;
      }
      else {
        _shop_button.Visibility = Visibility.Visible;

        int i = _app.states.shop_count();
        if (i != 0)
          _shop_button.Content = i.ToString();
        else
          _shop_button.Content = string.Empty;
      }
    }

    /// <summary>
    /// Opens the shop only when the count is nonzero and no measurement is running.
    /// </summary>
    private void _shop_button_Click(object sender, RoutedEventArgs e) {
      if (_app.states.shop_count() != 0 && !_app.states.is_measuring) {
        _page_controller.page_change(null);
        _page_controller.page_change(_page_shop);
      }
    }

    /// <summary>
    /// Set to false on the first window activation, whichever branch runs.
    /// </summary>
    protected bool first = true;

    /// <summary>
    /// In test mode, a message box is shown on the first activation only.
    /// </summary>
    private void Window_Activated(object sender, EventArgs e) {
      if (_app.states.test_mode && first) {
        first = false;
        System.Windows.Forms.MessageBox.Show("Программа работает в тестовм режиме", "Внимание", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
      }
      else {
        first = false;
      }
    }

  } // class
} // namespace
