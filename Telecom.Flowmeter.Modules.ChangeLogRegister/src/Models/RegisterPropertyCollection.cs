/*
 * Builds a list of register-to-property mappings for one object type: each AddRegister call pairs
 * a register with a property picked by a lambda expression and appends the resulting mapper.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Infrastructure.Common.StaticReflection;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Properties;

namespace Telecom.Flowmeter.Modules.ChangeLogRegister.Models
{
    internal sealed class RegisterPropertyCollection<TObject> : List<RegisterPropertyMapper<TObject>>
        where TObject : class
    {
        public void AddRegister<TProperty>(RegisterModel register, Expression<Func<TObject, TProperty>> property)
        {
            // A null register fails with a general Exception that carries a resource message,
            // before any accessor is built.
            if (register == null) throw new Exception(Resources.MessageRegisterMappingFail);
            // If the accessor cannot be cast to IAccessor, the mapper constructor receives null
            // and throws ArgumentNullException.
            Add(new RegisterPropertyMapper<TObject>(register, Accessor.For<TObject>().From(property) as IAccessor));
        }

    }
}
