/*
 * A mode value that can only be one of two shared instances, averaged or separate, since the
 * private constructor blocks any other instance.
 */
namespace brilarex.program.last
{
    public class    c_analize_mode
        {
        protected enum  e_mode
            {
            avg         = 1,
            separate    = 2
            }
        
        /// <summary>
        /// Set once in the constructor and never changed, so each instance keeps the mode it was
        /// created with.
        /// </summary>
        protected e_mode                _mode;
        
        public  static readonly c_analize_mode       cv_avg =        new c_analize_mode(e_mode.avg);
        
        public static readonly c_analize_mode        cv_separate =   new c_analize_mode(e_mode.separate);
        
        public                              bool         is_avg          {       get { return _mode == e_mode.avg; }                 }
        
        public                              bool         is_separate     {       get { return _mode == e_mode.separate; }            }
            
        /// <summary>
        /// Private, so cv_avg and cv_separate are the only instances, and callers can compare them
        /// by reference or through is_avg and is_separate.
        /// </summary>
        private                             c_analize_mode(e_mode mode) { _mode = mode; }
        }
}
