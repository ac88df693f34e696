using System.IO.Ports;

namespace Telecom.Flowmeter.Modules.AllDevices.Models
{
    /// <summary>
    /// A parity value offered in the connection dialogs.
    /// </summary>
    public class ParityModel
    {
        public ParityModel(Parity parity)
        {
            Parity = parity;
        }

        public Parity Parity { get; }

        public string Name => Parity.ToString();

        public override string ToString() => Name;
    }
}
