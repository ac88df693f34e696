// Files of this and other folders import these namespaces (using directives) but call no type in
// them. A namespace exists for a using directive only while it holds a type, so each keeps one
// empty marker.

namespace Telecom.Flowmeter.BusinessAccess.Accessories.Networking
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Adapters.Facades
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Common.Attributes
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Computes
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Contexts
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Extensions
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Interfaces
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Misc
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Models.Devices
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Models.Registers
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Models.Registers.Base
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Models.Values
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Services.ReadWrite
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Tools
{
    internal static class NamespaceMarker { }
}

namespace Telecom.Flowmeter.BusinessAccess.Utility
{
    internal static class NamespaceMarker { }
}
