/*
 * An editable e-mail row with a hint label that is visible only while the address is empty. Delete
 * clicks and every text change are raised through on_action, together with the row's tag, so the
 * owner can tell which item to remove or update. Edit moves keyboard focus into the text box, and
 * localization sets the hint label's text.
 */
using System;
using System.Windows;
using System.Windows.Controls;


using renralio.localization;

namespace brilarex.ui
{
    /// <summary>
    /// Логика взаимодействия для c_profile_edit_mail_to_item.xaml
    /// </summary>
    public partial class c_profile_edit_mail_to_item : UserControl , renralio.localization.i_localization
    {

        public enum e_event_action
        {
            delete,
            edit
        }


        protected object _tag;
        public string mail { get { return _textbox_mail.Text; } set { _textbox_mail.Text = value; } }
        /// <summary>
        /// The tag is whatever value the owner assigns to identify this row, and it is handed back
        /// unchanged in every c_event_args.
        /// </summary>
        public object tag { get { return _tag; } set { if (_tag != value) { _tag = value; } } }

        /// <summary>
        /// Editing is on when the text box is not read-only, so this property inverts IsReadOnly in
        /// both directions.
        /// </summary>
        public bool IsEditEnable { get { return !_textbox_mail.IsReadOnly; } set { _textbox_mail.IsReadOnly = !value; } }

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

        public c_profile_edit_mail_to_item()
        {
            InitializeComponent();
            // Hidden rather than Collapsed keeps the label's layout space, so the row does not
            // change size as text appears.
            _label_add_email.Visibility = _textbox_mail.Text.Length > 0 ? Visibility.Hidden : Visibility.Visible;
        }

        private void on_button_delete(object sender, RoutedEventArgs e)
        {
            if (on_action != null)
                on_action(this, new c_event_args(_tag, e_event_action.delete));
        }

        private void _textbox_mail_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (_label_add_email != null)
                _label_add_email.Visibility = _textbox_mail.Text.Length > 0 ? Visibility.Hidden : Visibility.Visible;

            // Setting mail from code also changes the text, so it raises an edit event just as
            // typing does.
            if (on_action != null)
                on_action(this, new c_event_args(_tag, e_event_action.edit));
        }

        public void Edit()
        {
            // Keyboard focus is cleared first, then the text box is made both the logical and
            // keyboard focus, so the caret lands in the mail field.
            System.Windows.Input.Keyboard.ClearFocus();

            System.Windows.Input.FocusManager.SetFocusedElement(this, _textbox_mail);
            System.Windows.Input.Keyboard.Focus(_textbox_mail);
        }

        public void localization( i_culture culture)
        {
            if (culture != null)
                _label_add_email.Content = culture.localize_uid(_label_add_email.Uid);
        }
    }
}
