using System.Reflection;

namespace Telecom.Flowmeter.Services.Settings.Models
{
    /// <summary>
    /// The metrology assembly (Telecom.Flowmeter.Metrology) the calibration screens compute with.
    /// </summary>
    public class MetrologyAssemblyModel
    {
        public MetrologyAssemblyModel(Assembly assembly)
        {
            Assembly = assembly;
        }

        public Assembly Assembly { get; }

        /// <summary>
        /// True when the assembly is loaded and holds the calculations (class Calculate).
        /// </summary>
        public bool IsValid => Assembly?.GetType("Telecom.Flowmeter.Metrology.Calculate", false) != null;
    }
}
