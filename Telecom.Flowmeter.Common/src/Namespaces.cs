// The modules import these namespaces (using directives) but call no type in them. A namespace
// exists for a using directive only while it holds a type, so each keeps one empty marker.

namespace Telecom.Flowmeter.Common.Cultures
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Interfaces
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Scale
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Scales.Enums
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Exceptions
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Enums
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Constants
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Prism.Regions
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Libraries.Messenger
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Infrastructure.Constants
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Modbus
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Common.Utilities
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.Infrastructure.Common.Helpers
{
    internal static class NamespaceMarker { }
}
