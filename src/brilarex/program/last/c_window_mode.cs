/*
 * Closed set of two window modes, built like c_type_delta: a private constructor, two static
 * instances and one is_ test per mode. The c_utils default uses cv_dispersion.
 */
namespace brilarex.program.last
{
    public class c_window_mode
    {
        protected enum e_mode
        {
            dispersion = 1,
            middle = 2
        }

        public static readonly c_window_mode cv_dispersion = new c_window_mode(e_mode.dispersion);
        public static readonly c_window_mode cv_middle = new c_window_mode(e_mode.middle);

        protected e_mode _mode;

        private c_window_mode(e_mode mode)
        {
            _mode = mode;
        }

        public bool is_dispersion
        {
            get { return _mode == e_mode.dispersion; }
        }

        public bool is_middle
        {
            get { return _mode == e_mode.middle; }
        }
    }
}
