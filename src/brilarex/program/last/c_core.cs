/*
 * Turns raw per-channel sample arrays into coded results. c_core normalizes the last sample of
 * each channel and wraps each channel in a c_meas/c_point pair. It builds a c_sys from those
 * measurements, asks that c_sys for coefficient sets and semaphore values, and turns the returned
 * color objects into small integer codes. c_nosology scores one nosology against a spectrum delta
 * array by counting bins around each of its frequencies, and c_color_fennevan_1/2 are fixed sets
 * of comparable color values. In c_core, ProcessData must run before any member that reads _sys,
 * because it is the only place in c_core where _sys is assigned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using brilarex.hardware;
using brilarex.ui;

namespace brilarex.program.last
{
    /// <summary>
    /// Keeps the subject's sex, age and analysis mode from construction, plus the c_sys built by
    /// the latest ProcessData call; the age is read again by the branches of CalcSemColor.
    /// </summary>
    public class c_core
    {
        protected c_sex _sex;
        protected int _age;
        protected i_mode _mode;
        /// <summary>
        /// Null until ProcessData runs, so Calculatesemaphore, GetSumOneTwo, FillMatrix and
        /// GetCoeffs throw NullReferenceException before then, and the sys property returns null.
        /// </summary>
        protected c_sys _sys;

        public c_sys sys
        {
            get { return _sys; }
        }

        public c_meas GetMeasByFile(String file_name)
        {
            return null;
        }

        public c_core(c_sex sex, int age, i_mode mode)
        {
            _sex = sex;
            _age = age;
            _mode = mode;
        }

        /// <summary>
        /// Forwards the given id with a fixed 1000 to c_sys.GetSemaphore; ProcessData makes the
        /// same call with c_pribor.cv_semaphore_nosology_id.
        /// </summary>
        public int Calculatesemaphore(int nosoId)
        {
            return _sys.GetSemaphore(nosoId, 1000);
        }

        public int GetSumOneTwo()
        {
            return _sys.GetSumOneTwo();
        }

        public int GetPointValue()
        {
            return 1;
        }

        public int MeasNum()
        {
            return 1;
        }

        /// <summary>
        /// Maps a raw sample onto a descending 1..100 scale: k = value*100/4096 and r = 100 - k
        /// truncated toward zero. For example 2048 gives k = 50 and r = 50, and 0 gives 100. 4096
        /// gives 0, which is raised to 1, and so does 4095 (100 - 99.98 truncates to 0). Inputs
        /// above 4096 give negative results, for example 8192 gives -100.
        /// </summary>
        public short DenasNormalize(int value)
        {
            double k = (double)value * 100 / 4096;
            int r = (int)(100 - k);
            if (r == 0) r = 1;
            return (short)r;
        }

        public string[,] FillMatrix(int[] nosologies, bool psych)
        {
            return _sys.FillMatrix(nosologies, psych);
        }

        /// <summary>
        /// Builds measurements, creates a fresh c_sys from them, runs two coefficient queries and
        /// returns five arrays: system codes, organ codes, the six extra values, and a copy of each
        /// code array. Returns null as soon as either query returns null, so callers must check for
        /// null before indexing.
        /// </summary>
        public int[][] ProcessData(UInt16[][] Data, i_device device, bool log, c_testmode prop, string[] files)
        {
            // The measurements must exist first because the c_sys constructor takes them; every
            // call replaces any earlier _sys.
            c_meas[] meas_arr = GetSignalResult(Data, log, prop, files);
            _sys = new c_sys(meas_arr, _mode, _sex, _age, log, prop, files);

            // Both code arrays are sized to the c_sys name list, not to the 71 ids queried, so
            // slots are addressed by list position.
            int length = c_sys.cv_nosologies_list.Length;
            int[] extDataSys = new int[length],
                extDataOrg = new int[length];
            int[] extraData6 = new int[6],
                extraDataSys = null,
                extraDataOrg = null;
            // -1 marks a slot that no returned row matches; the color mappings return only 0..5,
            // so -1 stays distinguishable.
            for (int i = 0; i < length; i++)
            {
                extDataSys[i] = -1;
                extDataOrg[i] = -1;
            }

            List<int> nosologies = new List<int>(),
                      specialNosologies = new List<int>();

            // Ids 0..70 go to the first query with psych false, and ids 71..76 go to the second
            // query with psych true.
            for (int i = 0; i < 71; i++)
                nosologies.Add(i);
            for (int i = 71; i < 77; i++)
                specialNosologies.Add(i);

            c_client_data_set resultCoeffs = GetCoeffs(nosologies.ToArray(), false, device);
            if (resultCoeffs == null)
                return null;
            int[,] resultCoeffsMatrix = resultCoeffs.data;
            c_color_fennevan_1[] colorsSys = resultCoeffs.colors1;
            c_color_fennevan_2[] colorsOrg = resultCoeffs.colors2;
            // For each list name, every row is scanned; column 0 of a row holds a nosology id that
            // is turned into a name and compared. If several rows match, the last one wins. A null
            // name never matches.
            for (int i = 0; i < c_sys.cv_nosologies_list.Length; i++)
                for (int j = 0; j < resultCoeffsMatrix.GetLength(0); j++)
                {
                    string name = c_utils.getNosologyNameById(resultCoeffsMatrix[j, 0]);
                    if (name != null && name == c_sys.cv_nosologies_list[i])
                    {
                        // colors1 and colors2 are read at the row index j, so both arrays must
                        // have at least as many entries as the matrix has rows.
                        extDataSys[i] = GetCode1ByColor(colorsSys[j]);
                        extDataOrg[i] = GetCode2ByColor(colorsOrg[j]);
                    }
                }

            // From the second query only colors1 is used; its data matrix and colors2 are ignored.
            resultCoeffs = GetCoeffs(specialNosologies.ToArray(), true, device);
            if (resultCoeffs == null)
                return null;

            colorsSys = resultCoeffs.colors1;

            // Copies the system codes at color positions 68, 69 and 70 into slots 18, 19 and 20.
            // This needs at least 71 colors and at least 21 list names, or an index exception is
            // thrown.
            int ndx = 18;
            for (int i = 68; i < 71; i++)
            {
                extDataSys[ndx] = GetCode1ByColor(colorsSys[i]);
                ndx++;
            }

            // Получаем семафор
            extraData6[0] = sys.GetSemaphore(c_pribor.cv_semaphore_nosology_id, 1000);

            // Получаем сумму первого и второго комплекса
            extraData6[1] = GetSumOneTwo();
            // extraData6 layout: [0] semaphore, [1] sum of the first two complexes, [2] and [3]
            // the first two c_sys extra values, [4] and [5] the val and tag from CalcSemColor.
            extraData6[2] = _sys._extra_data[0];
            extraData6[3] = _sys._extra_data[1];

            // The arguments are passed in this order: extraData6[1] as Sum12, extraData6[2] as
            // valOrgan and extraData6[3] as valNosologies.
            c_calc_sem_color_result res = CalcSemColor(
                             extraData6[1],
                             extraData6[2],
                             extraData6[3]);
            extraData6[4] = res.val;
            extraData6[5] = res.tag;
            extraDataSys = (int[])extDataOrg.Clone();
            extraDataOrg = (int[])extDataSys.Clone();

            // Every call builds a new jagged array of exactly five rows in the order listed above.
            return new List<int[]>() { extDataSys, extDataOrg, extraData6, extraDataSys, extraDataOrg }.ToArray();
        }

        /// <summary>
        /// Maps organ colors to codes: red1 and red give 1, orange 2, yellow 3, lime 4, green 5;
        /// null or any other value gives 0. The == used here compares codes, so any instance with
        /// an equal code matches.
        /// </summary>
        private int GetCode2ByColor(c_color_fennevan_2 color)
        {
            if (color == null)
                return 0;
            else if (color == c_color_fennevan_2.cv_red1)
                return 1;
            else if (color == c_color_fennevan_2.cv_red)
                return 1;
            else if (color == c_color_fennevan_2.cv_lime)
                return 4;
            else if (color == c_color_fennevan_2.cv_green)
                return 5;
            else if (color == c_color_fennevan_2.cv_orange)
                return 2;
            else if (color == c_color_fennevan_2.cv_yellow)
                return 3;
            else return 0;
        }

        /// <summary>
        /// Maps system colors to codes: red gives 1, orange and brown both give 2, yellow 3, lime
        /// 4, green 5; null gives 0.
        /// </summary>
        private int GetCode1ByColor(c_color_fennevan_1 color)
        {
            if (color == null)
                return 0;
            else if (color == c_color_fennevan_1.cv_orange)
                return 2;
            else if (color == c_color_fennevan_1.cv_green)
                return 5;
            else if (color == c_color_fennevan_1.cv_lime)
                return 4;
            else if (color == c_color_fennevan_1.cv_yellow)
                return 3;
            else if (color == c_color_fennevan_1.cv_brown)
                return 2;
            else if (color == c_color_fennevan_1.cv_red)
                return 1;
            else return 0;
        }

        /// <summary>
        /// Refreshes the additional device data before every query, so one ProcessData call
        /// triggers GetAdditionalData twice.
        /// </summary>
        private c_client_data_set GetCoeffs(int[] nosologies, bool psych, i_device device)
        {
            _sys.GetAdditionalData(device);
            
            return _sys.GetCoeffs(nosologies, psych, device);
        }

        /// <summary>
        /// Classifies the shape of four comma-separated integers by the direction of each step. 1
        /// is up, down, flat; 2 down, up, flat; 3 up, down, up; 4 down, up, down; 5 up, down, down;
        /// 6 down, up, up. For example "10,40,20,20" gives 1. Empty entries are dropped, so a
        /// trailing comma is accepted. Fewer than four numbers throws IndexOutOfRangeException, and
        /// non-numeric text throws FormatException.
        /// </summary>
        public static byte GetPartCoeffView(string coeffs)
        {
            //on1,on2,onN-1,onN
            string[] parse = coeffs.Split(new char[] {',' }, StringSplitOptions.RemoveEmptyEntries);
            // Stays 0 for any shape not listed, such as a flat first step like "5,5,3,3".
            byte r = 0;
            if (int.Parse(parse[0]) < int.Parse(parse[1])
                && int.Parse(parse[1]) > int.Parse(parse[2])
                && int.Parse(parse[2]) == int.Parse(parse[3]))
            {
                r = 1;
            }
            else if (int.Parse(parse[0]) > int.Parse(parse[1])
                && int.Parse(parse[1]) < int.Parse(parse[2])
                && int.Parse(parse[2]) == int.Parse(parse[3]))
            {
                r = 2;
            }
            else if (int.Parse(parse[0]) < int.Parse(parse[1])
                && int.Parse(parse[1]) > int.Parse(parse[2])
                && int.Parse(parse[2]) < int.Parse(parse[3]))
            {
                r = 3;
            }
            else if (int.Parse(parse[0]) > int.Parse(parse[1])
                && int.Parse(parse[1]) < int.Parse(parse[2])
                && int.Parse(parse[2]) > int.Parse(parse[3]))
            {
                r = 4;
            }
            else if (int.Parse(parse[0]) < int.Parse(parse[1])
                && int.Parse(parse[1]) > int.Parse(parse[2])
                && int.Parse(parse[2]) > int.Parse(parse[3]))
            {
                r = 5;
            }
            else if (int.Parse(parse[0]) > int.Parse(parse[1])
                && int.Parse(parse[1]) < int.Parse(parse[2])
                && int.Parse(parse[2]) < int.Parse(parse[3]))
            {
                r = 6;
            }
            return r;
        }

        /// <summary>
        /// Creates one measurement per row of Data, in row order, using the normalized last sample
        /// as both its phis and ener value.
        /// </summary>
        public c_meas[] GetSignalResult(UInt16[][] Data, bool log, c_testmode prop, string[] files)
        {
            List<c_meas> mea = new List<c_meas>();

            for (int i = 0; i < Data.Length; i++)
            {
                // An empty row has no last element and throws IndexOutOfRangeException.
                int last_signal = Data[i][Data[i].Length - 1];
                int value = this.DenasNormalize(last_signal);
                c_meas meas = new c_meas();
                // When files is given it is indexed in step with Data, so it needs at least
                // Data.Length entries.
                if (files != null)
                    meas.LoadData(value, value, Data[i], log, prop, files[i]);
                else
                    meas.LoadData(value, value, Data[i], log, prop, null);
                mea.Add(meas);
            }

            return mea.ToArray();
        }

        /// <summary>
        /// Picks the first matching branch in the listed order and returns its clr value, its tag
        /// and a val derived from clr, so reordering the branches changes results. For example,
        /// valOrgan 1, valNosologies 2, age 30 and Sum12 10 skips the age &lt;= 10 branch and hits
        /// Sum12 &gt; 9, giving clr 65280, tag 3 and val 4.
        /// </summary>
        public c_calc_sem_color_result CalcSemColor(int Sum12, int valOrgan, int valNosologies)
        {
            int clr;
            int tag;
            int val = 0;

            if (valOrgan == 0 && valNosologies == 0)
            {
                clr = 255;
                tag = 6;
            }
            else if (valOrgan == 0 && valNosologies == 1 && _age < 55)
            {
                clr = 33023;
                tag = 5;
            }
            else if (valOrgan == 0 && valNosologies == 2 && Sum12 > 8)
            {
                clr = 65280;
                tag = 3;
            }
            else if (valOrgan == 1 && valNosologies == 1)
            {
                clr = 65535;
                tag = 4;
            }
            else if (valOrgan == 0 && valNosologies == 2)
            {
                clr = 65280;
                tag = 3;
            }
            else if (valOrgan == 1 && valNosologies == 2 && _age <= 10)
            {
                clr = 48896;
                tag = 1;
            }
            else if (valOrgan == 1 && valNosologies == 2 && Sum12 > 9)
            {
                clr = 65280;
                tag = 3;
            }
            else if (valOrgan == 1 && valNosologies == 2)
            {
                clr = 48896;
                tag = 1;
            }
            else if (valOrgan == 0 && valNosologies == 1 && Sum12 < 7 && (_age >= 56 && _age <= 66))
            {
                clr = 65280;
                tag = 3;
            }
            else if (valOrgan == 0 && valNosologies == 1 && Sum12 >= 7 && Sum12 <= 9 && (_age >= 56 && _age <= 66))
            {
                clr = 65535;
                tag = 4;
            }
            else if (valOrgan == 0 && valNosologies == 1 && Sum12 > 9 && (_age >= 56 && _age <= 66))
            {
                clr = 33023;
                tag = 5;
            }
            else if (valOrgan == 0 && valNosologies == 1 && _age > 66)
            {
                clr = 33023;
                tag = 5;
            }
            else
            {
                clr = 65535;
                tag = 4;
            }

            // Every branch above sets one of these five clr values, so val always ends in 1..5.
            if (clr == 48896)
                val = 5;
            else if (clr == 65280)
                val = 4;
            else if (clr == 65535)
                val = 3;
            else if (clr == 33023)
                val = 2;
            else if (clr == 255)
                val = 1;

            return new c_calc_sem_color_result(clr, tag, val);
        }
    }

    /// <summary>
    /// Two-valued flag with a private constructor, so cv_positive and cv_negative are the only
    /// instances the code can create, and they can be compared by reference.
    /// </summary>
    public class c_digit
    {
        // a helper class to work with bool digits
        private bool _positive;

        private c_digit(bool positive)
        {
            _positive = positive;
        }

        public bool is_positive
        {
            get { return _positive; }
        }

        public bool is_negative
        {
            get { return !_positive; }
        }

        public static readonly c_digit cv_positive = new c_digit(true);
        public static readonly c_digit cv_negative = new c_digit(false);
    }

    /// <summary>
    /// Thin wrapper that forwards loading and delta calculation to its c_point.
    /// </summary>
    public class c_meas
    {
        private c_point _point;

        public c_meas()
        {
            _point = new c_point();
        }

        public c_point point
        {
            get { return _point; }
        }

        /// <summary>
        /// Uses the given point as it is; passing null makes LoadData and CalculateDelts throw
        /// NullReferenceException.
        /// </summary>
        public c_meas(c_point newPoint)
        {
            _point = newPoint;
        }

        public void LoadData(int valuePhis, int valueEner, ushort[] spectr, bool log, c_testmode prop, string file)
        {
            _point.LoadData(valuePhis, valueEner, spectr, log, prop, file);
        }

        public c_weight[] CalculateDelts(i_mode typeCalc, c_type_delta type, c_testmode prop)
        {
            return _point.GetDeltsBySpectr(typeCalc, type, prop);
        }
    }

    /// <summary>
    /// Mutable settings holder implementing i_mode; every setting is a plain read/write property
    /// with no validation.
    /// </summary>
    public class c_mode : i_mode
    {
        protected c_analize_mode _mode_spectr;
        protected c_type_delta _mode_delta;
        protected double _hall_norm;
        protected double _freq_delt;
        protected c_weight_bound _weight_bound;
        protected bool _with_weights;
        protected int _window_size;
        protected c_window_mode _window_mode;
        protected double _window_param;
        protected bool _is_fast;
        protected double _treshold_delta;
        protected bool _only_relative_in_semaphore;
        protected bool _dispersion;
        protected bool _age_condition;

        public c_analize_mode mode_spectr
        {
            get { return _mode_spectr; }
            set { _mode_spectr = value; }
        }
        public c_type_delta mode_delta
        {
            get { return _mode_delta; }
            set { _mode_delta = value; }
        }
        public double hall_norm
        {
            get { return _hall_norm; }
            set { _hall_norm = value; }
        }
        public double freq_delt
        {
            get { return _freq_delt; }
            set { _freq_delt = value; }
        }
        public c_weight_bound weight_bound
        {
            get { return _weight_bound; }
            set { _weight_bound = value; }
        }
        public bool with_weights
        {
            get { return _with_weights; }
            set { _with_weights = value; }
        }
        public int window_size
        {
            get { return _window_size; }
            set { _window_size = value; }
        }
        public c_window_mode window_mode
        {
            get { return _window_mode; }
            set { _window_mode = value; }
        }
        public double window_param
        {
            get { return _window_param; }
            set { _window_param = value; }
        }
        public bool is_fast
        {
            get { return _is_fast; }
            set { _is_fast = value; }
        }
        public double treshold_delta
        {
            get { return _treshold_delta; }
            set { _treshold_delta = value; }
        }
        public bool only_relative_in_semaphore
        {
            get { return _only_relative_in_semaphore; }
            set { _only_relative_in_semaphore = value; }
        }
        public bool dispersion
        {
            get { return _dispersion; }
            set { _dispersion = value; }
        }
        public bool age_condition
        {
            get { return _age_condition; }
            set { _age_condition = value; }
        }

        public c_mode()
        {
        }

        /// <summary>
        /// Copies each i_mode setting one by one, so a setting added to i_mode must also be added
        /// here or the copy will keep its default.
        /// </summary>
        public c_mode(i_mode mode)
        {
            this._mode_spectr = mode.mode_spectr;
            this._mode_delta = mode.mode_delta;
            this._hall_norm = mode.hall_norm;
            this._freq_delt = mode.freq_delt;
            this._weight_bound = mode.weight_bound;
            this._with_weights = mode.with_weights;
            this._window_size = mode.window_size;
            this._window_mode = mode.window_mode;
            this._window_param = mode.window_param;
            this._is_fast = mode.is_fast;
            this._treshold_delta = mode.treshold_delta;
            this._only_relative_in_semaphore = mode.only_relative_in_semaphore;
            this._dispersion = mode.dispersion;
            this._age_condition = mode.age_condition;
        }
    }

    /// <summary>
    /// Fixed set of six color values with a private constructor; equality and hashing go by the
    /// inner code, not by reference.
    /// </summary>
    public class c_color_fennevan_1
    {
        /// <summary>
        /// These code numbers are not the values GetCode1ByColor returns, and they differ from
        /// c_color_fennevan_2 (orange is 0 here but 3 there), so codes should not be compared
        /// across the two classes.
        /// </summary>
        protected enum e_code
        {
            orange = 0,
            green = 1,
            lime = 2,
            yellow = 3,
            brown = 4,
            red = 5
        }

        private e_code _code;

        public static readonly c_color_fennevan_1 cv_orange = new c_color_fennevan_1(e_code.orange);
        public static readonly c_color_fennevan_1 cv_green = new c_color_fennevan_1(e_code.green);
        public static readonly c_color_fennevan_1 cv_lime = new c_color_fennevan_1(e_code.lime);
        public static readonly c_color_fennevan_1 cv_yellow = new c_color_fennevan_1(e_code.yellow);
        public static readonly c_color_fennevan_1 cv_brown = new c_color_fennevan_1(e_code.brown);
        public static readonly c_color_fennevan_1 cv_red = new c_color_fennevan_1(e_code.red);

        private c_color_fennevan_1(e_code code)
        {
            _code = code;
        }

        public int code
        {
            get { return (int)_code; }
        }

        /// <summary>
        /// Returns true for the same reference or for another c_color_fennevan_1 with an equal
        /// code; null and other types give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(obj, this))
                return true;
            else if (obj is c_color_fennevan_1)
                return _code == ((c_color_fennevan_1)obj)._code;
            else return false;
        }

        public Boolean Equals(c_color_fennevan_1 obj)
        {
            if (this == obj) return true;
            return this._code == obj._code;
        }

        /// <summary>
        /// Handles null first so that comparing with null, as the code mappers do, never reads
        /// _code on a null reference.
        /// </summary>
        public static Boolean operator ==(c_color_fennevan_1 a, c_color_fennevan_1 b)
        {
            // If both are null, or both are same instance, return true.
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a._code == b._code;
        }

        /// <summary>
        /// If either side is null, the result is true unless both are null; otherwise it negates
        /// the code comparison, so it always agrees with ==.
        /// </summary>
        public static Boolean operator !=(c_color_fennevan_1 a, c_color_fennevan_1 b)
        {
            if (a == (c_color_fennevan_1)null || b == (c_color_fennevan_1)null)
            {
                return !Object.ReferenceEquals(a, b);
            }

            // Return true if the fields match:
            return !(a._code == b._code);
        }

        /// <summary>
        /// Uses the code as the hash, so equal colors hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return (int)_code;
        }
    }

    /// <summary>
    /// Same pattern as c_color_fennevan_1, but the constructor and code field are protected, so
    /// subclasses can create further values.
    /// </summary>
    public class c_color_fennevan_2
    {
        protected enum e_code
        {
            green = 0,
            lime = 1,
            yellow = 2,
            orange = 3,
            red = 4,
            red1 = 5
        }
        protected e_code _code;

        public static readonly c_color_fennevan_2 cv_green = new c_color_fennevan_2(e_code.green);
        public static readonly c_color_fennevan_2 cv_lime = new c_color_fennevan_2(e_code.lime);
        public static readonly c_color_fennevan_2 cv_yellow = new c_color_fennevan_2(e_code.yellow);
        public static readonly c_color_fennevan_2 cv_orange = new c_color_fennevan_2(e_code.orange);
        public static readonly c_color_fennevan_2 cv_red = new c_color_fennevan_2(e_code.red);
        public static readonly c_color_fennevan_2 cv_red1 = new c_color_fennevan_2(e_code.red1);

        protected c_color_fennevan_2(e_code code)
        {
            _code = code;
        }

        public int code
        {
            get { return (int)_code; }
        }

        public override bool Equals(object obj)
        {
            if (Object.ReferenceEquals(obj, this))
                return true;
            else if (obj is c_color_fennevan_2)
                return _code == ((c_color_fennevan_2)obj)._code;
            else return false;
        }

        public Boolean Equals(c_color_fennevan_2 obj)
        {
            if (this == obj) return true;
            return this._code == obj._code;
        }

        public static Boolean operator ==(c_color_fennevan_2 a, c_color_fennevan_2 b)
        {
            // If both are null, or both are same instance, return true.
            if (Object.ReferenceEquals(a, b))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null))
            {
                return false;
            }

            // Return true if the fields match:
            return a._code == b._code;
        }

        public static Boolean operator !=(c_color_fennevan_2 a, c_color_fennevan_2 b)
        {
            if (a == (c_color_fennevan_2)null || b == (c_color_fennevan_2)null)
            {
                return !Object.ReferenceEquals(a, b);
            }

            // Return true if the fields match:
            return !(a._code == b._code);
        }

        public override int GetHashCode()
        {
            return (int)_code;
        }
    }

    /// <summary>
    /// Read-only description of one nosology: id, parent id, name, sex, age range and the
    /// frequencies it is scored on.
    /// </summary>
    public class c_nosology_info
    {
        protected int _id;
        protected int _parent_id;
        protected string _name;
        protected c_sex _sex;
        protected int _from_age;
        protected int _till_age;
        protected double[] _freqs;

        public c_sex sex
        {
            get { return _sex; }
        }

        public int from_age
        {
            get { return _from_age; }
        }

        public int till_age
        {
            get { return _till_age; }
        }

        public int id
        {
            get { return _id; }
        }

        public string name
        {
            get { return _name; }
        }

        public int parent_id
        {
            get { return _parent_id; }
        }

        /// <summary>
        /// Returns the array stored by the constructor; c_nosology copies it into its own table, so
        /// that copy is not affected by later changes.
        /// </summary>
        public double[] freqs
        {
            get { return _freqs; }
        }

        public c_nosology_info(int id, string name, double[] freqs, c_sex sex,
                int from_age, int till_age, int parent_id)
        {
            _id = id;
            _parent_id = parent_id;
            _name = name;
            _sex = sex;
            _freqs = freqs;
            _from_age = from_age;
            _till_age = till_age;
        }
    }

    /// <summary>
    /// Scores one nosology against a delta spectrum; calculate fills the per-frequency table, the
    /// running totals, the percentage and the partial percentage string.
    /// </summary>
    public class c_nosology
    {
        protected readonly c_nosology_info _info;

        // Практическое количество совпадений
        protected int _pract_freq_coeff;
        // Теоретическое количество совпадений
        protected int _teor_freq_coeff;
        protected string _partial_coeff;
        protected double _coeff;
        /// <summary>
        /// One row per frequency. Column 0 is the frequency, 2 the count of bins above threshold, 3
        /// the count of bins in the window, 4 the last weight above threshold, 5 the summed weights
        /// above threshold and 6 the summed weights of all bins in the window.
        /// </summary>
        protected Double[,] _freqs;

        public c_nosology_info info
        {
            get { return _info; }
        }

        /// <summary>
        /// Puts each frequency in column 0 of a new n-by-7 table; the other columns start at 0.
        /// </summary>
        protected static Double[,] cast_freq_arrays(double[] arg)
        {
            Double[,] ret = new Double[arg.Length, 7];
            for (int i = 0; i < arg.Length; i++)
                ret[i, 0] = arg[i];
            return ret;
        }

        public c_nosology(c_nosology_info info)
        {
            _info = info;
            _pract_freq_coeff = 0;
            _teor_freq_coeff = 0;
            _freqs = cast_freq_arrays(info.freqs);
            _partial_coeff = String.Empty;
            _coeff = 0.0;
        }

        public int pract_freq_coeff
        {
            get { return _pract_freq_coeff; }
        }

        public int teor_freq_coeff
        {
            get { return _teor_freq_coeff; }
        }

        public Double[,] freqs
        {
            get { return _freqs; }
        }

        public string partial_coeff
        {
            get { return _partial_coeff; }
        }

        public double coeff
        {
            get { return _coeff; }
        }

        /// <summary>
        /// For each frequency, snaps it to the sampling grid, takes bins within ±param/1000 of it,
        /// and counts every bin as theoretical and every bin whose delta exceeds treshold as
        /// practical. The percentage is then practical over theoretical.
        /// </summary>
        public void calculate(c_weight[] delt, double param, c_weight_bound bounds, bool weights, double treshold)
        {
            // Практическое количество совпадений
            int part_pract_freq_coeff = 0;
            // Теоретическое количество совпадений
            int part_teor_freq_coeff = 0;
            double p = param / 1000;
            double sampling = c_pribor.cv_freq_sampling / c_pribor.cv_number_point;
            double center_freq;
            double left_bound,
                   right_bound;
            int lBound_id,
                rBound_id,
                weight;
            weights = false;
            // Only _coeff is reset; the totals and table columns keep accumulating across calls,
            // so a second call's _coeff reflects both calls, while the new partial value covers
            // only that call.
            _coeff = 0.0;

            for (int i = 0; i < this.freqs.GetLength(0); i++)
            {
                // For example, with sampling 0.5 and p = 1 (param 1000), a frequency of 10 gives a
                // window of 9..11.
                center_freq = this.CorrectFreq(freqs[i, 0], sampling);

                // Определяем границы интервала совпадения
                left_bound = center_freq - p;
                right_bound = center_freq + p;
                // The index range is widened by 5 bins on each side and clamped to the array. In
                // the example, bins 13..27 are scanned, and the test below keeps j = 18..22, that
                // is 9.0..11.0, five bins.
                lBound_id = (int)(left_bound / sampling) - 5;
                if (lBound_id < 0) lBound_id = 0;
                rBound_id = (int)(right_bound / sampling) + 5;
                if (rBound_id >= delt.Length) rBound_id = delt.Length - 1;
                for (int j = lBound_id; j <= rBound_id; j++)
                {
                    // Находим дельты для всех частот учавствующих в формуле
                    double k = (j * sampling) + 0.0001,
                            m = (j * sampling) - 0.0001;
                    // The ±0.0001 slack keeps bins that lie exactly on a window edge despite
                    // floating-point rounding.
                    if (k >= left_bound && m <= right_bound)
                    {
                        double delta = 0;
                        // Values are read from the next element, delt[j+1]; since rBound_id is
                        // clamped to the last index, j+1 can reach delt.Length, and that case uses
                        // 0.
                        if (j + 1 == delt.Length)
                            delta = 0;
                        else
                            delta = delt[j + 1].coeff;

                        // The weight comes from the coeff field, while the threshold test below
                        // uses the delta field of the same element.
                        weight = DeltToWeight(delta, bounds);
                        if (weights)
                        {
                            _teor_freq_coeff += weight;
                            part_teor_freq_coeff += weight;
                        }
                        else
                        {
                            _teor_freq_coeff++;
                            part_teor_freq_coeff++;
                        }
                        _freqs[i, 3] = _freqs[i, 3] + 1;
                        _freqs[i, 6] = _freqs[i, 6] + weight;

                        double delta1 = 0;
                        if (j + 1 == delt.Length)
                            delta1 = 0;
                        else
                            delta1 = delt[j + 1].delta;
                        if (delta1 > treshold)
                        {
                            if (weights)
                            {
                                _pract_freq_coeff += weight;
                                part_pract_freq_coeff += weight;
                            }
                            else
                            {
                                _pract_freq_coeff++;
                                part_pract_freq_coeff++;
                            }
                            _freqs[i, 2] = _freqs[i, 2] + 1;
                            _freqs[i, 4] = (double)weight;
                            _freqs[i, 5] = _freqs[i, 5] + (double)weight;
                        }
                    }
                }
            }
            // Example: 12 practical out of 16 theoretical gives 75. A full match gives 100, which
            // is capped to 99. Both ratios assume at least one bin was counted.
            _coeff = ((double)(_pract_freq_coeff) / (double)(_teor_freq_coeff)) * 100.0;
            if (_coeff >= 100) _coeff = 99;

            int part_coeff = (int)(((double)(part_pract_freq_coeff) / (double)(part_teor_freq_coeff)) * 100);
            // Appends this call's percentage followed by a comma, for example "75,"; GetCoeffByIdx
            // splits on these commas.
            _partial_coeff += part_coeff.ToString() + ',';
        }

        /// <summary>
        /// Bands: up to 33 gives 0, up to 50 gives 1, up to 65 gives 2, up to 75 gives 3, up to 90
        /// gives 4, up to 1000 gives 5. For example 75 gives 3 and 75.5 gives 4. Values above 1000,
        /// and NaN, give -1.
        /// </summary>
        public int GetColorByCoeff(double coeff)
        {
            if (coeff <= 33) return 0;
            else if (coeff > 33 && coeff <= 50) return 1;
            else if (coeff > 50 && coeff <= 65) return 2;
            else if (coeff > 65 && coeff <= 75) return 3;
            else if (coeff > 75 && coeff <= 90) return 4;
            else if (coeff > 90 && coeff <= 1000) return 5;
            else return -1;
        }

        /// <summary>
        /// Returns the percentage from the idx-th calculate call; an index past the number of calls
        /// throws.
        /// </summary>
        public int GetCoeffByIdx(int idxCoeff)
        {
            string[] parse = _partial_coeff.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            return int.Parse(parse[idxCoeff]);
        }

        /// <summary>
        /// Rounds freq to the nearest multiple of delta, with an exact half rounding down. For
        /// example, with delta 1, 10.3 gives 10, 10.5 gives 10 and 10.6 gives 11.
        /// </summary>
        private double CorrectFreq(double freq, double delta)
        {
            double rP = (freq / delta) - Math.Floor(freq / delta);
            int rO = (int)Math.Floor(freq / delta);
            if (rP > 0.5)
            {
                return delta * (rO + 1);
            }
            else
            {
                return delta * rO;
            }
        }

        /// <summary>
        /// Checks the bounds from maroon down to green and returns the truncated weight of the
        /// first bound that delt exceeds. A delta that exceeds none of them gets weight 1.
        /// </summary>
        private int DeltToWeight(double delt, c_weight_bound bounds)
        {
            int r = 1;
            if (delt > bounds.maroon)
            {
                r = (int)bounds.maroon_w;
            }
            else if (delt > bounds.red)
            {
                r = (int)bounds.red_w;
            }
            else if (delt > bounds.pink)
            {
                r = (int)bounds.pink_w;
            }
            else if (delt > bounds.yellow)
            {
                r = (int)bounds.yellow_w;
            }
            else if (delt > bounds.green)
            {
                r = (int)bounds.green_w;
            }
            return r;
        }
    }

    /// <summary>
    /// One channel: its phis and ener values and the spectrum loaded from its signal.
    /// </summary>
    public class c_point
    {
        protected int _phis;
        protected int _ener;
        protected c_spectr _spectr;

        public c_point()
        {
            _spectr = new c_spectr();
        }

        public int phis
        {
            get { return _phis; }
            set { _phis = value; }
        }

        public int ener
        {
            get { return _ener; }
            set { _ener = value; }
        }

        public c_spectr spectr
        {
            get { return _spectr; }
            set { _spectr = value; }
        }

        /// <summary>
        /// Uses CalculateDelts when prop is null or prop.delta is 1, and CalculateDeltsNew for any
        /// other delta setting.
        /// </summary>
        public c_weight[] GetDeltsBySpectr(i_mode typeCalc, c_type_delta type, c_testmode prop)
        {
            if (prop == null || prop.delta == 1)
                return spectr.CalculateDelts(typeCalc, type);
            else
                return spectr.CalculateDeltsNew(typeCalc, type);
        }

        /// <summary>
        /// Stores both values before loading the spectrum, so they are set even if loading the
        /// spectrum throws.
        /// </summary>
        public void LoadData(int vlPhis, int vlEner, ushort[] signal, bool log, c_testmode prop, string file)
        {
            _phis = vlPhis;
            _ener = vlEner;
            _spectr.LoadData(signal, log, prop, file);
        }
    }
}
