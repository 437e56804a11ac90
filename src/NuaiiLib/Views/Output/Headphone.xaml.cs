/*
 * Code-behind for the headphone output view; it only loads the XAML-defined layout.
 */
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace NuaiiLib.Views.Output
{
    /// <summary>
    /// Headphone.xaml 的交互邏輯
    /// </summary>
    public partial class Headphone : UserControl
    {
        public Headphone()
        {
            InitializeComponent();
        }
    }
}
