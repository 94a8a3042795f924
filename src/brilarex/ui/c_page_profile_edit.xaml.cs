/*
 * Edits the current profile's login, distr text, birthday, sex and up to three "send to"
 * addresses. On save it validates every field, then renames the profile if needed, saves the
 * profiles and returns to the current-profile page. on_activate either applies a result coming
 * back from the password page or rebuilds the form from the profile. Addresses are kept in three
 * stores that must change together: the _list_mail_to panel, the ordered _a_mail_to_list and the
 * lowercase-keyed _d_mail_to_list. An address still being typed lives only in _e_mail_to and the
 * panel until accept_edit_mail_to commits or drops it.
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

namespace brilarex.ui
{
	/// <summary>
	/// Interaction logic for c_page_profile_edit.xaml
	/// </summary>
	public partial class c_page_profile_edit : UserControl, i_page, i_localization
	{
		/// <summary>
		/// Limit on addresses; update_state counts the pending row towards it too.
		/// </summary>
		protected static readonly int cv_max_mail_to = 3;

		protected readonly c_app _app = c_app.application;
		protected i_culture _culture = null;

		protected c_profile_list _profiles = null;
		protected c_profile _profile = null;
		protected object _tag = null;

		/// <summary>
		/// Committed address rows, in the order they were added.
		/// </summary>
		protected List<c_profile_edit_mail_to_item> _a_mail_to_list = new List<c_profile_edit_mail_to_item>();
		/// <summary>
		/// The same committed rows, keyed by lowercased address. The keys drive the duplicate check
		/// and are the values passed to _profile.edit on save.
		/// </summary>
		protected Dictionary<string, c_profile_edit_mail_to_item> _d_mail_to_list = new Dictionary<string, c_profile_edit_mail_to_item>();
		/// <summary>
		/// Row currently being typed, not yet in either list; null when there is none.
		/// </summary>
		protected c_profile_edit_mail_to_item _e_mail_to = null;

		/// <summary>
		/// Tag of the row that raised the most recent action.
		/// </summary>
		protected object _last_tag = null;

		// Конструктор
		public c_page_profile_edit()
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
			_profiles = _app.states.profiles;
			_profile = _profiles.current;

			// Возврат со страницы пароля: новый пароль и адрес восстановления, форма остаётся как была
			c_page_password_new.c_return_params ret = param as c_page_password_new.c_return_params;
			// A result from the password page returns before the form is rebuilt, so unsaved edits
			// on the form stay as they were. Only a final, accepted result changes the profile. It
			// keeps every other field and is saved at once.
			if (ret != null)
			{
				if (ret.is_final && ret.is_accept)
				{
					_profile.edit(ret.new_password, _profile.distr, ret.new_mail, _profile.birthday, _profile.sex,
						_profile.send_to.Select(m => m.address).ToArray());
					_profiles.save(true);
				}
				return;
			}

			// Форма из текущего профиля
			_login.Text = _profile.name;
			_distr.Text = _profile.distr;
			_birthday.SelectedDate = _profile.birthday;
			if (_profile.sex == e_human_sex.man) _sex.SelectedItem = _man;
			else if (_profile.sex == e_human_sex.woman) _sex.SelectedItem = _woman;
			else _sex.SelectedItem = null;

			// All three address stores and the pending row are reset together so they stay in
			// step.
			_list_mail_to.Children.Clear();
			_a_mail_to_list.Clear();
			_d_mail_to_list.Clear();
			_e_mail_to = null;
			foreach (c_email mail in _profile.send_to)
			{
				// Rows built from stored addresses are non-empty, so add_mail_to_item makes them
				// read-only.
				c_profile_edit_mail_to_item item = add_mail_to_item(mail.address);
				_a_mail_to_list.Add(item);
				// Keys are lowercased. Two stored addresses that differ only in case would
				// therefore collide, and Dictionary.Add throws on a duplicate key.
				_d_mail_to_list.Add(mail.address.ToLower(), item);
			}

			// Invalids
			_text_login_invalid.Visibility = Visibility.Collapsed;
			_text_birthday_invalid.Visibility = Visibility.Collapsed;
			_text_gender_invalid.Visibility = Visibility.Collapsed;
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

			update_state();
		}

		// Деактивация
		public void on_deactivate()
		{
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
			// Leaves without saving anything typed on this page.
			_app.main_window.page_change(c_main_window.cv_page_name_profile_current);
		}

		// Клавиша пароля: новый пароль и адрес восстановления
		private void on_button_password_click(object sender, RoutedEventArgs e)
		{
			// Passes the current password and recovery address. The password page answers with
			// c_return_params, which on_activate handles.
			_app.main_window.page_change(c_main_window.cv_page_name_password_new,
				new c_page_password_new.c_params(_app.main_window, this, _profile.pass, _profile.mail));
		}

		// Клавиша Save
		private void on_profile_save_click(object sender, RoutedEventArgs e)
		{
			// Every check runs even after one fails, so all invalid labels are updated in one
			// pass.
			bool inv = false;
			// email to
			DateTime de = new DateTime(1, 1, 1);
			DateTime bd = de;
			if (_birthday.SelectedDate != null) bd = _birthday.SelectedDate.Value;

			// Commits or drops the pending address first. An invalid or duplicate one leaves its
			// warning label visible, which is what sets inv below.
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
				// Reached when no date was chosen, or when the date is today or later. For
				// example, a birthday equal to today's date is rejected, while yesterday passes.
				_text_birthday_invalid.Visibility = Visibility.Visible;
				inv = true;
			}
			else
				_text_birthday_invalid.Visibility = Visibility.Collapsed;

			// Login
			string login = _login.Text;
			// Because && binds tighter than ||, the login fails when it is null or empty, or when
			// it was changed to a name that another profile already uses. Keeping the profile's
			// own name passes even though contains would find it.
			if (login == null ||
				login.Length <= 0 ||
				login != _profile.name && _profiles.contains(login))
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
				// Nothing selected in the sex list.
				_text_gender_invalid.Visibility = Visibility.Visible;
				inv = true;
			}
			else
				_text_gender_invalid.Visibility = Visibility.Collapsed;

			if (!inv)
			{
				// Edit profile
				e_human_sex sex = e_human_sex.man;
				// Any selection other than _man is saved as woman.
				if (_sex.SelectedItem != _man)
					sex = e_human_sex.woman;

				// The old name is kept so that rename can re-key the profile after edit has
				// changed its name.
				string old = _profile.name;
				// Saves the dictionary keys, that is, the lowercased addresses rather than the
				// text as typed.
				_profile.edit(login, distr, _profile.pass, _profile.mail, bd, sex, _d_mail_to_list.Keys.ToArray());
				if (old != login)
					_profiles.rename(old, _profile);

				// Save profiles
				_profiles.save(true);

				// Update info
				_app.main_window.update_profile_info();

				// Change page
				_app.main_window.page_change(c_main_window.cv_page_name_profile_current);
			}
		}

		// Строка адреса
		private c_profile_edit_mail_to_item add_mail_to_item(string mail)
		{
			// The row's tag is the row itself. The action handler compares it with _e_mail_to and
			// casts it back.
			c_profile_edit_mail_to_item item = new c_profile_edit_mail_to_item() { mail = mail };
			item.tag = item;
			// Only an empty new row is editable.
			item.IsEditEnable = mail.Length <= 0;
			item.on_action += new c_profile_edit_mail_to_item.delegate_event(on_mail_to_item_action);
			item.localization(_culture);
			// Adds the row to the panel only. The caller decides whether it also enters the lists.
			_list_mail_to.Children.Add(item);
			return item;
		}

		// Добавить адрес
		private void on_button_mail_to_add(object sender, RoutedEventArgs e)
		{
			// The pending row must be committed, or be empty and dropped, before another is added.
			// An invalid or duplicate pending row blocks adding.
			if (accept_edit_mail_to())
			{
				// With 3 committed rows, 3 < 3 is false, so no row is added. _e_mail_to is already
				// null at this point, so nothing enters edit mode.
				if (_a_mail_to_list.Count < cv_max_mail_to)
					_e_mail_to = add_mail_to_item("");
				if (_e_mail_to != null) _e_mail_to.Edit();
				update_state();
			}
		}

		/// <summary>
		/// Returns true when nothing is pending or the pending row was dropped or committed.
		/// Returns false when the row is left in place with its warning shown.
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
					// A constructor failure counts the same as an invalid address.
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
						// The committed row becomes read-only and enters both lists under the same
						// lowercased key.
						_e_mail_to.IsEditEnable = false;
						_a_mail_to_list.Add(_e_mail_to);
						_d_mail_to_list.Add(mail.address.ToLower(), _e_mail_to);
						_e_mail_to = null;
						update_state();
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
			// A null culture keeps the previous one.
			if (culture != null) _culture = culture;
		}

		protected void on_mail_to_item_action(object sender, c_profile_edit_mail_to_item.c_event_args args)
		{
			_last_tag = args.tag;
			switch (args.action)
			{
				case c_profile_edit_mail_to_item.e_event_action.delete:
					// The pending row is in neither list, so it only has to leave the panel.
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
							// Because a valid c_email keeps its input unchanged, item.mail
							// lowercased equals the key this row was added under.
							_d_mail_to_list.Remove(item.mail.ToLower());
							_list_mail_to.Children.Remove(item);
							update_state();
						}
					}
					break;
			}
		}

		/// <summary>
		/// With the limit of 3: two committed rows and none pending show the button (2 &lt; 3). Two
		/// committed rows plus a pending row hide it (2 + 1 &lt; 3 is false). Hidden keeps the
		/// button's layout space.
		/// </summary>
		protected void update_state()
		{
			// Add button
			if (_e_mail_to == null && _a_mail_to_list.Count < cv_max_mail_to ||
				_e_mail_to != null && _a_mail_to_list.Count + 1 < cv_max_mail_to)
				_button_mail_to_add.Visibility = Visibility.Visible;
			else
				_button_mail_to_add.Visibility = Visibility.Hidden;
		}
	}
}
