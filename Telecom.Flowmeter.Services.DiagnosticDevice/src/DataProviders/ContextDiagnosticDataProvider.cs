/*
 * Holds one swappable data provider: Context is null until SetStrategy is first called, and each
 * later call replaces it.
 */
namespace Telecom.Flowmeter.Services.DiagnosticDevice.DataProviders
{
    internal class ContextDiagnosticDataProvider
    {
        public IDiagnosticDataProvider Context { get; private set; }

        public void SetStrategy(IDiagnosticDataProvider diagnosticDataProvider)
        {
            this.Context = diagnosticDataProvider;
        }
    }
}
