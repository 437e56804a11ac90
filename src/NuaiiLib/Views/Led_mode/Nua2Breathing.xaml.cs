/*
 * Lets a user recolour the ellipses in the LED breathing view. Clicking an ellipse anchors one
 * shared colour-picker popup to it and opens it. Opening binds the picker two-way to the
 * DataContext property that the ellipse names, and closing removes that binding. PlacementTarget
 * is the only state passed from the click to the Opened handler.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;

namespace NuaiiLib.Views.Led_mode
{
    /// <summary>
    /// Nua2Breathing.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2Breathing : UserControl
    {
        public Nua2Breathing()
        {
            InitializeComponent();
        }
        private void ColorPickerPopup_Opened(object sender, EventArgs e)
        {
            if (ColorPickerPopup.PlacementTarget != null)
            {
                if (ColorPickerPopup.PlacementTarget as Ellipse is Ellipse el)
                {
                    cp.Selected = el.Fill as SolidColorBrush;
                    // The ellipse's Name is used as the property path on DataContext, so each
                    // clickable ellipse must be named after the property holding its colour.
                    Binding b = new Binding(el.Name)
                    {
                        Source = DataContext,
                        Mode = BindingMode.TwoWay
                    };
                    cp.SetBinding(MyNetLibrary.View.UserControls.ColorPicker.SelectedProperty, b);
                }
            }
        }
        private void ColorPickerPopup_Closed(object sender, EventArgs e)
        {
            BindingOperations.ClearBinding(cp, MyNetLibrary.View.UserControls.ColorPicker.SelectedProperty);
        }

        private void Ellipse_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A sender that is not an Ellipse leaves PlacementTarget null, so Opened binds
            // nothing.
            ColorPickerPopup.PlacementTarget = sender as Ellipse;
            ColorPickerPopup.IsOpen = true;
        }
    }
}
