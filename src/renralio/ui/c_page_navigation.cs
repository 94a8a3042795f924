/*
 * Holds a page together with its parameter object; both are set once in the constructor and
 * exposed only through read-only properties.
 */
namespace renralio.ui
{
    public class c_page_navigation
    {
        protected i_page _page;
        protected i_page_param _param;

        public i_page page
        {
            get { return _page; }
        }

        public i_page_param param
        {
            get { return _param; }
        }

        public c_page_navigation(i_page page, i_page_param param)
        {
            _page = page;
            _param = param;
        }
    }
}
