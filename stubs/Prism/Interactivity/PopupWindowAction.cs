// Stand-in for Prism's PopupWindowAction (Prism.Interactivity), written from NUAPro's callers: placed in a view,
// it shows each request raised by its Request in a modal window holding WindowContent.
using System.Windows;
using Prism.Interactivity.InteractionRequest;
using Prism.Mvvm;

namespace Prism.Interactivity
{
    public class PopupWindowAction : FrameworkElement
    {
        public static readonly DependencyProperty RequestProperty = DependencyProperty.Register(
            "Request", typeof(IInteractionRequest), typeof(PopupWindowAction), new PropertyMetadata(null, OnRequestChanged));

        public IInteractionRequest Request
        {
            get { return (IInteractionRequest)GetValue(RequestProperty); }
            set { SetValue(RequestProperty, value); }
        }

        public FrameworkElement WindowContent { get; set; }

        private static void OnRequestChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            PopupWindowAction action = (PopupWindowAction)target;
            if (e.OldValue != null)
            {
                ((IInteractionRequest)e.OldValue).Raised -= action.OnRaised;
            }
            if (e.NewValue != null)
            {
                ((IInteractionRequest)e.NewValue).Raised += action.OnRaised;
            }
        }

        private void OnRaised(object sender, InteractionRequestedEventArgs e)
        {
            Window window = new Window
            {
                Title = e.Context.Title,
                Content = WindowContent,
                Owner = Window.GetWindow(this),
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };

            // This stub has no check for a null WindowContent, which Prism replaces with a default
            // window.
            if (WindowContent.DataContext == null)
            {
                WindowContent.DataContext = ViewModelLocationProvider.CreateViewModel(WindowContent.GetType());
            }
            IInteractionRequestAware aware = WindowContent.DataContext as IInteractionRequestAware;
            if (aware != null)
            {
                aware.Notification = e.Context;
                aware.FinishInteraction = window.Close;
            }

            // This stub is always modal and runs the callback after ShowDialog returns, while
            // Prism shows a non-modal window unless IsModal is set.
            window.ShowDialog();
            window.Content = null;
            e.Callback();
        }
    }
}
