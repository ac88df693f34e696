/*
 * Limits a write-file response frame to the byte count in position 2 plus three, so 4 keeps 7
 * bytes.
 */
using System.Linq;

namespace Telecom.Flowmeter.Services.Modbus.Message
{
    public class WriteFileResponseMessage : AbstractMessage
    {
        public override byte[] GetMessageFrame(byte[] frame)
        {
            return frame.Take(frame[2]+3).ToArray();
        }
    }
}
