namespace Telecom.Flowmeter.BusinessAccess.Enums
{
    /// <summary>
    /// Codes are sparse, e.g. RENTERA100 = 0x64 = 100 and RuMASS_S50 = 0xC8 = 200; the UZS1 variants
    /// sit close to UZS_1M = 800.
    /// </summary>
    public enum DeviceTypeEnum : int
    {
        RENTERA100 = 0x0064
        , RuMASS_S50 = 0x00C8
        , Splitter = 0x012C
        , PulseConverter = 0x0190
        , AnalogConverter = 0x0191
        , ExternalDisplay = 0x01F4
        , RENTERA600 = 0x0258
        , RENTERA700 = 0x02BC
        , UZS_1M = 0x0320
        , UZS1_1_1 = 0x032B
        , UZS1_1_2 = 0x032C
        , UZS1_2_1 = 0x0335
        , UZS1_2_2 = 0x0336
        , GasPitot01 = 0x0384
        , Galderix = 0x03E8
        , RENTERA900 = 0x04B0
        // The mnemo scheme (Modules.MnemoScheme) names these models. Their signatures are not known, so they
        // take numbers clear of the signatures above.
        , NIKA = 0x2001
        , KRC = 0x2002
        , SAPSAN_M = 0x2003
        , SAPSAN_K = 0x2004
        , UPSV_N = 0x2005
        , TC2003 = 0x2006
    };
}
