/*
 * Two plain data classes. c_weight carries mutable delta, coeff and mem values. c_weight_bound is
 * a fixed set of five thresholds and five matching weights, set only by its constructor and read
 * through getters.
 */
namespace brilarex.program.last
{
    public class c_weight
    {
        private double _delta;
        private double _coeff;
        private double _mem;

        /// <summary>
        /// Zeros delta and coeff; mem is not assigned, so it keeps the field default of 0.
        /// </summary>
        public c_weight()
        {
            _delta = 0;
            _coeff = 0;
        }

        public c_weight(double delta, double coeff)
        {
            _delta = delta;
            _coeff = coeff;
        }

        public double delta
        {
            get { return _delta; }
            set { _delta = value; }
        }

        public double mem
        {
            get { return _mem; }
            set { _mem = value; }
        }

        public double coeff
        {
            get { return _coeff; }
            set { _coeff = value; }
        }
    }

    public class c_weight_bound
    {
        private double _green;
        private double _yellow;
        private double _pink;
        private double _red;
        private double _maroon;
        private double _green_w;
        private double _yellow_w;
        private double _pink_w;
        private double _red_w;
        private double _maroon_w;

        /// <summary>
        /// The five threshold values come first, then the five _w values in the same colour order.
        /// The c_utils default gives green 3 through maroon 100 and green_w 2 through maroon_w 6.
        /// </summary>
        public c_weight_bound(double green, double yellow, double pink, double red, double maroon,
            double green_w, double yellow_w, double pink_w, double red_w, double maroon_w)
        {
            _green = green;
            _yellow = yellow;
            _pink = pink;
            _red = red;
            _maroon = maroon;
            _green_w = green_w;
            _yellow_w = yellow_w;
            _pink_w = pink_w;
            _red_w = red_w;
            _maroon_w = maroon_w;
        }

        public double green
        {
            get { return _green; }
        }

        public double yellow
        {
            get { return _yellow; }
        }

        public double pink
        {
            get { return _pink; }
        }

        public double red
        {
            get { return _red; }
        }

        public double maroon
        {
            get { return _maroon; }
        }

        public double green_w
        {
            get { return _green_w; }
        }

        public double yellow_w
        {
            get { return _yellow_w; }
        }

        public double pink_w
        {
            get { return _pink_w; }
        }

        public double red_w
        {
            get { return _red_w; }
        }

        public double maroon_w
        {
            get { return _maroon_w; }
        }
    }
}
