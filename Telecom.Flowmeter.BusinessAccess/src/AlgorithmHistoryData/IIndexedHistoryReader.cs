/*
 * Declares the asynchronous device calls for reading indexed history entries (open session,
 * current index, overflow flag, select and read entry), plus progress, cancellation and finish
 * callbacks and capacity and cyclic-mode settings.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData
{
    public interface IIndexedHistoryReader
    {
        Task<bool> SelectEntry(int index);
        Task<IndexedHistoryEntryValueObject> ReadEntry(int indexWhichMustWeGetFromDevice);
        Task<bool> ReadOverflowFlag();
        Task<int> ReadCurrentIndex();
        Task<bool> OpenSession();

        void OnInit(CancellationTokenSource cancellationTokenSource);

        void OnStepChanged(int progress);

        void OnFinished(bool isCancelled);

        int MaxCountEntries { get; }
        bool IsCyclicMode { get; }
    }
}
