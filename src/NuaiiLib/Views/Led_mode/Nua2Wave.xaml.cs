/*
 * Lets the user recolour ellipses through one shared colour-picker popup. A left click anchors the
 * popup to the clicked ellipse and opens it. Opening seeds the picker with that ellipse's fill and
 * binds it two-way to the DataContext property named after the ellipse. Closing removes the
 * binding so the next ellipse can bind its own property.
 */
using System;
using System.Windows.Controls;
using System.Windows.Shapes;
using Point = System.Windows.Point;

namespace NuaiiLib.Views.Led_mode
{
    public partial class Nua2Wave : UserControl
    {
        public Nua2Wave()
        {
           
            this.InitializeComponent();        
        }

        #region ColorPicker 功能
        private void ColorPickerPopup_Opened(object sender, EventArgs e)
        {
            if (ColorPickerPopup.PlacementTarget != null &&
                ColorPickerPopup.PlacementTarget is Ellipse Target)
            {
                //設定目前初始顏色
                cp.Selected = Target.Fill as System.Windows.Media.SolidColorBrush;
                //Binding資料連結
                System.Windows.Data.Binding bind = new System.Windows.Data.Binding(Target.Name);
                bind.Source = this.DataContext;
                bind.Mode = System.Windows.Data.BindingMode.TwoWay;
                cp.SetBinding(MyNetLibrary.View.UserControls.ColorPicker.SelectedProperty, bind);
                return;
            }
        }

        private void ColorPickerPopup_Closed(object sender, EventArgs e)
        {
            // Clearing matters because the next open sets Selected before rebinding, which would
            // otherwise push that colour into the previous ellipse's property.
            System.Windows.Data.BindingOperations.ClearBinding(cp, MyNetLibrary.View.UserControls.ColorPicker.SelectedProperty);
        }

        private void Ellipse_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            ColorPickerPopup.PlacementTarget = sender as Ellipse;
            ColorPickerPopup.IsOpen = true;
        }
        #endregion
    }
}
