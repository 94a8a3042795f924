/*
 * Lets the user pick or enter an address from a list filled by set_mails and checks it with
 * c_email. The outcome is reported through _delegate_close after the control removes itself from
 * its parent panel. A valid address is stored in mail before the callback; backing out sets mail
 * to null, which the receiver takes as no address. An invalid address keeps the control open and
 * shows the invalid-address label.
 */
using renralio.localization;
using renralio.service;
using InTheHand.Net.Sockets;
using mode_controller;
using brilarex.program;
using System.Collections.Generic;
using System.Timers;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace brilarex.ui
{
    public partial class c_shop_spec_send : UserControl, i_localization
    {
        #region Конструктор

        /// <summary>
        /// Appends each address to the choice list without clearing earlier entries.
        /// </summary>
        public void set_mails(string[] mails)
        {
            foreach (string mail in mails)
                _select.Items.Add(mail);
        }
        #endregion

        #region Свойства

        /// <summary>
        /// Address confirmed by the result button, or null after back; the receiver reads it in its
        /// close callback.
        /// </summary>
        public string mail;

        /// <summary>
        /// Ссылка на культуру
        /// </summary>
        private renralio.localization.i_culture _culture = null;

        /// <summary>
        /// Ссылка на приложение
        /// </summary>
        protected readonly c_app _app = c_app.application;

        public delegate void delegate_close(c_shop_spec_send res);

        public delegate_close _delegate_close = null;

        #endregion

        #region Функции

        public c_shop_spec_send()
        {
            InitializeComponent();
        }

        #region Локализация

        /// <summary>
        /// Локализация
        /// </summary>
        public void localization(i_culture culture)
        {
            this._culture = culture;

            _header_rec_panel.Text = culture.localize_uid(_header_rec_panel.Uid);
            _header_base.Text = culture.localize_uid(_header_base.Uid);

            _button_result.Content = culture.localize_uid(_button_result.Uid);
            _button_back.Content = culture.localize_uid(_button_back.Uid);

            _text_email_to_invalid.Content = culture.localize_uid(_text_email_to_invalid.Uid);

            if (_app.mode != null)
            {
            }
        }

        #endregion

        private void _button_back_Click(object sender, RoutedEventArgs e)
        {
            Panel panel = this.Parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(this);
            }
            // Null is the signal that no address was chosen.
            mail = null;
            if (_delegate_close != null) _delegate_close(this);
        }

        /// <summary>
        /// The address is taken from the current text of _select. Only when c_email accepts it does
        /// the control close; otherwise the invalid-address label is shown and the control stays
        /// open.
        /// </summary>
        private void _button_result_Click(object sender, RoutedEventArgs e)
        {
            c_email email = new c_email(_select.Text);
            if (email.is_valid)
            {
                this.mail = _select.Text;
                Panel panel = this.Parent as Panel;
                if (panel != null)
                {
                    panel.Children.Remove(this);
                }
                if (_delegate_close != null) _delegate_close(this);
                // Hides the invalid-address label that an earlier failed attempt may have left
                // visible.
                _text_email_to_invalid.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
                _text_email_to_invalid.Visibility = System.Windows.Visibility.Visible;
        }

        #endregion

    }
}
