/*
 * Holds the current CustomIdentity as an IPrincipal. When none is set, it falls back to an
 * anonymous identity, and it reports no roles.
 */
using System.Security.Principal;

namespace Telecom.Flowmeter.BusinessAccess.Identity
{
    public class CustomPrincipal : IPrincipal
    {
        private CustomIdentity _identity = null;

        public CustomIdentity Identity
        {
            // When no identity is set, each read returns a new AnonymousIdentity, so callers never
            // get null.
            get { return _identity ?? new AnonymousIdentity(); }
            set { _identity = value; }
        }

        public bool EqualsLogin(string login)
        {
            return this.Identity.EqualsLogin(login);
        }

        #region IPrincipal Members

        IIdentity IPrincipal.Identity
        {
            get { return this.Identity; }
        }

        public bool IsInRole(string role)
        {
            // Every role check fails, whatever the role name.
            return false;
        }
        #endregion
    }
}
