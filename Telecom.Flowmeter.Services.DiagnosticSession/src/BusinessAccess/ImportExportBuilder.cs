/*
 * Open, Export and ConvertDateFromUTC work on the archive's single XML entry and never touch the
 * database. Export and ConvertDateFromUTC both go through ConvertDates, which copies the XML node
 * by node into a new archive and rewrites only the "d" attributes. Import scans the entry once for
 * the device's serial number and type, the session description, and the first and last frame
 * times. It then looks the device up and adds a session record. The SQLite service resolved in the
 * constructor is used only by Import.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Unity;

namespace Telecom.Flowmeter.Services.BusinessAccess
{
    /// <summary>
    /// Reads and writes diagnostic session files: a zip archive whose entry "session.dat" holds
    /// the session as XML. Exported files carry their times ("d" attributes) in UTC, so they can
    /// be played back in another time zone; imported files get them back in local time.
    /// </summary>
    public sealed class ImportExportBuilder : IDisposable
    {
        /// <summary>
        /// ZipArchive.GetEntry returns null for a missing entry, so an archive without this name
        /// fails with a NullReferenceException when .Open() is called.
        /// </summary>
        private const string EntryName = "session.dat";
        /// <summary>
        /// Holds DateTime.ToBinary() written as a decimal long, so DateTime.FromBinary restores
        /// both the ticks and the Kind (Local or Utc).
        /// </summary>
        private const string DateAttribute = "d";

        private ISqliteAccessService _sqliteAccessService;

        public ImportExportBuilder(IUnityContainer container)
        {
            _sqliteAccessService = container.Resolve<ISqliteAccessService>();
        }

        /// <summary>
        /// Reads the recorded session for playback.
        /// </summary>
        public DiagnosticSessionPlayBackModel Open(DiagnosticSessionModel session)
        {
            // Opens the stored file by its path, read-only.
            using (var zip = ZipFile.OpenRead(session.Path))
            using (var stream = zip.GetEntry(EntryName).Open())
            using (var reader = XmlReader.Create(stream))
            {
                // The reader, entry stream and archive are closed as soon as Create returns, so
                // everything the playback model needs must be read inside Create.
                return DiagnosticSessionPlayBackModel.Create(reader);
            }
        }

        /// <summary>
        /// Writes the session's file to output with its times in UTC.
        /// </summary>
        public void Export(Stream output, DiagnosticSessionModel session)
        {
            // The raw file stream goes in; ConvertDates wraps it in a ZipArchive and writes a
            // fresh archive into output.
            using (var input = File.OpenRead(session.Path))
            {
                // A Local value, such as 12:00 at UTC+3, becomes 09:00 with Kind Utc, and ToBinary
                // then records that Kind; a value already Utc stays unchanged.
                ConvertDates(input, output, a => a.ToUniversalTime());
            }
        }

        /// <summary>
        /// Copies an exported session file from input to output with its times in local time.
        /// </summary>
        public void ConvertDateFromUTC(Stream output, Stream input)
        {
            // This method takes output first, but ConvertDates takes input first. ToLocalTime
            // turns 09:00 Utc back into 12:00 at UTC+3 and leaves a Local value unchanged.
            ConvertDates(input, output, a => a.ToLocalTime());
        }

        /// <summary>
        /// Adds the session file at fullName to the database under the given name, for the device
        /// it was recorded on (found by serial number and device type).
        /// </summary>
        public void Import(string fullName, string name, Stream input)
        {
            // Without a "device" element, a null serial number and type 0 reach the lookup below.
            string serialNumber = null, description = null;
            int deviceTypeId = 0;
            DateTime? begin = null, end = null;

            // leaveOpen is true, so the caller's input stream stays open after the archive is
            // disposed.
            using (var zip = new ZipArchive(input, ZipArchiveMode.Read, true))
            using (var stream = zip.GetEntry(EntryName).Open())
            using (var reader = XmlReader.Create(stream))
            {
                // The flag is never cleared, so any "description" after the first "session" start
                // tag is read, and the last one read wins.
                var inSession = false;
                while (reader.Read())
                {
                    if (reader.NodeType != XmlNodeType.Element)
                        continue;

                    // int.Parse throws on a missing or non-numeric "devicetype", which ends the
                    // import before anything is added.
                    if (reader.Name == "device")
                    {
                        serialNumber = reader.GetAttribute("sn");
                        deviceTypeId = int.Parse(reader.GetAttribute("devicetype"));
                    }
                    else if (reader.Name == "session")
                    {
                        inSession = true;
                    }
                    else if (reader.Name == "description" && inSession)
                    {
                        // Reads the element's text and leaves the reader past its end tag.
                        description = reader.ReadElementContentAsString();
                    }
                    else if (reader.Name == "f")
                    {
                        // Each "f" element is one frame, and its "d" attribute is that frame's
                        // time.
                        var created = DateTime.FromBinary(long.Parse(reader.GetAttribute(DateAttribute)));
                        // For frames at t1, t2 and t3, begin keeps t1 and end ends at t3; with no
                        // frames both stay null.
                        begin = begin ?? created;
                        end = created;
                    }
                }
            }

            var device = _sqliteAccessService.Devices.GetDeviceBySerialNumber(serialNumber, deviceTypeId);
            // An unknown device aborts the import with the serial number as the message, and
            // nothing is stored.
            if (device == null)
                throw new InvalidDataException(serialNumber);

            // Created is the moment of import; BeginTime falls back to now when there are no
            // frames, while EndTime may stay null.
            _sqliteAccessService.DiagnosticSessions.Add(new DiagnosticSessionModel
            {
                Device = device,
                DeviceId = device.Id,
                Name = name,
                Description = description,
                Created = DateTime.Now,
                BeginTime = begin ?? DateTime.Now,
                EndTime = end,
                Result = DiagnosticSessionResultEnum.Complete,
                Path = fullName
            });
        }

        /// <summary>
        /// Copies a session file, converting every "d" attribute (a DateTime.ToBinary value).
        /// </summary>
        private static void ConvertDates(Stream input, Stream output, Func<DateTime, DateTime> convert)
        {
            // Both archives leave the caller's streams open; the output archive is always created
            // from scratch.
            using (var inputZip = new ZipArchive(input, ZipArchiveMode.Read, true))
            using (var outputZip = new ZipArchive(output, ZipArchiveMode.Create, true))
            using (var reader = XmlReader.Create(inputZip.GetEntry(EntryName).Open()))
            using (var writer = XmlWriter.Create(outputZip.CreateEntry(EntryName, CompressionLevel.Optimal).Open(),
                       new XmlWriterSettings { Indent = false }))
            {
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Must be read before moving to the attributes, because on an
                            // attribute IsEmptyElement reports false.
                            var isEmpty = reader.IsEmptyElement;
                            writer.WriteStartElement(reader.Name);
                            if (reader.MoveToFirstAttribute())
                            {
                                do
                                {
                                    var value = reader.Value;
                                    // Any attribute named exactly "d", on any element, is
                                    // converted; a non-numeric value makes long.Parse throw
                                    // mid-copy.
                                    if (reader.Name == DateAttribute)
                                        value = convert(DateTime.FromBinary(long.Parse(value))).ToBinary().ToString();
                                    writer.WriteAttributeString(reader.Name, value);
                                }
                                while (reader.MoveToNextAttribute());
                                // Returns the reader to the element, so the next Read continues
                                // after it and not inside its attributes.
                                reader.MoveToElement();
                            }
                            // An empty element such as <x/> produces no EndElement node, so it has
                            // to be closed here.
                            if (isEmpty)
                                writer.WriteEndElement();
                            break;
                        case XmlNodeType.EndElement:
                            // Writes an explicit </x> even when the element has no content.
                            writer.WriteFullEndElement();
                            break;
                        case XmlNodeType.Text:
                            writer.WriteString(reader.Value);
                            break;
                        case XmlNodeType.CDATA:
                            writer.WriteCData(reader.Value);
                            break;
                        // Node kinds not listed, such as comments and processing instructions, are
                        // not copied.
                        case XmlNodeType.Whitespace:
                        case XmlNodeType.SignificantWhitespace:
                            writer.WriteWhitespace(reader.Value);
                            break;
                    }
                }
            }
        }

        public void Dispose()
        {
            // Only drops the reference; no stream or archive is held here to close.
            _sqliteAccessService = null;
        }
    }
}
