/*
 * Loads the mode plugin by reflection and returns it only after init succeeds, otherwise null.
 */
using System;
using renralio;

namespace mode_controller {
    public class controller {
        public static mode loadMode(string path_work, string path_data) {
            try {
                // A missing type throws, because throwOnError is true, and the catch below turns
                // that into null.
                mode rm = Activator.CreateInstance(Type.GetType("mode.mode, mode", true)) as mode;
                if (rm == null || !rm.init(path_work, path_data)) return null;
                return rm;
            } catch (Exception) {
                return null;
            }
        }
    }
}
