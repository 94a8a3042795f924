using System.Windows.Controls;

namespace brilarex.ui
{
    // кнопка логотипа фирмы в c_shop_company_items (_logo._image)
    public partial class c_shop_company_logo : UserControl
    {
        /// <summary>
        /// Its _picture and _name are filled by c_shop_company_items when a company is set.
        /// </summary>
        public c_shop_company_logo()
        {
            InitializeComponent();
        }
    }
}
