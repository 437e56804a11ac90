// Stand-in for MyNetLibrary's custom controls: each is the plain WPF control it is named after.
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace MyNetLibrary.View.CustomControl
{
    public class MyButton : Button
    {
    }

    public class MyToggleButton : ToggleButton
    {
    }

    public class MyComboBox : ComboBox
    {
    }

    public class MySlider : Slider
    {
    }
}
