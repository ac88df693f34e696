/*
 * Reads indexed history entries from a device whose memory holds up to MaxCountEntries slots,
 * numbered from 1, which may be used as a ring. ReadAll opens a session on the injected
 * IIndexedHistoryReader. PrepareReading then picks a start index, an end index and a specification
 * from the last entry already known, and ReadAll reads that interval one entry at a time.
 * Afterwards it reads the device index again, and if the specification says the device moved
 * during the read, the new entries are read and appended. OnFinished on the reader runs after
 * every attempt, including failures and cancellation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData;
using Telecom.Flowmeter.Services.HistoryData.Properties;
using Telecom.Flowmeter.Services.HistoryData.Specifications;

namespace Telecom.Flowmeter.Services.HistoryData
{
    public sealed class DeviceReader
    {
        /// <summary>
        /// Result of PrepareReading: the inclusive index bounds to read, the device index seen at
        /// that moment, and the specification that later decides whether a second read is needed.
        /// </summary>
        private class ReadingConditions
        {
            public int StartIndexToRead { get; }
            public int EndIndexToRead { get; }
            public int CurrentDeviceIndex { get; }
            public BaseIndexPositionSpecification Specification { get; }

            public ReadingConditions(BaseIndexPositionSpecification specification, int startIndexToRead, int endIndexToRead, int currentDeviceIndex)
            {
                Specification = specification;
                StartIndexToRead = startIndexToRead;
                EndIndexToRead = endIndexToRead;
                CurrentDeviceIndex = currentDeviceIndex;
            }
        }

        private IIndexedHistoryReader _concreteReader;
        /// <summary>
        /// Each ReadAll call sets this from the source it is given, and ReadItem checks it before
        /// every entry.
        /// </summary>
        private CancellationToken _cancelToken;

        private int MaxCountEntries => _concreteReader.MaxCountEntries;

        public DeviceReader(IIndexedHistoryReader concreteReader)
        {
            _concreteReader = concreteReader;
        }

        /// <summary>
        /// Returns null when the device index is 0, or when the last known entry is still at the
        /// current index; ReadAll then returns an empty list. A start greater than the end means
        /// the interval wraps from MaxCountEntries back to 1.
        /// </summary>
        private async Task<ReadingConditions> PrepareReading(IndexedHistoryEntryValueObject lastKnownHistoryEntry)
        {
            bool isCyclicMode = _concreteReader.IsCyclicMode;
            int currentDeviceIndex;
            int startIndexToRead, endIndexToRead;
            BaseIndexPositionSpecification specification;

            if (lastKnownHistoryEntry == null)
            {
                currentDeviceIndex = await _concreteReader.ReadCurrentIndex();
                
                if (currentDeviceIndex == 0)
                    return null;
                // On an overflowed ring with no known entry, the whole ring is read oldest first:
                // with current index 5 and 10 slots this reads 6..10, then 1..5.
                if (await _concreteReader.ReadOverflowFlag() && isCyclicMode)
                {
                    startIndexToRead = currentDeviceIndex + 1;
                    endIndexToRead = currentDeviceIndex;
                    specification = new ActualIndexIsChangedSpecification();
                }
                else
                {
                    startIndexToRead = 1;
                    endIndexToRead = currentDeviceIndex;
                    specification = new ActualIndexIsInMiddleSpecification();
                }
            }
            else
            {                
                currentDeviceIndex = await _concreteReader.ReadCurrentIndex();              
                if (currentDeviceIndex == 0)
                    return null;
                if (await _concreteReader.ReadOverflowFlag() && isCyclicMode)
                {
                    // The entry at the known index is read back. If it still equals the last known
                    // entry, reading resumes just after it and may wrap; the added
                    // StartIndexIsInMiddle case covers that wrapped position.
                    var readItem = await ReadItem(lastKnownHistoryEntry.EntryMemoryIndex);
                    if (readItem == lastKnownHistoryEntry)
                    {
                        if (currentDeviceIndex == lastKnownHistoryEntry.EntryMemoryIndex)
                            return null;
                        
                        startIndexToRead = lastKnownHistoryEntry.EntryMemoryIndex + 1;
                        endIndexToRead = currentDeviceIndex;
                        specification = new ActualIndexIsInMiddleSpecification()
                            .Or(new StartIndexIsInMiddleSpecification());
                    }
                    else
                    {
                        // The stored entry no longer matches, so the whole ring is read again, as
                        // on a first read.
                        startIndexToRead = currentDeviceIndex + 1;
                        endIndexToRead = currentDeviceIndex;
                        specification = new ActualIndexIsChangedSpecification();
                    }
                }
                else if (currentDeviceIndex >= lastKnownHistoryEntry.EntryMemoryIndex)
                {
                    var readItem = await ReadItem(lastKnownHistoryEntry.EntryMemoryIndex);
                    if (readItem == lastKnownHistoryEntry)
                    {
                        if (currentDeviceIndex == lastKnownHistoryEntry.EntryMemoryIndex)
                            return null;
                        
                        startIndexToRead = lastKnownHistoryEntry.EntryMemoryIndex + 1;
                        endIndexToRead = currentDeviceIndex;
                        specification = new ActualIndexIsInMiddleSpecification();
                    }
                    else
                    {
                        startIndexToRead = 1;
                        endIndexToRead = currentDeviceIndex;
                        specification = new ActualIndexIsInMiddleSpecification();
                    }
                }
                else
                {
                    startIndexToRead = 1;
                    endIndexToRead = currentDeviceIndex;
                    specification = new ActualIndexIsInMiddleSpecification();
                }
            }
            
            // This check runs after the bounds are chosen and before any entry is read, for every
            // branch that did not return null.
            if (currentDeviceIndex > MaxCountEntries)
                throw new ArgumentOutOfRangeException(String.Format(Resources.ErrorExceededDepth, currentDeviceIndex, MaxCountEntries));
            
            return new ReadingConditions(specification, startIndexToRead, endIndexToRead, currentDeviceIndex);
        }

        public async Task<List<IndexedHistoryEntryValueObject>> ReadAll(
            IndexedHistoryEntryValueObject lastKnownHistoryEntry, CancellationTokenSource cancellationTokenSource)
        {
            // Passed to OnFinished; it stays false when PrepareReading returns null.
            var isFailed = false;
            _cancelToken = cancellationTokenSource.Token;
            try
            {
                if (!await _concreteReader.OpenSession())
                {
                    isFailed = true;
                    return new List<IndexedHistoryEntryValueObject>();
                }

                // OnInit runs only after the session has opened, but OnFinished in finally runs
                // even when OpenSession returned false.
                _concreteReader.OnInit(cancellationTokenSource);
                var condition = await PrepareReading(lastKnownHistoryEntry);
                if (condition == null)
                    return new List<IndexedHistoryEntryValueObject>();
                
                var entries = await ReadByInterval(condition.StartIndexToRead, condition.EndIndexToRead);
                // The index is read again because the device may have written entries while the
                // interval was being read.
                int actualDeviceIndex = await _concreteReader.ReadCurrentIndex();
                condition.Specification.Init(condition.StartIndexToRead, condition.CurrentDeviceIndex, actualDeviceIndex);
                if (condition.Specification.IsSatisfiedBy())
                {
                    // Reads from just after the index captured in PrepareReading up to the new
                    // one, wrapping if the new index is lower.
                    var deltaEntries = await ReadByInterval(condition.CurrentDeviceIndex + 1, actualDeviceIndex);
                    // Except drops delta entries equal to any of the first deltaEntries.Count
                    // entries already read, and also repeated delta entries, because Except yields
                    // distinct items.
                    var cachedEntries = entries.GetRange(0, Math.Min(deltaEntries.Count, entries.Count));
                    entries.AddRange(deltaEntries.Except(cachedEntries));
                }
                
                return entries;
            }
            catch (Exception e)
            {
                // A cancellation raised in ReadItem arrives here as OperationCanceledException, so
                // OnFinished receives true.
                isFailed = true;
                throw e;
            }
            finally
            {
                _concreteReader.OnFinished(isFailed);
            }
        }

        private async Task<List<IndexedHistoryEntryValueObject>> ReadByInterval(int startIndexToRead, int endIndexToRead)
        {
            // Wrapping intervals pass this check because their negative difference is raised by
            // MaxCountEntries.
            if (!IsValidInterval(startIndexToRead, endIndexToRead))
                throw new ArgumentOutOfRangeException(Resources.ErrorExceededMemory);
            
            List<IndexedHistoryEntryValueObject> entries;
            // For a wrapping interval, reads the tail from start to MaxCountEntries, then the head
            // from 1 to end.
            if (startIndexToRead > endIndexToRead)
            {
                entries = await ReadItems(startIndexToRead, MaxCountEntries);
                var nextItems = await ReadItems(1, endIndexToRead);
                entries.AddRange(nextItems);
            }
            else
            {
                entries = await ReadItems(startIndexToRead, endIndexToRead);
            }

            return entries;
        }

        private async Task<List<IndexedHistoryEntryValueObject>> ReadItems(int startIndex, int endIndex)
        {
            var items = new List<IndexedHistoryEntryValueObject>();
            // Both bounds are inclusive; a start above the end yields an empty list, as in
            // ReadItems(1, 0).
            for (int i = startIndex; i <= endIndex; i++)
            {
                // Reports the index before its entry is read.
                _concreteReader.OnStepChanged(i);
                items.Add(await ReadItem(i));
            }
            return items;
        }

        private async Task<IndexedHistoryEntryValueObject> ReadItem(int indexToRead)
        {
            // Checked before each entry, so a cancellation stops the read between entries, not
            // during one.
            _cancelToken.ThrowIfCancellationRequested();
            await _concreteReader.SelectEntry(indexToRead);
            return await _concreteReader.ReadEntry(indexToRead);
        }

        /// <summary>
        /// Returns end minus start, plus MaxCountEntries when that is negative: start 6, end 5 and
        /// 10 slots give -1 + 10 = 9. This is the difference, not the inclusive item count.
        /// </summary>
        private int CalculateCountItemsInInterval(int startIndex, int endIndex)
        {
            var result = endIndex - startIndex;

            if (result < 0)
                result += MaxCountEntries;

            return result;
        }

        /// <summary>
        /// True when the wrapped difference lies from 0 to MaxCountEntries.
        /// </summary>
        private bool IsValidInterval(int startIndex, int endIndex)
        {
            int result = CalculateCountItemsInInterval(startIndex, endIndex);
            return result <= MaxCountEntries && !(result < 0);
        }
    }
}
