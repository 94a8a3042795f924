/*
 * Profile sign-in page. It lists stored profiles, fills in the password for profiles marked to
 * remember it, and on Continue switches the current profile and opens the measure start page. A
 * one-second DispatcherTimer calls update_device, which sets a profile cap from the attached
 * device key and the app mode, and rebinds the list to a clipped or full source when the cap's
 * effect changes. _clip and _lastSelect link update_device with the selection handler, so
 * rebinding does not wipe a typed password when the selection stays the same.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using renralio.localization;
using renralio.ui;
namespace brilarex.ui
{
	public partial class c_page_profile_change : UserControl, i_page, i_localization
	{
		#region Private Fields
		protected readonly c_app _app = c_app.application;
		protected object _tag = null;
		protected renralio.localization.i_culture _culture = null;
		protected brilarex.program.c_profile_list _profiles = null;
		protected System.Windows.Threading.DispatcherTimer _timer = null;
		#endregion

		#region Public Constructors
		public c_page_profile_change()
		{
			InitializeComponent();
		}
		#endregion

		#region Profile Button
		private void on_button_profile_continue_click(object sender, RoutedEventArgs e)
		{
			// On success the remember choice and the list are saved, shop and archive state are
			// refreshed for the new profile, and the measure start page opens. On failure only the
			// invalid-password text is shown.
			if (_profiles.current_change(_users.SelectedValue as string, _pass.Password))
			{
				_text_password_invalid.Visibility = System.Windows.Visibility.Collapsed;
				_profiles.set_remember(_checkbox_remember.IsChecked.Value);
				_profiles.save();
				_app.states.shop_clear();
				_app.states.archive_update();
                _app.main_window.toolbars_update_state();
                _app.main_window.page_change(c_main_window.cv_page_name_measure_begin);
			}
			else
			{
				_text_password_invalid.Visibility = System.Windows.Visibility.Visible;
			}
			// The profile info and shop are refreshed whether or not the sign-in succeeded.
			_app.main_window.update_profile_info();
			_app.main_window.update_shop();
		}
		#endregion

		#region i_page Methods
		public renralio.ui.c_page_navigation on_redirect(renralio.ui.i_page_param param)
		{
			// With no profiles this page is skipped for the new-profile page; with a current
			// profile it is skipped for the current-profile page. Null keeps this page.
			if (_app.states.profiles.count == 0)
			{
				renralio.ui.i_page page = _app.main_window.get_page_by_name(c_main_window.cv_page_name_profile_new);
                if (page != null)
				    return new renralio.ui.c_page_navigation(page, null);
			}
			if (_app.states.profiles.current != null)
			{
				renralio.ui.i_page page = _app.main_window.get_page_by_name(c_main_window.cv_page_name_profile_current);
				if (page != null)
					return new renralio.ui.c_page_navigation(page, null);
			}
			return null;
		}
		#endregion

		#region i_page Interface
		public void on_activate(renralio.ui.i_page_param param)
		{
			_profiles = _app.states.profiles;
			_users.ItemsSource = _profiles.content;
			_users.Items.Refresh();
            // Runs before _clip is reset below, so here _clip still holds the value left from the
            // previous activation.
            _users_selection_changed(this, null);
			_text_password_invalid.Visibility = System.Windows.Visibility.Collapsed;
			_lastSelect = null;
			// -1 means no source has been chosen yet, so the first update_device always rebinds
			// and the selection handler then refreshes the password.
			_clip = -1;
			_pass.Password = string.Empty;
			_pass.InvalidateVisual();
			_timer = new System.Windows.Threading.DispatcherTimer();
			// 10,000,000 ticks is one second between update_device calls.
			_timer.Interval = new TimeSpan(10000000);
			_timer.Tick += timer_tick;
			_timer.Start();
			update_device();
		}

		public void on_deactivate()
		{
			if (_profiles != null)
			{
				_profiles = null;
			}
			// Relies on on_activate having created _timer.
			_timer.Stop();
			_timer = null;
		}
		#endregion

		#region Private Methods
		private void update_device()
		{
			// The selection is remembered before any rebinding, so the selection handler can tell
			// whether the chosen user actually changed.
			if (_users.SelectedItem != null)
				_lastSelect = _users.SelectedItem.ToString();
			else
				_lastSelect = null;
			// The cap is either 7 profiles or unlimited. A listed device, or an empty key when
			// every valid device is unlimited, is unlimited; an unlisted key or no device gives 7.
			int max_profiles = int.MaxValue;
			string key;
			bool unlimited;
			if (_app.mode != null && _app.mode.get_unlimited_devices() != null)
			{
				string[] unlimited_devices = _app.mode.get_unlimited_devices();
				if (_app.states.device != null)
				{
					key = _app.states.device.key as string;
					if (key != null && key.Length > 0)
					{
						unlimited = System.Linq.Enumerable.Contains(unlimited_devices, key);
						_button_new.IsEnabled = unlimited || _profiles.count < 7;
						if (!unlimited)
							max_profiles = 7;
					}
					else
					if (_app.mode.get_unlimited_devices().Length == _app.mode.get_valid_devices().Length)
					{
						_button_new.IsEnabled = true;
						max_profiles = int.MaxValue;
					}
					else
					{
						_button_new.IsEnabled = _profiles.count < 7;
						max_profiles = 7;
					}
				}
				else
				{
					_button_new.IsEnabled = _profiles.count < 7;
					max_profiles = 7;
				}
			}
			else
		    if (_app.mode == null)
		    {
		        if (_app.states.device != null)
		        {
		            // Without a mode, device keys are checked against this built-in list. An empty
		            // key or no device leaves the cap unlimited.
		            string[] other_device = new string[] 
		            { 
		                "0x00000000",
						"0xA6000000",
						"0xA6090000",
			            "0xA7000000",
			            "0xA7100000",
			            "0xA7200000",
			            "0xA7300000",
			            "0xA7400000",
			            "0xA7500000",
			            "0xA7600000",
			            "0xA7700000",
			            "0xA7800000",
			            "0xA7900000",
		                "0xB0000000",
		                "0xA7090000",
		                "0xA4090000"
		            };
		            key = _app.states.device.key as string;
		            if (key != null && key.Length > 0)
		            {
		                unlimited = System.Linq.Enumerable.Contains(other_device, key);
		                _button_new.IsEnabled = unlimited || _profiles.count < 7;
		                if (!unlimited)
		                    max_profiles = 7;
		            }
		            else
		            {
		                _button_new.IsEnabled = true;
		                max_profiles = int.MaxValue;
		            }
		        }
		        else
		        {
		            _button_new.IsEnabled = true;
		            max_profiles = int.MaxValue;
		        }
		    }
		    else
		    {
		        // A mode without an unlimited list always caps at 7.
		        _button_new.IsEnabled = _profiles.count < 7;
		        max_profiles = 7;
		    }
			// Example: with 9 profiles and a cap of 7, the list shows a clipped c_profile_list and
			// _clip becomes 1. The New button is disabled because 9 is not below 7.
			if (max_profiles < _profiles.content.Length)
			{
				// _clip records which source is bound (1 clipped, 0 full), so the one-second timer
				// rebinds only when the situation changes.
				if (_clip != 1)
				{
					_users.ItemsSource = new brilarex.program.c_profile_list(_profiles, max_profiles).content;
					_users.Items.Refresh();
					_users_selection_changed(this, null);
					_clip = 1;
				}
			}
			else
			if (_clip != 0)
			{
				_users.ItemsSource = _profiles.content;
				_users.Items.Refresh();
				_users_selection_changed(this, null);
				_clip = 0;
			}
		}

		private void timer_tick(object sender, EventArgs e)
		{
			update_device();
		}
		#endregion

		#region renralio.ui.i_page  Methods
		public object tag
		{
			get { return (_tag); }
			set { _tag = value; }
		}
		#endregion

		#region renralio.localization.i_localization Interface
		public void localization(renralio.localization.i_culture culture)
		{
			if (_culture != culture)
			{
				_culture = culture;
			}
			// When the mode supplies a header, it replaces the header text and the header's Uid is
			// cleared.
			if (_app.mode != null && _app.mode.main_header() != null)
			{
				_header.Uid = null;
				_header.Text = _app.mode.main_header();
			}
		}
		#endregion

		#region New Profile Button
		private void on_button_profile_new(object sender, RoutedEventArgs e)
		{
			_app.main_window.page_change(c_main_window.cv_page_name_profile_new);
		}
		#endregion

		#region Restore Password Button
		private void on_button_profile_restore_click(object sender, RoutedEventArgs e)
		{
			_app.main_window.page_change(c_main_window.cv_page_name_password_restore, new c_page_password_restore.c_params(_app.main_window, this, _users.SelectedValue as string));
		}
		#endregion

		#region Users Methods
		private void _users_selection_changed(object sender, SelectionChangedEventArgs e)
		{
			if (_users.SelectedValue != null && _users.SelectedValue is string)
			{
				string user = _users.SelectedValue as string;
				brilarex.program.c_profile profile = _profiles[user];
				if (profile != null)
				{
					_checkbox_remember.IsChecked = profile.remember;
					// The password is reset only on the first pass or a real selection change,
					// which keeps a password typed for the same user across timer rebinds.
					if (_clip == -1 || _lastSelect != (_users.SelectedValue as string))
					{
						if (_checkbox_remember.IsChecked.Value)
							_pass.Password = profile.pass;
						else
							_pass.Password = string.Empty;
					}
					return;
				}
			}
			// No matching profile: remember and password are cleared under the same first-pass or
			// changed-selection condition.
			if (_clip == -1 || _lastSelect != (_users.SelectedValue as string))
			{
				_checkbox_remember.IsChecked = false;
				_pass.Password = string.Empty;
			}
		}
		#endregion

		#region Remember CheckBox Methods
		private void on_checkbox_remember_unchecked(object sender, RoutedEventArgs e)
		{
			if (_checkbox_remember.IsChecked.Value == false)
			{
				// Unchecking clears the shown password and the selected profile's remember flag,
				// then saves the list.
				_pass.Password = string.Empty;
				if (_users.SelectedValue != null && _users.SelectedValue is string)
				{
					string user = _users.SelectedValue as string;
					brilarex.program.c_profile profile = _profiles[user];
					if (profile != null)
					{
						profile.remember = false;
					}
				}
				_profiles.set_remember(false);
				_profiles.save(true);
			}
		}
		#endregion

		protected string _lastSelect;
		protected int _clip;
	}
}
