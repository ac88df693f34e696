/*
 * Stores a register snapshot as a zip archive holding one XML entry, and reads it back. The XML
 * has a snapshot root containing a deviceident element with identity attributes and a registers
 * element. Each register child carries name, address, code, type full name and description as
 * attributes, with the value as Base64 text. Both directions run on a thread-pool task. Load
 * failures are logged and reported as a false flag with a null model, while save failures
 * propagate to the caller; a single malformed register is skipped in either direction.
 */
using System;
using System.IO.Compression;
using System.Threading.Tasks;
using System.Xml;
using NLog;
using System.Collections.Generic;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Service
{
    internal sealed class SnapshotJsonService : ISnapshotStorageService
    {
        /// <summary>
        /// This is the only archive entry that save writes and load reads, so a file without it
        /// fails to load.
        /// </summary>
        private const string SNAPSHOT_ENTRY = "snapshot.dat";

        private ILogger Logger { get; }

        public SnapshotJsonService(ILogger logger)
        {
            Logger = logger;
        }


        /// <summary>
        /// Returns (true, model) on success. Any exception, such as a missing file, a non-zip file
        /// or an absent entry, is logged and yields (false, null).
        /// </summary>
        public async Task<Tuple<bool, SnapshotModel>> LoadSnapshot(string srcName)
        {
            return await Task<Tuple<bool, SnapshotModel>>.Run(() =>
            {
                try
                {
                    using (var fileStream = new System.IO.FileStream(srcName, System.IO.FileMode.Open))
                    using (var zip = new ZipArchive(fileStream, ZipArchiveMode.Read))
                    using (XmlReader xmlReader = XmlReader.Create(zip.GetEntry(SNAPSHOT_ENTRY).Open()))
                    {
                        return new Tuple<bool, SnapshotModel>(true, ReadSnapshot(xmlReader));
                    }
                }
                catch (Exception exp)
                {
                    Logger?.Error(exp);
                    return new Tuple<bool, SnapshotModel>(false, null);
                }
            });
        }

        public async Task SaveSnapshot(string dstName, SnapshotModel model)
        {
            await Task.Run(() =>
            {
                try
                {
                    // FileMode.Create overwrites an existing file. The usings dispose in reverse
                    // order, so the XML writer flushes into the entry before the archive is
                    // finished and the file closes.
                    using (var fileStream = new System.IO.FileStream(dstName, System.IO.FileMode.Create))
                    using (var archive = new ZipArchive(fileStream, ZipArchiveMode.Create))
                    using (var writer = XmlWriter.Create(archive.CreateEntry(SNAPSHOT_ENTRY, CompressionLevel.Optimal).Open(), GetXmlSettings()))
                    {
                        WriteSnapshot(writer, model);
                    }
                }
                catch (Exception exp)
                {                    
                    // Save errors are not logged here; they reach the caller through the awaited
                    // task.
                    throw exp;
                }
            });
        }

        private XmlWriterSettings GetXmlSettings()
        {
            return new XmlWriterSettings()
            {
                Indent = false
            };
        }

        /// <summary>
        /// Scans the whole document for deviceident and registers elements in any order. A part
        /// that never appears leaves the matching model property unassigned.
        /// </summary>
        private SnapshotModel ReadSnapshot(XmlReader xmlReader)
        {
            var model = new SnapshotModel();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    if (xmlReader.Name == "deviceident")
                    {
                        model.DeviceIdent = GetDeviceIdent(xmlReader);
                    }
                    else if (xmlReader.Name == "registers")
                    {
                        model.Registers = GetRegisters(xmlReader);
                    }
                }
            }

            return model;
        }

        /// <summary>
        /// Consumes nodes up to the closing registers tag, collecting each register and silently
        /// dropping any that fails to parse. A self-closed empty registers element has no closing
        /// tag, so the loop reads to the document's end and returns an empty array.
        /// </summary>
        private StorageRegisterModel[] GetRegisters(XmlReader xmlReader)
        {
            List<StorageRegisterModel> registers = new List<StorageRegisterModel>();

            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "register")
                {
                    try { registers.Add(GetRegister(xmlReader)); }
                    catch { /*ignored*/ }                   
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "registers")
                    break;
            }
            return registers.ToArray();
        }

        /// <summary>
        /// Attributes are read while the reader sits on the register element. Value is set last
        /// because GetValue advances the reader into the content. The type is resolved from its
        /// full name, e.g. "System.UInt16". A missing or non-numeric address throws, which drops
        /// the register.
        /// </summary>
        private StorageRegisterModel GetRegister(XmlReader xmlReader)
        {
            var type = Type.GetType(xmlReader.GetAttribute("t"));
            return new StorageRegisterModel
            {
                Address = ushort.Parse(xmlReader.GetAttribute("a")),
                Code = (xmlReader.GetAttribute("c")),
                Name = (xmlReader.GetAttribute("n")),
                RegisterSystemType = type,               
                Description = xmlReader.GetAttribute("desc"),
                Value = GetValue(xmlReader, type)
            };
        }

        /// <summary>
        /// An empty register element means no stored bytes: strings come back as "" and every other
        /// type as null. Otherwise the Base64 content is decoded and converted to the register's
        /// type.
        /// </summary>
        private object GetValue(XmlReader xmlReader, Type type)
        {
            if (xmlReader.IsEmptyElement)
            {
                if (type == typeof(string))
                    return "";
                else
                    return null;
            }
            else
                return ReadValue(xmlReader).Convert(type);
        }

        /// <summary>
        /// Returns the bytes of the first text node inside the element. It returns an empty array
        /// when the element or document ends first, or when the text is not valid Base64.
        /// </summary>
        private byte[] ReadValue(XmlReader xmlReader)
        {
            try
            {
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Text)
                        return System.Convert.FromBase64String(xmlReader.Value);
                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                        return new byte[0];
                }
                return new byte[0];
            }
            catch
            {
                return new byte[0];
            }
        }

        /// <summary>
        /// A missing or non-numeric firmware attribute makes this return null, which ReadSnapshot
        /// then stores as the model's DeviceIdent.
        /// </summary>
        private DeviceIdentModel GetDeviceIdent(XmlReader xmlReader)
        {
            try
            {
                return new DeviceIdentModel
                {
                    DeviceType = (xmlReader.GetAttribute("devicetype")),
                    Firmware = int.Parse(xmlReader.GetAttribute("firmware")),
                    SerialNumber = (xmlReader.GetAttribute("serialnumber"))
                };
            }
            catch(Exception)
            {
                return null;
            }
        }

        

        /// <summary>
        /// Writes the layout that ReadSnapshot expects. A null DeviceIdent or Registers throws, and
        /// the save fails.
        /// </summary>
        private void WriteSnapshot(XmlWriter xmlWriter, SnapshotModel model)
        {
            xmlWriter.WriteStartElement("snapshot");

                xmlWriter.WriteStartElement("deviceident");
                  xmlWriter.WriteAttributeString("devicetype", model.DeviceIdent.DeviceType);
                  xmlWriter.WriteAttributeString("firmware", model.DeviceIdent.Firmware.ToString());
                  xmlWriter.WriteAttributeString("serialnumber", model.DeviceIdent.SerialNumber);
                xmlWriter.WriteEndElement();


                xmlWriter.WriteStartElement("registers");
                foreach (var register in model.Registers)
                    WriteRegister(xmlWriter, register);
                xmlWriter.WriteEndElement(); //registers
            xmlWriter.WriteEndElement(); //snapshot
        }

        /// <summary>
        /// All values are computed before the element is started, so a register whose type or value
        /// cannot be read throws first and is left out of the file. The type's full name is stored
        /// so GetRegister can resolve it with Type.GetType.
        /// </summary>
        private void WriteRegister(XmlWriter xmlWriter, StorageRegisterModel register)
        {
            try
            {
                var name = register.Name;
                var address = register.Address.ToString();
                var code = register.Code;
                var type = register.RegisterSystemType.FullName;
                var desc = register.Description == null ? "" : register.Description.ToString();
                var data = GetValue(register.Value);
                xmlWriter.WriteStartElement("register");
                xmlWriter.WriteAttributeString("n", name);
                xmlWriter.WriteAttributeString("a", address);
                xmlWriter.WriteAttributeString("c", code);
                xmlWriter.WriteAttributeString("t", type);
                xmlWriter.WriteAttributeString("desc", desc);
                xmlWriter.WriteBase64(data, 0, data.Length);
                xmlWriter.WriteEndElement(); //register
            }
            catch (Exception)
            {
                //ignored
            }
        }

        /// <summary>
        /// Turns the register value into the bytes that are written as Base64 inside the register
        /// element.
        /// </summary>
        private byte[] GetValue(object value)
        {
            return value.Convert();
        }


    }

}
