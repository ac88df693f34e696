using Prism.Mvvm;

namespace Telecom.Flowmeter.Common.ViewModels
{
    /// <summary>
    /// Base of the view models a screen offers as switchable presentations of the same data (for
    /// example a table and a tree of registers).
    /// </summary>
    public abstract class BaseViewModel : BindableBase
    {
    }
}
