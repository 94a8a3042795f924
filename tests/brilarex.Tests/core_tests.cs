/*
 * Tests two rules of the per-organ result: colour constants and null compare correctly through
 * `!=`, and the semaphore for the age of 55 picks shape 5 with its text id. A second test checks
 * the per-point hall deltas of a doubling spectrum. Two small helpers make this possible:
 * `c_uid_culture` returns each text id unchanged, and `c_test_spectr` fills a `c_spectr` from a
 * plain array.
 */
using System.Linq;
using Xunit;
using renralio.localization;
using brilarex.program.last;

namespace brilarex.Tests
{
    // The rules of the per-organ result (brilarex.program.last) that the measurement rests on
    public class core_tests
    {
        /// <summary>
        /// Localizes every uid to itself, so `text_id_result_top` can be compared with the raw id;
        /// `info` is null.
        /// </summary>
        class c_uid_culture : i_culture
        {
            public i_culture_info info { get { return null; } }
            public string localize_uid(string id) { return id; }
        }

        class c_test_spectr : c_spectr
        {
            /// <summary>
            /// Puts the samples straight into `c_spectr`'s `_data`, and sets `_points` to the array
            /// length.
            /// </summary>
            public c_test_spectr(double[] data) { _data = data; _points = data.Length; }
        }

        [Fact]
        public void colours_compare_unequal_to_null_and_the_semaphore_covers_the_age_of_55()
        {
            Assert.True(c_color_fennevan_1.cv_red != null);
            // A null colour on the left must still equal null, so `!=` has to deal with a null
            // operand itself.
            Assert.False((c_color_fennevan_1)null != null);
            Assert.True(c_color_fennevan_2.cv_red != null);
            Assert.False((c_color_fennevan_2)null != null);
            Assert.True(c_color_fennevan_2.cv_red != c_color_fennevan_2.cv_lime);

            c_shape_info sem = c_fennevan_message_controller.TurnOnSemaphore(0, 10, 0, 1, 55, new c_uid_culture());
            Assert.Equal(5, sem.shape_tag);
            Assert.Equal("result_top_for_2", sem.text_id_result_top);
        }

        [Fact]
        public void hall_deltas_flag_each_point_from_the_raw_deltas()
        {
            // doubling values: every relative delta is 0.5, so no point stands out of its neighbours
            c_weight[] r = new c_test_spectr(Enumerable.Range(0, 12).Select(i => (double)(1 << i)).ToArray())
                .CalculateDelts(c_utils.cv_sys_mode, c_type_delta.cv_relhall);

            Assert.Equal(new[] { 0, 0, 0.5, 0, 0, 0, 0, 0, 0, 0, 0.5, 0 }, r.Select(w => w.delta));
        }
    }
}
