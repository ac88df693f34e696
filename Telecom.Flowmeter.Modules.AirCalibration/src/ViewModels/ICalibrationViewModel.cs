/*
 * Device read and write operations, each reporting whether the exchange succeeded.
 */
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Modules.AirCalibration.ViewModels
{
    public interface ICalibrationViewModel
    {
        Task<bool> ReadFromDevice();

        Task<bool> WriteToDevice();
    }
}
