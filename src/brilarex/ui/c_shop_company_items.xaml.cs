/*
 * Shows one company's logo and name, with one checkable row per item, and reports the checked item
 * ids. Setting company rebuilds the rows and stores each item's identifier in the row's Tag.
 * get_check and set_check then work only on those rows.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using mode_controller;
using renralio.localization;

namespace brilarex.ui
{
    public partial class c_shop_company_items : UserControl
    {
        protected mode_shop_company _company;
        public i_culture culture { get; set; }

        public mode_shop_company company
        {
            get { return _company; }
            set
            {
                _company = value;
                // The setter dereferences value at once, so it needs a non-null company.
                _logo._picture.Source = value.get_logo();
                _logo._name.Text = value.get_name();
                _stack.Children.Clear();
                foreach (mode_shop_item item in value.get_items().Values)
                {
                    c_shop_item row = new c_shop_item();
                    // Boxed int id, cast back by get_check.
                    row.Tag = item.get_identifier();
                    row._check.Content = item.get_name();
                    row._image.Source = item.get_type().get_icon();
                    _stack.Children.Add(row);
                }
            }
        }

        public c_shop_company_items()
        {
            InitializeComponent();
        }

        public SortedSet<int> get_check()
        {
            // A SortedSet returns the ids ascending and without repeats, whatever the row order.
            SortedSet<int> res = new SortedSet<int>();
            foreach (c_shop_item row in _stack.Children)
                if (row._check.IsChecked == true) res.Add((int)row.Tag);
            return res;
        }

        public void set_check(bool value)
        {
            foreach (c_shop_item row in _stack.Children)
                row._check.IsChecked = value;
        }
    }
}
