/*
 * Declares a contract for computing a 32-bit unsigned checksum over a byte array, either with or
 * without a caller-supplied starting seed.
 */
namespace Telecom.Flowmeter.DataAccess.Sqlite.Security
{
    internal interface ICalculateCrc
    {
        uint CalculateHash(byte[] data);
        uint CalculateHash(uint defaultSeed, byte[] data);
    }
}
