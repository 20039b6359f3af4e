using System;
using System.Windows;
using System.Windows.Controls;
using DrawingLib;

namespace lorlarel
{
    /// <summary>
    /// The start screen: MainWindow.StartSplash shows it on a thread of its own while the main
    /// window loads.
    /// </summary>
    public interface ISplashScreen
    {
        void AddMessage(string message);
        void LoadComplete();
    }

    /// <summary>
    /// The splash window: the program's name and the last loading step. Its methods may be
    /// called from any thread.
    /// </summary>
    public class SplashWindow : Window, ISplashScreen
    {
        TextBlock textblockMessage = new TextBlock();

        public SplashWindow()
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShowInTaskbar = false;
            Topmost = true;
            Width = 400;
            Height = 120;
            StackPanel panel = new StackPanel();
            panel.Margin = new Thickness(20);
            panel.Children.Add(new TextBlock() { Text = AppInfos.FullAppName, FontSize = 20 });
            textblockMessage.Margin = new Thickness(0, 20, 0, 0);
            panel.Children.Add(textblockMessage);
            Content = panel;
        }

        public void AddMessage(string message)
        {
            Dispatcher.BeginInvoke(new Action(() => textblockMessage.Text = message));
        }

        public void LoadComplete()
        {
            Dispatcher.BeginInvoke(new Action(() => { Close(); Dispatcher.InvokeShutdown(); }));
        }
    }
}
