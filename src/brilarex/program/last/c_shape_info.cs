/*
 * An immutable record of four values given to the constructor and read back through get-only
 * properties; nothing is checked, so null strings pass through unchanged.
 */
namespace brilarex.program.last
{
	#region c_shape_info
	public class c_shape_info
    {
        private int _shape_tag;
		private int _score_semafore;
		private string _text_result_single;
		private string _text_id_result_top;

        public int shape_tag
        {
        	get	{ return _shape_tag; }
        }
        public int score_semafore
        {
        	get { return _score_semafore; }
        }
        public string text_result_single
        {
        	get { return _text_result_single; }
        }
        public string text_id_result_top
        {
        	get { return _text_id_result_top; }
        }

		/// <summary>
		/// Stores each argument as given; no property has a setter, so the values never change
		/// after this.
		/// </summary>
		public c_shape_info(int shape_tag, int score_semafore, string text_result_single, string text_id_result_top)
        {
            _shape_tag = shape_tag;
			_score_semafore = score_semafore;
			_text_result_single = text_result_single;
			_text_id_result_top = text_id_result_top;
        }
    }
	#endregion
}
