/*
 * Four codes fixed at 1 to 4; zero has no name.
 */
namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    public enum SessionEventTypeEnum
    {
        ParameterChanged= 1,
        UploadFile = 2,
        WriteSession = 3,
        Delete = 4,
    }
}
