/*
 * Defines two snapshots of register values keyed by address. Each is stamped with the current time
 * unless a time is passed in, and SessionHistoryPoint also carries a frame id. Both offer the same
 * static lookup, which returns null both for a missing dictionary and for an absent address.
 */
using System;
using System.Collections.Generic;

namespace Telecom.Flowmeter.Services.Modbus.Models
{
    public class SessionHistoryPoint : IHistoryPoint
    {
        /// <summary>
        /// Stores the caller's dictionary reference itself, so later changes to it show through
        /// RegistersCache.
        /// </summary>
        public SessionHistoryPoint(int frameId, Dictionary<UInt16, byte[]> registers)
        {
            this.FrameId = frameId;
            // DateTime.Now gives local time; the second constructor lets a stored timestamp be
            // supplied instead.
            this.Created = DateTime.Now;
            this.RegistersCache = registers;
        }
        public SessionHistoryPoint(int frameId, DateTime created, Dictionary<UInt16, byte[]> registers)
        {
            this.FrameId = frameId;
            this.Created = created;
            this.RegistersCache =registers;
        }

        /// <summary>
        /// A null result cannot tell whether the address was absent or the dictionary itself was
        /// null.
        /// </summary>
        public static byte[] GetRegisterCacheModel(Dictionary<UInt16, byte[]> registersCache, UInt16 address)
        {
            if (registersCache == null)
            {
                return null;
            }
            if (registersCache.ContainsKey(address))
                return registersCache[address];
            else
                return null;
        }
        public Int32 FrameId { get; }
        public Dictionary<UInt16, byte[]> RegistersCache { get; }
        public DateTime Created { get; }
    }

    public class HistoryPointModel : IHistoryPoint
    {
        public HistoryPointModel(Dictionary<UInt16, byte[]> registers)
        {
            this.Created = DateTime.Now;
            this.RegistersCache = registers;
        }
        public HistoryPointModel(DateTime created, Dictionary<UInt16, byte[]> registers)
        {
            this.Created = created;
            this.RegistersCache = registers;
        }

        /// <summary>
        /// Same logic as SessionHistoryPoint's lookup; being static, it reads only the dictionary
        /// passed in, not this instance's cache.
        /// </summary>
        public static byte[] GetRegisterCacheModel(Dictionary<UInt16, byte[]> registersCache, UInt16 address)
        {
            if (registersCache == null)
            {
                return null;
            }
            if (registersCache.ContainsKey(address))
                return registersCache[address];
            else
                return null;
        }
        public Dictionary<UInt16, byte[]> RegistersCache { get; }
        public DateTime Created { get; }
    }
}
