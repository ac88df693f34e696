/*
 * Computes a uint hash of a byte array, optionally starting from a given seed.
 */
namespace Telecom.Flowmeter.Services.Modbus.Security
{
    internal interface ICalculateCrc
    {
        uint CalculateHash(byte[] data);
        uint CalculateHash(uint defaultSeed, byte[] data);
    }
}
