/*
 * Enumerates four kinds that a GIF block can be classed as.
 */
namespace Telecom.Flowmeter.Modules.MnemoScheme.Decoding.Enums
{
    internal enum GifBlockKind
    {
        Control,
        GraphicRendering,
        SpecialPurpose,
        Other
    }
}
