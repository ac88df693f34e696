/*
 * Modes for writing time; the bool converter matches them by their names.
 */
namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DateTime
{
    internal enum TimeWriteModeEnum
    {
        SyncByComputer = 0,

        SyncByManual = 1,

        ChangeGpsParams = 2,

        ChangeDstParams = 3,
    }
}
