namespace Telecom.Flowmeter.Modules.MnemoScheme.Enums
{
    /// <summary>
    /// Represents GIF animation error kinds.
    /// </summary>
    public enum AnimationErrorKind
    {
        /// <summary>
        /// An error occured while loading image data.
        /// </summary>
        /// <remarks>Invalid or corrupt data.</remarks>
        Loading,

        /// <summary>
        /// An error occured while rendering an image frame.
        /// </summary>
        /// <remarks>Lack of memory.</remarks>
        Rendering
    }
}
