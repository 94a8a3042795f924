/*
 * Computes body mass index from a weight in kilograms and a height in centimetres typed on the
 * page, and shows the value with one of four bands. On success it writes both texts back to the
 * current profile and saves the profile list. Activation prefills the fields from the current
 * profile and clears the earlier output.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using renralio.ui;
using renralio.localization;
using brilarex.program;

namespace brilarex.ui
{
    public partial class c_page_imt : UserControl, i_page, i_localization
    {
        protected readonly c_app _app = c_app.application;
        protected object _tag = null;
        protected i_culture _culture = null;

        public c_page_imt()
        {
            InitializeComponent();
        }

        public c_page_navigation on_redirect(i_page_param param)
        {
            return null;
        }

        // вес и рост из профиля, если он выбран
        public void on_activate(i_page_param param)
        {
            c_profile profile = _app.states.profiles.current;
            _weight.Text = profile != null ? profile.weight : string.Empty;
            _length.Text = profile != null ? profile.length : string.Empty;
            _text_invalid.Visibility = Visibility.Collapsed;
            _value.Content = string.Empty;
            _band.Content = string.Empty;
        }

        public void on_deactivate()
        {
        }

        public object tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        public void localization(i_culture culture)
        {
            // A null culture keeps the previous one.
            if (culture != null) _culture = culture;
        }

        // ИМТ = вес (кг) / рост (м)^2
        private void on_button_calc_click(object sender, RoutedEventArgs e)
        {
            double weight, length;
            // A comma is read as the decimal point and parsing uses the invariant culture, so
            // "72,5" and "72.5" both give 72.5. A non-number, zero or a negative value shows the
            // invalid message and clears the output.
            if (!double.TryParse(_weight.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out weight) || weight <= 0 ||
                !double.TryParse(_length.Text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out length) || length <= 0)
            {
                _text_invalid.Visibility = Visibility.Visible;
                _value.Content = string.Empty;
                _band.Content = string.Empty;
                return;
            }
            _text_invalid.Visibility = Visibility.Collapsed;

            // Height is in centimetres: 70 kg and 175 cm give 70 / (1.75 * 1.75) ≈ 22.9.
            double imt = weight / (length / 100 * length / 100);
            _value.Content = imt.ToString("F1");
            // The bands have exclusive upper limits of 18.5, 25 and 30, so 22.9 falls in band 2
            // and exactly 25.0 falls in band 3.
            if (imt < 18.5) _band.Content = _culture.localize_uid("imt_band_1");
            else if (imt < 25) _band.Content = _culture.localize_uid("imt_band_2");
            else if (imt < 30) _band.Content = _culture.localize_uid("imt_band_3");
            else _band.Content = _culture.localize_uid("imt_band_4");

            c_profile profile = _app.states.profiles.current;
            if (profile != null)
            {
                // The texts are stored as typed, not as the parsed numbers, so a comma entry stays
                // "72,5" in the profile.
                profile.weight = _weight.Text;
                profile.length = _length.Text;
                _app.states.profiles.save(true);
            }
        }
    }
}
