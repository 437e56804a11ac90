// Stand-in for Prism's interaction requests (Prism.Interactivity.InteractionRequest), written from NUAPro's callers.
using System;

namespace Prism.Interactivity.InteractionRequest
{
    /// <summary>
    /// Prism's INotification also carries a Content object, and Confirmation gets it from
    /// Notification; this stub has only Title.
    /// </summary>
    public interface INotification
    {
        string Title { get; set; }
    }

    public interface IConfirmation : INotification
    {
        bool Confirmed { get; set; }
    }

    public class Confirmation : IConfirmation
    {
        public string Title { get; set; }

        public bool Confirmed { get; set; }
    }

    /// <summary>
    /// A view model shown by an interaction request: it gets the request's notification and the action that ends it.
    /// </summary>
    public interface IInteractionRequestAware
    {
        INotification Notification { get; set; }

        Action FinishInteraction { get; set; }
    }

    public interface IInteractionRequest
    {
        event EventHandler<InteractionRequestedEventArgs> Raised;
    }

    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(INotification context, Action callback)
        {
            Context = context;
            Callback = callback;
        }

        public INotification Context { get; private set; }

        public Action Callback { get; private set; }
    }

    public class InteractionRequest<T> : IInteractionRequest where T : INotification
    {
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        /// <summary>
        /// Asks the view to show the interaction; the callback gets the context when it ends.
        /// </summary>
        public void Raise(T context, Action<T> callback)
        {
            Raised?.Invoke(this, new InteractionRequestedEventArgs(context, () => callback?.Invoke(context)));
        }
    }
}
