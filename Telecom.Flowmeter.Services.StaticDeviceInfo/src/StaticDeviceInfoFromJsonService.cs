/*
 * Keeps an array of device-model records loaded from a JSON file and exposes it as an array, as a
 * model-to-parameters dictionary and as a lookup by model name. The constructor resolves the
 * notification service and logger before loading, because the load's error handlers report through
 * them. A failed load leaves a one-element array holding null, so every reader skips null entries.
 * SetModel reloads the file first, replaces or appends the given model, then writes the whole
 * array back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.MasterService;
using Telecom.Flowmeter.Services.Notification;
using NLog;
using Unity;
using Newtonsoft.Json;
using System.Linq;

namespace Telecom.Flowmeter.Services.StaticDeviceInfo
{
    public class StaticDeviceInfoFromJsonService : CommonService, IStaticDeviceInfo
    {
        public StaticDeviceInfoFromJsonService(IUnityContainer container, string path = "StaticInfo/StaticModelInfo.json")
            : base(container)
        {
            this.NotificationService = this.Container.Resolve<INotificationService>();
            this.Logger = this.Container.Resolve<ILogger>();

            Path = path;
            LoadJsonFile(path);
        }

        protected INotificationService NotificationService { get; private set; }

        protected ILogger Logger { get; private set; }

        /// <summary>
        /// Replaces staticModelsInfo with the file's contents and sets loadFailed; IO errors and
        /// other errors show different messages but both leave the one-null-entry array.
        /// </summary>
        private void LoadJsonFile(string path)
        {
            try
            {
                using (StreamReader reader = File.OpenText(path))
                {
                    staticModelsInfo = JsonConvert.DeserializeObject<StaticInfoModel[]>(File.ReadAllText(path));
                    loadFailed = false;
                }
            }
            catch (IOException ex)
            {
                NotificationService.ShowError(Properties.Resources.FileReadError, true);
                staticModelsInfo = new StaticInfoModel[1];
                loadFailed = true;
                Logger.Error(ex);
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(Properties.Resources.FileLoadError, true);
                staticModelsInfo = new StaticInfoModel[1];
                loadFailed = true;
                Logger.Error(ex);
            }
        }

        /// <summary>
        /// Serializes the whole array, null entries included, as indented JSON; a failed write is
        /// shown and logged but not passed to the caller.
        /// </summary>
        private void FillJsonFile(string path)
        {
            try
            {
                File.WriteAllText(path, JsonConvert.SerializeObject(staticModelsInfo, Formatting.Indented));
            }
            catch (IOException ex)
            {
                NotificationService.ShowError(Properties.Resources.FileWriteError, true);
                Logger.Error(ex);
            }
            catch (Exception ex)
            {
                NotificationService.ShowError(Properties.Resources.FileSaveError, true);
                Logger.Error(ex);
            }
        }

        public string Path { get; }

        private StaticInfoModel[] staticModelsInfo;

        private bool loadFailed;

        /// <summary>
        /// Built anew on each get from the non-null entries; two entries with the same DeviceModel
        /// make Dictionary.Add throw ArgumentException.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> StaticModelsInfo
        {
            get
            {
                Dictionary<string, Dictionary<string, string>> result = new Dictionary<string, Dictionary<string, string>>();
                foreach (StaticInfoModel item in staticModelsInfo)
                {
                    if (item == null)
                    {
                        continue;
                    }
                    result.Add(item.DeviceModel, item.Parameters);
                }

                return result;
            }
        }

        /// <summary>
        /// Returns the stored array itself, so changes to its elements reach this service.
        /// </summary>
        public StaticInfoModel[] GetStaticModelsInfoArray()
        {
            return staticModelsInfo;
        }

        public StaticInfoModel GetModelByName(string name)
        {
            if(staticModelsInfo == null)
            {
                LoadJsonFile(Path);
            }
            // Returns null when no entry matches, which includes every name after a failed load.
            return staticModelsInfo.FirstOrDefault(c=> c != null && c.DeviceModel == name);
        }

        public bool SetModel(StaticInfoModel model)
        {
            // Kept so that a failed reload can put the in-memory models back unchanged.
            StaticInfoModel[] previous = staticModelsInfo;
            LoadJsonFile(Path);
            // A failed load of a missing file goes on and creates the file from the one-null-entry
            // array.
            if (loadFailed && File.Exists(Path))
            {
                // The file exists but could not be read, so nothing is saved over it.
                staticModelsInfo = previous;
                return false;
            }
            bool changed = false;
            // Every entry with a matching DeviceModel is replaced, not only the first one.
            for (int i = 0; i < staticModelsInfo.Count(); i++)
            {
                if (staticModelsInfo[i] != null && staticModelsInfo[i].DeviceModel == model.DeviceModel)
                {
                   staticModelsInfo.SetValue(model, i);
                   changed = true;
                }
            }

            // Example: after a missing file the array is [null]; nothing matches, so it grows to
            // length 2 and the model lands at index 1.
            if (!changed)
            {
                Array.Resize(ref staticModelsInfo, staticModelsInfo.Count() + 1);
                staticModelsInfo[staticModelsInfo.Count()-1] = model;
            }
            FillJsonFile(Path);

            NotificationService.ShowSuccess(Properties.Resources.Saved, true);

            return true;
        }
    }
}
