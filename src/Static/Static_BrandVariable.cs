/*
 * Mutable brand settings: a display name, package, installer and updater file names, and a print
 * logo path, all writable at runtime.
 */
using UnityEngine;

namespace Static
{ 
    public static class Static_BrandVariable
    {
        public static string BrandName { get; set; } = "SUPER WIN";

        public static string ApkName { get; set; } = "superwin.apk";

        public static string InstallerName { get; set; } = "superwin.msi";

        public static string UpdaterName { get; set; } = "updater.exe";

        public static string PrintLogoLocation { get; set; } = "";

    }
}
