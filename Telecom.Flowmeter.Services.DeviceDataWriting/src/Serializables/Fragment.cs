using System;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.Serializables
{
   
    /// <summary>
    /// Фрагмент разобранный для выгрузки в эксель
    /// </summary>
    [Serializable]
    struct Fragment
    {
        /// <summary>
        /// Frames in recording order; Info describes the register columns for the sheet header.
        /// </summary>
        public Frame[] Frames { get; set; }
        public MetaInfo[] Info { get; set; }
    };
}
