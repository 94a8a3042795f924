/*
 * Read-only record of a uid, a code and a header flag; header is false when the argument is
 * omitted.
 */
namespace brilarex.software
{
    public class c_nosology_view_compare
    {
        protected string _uid;
        protected int _code;
        protected bool _header;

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
        
        public c_nosology_view_compare(string uid, int code, bool header = false)
        {
            _uid = uid;
            _code = code;
            _header = header;
        }
    }
}
