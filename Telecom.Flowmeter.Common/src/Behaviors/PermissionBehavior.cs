/*
 * Shows or collapses the associated element by the current user's login, checked against
 * comma-separated Allow and Deny lists. On attach it takes the authentication service from the
 * container's IModbus service and subscribes to its authorization event. The base class then
 * registers HasPermission with the element's TagObject. Every authorization event queues a
 * re-check on the dispatcher, and the TagObject combines this check with those of any other
 * behaviors on the element.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using System.Windows;
using System.Windows.Threading;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Common.Behaviors
{
    public class PermissionBehavior : TagAssociatedBehavior
    {
        public static readonly DependencyProperty AllowProperty = DependencyProperty.Register(nameof(Allow), typeof(string), typeof(PermissionBehavior));
        public static readonly DependencyProperty DenyProperty = DependencyProperty.Register(nameof(Deny), typeof(string), typeof(PermissionBehavior));

        public string Deny
        {
            get => GetValue(DenyProperty) as string;
            set => SetValue(DenyProperty, value);
        }

        public string Allow
        {
            get => GetValue(AllowProperty) as string;
            set => SetValue(AllowProperty, value);
        }

        private IAuthentication _authService;

        /// <summary>
        /// The auth service must be set before base.OnAttached, because registering with the
        /// TagObject runs HasPermission immediately.
        /// </summary>
        protected override void OnAttached()
        {
            var modbusService = UnityContainerExtension.GetService<IModbus>();
            if (modbusService != null)
                _authService = modbusService.AuthService;

            if (_authService != null)
                _authService.AuthorizationEvent += AuthService_AuthorizationEvent;

            base.OnAttached();
        }

        private void UpdatePermission()
        {
            if (AssociatedObject.Tag is TagObject to)
                to.UpdatePermission();
        }

        private void AuthService_AuthorizationEvent(object sender, IIdentity e)
        {
            // Queued at Background priority on the DispatcherExtension dispatcher, so the
            // visibility update runs on that dispatcher's thread.
            DispatcherExtension.Dispatcher.BeginInvoke(new System.Action(() => UpdatePermission()), DispatcherPriority.Background);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            if (_authService != null)
            {
                _authService.AuthorizationEvent -= AuthService_AuthorizationEvent;
                _authService = null;
            }
        }

        /// <summary>
        /// Проверка прав на доступ к элементу
        /// </summary>
        private bool IsAllow(string userName)
        {
            var perm = GetPermission(Allow);
            // An absent or empty Allow list admits every user.
            if (perm == null || perm.Count() == 0)
                return true;

            return perm.Contains(userName);
        }

        /// <summary>
        /// Проверка прав на запрет доступа к элементу
        /// </summary>
        private bool IsDeny(string userName)
        {
            var perm = GetPermission(Deny);
            // Returns true when the user is not denied, so an absent Deny list denies nobody.
            if (perm == null || perm.Count() == 0)
                return true;

            return !perm.Contains(userName);
        }

        private IEnumerable<string> GetPermission(string permissions)
        {
            if (string.IsNullOrEmpty(permissions))
                return null;

            // Entries are lowercased and trimmed to match LowerLogin: "Admin, Operator" becomes
            // "admin" and "operator".
            return permissions.ToLower().Split(',').Select(a => a.Trim());
        }

        protected override bool HasPermission()
        {
            // Without an authenticated user the element is hidden, whatever the lists say.
            if (_authService == null || !_authService.IsAuthenticated)
                return false;

            // Example: with Allow "admin, oper", Deny "oper" and login "oper", IsAllow is true and
            // IsDeny is false, so the element is hidden.
            return IsAllow(_authService.CurrentUser.Identity.LowerLogin) & IsDeny(_authService.CurrentUser.Identity.LowerLogin);
        }
    }
}
