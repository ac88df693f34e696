using System.IO.Ports;

namespace Telecom.Flowmeter.Modules.Development.Models
{
    /// <summary>
    /// A parity offered in the connection dialog.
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
