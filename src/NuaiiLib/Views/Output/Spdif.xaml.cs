/*
 * Code-behind of the Spdif output view, which only loads its XAML.
 */
using System.Windows.Controls;

namespace NuaiiLib.Views.Output
{
    /// <summary>
    /// Spdif.xaml 的交互邏輯
    /// </summary>
    public partial class Spdif : UserControl
    {
        public Spdif()
        {
            InitializeComponent();
        }
    }
}
