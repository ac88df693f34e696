/*
 * Prism dialog view model driven by buttons. SelectCommand turns its string parameter into Port
 * and closes with OK, passing the number under "port". CancelCommand closes with Cancel and no
 * parameters. Nothing is read on open and nothing is cleaned up on close.
 */
using System;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Services.Dialogs;
using Telecom.Flowmeter.Modules.Splitter.Properties;

namespace Telecom.Flowmeter.Modules.Splitter.Components.Settings.Dialogs
{
    /// <summary>
    /// Asks which splitter port the computer is connected to; the choice ("port": 1 and 2 the
    /// master ports, 0 the slave port) is returned with OK.
    /// </summary>
    internal sealed class PortSelectionViewModel : BindableBase, IDialogAware
    {
        /// <summary>
        /// Starts at 1, so Port reads 1 until a button is pressed.
        /// </summary>
        private int _Port = 1;

        public event Action<IDialogResult> RequestClose;

        public string Title => Resources.TitlePortSelectionDialog;

        public int Port
        {
            get => _Port;
            set => SetProperty(ref _Port, value);
        }

        public DelegateCommand<string> SelectCommand { get; }

        public DelegateCommand CancelCommand { get; }

        public PortSelectionViewModel()
        {
            SelectCommand = new DelegateCommand<string>(port =>
            {
                // int.Parse throws on a null or non-numeric command parameter, so each button must
                // pass a digit string such as "2".
                Port = int.Parse(port);
                var parameters = new DialogParameters();
                parameters.Add("port", Port);
                RequestClose?.Invoke(new DialogResult(ButtonResult.OK, parameters));
            });
            CancelCommand = new DelegateCommand(() => RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)));
        }

        /// <summary>
        /// Closing is never vetoed.
        /// </summary>
        public bool CanCloseDialog() => true;

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
        }
    }
}
