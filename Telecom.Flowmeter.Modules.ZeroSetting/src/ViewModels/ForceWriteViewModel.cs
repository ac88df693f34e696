/*
 * Runs the dialog that lets the user write a zero value by force after a calibration whose results
 * did not all pass. The opener passes the calibrated average under the shared key, and
 * OnDialogOpened wraps it for editing. The accept command validates the value, asks for a Yes, and
 * closes with OK and the edited value under the same key. Cancel closes with Cancel and no
 * parameters, so the opener writes nothing.
 */
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Services.Dialogs;
using System;
using System.Windows;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.ZeroSetting.ViewModels
{
    internal class ForceWriteViewModel : BindableBase, IDialogAware
    {
        private WrapperNumber<float> _AvgMassFlowRateW;
        private DelegateCommand _CancelCommand;
        private DelegateCommand _AcceptCommand;

        public ForceWriteViewModel()
        {
            CancelCommand = new DelegateCommand(() => { RequestClose?.Invoke(new DialogResult(ButtonResult.Cancel)); });
            AcceptCommand = new DelegateCommand(AcceptExecute);
        }

        private void AcceptExecute()
        {
            // When the wrapper does not validate, the dialog stays open and nothing is returned.
            if (!AvgMassFlowRateW.Validate())
            {
                return;
            }

            // Only Yes goes on; No, Cancel or closing the box leaves the dialog open for another
            // edit.
            if (MessageBox.Show($"Записать значение нуля {AvgMassFlowRateW.Value}?", "Запись", MessageBoxButton.YesNoCancel, MessageBoxImage.Question) != MessageBoxResult.Yes)
            {
                return;
            }

            var dialogParameters = new DialogParameters
            {
                { Const.AVG_MASS_FLOW_RATE, AvgMassFlowRateW.Value },
            };

            RequestClose?.Invoke(new DialogResult(ButtonResult.OK, dialogParameters));
        }

        public string Title => "Принудительная запись";

        public DelegateCommand CancelCommand { get => _CancelCommand; set => SetProperty(ref _CancelCommand, value); }
        public DelegateCommand AcceptCommand { get => _AcceptCommand; set => SetProperty(ref _AcceptCommand, value); }

        public event Action<IDialogResult> RequestClose;

        public bool CanCloseDialog()
        {
            return true;
        }

        public void OnDialogClosed()
        {
        }

        public void OnDialogOpened(IDialogParameters parameters)
        {
            // The value is read as a float, and the opener adds it as a float cast of the
            // calibration average, so the types match.
            AvgMassFlowRateW = new WrapperNumber<float>(parameters.GetValue<float>(Const.AVG_MASS_FLOW_RATE));
        }

        public WrapperNumber<float> AvgMassFlowRateW { get => _AvgMassFlowRateW; set => SetProperty(ref _AvgMassFlowRateW, value); }
    }
}
