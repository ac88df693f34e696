namespace Telecom.Flowmeter.BusinessAccess.Enums
{
	/// <summary>
	/// Values start at 1, so 0 means unset.
	/// </summary>
	public enum DeviceGroupEnum : int
	{
		GasUltraSonic = 1,
		LiquidUltraSonic = 2,
		GasCoriolis = 3,
		LiquidCoriolis = 4,
		GasPitot = 5,
		LiquidPitot = 6,
		Secondary = 7,
		DensityConverter = 8,
		LiquidGalderix = 9,
		GalderixGPSModem = 10,
		Galderix = 11,
		FlowmeterGroup = 12,
		TelecomFlowI_MultiOutput_Coriolis = 13,
		/// <summary>
		/// Reference-meter group the air calibration (Modules.AirCalibration) shows with instance/measure headers.
		/// </summary>
		TESTO = 14,
	}
}
