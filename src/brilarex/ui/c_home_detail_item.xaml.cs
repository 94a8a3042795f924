/*
 * Shows one item's result as a WPF control and, when the app mode offers a shop, a flow for
 * picking companies and their items. `localization` builds all dynamic content from `_index` and
 * `_value`: button captions, a comma-separated recommendation paragraph, a grid of company
 * checkboxes, an item-type legend and one `c_shop_company_items` panel per company. Checkbox
 * handlers keep the `_checked_companies` and `_checked_items` counters, which enable the
 * recommendation and add buttons. The recommendation button saves the chosen companies to the
 * current profile, shows only their panels and flips `_shop`. `update_state` then swaps the result
 * and recommendation panels.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using renralio.localization;

namespace brilarex.ui {
	/// <summary>
	/// Interaction logic for c_home_detail_item.xaml
	/// </summary>
	public partial class c_home_detail_item : UserControl, i_localization {
		#region главные
		/// <summary>
		/// `_index` selects the slot in per-index arrays such as `shop_selected` and the organ
		/// company dictionaries. `_value` is passed to `get_complexes` and
		/// `get_shop_organ_companyes`. Both must be set before `localization` runs.
		/// </summary>
		public int _index;
		public int _value;
		/// <summary>
		/// Holds the company checkboxes created in `localization` and stays null until the shop
		/// grid is built. `_button_recomendation_Click` reads the selection from it.
		/// </summary>
		public List<System.Windows.Controls.Control> _shop_control;

		public String header { 
			get { return _header.Text; }
			// Also writes the recommendation panel header, so setting `header` overwrites any
			// earlier `recomendation_header` value.
			set { _header.Text = value;
			_header_rec_panel.Text = value;
			}
		}

		public String organ {
			get { return _organ.Text; }
			set { _organ.Text = value;
			}
		}

		public String shop_header {
			get { return _text_shop_header.Text; }
			set { _text_shop_header.Text = value;
			}
		}

		public String recomendation_header
		{
			get { return _header_rec_panel.Text; }
			set
			{
				_header_rec_panel.Text = value;
			}
		}

		/// <summary>
		/// Assumes the running application object is a `c_app`; any other type makes this cast
		/// throw.
		/// </summary>
		protected readonly c_app _app = (c_app)Application.Current;
		
		/// <summary>
		/// False shows the result panel and true shows the recommendation panel; see
		/// `update_state`.
		/// </summary>
		protected bool _shop = false;
		protected bool _shop_spec = false;
		/// <summary>
		/// Kept by the checkbox handlers, which enable buttons when a count is above zero.
		/// </summary>
		public int _checked_companies = 0;
		public int _checked_items = 0;
		#endregion
		#region конструктор
		public c_home_detail_item() {
			InitializeComponent();
		}
		#endregion
		#region кнопка принять
		/// <summary>
		/// Removes this control from its parent only when the parent is a `Panel`; otherwise the
		/// click does nothing.
		/// </summary>
		private void _button_accept_Click(object sender, RoutedEventArgs e) {
			Panel parent = this.Parent as Panel;
			if (parent != null) { 
				parent.Children.Remove(this);
			}
		}
		#endregion
		#region переключение состояния
		protected void update_state() {
			if (_shop) {
				_panel_result.Visibility = Visibility.Collapsed;
				_panel_recomendation.Visibility = Visibility.Visible;
			} else {
				_panel_result.Visibility = Visibility.Visible;
				_panel_recomendation.Visibility = Visibility.Collapsed;
			}
		}
		#endregion
		#region Локализация
		public void localization(i_culture culture) {
			_button_recomendation.Content = culture.localize_uid(_button_recomendation.Uid);
			_button_recomendation_check.Content = culture.localize_uid(_button_recomendation_check.Uid);
			_button_check_all.Content = culture.localize_uid(_button_check_all.Uid);
			_button_accept.Content = culture.localize_uid(_button_accept.Uid);
			_button_back.Content = culture.localize_uid(_button_back.Uid);
			_button_add.Content = culture.localize_uid(_button_add.Uid);
			_button_close.Content = culture.localize_uid(_button_close.Uid);

			if (_app.mode != null) {
				// Each row holds display text at [0] and an optional URL at [1].
				String[][] complexes = _app.mode.get_complexes(_index, _value);
				if (complexes != null && complexes.Length != 0) {
					_text_rec_header.Text = _app.mode.get_recomendation(_index);

					FlowDocument tdocument = new FlowDocument();
					Paragraph tparagraph = new Paragraph();
					Style tstyle = (Style)this.FindResource("style_textblock");

					tdocument.PagePadding = new Thickness(0, 0, 0, 0);
					tdocument.TextAlignment = TextAlignment.Left;
					tparagraph.Style = tstyle;

					for (int i = 0; i < complexes.Length; i++) {
						// The separator goes before every entry but the first, so three entries
						// read "A, B, C".
						if (i != 0) tparagraph.Inlines.Add(", ");

						TextBlock item = new TextBlock();
						// NoWrap keeps each name on one line, so the paragraph can break only at
						// the separators.
						item.TextWrapping = TextWrapping.NoWrap;
						if (complexes[i][1] != null && complexes[i][1].Length > 0) {
							Hyperlink hyperlink = new Hyperlink();
							hyperlink.Inlines.Add(complexes[i][0]);
							// A string that `Uri` cannot parse throws `UriFormatException`, and
							// the exception leaves `localization`.
							if (complexes[i][1] != null && complexes[i][1].Length > 0) hyperlink.NavigateUri = new Uri(complexes[i][1]);
							hyperlink.Click += new System.Windows.RoutedEventHandler(LinkedLabelClicked);
							item.Inlines.Add(hyperlink);
						} else {
							item.Inlines.Add(complexes[i][0]);
						}

						tparagraph.Inlines.Add(item);
					}
					tdocument.Blocks.Add(tparagraph);


					_text_rec.Document = tdocument;
				}
				// An empty header is collapsed, including when there were no complexes and the
				// text kept its XAML value.
				if (_text_rec_header.Text.Length == 0) _text_rec_header.Visibility = Visibility.Collapsed; else _text_rec_header.Visibility = Visibility.Visible;
				if (_text_shop_header.Text.Length == 0) _text_shop_header.Visibility = Visibility.Collapsed; else _text_shop_header.Visibility = Visibility.Visible;

				if (_app.mode.enable_shop() && _app.mode.get_shop_organ_companyes(_value) != null && _app.mode.get_shop_organ_companyes(_value)[_index].Count != 0) {
					_shop_control = new List<System.Windows.Controls.Control>();
					Dictionary<int, mode_controller.mode_shop_company>[] organ_companies = _app.mode.get_shop_organ_companyes(_value);

					int rows = 0;
					int cols = _app.mode.shop_organ_companyes_col;
					// Row count is the ceiling of count divided by `cols`. For example, 7
					// companies in 3 columns gives 7 / 3 + 1 = 3 rows.
					if (organ_companies[_index].Count % cols == 0) rows = organ_companies[_index].Count / cols; else rows = organ_companies[_index].Count / cols + 1;
					while (_grid_shop.ColumnDefinitions.Count < cols) _grid_shop.ColumnDefinitions.Add(new ColumnDefinition());

					Style tstyle = (Style)this.FindResource("style_checkbox_small");

					// A null set means no company was saved as selected, so every box starts
					// unchecked.
					SortedSet<int> selected = _app.states.profiles.current.shop_selected[_index];
					mode_controller.mode_shop_company[] company_items = organ_companies[_index].Values.ToArray();
					// Sorting by name with `CompareStrings` fixes one order for both the checkbox
					// grid and the company panels.
					company_items = company_items.OrderBy<mode_controller.mode_shop_company, string>((mode_controller.mode_shop_company item) => item.get_name(), new CompareStrings()).ToArray();


					int k = 0, j = 0;
					// Fills the grid row by row, with `j` running over all companies and `p` as
					// the column. With 7 companies and 3 columns, row 2 holds only company 6, in
					// column 0.
					for (; k < rows && j < company_items.Length; k++) {
						_grid_shop.RowDefinitions.Add(new RowDefinition());

						for (int p = 0; j < company_items.Length && p < cols; p++, j++) {

							CheckBox item = new CheckBox();
							item.Style = tstyle;
							item.Tag = company_items[j].get_identifier();
							item.Content = company_items[j].get_name();
							item.HorizontalAlignment = HorizontalAlignment.Stretch;

							item.FontSize = 18.0;
							item.Margin = new Thickness(item.Margin.Left, item.Margin.Top, item.Margin.Right + 10.0, item.Margin.Bottom);

							item.Checked += on_check_company;
							item.Unchecked += on_check_company;
							item.IsChecked = selected != null && selected.Contains(company_items[j].get_identifier());

							_shop_control.Add(item);
							_grid_shop.Children.Add(item);
							Grid.SetRow(item, k);
							Grid.SetColumn(item, p);
						}
					}


					Style lstyle = (Style)this.FindResource("style_label");
					// Each item type gets one auto-height row, with its icon in column 0 and a " -
					// name" label in column 1.
					_legenda.Children.Clear();

					mode_controller.mode_shop_item_type[] item_types = _app.mode.get_shop_item_types();
					if (item_types != null) {
						int ind = 0;
						foreach (mode_controller.mode_shop_item_type type in item_types) {
							RowDefinition r_item = new RowDefinition();
							r_item.Height = new GridLength(0.0, GridUnitType.Auto);
							_legenda.RowDefinitions.Add(r_item);


							Image l_image = new Image();
							l_image.Source = type.get_icon();
							l_image.Margin = new Thickness(10.0, 0, 2, 2);
							l_image.Height = double.NaN;
							l_image.Width = double.NaN;
							l_image.MaxWidth = 24;
							l_image.MinHeight = 24;
							_legenda.Children.Add(l_image);
							Grid.SetRow(l_image, ind);
							Grid.SetColumn(l_image, 0);


							System.Windows.Controls.Label l_text = new System.Windows.Controls.Label();
							l_text.Content = " - " + type.get_name();
							l_text.Margin = new Thickness(0, 0, 0, 2);
							l_text.Style = lstyle;
							l_text.FontSize = 12.0;
							l_text.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Black);
							_legenda.Children.Add(l_text);
							Grid.SetRow(l_text, ind);
							Grid.SetColumn(l_text, 1);


							ind++;
						}
					}



					// Panels are created in the same sorted order. The panel `Tag` holds the
					// company id, which the recommendation click uses to filter panels. The logo
					// `Tag` holds the same id for the about view.
					for (int i = 0; i < company_items.Length; i++) { //цикл для создания фирмы
						c_shop_company_items child = new c_shop_company_items();
						child.company = company_items[i];
						child.culture = culture;
						child.Tag = company_items[i].get_identifier();
						child._logo._image.Click += _button_about_Click;
						child._logo._image.Tag = company_items[i].get_identifier();// таг это идентификатор фирмы 

						_items.Children.Add(child);
						// Every item checkbox in the panel feeds `_checked_items` through
						// `on_check_item`.
						foreach (var elem in child._stack.Children) {
							(elem as c_shop_item)._check.Checked += on_check_item;
							(elem as c_shop_item)._check.Unchecked += on_check_item;
						}
					}
					// With a shop present, the add and recommendation flow replaces the accept
					// button.
					_button_accept.Visibility = Visibility.Collapsed;

				} else { //нет магазина вообще
					_panel_button_recomendation.Visibility = Visibility.Collapsed;
				}
			} else {
				//выключим панель рекомендаций
				_panel_button_recomendation.Visibility = Visibility.Collapsed;
			}
			// Runs on both paths, so with no shop the button stays disabled unless the counter is
			// already above zero.
			_button_recomendation.IsEnabled = !(_checked_companies == 0);
			update_state();
		}
		/// <summary>
		/// Raised only on a real state change, so setting an already-checked box to true leaves the
		/// count unchanged.
		/// </summary>
		private void on_check_company(object sender, RoutedEventArgs e) {
			CheckBox check = sender as CheckBox;
			if (check.IsChecked.Value) _checked_companies++; else _checked_companies--;
			_button_recomendation.IsEnabled = !(_checked_companies == 0);
		}
		private void on_check_item (object sender, RoutedEventArgs e) {
			CheckBox check = sender as CheckBox;
			if (check.IsChecked.Value) _checked_items++; else _checked_items--;
			_button_add.IsEnabled = !(_checked_items == 0);
		}
		#endregion
		#region вызов веб-сайта
		/// <summary>
		/// Opens the link's URI through the shell, which hands it to the system's default handler.
		/// </summary>
		private void LinkedLabelClicked(Object sender, System.EventArgs e) {
			if (((Hyperlink)sender).NavigateUri != null) System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(((Hyperlink)sender).NavigateUri.ToString()) { UseShellExecute = true });
		}
		#endregion
		#region рекомендации и магазин
		/// <summary>
		/// Collects the ids of all checked company boxes into a fresh set.
		/// </summary>
		private void _button_recomendation_Click(object sender, RoutedEventArgs e) {
			SortedSet<int> select = new SortedSet<int>();
			foreach (CheckBox check in _shop_control) {
				if (check.Tag != null && check.IsChecked.Value) select.Add((int)check.Tag);
			}
			// Replaces the profile's saved selection for this index and saves the profiles.
			_app.states.profiles.current.shop_selected[_index] = select;
			_app.states.profiles.save(true);

			// Recounts checked items over only the panels being shown, so `_button_add` reflects
			// the visible selection.
			_checked_items = 0;
			foreach (c_shop_company_items child in _items.Children) {
				if (select.Contains((int)child.Tag)) {
					child.Visibility = Visibility.Visible;

					foreach (var elem in child._stack.Children) {
						if ((elem as c_shop_item)._check.IsChecked.Value) _checked_items++;
					}
				} else child.Visibility = Visibility.Collapsed;

			}
			// With nothing selected, the view stays as it is; otherwise `_shop` flips and the
			// panels swap.
			if (select.Count != 0) { 
				_shop = !_shop;
				update_state();
			}
			_button_add.IsEnabled = !(_checked_items == 0);
		}
		/// <summary>
		/// Checking each box raises `Checked` for the ones not yet checked, which updates
		/// `_checked_companies` and the recommendation button.
		/// </summary>
		private void _button_recomendation_check_Click(object sender, RoutedEventArgs e) {
			foreach (CheckBox check in _shop_control) {
				check.IsChecked = true;
			}
		}
		#endregion
		#region добавление и возвращение
		/// <summary>
		/// For each shown panel, passes every checked item id to `shop_add` with this `_index` and
		/// the panel's company id, then asks the main window to refresh its shop view.
		/// </summary>
		private void _button_add_Click(object sender, RoutedEventArgs e) {
			int index = 0;
			foreach (c_shop_company_items child in _items.Children) {
				if (child.IsVisible) {
					SortedSet<int> checked_element = child.get_check();
					foreach (int id in checked_element) _app.states.shop_add(_index, child.company.get_identifier(), id);
				}
				index++;
			}
			_app.main_window.update_shop();
		}
		#endregion
		#region о фирме
		/// <summary>
		/// Takes the company id from the clicked logo's `Tag`, looks it up in this index's
		/// dictionary and fills the about panel.
		/// </summary>
		private void _button_about_Click(object sender, RoutedEventArgs e) {
			Dictionary<int, mode_controller.mode_shop_company>[] organs = _app.mode.get_shop_organ_companyes(_value);
			Control raw_item = (System.Windows.Controls.Control)sender;
			int company_id = (int)raw_item.Tag;

			mode_controller.mode_shop_company company = organs[_index][company_id];

			_info_company.Visibility = Visibility.Visible;
			// Removing the handler before adding it keeps exactly one subscription however often
			// the panel opens.
			_about_company._button_close.Click -= _button_about_close_Click;
			_about_company._button_close.Click += _button_about_close_Click;

			_about_company.image = company.get_logo();
			
			_about_company.header = company.get_name();
			_about_company.www = company.get_web();
			_about_company.text = company.get_desc();

		}
		private void _button_about_close_Click(object sender, RoutedEventArgs e) {
			_info_company.Visibility = Visibility.Collapsed;
		}
		#endregion
		#region все
		/// <summary>
		/// `set_check(true)` is applied only to panels currently visible, that is, the companies
		/// chosen through the recommendation button.
		/// </summary>
		private void _button_check_all_Click(object sender, RoutedEventArgs e) {
			foreach (c_shop_company_items child in _items.Children) {
				if (child.IsVisible) child.set_check(true);
			}
		}
		#endregion

		/// <summary>
		/// Orders names whose first letter is in the Cyrillic а–я or А–Я ranges before all other
		/// names. When both start that way, they compare case-insensitively with the current
		/// culture. For example, "Яблоко" sorts before "Apple". All other pairs, and any pair with
		/// an empty string, compare case-insensitively under the ru-RU culture.
		/// </summary>
		public class CompareStrings : IComparer<string> {
			protected System.Globalization.CultureInfo culture;
			
			public int Compare(string s1, string s2) {
				//Russian letters
				if (s1.Length != 0 && s2.Length != 0) {
					char c1 = s1[0], c2 = s2[0];

					if ((c1 >= 'а' && c1 <= 'я') || (c1 >= 'А' && c1 <= 'Я')) { 
						if ((c2 >= 'а' && c2 <= 'я') || (c2 >= 'А' && c2 <= 'Я')) return String.Compare(s1, s2, true);
						else return -1;
					} else if ((c2 >= 'а' && c2 <= 'я') || (c2 >= 'А' && c2 <= 'Я')) return 1;
				}
				return String.Compare(s1, s2, true, culture);
			}
			public CompareStrings() { culture = new System.Globalization.CultureInfo("ru-Ru"); }
		}

	}
}
