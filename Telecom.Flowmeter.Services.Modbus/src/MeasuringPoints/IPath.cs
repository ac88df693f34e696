/*
 * A path with a code, a ushort number and a name; measure points list these.
 */
namespace Telecom.Flowmeter.Services.Modbus.MeasuringPoints
{
    public interface IPath
    {
        string Code { get; }
        ushort Number { get; }
        string Name { get; }
    }
}
