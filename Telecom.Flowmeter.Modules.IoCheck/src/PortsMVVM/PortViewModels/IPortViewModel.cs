using System;
using Prism.Commands;
using Telecom.Flowmeter.Common.Validations;
using Telecom.Flowmeter.Modules.IoCheck.Models;

namespace Telecom.Flowmeter.Modules.IoCheck.PortsMVVM.PortViewModels
{
    /// <summary>
    /// One port on the I/O check screen: its junction, whether it can be reached, the command that
    /// starts its test, and its validation rules. Disposing stops its polling and leaves test mode.
    /// </summary>
    public interface IPortViewModel : INotifyRules, IDisposable
    {
        JunctionModel Junction { get; }

        bool IsAccessible { get; }

        DelegateCommand StartTestCommand { get; }
    }
}
