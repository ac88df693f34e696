/*
 * Attribute that resolves its display name from the module's resources by key when constructed,
 * failing on unknown keys, and carries three flags plus an optional data type.
 */
using System;
using Telecom.Flowmeter.Modules.Archives.Properties;

namespace Telecom.Flowmeter.Modules.Archives.Models
{
    internal class DisplayExtAttribute : Attribute
    {
        public DisplayExtAttribute(string resourceName)
        {
            var name = Resources.ResourceManager.GetString(resourceName);
            if (name == null)
            {
                // The missing resource key is passed as the exception's parameter name.
                throw new ArgumentNullException(resourceName);
            }
            Name = name;
        }

        public bool Set1;
        public bool Set2;
        public bool Set3;
        public string Name { get; private set; }
        public Type DataType { get; set; }
    }
}
