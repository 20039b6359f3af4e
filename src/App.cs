using System;
using System.Windows;

namespace lorlarel
{
    /// <summary>
    /// The program's start: keeps the command-line arguments (the first may name a project file
    /// that MainWindow opens) and shows the main window.
    /// </summary>
    public class App : Application
    {
        public static string[] mArgs = new string[0];

        [STAThread]
        public static void Main(string[] args)
        {
            mArgs = args;
            App app = new App();
            app.Run(new MainWindow());
        }
    }
}
