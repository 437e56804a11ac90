/*
 * When an LED zone's mode list opens, the page shows that zone's current mode.
 */
using NuaiiLib.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace NuaiiLib.Views
{
    /// <summary>
    /// Nua2LED.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2LED : UserControl
    {
        public Nua2LED()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The zone number comes from the sender's Tag, so a Tag of "2" becomes 2. DataContext must
        /// be a Nua2LEDViewModel, or the cast throws.
        /// </summary>
        private void ZoneCombox_DropDownOpened(object sender, EventArgs e)
        {
            //開啟區域的模式清單時，顯示該區域目前模式的頁面
            ((Nua2LEDViewModel)DataContext).ShowZone(Convert.ToInt32(((FrameworkElement)sender).Tag));
        }
    }
}
