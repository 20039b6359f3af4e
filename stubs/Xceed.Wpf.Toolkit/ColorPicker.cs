// Stands in for the WPF toolkit's ColorPicker: a drop-down of the standard colours whose
// SelectedColor is a bindable dependency property that raises SelectedColorChanged.
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shapes;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public class ColorPicker : ComboBox
    {
        static readonly Color[] standardColors = { Colors.White, Colors.Silver, Colors.Gray, Colors.Black,
            Colors.Red, Colors.Maroon, Colors.Orange, Colors.Yellow, Colors.Olive, Colors.Lime, Colors.Green,
            Colors.Cyan, Colors.Teal, Colors.Blue, Colors.Navy, Colors.Magenta, Colors.Purple, Colors.Brown };

        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register("SelectedColor",
            typeof(Color), typeof(ColorPicker),
            new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent("SelectedColorChanged",
            RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPicker));

        /// <summary>
        /// These flags and headers are stored but never read here, so they change nothing on
        /// screen. The toolkit's picker uses them to show or hide its drop-down button and colour
        /// sections, and to title those sections.
        /// </summary>
        public bool ShowDropDownButton { get; set; } = true;
        public bool ShowStandardColors { get; set; } = true;
        public string AvailableColorsHeader { get; set; }
        public string RecentColorsHeader { get; set; }
        public string StandardColorsHeader { get; set; }

        public ColorPicker()
        {
            FrameworkElementFactory swatch = new FrameworkElementFactory(typeof(Rectangle));
            swatch.SetValue(HeightProperty, 14.0);
            swatch.SetValue(MinWidthProperty, 24.0);
            swatch.SetValue(Shape.StrokeProperty, Brushes.Gray);
            swatch.SetBinding(Shape.FillProperty, new Binding());
            ItemTemplate = new DataTemplate { VisualTree = swatch };
            HorizontalContentAlignment = HorizontalAlignment.Stretch;
            foreach (Color c in standardColors)
                Items.Add(new SolidColorBrush(c));
            Show(SelectedColor);
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        // A colour that is not a standard one joins the list, so that the box can show it.
        void Show(Color c)
        {
            SolidColorBrush item = Items.OfType<SolidColorBrush>().FirstOrDefault(b => b.Color == c);
            if (item == null)
                Items.Insert(0, item = new SolidColorBrush(c));
            SelectedItem = item;
        }

        static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            picker.Show((Color)e.NewValue);
            picker.RaiseEvent(new RoutedPropertyChangedEventArgs<Color>((Color)e.OldValue, (Color)e.NewValue, SelectedColorChangedEvent));
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            // The colour is taken first, so a handler of an enclosing box reads the new one.
            if (SelectedItem is SolidColorBrush b)
                SelectedColor = b.Color;
            base.OnSelectionChanged(e);
        }
    }
}
