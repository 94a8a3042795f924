/*
 * WPF page for creating a new profile, with a login, birthday, sex, an optional field, and up to
 * three recipient email addresses. Each activation resets the form. Create re-checks every field,
 * then adds the profile, makes it current, saves the list and switches to the measurement start
 * page. Recipient rows are edited one at a time: the open row sits in _e_mail_to, and accepted
 * rows go into a list and a dictionary keyed by lowercased address. The Create button is enabled
 * only while the privacy policy checkbox is ticked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using renralio.ui;
using renralio.localization;
using renralio.service;
using brilarex.program;
using brilarex.software;
using Encoding = System.Text.Encoding;

namespace brilarex.ui
{
	/// <summary>
	/// Interaction logic for c_page_profile_new.xaml
	/// </summary>
	public partial class c_page_profile_new : UserControl, i_page, i_localization
	{
		/// <summary>
		/// Limit on recipient rows; the add button is hidden once accepted rows, plus one for an
		/// open row, reach this number.
		/// </summary>
		protected static readonly int cv_max_mail_to = 3;

		protected readonly c_app _app = c_app.application;
		protected i_culture _culture = null;

		protected c_profile_list _profiles = null;
		protected object _tag = null;

		protected c_privacy_policy _privacy_policy = null;

		/// <summary>
		/// Accepted recipients in display order; the dictionary beside it holds the same rows keyed
		/// by lowercased address, for duplicate checks.
		/// </summary>
		protected List<c_profile_edit_mail_to_item> _a_mail_to_list = new List<c_profile_edit_mail_to_item>();
		protected Dictionary<string, c_profile_edit_mail_to_item> _d_mail_to_list = new Dictionary<string, c_profile_edit_mail_to_item>();
		/// <summary>
		/// Row currently being edited; it is in neither collection until accept_edit_mail_to takes
		/// it in, and is null when no row is open.
		/// </summary>
		protected c_profile_edit_mail_to_item _e_mail_to = null;

		protected object _last_tag = null;

		// Конструктор
		public c_page_profile_new()
		{
			InitializeComponent();
		}

		// Перенаправление запросов страниц
		public c_page_navigation on_redirect(i_page_param param)
		{
			return null;
		}

		// Активизация
		public void on_activate(i_page_param param)
		{
			// Every field, row and error marker is cleared here, so returning to the page always
			// starts a blank form.
			_profiles = _app.states.profiles;
			_login.Text = string.Empty;
			_birthday.SelectedDate = null;
			_sex.SelectedValue = null;
			_distr.Text = string.Empty;
			_list_mail_to.Children.Clear();
			_a_mail_to_list.Clear();
			_d_mail_to_list.Clear();
			_e_mail_to = null;

            // Invalids
            _text_login_invalid.Visibility = Visibility.Collapsed;
			_text_birthday_invalid.Visibility = Visibility.Collapsed;
			_text_gender_invalid.Visibility = Visibility.Collapsed;
			_text_password_invalid.Visibility = Visibility.Collapsed;
			_text_email_to_invalid.Visibility = Visibility.Collapsed;
			_text_email_to_exist.Visibility = Visibility.Collapsed;
			
			// Distr
			if (_app.mode != null && _app.mode.show_distr)
			{
				_distr_label.Visibility = Visibility.Visible;
				_distr_field.Visibility = Visibility.Visible;
			}
			else
			{
				_distr_label.Visibility = Visibility.Collapsed;
				_distr_field.Visibility = Visibility.Collapsed;
			}
				
			// Unticking the box before update_buttons leaves Create disabled until the user agrees
			// again.
			_checkbox_privacy_policy.IsChecked = false;
			update_buttons();
			update_state();
		}

		// Деактивация
		public void on_deactivate()
		{
			_profiles = null;
			// The policy overlay was added to the parent panel, not to this control, so it has to
			// be removed from there on leaving.
			if (_privacy_policy != null)
			{
				(this.Parent as Panel).Children.Remove(_privacy_policy);
				_privacy_policy = null;
			}
		}

		void privacy_policy_close(object sender, RoutedEventArgs e)
		{
			// Both overlay buttons call this; clearing the reference means on_deactivate will not
			// try to remove the overlay.
			_privacy_policy = null;
		}
		
		// Тэг
		public object tag
		{
			get
			{
				return _tag;
			}

			set
			{
				_tag = value;
			}
		}

		// Клавиша Cancel
		private void on_profile_cancel_click(object sender, RoutedEventArgs e)
		{
			_app.main_window.page_change(c_main_window.cv_page_name_profile_change);
		}

		// Клавиша Create
		private void on_profile_create_click(object sender, RoutedEventArgs e)
		{
			// All checks run even after one fails, so every error marker shows at once; inv
			// records whether any check failed.
			bool inv = false;
			// email to
			DateTime de = new DateTime(1, 1, 1);
			// Year 1 stands for no date picked; a birthday equal to it, or today or later, fails,
			// e.g. picking tomorrow gives bd.Date >= today and shows the error.
			DateTime bd = de;
			if (_birthday.SelectedDate != null) bd = _birthday.SelectedDate.Value;

			// An address still being edited is accepted or rejected first, so an invalid or
			// duplicate pending address blocks creation through its markers.
			accept_edit_mail_to();
			update_state();
			if (_text_email_to_exist.Visibility == Visibility.Visible || _text_email_to_invalid.Visibility == Visibility.Visible)
			{
				inv = true;
			}
			
			// Birthday
			if (bd <= de ||
				bd.Date >= DateTime.Now.Date)
			{
				_text_birthday_invalid.Visibility = Visibility.Visible;
				inv = true;
			}
			else
				_text_birthday_invalid.Visibility = Visibility.Collapsed;
			
			// Login
			string login = _login.Text;
			// The login must be non-empty and not already used by a stored profile.
			if (login == null ||
				login.Length <= 0 ||
				_profiles.contains(login))
			{
				_text_login_invalid.Visibility = Visibility.Visible;
				inv = true;
			}
			else
				_text_login_invalid.Visibility = Visibility.Collapsed;
				
			// Distr
			string distr = _distr.Text.Trim();

			// Sex
			if (_sex.SelectedItem == null)
			{
				_text_gender_invalid.Visibility = Visibility.Visible;
				inv = true;
			}
			else
				_text_gender_invalid.Visibility = Visibility.Collapsed;

			if (!inv)
			{
				// Create profile
				e_human_sex sex = e_human_sex.man;
				// Any selection other than the man item is stored as woman; none and any are never
				// produced here.
				if (_sex.SelectedItem != _man)
					sex = e_human_sex.woman;

				// Only when add succeeds is the profile made current, saved and the page switched.
				// Recipients are passed as the lowercased dictionary keys.
				if (_profiles.add(login, distr, string.Empty/*password*/, new c_email()/*clear email*/, bd, sex,
					_d_mail_to_list.Keys.ToArray()))
				{
					// Sett current profile
					_profiles.current_change(login, string.Empty);

					// Save profiles
					_profiles.save();

					// update
					_app.states.archive_update();

					// Update button
					_app.main_window.toolbars_update_state();

					// Change page
					_app.main_window.page_change(c_main_window.cv_page_name_measure_begin);

					// Update info
					_app.main_window.update_profile_info();
				}
			}
		}

		// Клавиша Read more
		private void on_button_read_more_click(object sender, RoutedEventArgs e)
		{
			// The overlay is placed in the parent so it can cover the page; the parent must be a
			// Panel.
			Panel panel = this.Parent as Panel;
			_privacy_policy = new c_privacy_policy();
			_privacy_policy._button_accept.Click += privacy_policy_close;
			_privacy_policy._button_close.Click += privacy_policy_close;
			panel.Children.Add(_privacy_policy);
		}

		private void on_check_privacy_policy_change(object sender, RoutedEventArgs e)
		{
			update_buttons();
		}

		private void update_buttons()
		{
			// IsChecked is read through .Value, so the checkbox must hold true or false, never
			// null.
			_button_create.IsEnabled = _checkbox_privacy_policy.IsChecked.Value;
		}

		// Добавить адрес
		private void on_button_mail_to_add(object sender, RoutedEventArgs e)
		{
			// When accept_edit_mail_to returns true it leaves no open row, so a new row is created
			// only while fewer than three are accepted, and only that row gets focus.
			if (accept_edit_mail_to())
			{
				if (_a_mail_to_list.Count < cv_max_mail_to)
				{
					c_profile_edit_mail_to_item item = new c_profile_edit_mail_to_item() { mail = "" };
					// The row tags itself so its action events can be matched back to it by
					// reference.
					item.tag = item;
					item.IsEditEnable = true;
					item.on_action += new c_profile_edit_mail_to_item.delegate_event(on_mail_to_item_action);
					item.localization(_culture);
					_e_mail_to = item;
					_list_mail_to.Children.Add(item);
				}
				if (_e_mail_to != null) _e_mail_to.Edit();
				update_state();
			}
		}

		/// <summary>
		/// Returns true when no row is open, when an empty open row is discarded, or when its
		/// address is valid and new. An invalid or duplicate address returns false with its marker
		/// shown and keeps the row open.
		/// </summary>
		private bool accept_edit_mail_to()
		{
			if (_e_mail_to != null)
			{
				if (_e_mail_to.mail == null || _e_mail_to.mail.Length <= 0)
				{
					_list_mail_to.Children.Remove(_e_mail_to);
					_e_mail_to = null;
					_text_email_to_exist.Visibility = Visibility.Collapsed;
					_text_email_to_invalid.Visibility = Visibility.Collapsed;
					return true;
				}
				else
				{
					c_email mail = null;
					// A parse exception is handled the same way as an invalid address.
					try { mail = new c_email(_e_mail_to.mail); } catch { }
					if (mail == null || !mail.is_valid)
					{
						_text_email_to_exist.Visibility = Visibility.Collapsed;
						_text_email_to_invalid.Visibility = Visibility.Visible;
						return false;
					}
					else if (_d_mail_to_list.ContainsKey(mail.address.ToLower()))
					{
						_text_email_to_exist.Visibility = Visibility.Visible;
						_text_email_to_invalid.Visibility = Visibility.Collapsed;
						return false;
					}
					else
					{
						_text_email_to_exist.Visibility = Visibility.Collapsed;
						_text_email_to_invalid.Visibility = Visibility.Collapsed;
						_e_mail_to.IsEditEnable = false;
						_a_mail_to_list.Add(_e_mail_to);
						// Keys are lowercased, so an address that differs only in case counts as a
						// duplicate.
						_d_mail_to_list.Add(mail.address.ToLower(), _e_mail_to);
						_e_mail_to = null;
						// _e_mail_to was just cleared, so the add button shows only while fewer
						// than three addresses are accepted.
						if (_e_mail_to == null && _a_mail_to_list.Count < cv_max_mail_to ||
							_e_mail_to != null && _a_mail_to_list.Count + 1 < cv_max_mail_to)
							_button_mail_to_add.Visibility = Visibility.Visible;
						else
							_button_mail_to_add.Visibility = Visibility.Hidden;
						return true;
					}
				}
			}
			else
			{
				_text_email_to_exist.Visibility = Visibility.Collapsed;
				_text_email_to_invalid.Visibility = Visibility.Collapsed;
				return true;
			}
		}


		// Локализация
		public void localization(i_culture culture)
		{
			// A null culture keeps the previous one; new rows are localized with the stored value.
			if (culture != null) _culture = culture;
		}

		protected void on_mail_to_item_action(object sender, c_profile_edit_mail_to_item.c_event_args args)
		{
			_last_tag = args.tag;
			switch (args.action)
			{
				case c_profile_edit_mail_to_item.e_event_action.delete:
					// The open row is not in the collections yet, so it is only taken off the
					// panel; an accepted row is also removed from both collections, its key
					// rebuilt by lowercasing its mail.
					if (_last_tag == _e_mail_to)
					{
						_list_mail_to.Children.Remove(_e_mail_to);
						_e_mail_to = null;
						update_state();
					}
					else
					{
						c_profile_edit_mail_to_item item = _last_tag as c_profile_edit_mail_to_item;
						if (item != null)
						{
							_a_mail_to_list.Remove(item);
							_d_mail_to_list.Remove(item.mail.ToLower());
							_list_mail_to.Children.Remove(item);
							update_state();
						}
					}
					break;
				case c_profile_edit_mail_to_item.e_event_action.edit:
					// Edits matter here only for the open row, which may change whether the add
					// button shows.
					if (_last_tag == _e_mail_to)
					{
						update_state();
					}
					break;
			}
		}

		/// <summary>
		/// An open row counts against the limit: with two accepted and one open, 2 + 1 is not below
		/// 3, so the add button is hidden.
		/// </summary>
		protected void update_state()
		{
			string mail = null;
			if (_e_mail_to != null)
			{
				mail = _e_mail_to.mail.ToLower();
				if (!(mail.Length > 0)) mail = null;
			}
			
			// Add button
			if (_e_mail_to == null && _a_mail_to_list.Count < cv_max_mail_to ||
				_e_mail_to != null && _a_mail_to_list.Count + 1 < cv_max_mail_to)
				_button_mail_to_add.Visibility = Visibility.Visible;
			else
				_button_mail_to_add.Visibility = Visibility.Hidden;
		}
	}
}
