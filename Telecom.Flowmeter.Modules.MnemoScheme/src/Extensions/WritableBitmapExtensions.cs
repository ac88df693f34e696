/*
 * Wraps WriteableBitmap.Lock and Unlock in an IDisposable, so a using block brackets writes to the
 * back buffer.
 */
using System;
using System.Windows.Media.Imaging;


namespace Telecom.Flowmeter.Modules.MnemoScheme.Extensions
{
    internal static class WritableBitmapExtensions
    {
        public static IDisposable LockInScope(this WriteableBitmap bitmap)
        {
            return new WriteableBitmapLock(bitmap);
        }
        class WriteableBitmapLock : IDisposable
        {
            private readonly WriteableBitmap _bitmap;
            public WriteableBitmapLock(WriteableBitmap bitmap)
            {
                _bitmap = bitmap;
                // The bitmap is locked as soon as LockInScope returns and stays locked until
                // Dispose.
                _bitmap.Lock();
            }
            public void Dispose()
            {
                _bitmap.Unlock();
            }
        }
    }
}
