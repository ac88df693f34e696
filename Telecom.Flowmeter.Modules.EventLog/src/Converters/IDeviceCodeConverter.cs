/*
 * Contract for turning a raw device code into its stored database value.
 */
namespace Telecom.Flowmeter.Modules.EventLog.Converters
{
	internal interface IDeviceCodeConverter<TIn, TOut>
	{
		TOut ToDatabaseCode(TIn deviceCode);
	}
}
