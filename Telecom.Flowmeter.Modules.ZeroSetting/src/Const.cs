/*
 * Holds the dialog parameter key both zero-setting view models use to pass the average mass flow
 * rate.
 */
namespace Telecom.Flowmeter.Modules.ZeroSetting
{
    internal static class Const
    {
        public static readonly string AVG_MASS_FLOW_RATE = "AvgMassFlowRate";
    }
}
