/*
 * Pairs a business-layer user with a password string; both are set once in the constructor and are
 * read-only afterwards.
 */
using System.Security;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    public class IdentityModel
    {
        public IdentityModel(UserModel user, string password)
        {
            User = user;
            Password = password;
        }

        public UserModel User{ get; private set; }
        public string Password { get; private set; }
   }
}
