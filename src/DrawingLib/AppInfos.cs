using System;
using System.IO;
using System.Linq;

namespace DrawingLib
{
    // The program's name, version, project file extension and folders.
    public static class AppInfos
    {
        public static readonly string ApplicationName = "LorlaRel";

        // The major part of the program's assembly version, a year.
        public static readonly string AppVersionName = typeof(AppInfos).Assembly.GetName().Version.Major.ToString();

        public static string FullAppName => ApplicationName + " " + AppVersionName;

        // Project files carry the version they were written with: ".tc2021".
        public static string DefaultExtension => ".tc" + AppVersionName;

        // The versions before this one, newest first, back to 2016.
        public static string[] AppPrevVersions => Enumerable.Range(2016, int.Parse(AppVersionName) - 2016).Reverse().Select(v => v.ToString()).ToArray();

        public static string PathToProgramData => Folder(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationName));

        public static string PathToExportFolder => Folder(Path.Combine(PathToProgramData, "Export"));

        // Shipped next to the program.
        public static string PathToTexturesFolder => Path.Combine(Path.GetDirectoryName(typeof(AppInfos).Assembly.Location), "Textures");

        private static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
