/*
 * Code-behind of the Mic input view, which only loads its XAML.
 */
using System.Windows.Controls;

namespace NuaiiLib.Views.Input
{
    /// <summary>
    /// Mic.xaml 的交互邏輯
    /// </summary>
    public partial class Mic : UserControl
    {
        public Mic()
        {
            InitializeComponent();
        }
    }
}
