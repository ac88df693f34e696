/*
 * Lets the user edit the DotsPerPeriod and CentralDot registers through WrapperRegister objects
 * and write them with WriteCommand. The constructor looks up both registers and wraps them.
 * WriteExecuteAsync writes DotsPerPeriod before CentralDot, and writes each one only if its
 * wrapper reports a change. It stops at the first failed write by rethrowing the exception that
 * the write's promise carries. The result goes to the notification service: a success message if
 * no write fails, the exception itself for a FormatException, and a generic save-error message for
 * anything else.
 */
#region Usings

using System;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Modules.PathDiagnostics.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

#endregion

namespace Telecom.Flowmeter.Modules.PathDiagnostics.ViewModels
{
    public class ScaleAndOffsetViewModel : BindableBase, IDisposable
    {
        #region Fields

        private WrapperRegister _DotsPerPeriodW;
        private WrapperRegister _CentralDotW;
        private INotificationService NotificationService { get; set; }
        private IModbus ModbusService { get; set; }

        private DelegateCommand _WriteCommand;
        public DelegateCommand WriteCommand
        {
            get => _WriteCommand;
            set => SetProperty(ref _WriteCommand, value);
        }

        public WrapperRegister DotsPerPeriodW
        {
            get => _DotsPerPeriodW;
            set => SetProperty(ref _DotsPerPeriodW, value);
        }

        public WrapperRegister CentralDotW
        {
            get => _CentralDotW;
            set => SetProperty(ref _CentralDotW, value);
        }

        #endregion

        #region Constructors
        public ScaleAndOffsetViewModel(IModbus modbusService, INotificationService notificationService)
        {
            NotificationService = notificationService;
            ModbusService = modbusService;
            DotsPerPeriodW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.DotsPerPeriod));
            CentralDotW = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.CentralDot));
            // DelegateCommand takes a plain Action here, so the async void method returns to the
            // caller at its first await. Its own try/catch is what reports failures from both
            // writes.
            WriteCommand = new DelegateCommand(WriteExecuteAsync);
        }


        #endregion

        #region Methods

        private async void WriteExecuteAsync()
        {
            try
            {
                Promise promise;

                // Unchanged registers are skipped. If neither register changed, nothing is written
                // but the success message is still shown.
                if (DotsPerPeriodW.IsChanged)
                {
                    promise = await DotsPerPeriodW.WriteAsync();
                    // A throw here skips both the CentralDot write and the success message, so
                    // CentralDot is not sent after a DotsPerPeriod failure.
                    CheckPromise(promise);
                }

                if (CentralDotW.IsChanged)
                {
                    promise = await CentralDotW.WriteAsync();
                    CheckPromise(promise);
                }

                NotificationService.ShowSuccess(Resources.RegisterDataSaved);
            }
            catch (FormatException ex)
            {
                NotificationService.ShowError(ex);
            }
            catch (Exception)
            {
                NotificationService.ShowError(Resources.DataSavedErrors);
            }
        }

        /// <summary>
        /// если ошибка обмена
        /// кинуть исключение и выход
        /// </summary>
        private void CheckPromise(Promise promise)
        {
            if (!promise.IsSuccess)
            {
                // The rethrown exception is routed by its type in WriteExecuteAsync. A
                // FormatException is shown with its own details, and any other type gets the
                // generic save-error text.
                throw promise.InnerException;
            }
        }


        #endregion

        /// <summary>
        /// No events are subscribed in this class, so there is nothing to release here.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
