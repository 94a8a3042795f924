/*
 * Gate page before a measurement starts. When the main window's timing rule forbids measuring,
 * outside test mode, it redirects either home or to the current profile page. While active it
 * subscribes to the device's state and key events and drops them on deactivation. The measure
 * button is enabled when the device is connected or test mode is on. Either the button or a device
 * key report of false moves on to the measuring page.
 */
using System.Windows;
using System.Windows.Controls;
using renralio.ui;
using brilarex.hardware;

namespace brilarex.ui {
  public partial class c_page_measure_begin: UserControl, i_page {
    protected readonly c_app _app = c_app.application;
    protected object _tag = null;
    protected brilarex.hardware.i_device _device = null;

    public c_page_measure_begin() {
      this.InitializeComponent();
    }

    #region i_page

    /// <summary>
    /// Returning null keeps this page. The redirect goes home only when a profile is selected and
    /// its archive has entries, otherwise to the current profile page.
    /// </summary>
    public c_page_navigation on_redirect(i_page_param param) {
      if (!_app.main_window.is_valid_measure_time && !_app.states.test_mode) {
        if (_app.states.profiles.current != null && _app.states.archive != null && _app.states.archive.count > 0)
          return new c_page_navigation(_app.main_window.get_page_by_name(c_main_window.cv_page_name_home), null);
        else
          return new c_page_navigation(_app.main_window.get_page_by_name(c_main_window.cv_page_name_profile_current), null);
      }
      return null;
    }


    /// <summary>
    /// Subscribes to whatever device the state holds now; on_deactivate removes both handlers, so
    /// activations must pair with deactivations.
    /// </summary>
    public void on_activate(i_page_param param) {
      _device = _app.states.device;
      _device.update_event += new a_device.delegate_update_state(on_device_state_update);
      _device.update_key_event += on_update_key;
      state_update();
    }

    /// <summary>
    /// A false key starts measuring directly, without checking whether the measure button is
    /// enabled.
    /// </summary>
    public void on_update_key(object sender, bool key) {
      if (!key)
        on_button_measure_click(this, null);
    }

    public void on_deactivate() {
      if (_device != null) {
        // Removing a newly constructed delegate works because delegates compare equal by target
        // and method.
        _device.update_event -= new a_device.delegate_update_state(on_device_state_update);
        _device.update_key_event -= on_update_key;
        _device = null;
      }
    }

    public object tag {
      get { return _tag; }
      set { _tag = value; }
    }
    #endregion

    #region device
    protected void state_update() {
      // && binds tighter than ||, so test mode enables the button even with no device.
      if (_device != null && _device.is_connected || _app.states.test_mode)  {
        _button_measure.IsEnabled = true;
      }
      else {
        _button_measure.IsEnabled = false;
      }
    }

    protected void on_device_state_update(object sender, a_device.c_event_update_state_args e) {
      state_update();
    }
    #endregion

    #region element
    private void on_button_measure_cancel_click(object sender, RoutedEventArgs e) {
      _app.main_window.page_change(c_main_window.cv_page_name_home);
    }

    private void on_button_measure_click(object sender, RoutedEventArgs e) {
      _app.main_window.page_change(c_main_window.cv_page_name_measuring);
    }
    #endregion
  }
}
