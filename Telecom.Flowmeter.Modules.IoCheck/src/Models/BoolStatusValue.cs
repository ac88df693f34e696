/*
 * Holds a boolean flag and exposes one of two fixed content objects for it, so a binding to
 * Content follows the flag; setting IsSet also announces a change of Content.
 */
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.IoCheck.Models
{
    public class BoolStatusValue : BindableBase
    {
        private bool _IsSet;

        public object CheckedContent { get; }
        public object UncheckedContent { get; }

        public bool IsSet
        {
            get { return _IsSet; }
            set
            {
                // Content is re-announced only when SetProperty reports a real change, so
                // assigning the same value raises nothing.
                if (SetProperty(ref _IsSet, value))
                {
                    RaisePropertyChanged(nameof(Content));
                }
            }
        }

        public object Content
        {
            get { return _IsSet ? CheckedContent : UncheckedContent; }
        }

        public BoolStatusValue(object checkedContent, object uncheckedContent, bool initValue = false)
        {
            CheckedContent = checkedContent;
            UncheckedContent = uncheckedContent;
            IsSet = initValue;
        }

        public BoolStatusValue(object content, bool initValue = false) : this(content, content, initValue) { }
    }
}
