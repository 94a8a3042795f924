/*
 * Shows one archived measurement as a table. The constructor builds a header and a row per slot: 0
 * is the overall state, 1 to 18 are organs and 19 to 21 are psycho-emotional. on_activate picks
 * the record, and update() fills each row's two value cells from the record's result arrays.
 * Clicking an organ opens a detail overlay, and the shop button opens a product selection built
 * from the same rows. Each overlay is added to _panel while the result grid is hidden. Closing the
 * shop selection moves to the send-mail page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using renralio.ui;
using renralio.localization;

using brilarex.program;
using brilarex.program.last;
using brilarex.software;

namespace brilarex.ui
{
    public partial class c_page_home : UserControl, i_page, i_localization
    {
        public class c_show_measure_param : c_page_param
        {
            protected int _index;

            public int index
            {
                get { return _index; }
            }

            /// <summary>
            /// The page given is both the previous page and the return target; index selects the
            /// archive record to show.
            /// </summary>
            public c_show_measure_param(int index, i_page ret)
            {
                _previous = ret;
                _return = ret;
                _redirect = true;
                _index = index;
            }
        }

        public static readonly string cv_confirmation_spec_delete = "confirmation_spec_delete";

        /// <summary>
        /// While this is true, the next activation is first tested as the answer to the spec-delete
        /// confirmation, and the flag is reset whatever that answer is.
        /// </summary>
        public bool _shop_spec_message = false;

        protected readonly c_app _app = c_app.application;
        protected object _tag = null;
        protected i_culture _culture = null;

        protected Style _style_label;
        protected Style _style_msg;

        // строки: 0 - совокупное состояние, 1..18 - органы, 19..21 - психоэмоциональные
        protected Label[] _names = new Label[22];
        /// <summary>
        /// Indexed like _names; column 0 shows the human result and column 1 the energy result of
        /// that row.
        /// </summary>
        protected Label[,] _values = new Label[22, 2];
        protected c_nosology_view_result[] _views = new c_nosology_view_result[22];

        protected c_archive_item _item = null;
        protected c_shape_info _info = null;
        protected c_shop_spec _shop_spec = null;

        public c_page_home()
        {
            InitializeComponent();

            _style_label = (Style)FindResource("style_label");
            _style_msg = (Style)FindResource("style_control_hilight");

            add_header("label_common_functional_state");
            add_row(0, "text_common_functional_state");
            add_header("label_functional_organ_state");
            for (int i = 0; i < 18; i++) add_row(i + 1, c_sys.cv_nosologies_list[i]);
            add_header("label_psychoemotional_characteristics");
            for (int i = 18; i < 21; i++) add_row(i + 1, c_sys.cv_nosologies_list[i]);
        }

        public void localization(i_culture culture)
        {
            _culture = culture;
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        public void on_activate(i_page_param param)
        {
            if (_shop_spec_message)
            {
                _shop_spec_message = false;
                c_page_message.c_return_params ret = param as c_page_message.c_return_params;
                // A confirmation answer clears the shop checks only on yes and keeps the page as
                // it is. Any other activation rebuilds the view from the archive.
                if (ret != null && cv_confirmation_spec_delete == ret.prev_param.id as string)
                {
                    if (c_page_message.cv_button_yes == ret.result as string) _shop_spec.clear_checks();
                    return;
                }
            }

            while (_panel.Children.Count > 1) _panel.Children.RemoveAt(1);
            _shop_spec = null;
            _item = null;
            _result.Visibility = Visibility.Collapsed;

            c_archive archive = _app.states.archive;
            if (archive == null || archive.count == 0) return;

            c_show_measure_param show = param as c_show_measure_param;
            // Without an index parameter the newest record, the last in the archive, is shown. An
            // index out of range throws from the list indexer.
            update(archive[show != null ? show.index : archive.count - 1]);

            // The shop button shows only when a mode exists and enables the shop.
            _button_shop_spec.Visibility = (_app.mode != null && _app.mode.enable_shop()) ? Visibility.Visible : Visibility.Collapsed;
            _result.Visibility = Visibility.Visible;
        }

        public void on_deactivate()
        {
            if (_shop_spec != null) _shop_spec.deactivate();
        }

        public object tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        protected Label add_label(int row, int column)
        {
            Label label = new Label { FontSize = 20, Padding = new Thickness(0, 1, 0, 1), HorizontalContentAlignment = HorizontalAlignment.Center };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            _grid.Children.Add(label);
            return label;
        }

        protected void add_header(string uid)
        {
            _grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            Label label = add_label(_grid.RowDefinitions.Count - 1, 0);
            label.Content = label.Uid = uid;
            label.FontSize = 18; label.Style = _style_label; label.Padding = new Thickness(0, 3, 0, 1);
            label.HorizontalContentAlignment = HorizontalAlignment.Left;
            // A header spans all three columns of the grid.
            Grid.SetColumnSpan(label, 3);
        }

        protected void add_row(int index, string uid)
        {
            _grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            int row = _grid.RowDefinitions.Count - 1;

            Label name = add_label(row, 0);
            name.Content = name.Uid = uid;
            name.Style = _style_msg;
            name.HorizontalContentAlignment = HorizontalAlignment.Left;
            // Only organ rows 1 to 18 are clickable, and Tag keeps the row index that
            // on_organ_click reads back.
            if (index >= 1 && index <= 18)
            {
                name.Tag = index;
                name.Cursor = Cursors.Hand;
                name.MouseLeftButtonUp += on_organ_click;
            }

            _names[index] = name;
            _values[index, 0] = add_label(row, 1);
            _values[index, 1] = add_label(row, 2);
        }

        protected static c_single_result make_result(int value)
        {
            // A positive value shows its number and the colour at that index of cv_cols, so 3
            // gives "3" with cv_cols[3]. Zero or less shows an empty cell with cv_cols[0] and code
            // 0.
            if (value > 0) return new c_single_result(value.ToString(), c_single_result.cv_cols[value], value);
            return new c_single_result(string.Empty, c_single_result.cv_cols[0], 0);
        }

        protected void set_view(int index, int code, int value1, int value2, bool show)
        {
            c_nosology_view_result view = new c_nosology_view_result(index, _names[index].Uid, new c_nosology_result(make_result(value1), make_result(value2)), code);
            _views[index] = view;

            _values[index, 0].Content = view.result.human.value;
            _values[index, 0].Background = view.result.human.color;
            _values[index, 1].Content = view.result.energy.value;
            _values[index, 1].Background = view.result.energy.color;
            // A hidden row gets zero height instead of being removed, so its labels and view stay
            // in place for later records.
            _grid.RowDefinitions[Grid.GetRow(_names[index])].Height = show ? GridLength.Auto : new GridLength(0);
        }

        protected void update(c_archive_item item)
        {
            _item = item;
            c_profile profile = _app.states.profiles.current;
            // The record's result rows are indexed by e_page_app_profile_measures_index: another
            // feeds the overall state, while norm and range give the per-row values.
            int[] another = item.result[(int)e_page_app_profile_measures_index.another];
            int[] norm = item.result[(int)e_page_app_profile_measures_index.norm];
            int[] range = item.result[(int)e_page_app_profile_measures_index.range];

            _time.Content = item.time.ToString("g");

            //совокупное функциональное состояние
            _info = c_fennevan_message_controller.TurnOnSemaphoreNew(another[4], another[5], _culture);
            // Row 0 is scored from entries 4 and 5 of another. Its code is -1 and its second value
            // is 0, so its second cell stays empty.
            set_view(0, -1, _info.score_semafore, 0, true);

            //органы: скрыты для другого пола, значения - только в диапазоне возраста
            for (int i = 0; i < 18; i++)
            {
                int code = c_sys.cv_nosologies_indexes[i];
                c_nosology_info nos = c_sys.cv_nosologies[code];
                // An organ for one sex is hidden for the other. A shown organ outside its age
                // range, inclusive at both ends, keeps its row but shows empty cells with code 0;
                // for example, from_age 18 and a 17-year-old.
                bool show = nos.sex.is_all || nos.sex.is_man && profile.sex == e_human_sex.man || nos.sex.is_woman && profile.sex == e_human_sex.woman;
                bool age = show && nos.from_age <= profile.year_old && nos.till_age >= profile.year_old;
                set_view(i + 1, code, age ? norm[i] : 0, age ? range[i] : 0, show);
            }

            //психоэмоциональные характеристики
            for (int i = 18; i < 21; i++)
                set_view(i + 1, c_sys.cv_nosologies_indexes[i], norm[i], 0, true);
        }

        protected void open(UserControl control)
        {
            control.Unloaded += on_overlay_unloaded;
            _panel.Children.Add(control);
            // Hidden, not Collapsed, so the result grid keeps its layout space under the overlay.
            _result.Visibility = Visibility.Hidden;
        }

        private void on_overlay_unloaded(object sender, RoutedEventArgs e)
        {
            // The result comes back only while a record is shown; after an activation with an
            // empty archive it stays collapsed.
            if (_item != null) _result.Visibility = Visibility.Visible;
        }

        private void on_organ_click(object sender, MouseButtonEventArgs e)
        {
            c_nosology_view_result view = _views[(int)((Label)sender).Tag];
            // A row whose two codes are both zero, such as one out of its age range, opens
            // nothing.
            if (view.result.human.code == 0 && view.result.energy.code == 0) return;
            // The view's tag minus one selects this organ's entries in the record's norm and range
            // rows.
            int i = (int)view.tag - 1;
            int value1 = _item.result[(int)e_page_app_profile_measures_index.norm][i];
            int value2 = _item.result[(int)e_page_app_profile_measures_index.range][i];
            string name = _culture.localize_uid(view.name);

            c_home_detail_item detail = new c_home_detail_item();
            detail._index = (int)view.tag;
            detail._value = value1;
            detail.header = name;
            detail.organ = _culture.localize_uid("text_functional_state") + ": " + view.result.human.value + "   " +
                           _culture.localize_uid("text_resurse_and_risk") + ": " + view.result.energy.value;
            detail._text.Text = c_fennevan_message_controller.getMessageByFennevan(_info, name, value1, value2, _culture);
            if (_app.mode != null) detail.shop_header = _app.mode.get_shop_header(detail._index, value1);
            detail.localization(_culture);
            open(detail);
        }

        private void on_button_shop_spec_click(object sender, RoutedEventArgs e)
        {
            _shop_spec = new c_shop_spec();
            _shop_spec._home = this;
            _shop_spec._profile = _app.states.profiles.current;
            _shop_spec._delegate_close = on_shop_spec_close;
            _shop_spec.localization(_culture);

            // The base complexes come from row 0's human code. After that, each row with a
            // non-zero human code and at least one complex becomes an item between begin_add_item
            // and end_add_item.
            _shop_spec.add_base(_app.mode.get_complexes(0, _views[0].result.human.code));
            _shop_spec.begin_add_item();
            for (int index = 1; index < 22; index++)
            {
                c_nosology_view_result view = _views[index];
                if (view.result.human.code == 0) continue;

                string[][] complexes = _app.mode.get_complexes(index, view.result.human.code);
                if (complexes == null || complexes.Length == 0) continue;

                _shop_spec.add_item(index, null, _culture.localize_uid(view.name), _app.mode.get_recomendation(index),
                    view.result.human.value, view.result.energy.value,
                    c_single_result.cv_cols[view.result.human.code], c_single_result.cv_cols[view.result.energy.code],
                    view.result.energy.code != 0, complexes);
            }
            _shop_spec.end_add_item();

            open(_shop_spec);
        }

        protected void on_shop_spec_close(c_shop_spec res)
        {
            // The mail goes to the address chosen in the shop selection, with one line per chosen
            // item. This page is passed as the return target.
            c_page_send_mail.c_message[] msg = { new c_page_send_mail.c_message(res._mail.address, "Brilarex", String.Join("\n", res._items)) };
            _app.main_window.page_change(c_main_window.cv_page_name_send_mail, new c_page_send_mail.c_params(_app.main_window, this, msg));
        }
    }
}
