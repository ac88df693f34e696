using System;
using System.Xml;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Сенсор сеанса диагностики для воспроизведения
    /// </summary>
    public class DiagnosticSessionPlayBackSensorModel
    {
        /// <summary>
        /// Номер тракта
        /// </summary>
        public int NumberPath { get; private set; }

        /// <summary>
        /// Ид датчика
        /// </summary>
        public int SensorId { get; private set; }

        /// <summary>
        /// Смещение сенсора в FRAME
        /// </summary>
        public int Offset { get; private set; }

        /// <summary>
        /// Источник в датчике в котором размещено значение сенсора
        /// </summary>
        public int Length { get; private set; }

        /// <summary>
        /// Returns null unless the reader is on an s element. Every attribute is required, and a
        /// missing one throws from Parse.
        /// </summary>
        public static DiagnosticSessionPlayBackSensorModel Create(XmlReader xmlReader)
        {
            DiagnosticSessionPlayBackSensorModel model = null;
            if (xmlReader.Name == "s")
            {
                model = new DiagnosticSessionPlayBackSensorModel();
                model.SensorId = int.Parse(xmlReader.GetAttribute("id"));
                model.Length = int.Parse(xmlReader.GetAttribute("l"));
                model.Offset = int.Parse(xmlReader.GetAttribute("o"));

                // Sensors pair up per path: ids 1 and 2 give path 1, ids 3 and 4 give path 2, and
                // id 0 gives 0.
                model.NumberPath = GetNumberPath(xmlReader.GetAttribute("id"));
            }
            return model;
        }

        /// <summary>
        /// Вычисляет номер пути для Sensor id
        /// </summary>
        private static int GetNumberPath(string sensorId)
        {
            return (int)Math.Ceiling(double.Parse(sensorId) / 2);
        }
    }
}
