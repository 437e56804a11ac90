/*
 * Turns the noise view's toggle buttons into a two-sided switch. A press that lands on the half
 * matching the current state is swallowed before the button can toggle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using NAudio.Wave;



namespace NuaiiLib.Views.Nahimic
{
    /// <summary>
    /// NahimicNoise.xaml 的互動邏輯
    /// </summary>
    public partial class NahimicNoise : UserControl
    {
        public NahimicNoise()
        {
            InitializeComponent();
        }
        private void MyToggleButton_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (sender is ToggleButton tb)
            {
                // An indeterminate (null) state skips the check, so the press always passes
                // through.
                if (tb.IsChecked.HasValue)
                {
                    Point p = e.GetPosition(tb);
                    bool check = tb.IsChecked.Value;
                    double l = tb.Width / 2;
                    // With Width 80, l is 40. An unchecked button pressed at X = 20 is swallowed,
                    // and a press at X = 60 passes and checks it.
                    if ((check && p.X >= l) || (!check && p.X < l))
                    {
                        e.Handled = true;
                    }
                }
            }
        }
    }
}
