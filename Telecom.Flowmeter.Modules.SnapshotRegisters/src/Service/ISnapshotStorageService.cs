using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Models;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Service
{
    /// <summary>
    /// Saves a snapshot to a file and loads it back; a load reports success in Item1.
    /// </summary>
    internal interface ISnapshotStorageService
    {
        Task<Tuple<bool, SnapshotModel>> LoadSnapshot(string srcName);

        Task SaveSnapshot(string dstName, SnapshotModel model);
    }
}
