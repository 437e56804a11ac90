// Stand-in for MyNetLibrary's ColorPicker: a preview and red, green and blue sliders that set Selected.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MyNetLibrary.View.UserControls
{
    /// <summary>
    /// A colour picker with a preview and three 0 to 255 sliders. Moving a slider sets Selected.
    /// Setting Selected moves the sliders, and _showingSelected keeps that from writing Selected
    /// back.
    /// </summary>
    public class ColorPicker : UserControl
    {
        public static readonly DependencyProperty SelectedProperty = DependencyProperty.Register(
            "Selected", typeof(SolidColorBrush), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedChanged));

        private readonly Rectangle _preview = new Rectangle { Height = 24 };
        private readonly Slider _red = NewSlider();
        private readonly Slider _green = NewSlider();
        private readonly Slider _blue = NewSlider();
        private bool _showingSelected;

        public ColorPicker()
        {
            StackPanel panel = new StackPanel { Width = 160, Background = Brushes.White };
            panel.Children.Add(_preview);
            foreach (Slider slider in new[] { _red, _green, _blue })
            {
                slider.ValueChanged += (sender, e) => Pick();
                panel.Children.Add(slider);
            }
            Content = panel;
        }

        public SolidColorBrush Selected
        {
            get { return (SolidColorBrush)GetValue(SelectedProperty); }
            set { SetValue(SelectedProperty, value); }
        }

        private static Slider NewSlider()
        {
            return new Slider { Minimum = 0, Maximum = 255, IsSnapToTickEnabled = true, TickFrequency = 1 };
        }

        private static void OnSelectedChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)target;
            SolidColorBrush brush = e.NewValue as SolidColorBrush;
            picker._preview.Fill = brush;
            if (brush != null)
            {
                picker._showingSelected = true;
                picker._red.Value = brush.Color.R;
                picker._green.Value = brush.Color.G;
                picker._blue.Value = brush.Color.B;
                picker._showingSelected = false;
            }
        }

        private void Pick()
        {
            if (!_showingSelected)
            {
                Selected = new SolidColorBrush(Color.FromRgb((byte)_red.Value, (byte)_green.Value, (byte)_blue.Value));
            }
        }
    }
}
