/*
 * Turns an ArchiveObjectRENTERA100 into bytes for AutoMapper and ignores the destination and
 * context arguments. Convert calls Serialize, which has WriteStruct marshal the object into a
 * pinned buffer of Marshal.SizeOf bytes. That buffer is written to a MemoryStream, and the
 * stream's array is returned.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using AutoMapper;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Converters
{
    /// <summary>
    /// Writes ArchiveObjectRENTERA100 as exactly Marshal.SizeOf bytes, the inverse of the RENTERA100
    /// reader.
    /// </summary>
    internal sealed class ArchiveRENTERA100ObjectToBytesConverter : ITypeConverter<ArchiveObjectRENTERA100, byte[]>
    {
        public byte[] Convert(ArchiveObjectRENTERA100 source, byte[] destination, ResolutionContext context)
        {
            return Serialize<ArchiveObjectRENTERA100>(source);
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
            var size = Marshal.SizeOf(typeof(T));
            var buffer = new byte[size];

            var gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
            try
            {
                // Passing false skips freeing any earlier contents at the target, and a newly
                // allocated zeroed buffer holds nothing to release.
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
