/*
 * Presents one analog output port. It maps the port's fixed-current field to FixedCurrent, reads
 * it once when constructed and writes it back when a test is started. InitRegisterMappings picks
 * the port 1 or port 2 field, and if that fails the constructor returns before reading or naming
 * the port. There is no polling loop, so the shown value changes only through the initial read or
 * through a binding.
 */
using System;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Modules.IoCheck.Enums;
using Telecom.Flowmeter.Modules.IoCheck.Models;
using Telecom.Flowmeter.Modules.IoCheck.Properties;
using Telecom.Flowmeter.Modules.IoCheck.Services;
using NLog;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.IoCheck.PortsMVVM.PortViewModels
{
    internal sealed class AnalogOutPortViewModel : PortViewModel
    {
        private float _FixedCurrent;
        private int _SelectedIndex;

        public AnalogOutPortViewModel(IModbus modbusService, INotificationService notificationService, ILogger logger, JunctionModel junction) : 
            base(modbusService, notificationService, logger, junction)
        {
            if (!InitRegisterMappings())
                return;
            InitValues();
            DisplayName = Resources.AnalogOut + $" {Junction.PortNumber}";
        }

        protected override bool InitRegisterMappings()
        {
            try
            {
                // A port without a number is treated as port 1; any number other than 1 or 2
                // throws into the catch below, which logs the error and clears the mappings.
                if (!Junction.PortNumber.HasValue || Junction.PortNumber == 1)
                {
                    RegisterMappings.Add(new RegisterMapping(ModbusService, RegisterCodeEnum.Field_AnalogOut1FixedCurrent, Accessor.Dynamic().From(() => this.FixedCurrent)));
                }
                else if (Junction.PortNumber == 2)
                {
                    RegisterMappings.Add(new RegisterMapping(ModbusService, RegisterCodeEnum.Field_AnalogOut2FixedCurrent, Accessor.Dynamic().From(() => this.FixedCurrent)));
                }
                else
                {
                    throw new Exception(string.Format(Resources.MessageRegistersForPortNumberIsNotDefined, Junction.PortNumber, Junction.ShortName));
                }

                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                RegisterMappings.Clear();
                return false;
            }
        }
        private async void InitValues()
        {
            // IsAccessible reflects only this single read, because nothing reads the port again
            // afterwards.
            IsAccessible = await ReadRegisters();
        }
        public override async void StartTestExecute()
        {
            // Writes in every test mode, unlike the analog input port, and reports the result to
            // the user as a success or error notification.
            if (await WriteRegisters())
            {
                _notificationService.ShowSuccess(Resources.CompletedSuccessfully, true);
            }
            else
            {
                _notificationService.ShowError(Resources.ExecutedWithError, true);
            }
        }
        protected override DrawingImage GetImageSource()
        {
            IImageSource imageSource = null;
            // Index 0 gives the plain analog output picture and any other index the HART check
            // picture; a null factory result means no image.
            if (SelectedIndex == 0)
            {
                imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name, ModbusService.DeviceProperties.HeadType, Junction.Contacts, JunctionTypeEnum.AnalogOut, null);
            }
            else
            {
                imageSource = ImageSourceFactory.Create(ModbusService.ConnectedDevice.Device.Name, ModbusService.DeviceProperties.HeadType, Junction.Contacts, JunctionTypeEnum.AnalogOut, IoCheckFunctionEnum.HartCheck);
            }

            if (imageSource == null) return null;
            return imageSource.GetImage();
        }

        public int SelectedIndex
        {
            get => _SelectedIndex;
            set
            {
                SetProperty(ref _SelectedIndex, value);
                UpdateImageSource();
            }
        }

        public float FixedCurrent
        {
            get => _FixedCurrent;
            set
            {
                // Assigns and raises the notification directly, so a change notification goes out
                // on every assignment.
                _FixedCurrent = value;
                RaisePropertyChanged();
            }
        }

        private string _DisplayName;
        public string DisplayName
        {
            get { return _DisplayName; }
            set { SetProperty(ref _DisplayName, value); }
        }
    }
}
