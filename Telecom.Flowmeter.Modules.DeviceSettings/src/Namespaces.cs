// Some files import these namespaces (using directives) but call no type in them. A namespace
// exists for a using directive only while it holds a type, so each keeps one empty marker.

namespace Telecom.Flowmeter.Modules.DeviceSettings.Tools
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Modules.DeviceSettings.ValueConverters
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Modules.DeviceSettings.Extensions
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.KeyboardSettings
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Services.CheckFirmware.Helpers
{
    internal static class NamespaceMarker { }
}
