namespace Telecom.Flowmeter.Modules.AirCalibration.Enums
{
    public enum DeviationType
    {
        AutoCalculate = 0,

        //Mode Testo or UltraSonicGas
        RawFromDevice = 1
    }
}
