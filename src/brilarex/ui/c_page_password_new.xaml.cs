/*
 * Edits the current profile's password and email and returns the outcome to the calling page. The
 * caller passes the existing password and email in c_params. on_activate fills the form and shows
 * the previous-password field only when the profile already has a password. on_button_accept
 * checks every field, then returns a c_return_params marked accepted with the new values;
 * on_button_cancel returns one marked cancelled. localization must supply _culture before
 * on_activate, which uses it for the header.
 */
using System.Windows;
using System.Windows.Controls;
using renralio.service;
using renralio.ui;
using renralio.localization;
using brilarex.program;

namespace brilarex.ui
{
    public partial class c_page_password_new : UserControl, i_page, i_localization
    {
        protected readonly c_app    _app        = c_app.application;
        protected object            _tag        = null;
        protected c_params          _params     = null;
        protected string            _return     = null;
        protected c_profile         _current    = null;
        protected i_culture         _culture    = null;

        /// <summary>
        /// Input: pass is the password the old-password field is checked against, and mail
        /// pre-fills the email box.
        /// </summary>
        public class c_params : c_page_param
        {
            protected string        _pass;
            protected c_email       _mail;

            public string pass
            {
                get { return _pass; }
            }

            public c_email mail
            {
                get { return _mail; }
            }

            public c_params(i_page_controller ctrl, i_page ret, string pass, c_email mail)
            {
                _pass       = pass;
                _mail       = mail;
                _controller = ctrl;
                _previous   = ret;
                _return     = ret;
                _redirect   = true;
            }
        }

        /// <summary>
        /// Result for the calling page: exactly one of cancel or accept takes effect, and is_final
        /// shows that one has.
        /// </summary>
        public class c_return_params : c_page_param
        {
            protected bool          _final;
            protected bool          _accept;
            protected string        _new_password;
            protected c_email       _new_mail;

            public bool is_final
            {
                get { return _final; }
            }

            public bool is_accept
            {
                get { return _accept; }
            }

            public string new_password
            {
                get { return _new_password; }
            }

            public c_email new_mail
            {
                get { return _new_mail; }
            }

            public void cancel()
            {
                // Once final, later calls to cancel or accept are ignored, so the first outcome is
                // kept.
                if (!_final)
                {
                    _final          = true;
                    _accept         = false;

                    // A cancelled result carries an empty password and a default c_email rather
                    // than null.
                    _new_password   = string.Empty;
                    _new_mail       = new c_email();
                }
            }

            public void accept(string password, c_email mail)
            {
                if (!_final)
                {
                    _final          = true;
                    _accept         = true;

                    _new_password   = password;
                    _new_mail       = mail;
                }
            }
            public c_return_params(i_page_controller ctrl, i_page cur)
            {
                _controller     = ctrl;
                _previous       = cur;
                _return         = null;
                _redirect       = false;
            }
        }

        public c_page_password_new()
        {
            InitializeComponent();
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        public void on_activate(i_page_param param)
        {
            _current = _app.states.profiles.current;

            c_params c = param as c_params;

            // If param is not c_params, the previously stored _params is used for the email below.
            if (c != null && _current != null)
            {
                _params = c;
                _login.Content = _current.name;
            }

            // A null or empty password means a first password is being set, so the old-password
            // row is hidden; on_button_accept uses the label's visibility to decide whether to
            // check the old password.
            if (_current.pass == null || _current.pass == string.Empty)
            {
                _header.Text = _culture.localize_uid("header_password_new");
                _last_pass_label.Visibility = Visibility.Collapsed;
                _last_pass_frame.Visibility = Visibility.Collapsed;
            }
            else
            {
                _header.Text = _culture.localize_uid("header_password_edit");
                _last_pass_label.Visibility = Visibility.Visible;
                _last_pass_frame.Visibility = Visibility.Visible;
            }

            if (_params.mail.is_valid)      _mail.Text = _params.mail.address;
            else                            _mail.Text = string.Empty;

            // Hidden rather than Collapsed, so the placeholder keeps its layout space when the box
            // has text.
            _label_add_email.Visibility = _mail.Text.Length > 0 ? Visibility.Hidden : Visibility.Visible;

            // All three password boxes and all error texts are reset on each activation.
            _password_last.Password                 = string.Empty;
            _password_new.Password                  = string.Empty;
            _password_confirmation.Password         = string.Empty;

            _text_password_invalid.Visibility               = Visibility.Collapsed;
            _text_password_confirmation_invalid.Visibility  = Visibility.Collapsed;
            _text_email_invalid.Visibility                  = Visibility.Collapsed;
        }

        public void on_deactivate()
        {
            if (_current != null)
            {
                // The profile is fetched again on the next activation.
                _current = null;
            }
        }

        public object tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        void on_button_cancel(object sender, RoutedEventArgs e)
        {
            if (_params != null && _params.page_return != null)
            {   
                c_return_params ret = new c_return_params(_app.main_window, this);

                ret.cancel();
                _app.main_window.page_change(_params.page_return, ret);
            }

            // Only the old-password error is hidden; the other error texts stay until the next
            // activation.
            _text_password_invalid.Visibility = Visibility.Collapsed;
        }

        void on_button_accept(object sender, RoutedEventArgs e)
        {
            if (_params != null)
            {
                if (_current != null)
                {
                    bool        invalid         = false;

                    // The check is against the password given by the caller in c_params, and only
                    // when the old-password row is shown.
                    if (_last_pass_label.Visibility == Visibility.Visible && _params.pass != _password_last.Password)
                    {
                        _text_password_invalid.Visibility               = Visibility.Visible;
                        invalid                                         = true;
                    }
                    else
                    {
                        _text_password_invalid.Visibility               = Visibility.Collapsed;
                    }

                    // An empty new password passes if the confirmation is also empty.
                    if (_password_new.Password != _password_confirmation.Password)
                    {
                        _text_password_confirmation_invalid.Visibility  = Visibility.Visible;
                        invalid                                         = true;
                    }
                    else
                    {
                        _text_password_confirmation_invalid.Visibility  = Visibility.Collapsed;
                    }

                    c_email     mail    = null;

                    try
                    {
                        // The lowercased address is written back to the box (which fires
                        // _mail_TextChanged), so the user sees the form that is returned.
                        mail                                            = new c_email(_mail.Text = _mail.Text.ToLower());
                        if (!mail.is_valid)                             throw new System.FormatException();
                        _text_email_invalid.Visibility                  = Visibility.Collapsed;
                    }
                    catch
                    {
                        _text_email_invalid.Visibility                  = Visibility.Visible;
                        invalid                                         = true;
                    }

                    // All three checks run before this point, so every error text is updated
                    // together, not just the first failing one.
                    if (!invalid)
                    {
                        c_return_params     ret = new c_return_params(_app.main_window, this);
                
                        ret.accept(_password_new.Password, mail);
                        _app.main_window.page_change(_params.page_return, ret);
                    }
                }
            }
        }

        public void localization(i_culture culture)
        {
            // A null culture keeps the previous one.
            if(culture!=null)   _culture    = culture;
        }

        private void _mail_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Shows the "add email" placeholder only while the box is empty.
            _label_add_email.Visibility = _mail.Text.Length > 0 ? Visibility.Hidden : Visibility.Visible;
        }
    }
}
