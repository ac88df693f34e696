/*
 * Base for busy indicators that bind through INotifyPropertyChanged and show a title and an
 * optional cancel command. Turning cancellation on builds a Prism command that runs CancelExecute.
 * When the user answers Yes in the confirmation box, the Canceled hook runs first, then any
 * callback; after that the title changes and cancellation turns off.
 */
using Prism.Commands;
using System;
using System.ComponentModel;

using System.Windows;
using Telecom.Flowmeter.Design.Properties;

namespace Telecom.Flowmeter.Design.BusyIndicators
{
    public abstract class BaseBusyIndicator : IBusyIndicator, INotifyPropertyChanged
    {
        private string _Title = Resources.WaitPlease;
        private bool _CanCancel;
        private DelegateCommand _CancelCommand;
        private Action _CancelCallback;
        public event PropertyChangedEventHandler PropertyChanged;

        public bool CanCancel
        {
            get { return _CanCancel; }
            set
            {
                // Each true assignment builds a new command, even if CanCancel was already true.
                // False drops the command, so a bound button has nothing to run. CancelCommand's
                // change is raised before CanCancel's.
                _CanCancel = value;
                if (CanCancel)
                {
                    CancelCommand = new DelegateCommand(CancelExecute);
                }
                else
                {
                    CancelCommand = null;
                }
                OnPropertyChanged(nameof(CanCancel));
            }
        }

        public Action CancelCallback
        {
            get { return _CancelCallback; }
            set
            {
                _CancelCallback = value;
                // Setting a callback turns cancellation on, but setting null leaves CanCancel
                // unchanged.
                if (_CancelCallback != null)
                {
                    CanCancel = true;
                }
            }
        }

        public string Title
        {
            get => _Title;
            set
            {
                // An equal title returns early, so no change notification is raised.
                if (_Title == value)
                    return;
                _Title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public DelegateCommand CancelCommand
        {
            get { return _CancelCommand; }
            private set
            {
                _CancelCommand = value;
                OnPropertyChanged(nameof(CancelCommand));
            }
        }

        protected virtual void Canceled()
        {
        }

        void CancelExecute()
        {
            if (MessageBox.Show(Resources.CancelTask, Resources.Cancel, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                Canceled();
                if (CancelCallback != null)
                {
                    CancelCallback();
                }
                Title = Resources.CancelingOperation;
                // This comes last, so the command stays in place until the cancel work above has
                // run, and is then set to null.
                CanCancel = false;
            }
        }
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
