/*
 * Bindable firmware register profile built on the shared register base. It adds the firmware it
 * belongs to and its profile-level permissions.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Профиль регистра прошивки, из которого создаются регистры прибора.
    /// </summary>
    public class RegisterProfileModel : BaseRegisterModel
    {
        private int _FirmWareId;
        public int FirmWareId
        {
            get { return _FirmWareId; }
            set { SetProperty(ref _FirmWareId, value); }
        }

        private FirmWareModel _FirmWare;
        public FirmWareModel FirmWare
        {
            get { return _FirmWare; }
            set { SetProperty(ref _FirmWare, value); }
        }

        /// <summary>
        /// A plain List, so adding or removing items raises no notification. Only assigning a new
        /// list does.
        /// </summary>
        private List<PermissionProfileModel> _Permissions;
        public List<PermissionProfileModel> Permissions
        {
            get { return _Permissions; }
            set { SetProperty(ref _Permissions, value); }
        }

    }
}
