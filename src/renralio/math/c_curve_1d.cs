/*
 * Growable sequence of doubles that can only be appended to and read by index.
 */
using System.Collections.Generic;

namespace renralio.math
{
    public class c_curve_1d
    {
        protected List<double> _data;

        /// <summary>
        /// capacity only reserves storage; count starts at 0.
        /// </summary>
        public c_curve_1d(int capacity)
        {
            _data = new List<double>(capacity);
        }

        public int count
        {
            get { return _data.Count; }
        }

        public double this[int index]
        {
            get { return _data[index]; }
        }

        public void append(double value)
        {
            _data.Add(value);
        }
    }
}
