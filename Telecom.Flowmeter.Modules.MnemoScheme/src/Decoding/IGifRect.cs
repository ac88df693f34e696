/*
 * Exposes a rectangle's left and top offsets with its width and height.
 */
namespace Telecom.Flowmeter.Modules.MnemoScheme.Decoding
{
    internal interface IGifRect
    {
        int Left { get; }
        int Top { get; }
        int Width { get; }
        int Height { get; }
    }
}
