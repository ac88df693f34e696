/*
 * Wraps a user model as an IIdentity. It keeps the display name, a lower-cased login for
 * case-insensitive comparison, and a password hash that can be replaced later.
 */
using System.Security.Principal;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Identity
{
    public class CustomIdentity : IIdentity
    {
        public CustomIdentity(UserModel user, string passwordHash)
        {
            this.User = user;
            this.Name = this.User?.Name;
            // Stays null when the user is null, which makes EqualsLogin return false. A user with
            // a null Login throws here.
            this.LowerLogin = this.User?.Login.ToLower();
            this.PasswordHash = passwordHash;
        }

        public string LowerLogin { get; private set; }
        public UserModel User { get; private set; }
        public string PasswordHash { get; private set; }

        internal bool EqualsLogin(string login)
        {
            if (string.IsNullOrEmpty(this.LowerLogin))
                return false;

            // The non-short-circuit & evaluates both sides, so a null login argument throws even
            // when the identity is unauthenticated.
            return this.IsAuthenticated & this.LowerLogin.Equals(login.ToLower());
        }

        public void ChangePassword(string passwordHash)
        {
            this.PasswordHash = passwordHash;
        }

        #region IIdentity Members

        public string AuthenticationType
        {
            get { return "Custom authentication"; }
        }

        /// <summary>
        /// True only when Name is non-empty, so an identity built from a null user counts as
        /// unauthenticated.
        /// </summary>
        public bool IsAuthenticated => !string.IsNullOrEmpty(this.Name);

        public string Name { get; private set; }
        #endregion
    }
}
