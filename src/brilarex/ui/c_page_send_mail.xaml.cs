/*
 * Sends a batch of messages over SMTP on a background task, using the server, port and sender from
 * config. The toolbars are disabled while it runs. Back on the dispatcher thread, the toolbars are
 * re-enabled and a modal message shows either success or the error text, then returns to the page
 * given in the parameters. c_message and c_params carry the batch into on_activate.
 */
using System;
using System.Net.Mail;
using System.Threading.Tasks;
using System.Windows.Controls;
using renralio.ui;
using renralio.localization;
using brilarex.program;

namespace brilarex.ui
{
    public partial class c_page_send_mail : UserControl, i_page, i_localization
    {
        /// <summary>
        /// Holds one message; its values are set only by the constructor.
        /// </summary>
        public class c_message
        {
            protected string _to;
            protected string _subject;
            protected string _body;

            public string to { get { return _to; } }
            public string subject { get { return _subject; } }
            public string body { get { return _body; } }

            public c_message(string to, string subject, string body)
            {
                _to = to;
                _subject = subject;
                _body = body;
            }
        }

        public class c_params : c_page_param
        {
            /// <summary>
            /// Messages are sent in array order through a single client.
            /// </summary>
            protected c_message[] _messages;

            public c_message[] messages { get { return _messages; } }

            public c_params(i_page_controller ctrl, i_page ret, c_message[] messages)
            {
                _controller = ctrl;
                _previous = ret;
                _return = ret;
                _redirect = true;
                _messages = messages;
            }
        }

        protected readonly c_app _app = c_app.application;
        protected object _tag = null;
        protected i_culture _culture = null;

        public c_page_send_mail()
        {
            InitializeComponent();
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        // отправка в фоне; итог показывается после выхода из on_activate
        public void on_activate(i_page_param param)
        {
            c_params p = param as c_params;
            // Config values are read into locals on the UI thread. The background task uses only
            // these locals, p and the dispatcher.
            c_config config = _app.states.config;
            string server = config.mail_server;
            int port = config.mail_port;
            string sender = config.mail_sender;
            _app.main_window.toolbars_enable = false;

            Task.Run(() =>
            {
                string error = null;
                try
                {
                    // The first exception ends the loop. Messages before it have already been
                    // sent, and those after it are not sent.
                    using (SmtpClient client = new SmtpClient(server, port))
                        foreach (c_message m in p.messages)
                            using (MailMessage mail = new MailMessage(sender, m.to, m.subject, m.body))
                                client.Send(mail);
                }
                catch (Exception e)
                {
                    // Only the exception's message text reaches the user.
                    error = e.Message;
                }

                // The toolbars and the modal are handled on the dispatcher thread. BeginInvoke
                // queues this without blocking the background task.
                Dispatcher.BeginInvoke(new Action(() =>
                {
                    _app.main_window.toolbars_enable = true;
                    // The text comes from _culture, which localization sets. On failure the error
                    // label and the exception message are joined by a line break.
                    string text = error == null ? _culture.localize_uid("send_mail_done") : _culture.localize_uid("send_mail_error") + "\n" + error;
                    c_page_message.modal_warning(_app, this, null, text, p.page_return);
                }));
            });
        }

        public void on_deactivate()
        {
        }

        public object tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public void localization(i_culture culture)
        {
            if (culture != null) _culture = culture;
        }
    }
}
