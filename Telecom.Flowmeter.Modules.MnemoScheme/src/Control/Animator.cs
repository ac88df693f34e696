/*
 * Composes GIF frames into a private BGRA byte buffer, then copies that buffer into a
 * WriteableBitmap. A DispatcherTimer advances the frames, waiting each frame's own delay. The
 * constructor draws frame 0 at once and builds a drawing with the bitmap under the scheme's
 * overlay; Play only starts the timer. Dispose stops the timer and disposes the scheme.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Telecom.Flowmeter.Modules.MnemoScheme.Decoding;
using Telecom.Flowmeter.Modules.MnemoScheme.Decoding.Enums;
using Telecom.Flowmeter.Modules.MnemoScheme.Extensions;
using Telecom.Flowmeter.Modules.MnemoScheme.Shemes;

namespace Telecom.Flowmeter.Modules.MnemoScheme.Control
{
    /// <summary>
    /// Plays the scheme's GIF in a loop on the dispatcher thread: each frame is composed onto a
    /// canvas bitmap (honouring the frames' disposal methods), and the scheme draws its own parts
    /// (the sensor head) over the canvas. <see cref="ImageSource"/> shows the result.
    /// </summary>
    internal sealed class Animator : IDisposable
    {
        /// <summary>
        /// Frame delays under 20 ms are treated as unset and replaced with 100 ms in NextFrame.
        /// </summary>
        private static readonly TimeSpan MinimumDelay = TimeSpan.FromMilliseconds(20);

        private readonly IScheme _scheme;
        private readonly GifDataStream _gif;
        private readonly WriteableBitmap _canvas;
        /// <summary>
        /// The composed image, 4 bytes a pixel and _stride bytes a row; for example, a 200x100 GIF
        /// gives a stride of 800 and 80000 bytes.
        /// </summary>
        private readonly byte[] _pixels;
        private readonly int _stride;
        private readonly DispatcherTimer _timer;
        /// <summary>
        /// A copy of the buffer taken just before a RestorePrevious frame is drawn, and put back
        /// when that frame is disposed.
        /// </summary>
        private byte[] _previous;
        /// <summary>
        /// -1 means no frame has been drawn yet, so the first NextFrame call skips disposal and
        /// moves to frame 0.
        /// </summary>
        private int _index = -1;

        public Animator(IScheme scheme, GifDataStream gif)
        {
            _scheme = scheme;
            _gif = gif;
            _stride = gif.Width * 4;
            _pixels = new byte[_stride * gif.Height];
            // Pbgra32 matches the 4-byte layout of _pixels, so the buffer can be copied in one
            // block.
            _canvas = new WriteableBitmap(gif.Width, gif.Height, 96, 96, PixelFormats.Pbgra32, null);

            var drawing = new DrawingGroup();
            using (var context = drawing.Open())
            {
                // The canvas is drawn first and the scheme after it, so the scheme's parts appear
                // on top; later writes to the canvas show through this same drawing.
                context.DrawImage(_canvas, new Rect(0, 0, gif.Width, gif.Height));
                _scheme.Draw(context);
            }
            ImageSource = new DrawingImage(drawing);

            _timer = new DispatcherTimer(DispatcherPriority.Render);
            _timer.Tick += (sender, e) => NextFrame();
            // Draws frame 0 now, so ImageSource has a picture before Play starts the timer.
            NextFrame();
        }

        public DrawingImage ImageSource { get; }

        public void Play()
        {
            _timer.Start();
        }

        private void NextFrame()
        {
            // The outgoing frame's disposal method is applied before the next frame is drawn.
            if (_index >= 0)
                Dispose(_gif.Frames[_index]);

            // Wraps back to frame 0 after the last frame; with 3 frames, _index runs 0, 1, 2, 0
            // and so on.
            _index = (_index + 1) % _gif.Frames.Count;
            var frame = _gif.Frames[_index];
            // The snapshot must be taken before Draw, so it holds the canvas as it was beneath
            // this frame.
            if (frame.Disposal == GifFrameDisposalMethod.RestorePrevious)
                _previous = (byte[])_pixels.Clone();
            Draw(frame);

            // Copies the whole composed buffer into the bitmap's back buffer and marks the full
            // area dirty, so WPF shows the new frame.
            using (_canvas.LockInScope())
            {
                Marshal.Copy(_pixels, 0, _canvas.BackBuffer, _pixels.Length);
                _canvas.AddDirtyRect(new Int32Rect(0, 0, _gif.Width, _gif.Height));
            }

            // This interval is the wait before the next tick; a 10 ms delay becomes 100 ms, while
            // a 50 ms delay stays 50 ms.
            _timer.Interval = frame.Delay < MinimumDelay ? TimeSpan.FromMilliseconds(100) : frame.Delay;
        }

        /// <summary>
        /// Puts the frame's opaque pixels onto the canvas; transparent ones leave what is below.
        /// </summary>
        private void Draw(GifFrame frame)
        {
            // A stride of Width*4 assumes 4 bytes a pixel, the same layout the canvas uses.
            var stride = frame.Width * 4;
            var source = new byte[stride * frame.Height];
            frame.Image.CopyPixels(source, stride, 0);
            // Rows and columns past the canvas edge are skipped, so a frame placed near the edge
            // is clipped.
            for (var y = 0; y < frame.Height && frame.Top + y < _gif.Height; y++)
            for (var x = 0; x < frame.Width && frame.Left + x < _gif.Width; x++)
            {
                var from = y * stride + x * 4;
                // Byte 3 is alpha; a pixel with zero alpha leaves the canvas unchanged.
                if (source[from + 3] == 0) continue;
                // Frame pixel (x, y) lands at (Left+x, Top+y); with Left 10, Top 5, x 2 and y 1,
                // the target offset is 6*_stride+48.
                Buffer.BlockCopy(source, from, _pixels, (frame.Top + y) * _stride + (frame.Left + x) * 4, 4);
            }
        }

        private void Dispose(GifFrame frame)
        {
            // Any other disposal method leaves the frame's pixels in place for the next frame to
            // draw over.
            switch (frame.Disposal)
            {
                case GifFrameDisposalMethod.RestoreBackground:
                    // Clears the frame's rectangle to zero, transparent bytes, clipped to the
                    // canvas width and height.
                    for (var y = frame.Top; y < frame.Top + frame.Height && y < _gif.Height; y++)
                        Array.Clear(_pixels, y * _stride + frame.Left * 4, Math.Min(frame.Width, _gif.Width - frame.Left) * 4);
                    break;
                case GifFrameDisposalMethod.RestorePrevious:
                    // Without an earlier snapshot, nothing is restored.
                    if (_previous != null)
                        Buffer.BlockCopy(_previous, 0, _pixels, 0, _pixels.Length);
                    break;
            }
        }

        public void Dispose()
        {
            // Stopping the timer first means no later tick calls NextFrame on a disposed scheme.
            _timer.Stop();
            _scheme.Dispose();
        }
    }
}
