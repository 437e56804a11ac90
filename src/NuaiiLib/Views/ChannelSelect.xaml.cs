/*
 * Code-behind of the ChannelSelect user control; it only loads the XAML.
 */
using System.Windows.Controls;

namespace NuaiiLib.Views
{
    /// <summary>
    /// ChannelSelect.xaml 的互動邏輯
    /// </summary>
    public partial class ChannelSelect : UserControl
    {
        public ChannelSelect()
        {
            InitializeComponent();
        }
    }
}
