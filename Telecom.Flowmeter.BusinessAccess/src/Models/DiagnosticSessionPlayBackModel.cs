/*
 * Builds a read-only description of a recorded diagnostic session from an XML stream so that it
 * can be played back. Create walks the document once and hands each known section element to a
 * helper that reads forward from that element. Registers, sensors and frames are collected into
 * arrays; the auth element's id is checked against an MD5 hash stored as its Base64 content;
 * device and firmware attributes are parsed in place. After the registers are read, they are also
 * indexed by address and filtered down to the real-time subset, and unknown elements are skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using Telecom.Flowmeter.BusinessAccess.Properties;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Сеанс диагностики для воспроизведения
    /// </summary>
    public class DiagnosticSessionPlayBackModel
    {
        /// <summary>
        /// Ид пользователя авторизованного для воспроизведения сеанса
        /// </summary>
        public int UserId { get; private set; }

        /// <summary>
        /// Серийный номер прибора
        /// </summary>
        public ulong SerialNumber { get; private set; }

        /// <summary>
        /// Тип прибора
        /// </summary>
        public int DeviceTypeId { get; private set; }
    
        /// <summary>
        /// Ид прошивки
        /// </summary>
        public int FirmWareId { get; private set; }

        /// <summary>
        /// Версия прошивки
        /// </summary>
        public int FirmWareVersion { get; private set; }

        /// <summary>
        /// Контрольная сумма карты регистров
        /// </summary>
        public long MapRegistersCrc { get; private set; }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description { get; private set; }

        /// <summary>
        /// Регистры
        /// </summary>
        public DiagnosticSessionPlayBackRegisterModel[] Registers { get; private set; }

        /// <summary>
        /// Регистры реального времени
        /// </summary>
        public DiagnosticSessionPlayBackRegisterModel[] RealTimeRegisters { get; private set; }

        /// <summary>
        /// Адреса регистров реального времени
        /// </summary>
        public Dictionary<ushort, DiagnosticSessionPlayBackRegisterModel> DictionaryRegisters { get; private set; }

        /// <summary>
        /// Сенсоры
        /// </summary>
        public DiagnosticSessionPlayBackSensorModel[] Sensors { get; private set; }

        /// <summary>
        /// Frame
        /// </summary>
        public DiagnosticSessionPlayBackFrameModel[] Frames { get; private set; }

        /// <summary>
        /// Свойства прибора
        /// </summary>
        public DevicePropertyPlayBackModel DeviceProperty { get; private set; }

        /// <summary>
        /// Создаёт объект свойствами из Xml
        /// </summary>
        /// <param name="xmlReader">Поток Xml</param>
        public static DiagnosticSessionPlayBackModel Create(XmlReader xmlReader)
        {
            DiagnosticSessionPlayBackModel model = new DiagnosticSessionPlayBackModel();

            // This flag is set when a helper has already moved the reader onto the next node. In
            // that case the loop examines the current node instead of calling Read, which would
            // skip it.
            bool alreadyAdvanced = false;
            while (alreadyAdvanced || xmlReader.Read())
            {
                alreadyAdvanced = false;
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    // Sections may come in any order, and each branch assigns only its own
                    // properties. Sections that never appear leave their properties at the
                    // default, which is null for the arrays.
                    if (xmlReader.Name == "registers")
                    {
                        model.Registers = GetPlayBackRegisters(xmlReader);
                        // ToDictionary throws ArgumentException if two registers share an address,
                        // so register addresses in the file must be unique.
                        model.DictionaryRegisters = model.Registers.ToDictionary(a => a.Address);
                        // A second array holding only the registers whose rt attribute parsed as
                        // true.
                        model.RealTimeRegisters = model.Registers.Where(a => a.IsRealTime).ToArray();
                    }
                    else if (xmlReader.Name == "auth")
                    {
                        // Reading the Base64 content consumes the whole auth element and leaves
                        // the reader on the node after its end tag.
                        model.UserId = GetAuthUserId(xmlReader);
                        // Without this flag the next Read would step past that node, which may be
                        // the start of the next section.
                        alreadyAdvanced = true;
                    }
                    else if (xmlReader.Name == "device")
                    {
                        // Parsing uses the current culture and throws on a missing or non-numeric
                        // attribute, and Create does not catch any of these exceptions.
                        model.SerialNumber = ulong.Parse(xmlReader.GetAttribute("sn"));
                        model.DeviceTypeId = int.Parse(xmlReader.GetAttribute("devicetype"));
                    }  
                 else if (xmlReader.Name == "firmware")
                    {
                        // Unlike the other two values, crc is parsed as long, so numbers beyond
                        // the int range are accepted.
                        model.FirmWareId = int.Parse(xmlReader.GetAttribute("id"));
                        model.FirmWareVersion = int.Parse(xmlReader.GetAttribute("version"));
                        model.MapRegistersCrc = long.Parse(xmlReader.GetAttribute("crc"));
                    }
                    else if (xmlReader.Name == "sensors")
                        model.Sensors = GetPlayBackSensors(xmlReader);
                    else if (xmlReader.Name == "frames")
                        model.Frames = GetPlayBackFrames(xmlReader);
                    else if (xmlReader.Name == "deviceproperty")
                        model.DeviceProperty = DevicePropertyPlayBackModel.Create(xmlReader);
                }
            }
            return model;
        }

        /// <summary>
        /// Returns the id only when the element's Base64 content equals the MD5 hash of the id's
        /// four bytes as produced by BitConverter, which uses the machine's byte order.
        /// </summary>
        private static int GetAuthUserId(XmlReader xmlReader)
        {
            try
            {
                int userId = int.Parse(xmlReader.GetAttribute("id"));

                List<byte> userHashBytes = new List<byte>();
                int readCounter = 0;
                // Content is decoded in chunks of up to 50 bytes until ReadElementContentAsBase64
                // returns 0. A 16-byte MD5 hash therefore takes one chunk plus the final
                // zero-length call.
                byte[] buffer = new byte[50];
                while ((readCounter = xmlReader.ReadElementContentAsBase64(buffer, 0, buffer.Length)) > 0)
                    userHashBytes.AddRange(buffer.Take(readCounter));

                // Any difference in length or content fails SequenceEqual. Example: for id 7, the
                // four bytes of the int are hashed, and the decoded content must be exactly those
                // 16 hash bytes.
                using (MD5 md5 = MD5.Create())
                    if (!md5.ComputeHash(BitConverter.GetBytes(userId)).SequenceEqual(userHashBytes.ToArray()))
                        throw new Exception();

                return userId;
            }
            catch
            {
                // Every failure inside the try ends here as the same UnauthorizedAccessException
                // with the resource message. This includes a missing or malformed id attribute,
                // bad Base64 content and a hash mismatch.
                throw new UnauthorizedAccessException(Resources.InvalidUserData);
            }
        }

        /// <summary>
        /// Collects every f element until the closing frames tag. Matching that end tag by name
        /// means end tags inside a frame do not stop the loop.
        /// </summary>
        private static DiagnosticSessionPlayBackFrameModel[] GetPlayBackFrames(XmlReader xmlReader)
        {
            List<DiagnosticSessionPlayBackFrameModel> frames = new List<DiagnosticSessionPlayBackFrameModel>();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "f")
                    frames.Add(DiagnosticSessionPlayBackFrameModel.Create(xmlReader));
                else if (xmlReader.NodeType == XmlNodeType.EndElement && xmlReader.Name == "frames")
                    break;
            }
            return frames.ToArray();
        }

        private static DiagnosticSessionPlayBackSensorModel[] GetPlayBackSensors(XmlReader xmlReader)
        {
            List<DiagnosticSessionPlayBackSensorModel> sensors = new List<DiagnosticSessionPlayBackSensorModel>();
            while (xmlReader.Read())
            {
                // The loop stops at the first end tag of any name. That is the closing sensors tag
                // only while s elements have no content, since each s is read from its attributes
                // alone.
                if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "s")
                    sensors.Add(DiagnosticSessionPlayBackSensorModel.Create(xmlReader));
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                    break;
            }
            return sensors.ToArray();
        }

        private static DiagnosticSessionPlayBackRegisterModel[] GetPlayBackRegisters(XmlReader xmlReader)
        {
            List<DiagnosticSessionPlayBackRegisterModel> registers = new List<DiagnosticSessionPlayBackRegisterModel>();

            // This guards against being called on another element. In that case an empty array is
            // returned and the reader is not moved.
            if (xmlReader.Name == "registers")
                while (xmlReader.Read())
                {
                    // As with sensors, the first end tag ends the loop, so each r element is read
                    // from its attributes only.
                    if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.Name == "r")
                        registers.Add(DiagnosticSessionPlayBackRegisterModel.Create(xmlReader));
                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                        break;
                }
            return registers.ToArray();
        }
    }
}
