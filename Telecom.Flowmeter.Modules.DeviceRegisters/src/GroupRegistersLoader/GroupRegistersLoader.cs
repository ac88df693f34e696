using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Newtonsoft.Json;
using NLog;
using Telecom.Flowmeter.Modules.DeviceRegisters.Models;
using Unity;

namespace Telecom.Flowmeter.Modules.DeviceRegisters.GroupRegistersLoader
{
    /// <summary>
    /// Keeps the user's named register groups in a JSON file in the program's data folder (where
    /// the database lies) and reads groups from another file the user picks.
    /// </summary>
    public class GroupRegistersLoader
    {
        private const string FILE_NAME = "RegisterGroups.json";
        private readonly ILogger _logger;

        public GroupRegistersLoader(IUnityContainer container, ILogger logger)
        {
            _logger = logger;
        }

        public string FilePath =>
            Path.Combine(AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppDomain.CurrentDomain.BaseDirectory, FILE_NAME);

        /// <summary>
        /// The groups of the file; none while there is no file, null when it cannot be read.
        /// </summary>
        public GroupRegistersModel[] GetGroupRegistersArray()
        {
            if (!File.Exists(FilePath))
                return new GroupRegistersModel[0];
            return Read(FilePath);
        }

        /// <summary>
        /// Writes groups to the file: with rewrite the file holds just these groups; otherwise they
        /// are added to the stored ones, and with replace they take the place of stored groups of the
        /// same name.
        /// </summary>
        public bool SaveGroupRegisters(GroupRegistersModel[] groups, bool rewrite, bool replace)
        {
            try
            {
                var stored = rewrite ? new List<GroupRegistersModel>() : GetGroupRegistersArray()?.ToList();
                if (stored == null)
                    return false;
                if (replace)
                    stored.RemoveAll(s => groups.Any(g => g.GroupName == s.GroupName));
                stored.AddRange(groups);
                File.WriteAllText(FilePath, JsonConvert.SerializeObject(stored, Formatting.Indented));
                return true;
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return false;
            }
        }

        /// <summary>
        /// The groups of a file the user picks; null when none is picked or it cannot be read.
        /// </summary>
        public GroupRegistersModel[] OpenAnotherFileWithGroups()
        {
            var dialog = new OpenFileDialog { Filter = "json files|*.json" };
            if (dialog.ShowDialog() != true)
                return null;
            return Read(dialog.FileName);
        }

        private GroupRegistersModel[] Read(string path)
        {
            try
            {
                return JsonConvert.DeserializeObject<GroupRegistersModel[]>(File.ReadAllText(path)) ?? new GroupRegistersModel[0];
            }
            catch (Exception e)
            {
                _logger.Error(e);
                return null;
            }
        }
    }
}
