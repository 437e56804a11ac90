/*
 * Code-behind of the Linein input view, which only loads its XAML.
 */
using System.Windows.Controls;

namespace NuaiiLib.Views.Input
{
    /// <summary>
    /// Linein.xaml 的交互邏輯
    /// </summary>
    public partial class Linein : UserControl
    {
        public Linein()
        {
            InitializeComponent();
        }
    }
}
