// The modules import these namespaces (using directives) but call no type in them. A namespace
// exists for a using directive only while it holds a type, so each keeps one empty marker.

namespace Telecom.Flowmeter.Design.Attributes
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Design.Controls.Dialog
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Design.Devices.Common
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Design.Events
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Design.Icons
{
    internal static class NamespaceMarker { }
}
