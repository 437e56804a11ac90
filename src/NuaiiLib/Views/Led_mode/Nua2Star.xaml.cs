/*
 * Edits swatch colors with a single shared popup picker, cp. A left click aims the popup at the
 * clicked ellipse and opens it. Opening seeds cp from the ellipse's fill and binds it two-way to
 * the DataContext property whose name matches the ellipse's Name. Closing clears that binding
 * before any other swatch is opened.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MyNetLibrary.View.UserControls;

namespace NuaiiLib.Views.Led_mode
{
    /// <summary>
    /// Nua2Star.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2Star : UserControl
    {
        public Nua2Star()
        {
            InitializeComponent();
        }
        private void ColorPickerPopup_Opened(object sender, System.EventArgs e)
        {
            if (ColorPickerPopup.PlacementTarget != null)
            {
                if (ColorPickerPopup.PlacementTarget is Ellipse ellipse)
                {
                    //取得點了哪個色塊
                    cp.Selected = ellipse.Fill as SolidColorBrush;
                    //抓要綁定的 DataContext index
                    var b = new Binding(ellipse.Name);
                    b.Source = DataContext;
                    b.Mode = BindingMode.TwoWay;
                    // After this call, selecting a color in cp updates the DataContext property,
                    // and the ellipse's Fill updates through whatever binding that XAML gives it.
                    cp.SetBinding(ColorPicker.SelectedProperty, b);
                }
            }
        }

        private void ColorPickerPopup_Closed(object sender, System.EventArgs e)
        {
            BindingOperations.ClearBinding(cp, ColorPicker.SelectedProperty);
        }

        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Opened reads this target, so it must be set before IsOpen.
            ColorPickerPopup.PlacementTarget = sender as Ellipse;
            ColorPickerPopup.IsOpen = true;
        }
    }
}
