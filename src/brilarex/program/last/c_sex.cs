/*
 * A fixed set of three shared values standing for man, woman or both; the protected constructor
 * keeps outside code from making more, so values can be compared by reference or through the is_
 * properties.
 */
namespace brilarex.program.last
{
	#region c_sex
	public class c_sex
    {
		public static readonly c_sex cv_man = new c_sex(e_code.man);
		public static readonly c_sex cv_woman = new c_sex(e_code.woman);
		public static readonly c_sex cv_all = new c_sex(e_code.all);

		protected enum e_code {man, woman, all}
		protected c_sex.e_code _code;

        protected c_sex(c_sex.e_code code)
        {
			_code = code;
		}
		public bool is_man
		{
			get { return _code == e_code.man; }
		}
		public bool is_woman
		{
			get { return _code == e_code.woman; }
		}
		public bool is_all
		{
			get { return _code == e_code.all; }
		}
		public bool is_for_man
		{
		  // True for cv_man and cv_all alike, so a filter for men also accepts entries marked for
		  // both.
		  get { return _code == e_code.man || _code == e_code.all; }
		}
		public bool is_for_woman
		{
		  get { return _code == e_code.woman || _code == e_code.all; }
		} 
	}
	#endregion
}
