/*
 * Builds the print selection dialog entirely in code: one check box per entry of views, captioned
 * from resources in the same order, then OK and Cancel buttons. The caller sets actualView before
 * showing the window. On Loaded, each box is ticked when actualView holds that view's flag. OK
 * rebuilds actualView from the ticked boxes and closes with DialogResult true, while Cancel leaves
 * actualView as it was.
 */
using System.Windows;
using System.Windows.Controls;

namespace lorlarel
{
    /// <summary>
    /// The print dialog: the print views to print (print, PDF or JPG by type), one box each,
    /// ticked as actualView comes in and handed back in actualView on OK.
    /// </summary>
    public class PrintWindow : Window
    {
        public viewsToPrint actualView = viewsToPrint.vtpNone;
        public int type;

        /// <summary>
        /// The order must match the captions array in the constructor and the boxes array, because
        /// all three are paired by index. HasFlag and |= treat each entry as a flag.
        /// </summary>
        viewsToPrint[] views = { viewsToPrint.vtpProjectdata, viewsToPrint.vtpFloorplan, viewsToPrint.vtpSteps,
            viewsToPrint.vtpBeams, viewsToPrint.vtpStepmounts, viewsToPrint.vtp3D, viewsToPrint.vtpPartslist };
        CheckBox[] boxes;

        public PrintWindow(Window owner)
        {
            Owner = owner;
            Title = Properties.Resources.loc01018;
            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // the captions of the print view tabs, in the order of views
            string[] captions = { Properties.Resources.loc01168, Properties.Resources.loc01185, Properties.Resources.loc01197,
                Properties.Resources.loc01205, Properties.Resources.loc01215, Properties.Resources.loc01221, Properties.Resources.loc01237 };
            StackPanel panel = new StackPanel() { Margin = new Thickness(15) };
            // Sized from views so that Window_Loaded and buttonOK_Click can walk both arrays with
            // one index.
            boxes = new CheckBox[views.Length];
            for (int i = 0; i < views.Length; i++)
            {
                boxes[i] = new CheckBox() { Content = captions[i], Margin = new Thickness(0, 0, 0, 8) };
                panel.Children.Add(boxes[i]);
            }
            StackPanel buttons = new StackPanel() { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            Button ok = new Button() { Content = Properties.Resources.loc00003, Width = 90, Margin = new Thickness(0, 10, 10, 0), IsDefault = true };
            // IsCancel lets Escape close the dialog without running the OK handler, so actualView
            // keeps the value it came in with.
            Button cancel = new Button() { Content = Properties.Resources.loc00002, Width = 90, Margin = new Thickness(0, 10, 0, 0), IsCancel = true };
            ok.Click += buttonOK_Click;
            buttons.Children.Add(ok);
            buttons.Children.Add(cancel);
            panel.Children.Add(buttons);
            Content = panel;
            // Ticking waits for Loaded, so a value assigned to actualView after construction but
            // before the window is shown still appears in the boxes.
            Loaded += Window_Loaded;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            for (int i = 0; i < views.Length; i++) boxes[i].IsChecked = actualView.HasFlag(views[i]);
        }

        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            // Cleared first so that views whose box was unticked drop out. For example, ticking
            // only the floor plan and 3D boxes yields vtpFloorplan | vtp3D.
            actualView = viewsToPrint.vtpNone;
            for (int i = 0; i < views.Length; i++)
                if (boxes[i].IsChecked == true) actualView |= views[i];
            DialogResult = true;
        }
    }
}
