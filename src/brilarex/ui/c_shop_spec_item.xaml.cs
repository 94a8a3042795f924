/*
 * Fills one specification row: a picture, a name, a text and two values, each painted in its own
 * colour. The second value is shown only when enr is set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace brilarex.ui
{
    public partial class c_shop_spec_item : UserControl
    {
        public c_shop_spec_item()
        {
            InitializeComponent();
        }

        // орган спецификации: значения результата (val2 - ресурсы, только при enr), ниже - его товары (items)
        public void set_header_values(int index, BitmapImage image, string name, string text, string val1, string val2, Color col1, Color col2, bool enr)
        {
            _image.Source = image;
            _name.Content = name;
            _text.Text = text;
            _value1.Content = val1;
            _value1.Foreground = new SolidColorBrush(col1);
            _value2.Content = val2;
            _value2.Foreground = new SolidColorBrush(col2);
            // Collapsed also removes the second value's layout space.
            _value2.Visibility = enr ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
