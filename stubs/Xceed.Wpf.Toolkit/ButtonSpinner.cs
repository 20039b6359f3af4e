// Stands in for the WPF toolkit's ButtonSpinner, SpinEventArgs and SpinDirection: content beside
// an up and a down button that raise Spin.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Xceed.Wpf.Toolkit
{
    public enum SpinDirection { Increase, Decrease }

    public class SpinEventArgs : EventArgs
    {
        public SpinEventArgs(SpinDirection direction) { Direction = direction; }
        public SpinDirection Direction { get; private set; }
    }

    public class ButtonSpinner : ContentControl
    {
        public event EventHandler<SpinEventArgs> Spin;

        public ButtonSpinner()
        {
            FrameworkElementFactory buttons = new FrameworkElementFactory(typeof(UniformGrid));
            buttons.SetValue(UniformGrid.ColumnsProperty, 1);
            buttons.SetValue(DockPanel.DockProperty, Dock.Right);
            buttons.AppendChild(SpinButton("\u25B2", SpinDirection.Increase));
            buttons.AppendChild(SpinButton("\u25BC", SpinDirection.Decrease));
            FrameworkElementFactory panel = new FrameworkElementFactory(typeof(DockPanel));
            panel.AppendChild(buttons);
            panel.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            Template = new ControlTemplate(typeof(ButtonSpinner)) { VisualTree = panel };
        }

        FrameworkElementFactory SpinButton(string arrow, SpinDirection direction)
        {
            // Each click here raises Spin once, from a plain button; the toolkit's own spinner
            // uses repeat buttons, which keep raising it while held down.
            FrameworkElementFactory button = new FrameworkElementFactory(typeof(Button));
            button.SetValue(ContentProperty, arrow);
            button.SetValue(FontSizeProperty, 7.0);
            button.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => Spin?.Invoke(this, new SpinEventArgs(direction))));
            return button;
        }
    }
}
