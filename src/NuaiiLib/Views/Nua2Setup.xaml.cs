/*
 * Code-behind of the Nua2Setup user control; it only loads the XAML.
 */
using System.Windows.Controls;

namespace NuaiiLib.Views
{
    /// <summary>
    /// Nua2Setup.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2Setup : UserControl
    {
        public Nua2Setup()
        {
            InitializeComponent();
        }
    }
}
