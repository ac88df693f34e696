using System;
using System.Xml;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Регистр сеанса диагностики для воспроизведения
    /// </summary>
    public class DiagnosticSessionPlayBackRegisterModel
    {
        /// <summary>
        /// Адрес
        /// </summary>
        public ushort Address { get; private set; }

        /// <summary>
        /// Размер (1, 2 или 4 байта)
        /// </summary>
        public byte Length { get; private set; }

        /// <summary>
        /// Смещение в COMF
        /// </summary>
        public int Offset { get; private set; }

        /// <summary>
        /// Принадлежит ли регистр удленённому диапазону регистров реального времени?
        /// </summary>
        public bool IsRealTime { get; private set; }

        /// <summary>
        /// Системный тип
        /// </summary>
        public Type SystemType { get; private set; }

        /// <summary>
        /// Создаёт модель из Xml
        /// </summary>
        /// <param name="xmlReader">Поток Xml</param>
        public static DiagnosticSessionPlayBackRegisterModel Create(XmlReader xmlReader)
        {
            // Returns null unless the reader is on an r element. The only caller shown checks the
            // name first.
            DiagnosticSessionPlayBackRegisterModel model = null;
            if (xmlReader.Name == "r")
            {
                model = new DiagnosticSessionPlayBackRegisterModel();
                model.Address = ushort.Parse(xmlReader.GetAttribute("a"));

                // Length is taken as given; nothing here holds it to 1, 2 or 4.
                model.Length = byte.Parse(xmlReader.GetAttribute("l"));
                model.Offset = int.Parse(xmlReader.GetAttribute("o"));
                // bool.Parse accepts True or False in any case, with surrounding whitespace, and
                // throws on 1 or 0.
                model.IsRealTime = bool.Parse(xmlReader.GetAttribute("rt"));
                // Type.GetType yields null rather than throwing for a name it cannot resolve.
                // Types outside the core library and this assembly need an assembly-qualified
                // name.
                model.SystemType = Type.GetType(xmlReader.GetAttribute("t"));
            }
            return model;
        }
    }
}
