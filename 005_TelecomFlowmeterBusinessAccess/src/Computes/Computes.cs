// Namespace of the business computations; ManagerGroups imports it and currently uses no type from it.
namespace Telecom.Flowmeter.BusinessAccess.Computes
{
}
