/*
 * Holds a two-dimensional integer table together with two colour arrays that have one slot per row
 * of the table.
 */
namespace brilarex.program.last
{
    public class c_client_data_set
        {
        protected int[,]            _data;
        
        private c_color_fennevan_1[]   _colors1;
        
        private c_color_fennevan_2[]   _colors2;
        
        public                              c_color_fennevan_1[]       colors1     {       get { return _colors1; }                }
        
        public                              c_color_fennevan_2[]       colors2     {       get { return _colors2; }                }
        
        public                              int[,]                  data        {       get { return _data; }                   }

        /// <summary>
        /// sizeN sets both the row count of data and the length of colors1 and colors2. Passing -1
        /// for either size makes the array creation throw OverflowException.
        /// </summary>
        public                                                      c_client_data_set(int sizeN, int sizeM)
            {
            _data       = new int[     sizeN,       sizeM];
            _colors1    = new c_color_fennevan_1[  sizeN];
            _colors2    = new c_color_fennevan_2[  sizeN];
            }
        /// <summary>
        /// Builds zero-length arrays rather than nulls, so the three properties never return null
        /// on an empty set.
        /// </summary>
        public                                                      c_client_data_set()
            {
            _data       = new int[     0,       0];
            _colors1    = new c_color_fennevan_1[  0];
            _colors2    = new c_color_fennevan_2[  0];
            }
        
        }
}
