/*
 * A measure point with a code, numbers and a name, holding an array of paths.
 */
namespace Telecom.Flowmeter.Services.Modbus.MeasuringPoints
{
    public interface IMeasurePoint
    {
        string Code { get; }
        int Number { get; }
        int NumberPath { get; }
        string Name { get; }
        IPath[] Paths { get; }
    }
}
