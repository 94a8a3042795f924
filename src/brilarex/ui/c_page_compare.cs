/*
 * Shows up to five archived measurements side by side, with a pair of narrow columns per
 * measurement and a row for each functional-state and nosology entry in _list. The constructor
 * builds every grid row and its labels once. After that, each SelectionChanged handler calls
 * change_item, which edits the ordered _items list. update then rebuilds each combo box's choices,
 * sizes columns so only chosen measurements show, and refills cells through update_result. The
 * flags use_change_item and use_update stop selection events, fired while update rewrites the
 * combo boxes, from re-entering change_item or update.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using renralio.ui;
using renralio.localization;

using brilarex.program;
using brilarex.program.last;
using brilarex.software;
using brilarex.ui;

namespace brilarex.ui
{
    public partial class c_page_compare: UserControl, i_page, i_localization
    {
        /// <summary>
        /// Number of measurement slots. Each slot has one combo box and one column in each of two
        /// column groups: the first group is grid columns 1 to 5, the second is columns 7 to 11,
        /// and column 1 + _max_items lies between them.
        /// </summary>
        protected const int _max_items = 5;

        /// <summary>
        /// Width given to each visible measurement column in both _header and _grid; unused slots
        /// get width 0.
        /// </summary>
        protected readonly static double cv_header_column_size = 24d;
    
        /// <summary>
        /// Table rows in display order. Header entries (true) only carry a caption, while the
        /// others get value cells. Entries 3 to 20 hold nosologies 0 to 17, and entries 22 to 24
        /// hold nosologies 18 to 20 because of the extra header at 21. update_result depends on
        /// these offsets (3 + i and 4 + i) and on entry 1 being the common functional state row.
        /// </summary>
        protected readonly static c_nosology_view_compare[] _list = new c_nosology_view_compare[]
        {
            new c_nosology_view_compare("label_common_functional_state", -1, true),
            new c_nosology_view_compare("text_common_functional_state", -1, false),
            new c_nosology_view_compare("label_functional_organ_state", -1, true),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[0], c_sys.cv_nosologies_indexes[0], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[1], c_sys.cv_nosologies_indexes[1], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[2], c_sys.cv_nosologies_indexes[2], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[3], c_sys.cv_nosologies_indexes[3], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[4], c_sys.cv_nosologies_indexes[4], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[5], c_sys.cv_nosologies_indexes[5], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[6], c_sys.cv_nosologies_indexes[6], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[7], c_sys.cv_nosologies_indexes[7], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[8], c_sys.cv_nosologies_indexes[8], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[9], c_sys.cv_nosologies_indexes[9], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[10], c_sys.cv_nosologies_indexes[10], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[11], c_sys.cv_nosologies_indexes[11], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[12], c_sys.cv_nosologies_indexes[12], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[13], c_sys.cv_nosologies_indexes[13], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[14], c_sys.cv_nosologies_indexes[14], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[15], c_sys.cv_nosologies_indexes[15], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[16], c_sys.cv_nosologies_indexes[16], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[17], c_sys.cv_nosologies_indexes[17], false),

            new c_nosology_view_compare("label_psychoemotional_characteristics", -1, true),  
            new c_nosology_view_compare(c_sys.cv_nosologies_list[18], c_sys.cv_nosologies_indexes[18], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[19], c_sys.cv_nosologies_indexes[19], false),
            new c_nosology_view_compare(c_sys.cv_nosologies_list[20], c_sys.cv_nosologies_indexes[20], false),
        };
    
        /// <summary>
        /// Combo box entry that pairs display text with the archive item it selects; a null tag
        /// marks the "none" entry.
        /// </summary>
        protected class c_combo_item
        {
            protected readonly string _text;
            protected readonly object _tag;
    
            public string text { get { return _text; } }
            public object tag { get { return _tag; } }
    
            /// <summary>
            /// A ComboBox with no template or DisplayMemberPath shows this text for the entry.
            /// </summary>
            public override string ToString()
            {
                return _text;
            }
    
            public c_combo_item(string text, object tag)
            {
                _text = text;
                _tag = tag;
            }
        }
    
        protected renralio.localization.i_culture _culture;

        /// <summary>
        /// Chosen measurements in slot order, where _items[k] fills column k. change_item never
        /// adds an item already present and never lets the list exceed _max_items entries.
        /// </summary>
        protected List<c_archive_item> _items = new List<c_archive_item>();
    
        protected readonly c_app _app = c_app.application;
        
        protected ComboBox[] _comboboxes = new ComboBox[_max_items];

        /// <summary>
        /// Value cells for each non-header _list entry, keyed by the entry object: [0, k] is slot k
        /// in the first column group and [1, k] is slot k in the second.
        /// </summary>
        protected Dictionary<object, Label[,]> _labels = new Dictionary<object, Label[,]>();

        /// <summary>
        /// Set while change_item or update runs, so SelectionChanged events raised by code that
        /// changes combo boxes are ignored.
        /// </summary>
        protected bool use_change_item = false;
        
        /// <summary>
        /// Set while update runs, so a nested call returns at once.
        /// </summary>
        protected bool use_update = false;

        public c_page_compare()
        {
            InitializeComponent();

            // Slot index k maps to combo box _measure(k+1); update and change_item index this
            // array by slot.
            _comboboxes[0] = _measure1;
            _comboboxes[1] = _measure2;
            _comboboxes[2] = _measure3;
            _comboboxes[3] = _measure4;
            _comboboxes[4] = _measure5;

		    RowDefinition row;

		    // Header captions use style_label, and entries that carry values use
		    // style_control_hilight.
		    var style_label = (System.Windows.Style)FindResource("style_label");
            var style_msg = (System.Windows.Style)FindResource("style_control_hilight");

		    // One grid row per _list entry, so row j matches _list[j]; update_result later reads
		    // the row back from a cell with Grid.GetRow.
		    for (int j = 0, j0 = _list.Length; j < j0; j++)
		    {
			    c_nosology_view_compare item = _list[j];

			    row = new RowDefinition();
			    row.Height = GridLength.Auto;
			    row.Tag = item;
			    _grid.RowDefinitions.Add(row);

			    // name 0
			    var content = new Label { Height = Double.NaN, Width = Double.NaN, 
				    HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
				    Margin = new Thickness(0, 0, 0, 0) };
			    // The caption shows the entry's uid string and also stores it as the element's
			    // Uid.
			    content.Content = content.Uid = item.uid;
			    _grid.Children.Add(content);
			    Grid.SetRow(content, j);
			    Grid.SetColumn(content, 0);
			    // The caption spans all columns, and the value labels added later in the same row
			    // sit above it in their own columns.
			    Grid.SetColumnSpan(content, _grid.ColumnDefinitions.Count);

                if (item.header)
                {
                    content.FontSize = 18; content.Style = style_label; content.Padding = new Thickness(0, 3, 0, 1); }
                else
                {
                    content.FontSize = 20; content.Style = style_msg; content.Padding = new Thickness(0, 1, 0, 1);

                    // Two labels per slot: array row 0 goes in column 1 + k and array row 1 in
                    // column 1 + _max_items + 1 + k, so slot 2 uses columns 3 and 8.
                    Label[,] grid = new Label[2, _max_items];
                    for (int i = 0; i < 2; i++)
                        for (int k = 0; k < _max_items; k++)
                        {
                            Label label = new Label()
                            {
                                FontSize = 20,
                                HorizontalContentAlignment = HorizontalAlignment.Center,

                                Height = Double.NaN, Width = Double.NaN,
                                HorizontalAlignment = System.Windows.HorizontalAlignment.Stretch, VerticalAlignment = System.Windows.VerticalAlignment.Stretch,
                                Padding = new Thickness(0, 1, 0, 1),
                                Margin = new Thickness(0, 0, 0, 0),
                            };
                            grid[i, k] = label;
                            Grid.SetRow(label, j);
                            if (i == 0) Grid.SetColumn(label, 1 + k); else Grid.SetColumn(label, 1 + _max_items + 1 + k);
                            _grid.Children.Add(label);
                        }

                    _labels.Add(item, grid);
                }
            }
        }

        /// <summary>
        /// Stores the culture even when null, but only localizes when it is set. update_measures
        /// reads _culture, so a culture must be set before the page updates.
        /// </summary>
        public void localization(i_culture culture)
        {
            _culture = culture;
            if (_culture == null) return;

            localize();
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        public void on_activate(i_page_param param)
        {
            // Drops from _items any measurement the archive no longer holds, stepping i back after
            // each removal so the following item is not skipped.
            c_archive archive = _app.states.archive;
            if (archive != null)
            {
                var items = archive.get_array();
                for (int i = 0; i < _items.Count; i++)
                    if (!items.Contains(_items[i]))
                    { _items.RemoveAt(i); i--; }
            }

            localize();
            update();
        }

        public void on_deactivate()
        {
            // clear has an empty body, so the chosen measurements stay in _items between
            // activations.
            clear();
        }
        
        public object tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        protected object _tag;

        protected void localize()
        {
        }
        
        /// <summary>
        /// Selects the first entry whose tag is the same reference as tag, since == on object
        /// compares references. Passing null selects the "none" entry, whose tag is null. If
        /// nothing matches, the selection is cleared.
        /// </summary>
        protected void select_tag(ComboBox combo, object tag)
        {
            foreach (object it in combo.Items)
            {
                var item = it as c_combo_item;
                if (item != null && item.tag == tag)
                {
                    combo.SelectedItem = it;
                    return;
                }
            }
            combo.SelectedItem = null;
        }

        /// <summary>
        /// Applies the choice made in combo box number level to _items, then redraws. The guard
        /// makes the selection events that update raises return immediately.
        /// </summary>
        protected void change_item(int level)
        {
            if (use_change_item == false)
            {
                use_change_item = true;

                var combo = _comboboxes[level];
    
                object selected = combo.SelectedItem;
                // If nothing is chosen, "none" is chosen, or the tag is not an archive item, the
                // slot's item is removed and the later items shift left by one slot.
                if (selected == null || (selected is c_combo_item) == false || (selected as c_combo_item).tag == null || (selected as c_combo_item).tag is c_archive_item == false)
				{
					if (_items.Count > level) _items.RemoveAt(level);
				}
                else
                {
                    var item = (c_archive_item)(selected as c_combo_item).tag;
    
                    int idx = _items.IndexOf(item);
                    // A new item replaces the slot's current item, or is appended when this is the
                    // first empty slot.
                    if (idx == -1)
                    {
                        if (_items.Count > level)
                            _items[level] = item;
                        else
                            _items.Add(item);
                    }
                    else
                    {
                        // When idx equals level the same item was re-selected and nothing changes.
                        // An item found in a later slot is moved here: with _items [A, B, C],
                        // choosing C in slot 0 gives [C, B, C] and then [C, B], so A is dropped.
                        if (idx < level)
                            _items.RemoveAt(level);
                        else if (idx > level)
                        {
                            _items[level] = item;
                            _items.RemoveAt(idx);
                        }
                    }               
                }

                // update rewrites every combo box while the flag is still set, so the resulting
                // SelectionChanged events are ignored.
                update();
                use_change_item = false;
            }
        }

        /// <summary>
        /// Rebuilds the choices for one slot: "none" first, then each archive item not chosen in
        /// another slot. Insert(1, ...) puts each item right after "none", so items appear in
        /// reverse archive order; archive [X, Y, Z] lists none, Z, Y, X. Each entry is labelled
        /// with item.time in the "g" format.
        /// </summary>
        protected void update_measures(int level)
        {
            var combo = _comboboxes[level];

            List < c_combo_item> combo_items = new List<c_combo_item>();
            combo_items.Add(new c_combo_item(_culture.localize_uid("combo_none_measures"), null));

            c_archive archive = _app.states.archive;
            if (archive != null)
			{
				c_archive_item[] items = archive.get_array();
				for (int i = 0; i < items.Length; i++)
				{
					c_archive_item item = items[i];

                    int item_idx = _items.IndexOf(item);

					if (item_idx == level || item_idx == -1)
			            combo_items.Insert(1, new c_combo_item(item.time.ToString("g"), item));
				}
			}

            // Replacing ItemsSource can change the selection and fire SelectionChanged; update's
            // flags absorb this.
            combo.ItemsSource = combo_items;
        }
 
        /// <summary>
        /// Fills slot idx's cells in every value row from item.result, whose arrays are indexed by
        /// e_page_app_profile_measures_index. A score above 0 is shown as text over the colour
        /// cv_cols[score], and a score of 0 leaves the cell blank and transparent.
        /// </summary>
        protected void update_result(int idx, c_archive_item item)
        {
            var profile = _app.states.profiles.current;

            //1 совокупное функциональное состояние
			var info = c_fennevan_message_controller.TurnOnSemaphoreNew(item.result[(int)e_page_app_profile_measures_index.another][4],
						item.result[(int)e_page_app_profile_measures_index.another][5],  _culture);
			int code = info.score_semafore;
            c_nosology_view_compare view = _list[1];
            Label[,] labels = _labels[view];
            if (code != 0)
            {
                Label cell = labels[0, idx];
                cell.Content = code.ToString();
                cell.Background = new SolidColorBrush(c_single_result.cv_cols[code]);
            }
            else
            {
                Label cell = labels[0, idx];
                cell.Content = "";
                cell.Background = Brushes.Transparent;
            }
            {
                Label cell = labels[1, idx];
                cell.Content = "";
				cell.Background = Brushes.Transparent;
            }

			// Organ nosologies 0 to 17 are at _list[3 + i]. The first group shows the "norm" score
			// and the second group shows the "range" score.
			for (int i = 0; i < 18; i++ )
			{
				view = _list[3+i];
				labels = _labels[view];

                string txt1 = string.Empty;
                string txt2 = string.Empty;
                int row = Grid.GetRow(labels[0, idx]);

                // The row is hidden when the entry has no code, or when its sex limit excludes the
                // profile, such as a man-only entry for a woman's profile. sex.is_all skips the
                // per-sex check.
                bool dontShow = ((view.code < 0) || (c_sys.cv_nosologies[view.code].sex.is_all == false && !(c_sys.cv_nosologies[view.code].sex.is_man && profile.sex == e_human_sex.man || c_sys.cv_nosologies[view.code].sex.is_woman && profile.sex == e_human_sex.woman)));

                if (dontShow == false)
                {
                    if (item.result[(int)e_page_app_profile_measures_index.norm][i] > 0)
                    {
                        txt1 = item.result[(int)e_page_app_profile_measures_index.norm][i].ToString();
                    }

                    // вывод значения
                    if (item.result[(int)e_page_app_profile_measures_index.range][i] > 0)
                    {
                        txt2 = item.result[(int)e_page_app_profile_measures_index.range][i].ToString();
                    }
                    // Height is set on every slot's call but depends only on the profile, so all
                    // slots agree; height 0 hides the row.
                    _grid.RowDefinitions[row].Height = GridLength.Auto;
                }
                else
                {
                    _grid.RowDefinitions[row].Height = new GridLength(0);
                }

                Color color1 = c_single_result.cv_cols[item.result[(int)e_page_app_profile_measures_index.norm][i]];
                Color color2 = c_single_result.cv_cols[item.result[(int)e_page_app_profile_measures_index.range][i]];
                // A value is shown only when the profile's age lies within from_age to till_age
                // inclusive. For example, 40 fits 18 to 60 but not 45 to 70.
                if (txt1 != string.Empty && c_sys.cv_nosologies[view.code].from_age <= profile.year_old && c_sys.cv_nosologies[view.code].till_age >= profile.year_old)
                {
                    Label cell = labels[0, idx];
                    cell.Content = txt1;
                    cell.Background = new SolidColorBrush(color1);
                }
                else
                {
                    Label cell = labels[0, idx];
                    cell.Content = "";
                    cell.Background = Brushes.Transparent;
                }
                if (txt2 != string.Empty && c_sys.cv_nosologies[view.code].from_age <= profile.year_old && c_sys.cv_nosologies[view.code].till_age >= profile.year_old)
                {
                    Label cell = labels[1, idx];
                    cell.Content = txt2;
                    cell.Background = new SolidColorBrush(color2);
                }
                else
                {
                    Label cell = labels[1, idx];
                    cell.Content = "";
                    cell.Background = Brushes.Transparent;
                }            
			}

			// Psychoemotional entries 18 to 20 are at _list[22] to _list[24], one past the organ
			// offset because of the header at index 21. They show only the "norm" score in the
			// first group, with no sex or age filter, and their second-group cells are left
			// untouched.
			for (int i = 18; i < 21; i++)
			{
				view = _list[4+i];
				labels = _labels[view];

                string txt3 = string.Empty;
                int row = Grid.GetRow(labels[0, idx]);

                // вывод значения
                if (item.result[(int)e_page_app_profile_measures_index.norm][i] > 0)
                {
					txt3 = item.result[(int)e_page_app_profile_measures_index.norm][i].ToString();
                }
                Color color3 = c_single_result.cv_cols[item.result[(int)e_page_app_profile_measures_index.norm][i]];
                if (txt3 != string.Empty)
                {
                    Label cell = labels[0, idx];
                    cell.Content = txt3;
                    cell.Background = new SolidColorBrush(color3);
                }
                else
                {
                    Label cell = labels[0, idx];
                    cell.Content = "";
                    cell.Background = Brushes.Transparent;
                }
            }
        }

		/// <summary>
		/// Redraws all slots. Filled slots show their item with full-width columns, then exactly
		/// one empty slot offers "none" so another measurement can be added, and the rest are
		/// hidden with zero-width columns. For example, two items fill slots 0 and 1, slot 2 offers
		/// "none", and slots 3 and 4 are hidden; with five items no empty slot remains.
		/// </summary>
		protected void update()
        {
            if (use_update == false)
			{
				// Saves the caller's flag and blocks change_item while the combo boxes are
				// rewritten. The flag is restored at the end, so a call made from change_item
				// keeps its own guard.
				var change_item = use_change_item;
				use_change_item = true;
				use_update = true;

				int i = 0;
				for (; i < _max_items; i++)
				{
					// Shows the element that contains the slot's combo box.
					_comboboxes[i].Parent.SetValue(VisibilityProperty, Visibility.Visible);

					update_measures(i);

					if (i >= _items.Count || _items[i] == null)
					{
						select_tag(_comboboxes[i], null);

						_header.ColumnDefinitions[1 + _max_items + 1 + i].Width = new GridLength(0);
						_header.ColumnDefinitions[1 + i].Width = new GridLength(0);
						_grid.ColumnDefinitions[1 + _max_items + 1 + i].Width = new GridLength(0);
						_grid.ColumnDefinitions[1 + i].Width = new GridLength(0);

						// Steps past the empty slot before breaking, so the hiding loop starts at
						// the next slot.
						i++;
						break;
					}
					else
					{
						select_tag(_comboboxes[i], _items[i]);

						update_result(i, _items[i]);

						_header.ColumnDefinitions[1 + _max_items + 1 + i].Width = new GridLength(cv_header_column_size);
						_header.ColumnDefinitions[1 + i].Width = new GridLength(cv_header_column_size);
						_grid.ColumnDefinitions[1 + _max_items + 1 + i].Width = new GridLength(cv_header_column_size);
						_grid.ColumnDefinitions[1 + i].Width = new GridLength(cv_header_column_size);
					}
				}

				for (; i < _max_items; i++)
				{
					_comboboxes[i].Parent.SetValue(VisibilityProperty, Visibility.Hidden);
					_comboboxes[i].ItemsSource = null;

					_header.ColumnDefinitions[1 + _max_items + 1 + i].Width = new GridLength(0);
					_header.ColumnDefinitions[1 + i].Width = new GridLength(0);
					_grid.ColumnDefinitions[1 + _max_items + 1 + i].Width = new GridLength(0);
					_grid.ColumnDefinitions[1 + i].Width = new GridLength(0);
				}

				update_compare();

				use_update = false;
				use_change_item = change_item;
			}
		}

        /// <summary>
        /// _result is shown only when at least one measurement is chosen.
        /// </summary>
        protected void update_compare()
        {
			if (_items.Count > 0)
			{
				_result.Visibility = Visibility.Visible;
			}
			else
			{
				_result.Visibility = Visibility.Collapsed;
			}
        }

        protected void clear()
        {
        }

		/// <summary>
		/// Each of the five handlers passes its combo box's slot index to change_item.
		/// </summary>
		private void on_measure1_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			change_item(0);
		}

		private void on_measure2_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			change_item(1);
		}

		private void on_measure3_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			change_item(2);
		}

		private void on_measure4_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			change_item(3);
		}

		private void on_measure5_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			change_item(4);
		}

        /// <summary>
        /// Copies the scroll viewer's extent, offset and viewport onto the separate _scroll bar so
        /// it mirrors the viewer; one large step is one visible height.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            _scroll.Maximum = _scroll_view.ScrollableHeight;
            _scroll.Value = _scroll_view.ContentVerticalOffset;
            _scroll.ViewportSize = _scroll_view.ViewportHeight;
            _scroll.SmallChange = 1;
            _scroll.LargeChange = _scroll_view.RenderSize.Height;
        }

        /// <summary>
        /// Moves the scroll viewer to the bar's position; the ScrollChanged this raises writes the
        /// same offset back to the bar.
        /// </summary>
        private void on_scroll(object sender,  System.Windows.Controls.Primitives.ScrollEventArgs e)
        {
            _scroll_view.ScrollToVerticalOffset(_scroll.Value);
        }
    }
}
