/*
 * Loads the mode through `controller.loadMode` with a fresh temporary data folder, first without a
 * catalogue and then with the sample `mode.xml`. The answers are checked for valid devices,
 * languages, recommendations, complexes and the companies for each organ. A static hook lets the
 * runtime find the WPF types in the mode's signatures.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Loader;
using Xunit;
using mode_controller;

namespace brilarex.Tests
{
    public class mode_tests : IDisposable
    {
        /// <summary>
        /// `Resolving` runs only after normal probing fails, and returning null for any other name
        /// leaves that failure as it was. Registering it in the static constructor adds the handler
        /// only once.
        /// </summary>
        static mode_tests()
        {
            // No WPF here: the types in the mode's signatures come from tests/PresentationCore.
            AssemblyLoadContext.Default.Resolving += (context, name) => name.Name == "PresentationCore"
                ? context.LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "PresentationCore.dll")) : null;
        }

        /// <summary>
        /// xUnit makes a new instance for each test, so each test has its own folder, and `Dispose`
        /// removes it with its contents.
        /// </summary>
        private readonly string _path_data = Directory.CreateTempSubdirectory("mode_").FullName;

        public void Dispose()
        {
            Directory.Delete(_path_data, true);
        }

        [Fact]
        public void without_a_catalogue_there_is_no_mode()
        {
            Assert.Null(controller.loadMode(AppContext.BaseDirectory, _path_data));
        }

        [Fact]
        public void the_mode_answers_from_its_catalogue()
        {
            // The sample catalogue is copied from the test output into the data folder, where the
            // mode looks for it.
            File.Copy(Path.Combine(AppContext.BaseDirectory, "mode.xml"), Path.Combine(_path_data, "mode.xml"));
            mode_controller.mode m = controller.loadMode(AppContext.BaseDirectory, _path_data);

            Assert.NotNull(m);
            Assert.Equal(new[] { "0xA8000000", "0xA8500000" }, m.get_valid_devices());
            Assert.Equal(new[] { "russian", "english" }, m.get_localization());
            m.localization("en");
            Assert.Equal("Heart", m.get_recomendation(2));
            Assert.Equal(new[] { new[] { "Cardio complex", "https://example.org/cardio" }, new[] { "Rest", "" } }, m.get_complexes(2, 2));
            // The test expects an empty array, not null, when organ 8 has no complex for value 2.
            Assert.Empty(m.get_complexes(8, 2));

            // One dictionary for each of the 22 organ positions, keyed by company id.
            var organs = m.get_shop_organ_companyes(2);
            Assert.Equal(new[] { 10, 20 }, organs[2].Keys.OrderBy(k => k));
            Assert.Equal(new[] { 10 }, organs[8].Keys);
            Assert.Empty(organs[1]);
            Assert.Equal(new[] { 20 }, m.get_shop_organ_companyes(1)[2].Keys);
            // Null when no company in the catalogue lists value 5.
            Assert.Null(m.get_shop_organ_companyes(5));
        }
    }
}
