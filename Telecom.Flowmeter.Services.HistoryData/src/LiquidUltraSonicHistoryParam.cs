/*
 * Parameter set that keeps every BaseHistoryParameters default, with no overrides.
 */
namespace Telecom.Flowmeter.Services.HistoryData
{
    public class LiquidUltraSonicHistoryParam : BaseHistoryParameters
    {
    }
}
