/*
 * A journal row showing a header and a comment. Its view and delete buttons both raise on_action
 * with the caller's tag and the chosen action, so one handler can tell which record and which
 * button.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace brilarex.ui
{
    public partial class c_journal_item : UserControl
    {
        public enum e_event_action
        {
            delete,
            view
        }

        /// <summary>
        /// The tag is opaque here and is passed back unchanged in every on_action event.
        /// </summary>
        protected object _tag;
        public object tag { get { return _tag; } set { _tag = value; } }
        /// <summary>
        /// Reads back null when the label holds content that is not a string.
        /// </summary>
        public string header { get { return _header.Content as string; } set { _header.Content = value; } }
        public string comment { get { return _comment.Content as string; } set { _comment.Content = value; } }

        public class c_event_args : EventArgs
        {
            protected object _tag;
            public object tag { get { return _tag; } }

            protected e_event_action _action;
            public e_event_action action { get { return _action; } }

            public c_event_args(object tag, e_event_action action)
            {
                _tag = tag;
                _action = action;
            }
        }

        public delegate void delegate_event(object sender, c_event_args args);

        public event delegate_event on_action;

        public c_journal_item()
        {
            InitializeComponent();
        }

        private void on_button_view(object sender, RoutedEventArgs e)
        {
            // Nothing happens when no handler is subscribed.
            if (on_action != null)
                on_action(this, new c_event_args(_tag, e_event_action.view));
        }

        private void on_button_delete(object sender, RoutedEventArgs e)
        {
            if (on_action != null)
                on_action(this, new c_event_args(_tag, e_event_action.delete));
        }
    }
}
