/*
 * Turns raw bytes into an ArchiveObjectRENTERA100 for AutoMapper by letting the marshaller read
 * them according to the type's unmanaged layout. Convert ignores the destination and context
 * arguments and passes the array to Deserialize. Deserialize wraps the array in a MemoryStream and
 * calls ReadStruct, which copies one record's worth of bytes into a pinned buffer and marshals it.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using AutoMapper;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Converters
{
    /// <summary>
    /// Same layout rule as the UZS reader, applied to ArchiveObjectRENTERA100 records.
    /// </summary>
    internal sealed class ArchiveRENTERA100BytesToObjectConverter : ITypeConverter<byte[], ArchiveObjectRENTERA100>
    {
        public ArchiveObjectRENTERA100 Convert(byte[] source, ArchiveObjectRENTERA100 destination, ResolutionContext context)
        {
            return Deserialize<ArchiveObjectRENTERA100>(source);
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
            // Input shorter than Marshal.SizeOf yields default(T) instead of a partial record, and
            // longer input is cut; for example, with a size of 64, a 70-byte array uses only its
            // first 64 bytes.
            if (input.Read(buffer, 0, size) != size)
            {
                return default(T);
            }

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
