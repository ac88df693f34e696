/*
 * Derives a CustomIdentity and passes null for both base constructor arguments.
 */
using System.Security.Principal;

namespace Telecom.Flowmeter.BusinessAccess.Identity
{
    public class AnonymousIdentity:CustomIdentity
    {
        public AnonymousIdentity() : base(null, null)
        {
        }
    }
}
