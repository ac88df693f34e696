/*
 * Bindable register category that pairs a RegisterCategoryEnum Code with a display Name. Its
 * setters raise PropertyChanged only when a value really changes, because they go through
 * SetProperty.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Категория регистра.
    /// </summary>
    public class RegisterCategoryModel : BaseModel
    {
        private RegisterCategoryEnum _Code;
        public RegisterCategoryEnum Code
        {
            get { return _Code; }
            set { SetProperty(ref _Code, value); }
        }

        private string _Name;
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

    }
}
