namespace Telecom.Flowmeter.Modules.DeviceSettings.ViewModels
{
}
