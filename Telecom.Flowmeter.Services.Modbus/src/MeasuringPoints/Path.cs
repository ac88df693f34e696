/*
 * Describes one path by its number, and derives from it a code such as Row2 and a name made of a
 * localized resource text plus the number.
 */
namespace Telecom.Flowmeter.Services.Modbus.MeasuringPoints
{
    class Path : IPath
    {
        public Path(ushort number)
        {
            Number = number;
            Name = $"{Properties.Resources.Row} {Number}";
            Code = $"Row{Number}";
        }
        public string Code { get; private set; }

        public string Name { get; private set; }

        public ushort Number { get; private set; }
    }
}
