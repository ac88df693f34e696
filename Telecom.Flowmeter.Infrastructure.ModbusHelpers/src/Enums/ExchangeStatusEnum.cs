/*
 * States of a device data exchange; BaseSettingsViewModel disables both commands while InProcess.
 */
namespace Telecom.Flowmeter.Infrastructure.ModbusHelpers.Enums
{
   public enum ExchangeStatusEnum
   {
      SuccessReaded,
      SuccessWrited,
      SuccessUpdated,
      NotConnected,
      NotConfigured,
      Error,
      InProcess
   }
}
