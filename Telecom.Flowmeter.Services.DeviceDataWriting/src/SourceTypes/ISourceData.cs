/*
 * Declares a data source polled through a single parameterless Request call.
 */
namespace Telecom.Flowmeter.Services.DeviceDataWriting.SourceTypes
{
    interface ISourceData
    {
        void Request();
    }
}
