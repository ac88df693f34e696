// Namespace of the business tools; SqliteAccessService imports it and currently uses no type from it.
namespace Telecom.Flowmeter.BusinessAccess.Tools
{
}
