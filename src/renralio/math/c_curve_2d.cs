/*
 * Growable list of 2D points with append, clear and read-only indexing.
 */
using System.Collections.Generic;

namespace renralio.math
{
    public class c_curve_2d
    {
        /// <summary>
        /// Starts empty. The indexer throws for any index outside 0 to count - 1.
        /// </summary>
        protected List<s_vector_2d> _data = new List<s_vector_2d>();

        public int count
        {
            get { return _data.Count; }
        }

        public s_vector_2d this[int index]
        {
            get { return _data[index]; }
        }

        public void clear()
        {
            _data.Clear();
        }

        public void append(s_vector_2d value)
        {
            _data.Add(value);
        }
    }
}
