namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Enums
{
    /// <summary>
    /// What last happened to a row's device value.
    /// </summary>
    internal enum ValueStateEnum
    {
        None,
        InProcess,
        Readed,
        Updated,
        Writed,
        Error
    }
}
