/*
 * Bindable register code entry: a RegisterCodeEnum Code and its text Description. SetProperty
 * raises PropertyChanged only when a value actually changes.
 */
using System;
using System.Collections.Generic;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Код регистра.
    /// </summary>
    public class RegisterCodeModel : BaseModel
    {
        private RegisterCodeEnum _Code;
        public RegisterCodeEnum Code
        {
            get { return _Code; }
            set { SetProperty(ref _Code, value); }
        }

        private string _Description;
        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }

    }
}
