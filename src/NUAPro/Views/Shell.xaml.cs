/*
 * Shell window code-behind: loads its XAML and binds it to the injected view model.
 */
using System.Windows;
using NUAPro.ViewModels;

namespace NUAPro.Views
{
    public partial class Shell : Window
    {
        public Shell(ShellViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
