/*
 * Holds a default mode built once in the static constructor, a few numeric helpers, and lookups
 * into c_sys.cv_nosologies_list.
 */
using System;
using brilarex.software;

namespace brilarex.program.last
{
    public class c_utils
    {
        /// <summary>
        /// Assigned only in the static constructor. The weight bound uses thresholds 3, 6, 9, 18
        /// and 100 with weights 2 to 6.
        /// </summary>
        public static readonly i_mode cv_sys_mode;

        static c_utils()
        {
            cv_sys_mode = new c_mode
            {
                mode_spectr = c_analize_mode.cv_avg,
                mode_delta = c_type_delta.cv_relhall,
                hall_norm = 35,
                freq_delt = 100,
                weight_bound = new c_weight_bound(3, 6, 9, 18, 100, 2, 3, 4, 5, 6),
                with_weights = true,
                window_size = 10,
                window_mode = c_window_mode.cv_dispersion,
                window_param = 1,
                is_fast = false,
                treshold_delta = 0.001,
                only_relative_in_semaphore = true,
                dispersion = false,
                age_condition = false
            };
        }
        
        /// <summary>
        /// Fractional part of the absolute value, so it is never negative: -2.75 gives 0.75.
        /// </summary>
        public static double frac(double arg)
        {
            return Math.Abs(arg) - (int) Math.Abs(arg);
        }

        /// <summary>
        /// Rounds to two decimals. Math.Round defaults to rounding half to even, so 0.125 becomes
        /// 12.5, then 12, then 0.12, while 1.236 becomes 1.24.
        /// </summary>
        public static double roundTo(double arg)
        {
            return Math.Round(arg * 100) / 100;
        }

        /// <summary>
        /// A byte is already 0 to 255, so the mask leaves it unchanged: 200 gives 200.
        /// </summary>
        public static int unsignedToBytes(byte b)
        {
            return b & 0xFF;
        }

        /// <summary>
        /// Maps 21 sparse ids, in ascending order, to list positions 0 to 20; for example, 24 gives
        /// index 5. Any other id returns null.
        /// </summary>
        public static string getNosologyNameById(int id)
        {
            switch (id)
            {
                case 1:
                    return c_sys.cv_nosologies_list[0];
                case 4:
                    return c_sys.cv_nosologies_list[1];
                case 11:
                    return c_sys.cv_nosologies_list[2];
                case 14:
                    return c_sys.cv_nosologies_list[3];
                case 18:
                    return c_sys.cv_nosologies_list[4];
                case 24:
                    return c_sys.cv_nosologies_list[5];
                case 27:
                    return c_sys.cv_nosologies_list[6];
                case 29:
                    return c_sys.cv_nosologies_list[7];
                case 33:
                    return c_sys.cv_nosologies_list[8];
                case 35:
                    return c_sys.cv_nosologies_list[9];
                case 39:
                    return c_sys.cv_nosologies_list[10];
                case 45:
                    return c_sys.cv_nosologies_list[11];
                case 48:
                    return c_sys.cv_nosologies_list[12];
                case 50:
                    return c_sys.cv_nosologies_list[13];
                case 54:
                    return c_sys.cv_nosologies_list[14];
                case 57:
                    return c_sys.cv_nosologies_list[15];
                case 60:
                    return c_sys.cv_nosologies_list[16];
                case 66:
                    return c_sys.cv_nosologies_list[17];
                case 71:
                    return c_sys.cv_nosologies_list[18];
                case 72:
                    return c_sys.cv_nosologies_list[19];
                case 73:
                   return c_sys.cv_nosologies_list[20];
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns the c_sys array reference itself, not a copy.
        /// </summary>
        public static string[] loadNosologiesList()
        {
            return c_sys.cv_nosologies_list;
        }

        /// <summary>
        /// Returns the entry at index number when 0 &lt;= number &lt; Length, otherwise null. This
        /// is a bounds-checked index into the same list.
        /// </summary>
        public static string getOrganByNumber(int number)
        {
            for (int i = 0; i < c_sys.cv_nosologies_list.Length; i++)
            {
                if (number == i)
                {
                    return c_sys.cv_nosologies_list[i];
                }
            }

            return null;
        }
    }
}
