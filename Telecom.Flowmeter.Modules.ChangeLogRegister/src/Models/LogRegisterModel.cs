/*
 * Wraps a business-layer change-log record so a view can show its old and new register values in
 * readable form. The constructor copies each field from the source record. Assigning OldValue and
 * NewValue goes through the overriding setters, which convert the raw bytes using the register
 * profile's system type. The setters then raise change notifications for the matching display
 * properties.
 */
using System;

using JetBrains.Annotations;

using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.ChangeLogRegister.Models
{
    [UsedImplicitly]
    internal class LogRegisterModel : BusinessAccess.Models.LogRegisterModel
    {
        #region Constructor

        public LogRegisterModel(BusinessAccess.Models.LogRegisterModel baseModel)
        {
            Device          = baseModel.Device;
            // RegisterProfile must be assigned before OldValue and NewValue, because their setters
            // read RegisterProfile.RegisterSystemType to build the display values.
            RegisterProfile = baseModel.RegisterProfile;
            User            = baseModel.User;
            DeviceId        = baseModel.DeviceId;
            EntryMemoryIndex = baseModel.EntryMemoryIndex;
            EntryRelativeNum = baseModel.EntryRelativeNum;
            EntryDate        = baseModel.EntryDate;
            RawAddress = baseModel.RawAddress;
            RawUser    = baseModel.RawUser;
            OldValue = baseModel.OldValue;
            NewValue = baseModel.NewValue;
            Created  = baseModel.Created;
        }
        #endregion

        #region Properties

        public override byte[] NewValue
        {
            get { return base.NewValue; }
            set
            {
                base.NewValue = value;
                // The converted value is cached here so bindings read DisplayNewValue without
                // converting on every access.
                _DisplayNewValue = NewValue.Convert(RegisterProfile.RegisterSystemType);
                RaisePropertyChanged(nameof(DisplayNewValue));
            }
        }

        public override byte[] OldValue
        {
            get { return base.OldValue; }
            set
            {
                base.OldValue = value;
                _DisplayOldValue = OldValue.Convert(RegisterProfile.RegisterSystemType);
                RaisePropertyChanged(nameof(DisplayOldValue));
            }
        }

        /// <summary>
        /// Read-only for bindings; it changes only when NewValue is set.
        /// </summary>
        public object DisplayNewValue
        {
            get { return _DisplayNewValue; }
        }

        public object DisplayOldValue
        {
            get { return _DisplayOldValue; }
        }

        #endregion

        #region Member variables

        private object _DisplayNewValue;
        private object _DisplayOldValue;
        #endregion
    }
}
