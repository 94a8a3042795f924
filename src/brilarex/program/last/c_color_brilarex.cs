/*
 * Models a closed set of six colors as class instances, each holding one code from 0 to 5, and
 * converts integer codes from c_color_fennevan_1 and c_color_fennevan_2 into them. Equals, the ==
 * and != operators and GetHashCode all look only at the code. A value built by from therefore
 * matches the shared static instance with the same code, even though it is a different object.
 */
namespace brilarex.program.last
{
    public class c_color_brilarex
    {
        protected enum e_code
        {
            /// <summary>
            /// The codes are contiguous from yellow at 0 to red at 5, and the range test in both
            /// from methods relies on yellow and red being the two ends.
            /// </summary>
            yellow = 0,
            green = 1,
            blue = 2,
            pink = 3,
            brown = 4,
            red = 5
        }

        public static readonly c_color_brilarex cv_yellow = new c_color_brilarex(e_code.yellow);
        public static readonly c_color_brilarex cv_green = new c_color_brilarex(e_code.green);
        public static readonly c_color_brilarex cv_blue = new c_color_brilarex(e_code.blue);
        public static readonly c_color_brilarex cv_pink = new c_color_brilarex(e_code.pink);
        public static readonly c_color_brilarex cv_brown = new c_color_brilarex(e_code.brown);
        public static readonly c_color_brilarex cv_red = new c_color_brilarex(e_code.red);

        protected e_code _code;

        /// <summary>
        /// Protected, so outside code gets instances only from the static fields or from from.
        /// </summary>
        protected c_color_brilarex(e_code code)
        {
            _code = code;
        }

        /// <summary>
        /// Returns a new instance, not the matching static one, or null when the code lies outside
        /// 0..5. For example, 3 gives a pink-coded instance, while 6 or -1 gives null.
        /// </summary>
        public static c_color_brilarex from(c_color_fennevan_1 code)
        {
            if (code.code >= (int)e_code.yellow && code.code <= (int)e_code.red)
                return new c_color_brilarex((e_code)code.code);
            else
                return null;
        }
        public static c_color_brilarex from(c_color_fennevan_2 code)
        {
            if (code.code >= (int)e_code.yellow && code.code <= (int)e_code.red)
                return new c_color_brilarex((e_code)code.code);
            else
                return null;
        }

        public override bool Equals(object obj)
        {
            if (System.Object.ReferenceEquals(obj, this))
                return true;
            else
                if (obj is c_color_brilarex)
                {
                    return _code == ((c_color_brilarex)obj)._code;
                }
                else
                    return false;
        }
        public bool Equals(c_color_brilarex obj)
        {
            if (this == obj)
                return true;
            else
                return (object)obj != null && _code == obj._code;
        }
        /// <summary>
        /// Two nulls are equal and one null is unequal; otherwise the codes decide.
        /// </summary>
        public static bool operator ==(c_color_brilarex a, c_color_brilarex b)
        {
            if (System.Object.ReferenceEquals(a, b))
                return true;
            if (((object)a == null) || ((object)b == null))
                return false;
            return a._code == b._code;
        }
        public static bool operator !=(c_color_brilarex a, c_color_brilarex b)
        {
            if (System.Object.ReferenceEquals(a, b))
                return false;
            if (((object)a == null) || ((object)b == null))
                return true;

            return !(a._code == b._code);
        }

        public override int GetHashCode()
        {
            return (int)_code;
        }

        public int code
        {
            get
            {
                return (int)_code;
            }
        }
    }
}
