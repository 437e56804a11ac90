/*
 * Adds mouse and keyboard editing to the audio EQ page. A button shows the profile-name box, which
 * closes again on focus loss, Enter or Escape; only Enter also fires the save button. Six
 * Customer/Group pairs work alike: right-clicking CustomerN makes the GroupN text box clickable
 * and selects its text. Losing focus or pressing Enter makes it unclickable again, and Enter also
 * returns focus to CustomerN. One preview handler decides which presses may flip a toggle button.
 */
using MyNetLibrary.View.CustomControl;
using NuaiiLib.ViewModels;
using System.Reflection.Emit;
using System.Timers;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Automation.Provider;
using System.Windows.Controls;
using System.Windows.Input;

namespace NuaiiLib.Views
{
    /// <summary>
    /// Nua2AudioEQ.xaml 的互動邏輯
    /// </summary>
    public partial class Nua2AudioEQ : UserControl
    {
        public Nua2AudioEQ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The box gets focus before its text is replaced, and SelectAll runs last, so "New Name"
        /// is fully selected and the first keystroke overwrites it.
        /// </summary>
        private void MyButton_Click(object sender, RoutedEventArgs e)
        {
            EQProfileName.Visibility = Visibility.Visible;
            EQProfileName.Focus();

            EQProfileName.Text = "New Name";
            EQProfileName.SelectAll();
        }

        /// <summary>
        /// Clicking or tabbing elsewhere closes the box without saving. Whatever was typed stays in
        /// the box for the next time it is shown.
        /// </summary>
        private void EQProfileName_LostFocus(object sender, RoutedEventArgs e)
        {
            EQProfileName.Visibility = Visibility.Hidden;
        }

        private void EQProfileName_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //按[Enter]鍵關閉
                EQProfileName.Visibility = Visibility.Hidden;
                // The automation peer lets code invoke TestSaveBtn as if it had been clicked, so
                // its Click handler or bound command runs. The box is hidden first, so saving
                // happens after the edit has closed.
                ButtonAutomationPeer peerBtn = new ButtonAutomationPeer(TestSaveBtn);
                IInvokeProvider invokeProv = peerBtn.GetPattern(PatternInterface.Invoke) as IInvokeProvider;

                //觸發TestSaveBtn的[click]事件，儲存設定
                invokeProv.Invoke();

            }
            // Escape only hides the box and does not invoke TestSaveBtn, so nothing is saved.
            if (e.Key == Key.Escape)
            {
                //按[ESC]鍵關閉
                EQProfileName.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// A press is swallowed only when it lands on the half matching the current state: the
        /// right half while checked or the left half while unchecked. For example, with Width 60
        /// the centre is 30. If the button is checked, a press at X=45 is handled and the button
        /// stays checked, while a press at X=10 toggles it off. If Width is unset it is NaN, every
        /// comparison is false, and every press toggles.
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
                    if ((isChecked && p.X >= center) || (!isChecked && p.X < center))//當按到判斷ISON按鈕
                    {
                        e.Handled = true;//關閉原生的滑鼠按鈕事件
                    }
                }
            }
        }

        /// <summary>
        /// Each CustomerN right-click opens GroupN for editing. The six handlers differ only in
        /// which pair they use.
        /// </summary>
        private void Customer1_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Group1.IsHitTestVisible = true;
            Group1.Focus();
            Group1.SelectAll();
        }
        private void Customer3_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Group3.IsHitTestVisible = true;
            Group3.Focus();
            Group3.SelectAll();
        }
        private void Customer5_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Group5.IsHitTestVisible = true;
            Group5.Focus();
            Group5.SelectAll();
        }
        private void Customer2_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Group2.IsHitTestVisible = true;
            Group2.Focus();
            Group2.SelectAll();
        }
        private void Customer4_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Group4.IsHitTestVisible = true;
            Group4.Focus();
            Group4.SelectAll();
        }
        private void Customer6_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            Group6.IsHitTestVisible = true;
            Group6.Focus();
            Group6.SelectAll();
        }

        /// <summary>
        /// Turning hit testing off again means an ordinary left click cannot reach the Group box
        /// until the next right-click on its Customer.
        /// </summary>
        private void Group1_LostFocus(object sender, RoutedEventArgs e)
        {
            Group1.IsHitTestVisible = false;
        }
        private void Group3_LostFocus(object sender, RoutedEventArgs e)
        {
            Group3.IsHitTestVisible = false;
        }
        private void Group5_LostFocus(object sender, RoutedEventArgs e)
        {
            Group5.IsHitTestVisible = false;
        }
        private void Group2_LostFocus(object sender, RoutedEventArgs e)
        {
            Group2.IsHitTestVisible = false;
        }
        private void Group4_LostFocus(object sender, RoutedEventArgs e)
        {
            Group4.IsHitTestVisible = false;
        }
        private void Group6_LostFocus(object sender, RoutedEventArgs e)
        {
            Group6.IsHitTestVisible = false;
        }

        /// <summary>
        /// Moving focus to CustomerN also raises GroupN_LostFocus, which clears hit testing a
        /// second time. Keys other than Enter are left to the text box.
        /// </summary>
        private void Group1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Group1.IsHitTestVisible = false;
                Customer1.Focus();
            }
        }
        private void Group3_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Group3.IsHitTestVisible = false;
                Customer3.Focus();
            }
        }
        private void Group5_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Group5.IsHitTestVisible = false;
                Customer5.Focus();
            }
        }
        private void Group2_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Group2.IsHitTestVisible = false;
                Customer2.Focus();
            }
        }
        private void Group4_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Group4.IsHitTestVisible = false;
                Customer4.Focus();
            }
        }
        private void Group6_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Group6.IsHitTestVisible = false;
                Customer6.Focus();
            }
        }
    }
}
