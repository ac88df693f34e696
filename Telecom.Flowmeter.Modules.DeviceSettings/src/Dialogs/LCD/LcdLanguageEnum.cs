using System;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.LCD
{
    /// <summary>
    /// Language of the meter's display.
    /// </summary>
    internal enum LcdLanguageEnum : UInt16
    {
        Russian = 0,
        English = 1,
    }
}
