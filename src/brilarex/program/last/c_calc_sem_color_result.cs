/*
 * Holds three integers, colour, tag and value, that cannot be changed after construction because
 * only read-only properties expose them.
 */
using System.Windows;

namespace brilarex.program.last
{
    public class c_calc_sem_color_result
        {
        private                int         _clr;
        
        public                      int         clr         {       get { return _clr; }        }
        
        private                int         _tag;
        
        public                      int         tag         {       get { return _tag; }        }
        
        private                int         _val;
        
        public                      int         val         {       get { return _val; }        }
        
        /// <summary>
        /// The parameterless form gives a result with all three values at zero.
        /// </summary>
        public                                  c_calc_sem_color_result()
            {
            _clr = 0;
            _tag = 0;
            _val = 0;
            }
            
        /// <summary>
        /// Stores the arguments as given, with no range checks.
        /// </summary>
        public                                  c_calc_sem_color_result(int   clr, int tag, int val)
            {
            _clr = clr;
            _tag = tag;
            _val = val;
            }
            
        }
}
