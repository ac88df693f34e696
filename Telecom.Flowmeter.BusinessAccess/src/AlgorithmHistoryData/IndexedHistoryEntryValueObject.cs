/*
 * Abstract base for one history entry: the ushort memory slot it came from, its relative number
 * and its timestamp with offset.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Common;

namespace Telecom.Flowmeter.BusinessAccess.AlgorithmHistoryData
{
    public abstract class IndexedHistoryEntryValueObject : ValueObject<IndexedHistoryEntryValueObject>
    {
        public ushort EntryMemoryIndex { get; set; }
        public int EntryRelativeNum { get; set; }
        public DateTimeOffset Created { get; set; }
    }
}
