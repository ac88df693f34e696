/*
 * Event argument types for animation notifications: an error carries the exception and its
 * AnimationErrorKind, both fixed at construction, while the start notification carries no data.
 */
using System;
using Telecom.Flowmeter.Modules.MnemoScheme.Enums;

namespace Telecom.Flowmeter.Modules.MnemoScheme.Events
{
    public class AnimationErrorEventArgs : EventArgs
    {
        public AnimationErrorEventArgs(Exception exception, AnimationErrorKind kind)
        {
            this.Exception = exception;
            this.Kind = kind;
        }

        public Exception Exception { get; }
        public AnimationErrorKind Kind { get; }
    }

    public class AnimationStartedEventArgs : EventArgs
    {
        public AnimationStartedEventArgs()
        {
        }
    }
}
