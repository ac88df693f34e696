// External display (Modules.ExternalDisplay) imports this namespace (using directive) but calls no type in it.
// A namespace exists for a using directive only while it holds a type, so it keeps one empty marker.

namespace Telecom.Flowmeter.Services.Modbus.Messages
{
    internal static class NamespaceMarker { }
}
