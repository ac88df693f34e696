/*
 * Lists what an archive reader needs for one device and archive type: status bit masks, a record
 * limit, and the Modbus registers for locking, selecting, indexing and range-reading archives.
 */
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Modules.Archives.Context
{
    interface IContextArchives
    {
        ulong BitOverflow { get; set; }
        ulong BitCrcError { get; set; }
        ushort BitCyclic { get; set; }
        int CountRecordMaximum { get; set; }
        RegisterModel RegisterArchiveCurrentIndex { get; set; }
        RegisterModel RegisterArchiveLock { get; set; }
        RegisterModel RegisterArchiveType { get; set; }
        RegisterModel RegisterArchiveConfig { get; set; }
        RegisterModel RegisterSolverStatus { get; set; }
        RegisterModel RegisterArchiveIndexToRead { get; set; }
        RegisterModel RegisterStartToRead { get; set; }
        RegisterModel RegisterStopToRead { get; set; }
        RegisterModel RegisterInterval { get; set; }
    }
}
