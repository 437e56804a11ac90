/*
 * Holds only the quick-EQ toggle press filter, which uses the opposite halves from the audio EQ
 * page.
 */
using NuaiiLib.ViewModels;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace NuaiiLib.Views
{
    /// <summary>
    /// Nua2QuickEQ.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2QuickEQ : UserControl
    {
        public Nua2QuickEQ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 按鈕被按下的事件
        /// </summary>
        private void MyToggleButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //按鈕被按下時事件
            if (sender is System.Windows.Controls.Primitives.ToggleButton checkBox)//是否是ToggleButton按鈕
            {
                if (checkBox.IsChecked != null)//有狀態
                {
                    Point p = e.GetPosition(checkBox);
                    bool isChecked = (bool)checkBox.IsChecked;
                    double center = checkBox.Width / 2.0;
                    // The press is ignored on the left half while checked and on the right half
                    // while unchecked. For example, with Width 60, a checked button pressed at
                    // X=10 keeps its state, while a press at X=45 unchecks it. An unset Width
                    // (NaN) lets every press through.
                    if ((isChecked && p.X < center) || (!isChecked && p.X >= center))//當按到判斷ISON按鈕
                    {
                        e.Handled = true;//關閉原生的滑鼠按鈕事件
                    }
                }
            }
        }
    }
}
