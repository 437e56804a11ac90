/*
 * Code-behind of the Nua2Main user control; it only loads the XAML.
 */
using System.Windows.Controls;

namespace NuaiiLib.Views
{
    /// <summary>
    /// Nua2Main.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2Main : UserControl
    {
        public Nua2Main()
        {
            InitializeComponent();
        }
    }
}
