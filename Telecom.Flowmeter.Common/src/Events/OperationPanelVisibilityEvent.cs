using Prism.Events;

namespace Telecom.Flowmeter.Common.Events
{
    /// <summary>
    /// Shows (true) or hides (false) the operation panel; screens that need the whole window, such
    /// as calibration or the mnemonic scheme, publish false on entry and true on exit.
    /// </summary>
    public class OperationPanelVisibilityEvent : PubSubEvent<bool>
    {
    }
}
