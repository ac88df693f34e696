using System.Windows.Media;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.IoCheck.Enums;

namespace Telecom.Flowmeter.Modules.IoCheck.Services
{
    /// <summary>
    /// Gives the wiring picture of a port for the device, its head type, the port's contacts, the
    /// port type and the check shown. No pictures ship with the program, so every picture is a
    /// blank placeholder.
    /// </summary>
    public static class ImageSourceFactory
    {
        public static IImageSource Create(string deviceName, HeadTypeEnum headType, string contacts, JunctionTypeEnum junctionType, IoCheckFunctionEnum? function = null)
        {
            return new BlankImageSource();
        }

        private sealed class BlankImageSource : IImageSource
        {
            public DrawingImage GetImage() => new DrawingImage();
        }
    }
}
