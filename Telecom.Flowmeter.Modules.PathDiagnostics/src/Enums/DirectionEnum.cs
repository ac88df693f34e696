/*
 * Names the two path directions; values start at 1, so the default zero matches no member.
 */
namespace Telecom.Flowmeter.Modules.PathDiagnostics.Enums
{
    public enum DirectionEnum
    {
        Forward  = 1, // Прямой
        Reverse = 2 // Реверсный
    }
}
