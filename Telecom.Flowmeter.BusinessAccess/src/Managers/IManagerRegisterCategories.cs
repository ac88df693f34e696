using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Managers
{
    /// <summary>
    /// Менеджер категорий регистров.
    /// </summary>
    public interface IManagerRegisterCategories : IManagerBase<RegisterCategoryModel>
    {
    }
}
