/*
 * Declares the device-model store: an array of models, a model-to-parameters dictionary, lookup by
 * name, and saving one model.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.Services.StaticDeviceInfo
{
    public interface IStaticDeviceInfo
    {
        StaticInfoModel[] GetStaticModelsInfoArray();
        Dictionary<string, Dictionary<string, string>> StaticModelsInfo { get; }
        StaticInfoModel GetModelByName(string name);
        bool SetModel(StaticInfoModel model);
    }
}
