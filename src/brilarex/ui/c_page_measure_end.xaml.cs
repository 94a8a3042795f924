/*
 * Lets the user edit the comment of the newest archive entry after a measurement. Saving writes
 * the comment back, persists the archive and returns to the page given in the parameters.
 * on_activate picks the entry and fills the text box, and on_deactivate drops it. The save handler
 * reads both _item and _params, so it depends on on_activate having run first with a c_params.
 */
using System.Windows;
using System.Windows.Controls;
using renralio.ui;
using brilarex.program;

namespace brilarex.ui
{
    public partial class c_page_measure_end : UserControl, i_page
    {
        /// <summary>
        /// Uses one page as both the previous page and the return target, and sets the redirect
        /// flag.
        /// </summary>
        public class c_params : c_page_param
        {
            public c_params(i_page_controller ctrl, i_page ret)
            {
                _controller = ctrl;
                _previous = ret;
                _return = ret;
                _redirect = true;
            }
        }

        protected readonly c_app _app = c_app.application;
        protected object _tag = null;
        protected c_params _params = null;
        protected c_archive_item _item = null;

        public c_page_measure_end()
        {
            InitializeComponent();
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        // новое измерение - последнее в архиве
        public void on_activate(i_page_param param)
        {
            _params = param as c_params;
            c_archive archive = _app.states.archive;
            // The newest entry is the last one. An empty archive leaves _item null, so saving then
            // stores nothing and only navigates.
            _item = archive.count > 0 ? archive[archive.count - 1] : null;
            _comment.Text = _item != null ? _item.comment : string.Empty;
        }

        public void on_deactivate()
        {
            _item = null;
        }

        public object tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        private void on_button_save_click(object sender, RoutedEventArgs e)
        {
            if (_item != null)
            {
                _item.comment = _comment.Text;
                _app.states.archive.save();
            }
            // Navigates back whether or not an entry was saved.
            _app.main_window.page_change(_params.page_return);
        }
    }
}
