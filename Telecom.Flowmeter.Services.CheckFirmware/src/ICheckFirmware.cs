/*
 * Lets callers query for firmware updates and download a firmware file, both asynchronously.
 */
using System.Threading.Tasks;

namespace Telecom.Flowmeter.Services.CheckFirmware
{
    public interface ICheckFirmware
    {
        Task<string> Check(string firmwareModel, string firmwareKey);
        Task<bool> GetNewFirmware(string firmwareModel, string firmwareKey, string fileExtension);
    }
}
