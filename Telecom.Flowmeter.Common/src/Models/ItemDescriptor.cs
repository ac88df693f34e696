namespace Telecom.Flowmeter.Common.Models
{
    /// <summary>
    /// Name for display, Value for the bound data and an optional Group for grouped lists; all
    /// fixed at construction.
    /// </summary>
    public sealed class ItemDescriptor<T>
    {
        public string Name { get; }

        public T Value { get; }

        public string Group { get; }

        public ItemDescriptor(string name, T value, string group = null)
        {
            Name = name;
            Value = value;
            Group = group;
        }
    }

    /// <summary>
    /// Same as above, with a typed group instead of a string; an item given no group takes the
    /// group type's default.
    /// </summary>
    public sealed class ItemDescriptor<TVAL, TGRP>
    {
        public string Name { get; }

        public TVAL Value { get; }

        public TGRP Group { get; }

        public ItemDescriptor(string name, TVAL value, TGRP group = default)
        {
            Name = name;
            Value = value;
            Group = group;
        }
    }
}
