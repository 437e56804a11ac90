/*
 * Code-behind of the Nua2SetupBasic user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace NuaiiLib.Views
{
    /// <summary>
    /// Nua2SetupBasic.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2SetupBasic : UserControl
    {
        public Nua2SetupBasic()
        {
            InitializeComponent();
        }
    }
}
