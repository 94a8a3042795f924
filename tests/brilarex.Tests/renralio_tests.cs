/*
 * Unit tests of renralio parts that need no hardware or WPF: the Fourier transform, localization
 * from embedded culture files, the page controller's redirect and nested-change rules, email
 * validation, and Bluetooth address parsing.
 */
using System;
using System.Linq;
using Xunit;
using renralio.hardware;
using renralio.localization;
using renralio.math;
using renralio.service;
using renralio.ui;

namespace brilarex.Tests
{
    public class renralio_tests
    {
        [Fact]
        public void fourier_finds_the_bin_of_a_sine()
        {
            // Amplitude 3 at exactly 37 cycles over 1024 points: there is no leakage, so the
            // spectrum has magnitude 3 × 1024 / 2 = 1536 at bin 37 and at its mirror bin 987, and
            // almost nothing elsewhere.
            const int points = 1024;
            c_curve_1d signal = new c_curve_1d(points);
            for (int i = 0; i < points; i++)
                signal.append(3.0 * Math.Sin(2 * Math.PI * 37 * i / points));

            c_curve_1d spectrum = c_fourier.analisys(signal, "", points, false);

            Assert.Equal(points, spectrum.count);
            Assert.Equal(3.0 * points / 2, spectrum[37], 6);
            Assert.Equal(3.0 * points / 2, spectrum[points - 37], 6);
            // Only the lower half is checked; the upper half mirrors it.
            for (int k = 0; k < points / 2; k++)
                if (k != 37)
                    Assert.True(spectrum[k] < 1e-6);
        }

        static c_localization load_cultures(string[] confirmation)
        {
            // The resource name is the default namespace plus the `data` folder plus the file
            // name; `c_test_localization` disposes each stream after adding it.
            return new c_test_localization(new[] { "culture_base.xml", "culture_child.xml" }.Select(name =>
                typeof(renralio_tests).Assembly.GetManifestResourceStream("brilarex.Tests.data." + name)), confirmation);
        }

        [Fact]
        public void localization_finds_a_code_by_its_first_part_and_falls_back_to_the_parent()
        {
            c_localization loc = load_cultures(null);

            // "ru-RU" matches on its first part, "ru", and selects the culture named child.
            Assert.Equal("child", loc.change_current_by_code("ru-RU").name);
            Assert.Equal("Privet", loc.localize_uid("hello"));
            // A uid missing in child is taken from its parent, base; a uid in neither gives null.
            Assert.Equal("Base", loc.localize_uid("only_base"));
            Assert.Null(loc.localize_uid("missing"));

            Assert.Equal("base", loc.change_current_by_code("de").name);
            // The confirmation list limits which cultures are kept; naming only base leaves one
            // language.
            Assert.Single(load_cultures(new[] { "base" }).languages);
        }

        /// <summary>
        /// Records each activation and deactivation, and can redirect or throw, so the controller's
        /// calls can be checked.
        /// </summary>
        class c_test_page : i_page
        {
            public c_page_navigation redirect;
            public i_page_param activated;
            public int deactivated;
            public bool fail;
            public object tag { get; set; }
            public c_page_navigation on_redirect(i_page_param param) { return redirect; }
            public void on_activate(i_page_param param) { activated = param; if (fail) throw new InvalidOperationException(); }
            public void on_deactivate() { deactivated++; }
        }

        [Fact]
        public void page_controller_follows_a_redirect_and_refuses_a_nested_change()
        {
            c_page_controller controller = new c_page_controller();
            c_test_page first = new c_test_page(), guarded = new c_test_page(), target = new c_test_page();
            c_page_param param = new c_page_param();
            controller.add("first", first);
            controller.add("guarded", guarded);
            controller.add("target", target);
            controller.page_change(first);

            guarded.redirect = new c_page_navigation(target, param);
            bool nested = true;
            // Tries to change the page from inside the activate event; the result is kept in
            // `nested` and is expected to be false.
            controller.event_page_activate += (s, a) => nested = controller.page_change(first);
            // Asking for guarded ends on target with the redirect's parameter, and guarded itself
            // is never activated.
            Assert.True(controller.page_change(controller.get_page_by_name("guarded")));

            Assert.Same(target, controller.current);
            Assert.Same(param, target.activated);
            Assert.Null(guarded.activated);
            Assert.Equal(1, first.deactivated);
            Assert.False(nested);

            // a page that fails to open does not block the next change
            guarded.redirect = null;
            guarded.fail = true;
            // The exception from `on_activate` comes out of `page_change`.
            Assert.Throws<InvalidOperationException>(() => controller.page_change(guarded));
            // The change succeeds, so a failed activation must not leave a change marked as
            // running.
            Assert.True(controller.page_change(first));
        }

        [Theory]
        [InlineData("user@example.com", true)]
        [InlineData("User Name <user@example.com>", false)]
        [InlineData("user@", false)]
        [InlineData("", false)]
        [InlineData(null, false)]
        public void email_is_valid_only_for_a_plain_address(string address, bool valid)
        {
            // A null address is kept as an empty string. The display-name form and an address
            // without a domain are invalid.
            c_email mail = new c_email(address);
            Assert.Equal(valid, mail.is_valid);
            Assert.Equal(address ?? string.Empty, mail.address);
        }

        [Fact]
        public void bluetooth_device_info_parses_an_address()
        {
            // The colon form and the plain form give the same upper-case 12-digit identifier; a
            // short address gives null.
            Assert.Equal("001122AABBCC", c_bluetooth.get_device_info("00:11:22:aa:bb:cc").identifier);
            Assert.Equal("001122AABBCC", c_bluetooth.get_device_info("001122AABBCC").identifier);
            Assert.Null(c_bluetooth.get_device_info("00:11:22"));
            Assert.Empty(c_bluetooth.enum_device_info());
        }
    }
}
