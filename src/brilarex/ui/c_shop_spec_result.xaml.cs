/*
 * Shows the chosen names with back, clear and send buttons. Each button removes the control from
 * its parent panel, then calls _delegate_close with it. The clear and send flags tell the receiver
 * which button closed it; back leaves both false.
 */
using renralio.localization;
using InTheHand.Net.Sockets;
using mode_controller;
using System.Collections.Generic;
using System.Timers;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

namespace brilarex.ui
{
    public partial class c_shop_spec_result : UserControl, i_localization
    {

        #region Конструктор

        public c_shop_spec_result()
        {
            this.InitializeComponent();
        }
        #endregion

        #region Свойства

        /// <summary>
        /// Each flag is set before the close callback runs, so the receiver can read it when the
        /// callback arrives.
        /// </summary>
        public bool clear = false;
        public bool send = false;


        public delegate void delegate_close(c_shop_spec_result res);
        public delegate_close _delegate_close = null;

        #endregion

        #region Функции


        #region Локализация

        /// <summary>
        /// Локализация
        /// </summary>
        public void localization(i_culture culture)
        {
            _header_rec_panel.Text = culture.localize_uid(_header_rec_panel.Uid);
            _header_base.Text = culture.localize_uid(_header_base.Uid);

            _button_back.Content = culture.localize_uid(_button_back.Uid);
            _button_clear.Content = culture.localize_uid(_button_clear.Uid);
            _button_send.Content = culture.localize_uid(_button_send.Uid);
        }

        #endregion

        #region Пользовательские элементы

        /// <summary>
        /// Back sets no flag, so the receiver treats this as a plain return.
        /// </summary>
        private void _button_back_Click(object sender, RoutedEventArgs e)
        {
            Panel panel = this.Parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(this);
            }
            if (_delegate_close != null) _delegate_close(this);
        }
        /// <summary>
        /// Clear: the receiver reads clear and asks for confirmation before the list is emptied.
        /// </summary>
        private void _button_clear_Click(object sender, RoutedEventArgs e)
        {
            clear = true;
            Panel panel = this.Parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(this);
            }
            if (_delegate_close != null) _delegate_close(this);
        }
        /// <summary>
        /// Send: the receiver reads send and opens the address step.
        /// </summary>
        private void _button_send_Click(object sender, RoutedEventArgs e)
        {
            send = true;
            Panel panel = this.Parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(this);
            }
            if (_delegate_close != null) _delegate_close(this);
        }

        #endregion


        #endregion

    }
}
