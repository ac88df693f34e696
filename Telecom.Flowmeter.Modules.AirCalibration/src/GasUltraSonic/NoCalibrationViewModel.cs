/*
 * Serves devices without calibration data: reading and writing do nothing and report success, so
 * callers can treat it like any other calibration view model.
 */
using System.Threading.Tasks;
using Telecom.Flowmeter.Modules.AirCalibration.ViewModels;

namespace Telecom.Flowmeter.Modules.AirCalibration.GasUltraSonic
{
    internal sealed class NoCalibrationViewModel : ICalibrationViewModel
    {
        #region Methods

        public Task<bool> ReadFromDevice()
        {
            return Task.FromResult(true);
        }

        public Task<bool> WriteToDevice()
        {
            return Task.FromResult(true);
        }


        #endregion Methods
    }
}
