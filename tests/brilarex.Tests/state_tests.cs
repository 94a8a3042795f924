/*
 * Tests `c_state`: the first start, saving at `Dispose` and reading back under another culture,
 * the archive and its raw files, the basket, the result worked out from all-zero samples, and the
 * layout of written raw files. Each test gets a fresh temporary `c_state.path_data`, set in the
 * constructor and deleted in `Dispose`. `logged_in` creates and logs in a profile and loads its
 * archive; `zero_measure` builds 12 data sets of 65536 zeros.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;
using renralio.service;
using brilarex.program;
using brilarex.software;

namespace brilarex.Tests
{
    // c_state.path_data is static: every test class that sets it joins this collection.
    [Collection("c_state.path_data")]
    public class state_tests : IDisposable
    {
        public state_tests()
        {
            c_state.path_data = Directory.CreateTempSubdirectory("state_").FullName;
        }

        public void Dispose()
        {
            Directory.Delete(c_state.path_data, true);
        }

        static c_state logged_in(e_human_sex sex)
        {
            c_state state = c_state.create();
            // The birthday is 30 years and one day back, so it never falls on the day the test
            // runs.
            state.profiles.add("ann", "", "pw", new c_email("ann@example.org"), DateTime.Now.AddYears(-30).AddDays(-1), sex, null);
            state.profiles.current_change("ann", "pw");
            // Loads the archive of the logged-in profile; with no profile it stays null.
            state.archive_update();
            return state;
        }

        static c_measure zero_measure()
        {
            c_measure measure = new c_measure();
            for (int i = 0; i < 12; i++)
            {
                c_measure_data data = new c_measure_data();
                for (int j = 0; j < 65536; j++)
                    data.add(0);
                measure.add(data);
            }
            return measure;
        }

        [Fact]
        public void a_first_start_has_no_profile_and_a_language()
        {
            c_state state = c_state.create();

            Assert.Equal(0, state.profiles.count);
            Assert.Null(state.archive);
            Assert.Equal("ru", state.config.localize);
        }

        [Fact]
        public void profiles_and_config_are_saved_at_exit_and_read_back()
        {
            // `CurrentCulture` is per thread, so the test restores it in `finally` to keep it from
            // affecting later tests.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // saved under one regional date format, read under another
                CultureInfo.CurrentCulture = new CultureInfo("ru-RU");
                c_state state = logged_in(e_human_sex.woman);
                DateTime birthday = state.profiles.current.birthday;
                state.profiles.set_remember(true);
                state.config.localize = "en";
                // Saving happens in `Dispose`; nothing is written before it.
                state.Dispose();

                CultureInfo.CurrentCulture = new CultureInfo("en-US");
                c_state again = c_state.create();
                Assert.Equal("ann", again.profiles.current.name);
                Assert.Equal(e_human_sex.woman, again.profiles.current.sex);
                // The birthday was written under ru-RU and is read back under en-US, yet must give
                // the same date.
                Assert.Equal(birthday, again.profiles.current.birthday);
                Assert.NotNull(again.archive);
                Assert.Equal("en", again.config.localize);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void the_archive_keeps_results_and_times_and_deletes_raw_files()
        {
            c_state state = logged_in(e_human_sex.man);
            c_archive_item first = state.archive.add();
            // Jagged results, including an empty inner array, must come back unchanged.
            first.result = new[] { new[] { 1, 2 }, new int[0], new[] { 5, 4, 3 } };
            c_archive_item second = state.archive.add();
            second.result = new[] { new[] { 3 } };
            state.archive.save();
            string prefix = state.get_archive_item_filename(first.id), suffix = state.get_archive_item_suffix();
            for (int i = 0; i < 3; i++)
                File.WriteAllText(c_measure.makename(prefix, suffix, i), "x");

            // Reads the archive back from disk.
            state.archive_update();
            Assert.Equal(2, state.archive.count);
            Assert.Equal(first.time, state.archive[0].time);
            Assert.Equal(first.result, state.archive[0].result);
            Assert.Equal(second.result, state.archive[1].result);
            // Each item has its own file prefix, so deleting one leaves the other's files alone.
            Assert.NotEqual(prefix, state.get_archive_item_filename(state.archive[1].id));

            // Deleting the first item removes its raw files, and the second item moves to index 0.
            Assert.True(state.archive.delete(state.archive[0], prefix, suffix));
            Assert.False(File.Exists(c_measure.makename(prefix, suffix, 0)));
            Assert.Equal(second.time, state.archive[0].time);
        }

        [Fact]
        public void the_basket_counts_items_per_company_and_clears()
        {
            c_state state = c_state.create();
            state.shop_add(0, 7, 1);
            state.shop_add(3, 7, 2);
            state.shop_add(3, 8, 1);

            Assert.Equal(3, state.shop_count());
            // Three additions give two entries, one per company, with company 7, added first,
            // coming first.
            Assert.Equal(new[] { 7, 8 }, state.shop_get().Select(b => b.company));
            state.shop_clear();
            Assert.Equal(0, state.shop_count());
        }

        [Fact]
        public void zero_samples_give_the_worked_out_result()
        {
            c_state state = logged_in(e_human_sex.man);
            c_measure measure = zero_measure();
            measure.process(state.profiles.current, state.device, false, null, null);

            // Each row has 16 + 5 = 21 entries.
            int[] sys = Enumerable.Repeat(2, 16).Concat(new[] { 1, 1, 2, 2, 2 }).ToArray();
            int[] org = Enumerable.Repeat(5, 16).Concat(Enumerable.Repeat(1, 5)).ToArray();
            Assert.Equal(new[] { sys, org, new[] { 5, 1, 1, 1, 1, 5 }, org, sys }, measure.result);
        }

        [Fact]
        public void raw_files_are_written_in_the_layout_the_measuring_page_reads()
        {
            c_state state = logged_in(e_human_sex.man);
            c_measure measure = new c_measure();
            for (int i = 0; i < 12; i++)
            {
                c_measure_data data = new c_measure_data();
                for (int j = 0; j < 65536; j++)
                    data.add((ushort)((i * 7 + j) & 0xFFF));
                measure.add(data);
            }
            c_archive_item item = state.archive.add();
            item.result = new int[0][];
            state.archive.save();
            string prefix = state.get_archive_item_filename(item.id);
            measure.write(prefix, state.get_archive_item_suffix());

            for (int f = 0; f < 3; f++)
            {
                // Twelve data sets are written to three files of four each.
                string[] lines = File.ReadAllLines(c_measure.makename(prefix, ".brt3", f));
                Assert.Equal("Points:65536", lines[3]);
                // Five header lines, with the point count on the fourth. After them come 4 × 65536
                // = 262144 values on 16384 lines, 16 per line.
                Assert.Equal(5 + 16384, lines.Length);
                // Each value is hex and ends with `h`, so splitting on `h` gives the values.
                ushort[] values = lines.Skip(5).SelectMany(l => l.Split('h', StringSplitOptions.RemoveEmptyEntries))
                    .Select(v => ushort.Parse(v, System.Globalization.NumberStyles.HexNumber)).ToArray();
                for (int m = 0; m < 4; m++)
                    Assert.Equal(measure[f * 4 + m].array, values.Skip(m * 65536).Take(65536));
            }
        }
    }
}
