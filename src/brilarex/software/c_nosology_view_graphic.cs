/*
 * Read-only record of tag, uid, code and header, with name the only settable member. header
 * defaults to false, and enable is its inverse, so header rows report as not enabled.
 */
namespace brilarex.software
{
    public class c_nosology_view_graphic
    {
        protected object _tag;
        protected string _name, _uid;
        protected int _code;
        protected bool _header;

        public object tag
        {
            get { return _tag; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string uid
        {
            get { return _uid; }
        }

        public int code
        {
            get { return _code; }
        }

        public bool header
        {
            get { return _header; }
        }

        /// <summary>
        /// Computed from _header on every read, so it can never disagree with header.
        /// </summary>
        public bool enable
        {
            get { return !_header; }
        }

        public c_nosology_view_graphic(object tag, string uid, string name, int code, bool header = false)
        {
            _tag = tag;
            _name = name;
            _uid = uid;
            _code = code;
            _header = header;
        }
    }
}
