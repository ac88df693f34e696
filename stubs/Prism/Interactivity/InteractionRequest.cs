// Stand-in for Prism (not served): Prism.Interactivity.InteractionRequest, a view model asks its view to show a notification and gets it back.
using System;

namespace Prism.Interactivity.InteractionRequest
{
    public interface INotification
    {
        string Title { get; set; }

        object Content { get; set; }
    }

    public interface IConfirmation : INotification
    {
        bool Confirmed { get; set; }
    }

    public class Notification : INotification
    {
        public string Title { get; set; }

        public object Content { get; set; }
    }

    public class Confirmation : Notification, IConfirmation
    {
        public bool Confirmed { get; set; }
    }

    /// <summary>
    /// The view model of the view shown for a request: it gets the notification and a way to end
    /// the interaction.
    /// </summary>
    public interface IInteractionRequestAware
    {
        INotification Notification { get; set; }

        Action FinishInteraction { get; set; }
    }

    public class InteractionRequestedEventArgs : EventArgs
    {
        public InteractionRequestedEventArgs(INotification context, Action callback)
        {
            Context = context;
            Callback = callback;
        }

        public INotification Context { get; }

        /// <summary>To be called by the view when the interaction is over.</summary>
        public Action Callback { get; }
    }

    public class InteractionRequest<T> where T : INotification
    {
        /// <summary>Handled by the view, which shows the notification.</summary>
        public event EventHandler<InteractionRequestedEventArgs> Raised;

        /// <summary>Asks the view to show <paramref name="context"/>; <paramref name="callback"/> gets it back when the interaction ends.</summary>
        public void Raise(T context, Action<T> callback)
            => Raised?.Invoke(this, new InteractionRequestedEventArgs(context, () => callback?.Invoke(context)));
    }
}
