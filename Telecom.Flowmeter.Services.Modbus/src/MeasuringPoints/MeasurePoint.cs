/*
 * Holds one measuring point: its number, the array of paths it contains, and a display name and
 * code built from the number. Point 3, for example, gets code Mp3 and a name made of the localized
 * resource text followed by 3.
 */
namespace Telecom.Flowmeter.Services.Modbus.MeasuringPoints
{
    class MeasurePoint : IMeasurePoint
    {
        public MeasurePoint(int number, IPath[] paths)
        {
            Number = number;
            Paths = paths;
            Name = $"{Properties.Resources.MeasurePoint} {Number}";
            Code = $"Mp{Number}";
        }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public int Number { get; private set; }

        /// <summary>
        /// Counts the paths, and gives 0 instead of throwing when the constructor received a null
        /// array.
        /// </summary>
        public int NumberPath
        {
            get
            {
                if (this.Paths != null)
                {
                    return this.Paths.Length;
                }
                return 0;
            }
        }

        public IPath[] Paths { get; private set; }
    }
}
