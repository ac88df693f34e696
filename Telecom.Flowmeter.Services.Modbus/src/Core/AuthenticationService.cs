/*
 * Keeps the login state of the current thread's CustomPrincipal. Login and Logoff replace its
 * identity, record whether it is authenticated and raise AuthorizationEvent. Permission checks
 * compare a register's permission entries with the current user's id, and CalculateHash builds the
 * password hashes.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.BusinessAccess.Models;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Threading;

namespace Telecom.Flowmeter.Services.Modbus.Core
{

    internal class AuthenticationService : IAuthentication
    {
        private ModbusService _modbusService;

        public AuthenticationService(ModbusService modbusService)
        {
            _modbusService = modbusService;
        }

        public CustomPrincipal CurrentUser => Thread.CurrentPrincipal as CustomPrincipal;

        public bool IsAuthenticated { get; private set; }

        public bool IsDeveloper => EqualsLogin(UsersEnum.Developer.ToString());
        public bool IsService => EqualsLogin(UsersEnum.Service.ToString());
        /// <summary>
        /// Returns false when no one is authenticated or the register is null. A register with no
        /// permission entries is readable by every authenticated user; otherwise the current user
        /// needs an entry with Read set.
        /// </summary>
        public bool CanRead(RegisterModel register)
        {
            if (!IsAuthenticated || register is null)
            {
                return false;
            }
            if (register.Permissions is null ||  register.Permissions.Count == 0)
            {
                return true;
            }
            return register.Permissions.Any(a => a.UserId == CurrentUser.Identity.User.Id && a.Read);
        }

        /// <summary>
        /// Same rules as CanRead, using the Write flag.
        /// </summary>
        public bool CanWrite(RegisterModel register)
        {
            if (!IsAuthenticated || register is null)
            {
                return false;
            }
            if (register.Permissions is null || register.Permissions.Count == 0)
            {
                return true;
            }
            return register.Permissions.Any(a => a.UserId == CurrentUser.Identity.User.Id && a.Write);            
        }        

        private bool EqualsLogin(string login)
        {
            return IsAuthenticated && CurrentUser.EqualsLogin(login);
        }

        public bool ChangePassword(string login, string password)
        {            
            var res = _modbusService.ChangePassword(login,password);

            // The local identity takes the new hash only after the device service reports success.
            if (res)
            {
                CurrentUser.Identity.ChangePassword(CalculateHash(login, password));
            }
            return res;
        }


        public void Login(UserModel user, string password)
        {
            var current = Thread.CurrentPrincipal as CustomPrincipal;
            // Without a CustomPrincipal on this thread, Login does nothing and IsAuthenticated
            // keeps its value.
            if (current is null)
            {
                return;
            }
            current.Identity = new CustomIdentity(user, CalculateHash(user.Login, password));
            OnAuthorization(current.Identity);
        }

        public void Logoff()
        {
            var current = Thread.CurrentPrincipal as CustomPrincipal;
            if (!(current is null))
            {
                current.Identity = new AnonymousIdentity();
                OnAuthorization(current.Identity);
            }
        }

        public event EventHandler<IIdentity> AuthorizationEvent;

        private void OnAuthorization(IIdentity ident)
        {
            IsAuthenticated = ident.IsAuthenticated;
            AuthorizationEvent?.Invoke(this, ident);            
        }

        /// <summary>
        /// Lowercases the login, appends the password and hashes the UTF-8 bytes with SHA-256,
        /// returned as Base64. The case of the login never changes the result, and the 32-byte hash
        /// gives a 44-character string.
        /// </summary>
        public string CalculateHash(string userName, string password)
        {
            var sha256 = new SHA256Managed();
            var salt = Encoding.UTF8.GetBytes((userName.ToLower() + password));
            return Convert.ToBase64String(sha256.ComputeHash(salt));
        }
    }
}
