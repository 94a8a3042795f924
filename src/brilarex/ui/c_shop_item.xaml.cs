/*
 * Row control whose _check and _image are filled in by c_shop_company_items.
 */
using System.Windows.Controls;

namespace brilarex.ui
{
    public partial class c_shop_item : UserControl
    {
        public c_shop_item()
        {
            InitializeComponent();
        }
    }
}
