/*
 * Cuts a read-file request frame to three header bytes plus the length held in its third byte; a
 * value of 5 keeps 8 bytes.
 */
using System.Linq;

namespace Telecom.Flowmeter.Services.Modbus.Message
{
    public class ReadFileRequestMessage : AbstractMessage
    {

        public override byte[] GetMessageFrame(byte[] frame)
        {
            return frame.Take(frame[2]+3).ToArray();
        }
    }
}
