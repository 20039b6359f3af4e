using System.Reflection;

// The major part is the version year that AppInfos.AppVersionName reports.
[assembly: AssemblyVersion("2021.1.0.0")]
