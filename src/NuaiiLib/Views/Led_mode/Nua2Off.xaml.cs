/*
 * Only loads its XAML-defined content; this control has no event handlers of its own.
 */
using System.Windows.Controls;

namespace NuaiiLib.Views.Led_mode
{
    /// <summary>
    /// Nua2Off.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2Off : UserControl
    {
        public Nua2Off()
        {
            InitializeComponent();
        }
    }
}
