/*
 * Defines the user session contract: the current principal and role flags, per-register read and
 * write checks, login and logoff, password hashing and password change. It also defines an event
 * that carries an identity when authorization changes.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using Telecom.Flowmeter.BusinessAccess.Identity;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.Modbus
{
	public interface IAuthentication
	{
		CustomPrincipal CurrentUser { get; }
		Boolean IsAuthenticated { get; }
		Boolean IsDeveloper { get; }
		Boolean IsService { get; }
		event EventHandler<IIdentity> AuthorizationEvent;
		Boolean CanRead(RegisterModel register);
		Boolean CanWrite(RegisterModel register);
		void Logoff();
		void Login(UserModel user, String password);
		String CalculateHash(String userName, String password);
		Boolean ChangePassword(String login, String password);
	}
}
