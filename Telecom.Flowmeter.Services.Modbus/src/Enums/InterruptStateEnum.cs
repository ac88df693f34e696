/*
 * Values carried by IInterruptFacade.InterruptChanged for the pause and resume states.
 */
namespace Telecom.Flowmeter.Services.Modbus.Enums
{
    public enum InterruptStateEnum
    {
        Pause = 0,
        Resume = 1
    }
}
