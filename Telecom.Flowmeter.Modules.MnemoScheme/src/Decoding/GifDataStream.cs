/*
 * Reads a whole GIF from a stream into memory and decodes it with WPF's GifBitmapDecoder.
 * ReadAsync walks the decoded frames and converts each one to a frozen Pbgra32 bitmap. It reads
 * each frame's position, delay and disposal method from the frame metadata. It then takes the
 * logical screen size from the container metadata, falling back to the first frame's size. Query
 * and SafeMetadata turn missing or unreadable metadata into fallback values instead of exceptions,
 * so a GIF with no frames is the only case that fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Telecom.Flowmeter.Modules.MnemoScheme.Decoding.Enums;

namespace Telecom.Flowmeter.Modules.MnemoScheme.Decoding
{
    /// <summary>
    /// A GIF read into memory: the logical screen size and every frame with its place, delay and
    /// disposal method, decoded by the WPF GIF decoder and frozen.
    /// </summary>
    internal sealed class GifDataStream
    {
        /// <summary>
        /// Private, so instances come only from ReadAsync, always with a non-empty frame list.
        /// </summary>
        private GifDataStream(int width, int height, IReadOnlyList<GifFrame> frames)
        {
            Width = width;
            Height = height;
            Frames = frames;
        }

        public int Width { get; }

        public int Height { get; }

        public IReadOnlyList<GifFrame> Frames { get; }

        public static async Task<GifDataStream> ReadAsync(Stream stream)
        {
            // The copy gives the decoder a seekable stream at position 0, whatever the input
            // stream supports; OnLoad then reads all pixel data while the decoder is constructed.
            var memory = new MemoryStream();
            await stream.CopyToAsync(memory);
            memory.Position = 0;

            var decoder = new GifBitmapDecoder(memory, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad);
            var frames = new List<GifFrame>();
            foreach (var frame in decoder.Frames)
            {
                // The cast yields null when the frame has no BitmapMetadata, and every Query below
                // then returns its fallback.
                var metadata = frame.Metadata as BitmapMetadata;
                var pixels = new FormatConvertedBitmap(frame, PixelFormats.Pbgra32, null, 0);
                // Frozen bitmaps are read-only and can be used from threads other than the one
                // that created them.
                pixels.Freeze();
                // Example: a raw delay of 5 gives 50 ms; a frame without a graphic control
                // extension gets delay 0 and disposal value 0.
                frames.Add(new GifFrame
                {
                    Image = pixels,
                    Left = Query(metadata, "/imgdesc/Left", 0),
                    Top = Query(metadata, "/imgdesc/Top", 0),
                    Width = pixels.PixelWidth,
                    Height = pixels.PixelHeight,
                    // The delay is kept in hundredths of a second.
                    Delay = TimeSpan.FromMilliseconds(Query(metadata, "/grctlext/Delay", 0) * 10),
                    Disposal = (GifFrameDisposalMethod)Query(metadata, "/grctlext/Disposal", 0)
                });
            }

            // Checked here because frames[0] is used as the size fallback below.
            if (frames.Count == 0)
                throw new InvalidDataException("The GIF holds no frames.");

            var screen = SafeMetadata(decoder);
            var width = Query(screen, "/logscrdesc/Width", frames[0].Width);
            var height = Query(screen, "/logscrdesc/Height", frames[0].Height);
            return new GifDataStream(width, height, frames);
        }

        private static BitmapMetadata SafeMetadata(BitmapDecoder decoder)
        {
            try { return decoder.Metadata; }
            catch (NotSupportedException) { return null; }
        }

        /// <summary>
        /// Any failure returns the fallback, whether it comes from the query itself or from
        /// converting its value to int. Null metadata and a null value also return the fallback.
        /// </summary>
        private static int Query(BitmapMetadata metadata, string query, int fallback)
        {
            try
            {
                var value = metadata?.GetQuery(query);
                return value == null ? fallback : Convert.ToInt32(value);
            }
            catch (Exception)
            {
                return fallback;
            }
        }
    }

    /// <summary>
    /// One frame of a <see cref="GifDataStream"/>.
    /// </summary>
    internal sealed class GifFrame : IGifRect
    {
        public BitmapSource Image { get; set; }

        public int Left { get; set; }

        public int Top { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public TimeSpan Delay { get; set; }

        public GifFrameDisposalMethod Disposal { get; set; }
    }
}
