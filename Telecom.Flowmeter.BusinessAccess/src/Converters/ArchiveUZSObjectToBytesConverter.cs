/*
 * Turns an ArchiveObjectUZS into a byte array for AutoMapper, the reverse of the UZS bytes
 * converter. Serialize runs WriteStruct against a MemoryStream and returns its contents.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using AutoMapper;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Converters
{
    internal sealed class ArchiveUZSObjectToBytesConverter : ITypeConverter<ArchiveObjectUZS, byte[]>
    {
        public byte[] Convert(ArchiveObjectUZS source, byte[] destination, ResolutionContext context)
        {
            return Serialize<ArchiveObjectUZS>(source);
        }

        private byte[] Serialize<T>(T model)
        {
            using (var ms = new MemoryStream())
            {
                WriteStruct<T>(ms, model);
                return ms.ToArray();
            }
        }

        private static void WriteStruct<T>(Stream output, T data)
        {
            // The output length is always this marshalled size; for example, a layout of 48 bytes
            // yields a 48-byte array.
            var size = Marshal.SizeOf(typeof(T));
            var buffer = new byte[size];

            // The buffer stays pinned while StructureToPtr writes through its address, and the pin
            // is freed in finally even when writing fails.
            var gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                Marshal.StructureToPtr(data, gch.AddrOfPinnedObject(), false);
                output.Write(buffer, 0, size);
            }
            finally
            {
                gch.Free();
            }
        }
    }
}
