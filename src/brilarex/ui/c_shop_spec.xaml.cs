/*
 * Builds a checklist of names in a grid of checkboxes: one base section plus one section per added
 * item. The user can then send the checked names on by e-mail. Checked state lives in the static
 * _global_shop map from name to section indices, so checkboxes rebuilt later are restored from it.
 * _shop_control_check counts checked boxes, and the result button is enabled only while that count
 * is nonzero. Sections are rebuilt by calling begin_add_item, then add_base or add_item, then
 * end_add_item. The result button opens a c_shop_spec_result child in the same panel and hides
 * this control; delegate_child_close reacts when that child closes, may open a c_shop_spec_send
 * child, and raises _delegate_close once a valid address is chosen.
 */
using renralio.localization;
using InTheHand.Net.Sockets;
using mode_controller;
using brilarex.program;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Timers;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Input;
using renralio.service;

namespace brilarex.ui
{
    public partial class c_shop_spec : UserControl, i_localization
    {
        #region Ссылки
        /// <summary>
        /// Home page this control reports to; delegate_child_close sets its _shop_spec_message flag
        /// and passes it to the clear confirmation dialog, so it must be set before the clear
        /// button in the result child is used.
        /// </summary>
        public c_page_home _home = null;
        #endregion

        #region Конструктор


        /// <summary>
        /// Every checkbox created by add_items, in creation order; the result button reads them and
        /// clear_checks unchecks them.
        /// </summary>
        private List<CheckBox> _shop_control = new List<CheckBox>();


        public c_shop_spec()
        {
            this.InitializeComponent();

            // The header text comes from the current mode when one exists; a later localization
            // call replaces it with the localized text.
            if (_app.mode != null)
                _header_rec_panel.Text = _app.mode.get_recomendation_header();

            // No box is checked yet, so the result button starts disabled.
            _shop_control_check = 0;
            update_button();
        }

        #endregion

        #region Свойства

        /// <summary>
        /// Привязка
        /// </summary>
        public List<UserControl> _child_stack = null;
        /// <summary>
        /// Number of checked boxes. add_items raises it for restored checks, on_item_check moves it
        /// by one per change, and update_button turns it into the result button's enabled state.
        /// </summary>
        private int _shop_control_check = 0;
        /// <summary>
        /// Distinct checked names collected by the last result click, in checkbox order.
        /// </summary>
        public string[] _items = null;
        public c_profile _profile = null;
        /// <summary>
        /// Address chosen in the send child; set only after the send child closes with a non-null
        /// address.
        /// </summary>
        public c_email _mail = null;

        /// <summary>
        /// Open child controls, kept so deactivate can remove them; each is null while it is not
        /// shown.
        /// </summary>
        public c_shop_spec_result _shop_spec_result = null;
        public c_shop_spec_send _shop_spec_send = null;

        /// <summary>
        /// Ссылка на культуру
        /// </summary>
        private renralio.localization.i_culture _culture = null;

        /// <summary>
        /// Ссылка на приложение
        /// </summary>
        protected readonly c_app _app = (c_app)Application.Current;

        /// <summary>
        /// Raised with this control once a valid send address is stored in _mail.
        /// </summary>
        public delegate void delegate_close(c_shop_spec res);
        public delegate_close _delegate_close = null;

        #endregion

        #region Функции


        #region Локализация

        /// <summary>
        /// Локализация
        /// </summary>
        public void localization(i_culture culture)
        {
            // Kept so that children created later, the result and send controls, get the same
            // culture.
            this._culture = culture;

            _header_rec_panel.Text = culture.localize_uid(_header_rec_panel.Uid);
            _header_base.Text = culture.localize_uid(_header_base.Uid);
            _header_organ.Text = culture.localize_uid(_header_organ.Uid);

            _button_result.Content = culture.localize_uid(_button_result.Uid);
            _button_back.Content = culture.localize_uid(_button_back.Uid);

            if (_app.mode != null)
            {
            }
        }

        #endregion

        #region Пользовательские элементы

        /// <summary>
        /// Removes this control from its parent panel without raising _delegate_close.
        /// </summary>
        private void _button_back_Click(object sender, RoutedEventArgs e)
        {
            Panel panel = this.Parent as Panel;
            if (panel != null)
            {
                panel.Children.Remove(this);
            }
        }


        /// <summary>
        /// Shared close callback for both child controls. It first makes this control visible
        /// again, so a plain back from either child simply returns here.
        /// </summary>
        private void delegate_child_close(object res)
        {
            this.Visibility = Visibility.Visible;
            Panel panel = this.Parent as Panel;
            _shop_spec_result = null;

            if (res != null)
            {
                if (res is c_shop_spec_result)
                {
                    c_shop_spec_result cres = res as c_shop_spec_result;
                    // Clear keeps this control shown and raises a yes/no confirmation with the
                    // home page's confirmation code; the home page flag is set before the dialog
                    // opens.
                    if (cres.clear)
                    {

                        _home._shop_spec_message = true;
                        c_page_message.modal_yesno(_app, c_page_home.cv_confirmation_spec_delete,
                            null,
                            _app.culture.localize_uid("message_confirmation_list_clear"), _home);
                        
                        return;

                    }
                    if (cres.send)
                    {
                        c_shop_spec_send res2 = new c_shop_spec_send();
                        res2.localization(_culture);
                        int i = 0;
                        // Profile addresses fill the send child's choice list. The child gets this
                        // same callback, so its close comes back here, and this control stays
                        // hidden while the child is shown.
                        string[] mails = new string[_profile.send_to.Length];
                        foreach (c_email email in _profile.send_to)
                            mails[i++] = email.address;
                        res2.set_mails(mails);
                        res2._delegate_close += delegate_child_close;
                        _shop_spec_send = res2;
                        panel.Children.Add(res2);
                        this.Visibility = Visibility.Hidden;
                        return;
                    }
                }

                if (res is c_shop_spec_send)
                {
                    _shop_spec_send = null;

                    c_shop_spec_send cres = res as c_shop_spec_send;
                    // A null mail means the user backed out of the send child; an address that
                    // c_email rejects also ends here without raising _delegate_close.
                    if (cres.mail != null)
                    {
                        _mail = new c_email(cres.mail);
                        if (_mail.is_valid)
                        {
                            if(_delegate_close!=null)
                            _delegate_close(this);
                        }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Collects the checked names and shows them one per line in a new result child. Repeats
        /// are dropped because one name can be checked in several sections.
        /// </summary>
        public void _button_result_Click(object sender, RoutedEventArgs e)
        {
            Panel panel = this.Parent as Panel;


            c_shop_spec_result res = new c_shop_spec_result();


            StringBuilder text = new StringBuilder();
            List<string> items_sel = new List<string>();
            foreach (CheckBox cb in _shop_control)
                if (cb.IsChecked.Value)
                {
                    // Example: A checked in the base and in item 2, plus B checked once, gives the
                    // text A, newline, B and _items {A, B}.
                    if (!items_sel.Contains(cb.Content.ToString()))
                    {
                        if (text.Length != 0) text.Append("\n");
                        text.Append(cb.Content.ToString());
                        items_sel.Add(cb.Content.ToString());
                    }
                }

            _items = items_sel.ToArray();

            // With nothing checked, a fixed placeholder text is shown instead.
            if (text.Length == 0)
            {
                text.Append("Ничего не выбрано");
            }
            res._text.Text = text.ToString();
            res._delegate_close += delegate_child_close;
            res.localization(_culture);
            _shop_spec_result = res;
            // The result child goes into the same parent panel, and this control is hidden until
            // delegate_child_close runs.
            panel.Children.Add(res);
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Removes whichever child controls are open from their panels and forgets them, without
        /// raising any close callback.
        /// </summary>
        public void deactivate()
        {
            Panel panel;
            if (_shop_spec_result != null)
            {
                panel = _shop_spec_result.Parent as Panel;
                panel.Children.Remove(_shop_spec_result);
                _shop_spec_result = null;
            }

            if (_shop_spec_send != null)
            {
                panel = _shop_spec_send.Parent as Panel;
                panel.Children.Remove(_shop_spec_send);
                _shop_spec_send = null;
            }
        }



        #endregion

        #region Список товаров

        public void begin_add_item()
        {
            // The checked count is reset before sections are rebuilt; add_items then counts
            // restored checks, and end_add_item applies the count to the result button.
            _shop_control_check = 0;
        }
        public void end_add_item()
        {
            update_button();
        }
        /// <summary>
        /// Adds one item section: a header built from the given values plus a checkbox grid whose
        /// boxes are tagged with index.
        /// </summary>
        public void add_item(int index, BitmapImage image, string name, string text, string val1, string val2, System.Windows.Media.Color col1, System.Windows.Media.Color col2, bool enr, string[][] items)
        {
            c_shop_spec_item res = new c_shop_spec_item();
            res.set_header_values(index, image, name, text, val1, val2, col1, col2, enr);
            add_items(index, res.items, items);
            _panel_organ.Children.Add(res);
        }

        public void add_base(string[][] items)
        {
            // Base-section checkboxes are tagged -1, which keeps their checks apart from item
            // sections in _global_shop.
            add_items(-1, _panel_base, items);
        }

        public void clear_checks()
        {
            // The shared map is cleared first. Unchecking then fires on_item_check for each box
            // that was checked, which lowers the counter, so the counter is set to zero
            // afterwards.
            _global_shop.Clear();
            foreach (CheckBox cb in _shop_control)
                cb.IsChecked = false;

            _shop_control_check = 0;
            update_button();
        }

        /// <summary>
        /// Lays out one checkbox per entry, using only the first string of each entry. Names are
        /// sorted by CompareStrings and filled row by row into shop_organ_companyes_col columns.
        /// </summary>
        public void add_items(int index, Grid panel, string[][] items)
        {
            if (items == null) return;
            int rows = 0;
            int cols = _app.mode.shop_organ_companyes_col;

            // Rows round up: 7 entries with 3 columns give 7 / 3 = 2 with a remainder, so 3 rows,
            // the last holding one box.
            if ((items.Length % cols) == 0)
                rows = items.Length / cols;
            else
                rows = (items.Length / cols) + 1;

            // Columns are added only up to the needed count, so a grid reused by a later call
            // keeps its existing columns.
            while (panel.ColumnDefinitions.Count < cols)
                panel.ColumnDefinitions.Add(new ColumnDefinition());

            Style style = (Style)this.FindResource("style_checkbox_small");
            string[] names = new string[items.Length];
            int j = 0;
            foreach (string[] item in items)
                names[j++] = item[0];

            names = names.OrderBy(item => item, new CompareStrings()).ToArray();

            int q = 0;
            for (int i = 0; (i < rows) && (q < names.Length); i++)
            {

                panel.RowDefinitions.Add(new RowDefinition());

                for (int k = 0; (q < names.Length) && (k < cols); k++, q++)
                {
                    CheckBox cb = new CheckBox();
                    cb.Style = style;
                    cb.Content = names[q];
                    cb.HorizontalAlignment =
                        System.Windows.HorizontalAlignment.Stretch;
                    cb.FontSize = 18;

                    // The saved check is restored before the Checked and Unchecked handlers are
                    // attached, so on_item_check does not run for it; the counter is raised by
                    // hand instead. A name is checked only if this section's index is in its set.
                    if(_global_shop.ContainsKey(names[q]))
                        cb.IsChecked = _global_shop[names[q]].Contains(index)?true:false;

                    if (cb.IsChecked.Value) _shop_control_check++;
                    cb.Checked += new RoutedEventHandler(on_item_check);
                    cb.Unchecked += new RoutedEventHandler(on_item_check);
                    cb.Margin = new Thickness(cb.Margin.Left, cb.Margin.Top, (cb.Margin.Right + 10), cb.Margin.Bottom);
                    // The section index travels in Tag, so on_item_check knows which set entry to
                    // add or remove.
                    cb.Tag = index;
                    _shop_control.Add(cb);
                    panel.Children.Add(cb);
                    Grid.SetRow(cb, i);
                    Grid.SetColumn(cb, k);
                }
            }
        }

        /// <summary>
        /// Static map from checkbox text to the section indices where that name is checked. It is
        /// shared by all instances, so checks survive rebuilding the sections or creating a new
        /// control.
        /// </summary>
        public static Dictionary<string, SortedSet<int>> _global_shop = new Dictionary<string, SortedSet<int>>();

        /// <summary>
        /// Orders names so that those whose first character falls in the two listed ranges come
        /// before all others; within each group the order is case-insensitive.
        /// </summary>
        public class CompareStrings : IComparer<string>
        {
            protected CultureInfo culture;

            public int Compare(string s1, string s2)
            {
                // Empty strings skip the range test and go straight to the culture compare at the
                // end.
                if (s1.Length > 0 && s2.Length > 0)
                {
                    char ch1 = s1[0];
                    char ch2 = s2[0];

                    if ((ch1 >= 0x0430 && ch1 <= 0x044F) || (ch1 >= 0x0410 && ch1 <= 0x042F))
                    {
                        if ((ch2 >= 0x0430 && ch2 <= 0x044F) || (ch2 >= 0x0410 && ch2 <= 0x042F))
                        {
                            // Both names are in the ranges: case-insensitive compare with the
                            // current culture, not the stored one.
                            return string.Compare(s1, s2, true);
                        }
                        else
                        {
                            return -1;
                        }
                    }
                    else
                    {
                        // Only the second name is in the ranges, so it sorts first.
                        if ((ch2 >= 0x0430 && ch2 <= 0x044F) || (ch2 >= 0x0410 && ch2 <= 0x042F))
                        {
                            return 1;
                        }
                    }
                }
                // Neither name is in the ranges, or one is empty: case-insensitive compare with
                // the culture set in the constructor.
                return string.Compare(s1, s2, true, culture);
            }

            public CompareStrings()
            {
                culture = new CultureInfo("ru-Ru");
            }
        }//CompareStrings



        /// <summary>
        /// Keeps _global_shop and the counter in step with a box change. Checking adds the box's
        /// section index under its name, creating the set if needed. Unchecking removes that index
        /// and drops the name once its set is empty. Each change moves the counter by one.
        /// </summary>
        public void on_item_check(object sender, RoutedEventArgs e)
        {
            if (sender is CheckBox)
            {
                string name = ((CheckBox)sender).Content.ToString();
                int index = (int)((CheckBox)sender).Tag;
                if (((CheckBox)sender).IsChecked.Value)
                {
                    SortedSet<int> data = null;
                    if (_global_shop.ContainsKey(name))
                        data = _global_shop[name];
                    else
                        _global_shop.Add(name, data = new SortedSet<int>());

                    if(data != null)
                        if (!data.Contains(index))
                            data.Add(index);
                    _shop_control_check++;
                }
                else
                {
                    if (_global_shop.ContainsKey(name))
                    {

                        SortedSet<int> data = null;
                        if (_global_shop.ContainsKey(name))
                            data = _global_shop[name];

                        if (data != null)
                        {

                            if (data.Contains(index))
                                data.Remove(index);

                            if (data.Count == 0)
                                _global_shop.Remove(name);
                        }
                    }
                    _shop_control_check--;
                }

            }
            update_button();
        }

        public void update_button()
        {
            _button_result.IsEnabled = (_shop_control_check == 0) ? false : true;
        }

        /// <summary>
        /// Scrolls by the wheel delta itself: a delta of 120 lowers VerticalOffset by 120. The
        /// event is marked handled so the default wheel scrolling does not also apply.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            ScrollViewer scrollviewer = (ScrollViewer)sender;
            scrollviewer.ScrollToVerticalOffset(scrollviewer.VerticalOffset - e.Delta);
            e.Handled = true;
        }



        #endregion


        #endregion

    }
}
