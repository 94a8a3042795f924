/*
 * Checks that the program's localization files and embedded resources cover everything its source
 * code refers to. The helpers find the program's source tree from this test file's own path, read
 * each .cs and .xaml file outside obj and bin folders, and load every culture file listed in
 * resource/localization.xml. One test collects uid literals with regexes and requires each culture
 * to resolve all of them. Another matches resource paths named in the code and in the culture
 * texts against the keys of the assembly's brilarex.g.resources. The third asks
 * c_fennevan_message_controller for a text for every organ, nosology and colour combination.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Xunit;
using renralio.localization;
using brilarex.program.last;

namespace brilarex.Tests
{
    public class ui_resources_tests
    {
        // the uids the program's code and XAML use: localize_uid("…"); Uid="…", x:Uid="…", .Uid = "…";
        // the literals of c_sys.cv_nosologies_list, of the result_* texts and of the label_* rows and units
        static readonly Regex[] cv_uid_patterns = {
            new Regex("localize_uid\\(\"([^\"]+)\"\\)"),
            new Regex("Uid\\s*=\\s*\"([^\"]+)\""),
            new Regex("\"((?:nosology_name|result|label)_[^\"]+)\""),
        };

        static string program_source([CallerFilePath] string file = "")
        {
            // The compiler fills file with this source file's path at build time, so the test
            // finds the source tree whatever the working directory: tests/brilarex.Tests leads
            // through ../../ to src/brilarex.
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "../../src/brilarex"));
        }

        static IEnumerable<string> source_texts()
        {
            string root = program_source();
            // Only the path below root is split, on either separator, so a bin or obj folder above
            // the source root does not exclude every file; root/obj/x.cs splits to "", "obj" and
            // "x.cs" and is skipped.
            return Directory.EnumerateFiles(root, "*.*", SearchOption.AllDirectories)
                .Where(f => (f.EndsWith(".cs") || f.EndsWith(".xaml"))
                    && !f.Substring(root.Length).Split('/', '\\').Any(part => part == "obj" || part == "bin"))
                .Select(File.ReadAllText);
        }

        static XElement localization_list()
        {
            return XElement.Load(Path.Combine(program_source(), "resource/localization.xml"));
        }

        // each culture file of /resource/localization.xml
        static c_test_localization load_cultures()
        {
            // Each path attribute is resolved against the source tree rather than the build
            // output, so the culture files are read as edited.
            return new c_test_localization(localization_list().Descendants("file").Select(file =>
                (Stream)File.OpenRead(Path.Combine(program_source(), (string)file.Attribute("path")))), null);
        }

        [Fact]
        public void every_listed_culture_loads_and_resolves_every_uid_the_code_uses()
        {
            c_test_localization loc = load_cultures();
            // Every entry of added must be true, and there must be as many loaded languages as
            // entries.
            Assert.All(loc.added, Assert.True);
            Assert.Equal(loc.added.Length, loc.languages.Length);
            Assert.Contains(loc.languages, c => c.info.name == (string)localization_list().Attribute("default"));

            HashSet<string> uids = new HashSet<string>(source_texts().SelectMany(text =>
                cv_uid_patterns.SelectMany(p => p.Matches(text).Select(m => m.Groups[1].Value))));
            // If a pattern stopped matching, uids would shrink and the per-culture check below
            // would pass on fewer uids; these known ids are required to be found.
            Assert.Superset(new HashSet<string> { "source_help", "profile_add_email", "nosology_name_lumbar spine", "result_final_25_0", "label_year" }, uids);

            foreach (i_culture culture in loc.languages)
            {
                // A null and an empty translation both count as missing, and the failure message
                // names every missing uid of the culture.
                string[] missing = uids.Where(uid => string.IsNullOrEmpty(culture.localize_uid(uid))).ToArray();
                Assert.True(missing.Length == 0, culture.info.name + " lacks " + string.Join(", ", missing));
            }
        }

        [Fact]
        public void every_resource_the_code_names_ships_with_the_program()
        {
            HashSet<string> resources = new HashSet<string>();
            using (ResourceReader reader = new ResourceReader(typeof(c_sys).Assembly.GetManifestResourceStream("brilarex.g.resources")))
                for (IDictionaryEnumerator e = reader.GetEnumerator(); e.MoveNext();)
                    resources.Add((string)e.Key);

            List<string> named = source_texts().SelectMany(text =>
                Regex.Matches(text, "\"([\\\\/]+resource[\\\\/][^\"]+)\"").Select(m => m.Groups[1].Value)).ToList();
            named.AddRange(localization_list().Descendants("file").Select(f => (string)f.Attribute("path")));
            foreach (i_culture culture in load_cultures().languages)
            {
                // c_page_help opens the program folder + source_help; the others are read as pack resources
                Assert.True(File.Exists(AppContext.BaseDirectory.TrimEnd('/', '\\') + culture.localize_uid("source_help").Replace('\\', '/')));
                named.Add(culture.localize_uid("source_policy"));
                string mail = culture.localize_uid("email_password_restore");
                named.Add(mail);
                string body = File.ReadAllText(program_source() + mail);
                // The restore mail is read from the source tree and must keep both placeholders.
                Assert.Contains("&login;", body);
                Assert.Contains("&password;", body);
            }

            // Guards the path regex: this known literal must still be matched.
            Assert.Contains(@"\resource\help\energy.png", named);
            foreach (string path in named)
                Assert.Contains(Regex.Replace(path, "[\\\\/]+", "/").TrimStart('/').ToLowerInvariant(), resources);
        }

        [Fact]
        public void fennevan_message_has_a_text_for_each_organ_and_nosology_colour()
        {
            i_culture[] cultures = load_cultures().languages;
            Assert.NotEmpty(cultures);
            // 5 organs × 5 nosologies × 7 semaphore values gives 175 calls per culture, each with
            // only the semaphore set in the shape.
            foreach (i_culture culture in cultures)
                for (int organ = 1; organ <= 5; organ++)
                    for (int nosology = 1; nosology <= 5; nosology++)
                        for (int semaphore = 1; semaphore <= 7; semaphore++)
                            Assert.NotEmpty(c_fennevan_message_controller.getMessageByFennevan(
                                new c_shape_info(semaphore, 0, null, null), "", organ, nosology, culture));
        }
    }
}
