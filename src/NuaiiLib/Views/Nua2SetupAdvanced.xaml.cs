/*
 * Code-behind of the Nua2SetupAdvanced user control; it only loads its XAML.
 */
using System.Windows.Controls;

namespace NuaiiLib.Views
{
    /// <summary>
    /// Nua2SetupAdvanced.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2SetupAdvanced : UserControl
    {
        public Nua2SetupAdvanced()
        {
            InitializeComponent();
        }
    }
}
