/*
 * Binds one LCD screen's two display lines to six device registers, a code, a type and an address
 * register per line. The constructor picks the register set for the screen number in InitRegisters
 * and, only if all six are found, reads them at once through GetDataFromDevice, which turns each
 * line's code into a MeasureParameter selection. The UI changes SelectedParameter1 and
 * SelectedParameter2, and PutDataToDeviceAsync writes the chosen parameters' code, address and
 * type back. The six register fields are filled once, and both the read and the write need them to
 * be non-null, which holds only when IsEnabled is true.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using BusinessAccess.Enums;
    using BusinessAccess.Models;
    using Telecom.Flowmeter.Services.Modbus;
    using Telecom.Flowmeter.Services.Modbus.Extensions;
    using Telecom.Flowmeter.Services.Modbus.Promises;
    using Properties;
    using Prism.Mvvm;

    /// <summary>
    /// Holds the two display lines of one LCD screen (screen 1 to 3), read from and written to the
    /// device registers.
    /// </summary>
    internal sealed class LcdScreenDto : BindableBase
    {
        /// <summary>
        /// PutDataToDeviceAsync reads these fields directly, so whatever the last read or the UI
        /// selected is what gets written.
        /// </summary>
        private MeasureParameter _SelectedParameter1;
        private MeasureParameter _SelectedParameter2;

        /// <summary>
        /// Fixed for the object's life; InitRegisters uses it to pick register set 1, 2 or 3.
        /// </summary>
        private readonly int _screenNumber;
        private readonly IModbus _modbusService;

        /// <summary>
        /// The parameter list is stored by reference, not copied, so later changes to the caller's
        /// list affect which codes GetDataFromDevice can match.
        /// </summary>
        public LcdScreenDto(IModbus modbusService, int screenNumber, List<MeasureParameter> measureParameters)
        {
            _screenNumber = screenNumber;
            _modbusService = modbusService;

            Name = string.Format(Resources.Screen, _screenNumber);
            MeasureParameters = measureParameters;

            // Any other screen number, or any missing register, leaves the screen disabled and
            // unread.
            IsEnabled = InitRegisters();
            if (IsEnabled)
            {
                // Runs synchronously, so the constructor does not return until all six holding
                // registers have been read.
                GetDataFromDevice();
            }
        }

        /// <summary>
        /// Writes codes, then addresses, then types. Every write is attempted even after one fails,
        /// so a partial write still returns false. An unselected parameter, or a register type name
        /// that is not a TypeCodeLcd member, throws and is caught as false.
        /// </summary>
        public async Task<bool> PutDataToDeviceAsync()
        {
            var pass = true;

            try
            {
                pass &= (await _modbusService.WriteRegisterAsync(_screenLine1ParamCode, _SelectedParameter1.ParameterCode.Convert())).IsSuccess;
                pass &= (await _modbusService.WriteRegisterAsync(_screenLine2ParamCode, _SelectedParameter2.ParameterCode.Convert())).IsSuccess;

                pass &= (await _modbusService.WriteRegisterAsync(_screenLine1ParamAddr, _SelectedParameter1.Register.Address.Convert())).IsSuccess;
                pass &= (await _modbusService.WriteRegisterAsync(_screenLine2ParamAddr, _SelectedParameter2.Register.Address.Convert())).IsSuccess;

                // The register's system type name must match a TypeCodeLcd member name exactly,
                // because Enum.Parse is case-sensitive here.
                pass &= (await _modbusService.WriteRegisterAsync(_screenLine1ParamType, (ushort)Enum.Parse(typeof(TypeCodeLcd), _SelectedParameter1.Register.RegisterSystemType.Name))).IsSuccess;
                pass &= (await _modbusService.WriteRegisterAsync(_screenLine2ParamType, (ushort)Enum.Parse(typeof(TypeCodeLcd), _SelectedParameter2.Register.RegisterSystemType.Name))).IsSuccess;

                // True only when all six writes reported success.
                return pass;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Assigned only in InitRegisters. They stay null for a screen number outside 1 to 3, and
        /// GetDataFromDevice must not be called then, because it dereferences
        /// _screenLine1ParamCode.
        /// </summary>
        private RegisterModel _screenLine1ParamCode;
        private RegisterModel _screenLine1ParamType;
        private RegisterModel _screenLine1ParamAddr;
        private RegisterModel _screenLine2ParamCode;
        private RegisterModel _screenLine2ParamType;
        private RegisterModel _screenLine2ParamAddr;

        private bool InitRegisters()
        {
            try
            {
                // Example: screen 2 binds the PRM_LCD_2ND registers for both lines, and screen 4
                // goes to default and returns false.
                switch (_screenNumber)
                {
                    case 1:
                        {
                            _screenLine1ParamCode = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_LINE1_CODE);
                            _screenLine1ParamType = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_LINE1_TYPE);
                            _screenLine1ParamAddr = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_LINE1_PARAM_ADR);

                            _screenLine2ParamCode = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_LINE2_CODE);
                            _screenLine2ParamType = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_LINE2_TYPE);
                            _screenLine2ParamAddr = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_LINE2_PARAM_ADR);
                            break;
                        }

                    case 2:
                        {
                            _screenLine1ParamCode = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_2ND_LINE1_CODE);
                            _screenLine1ParamType = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_2ND_LINE1_TYPE);
                            _screenLine1ParamAddr = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_2ND_LINE1_PARAM_ADR);

                            _screenLine2ParamCode = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_2ND_LINE2_CODE);
                            _screenLine2ParamType = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_2ND_LINE2_TYPE);
                            _screenLine2ParamAddr = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_2ND_LINE2_PARAM_ADR);
                            break;
                        }

                    case 3:
                        {
                            _screenLine1ParamCode = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_3RD_LINE1_CODE);
                            _screenLine1ParamType = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_3RD_LINE1_TYPE);
                            _screenLine1ParamAddr = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_3RD_LINE1_PARAM_ADR);

                            _screenLine2ParamCode = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_3RD_LINE2_CODE);
                            _screenLine2ParamType = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_3RD_LINE2_TYPE);
                            _screenLine2ParamAddr = _modbusService.GetRegisterByCode(RegisterCodeEnum.PRM_LCD_3RD_LINE2_PARAM_ADR);
                            break;
                        }

                    // Only screens 1 to 3 have register sets.
                    default:
                        return false;
                }
                
                // Only the lookups are checked here. Nothing is read from the device until
                // GetDataFromDevice.
                return _screenLine1ParamCode != null
                    && _screenLine1ParamType != null
                    && _screenLine1ParamAddr != null
                    && _screenLine2ParamCode != null
                    && _screenLine2ParamType != null
                    && _screenLine2ParamAddr != null;
            }
            catch
            {
                // An exception from any lookup is treated the same as a missing register, so the
                // screen stays disabled.
                return false;
            }
        }

        /// <summary>
        /// Read results are ignored, so a failed read leaves the previous register value in use.
        /// </summary>
        public void GetDataFromDevice()
        {
            // These reads are synchronous, unlike the async writes in PutDataToDeviceAsync, and
            // they fill each RegisterModel's Value that is used below.
            _modbusService.ReadHoldingRegister(_screenLine1ParamCode);
            _modbusService.ReadHoldingRegister(_screenLine1ParamType);
            _modbusService.ReadHoldingRegister(_screenLine1ParamAddr);

            _modbusService.ReadHoldingRegister(_screenLine2ParamCode);
            _modbusService.ReadHoldingRegister(_screenLine2ParamType);
            _modbusService.ReadHoldingRegister(_screenLine2ParamAddr);

            // Only the code registers pick the selection. The type and address are implied by the
            // matching MeasureParameter.
            var selectedParameter1Code = _screenLine1ParamCode.Value.Convert<ushort>();
            var selectedParameter2Code = _screenLine2ParamCode.Value.Convert<ushort>();

            // A code with no matching parameter leaves the line unselected (null), and saving then
            // fails.
            SelectedParameter1 = MeasureParameters.FirstOrDefault(e => e.ParameterCode == selectedParameter1Code);
            SelectedParameter2 = MeasureParameters.FirstOrDefault(e => e.ParameterCode == selectedParameter2Code);
        }

        /// <summary>
        /// Candidates for both lines. If two entries share a code, FirstOrDefault picks the earlier
        /// one.
        /// </summary>
        public List<MeasureParameter> MeasureParameters { get; set; }

        /// <summary>
        /// SetProperty raises PropertyChanged only when the new reference differs, so setting the
        /// same parameter again does not notify the view.
        /// </summary>
        public MeasureParameter SelectedParameter1
        {
            get { return _SelectedParameter1; }
            set { SetProperty(ref _SelectedParameter1, value); }
        }

        public MeasureParameter SelectedParameter2
        {
            get { return _SelectedParameter2; }
            set { SetProperty(ref _SelectedParameter2, value); }
        }

        private bool _IsEnabled;
        /// <summary>
        /// Set only in the constructor, so a screen that failed InitRegisters cannot become enabled
        /// later.
        /// </summary>
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            private set { SetProperty(ref  _IsEnabled, value); }
        }

        /// <summary>
        /// Built from the Screen resource format with the screen number as its argument.
        /// </summary>
        public string Name { get; set; }
    }
}
