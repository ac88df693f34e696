using Prism.Mvvm;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;

namespace Telecom.Flowmeter.Modules.DeviceDataWriting.Models
{
    /// <summary>
    /// A path of the measuring point that the user may include in a data-writing task.
    /// </summary>
    public class PathModel : BindableBase
    {
        private bool _IsSelected;

        public PathModel(IPath path)
        {
            Path = path;
        }

        public IPath Path { get; }

        public bool IsSelected
        {
            get => _IsSelected;
            set => SetProperty(ref _IsSelected, value);
        }
    }
}
