using System.Windows.Media;

namespace Telecom.Flowmeter.Modules.IoCheck.Services
{
    /// <summary>
    /// The wiring picture of a port.
    /// </summary>
    public interface IImageSource
    {
        DrawingImage GetImage();
    }
}
