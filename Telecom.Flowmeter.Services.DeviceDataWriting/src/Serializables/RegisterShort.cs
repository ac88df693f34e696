using System;

namespace Telecom.Flowmeter.Services.DeviceDataWriting.Serializables
{
    /// <summary>
    /// Облегченный вариант регистра
    /// </summary>
    [Serializable]
    struct RegisterShort
    {
        /// <summary>
        /// Raw register bytes without address or name, which MetaInfo carries once per fragment.
        /// </summary>
        public byte[] Value { get; set; }

    }
}
