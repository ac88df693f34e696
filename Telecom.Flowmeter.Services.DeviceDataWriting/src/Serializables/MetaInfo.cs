using System;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.Serializables
{
    /// <summary>
    /// Инфо для шапки в выгрузке эксель
    /// </summary>
    
    [Serializable]
    internal struct MetaInfo
    {
        public ushort Address { get; set; }
        public String Name { get; set; }
        /// <summary>
        /// Type used to interpret the register's raw bytes in the export.
        /// </summary>
        public Type SystemType { get; set; }
    }
}
