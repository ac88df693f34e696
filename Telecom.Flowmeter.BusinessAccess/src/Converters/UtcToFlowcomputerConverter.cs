/*
 * Two AutoMapper converters between DateTime and DateTimeOffset, each taking its result straight
 * from a framework conversion.
 */
using System;
using AutoMapper;

namespace Telecom.Flowmeter.BusinessAccess.Converters
{
    internal class UtcToLocalConverter : ITypeConverter<DateTime, DateTimeOffset>
    {
        public DateTimeOffset Convert(DateTime source, DateTimeOffset destination, ResolutionContext context)
        {
            // A Utc-kind value gets offset zero, and Local or Unspecified values get the machine's
            // local offset.
            return new DateTimeOffset(source);
        }
    }

    internal class LocalToUtcConverter : ITypeConverter<DateTimeOffset, DateTime>
    {
        public DateTime Convert(DateTimeOffset source, DateTime destination, ResolutionContext context)
        {
            // Returns the same instant in the machine's local time, with Kind set to Local.
            return source.LocalDateTime;
        }
    }
}
