/*
 * Shows the shopping basket grouped by company. Each non-empty purchase gets a header with logo,
 * name and website, followed by one row per chosen item with a type icon, a name and a remove
 * button. Company and item data are looked up in the mode's shop tables by the ids each purchase
 * stores. Remove and clear change the stored basket, ask the main window to update its shop
 * display, and rebuild the whole list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using renralio.ui;
using renralio.localization;
using mode_controller;
using brilarex.program;

namespace brilarex.ui
{
    public partial class c_page_shop : UserControl, i_page, i_localization
    {
        protected readonly c_app _app = c_app.application;
        protected object _tag = null;
        protected i_culture _culture = null;

        public c_page_shop()
        {
            InitializeComponent();
        }

        public void localization(i_culture culture)
        {
            // Stored as given; update_list uses it for the remove buttons' text.
            _culture = culture;
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        public void on_activate(i_page_param param)
        {
            update_list();
        }

        public void on_deactivate()
        {
            // Rows are dropped on leave and rebuilt by update_list on the next activation.
            _list.Children.Clear();
        }

        public object tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        // корзина по фирмам: логотип, название, сайт, товары с иконкой типа
        protected void update_list()
        {
            _list.Children.Clear();

            // Company descriptions keyed by the company id that each purchase refers to.
            Dictionary<int, mode_shop_company> companyes = _app.mode.get_shop_companyes();
            Style style = (Style)FindResource("style_label");

            foreach (c_shop_buy buy in _app.states.shop_get())
            {
                // Purchases with nothing in them get no header.
                if (buy.count == 0) continue;
                // The Dictionary indexer throws KeyNotFoundException if a purchase names an id
                // that is not in the mode's company table.
                mode_shop_company company = companyes[buy.company];

                StackPanel header = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 8, 0, 2) };
                header.Children.Add(new Image { Source = company.get_logo(), MaxHeight = 48, Margin = new Thickness(0, 0, 8, 0) });
                header.Children.Add(new Label { Content = company.get_name(), Style = style, FontSize = 18, VerticalAlignment = VerticalAlignment.Center });
                header.Children.Add(new Label { Content = company.get_web(), VerticalAlignment = VerticalAlignment.Center });
                _list.Children.Add(header);

                foreach (int id in buy.items)
                {
                    // Item ids are looked up in the company's own item table.
                    mode_shop_item item = company.get_items()[id];

                    StackPanel row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(20, 0, 0, 2) };
                    row.Children.Add(new Image { Source = item.get_type().get_icon(), MaxWidth = 24, MaxHeight = 24, Margin = new Thickness(0, 0, 4, 0) });
                    row.Children.Add(new Label { Content = item.get_name(), VerticalAlignment = VerticalAlignment.Center });

                    // The tuple carries the purchase and item id to the click handler, so it needs
                    // no lookup.
                    Button remove = new Button { Content = _culture.localize_uid("shop_button_remove"), Tag = Tuple.Create(buy, id), Margin = new Thickness(4, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
                    remove.Click += on_button_remove_click;
                    row.Children.Add(remove);

                    _list.Children.Add(row);
                }
            }

            // Clear is enabled only while the stored basket count is not zero.
            _button_clear.IsEnabled = _app.states.shop_count() != 0;
        }

        private void on_button_remove_click(object sender, RoutedEventArgs e)
        {
            Tuple<c_shop_buy, int> tag = (Tuple<c_shop_buy, int>)((Button)sender).Tag;
            tag.Item1.remove(tag.Item2);
            _app.main_window.update_shop();
            // Rebuilds the list from the stored basket instead of removing just one row.
            update_list();
        }

        private void on_button_clear_click(object sender, RoutedEventArgs e)
        {
            _app.states.shop_clear();
            _app.main_window.update_shop();
            update_list();
        }
    }
}
