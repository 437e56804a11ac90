/*
 * Opens the reverb, compressor, volume and noise popups from four buttons, and tints the HiRes
 * element purple while the pointer is over it, restoring white when the pointer leaves.
 */
using NuaiiLib.ViewModels;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Media;

namespace NuaiiLib.Views
{
    /// <summary>
    /// Nua2Device.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2Device : UserControl
    {
        public Nua2Device()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting IsOpen only opens the popup. Closing depends on the popup's own settings or on
        /// other code.
        /// </summary>
        private void MyButton_Click(object sender, RoutedEventArgs e)
        {
            NahimicReverbPopup.IsOpen = true;
        }
        private void MyButton_Click_1(object sender, RoutedEventArgs e)
        {
            NahimicCompressorPopup.IsOpen = true;
        }

        private void MyButton_Click_2(object sender, RoutedEventArgs e)
        {
            NahimicVolumePopup.IsOpen = true;
        }
        private void MyButton_Click_3(object sender, RoutedEventArgs e)
        {
            NahimicNoisePopup.IsOpen = true;
        }

        /// <summary>
        /// MouseMove fires repeatedly while the pointer moves, and each call assigns a new purple
        /// brush. MouseLeave puts back the white one.
        /// </summary>
        private void HiRes_MouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {
            HiRes.Foreground = new SolidColorBrush(Color.FromRgb(163, 73, 164));
        }

        private void HiRes_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            HiRes.Foreground = new SolidColorBrush(Color.FromRgb(255, 255, 255));
        }
    }
}
