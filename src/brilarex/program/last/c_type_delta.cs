/*
 * Closed set of five delta kinds. The private constructor means the five static instances are the
 * only ones, so they can be compared by reference, and each is_ property tests for one kind.
 */
namespace brilarex.program.last
{
    public class c_type_delta
    {
        protected enum e_type
        {
            absolute,
            relative,
            abshall,
            relhall,
            window
        }

        private e_type _type;

        /// <summary>
        /// c_utils picks cv_relhall for its default mode. Each instance wraps a distinct e_type, so
        /// exactly one is_ property is true for each.
        /// </summary>
        public static readonly c_type_delta cv_absolute = new c_type_delta(e_type.absolute);
        public static readonly c_type_delta cv_relative = new c_type_delta(e_type.relative);
        public static readonly c_type_delta cv_abshall  = new c_type_delta(e_type.abshall);
        public static readonly c_type_delta cv_relhall  = new c_type_delta(e_type.relhall);
        public static readonly c_type_delta cv_window   = new c_type_delta(e_type.window);

        private c_type_delta(e_type type)
        {
            _type = type;
        }

        public bool is_absolute
        {
            get { return _type == e_type.absolute; }
        }

        public bool is_relative
        {
            get { return _type == e_type.relative; }
        }

        public bool is_abshall
        {
            get { return _type == e_type.abshall; }
        }

        public bool is_relhall
        {
            get { return _type == e_type.relhall; }
        }

        public bool is_window
        {
            get { return _type == e_type.window; }
        }
    }
}
