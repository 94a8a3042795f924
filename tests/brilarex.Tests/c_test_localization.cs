using System.Collections.Generic;
using System.IO;
using System.Linq;
using renralio.localization;

namespace brilarex.Tests
{
    // c_localization reads its file list through WPF's Application (add_resource), which the plain runtime
    // lacks: the tests hand each culture file to c_localization's own add()
    class c_test_localization : c_localization
    {
        /// <summary>
        /// One entry per culture file, in the order given: whether add() accepted that file.
        /// </summary>
        public readonly bool[] added;

        public c_test_localization(IEnumerable<Stream> files, string[] confirmation)
        {
            // ToArray runs every add() here in the constructor, and each stream is closed once
            // add() returns or throws.
            added = files.Select(stream =>
            {
                using (stream)
                    return add(stream, confirmation);
            }).ToArray();
        }
    }
}
