/*
 * Shows a fixed-size About dialog, centred on screen, whose content is built only when the window
 * loads. The text comes from the application name and the feature and licence fields. Callers must
 * set those fields before showing the window, because later changes are not displayed.
 */
using System.Windows;
using System.Windows.Controls;
using DrawingLib;

namespace lorlarel
{
    /// <summary>
    /// The About dialog: the program's name and version, the edition (feature) and the licence.
    /// </summary>
    public class AboutBox : Window
    {
        /// <summary>
        /// Read once, in Window_Loaded; an empty value leaves a blank line in the dialog.
        /// </summary>
        public string licence = "";
        public string feature = "";

        public AboutBox()
        {
            Title = Properties.Resources.loc01015;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            // Building the content at Loaded rather than here lets values assigned after
            // construction appear.
            Loaded += Window_Loaded;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            StackPanel panel = new StackPanel() { Margin = new Thickness(20), MinWidth = 300 };
            panel.Children.Add(new TextBlock() { Text = AppInfos.FullAppName, FontSize = 18 });
            panel.Children.Add(new TextBlock() { Text = feature, Margin = new Thickness(0, 10, 0, 0) });
            panel.Children.Add(new TextBlock() { Text = licence, Margin = new Thickness(0, 5, 0, 0) });
            // The button has no Click handler. Being both default and cancel, Enter or Escape
            // trigger it, and it closes a dialog opened with ShowDialog.
            Button ok = new Button() { Content = Properties.Resources.loc00003, Width = 90, Margin = new Thickness(0, 15, 0, 0), HorizontalAlignment = HorizontalAlignment.Right, IsDefault = true, IsCancel = true };
            panel.Children.Add(ok);
            Content = panel;
        }
    }
}
