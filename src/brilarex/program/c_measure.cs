/*
 * Stores measurement records, writes them out as numbered hex text files, and reduces three groups
 * of records to a five-row table of scores from 1 to 5. Records are appended with add and kept in
 * call order. process takes records 0–3, 4–7 and 8–11 as three groups and runs each group through
 * its own c_core, built from the profile's sex and age. It averages the three groups' integer
 * results element by element and adjusts row 3 from text columns of each core's matrix. It then
 * clamps everything into _result. c_measure_data holds one record as ushort samples and produces
 * the hex lines that write emits.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Linq;
using brilarex.ui;
using brilarex.software;
using brilarex.hardware;
using brilarex.program;
using brilarex.program.last;

namespace brilarex.program
{
    /// <summary>
    /// Описывает результат измерений в целом
    /// </summary>
    public class c_measure
    {
        /// <summary>
        /// Records in add order; write and process address them only by position, so the order of
        /// add calls decides which file and which group a record falls into.
        /// </summary>
        protected List<c_measure_data> _datas = new List<c_measure_data>();
        /// <summary>
        /// Five rows that process allocates, each with the length of the matching row returned by
        /// the core; until process runs the rows are null.
        /// </summary>
        protected int[][] _result = new int[5][];

        /// <summary>
        /// Returns the internal array itself, so changes made by a caller are seen by this object.
        /// </summary>
        public int[][] result 
        {
            get { return _result; } 
        }

        public int count
        {
            get { return _datas.Count; }
        }

        public c_measure_data this[int index]
        {
            get { return _datas[index]; }
            set { _datas[index] = value; }
        }

        /// <summary>
        /// Builds the per-cycle file name, e.g. ("rec", ".txt", 2) gives "rec_2.txt".
        /// </summary>
        public static string makename(string filename, string suffix, int index)
        {
            return filename + '_' + index.ToString() + suffix;
        }

        /// <summary>
        /// Writes one file per cycle, each holding fixed header lines, the DATA: marker and then
        /// cv_number_measure consecutive records. It needs cv_number_cicle × cv_number_measure
        /// records.
        /// </summary>
        public void write(string filename, string suffix)
        {
            // m is not reset per file, so file i receives records i*cv_number_measure onwards.
            for (int m = 0, i = 0; i < c_constants.cv_number_cicle; i++)
            {
                TextWriter file = null;
                // Any exception is caught here, and the finally block closes whatever file was
                // opened before the loop goes on to the next cycle.
                try
                {
                    file = File.CreateText(makename(filename, suffix, i));
                    file.WriteLine("ADC:12");
                    file.WriteLine("Vref:4,096 B");
                    file.WriteLine("Period:1526 mks");
                    file.WriteLine("Points:65536");
                    file.WriteLine("DATA:");
                    for (int j = 0; j < c_constants.cv_number_measure; j++, m++) file.Write(_datas[m].ToString());
                }
                catch
                {
                }
                finally
                {
                    if (file != null)
                    {
                        file.Close();
                        file = null;
                    }
                }
            }
        }

        public void add(c_measure_data data)
        {
            _datas.Add(data);
        }

        /// <summary>
        /// Fractional part for non-negative input: 3.7 gives about 0.7.
        /// </summary>
        private static double frac(double arg)
        {
            return Math.Abs(arg) - (int)arg;
        }

        /// <summary>
        /// Rounds up only when the fraction exceeds 0.5, so 2.5 gives 2 and 2.67 gives 3.
        /// </summary>
        private static int GoodRound(double r)
        {
            int i = (int)r;
            if (frac(r) > 0.5) i++;
            return i;
        }

        /// <summary>
        /// int.Parse throws on null or non-integer text, and process does not catch it.
        /// </summary>
        protected int parse_int(string val)
        {
            return int.Parse(val);
        }

        /// <summary>
        /// Needs at least twelve records (and twelve file names when files is given). The method
        /// fills all five _result rows, so result is usable only after this call.
        /// </summary>
        public void process(c_profile profile, i_device device, bool log, c_testmode prop, string[] files)
        {
            ushort[][] data_row = new ushort[4][];

            // Indices 0..70 passed to FillMatrix as the points to report.
            int[] points = new int[71];
            for (int i = 0; i < 71; i++) points[i] = i;

            int[][][] res = new int[3][][];
            string[][][] f_meanings = new string[3][][];

            for (int idx = 0; idx < 3; idx++)
            {
                c_core core = null;
                // A fresh core per group, so no state carries over between groups.
                if (profile.sex == e_human_sex.man) core = new c_core(c_sex.cv_man, profile.year_old, c_utils.cv_sys_mode);
                else core = new c_core(c_sex.cv_woman, profile.year_old, c_utils.cv_sys_mode);
                for (int i = 0; i < 4; i++) data_row[i] = _datas[idx * 4 + i].array;

                // Results are stored in reverse, so res[0] is group 2 and res[2] is group 0.
                // f_meanings[idx], in contrast, keeps group order.
                if (files != null) res[2 - idx] = core.ProcessData(data_row, device, log, prop, new string[] { files[idx * 4], files[idx * 4 + 1], files[idx * 4 + 2], files[idx * 4 + 3] });
                else res[2 - idx] = core.ProcessData(data_row, device, log, prop, null);
                string[,] s_matrix = core.FillMatrix(points, false);
                #region fill arrays
                // Slot 0 comes from matrix column 2, slot 1 from column 7, slot 2 from column 0
                // and slot 3 from column 5. Each column is compacted separately by dropping empty
                // cells, so index i lines up across slots only when the same rows are filled.
                f_meanings[idx] = new string[4][];
                f_meanings[idx][0] = getArrayFromSGByColumn(s_matrix, 2);
                f_meanings[idx][1] = getArrayFromSGByColumn(s_matrix, 7);
                f_meanings[idx][2] = getArrayFromSGByColumn(s_matrix, 0);
                f_meanings[idx][3] = getArrayFromSGByColumn(s_matrix, 5);
                c_sys sys = core.sys;
                // Bounded by group 0's length for every group.
                for (int i = 0; i < f_meanings[0][0].Length; i++)
                {
                    // Keeps only the text inside parentheses, which later comparisons parse as an
                    // integer.
                    f_meanings[idx][0][i] = _GetInStr(f_meanings[idx][0][i]); 
                    // Turns the column-5 coefficient into a colour, then into a code, and stores
                    // it as text.
                    double cf = int.Parse(f_meanings[idx][3][i]);
                    c_color_fennevan_2 color = c_sys.GetColor2ByCoeff(cf);
                    int code0 = c_sys.GetCode2ByColor(color);
                    f_meanings[idx][3][i] = sys.FixInt(code0).ToString();
                }
                #endregion
            }

            // Row lengths come from res[0], which is the last group processed.
            _result[0] = new int[res[0][0].Length];
            _result[1] = new int[res[0][1].Length];
            _result[2] = new int[res[0][2].Length];
            _result[3] = new int[res[0][3].Length];
            _result[4] = new int[res[0][4].Length];

            for (int i = 0; i < _result[0].Length; i++)
            {
                double sum = 0;
                // When res[0]'s element is -1, nothing is added and the average is 0, which the
                // final clamp raises to 1.
                for (int j = 0; j < 3; j++) if (res[0][0][i] != -1) sum += res[j][0][i];
                sum /= 3;
                // Averages of three integers have fractions of 0, .33 or .67. So 2,3,3 → 2.667
                // rounds to 3, while 2,2,3 → 2.333 stays 2.
                if (Math.Round(frac(sum) * 100) / 100 <= 0.5) _result[0][i] = (int)sum;
                else _result[0][i] = (int)sum + 1;
                if (_result[0][i] > 5) _result[0][i] = 5;
            }
            
            for (int i = 0; i < _result[1].Length; i++)
            {
                double sum = 0;
                #region additional processing of cmd in AG
                if ((res[2][1][i] < res[1][1][i]) && (res[2][1][i] < res[0][1][i]) && ((res[1][1][i] - res[2][1][i]) == 1) && ((res[0][1][i] - res[2][1][i]) == 1))
                {
                    res[0][1][i] = res[2][1][i] + 1;
                    res[1][1][i] = res[2][1][i] + 1;
                }
                #endregion
                for (int j = 0; j < 3; j++) if (res[0][1][i] != -1) sum += res[j][1][i];
                sum /= 3;
                if (Math.Round(frac(sum) * 100) / 100 <= 0.5) _result[1][i] = (int)sum;
                else _result[1][i] = (int)sum + 1;
                if (_result[1][i] > 5) _result[1][i] = 5;
            }
            
            for (int i = 0; i < _result[2].Length; i++)
            {
                double sum = 0;
                for (int j = 0; j < 3; j++) if (res[0][2][i] != -1) sum += res[j][2][i];
                sum /= 3;

                // For the first element, a large value in group 0 (res[2]) lowers the rounded
                // average by one. For example, 4,4,6 → 4.667 > 3.5 with 6 ≥ 6, so GoodRound gives
                // 5 and the result is 4.
                if (i == 0)
                {
                    if (((sum > 3.5) && (res[2][2][i] >=6)) || ((sum <= 3) && (res[2][2][i] >= 8))) _result[2][i] = GoodRound(sum) - 1;
                    else _result[2][i] = GoodRound(sum);
                }
                else
                {
                    if (Math.Round(frac(sum) * 100) / 100 <= 0.5) _result[2][i] = (int)sum;
                    else _result[2][i] = (int)sum + 1;
                }
            }

            for (int i = 0; i < _result[3].Length; i++)
            {
                double sum = 0;
                #region additional processing of cmd in AG
                if ((res[2][3][i] < res[1][3][i]) && (res[2][3][i] < res[0][3][i]) && ((res[1][3][i] - res[2][3][i]) == 1) && ((res[0][3][i] - res[2][3][i]) == 1))
                {
                    res[0][3][i] = res[2][3][i] + 1;
                    res[1][3][i] = res[2][3][i] + 1;
                }
                #endregion
                for (int j = 0; j < 3; j++) if (res[0][3][i] != -1) sum += res[j][3][i];
                sum /= 3;

                // The first element uses GoodRound with a one-step reduction under the same
                // thresholds as row 2.
                if (i == 0)
                {
                    if (((sum > 3.5) && (res[2][3][1]>= 6)) || ((sum <= 3) && (res[2][3][1] >= 8))) _result[3][i] = GoodRound(sum) - 1;
                    else _result[3][i] = GoodRound(sum);
                }
                else
                {
                    if (Math.Round(frac(sum) * 100) / 100 <= 0.5) _result[3][i] = (int)sum;
                    else _result[3][i] = (int)sum + 1;
                }
            }

            for (int i = 0; i < _result[4].Length; i++)
            {
                double sum = 0;
                for (int j = 0; j < 3; j++) if (res[0][4][i] != -1) sum += res[j][4][i];
                sum /= 3;
                if (Math.Round(frac(sum) * 100) / 100 <= 0.5) _result[4][i] = (int)sum;
                else _result[4][i] = (int)sum + 1;
                if (_result[4][i] > 5) _result[4][i] = 5;
            }

            // Adjusts row 3 element by element, using the nosology name in slot 2, the
            // parenthesized number in slot 0 and the column-7 coefficient view in slot 1 of each
            // group.
            for (int i = 0; i < f_meanings[0][0].Length; i++)
            {
                // For this nosology, row 3 rises by one unless group 0's code text starts with '1'
                // or '5'. The element then skips the pattern checks.
                if (f_meanings[0][2][i] == c_sys.cv_nosologies_list[12])
                {
                    if ((f_meanings[0][3][i][0] != '1') && (f_meanings[0][3][i][0] != '5')) _result[3][i] += 1;
                    continue;
                }
                
                // Only elements already above 2 are open to the pattern rules below.
                if (_result[3][i] <= 2) continue;

                bool changed = false;
                bool additional = false;
                // c0, c1 and c2 are the coefficient views for groups 0, 1 and 2, tested below
                // against 0, the odd values 1/3/5 and the even values 2/4/6.
                byte c0 = c_core.GetPartCoeffView(f_meanings[0][1][i]);
                byte c1 = c_core.GetPartCoeffView(f_meanings[1][1][i]);
                byte c2 = c_core.GetPartCoeffView(f_meanings[2][1][i]);

                if (f_meanings[0][2][i] == c_sys.cv_nosologies_list[15])
                { }
                else if (f_meanings[0][2][i] == c_sys.cv_nosologies_list[5])
                {
                    // Group 1 must peak at least 2 above both neighbours. For example, numbers
                    // 4,7,5 qualify because 7−4=3 and 7−5=2.
                    if (parse_int(f_meanings[0][0][i]) < parse_int(f_meanings[1][0][i]) && parse_int(f_meanings[1][0][i]) > parse_int(f_meanings[2][0][i]) &&
                        parse_int(f_meanings[1][0][i]) - parse_int(f_meanings[0][0][i]) >= 2 && parse_int(f_meanings[1][0][i]) - parse_int(f_meanings[2][0][i]) >= 2 &&
                        c0 == 0 && 
                        (c1 == 1 || c1 == 3 || c1 == 5) && 
                        (c2 == 2 || c2 == 4 || c2 == 6))
                    {
                        changed = true;
                        additional = (c1 == 3) && (c2 == 6);
                    }

                }
                else if (f_meanings[0][2][i] == c_sys.cv_nosologies_list[10])
                {
                    if (parse_int(f_meanings[0][0][i]) > parse_int(f_meanings[1][0][i]) && parse_int(f_meanings[1][0][i]) > parse_int(f_meanings[2][0][i]) &&
                        (c0 == 1 || c0 == 3 || c0 == 5) && (c1 == 1 || c1 == 3 || c1 == 5) && c2 == 0)
                    {
                        changed = true;
                        additional = (c0 == 3) && (c1 == 3);
                    }

                    else if(parse_int(f_meanings[0][0][i]) >= parse_int(f_meanings[1][0][i]) && parse_int(f_meanings[1][0][i]) > parse_int(f_meanings[2][0][i]) && c0 == 0 &&
                        (c1 == 2 || c1 == 4 || c1== 6) && (c2 == 2 || c2 == 4 || c2 == 6))
                    {
                        changed = true;
                        additional = (c1 == 2) && (c2 == 6);
                    }
                }
                else if (f_meanings[0][2][i] == c_sys.cv_nosologies_list[11])
                {
                    if (parse_int(f_meanings[0][0][i]) > parse_int(f_meanings[1][0][i]) && parse_int(f_meanings[1][0][i]) < parse_int(f_meanings[2][0][i]) && 
                        parse_int(f_meanings[0][0][i]) == parse_int(f_meanings[2][0][i]) &&
                        c0 == 0 && c1 == 0 && c2 == 0)
                    {
                        int d1 = parse_int(f_meanings[0][0][i]) - parse_int(f_meanings[1][0][i]);
                        // A dip of 6 to 10 sets only additional, leaving the row-3 value unchanged
                        // unless row 2's element 3 is at most 2. Any other dip forces 3.
                        if (d1 >= 6 && d1 <= 10) additional = true;
                        else changed = true;
                    }

                    else if (parse_int(f_meanings[0][0][i]) < parse_int(f_meanings[1][0][i]) && parse_int(f_meanings[1][0][i]) > parse_int(f_meanings[2][0][i]) &&
                        parse_int(f_meanings[0][0][i]) == parse_int(f_meanings[2][0][i]) &&
                        (c0 == 2 || c0 == 4 || c0 == 6) && c1 == 0 && (c2 == 2 || c2 == 4 || c2 == 6))
                    {
                        changed = true;
                        additional = (c0 == 2) && (c2 == 2);
                    }

                }
                else if (f_meanings[0][2][i] == c_sys.cv_nosologies_list[6])
                {
                    if (parse_int(f_meanings[0][0][i]) < parse_int(f_meanings[1][0][i]) && parse_int(f_meanings[1][0][i]) > parse_int(f_meanings[2][0][i]) &&
                        (c0 == 1 || c0 == 3 || c0 == 5) && (c1 == 1 || c1 == 3 || c1 == 5) && c2 == 0)
                    {
                        changed = true;
                        additional = (c0 == 1) && (c1 == 3);
                    }

                    else if (parse_int(f_meanings[0][0][i]) > parse_int(f_meanings[1][0][i]) && parse_int(f_meanings[1][0][i]) < parse_int(f_meanings[2][0][i]) &&
                        (c0 == 1 || c0 == 3 || c0 == 5) && c1 == 0 && (c2 == 1 || c2 == 3 || c2 == 5))
                    {
                        changed = true;
                        additional = (c0 == 3) && (c2 == 1);
                    }

                    else if (parse_int(f_meanings[0][0][i]) > parse_int(f_meanings[1][0][i]) && parse_int(f_meanings[1][0][i]) == parse_int(f_meanings[2][0][i]) &&
                        (c0 == 1 || c0 == 3 || c0 == 5) && c1 == 0 && c2 == 0)
                    {
                        changed = true;
                        additional = (c0 == 5);
                    }

                    else if (parse_int(f_meanings[0][0][i]) > parse_int(f_meanings[1][0][i]) && parse_int(f_meanings[1][0][i]) == parse_int(f_meanings[2][0][i]) &&
                        ((parse_int(f_meanings[0][0][i]) - parse_int(f_meanings[1][0][i]))==4 || (parse_int(f_meanings[0][0][i]) - parse_int(f_meanings[1][0][i])) == 5) &&
                        c0 == 0 && (c1 == 2 || c1 == 4 || c1 == 6) && (c2 == 2 || c2 == 4 || c2 == 6))
                    {
                        changed = true;
                        additional = (c1 == 2) && (c2 == 4);
                    }

                }

                // A matched pattern fixes the score at 3. additional can then lower it to 1 or 2
                // depending on _result[2][3], which is the same for every i.
                if (changed) _result[3][i] = 3;
                if (additional)
                {
                    if ((_result[2][3] == 0) || (_result[2][3] == 1)) _result[3][i] = 1;
                    else if (_result[2][3] == 2) _result[3][i] = 2;
                }
            }

            // The final clamp keeps every score in 1..5, including increments made by the
            // adjustments above.
            for (int i = 0; i < _result.Length; i++)
            {
                for (int j = 0; j < _result[i].Length; j++)
                    if (_result[i][j] > 5) _result[i][j] = 5;
                    else if (_result[i][j] < 1) _result[i][j] = 1;
            }
        }

        /// <summary>
        /// Returns the text between the first '(' and the next ')': "a(12)b" gives "12". It returns
        /// null if either bracket is missing.
        /// </summary>
        private string _GetInStr(string str)
        {
            int left = str.IndexOf('(');
            if (left == -1) return null;
            str = str.Substring(left + 1);
            int right = str.IndexOf(')');
            if (right == -1) return null;
            return str.Substring(0, right);
        }

        /// <summary>
        /// Reads one column top to bottom, skipping null or empty cells and trimming the rest; {"
        /// 5", "", "7"} gives {"5", "7"}.
        /// </summary>
        protected string[] getArrayFromSGByColumn(string[,] SG, int column)
        {
            List<string> array = new List<string>();
            for (int i = 0; i < SG.GetLength(0); i++)
            {
                string tmp = SG[i, column];
                if (tmp != null && tmp.Length > 0) array.Add(tmp.Trim());
            }
            return array.ToArray();
        }
    }

    /// <summary>
    /// One record of 16-bit samples.
    /// </summary>
    public class c_measure_data
    {
        protected List<ushort> _data = new List<ushort>();

        public int count
        {
            get { return _data.Count; }
        }

        public ushort this[int index]
        {
            get { return _data[index]; }
            set { _data[index] = value; }
        }

        /// <summary>
        /// ToArray returns a new array, so edits to it do not reach the record.
        /// </summary>
        public ushort[] array
        {
            get { return _data.ToArray(); }
        }

        public void read(string filename)
        {
            TextReader file = null;
            try
            {
                string line;
                file = File.OpenText(filename);
                // Skips lines up to and including the DATA: marker that write emits.
                do
                {
                    line = file.ReadLine();
                }
                while (line != null && line != "DATA:");
                while (line != null)
                {
                    line = file.ReadLine();
                }
            }
            catch
            {
            }
            finally
            {
                if (file != null)
                {
                    file.Close();
                    file = null;
                }
            }
        }

        public void add(ushort v)
        {
            _data.Add(v);
        }

        /// <summary>
        /// Emits 16 values per line, each as 'h' plus four uppercase hex digits: 255 becomes
        /// "h00FF", and 20 values make lines of 16 and 4.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            int m = 0, sz = _data.Count;
            // The do-while always runs once, so an empty record still yields a single line break.
            do
            {
                int i = 0;
                while ((m < sz) && (i < 16)) 
                {
                    sb.Append('h');
                    sb.Append(_data[m].ToString("X4"));
                    m++;
                    i++;
                }
                sb.Append("\r\n");
            }
            while (m < sz);

            return sb.ToString();
        }
    } 
}
