/*
 * Stands in as the calculator when no calculator type is selected. It exposes only a write
 * command, bound to the action the parent passes in. Its own ReadExecute and WriteExecute do
 * nothing, so a parent write saves just the selection.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;

namespace Telecom.Flowmeter.Modules.OilCalculator.ViewModels
{
    internal class EmptyCalculatorViewModel : BindableBase, ICalculator
    {
        #region HACK: Properties

        private DelegateCommand _WriteCommand;
        public DelegateCommand WriteCommand
        {
            get { return _WriteCommand; }
            private set { SetProperty(ref _WriteCommand, value); }
        }

        #endregion HACK: Properties

        #region HACK: Constructors

        public EmptyCalculatorViewModel(Action writeExecute)
        {
            WriteCommand = new DelegateCommand(writeExecute);
        }

        #endregion HACK: Constructors

        #region HACK: Methods

        public void ReadExecute()
        {
        }

        public void WriteExecute()
        {
        }

        #endregion HACK: Methods
    }
}
