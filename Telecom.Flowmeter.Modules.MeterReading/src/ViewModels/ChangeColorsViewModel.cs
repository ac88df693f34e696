/*
 * Backs the chart colour dialog: it turns the given colour strings into a numbered, editable list
 * and closes the window it was given with a true or false dialog result. The owner of that window
 * reads the result and the edited OxyColors in its Closed handler. Dispose releases only the
 * window reference, so the colour list stays readable after the dialog closes.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Telecom.Flowmeter.Modules.MeterReading.Models;
using Prism.Mvvm;
using Prism.Commands;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels
{
    internal class ChangeColorsViewModel : BindableBase, IDisposable
    {
        #region Fields.
        private DelegateCommand _AcceptCommand;
        private DelegateCommand _CancelCommand;

        private ObservableCollection<OxyColorModel> _OxyColors;

        private Window _modalWindow;
        #endregion Fields.

        #region CTOR.
        /// <summary>
        /// The window must be shown with ShowDialog, because both commands set DialogResult, which
        /// WPF allows only on dialogs.
        /// </summary>
        public ChangeColorsViewModel(Window modalWindow, string[] defaultColors)
        {
            _modalWindow = modalWindow;

            // Numbers the colours from 1 in input order: {"#A","#B"} becomes models (1,"#A") and
            // (2,"#B"). A null array makes Select throw ArgumentNullException.
            this.OxyColors = new ObservableCollection<OxyColorModel>(defaultColors.Select((color, index) => new OxyColorModel(index + 1, color)));

            this.CancelCommand = new DelegateCommand(CancelExecute);
            this.AcceptCommand = new DelegateCommand(AcceptExecute);
        }
        #endregion CTOR.

        #region Events.
        /// <summary>
        /// Sets DialogResult before closing, so the owner's Closed handler sees false and keeps the
        /// old colours.
        /// </summary>
        private void CancelExecute()
        {
            _modalWindow.DialogResult = false;
            _modalWindow.Close();
            Dispose();
        }
        /// <summary>
        /// Sets DialogResult to true so the owner's Closed handler saves the edited OxyColors.
        /// </summary>
        private void AcceptExecute()
        {
            _modalWindow.DialogResult = true;
            _modalWindow.Close();
            Dispose();
        }
        #endregion Events.

        #region IDisposable.
        /// <summary>
        /// Clears only the window; OxyColors stays set so the owner can read it after close.
        /// </summary>
        public void Dispose()
        {
            _modalWindow = null;
        }
        #endregion IDisposable.

        #region Properties.
        public ObservableCollection<OxyColorModel> OxyColors
        {
            get { return _OxyColors; }
            set { SetProperty<ObservableCollection<OxyColorModel>>(ref _OxyColors, value); }
        }

        public DelegateCommand AcceptCommand
        {
            get { return _AcceptCommand; }
            set { SetProperty<DelegateCommand>(ref _AcceptCommand, value); }
        }

        public DelegateCommand CancelCommand
        {
            get { return _CancelCommand; }
            set { SetProperty<DelegateCommand>(ref _CancelCommand, value); }
        }
        
        public string Title
        {
            get { return "Цвет графиков"; }
        }
        #endregion Properties.
    }
}
