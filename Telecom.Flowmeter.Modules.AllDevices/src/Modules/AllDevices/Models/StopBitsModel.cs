using System.IO.Ports;

namespace Telecom.Flowmeter.Modules.AllDevices.Models
{
    /// <summary>
    /// A number of stop bits offered in the connection dialogs.
    /// </summary>
    public class StopBitsModel
    {
        public StopBitsModel(StopBits stopBits)
        {
            StopBits = stopBits;
        }

        public StopBits StopBits { get; }

        public string Name => StopBits.ToString();

        public override string ToString() => Name;
    }
}
