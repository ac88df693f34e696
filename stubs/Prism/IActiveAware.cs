// Stand-in for Prism (not served): Prism.IActiveAware, set by a region when it activates or deactivates a view.
using System;

namespace Prism
{
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
