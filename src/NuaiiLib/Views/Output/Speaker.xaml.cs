/*
 * Code-behind for the speaker output view; it only initializes the XAML-defined content.
 */
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;


namespace NuaiiLib.Views.Output
{
    /// <summary>
    /// Speaker.xaml 的交互邏輯
    /// </summary>
    public partial class Speaker : UserControl
    {
        public Speaker()
        {
            InitializeComponent();
        }
    }
}
