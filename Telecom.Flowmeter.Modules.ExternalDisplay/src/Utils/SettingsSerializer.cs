/*
 * Converts objects to and from UTF-8 JSON bytes using Newtonsoft.Json. Error handling differs by
 * direction: serialization failures reach the caller, while deserialization failures are
 * swallowed.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Utils
{
    static class SettingsSerializer
    {
        public static async Task<byte[]> SerializeAsync<T>(T model) where T : new()
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (StreamWriter sw = new StreamWriter(ms, Encoding.UTF8))
                    {
                        string json = JsonConvert.SerializeObject(model, Formatting.Indented);

                        await sw.WriteAsync(json);

                        // Moves the writer's buffered text, including the UTF-8 byte order mark,
                        // into the stream; without it ToArray could return an empty or partial
                        // array.
                        sw.Flush();

                        return ms.ToArray();
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        public static async Task<T> DeserializeAsync<T>(byte[] data) where T : new()
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(data))
                {
                    // The reader detects and skips the byte order mark that SerializeAsync writes.
                    using (StreamReader sw = new StreamReader(ms, Encoding.UTF8))
                    {
                        string json = await sw.ReadToEndAsync();

                        return JsonConvert.DeserializeObject<T>(json);
                    }
                }
            }
            catch (Exception)
            {
                // Invalid JSON or a null array returns default(T), which is null for reference
                // types rather than a new instance.
                return default(T);
            }
        }
    }
}
