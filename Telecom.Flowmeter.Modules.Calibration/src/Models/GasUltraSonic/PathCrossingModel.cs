/*
 * Drives the crossing calibration of one gas ultrasonic path by wrapping a CrossModel built for
 * the path of the given PathLengthModel. At construction it prepares a Modbus request for the two
 * transit-time registers. Each CalibrationProcess runs that request so CrossModel can take fresh
 * samples. CalculateResult turns a sound speed into the expected time of flight and hands it to
 * CrossModel. The start, accept, save and cancel calls forward to CrossModel.
 */
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Modules.Calibration.Properties;
using Prism.Mvvm;

namespace Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic
{
    /// <summary>
    /// Модель просвечивания для УС ИРВП
    /// </summary>
    class PathCrossingModel : BindableBase
    {
        #region Fields

        private CrossModel _Cross;

        private IModbus _modbusService;

        private PreparedRequestModel _calibrationProcessRequest;

        private PathLengthModel _pathLengthModel;

        private object _blockingObject;
        #endregion

        #region Ctor
        public PathCrossingModel(IModbus modbusService, PathLengthModel pathLengthModel, object blockingObject)
        {
            _modbusService = modbusService;
            _pathLengthModel = pathLengthModel;
            _blockingObject = blockingObject;
            // CrossModel throws if the path lacks its cross registers, so this constructor fails
            // too.
            Cross = new CrossModel(modbusService, pathLengthModel.Path, _blockingObject);

            // The method is async void and is not awaited, so the constructor can return before
            // the request field is set. CalibrationProcess needs that field to be assigned first.
            CreateCalibrationProcessRequest();
        }
        #endregion
        #region Private methods

        private async void CreateCalibrationProcessRequest()
        {
            var requestRegisters = new List<RegisterModel>();

            requestRegisters.Add(Cross.RegisterTimeAB);
            requestRegisters.Add(Cross.RegisterTimeBA);

            _calibrationProcessRequest = await _modbusService.CreateRequestAsync(requestRegisters);
        }

        #endregion

        #region Public methods
        public void CalculateResult(double calculatedSpeedSound)
        {
            // Example: RowLenght 0.2 and speed 400 give 0.2 × 1E9 / 400 = 500000. A speed of zero
            // yields infinity in double arithmetic.
            var calculateTime = _pathLengthModel.RowLenght * 1E9 / calculatedSpeedSound;
            Cross.SetResult(calculateTime);
        }

        public void StartCalibration()
        {
            Cross.StartCalibration();
        }

        public void CalibrationProcess()
        {
            try
            {
                // The request must run before Cross.CalibrationProcess, because CrossModel reads
                // only the cached register values it refreshes.
                _modbusService.ExecuteRequest(_calibrationProcessRequest, _blockingObject);
                Cross.CalibrationProcess();
            }
            catch (System.Exception e)
            {
                throw e;
            }
        }

        public bool AcceptCalibration()
        {
            return Cross.AcceptCalibration();
        }

        public async Task SaveToDevice()
        {
            await Cross.SaveToDevice();
        }

        public async Task SaveToDeviceCancel()
        {
            await Cross.SaveToDeviceCancel();
        }
        #endregion

        #region Properties
        public string DisplayName
        {
            get
            {
                return string.Format(Resources.Path, _pathLengthModel.Path);
            }
        }

        public CrossModel Cross
        {
            get
            {
                return _Cross;
            }
            set
            {
                this.SetProperty(ref this._Cross, value);
            }
        }
        #endregion
    }
}
