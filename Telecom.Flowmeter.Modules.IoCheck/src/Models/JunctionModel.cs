using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.IoCheck.Models
{
    /// <summary>
    /// One port of the meter's terminal block: its type, its number among ports of that type (none
    /// for a single port), its short name and the contacts its wiring picture shows.
    /// </summary>
    public class JunctionModel
    {
        public JunctionModel(JunctionTypeEnum junctionType, int? portNumber, string shortName, string contacts = null)
        {
            JunctionType = junctionType;
            PortNumber = portNumber;
            ShortName = shortName;
            Contacts = contacts;
        }

        public JunctionTypeEnum JunctionType { get; }

        public int? PortNumber { get; }

        public string ShortName { get; }

        public string Contacts { get; }
    }
}
