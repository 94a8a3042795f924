/*
 * Shows a localized privacy policy: when the main window has a culture, the header and accept
 * button get their texts from it, and a policy resource is loaded from the application package
 * into the web view. Clicking accept removes the control from its parent panel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Net.NetworkInformation;
using System.IO.IsolatedStorage;
using System.IO;
using System.Collections.Generic;
using renralio.localization;

namespace brilarex.ui
{
    public partial class c_privacy_policy : UserControl
    {
        private void _button_accept_Click(object sender, RoutedEventArgs e)
        {
            // The control only removes itself when its direct parent is a Panel; under any other
            // parent the click does nothing.
            Panel parent = this.Parent as Panel;
            if( parent != null )
                parent.Children.Remove(this);
        }
        public c_privacy_policy()
        {
            InitializeComponent();

            load_resources();
        }

        protected void load_resources()
        {
            c_app app = c_app.application;

            i_culture culture = app.main_window.culture;
            if( culture != null )
            {
                _header.Text = culture.localize_uid(_header.Uid);
                _button_accept.Content = culture.localize_uid(_button_accept.Uid);

                // The culture maps the "source_policy" key to a relative resource path, so each
                // culture can point to its own policy document.
                string url = culture.localize_uid("source_policy");

                    Uri res_html = new Uri( url, UriKind.Relative);
                    Stream stream_html = Application.GetResourceStream(res_html).Stream;
                    if(stream_html!=null)
                _webview.NavigateToStream(stream_html);
            }
        }
        private void on_webview_Loaded(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {

        }


    }

}
