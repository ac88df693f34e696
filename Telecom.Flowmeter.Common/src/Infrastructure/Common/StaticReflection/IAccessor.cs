using System;

namespace Telecom.Flowmeter.Infrastructure.Common.StaticReflection
{
    /// <summary>
    /// Reads and writes one property or field of any instance of its owner type.
    /// </summary>
    public interface IAccessor
    {
        string Name { get; }

        Type Type { get; }

        object Get(object instance);

        void Set(object instance, object value);
    }

    /// <summary>
    /// Reads and writes one member of one fixed object, typed.
    /// </summary>
    public interface IAccessor<T>
    {
        string Name { get; }

        T Get();

        void Set(T value);
    }

    /// <summary>
    /// Reads and writes one member of one fixed object, untyped; Set converts a value of another
    /// type to the member type.
    /// </summary>
    public interface IDynamicAccessor
    {
        string Name { get; }

        Type Type { get; }

        object Get();

        void Set(object value);
    }
}
