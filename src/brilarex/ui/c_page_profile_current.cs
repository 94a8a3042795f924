/*
 * Shows the current profile and lets the user log out of it, edit it or delete it. Logging out and
 * deleting both end the current session, save the profile list, clear the shop and refresh the
 * main window's toolbars, profile info and shop. Deletion first asks for confirmation on a yes/no
 * message page. on_redirect receives the answer and, on yes, deletes every statistics archive item
 * and then the archive itself before removing the profile. It then sends the user to the
 * profile-change page.
 */
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.IO.Packaging;
using brilarex.program;
using renralio.localization;

namespace brilarex.ui
{
    public partial class c_page_profile_current : System.Windows.Controls.UserControl, renralio.ui.i_page, i_localization
    {
        protected readonly c_app _app = c_app.application;
        protected object _tag = null;
        protected c_profile_list _profiles = null;
        /// <summary>
        /// Culture set through localization; on_activate uses it to format the profile info.
        /// </summary>
        protected i_culture _culture = null;

        public c_page_profile_current()
        {
            InitializeComponent();
        }

        public renralio.ui.c_page_navigation on_redirect(renralio.ui.i_page_param param)
        {
            // Only a yes answer from the message page triggers deletion; any other parameter or
            // answer returns null.
            if (param is c_page_message.c_return_params)
            {
                c_page_message.c_return_params message = param as c_page_message.c_return_params;
                if (c_page_message.cv_button_yes == message.result as string)
                {
                    if (_app.states.profiles != null)
                    {
                        if (_app.states.profiles.current != null)
                        {
                            c_profile profile = _app.states.profiles.current;
                            // The name is kept in a local because remove needs it after
                            // current_exit has run.
                            string name = profile.name;

                            //remove statistic archives
                            if (_app.states.archive != null)
                            {
                                // Always deletes item 0, so the loop ends only if each delete
                                // lowers count; for example, three items take three passes.
                                while (_app.states.archive.count != 0)
                                    _app.states.archive.delete(_app.states.archive[0], _app.states.get_archive_item_filename(_app.states.archive[0].id), _app.states.get_archive_item_suffix());

                                // Removes the archive itself once all of its items are gone.
                                _app.states.archive.delete();
                            }

                            _app.states.profiles.current_exit();
                            _app.states.profiles.remove(name, profile.pass);
                            _app.states.profiles.save();
                            _app.states.shop_clear();
                            _app.main_window.toolbars_update_state();
                            _app.main_window.update_profile_info();
                            _app.main_window.update_shop();
                        }
                    }

                    // Returned even when no profile was current, so a yes always leads to the
                    // profile-change page.
                    return new renralio.ui.c_page_navigation(_app.main_window.get_page_by_name(c_main_window.cv_page_name_profile_change), null);
                }
            }

            return null;
        }

        public void on_activate(renralio.ui.i_page_param param)
        {
            _profiles = _app.states.profiles;
            c_profile profile = _profiles.current;
            if (profile != null)
            {
                // The label keeps its old content when no profile is current.
                _text_user_name.Content = profile.make_info(_culture);
            }
        }

        public void on_deactivate()
        {
            if (_profiles != null)
            {
                _profiles = null;
            }
        }

        public object tag { get { return _tag; } set { _tag = value; } }
        public void localization(i_culture culture) { load_resources(culture); }

        protected void load_resources(i_culture culture)
        {
            _culture = culture;
        }

        private void on_button_profile_exit_click(object sender, RoutedEventArgs e)
        {
            // Saving right after current_exit stores the logged-out state.
            _profiles.current_exit();
            _profiles.save();

            _app.states.shop_clear();

            _app.main_window.toolbars_update_state();
            _app.main_window.page_change(c_main_window.cv_page_name_profile_change);
            _app.main_window.update_profile_info();
            _app.main_window.update_shop();
        }

        private void on_button_profile_delete_click(object sender, RoutedEventArgs e)
        {
            // This page is passed as the page to return to, so the answer arrives in on_redirect.
            c_page_message.modal_yesno(_app, this, null, _app.culture.localize_uid("message_confirmation_profile_delete"), this);
        }

        private void on_button_profile_edit_click(object sender, RoutedEventArgs e)
        {
            _app.main_window.page_change(c_main_window.cv_page_name_profile_edit);
        }
    }
}
