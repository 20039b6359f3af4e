/*
 * Swaps the process's Win32 DLL directory for the given folders and keeps the old one, so a using
 * block can scope native library loading to those folders.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace lorlarel
{
    // Adds folders to the native DLL search path while it lives; Dispose restores the previous path.
    public class DllDirPathOverride : IDisposable
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool SetDllDirectory(string lpPathName);

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int GetDllDirectory(int nBufferLength, StringBuilder lpBuffer);

        private string previousPath;

        public DllDirPathOverride(List<string> folders)
        {
            StringBuilder sb = new StringBuilder(1024);
            GetDllDirectory(sb.Capacity, sb);
            previousPath = sb.ToString();
            // The folders are joined with semicolons into the one string SetDllDirectory receives.
            SetDllDirectory(string.Join(";", folders));
        }

        public void Dispose()
        {
            // An empty saved path becomes null, which restores Windows' default DLL search order.
            SetDllDirectory(string.IsNullOrEmpty(previousPath) ? null : previousPath);
        }
    }
}
