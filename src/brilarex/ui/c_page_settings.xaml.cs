/*
 * Lists the languages known to the main window's localizator as radio buttons, with the one
 * matching the configured code checked. Checking another language stores its code in config, saves
 * the config and relocalizes the main window at once.
 */
using System.Windows;
using System.Windows.Controls;
using renralio.ui;
using renralio.localization;

namespace brilarex.ui
{
    public partial class c_page_settings : UserControl, i_page
    {
        protected readonly c_app _app = c_app.application;
        protected object _tag = null;

        public c_page_settings()
        {
            InitializeComponent();
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        // языки локализации, выбран текущий из настроек
        public void on_activate(i_page_param param)
        {
            // Rebuilt on each activation so that the checked button follows the current config.
            _languages.Children.Clear();
            foreach (i_culture language in _app.main_window.get_localizator().languages)
            {
                RadioButton button = new RadioButton();
                button.Style = (Style)FindResource("style_button_textradio_dialog");
                button.Content = language.info.text;
                // The language code rides in Tag and is read back by the handler.
                button.Tag = language.info.code;
                button.IsChecked = language.info.code == _app.states.config.localize;
                // The handler is attached after IsChecked is set, so pre-checking the current
                // language does not trigger a save.
                button.Checked += on_language_checked;
                _languages.Children.Add(button);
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

        private void on_language_checked(object sender, RoutedEventArgs e)
        {
            string code = (string)((RadioButton)sender).Tag;
            _app.states.config.localize = code;
            _app.states.config.save();
            _app.main_window.localization(code);
        }
    }
}
