/*
 * Turns raw bytes into an ArchiveObjectUZS for AutoMapper, using the unmanaged layout of the type
 * to place each field. Convert wraps the array in a MemoryStream through Deserialize, and
 * ReadStruct reads exactly one record's size from it before marshalling.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using AutoMapper;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Converters
{
    internal sealed class ArchiveUZSBytesToObjectConverter : ITypeConverter<byte[], ArchiveObjectUZS>
    {
        public ArchiveObjectUZS Convert(byte[] source, ArchiveObjectUZS destination, ResolutionContext context)
        {
            return Deserialize<ArchiveObjectUZS>(source);
        }

        private T Deserialize<T>(byte[] data)
        {
            using (var ms = new MemoryStream(data))
            {
                return ReadStruct<T>(ms);
            }
        }

        private T ReadStruct<T>(Stream input)
        {
            var size = Marshal.SizeOf(typeof(T));
            var buffer = new byte[size];
            // A short array gives default(T) rather than a half-filled record, and bytes beyond
            // Marshal.SizeOf are ignored.
            if (input.Read(buffer, 0, size) != size)
            {
                return default(T);
            }

            // Pinning keeps the buffer at a fixed address while PtrToStructure reads from it, and
            // the finally block releases the pin even if marshalling throws.
            var gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(gch.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                gch.Free();
            }
        }
    }
}
