/*
 * Two choices for saving to the device: run it or cancel it.
 */
namespace Telecom.Flowmeter.Modules.Calibration.EventArgs
{
    internal enum SaveToDeviceEventArgs
    {
        SaveToDeviceRun,
        SaveToDeviceCancel
    }
}
