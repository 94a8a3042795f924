/*
 * Displays a company's image, heading, website and description. Each property reads and writes its
 * XAML element directly and keeps no state of its own.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace brilarex.ui
{
    public partial class c_shop_company_info : UserControl
    {
        public ImageSource image { get { return _image.Source; } set { _image.Source = value; } }
        public string header { get { return _header.Text; } set { _header.Text = value; } }
        public string www { get { return _www.Text; } set { _www.Text = value; } }
        public string text { get { return _text.Text; } set { _text.Text = value; } }

        public c_shop_company_info()
        {
            InitializeComponent();
        }
    }
}
