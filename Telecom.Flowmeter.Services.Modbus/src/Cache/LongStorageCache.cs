/*
 * Holds one block of history points that has been written to disk. The constructor sorts the
 * points by Created, records the first and last timestamps as the block bounds, and writes the
 * array as JSON to a new GUID-named file in the given directory. Each GetDataBetween call reloads
 * and deserialises the whole file, then filters it by an inclusive range, so no points stay in
 * memory. The file itself is not deleted here; CacheService deletes the whole directory on
 * Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Telecom.Flowmeter.Services.Modbus.Models;

namespace Telecom.Flowmeter.Services.Modbus.Cache
{
    class LongStorageCache
    {
        public LongStorageCache(HistoryPointModel[] histories, string sessionDir)
        {
            // An empty array makes First throw InvalidOperationException. CacheService only passes
            // full blocks.
            var items = histories.OrderBy(a => a.Created).ToArray();
            _syncObject = new object();
            this.StorageStartDate = items.First().Created;
            this.StorageEndDate = items.Last().Created;
            // The constructor waits for the write, so FileName and the file contents are ready when
            // it returns. Any exception from the write reaches the caller.
            this.Write(items, sessionDir).GetAwaiter().GetResult();
        }

        private async Task Write(HistoryPointModel[] buffer, string tempDir)
        {
            try
            {
                // The file content is JSON, whatever the file extension.
                using (FileStream fs = new FileStream(Path.Combine(tempDir, $"{Guid.NewGuid()}.xml"), FileMode.Create))
                {
                    // FileStream.Name is the full path, which GetFromFile later reopens.
                    this.FileName = fs.Name;
                    using (StreamWriter sw = new StreamWriter(fs))
                    {
                        await sw.WriteLineAsync(JsonConvert.SerializeObject(buffer)).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private HistoryPointModel[] GetFromFile()
        {
            try
            {
                // The lock object belongs to this instance, so it only serialises reads of this
                // one block's file.
                lock (_syncObject)
                {
                    using (FileStream fs = new FileStream(this.FileName, FileMode.Open))
                    {
                        using (StreamReader sr = new StreamReader(fs))
                        {
                            return JsonConvert.DeserializeObject<HistoryPointModel[]>(sr.ReadToEnd());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Uses inclusive bounds taken from the sorted block, so a query that touches either end
        /// point counts as overlapping.
        /// </summary>
        public bool HasIntersection(DateTime startDate, DateTime endDate)
        {
            return this.StorageStartDate <= endDate && this.StorageEndDate >= startDate;
        }

        /// <summary>
        /// The method is lazy, so the file is read on the first MoveNext. In CacheService that
        /// happens during AddRange, while its read lock is held.
        /// </summary>
        public IEnumerable<HistoryPointModel> GetDataBetween(DateTime startDate, DateTime endDate)
        {
            HistoryPointModel[] histories = this.GetFromFile();
            foreach (var item in histories)
            {
                if (item.Created >= startDate && item.Created <= endDate)
                {
                    yield return item;
                }
            }
        }
        private String FileName { get; set; }
        private DateTime StorageStartDate { get; set; }
        private DateTime StorageEndDate { get; set; }
        private Object _syncObject;
    }
}
