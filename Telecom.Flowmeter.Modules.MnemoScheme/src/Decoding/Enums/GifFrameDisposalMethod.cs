namespace Telecom.Flowmeter.Modules.MnemoScheme.Decoding.Enums
{
    /// <summary>
    /// Represents methods of GIF frame disposal.
    /// </summary>
    /// <seealso href="http://giflib.sourceforge.net/gif87.txt"/>
    public enum GifFrameDisposalMethod
    {
        /// <summary>
        /// No disposal specified. The decoder is not required to take any action.
        /// </summary>
        None,

        /// <summary>
        /// Do not dispose.
        /// </summary>
        /// <remarks>The graphic is to be left in place.</remarks>
        DoNotDispose,

        /// <summary>
        /// Restore to background color.
        /// </summary>
        /// <remarks>The area used by the graphic must be restored to the background color.</remarks>
        RestoreBackground,

        /// <summary>
        /// Restore to previous.
        /// </summary>
        /// <remarks>The decoder is required to restore the area overwritten by the graphic with what was there prior to rendering the graphic.</remarks>
        RestorePrevious
    }
}
