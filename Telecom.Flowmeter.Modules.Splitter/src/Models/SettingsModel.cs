/*
 * Holds editable splitter port settings for binding and tracks whether they were changed. Every
 * value setter goes through Set. Set raises PropertyChanged, and when the value really changed it
 * also moves ContentIntegrity to Modified. ContentIntegrity in turn raises IntegrityChanged
 * whenever it changes. Clone and CopyFrom copy all values first and the integrity state last. A
 * copy therefore ends with the source's state instead of Modified.
 */
using System;
using System.Runtime.CompilerServices;
using Prism.Mvvm;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.Modules.Splitter.Models
{
    /// <summary>
    /// The splitter's port settings (two master ports and the slave port) as nullable register
    /// values. Any change of a value marks the model Modified.
    /// </summary>
    internal sealed class SettingsModel : BindableBase, ICloneable
    {
        /// <summary>
        /// Every value is nullable and stays null until assigned.
        /// </summary>
        private ushort? _BusAddress;
        private uint? _Master1BaudRate;
        /// <summary>
        /// The DataBit values have no counterpart in SettingsDeviceManager.Dto.
        /// </summary>
        private ushort? _Master1DataBit;
        private ushort? _Master1Parity;
        private ushort? _Master1StopBit;
        private ushort? _Master1WaitSymbols;
        private ushort? _Master1TimeOut;
        private uint? _Master2BaudRate;
        private ushort? _Master2DataBit;
        private ushort? _Master2Parity;
        private ushort? _Master2StopBit;
        private ushort? _Master2WaitSymbols;
        private ushort? _Master2TimeOut;
        private uint? _SlaveBaudRate;
        private ushort? _SlaveDataBit;
        private ushort? _SlaveParity;
        private ushort? _SlaveStopBit;
        private ushort? _SlaveWaitSymbols;
        /// <summary>
        /// Holds the enum's default until first assigned.
        /// </summary>
        private ContentIntegrityEnum _ContentIntegrity;

        /// <summary>
        /// Raised only on an actual change of ContentIntegrity, after its PropertyChanged.
        /// </summary>
        public event EventHandler<ContentIntegrityEnum> IntegrityChanged;

        public ushort? BusAddress { get => _BusAddress; set => Set(ref _BusAddress, value); }
        public uint? Master1BaudRate { get => _Master1BaudRate; set => Set(ref _Master1BaudRate, value); }
        public ushort? Master1DataBit { get => _Master1DataBit; set => Set(ref _Master1DataBit, value); }
        public ushort? Master1Parity { get => _Master1Parity; set => Set(ref _Master1Parity, value); }
        public ushort? Master1StopBit { get => _Master1StopBit; set => Set(ref _Master1StopBit, value); }
        public ushort? Master1WaitSymbols { get => _Master1WaitSymbols; set => Set(ref _Master1WaitSymbols, value); }
        public ushort? Master1TimeOut { get => _Master1TimeOut; set => Set(ref _Master1TimeOut, value); }
        public uint? Master2BaudRate { get => _Master2BaudRate; set => Set(ref _Master2BaudRate, value); }
        public ushort? Master2DataBit { get => _Master2DataBit; set => Set(ref _Master2DataBit, value); }
        public ushort? Master2Parity { get => _Master2Parity; set => Set(ref _Master2Parity, value); }
        public ushort? Master2StopBit { get => _Master2StopBit; set => Set(ref _Master2StopBit, value); }
        public ushort? Master2WaitSymbols { get => _Master2WaitSymbols; set => Set(ref _Master2WaitSymbols, value); }
        public ushort? Master2TimeOut { get => _Master2TimeOut; set => Set(ref _Master2TimeOut, value); }
        public uint? SlaveBaudRate { get => _SlaveBaudRate; set => Set(ref _SlaveBaudRate, value); }
        public ushort? SlaveDataBit { get => _SlaveDataBit; set => Set(ref _SlaveDataBit, value); }
        public ushort? SlaveParity { get => _SlaveParity; set => Set(ref _SlaveParity, value); }
        public ushort? SlaveStopBit { get => _SlaveStopBit; set => Set(ref _SlaveStopBit, value); }
        public ushort? SlaveWaitSymbols { get => _SlaveWaitSymbols; set => Set(ref _SlaveWaitSymbols, value); }

        public ContentIntegrityEnum ContentIntegrity
        {
            get => _ContentIntegrity;
            set
            {
                // SetProperty returns false for an equal value. Setting Modified on an already
                // Modified model therefore raises neither PropertyChanged nor IntegrityChanged.
                if (SetProperty(ref _ContentIntegrity, value))
                    IntegrityChanged?.Invoke(this, value);
            }
        }

        /// <summary>
        /// If BusAddress goes from 1 to 2, PropertyChanged("BusAddress") is raised and then
        /// ContentIntegrity becomes Modified. Setting 2 again changes nothing, including integrity.
        /// </summary>
        private void Set<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (SetProperty(ref storage, value, propertyName))
                ContentIntegrity = ContentIntegrityEnum.Modified;
        }

        public object Clone()
        {
            // The new model starts with all values null and default integrity. CopyFrom then fills
            // it, so the clone ends with the source's values and state.
            var model = new SettingsModel();
            model.CopyFrom(this);
            return model;
        }

        /// <summary>
        /// Copies every value and then the source's integrity state.
        /// </summary>
        public void CopyFrom(SettingsModel model)
        {
            // A null source throws before any value is touched.
            if (model == null)
                throw new ArgumentNullException(nameof(model));

            BusAddress = model.BusAddress;
            Master1BaudRate = model.Master1BaudRate;
            Master1DataBit = model.Master1DataBit;
            Master1Parity = model.Master1Parity;
            Master1StopBit = model.Master1StopBit;
            Master1WaitSymbols = model.Master1WaitSymbols;
            Master1TimeOut = model.Master1TimeOut;
            Master2BaudRate = model.Master2BaudRate;
            Master2DataBit = model.Master2DataBit;
            Master2Parity = model.Master2Parity;
            Master2StopBit = model.Master2StopBit;
            Master2WaitSymbols = model.Master2WaitSymbols;
            Master2TimeOut = model.Master2TimeOut;
            SlaveBaudRate = model.SlaveBaudRate;
            SlaveDataBit = model.SlaveDataBit;
            SlaveParity = model.SlaveParity;
            SlaveStopBit = model.SlaveStopBit;
            SlaveWaitSymbols = model.SlaveWaitSymbols;
            // This must stay last. Each copied value that differs marks this model Modified, and
            // only this final assignment restores the source's state. For example, with a
            // non-Modified source and a fresh target, the first differing value sets Modified and
            // this line sets the source's state, so IntegrityChanged can fire twice.
            ContentIntegrity = model.ContentIntegrity;
        }
    }
}
