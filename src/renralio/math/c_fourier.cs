using System;

namespace renralio.math
{
    public static class c_fourier
    {
        /// <summary>
        /// Amplitude spectrum of the first points samples of signal (points is a power of two;
        /// missing samples count as zero): element k is the magnitude of bin k, not divided by points.
        /// The name and flag arguments of the callers are not used by this transform.
        /// </summary>
        public static c_curve_1d analisys(c_curve_1d signal, string name, int points, bool flag)
        {
            double[] re = new double[points];
            double[] im = new double[points];
            for (int i = 0, n = Math.Min(points, signal.count); i < n; i++)
                re[i] = signal[i];

            // Bit-reversal permutation, done in place. With 8 points, 1 (001) swaps with 4 (100)
            // and 3 (011) with 6 (110). The i < j test swaps each pair only once.
            for (int i = 1, j = 0; i < points; i++)
            {
                int bit = points >> 1;
                for (; (j & bit) != 0; bit >>= 1)
                    j ^= bit;
                j |= bit;
                if (i < j)
                {
                    double t = re[i]; re[i] = re[j]; re[j] = t;
                }
            }

            // Butterfly stages of width 2, 4, and so on up to points. The negative angle makes
            // this the forward transform.
            for (int len = 2; len <= points; len <<= 1)
            {
                double angle = -2 * Math.PI / len;
                for (int k = 0; k < len / 2; k++)
                {
                    double wr = Math.Cos(angle * k), wi = Math.Sin(angle * k);
                    for (int i = k; i < points; i += len)
                    {
                        int j = i + len / 2;
                        double tr = re[j] * wr - im[j] * wi;
                        double ti = re[j] * wi + im[j] * wr;
                        re[j] = re[i] - tr; im[j] = im[i] - ti;
                        re[i] += tr; im[i] += ti;
                    }
                }
            }

            c_curve_1d result = new c_curve_1d(points);
            for (int i = 0; i < points; i++)
                result.append(Math.Sqrt(re[i] * re[i] + im[i] * im[i]));
            return result;
        }
    }
}
