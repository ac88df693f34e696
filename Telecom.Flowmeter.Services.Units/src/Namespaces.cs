// The modules import these namespaces (using directives) but call no type in them. A namespace
// exists for a using directive only while it holds a type, so each keeps one empty marker.

namespace Telecom.Flowmeter.Services.Units.Configs
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Services.Units.Units
{
    internal static class NamespaceMarker { }
}
