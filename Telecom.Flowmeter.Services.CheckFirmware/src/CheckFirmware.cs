/*
 * Checks a firmware server over HTTP for updates and saves downloaded firmware files into the
 * application's data directory. The constructor builds two URI templates from the configured
 * server address. Both public methods fill a template with string.Format and send a GET through
 * the one shared HttpClient. GetNewFirmware writes the file only when the response is 200 OK and
 * carries a usable file name, then shows an info notification.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using NLog;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.Notification;
using Unity;

namespace Telecom.Flowmeter.Services.CheckFirmware
{
    public class CheckFirmware : CommonService, ICheckFirmware
    {
        private INotificationService _notificationService;
        private ILogger                 _logger;
        
        private readonly HttpClient httpClient;

        private string UriCheckFW;
        private string UriDownloadFW;
        
        public CheckFirmware(IUnityContainer container, INotificationService notificationService, ILogger logger) : base(container)
        {
            _notificationService = notificationService;
            _logger = logger;
            
            // Adds TLS 1.1 and 1.2 to the allowed protocols with a bitwise OR, so protocols
            // already enabled stay enabled; this setting is process-wide.
            System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
            httpClient = new HttpClient();
            
            // The firmware server comes from the setting "FirmwareServer" when it is set.
            var server = SettingsService.ReadRegister("FirmwareServer", "https://firmware.example");
            UriCheckFW = server + "/checkfw.php?model={0}&key={1}";
            // Model, key and extension fill {0}, {1} and {2}, so model A, key K and extension bin
            // give server + "/fwdl.php?model=A&key=K&extension=bin".
            UriDownloadFW = server + "/fwdl.php?model={0}&key={1}&extension={2}";
        }
        
        public async Task<string> Check(string firmwareModel, string firmwareKey)      //Проверить наличие обновлений
        {
            string uri = string.Format(UriCheckFW, firmwareModel, firmwareKey);
            
            HttpResponseMessage response = await httpClient.GetAsync(uri);

            return await response.Content.ReadAsStringAsync();
        }
        
        public async Task<bool> GetNewFirmware(string firmwareModel, string firmwareKey, string fileExtension)  //Получить новый файл прошивки
        {
            string uri = string.Format(UriDownloadFW, firmwareModel, firmwareKey, fileExtension);
            
            HttpResponseMessage response = await httpClient.GetAsync(uri);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                // Strips surrounding quotes, and GetFileName drops any directory part so the file
                // lands directly in the data folder; a missing header gives null.
                string fileName = Path.GetFileName(response.Content.Headers.ContentDisposition?.FileName?.Trim('"'));

                if (!String.IsNullOrWhiteSpace(fileName) && fileName != "." && fileName != "..")
                {
                    using (Stream streamToReadFrom = await response.Content.ReadAsStreamAsync())
                    {
                        //СОХРАНЯТЬ НУЖНО В:
                        string folderPath = AppDomain.CurrentDomain.GetData("DataDirectory").ToString();
                        
                        // FileMode.Create overwrites an existing file with the same name.
                        using (FileStream fileStream = new FileStream(folderPath + "\\" + fileName, FileMode.Create))
                        {
                            byte[] buffer = new byte[1024];
                            int byteCount;

                            // Copies in 1024-byte chunks until ReadAsync returns 0 at the end of
                            // the stream.
                            while ((byteCount = await streamToReadFrom.ReadAsync(buffer, 0, buffer.Length)) > 0)
                            {
                                fileStream.Write(buffer, 0, byteCount);
                            }
                        }
                        _notificationService.ShowInfo("Файл " + fileName + " загружен.", true);
                    }
                    return true;
                }
                // Reached on 200 OK with no usable file name, in which case nothing is written.
                return false;
            }
            return false;
        }
    }
}
