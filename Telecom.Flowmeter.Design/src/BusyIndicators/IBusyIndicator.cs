using Prism.Commands;

namespace Telecom.Flowmeter.Design.BusyIndicators
{
    /// <summary>
    /// What the shell's busy overlay shows: a title and, while cancelling is allowed, a cancel
    /// command.
    /// </summary>
    public interface IBusyIndicator
    {
        string Title { get; set; }

        bool CanCancel { get; set; }

        DelegateCommand CancelCommand { get; }
    }
}
