/*
 * Pairs two c_single_result values, human and energy, stored as given by the constructor and
 * exposed read-only.
 */
namespace brilarex.software
{
    public class c_nosology_result
    {
        protected c_single_result _human;
        protected c_single_result _energy;

        public c_single_result human
        {
            get { return _human; }
        }

        public c_single_result energy
        {
            get { return _energy; }
        }

        public c_nosology_result(c_single_result human, c_single_result energy)
        {
            _human = human;
            _energy = energy;
        }
    }
}
