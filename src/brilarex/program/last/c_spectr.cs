/*
 * Turns 65536 raw samples into an amplitude spectrum up to cv_high_freq and then derives
 * step-to-step change values from it. The constructor fixes the frequency step and point count
 * from c_pribor. LoadData must run next, because it allocates and fills _data and _freq, which
 * both delta methods read. LoadData uses the in-place transform in this class when prop.fft is 1
 * and a renralio.math routine otherwise, and can write the samples and the result to text files.
 * CalculateDelts and CalculateDeltsNew build one c_weight per point and, in the hall modes,
 * replace deltas with 0 or 1 marks.
 */
using System;

using brilarex.ui;

namespace brilarex.program.last
{
    public class c_spectr
    {
        /// <summary>
        /// Number of spectrum points kept; 1001 with the current c_pribor values.
        /// </summary>
        protected int _points;
        protected double _delta;
        /// <summary>
        /// Amplitude per point; null until LoadData runs, so calling a delta method first throws.
        /// </summary>
        protected double[] _data;
        protected double[] _freq;

        public c_spectr()
        {
            // Step = sampling rate / sample count = 6553.08 / 65536 ≈ 0.09999.
            _delta = c_pribor.cv_freq_sampling/c_pribor.cv_number_point;
            // Truncated number of steps up to cv_high_freq, plus one for frequency 0: (int)(100 /
            // 0.09999) + 1 = 1001.
            _points = (int)(c_pribor.cv_high_freq / _delta) + 1;           
        }

        /// <summary>
        /// Copies a into a renralio curve, runs c_fourier.analisys with length tnn and writes the
        /// first tnn values of the returned curve back over a.
        /// </summary>
        private void RealFastFourierTransformCorrect(double[] a, int tnn)
        {
            renralio.math.c_curve_1d curve = new renralio.math.c_curve_1d(a.Length);
            for(int i=0; i<a.Length; i++)
                curve.append(a[i]);
            curve = renralio.math.c_fourier.analisys(curve, "", tnn, false);
            for (int i = 0; i < tnn; i++)
                a[i] = curve[i];
        }

        /// <summary>
        /// Unscaled in-place transform of tnn real values, handled as tnn/2 complex pairs stored as
        /// real part then imaginary part. Afterwards a[2j] and a[2j+1] hold bin j for j from 1 to
        /// tnn/2 - 1, while a[0] holds bin 0 and a[1] holds bin tnn/2, both real.
        /// </summary>
        private void RealFastFourierTransform(double[] a, int tnn)
        {
            double k = 6.283185307179586 / tnn;

            double d2;
            double d3;
            double d4;
            double d5;

            double d12 = 0.5;
            double d14 = -.5;

            int k1;
            int k2;
            int k3;
            int k4;
            int k5;
            int k6;
            int k7;
            double k8;
            double k9;
            int k15;
            int k16;

            double t5;
            double t6;
            double t7;
            double t8;

            double q1;
            double q2;

            k7 = 1;
            k4 = tnn;
            k6 = tnn / 2;
            k3 = 1;
            k1 = 1;
            // Bit-reversal reordering: k3 tracks the reversed position of pair k2, and the swap
            // happens only when k3 > k2, so each pair moves once.
            while (k1 <= k6)
            {
                k2 = 2 * k1 - 1;
                if (k3 > k2)
                {
                    t7 = a[k3 - 1];
                    t8 = a[k3];
                    a[k3 - 1] = a[k2 - 1];
                    a[k3] = a[k2];
                    a[k2 - 1] = t7;
                    a[k2] = t8;
                }
                // Adds one to k3 in reversed bit order: clears the high set bits, then sets the
                // first clear one.
                k5 = k4 / 2;
                while ((k5 >= 2) && (k3 > k5))
                {
                    k3 = k3 - k5;
                    k5 = k5 / 2;
                }
                k3 = k3 + k5;
                k1 = k1 + 1;
            }

            k15 = 2;
            // k15 is the span of the current butterfly pass in array entries; it doubles each pass
            // until it reaches tnn.
            while (k4 > k15)
            {
                k16 = 2 * k15;
                t5 = 6.283185307179586 / (k7 * k15);
                // With d3 = -2 sin²(θ/2) and d4 = sin θ, the update at the end of the loop moves
                // (d2, t6), the cosine and sine of the twiddle angle, on by θ without calling Sin
                // for each step.
                d3 = -2 * Math.Pow(Math.Sin(0.5 * t5), 2);
                d4 = Math.Sin(t5);
                d2 = 1;
                t6 = 0;
                k1 = 1;
                while (k1 <= k15 / 2)
                {
                    k5 = 2 * k1 - 1;
                    k6 = 0;
                    while (k6 <= (int)((double)(k4 - k5) / (double)k16))
                    {
                        k2 = k5 + k6 * k16;
                        k3 = k2 + k15;
                        t7 = d2 * a[k3 - 1] - t6 * a[k3];
                        t8 = d2 * a[k3] + t6 * a[k3 - 1];
                        a[k3 - 1] = a[k2 - 1] - t7;
                        a[k3] = a[k2] - t8;
                        a[k2 - 1] = a[k2 - 1] + t7;
                        a[k2] = a[k2] + t8;
                        k6 = k6 + 1;
                    }
                    k9 = d2;
                    d2 = d2 * d3 - t6 * d4 + d2;
                    t6 = t6 * d3 + k9 * d4 + t6;
                    k1 = k1 + 1;
                }
                k15 = k16;
            }
            // Restarts the recurrence at angle 2π/tnn for the step that separates the real-input
            // spectrum; d2 and d5 begin as the cosine and sine of one step.
            d3 = -2 * Math.Pow(Math.Sin(0.5 * k), 2);
            d4 = Math.Sin(k);
            d2 = 1 + d3;
            d5 = d4;
            k2 = 2;
            // Combines a front pair k3/k4 with its mirror k5/k6 from the back; d14 = -0.5 gives
            // the forward direction.
            while (k2 <= tnn / 4)
            {
                k3 = k2 + k2 - 2;
                k4 = k3 + 1;
                k5 = tnn + 1 - k4;
                k6 = k5 + 1;
                q1 = d2;
                q2 = d5;
                t5 = d12 * (a[k3] + a[k5]);
                t6 = d12 * (a[k4] - a[k6]);
                t7 = -1 * d14 * (a[k4] + a[k6]);
                t8 = d14 * (a[k3] - a[k5]);
                a[k3] = t5 + q1 * t7 - q2 * t8;
                a[k4] = t6 + q1 * t8 + q2 * t7;
                a[k5] = t5 - q1 * t7 + q2 * t8;
                a[k6] = -1 * t6 + q1 * t8 + q2 * t7;
                k8 = d2;
                d2 = d2 * d3 - d5 * d4 + d2;
                d5 = d5 * d3 + k8 * d4 + d5;
                k2 = k2 + 1;
            }
            t5 = a[0];
            a[0] = t5 + a[1];
            a[1] = t5 - a[1];
        }

        #region GetShiftedDeltIdx
        /// <summary>
        /// Получение индексов дельт спекта, смещенных на shiftDelts относительно curIdx того же знака, что и pol
        /// Поиск среди дельт положительных
        /// curIdx последний индекс в массиве дельт
        /// </summary>
        /// <param name="delta"></param>
        /// <param name="curIdx"></param>
        /// <param name="shiftDelts"></param>
        /// <param name="pol"></param>
        /// <returns></returns>
        private int GetShiftedDeltIdx(c_weight[] delta, int curIdx, int shiftDelts, c_digit pol)
        {
            // Scans from curIdx + 1 to delta.Length - 2 and counts entries whose sign matches pol,
            // with zero counted as negative. It returns the index of the shiftDelts-th match, or 0
            // when too few are found or pol is neither sign. Example: signs +, -, +, + at indices
            // 3 to 6, curIdx 2, pol positive, shiftDelts 2 gives matches at 3 and 5, so 5.
            int result = 0;
            int cnt = 0;
            for (int i = curIdx + 1; i < delta.Length - 1; ++i)
            {
                if (pol.is_positive)
                {
                    if (delta[i].delta > 0)
                    {
                        cnt++;
                        if (cnt == shiftDelts)
                        {
                            result = i;
                            break;
                        }
                    }
                }
                else if (pol.is_negative)
                {
                    if (delta[i].delta <= 0)
                    {
                        cnt++;
                        if (cnt == shiftDelts)
                        {
                            result = i;
                            break;
                        }
                    }
                }
            }
            return result;
        }
        #endregion GetShiftedDeltIdx
        /// <summary>
        /// r[i] for i from 2 to _points - 2 describes the step from point i - 2 to i - 1. It is a
        /// plain difference in absolute and abshall modes and is divided by _data[i - 1] otherwise,
        /// while coeff always divides by _data[i - 2]. A zero in _data gives infinity or NaN, not
        /// an exception.
        /// </summary>
        public c_weight[] CalculateDeltsNew(i_mode mode, c_type_delta delta)
        {
            c_weight[] r = new c_weight[_points];
            r[0] = new c_weight(); r[1] = new c_weight(); r[_points - 1] = new c_weight();
            for (int i = 2; i < _points - 1; i++)
            {
                if (delta.is_absolute || delta.is_abshall)
                {
                    r[i] = new c_weight();
                    r[i].delta = _data[i - 1] - _data[i - 2];
                }
                else
                {
                    r[i] = new c_weight();
                    r[i].delta = (_data[i - 1] - _data[i - 2]) / _data[i - 1];
                }
                r[i].coeff = (_data[i - 1] - _data[i - 2]) / _data[i - 2];
            }
            double[] w = new double[r.Length];
            // Each point is compared with fav = (|a| + 2|b| + |c|) / 4 of itself and its two
            // neighbours and marked 1 when it lies outside ±hall_norm percent. Example: 1, 2, 3
            // give fav 2; hall_norm 20 gives bounds 1.6 and 2.4, so 2 is marked 0.
            if (delta.is_relhall || delta.is_abshall)
            {
                for (int i = 0; i < r.Length - 2; ++i) 
                {
                    double fav01 = (Math.Abs(r[i].delta) + Math.Abs(r[i + 1].delta)) / 2.0;
                    double fav12 = (Math.Abs(r[i + 1].delta) + Math.Abs(r[i + 2].delta)) / 2.0;
                    double fav = (fav01 + fav12) / 2.0;

                    double p1 = fav + fav * mode.hall_norm/100.0;
                    double m1 = fav - fav * mode.hall_norm/100.0;
                    if (Math.Abs(r[i+1].delta) > p1 || Math.Abs(r[i+1].delta) < m1)
                    {
                        w[i+1] = 1.0;
                    }
                    else
                    {
                        w[i+1] = 0.0;
                    }
                }
            }            
            // The raw delta moves to mem; outside the hall modes w stays all zero, so every delta
            // becomes 0.
            for (int i = 0; i < r.Length; i++)
            {
                r[i].mem = r[i].delta;
                r[i].delta = w[i];
            }
            return r;
        }

        /// <summary>
        /// Same first pass as CalculateDeltsNew, but mem is copied inside it, and outside the hall
        /// modes the deltas come back unchanged.
        /// </summary>
        public c_weight[] CalculateDelts(i_mode mode, c_type_delta delta)
        {
            c_weight[] r = new c_weight[_points];
            r[0] = new c_weight(); r[1] = new c_weight(); r[_points - 1] = new c_weight();
            for (int i = 2; i < _points - 1; i++)
            {
                if (delta.is_absolute || delta.is_abshall)
                {
                    r[i] = new c_weight();
                    r[i].delta = _data[i - 1] - _data[i - 2]; 
                }
                else
                {
                    r[i] = new c_weight();
                    r[i].delta = (_data[i - 1] - _data[i - 2]) / _data[i - 1];
                }
                r[i].coeff = (_data[i - 1] - _data[i - 2]) / _data[i - 2]; 
                r[i].mem = r[i].delta;
            }
            if (delta.is_relhall || delta.is_abshall)
            {
                // w starts as a copy of the deltas, so an entry never chosen below as idx_d1 keeps
                // its raw value instead of a mark.
                double[] w = Array.ConvertAll(r, x => x.delta);
                for (int i = 2; i < r.Length - 1; ++i)
                {
                    c_digit d;
                    if (r[i].delta > 0)
                    {
                        d = c_digit.cv_positive;
                    }
                    else
                    {
                        d = c_digit.cv_negative;
                    }
                    // Next two deltas with the same sign as r[i], with zero grouped with the
                    // negatives; with no second one, the point is skipped.
                    Int32 idx_d1 = GetShiftedDeltIdx(r, i, 1, d);
                    Int32 idx_d2 = GetShiftedDeltIdx(r, i, 2, d);
                    if (idx_d2 == 0)
                        continue;

                    // Signed mean (a + 2b + c) / 4, centred on idx_d1. Example: 0.2, 0.3, 0.4 give
                    // 0.3; hall_norm 10 gives bounds 0.27 and 0.33, so idx_d1 is marked 0.
                    double fav01 = (r[i].delta + r[idx_d1].delta) / 2.0;
                    
                    double fav12 = (r[idx_d1].delta + r[idx_d2].delta) / 2.0;
                    double fav = (fav01 + fav12) / 2.0;

                    double avg = (r[i].delta + r[idx_d1].delta + r[idx_d2].delta) / 3.0;
                    double disp = Math.Pow(r[i].delta - avg, 2) + Math.Pow(r[idx_d1].delta - avg, 2) +
                                    Math.Pow(r[idx_d2].delta - avg, 2);

                    double p1 = fav + fav * mode.hall_norm/100.0;
                    double m1 = fav - fav * mode.hall_norm/100.0;
                    // An index can be reached from several i, and the last visit decides its mark.
                    if (r[idx_d1].delta > p1 || r[idx_d1].delta < m1)
                    {
                        w[idx_d1] = 1.0;
                    }
                    else
                    {
                        w[idx_d1] = 0.0;
                    }
                }
                for (int i = 0; i < r.Length; i++)
                    r[i].delta = w[i];
            }
            return r;
        }

        /// <summary>
        /// signal needs at least cv_number_point values; fresh _data and _freq arrays replace any
        /// earlier spectrum.
        /// </summary>
        public void LoadData(ushort[] signal, bool log, c_testmode prop, string file)
        {
            double[] dbl_signal = new double[c_pribor.cv_number_point];
            _data = new double[_points];
            _freq = new double[_points];

            for (int i = 0; i < c_pribor.cv_number_point; i++)
            {
                dbl_signal[i] = signal[i];
            }

            System.IO.StreamWriter file_log;

            // The raw samples go to file + ".mea", one per line; the StreamWriter overwrites an
            // existing file and writes numbers in the current culture's format.
            if (log && file != null)
            {
                file_log = new System.IO.StreamWriter(file + ".mea");
                for (int i = 0; i < c_pribor.cv_number_point; i++)
                {
                    file_log.WriteLine(dbl_signal[i].ToString());
                }
                file_log.Close();
            }
            // A null prop or any fft value other than 1 selects the library routine.
            if (prop != null && prop.fft == 1)
            {
                RealFastFourierTransform(dbl_signal, c_pribor.cv_number_point);
                int off = 0;
                // Starts at index 2, past the packed pair of bin 0 and bin tnn/2, so _data[off] is
                // the magnitude of bin off + 1 divided by 65536; it stops after _points values.
                for (int i = 2; i < c_pribor.cv_number_point; i++)
                {
                    if (i % 2 == 0)
                    {
                        if (off == _points)
                        {
                            break;
                        }
                        _data[off] = Math.Sqrt(dbl_signal[i] * dbl_signal[i] + dbl_signal[i + 1] * dbl_signal[i + 1]) / c_pribor.cv_number_point;
                        off++;
                    }
                }
            }
            else
            {
                RealFastFourierTransformCorrect(dbl_signal, c_pribor.cv_number_point);
                for (int i = 0; i < _points; i++)
                    _data[i] = dbl_signal[i] / c_pribor.cv_number_point;
            }
            // _freq[i] = i × _delta, so the last of 1001 points is about 99.99.
            for (int i = 0; i < _points; i++)
                _freq[i] = _delta * i;

            if (log && file != null)
            {
                // The name gets prop.suffix when prop is set; each line holds frequency, a tab and
                // amplitude.
                file_log = new System.IO.StreamWriter(prop != null ? file + prop.suffix + ".fft" : file + ".fft");
                for (int i = 0; i < _points; i++)
                {
                    file_log.WriteLine(_freq[i].ToString() + "\t" + _data[i].ToString());
                }
                file_log.Close();
            }
        }
    }
}
