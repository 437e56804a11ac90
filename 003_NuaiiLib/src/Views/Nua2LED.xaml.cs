using NuaiiLib.ViewModels;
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

    }
}
