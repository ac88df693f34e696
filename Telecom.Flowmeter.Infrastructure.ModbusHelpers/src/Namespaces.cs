// The modules import these namespaces (using directives) but call no type in them. A namespace
// exists for a using directive only while it holds a type, so each keeps one empty marker.

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Extensions
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Promises.Helpers
{
    internal static class NamespaceMarker { }
}
