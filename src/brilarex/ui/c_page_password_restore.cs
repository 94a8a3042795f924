/*
 * Lets a user pick a stored profile and send its login and password to that profile's e-mail
 * address. on_activate fills the combo box with one Grid per profile name, tags each Grid with
 * that name, may preselect the name passed in c_params, and then calls update_mail. update_mail
 * runs again on every selection change. It looks up the tagged profile, shows its address or an
 * invalid-login or invalid-mail notice, and enables the send button only for a valid address. The
 * send handler fills a localized resource template and hands the message to the send-mail page,
 * which then returns to the profile-change page.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.IO;
using System.IO.Packaging;
using System.Windows.Media;
using brilarex.program;
using renralio.localization;
using renralio.service;

namespace brilarex.ui
{
    public partial class c_page_password_restore : System.Windows.Controls.UserControl, renralio.ui.i_page
    {
        /// <summary>
        /// Page parameter carrying the profile name to preselect; the same page is stored as both
        /// the previous and the return page.
        /// </summary>
        public class c_params : renralio.ui.c_page_param
        {
            protected string _profile;
            public string profile { get { return _profile; } }

            public c_params(renralio.ui.i_page_controller ctrl, renralio.ui.i_page ret, string profile)
            {
                _controller = ctrl;
                _previous = ret;
                _return = ret;
                _redirect = true;
                _profile = profile;
            }
        }

        protected readonly c_app _app = c_app.application;
        protected object _tag = null;
        /// <summary>
        /// Profile list set in on_activate and cleared in on_deactivate; update_mail looks up the
        /// selection through it.
        /// </summary>
        protected c_profile_list _profiles = null;

        public c_page_password_restore()
        {
            InitializeComponent();
        }

        protected void update_mail()
        {
            // Stays null when nothing is selected or the tag matches no profile, which shows the
            // invalid-login notice and disables sending.
            c_profile profile = null;

            if (_combobox_profiles.SelectedItem is FrameworkElement)
                profile = _profiles[(_combobox_profiles.SelectedItem as FrameworkElement).Tag as string];

            if (profile == null)
            {
                _text_login_invalid.Visibility = System.Windows.Visibility.Visible;
                _mail.Content = string.Empty;
                _button_send_mail.IsEnabled = false;
            }
            else
            {
                _text_login_invalid.Visibility = System.Windows.Visibility.Hidden;

                c_email mail = profile.mail;
                // The send button is enabled only here, so the send handler normally finds a
                // non-empty address in the _mail label.
                if (mail.is_valid)
                {
                    _text_mail_invalid.Visibility = System.Windows.Visibility.Hidden;
                    _mail.Content = mail.address;
                    _button_send_mail.IsEnabled = true;
                }
                else
                {
                    _text_mail_invalid.Visibility = System.Windows.Visibility.Visible;
                    _mail.Content = string.Empty;
                    _button_send_mail.IsEnabled = false;
                }
            }
        }

        private void on_user_change_click(object sender, SelectionChangedEventArgs e)
        {
            update_mail();
        }

        private void on_button_send_password(object sender, RoutedEventArgs e)
        {
            // The address comes from the label that update_mail filled, not from the profile
            // again.
            string mail = _mail.Content as string;

            if (_combobox_profiles.SelectedItem == null)
                return;

            // The selected item's Tag is the profile name and serves as the lookup key.
            c_profile profile = _app.states.profiles[(_combobox_profiles.SelectedItem as FrameworkElement).Tag as string];

            if (mail != null && mail.Length > 0 && profile != null)
            {
                // The localized uid gives the relative resource URI of the mail template, whose
                // &login; and &password; markers are replaced with the profile's name and
                // password.
                string message_uri = _app.culture.localize_uid("email_password_restore");
                string message = string.Empty;
                // Any exception while reading or filling the template is caught and ignored, so
                // message stays empty or unreplaced, and the mail is still handed on.
                try
                {
                    using (Stream stream = System.Windows.Application.GetResourceStream(new Uri(message_uri, UriKind.Relative)).Stream)
                    using (StreamReader file = new StreamReader(stream))
                    {
                        message = file.ReadToEnd();
                    }
                    message = message.Replace("&login;", profile.name);
                    message = message.Replace("&password;", profile.pass);
                }
                catch { }

                // One message holding the address, the fixed text "Brilarex" and the body.
                c_page_send_mail.c_message[] msg = new c_page_send_mail.c_message[1];
                msg[0] = new c_page_send_mail.c_message(mail, "Brilarex", message);

                // The send-mail page gets the main window as controller and the profile-change
                // page as the page to go to afterwards.
                c_page_send_mail.c_params param = new c_page_send_mail.c_params(_app.main_window, _app.main_window.get_page_by_name(c_main_window.cv_page_name_profile_change), msg);
                _app.main_window.page_change(c_main_window.cv_page_name_send_mail, param);
            }
        }

        private void on_button_back(object sender, RoutedEventArgs e)
        {
            _app.main_window.page_change(c_main_window.cv_page_name_profile_change);
        }

        /// <summary>
        /// Always returns null, so this page acts on no result passed back to it.
        /// </summary>
        public renralio.ui.c_page_navigation on_redirect(renralio.ui.i_page_param param)
        {
            return null;
        }

        public void on_activate(renralio.ui.i_page_param param)
        {
            _profiles = _app.states.profiles;

            // Items are rebuilt on each activation, so profiles added or removed since the last
            // visit appear correctly.
            _combobox_profiles.Items.Clear();
            foreach (string profile in _app.states.profiles.content)
            {
                Grid grid = new Grid();

                System.Windows.Controls.Label label = new System.Windows.Controls.Label();
                label.Content = profile;
                label.Style = FindResource("style_control_fixed") as Style;
                // The Tag carries the profile name that update_mail and the send handler use for
                // lookup.
                grid.Tag = profile;
                grid.HorizontalAlignment =
                label.HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch;
                grid.VerticalAlignment =
                label.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                // NaN width and height let WPF size the label and grid automatically.
                label.Width =
                label.Height =
                grid.Width =
                grid.Height = double.NaN;

                label.Background =
                grid.Background = System.Windows.Media.Brushes.Transparent;

                grid.Children.Add(label);

                _combobox_profiles.Items.Add(grid);
            }

            if (param is c_params)
            {
                // The selection is cleared first, so an empty or missing profile name leaves
                // nothing selected.
                _combobox_profiles.SelectedValue = null;
                c_params arg = param as c_params;
                if (arg != null && arg.profile != null && arg.profile.Length > 0)
                    _combobox_profiles.SelectedValue = arg.profile;
            }

            // Called directly so the labels and button match the rebuilt list even if no selection
            // change fires.
            update_mail();
        }

        public void on_deactivate()
        {
            if (_profiles != null)
            {
                _profiles = null;
            }
        }

        public object tag { get { return _tag; } set { _tag = value; } }
    }
}
