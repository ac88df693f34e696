/*
 * Models one row of a wizard table: a description text and a WrapperRegister around a device
 * register. Changes go through Prism's SetProperty, so a bound grid updates when either value is
 * replaced.
 */
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.SurfaceSensors.Models
{
    class SetParam : Prism.Mvvm.BindableBase
    {
        private string _Description;
        private WrapperRegister _Value;
        
        public string Description
        {
            get => _Description;
            set => SetProperty(ref _Description, value);
        }

        public WrapperRegister Value { get => _Value; set => SetProperty(ref _Value, value); }

        /// <summary>
        /// Rows are read-only unless their initializer sets this flag to false.
        /// </summary>
        private bool _isReadOnly = true;
        public bool isReadOnly { get => _isReadOnly; set => SetProperty(ref _isReadOnly, value); }
        
        private string _selectedMaterial;
        private string _selectedMaterialCode;

        private string _selectedModelSensor;
        private string _selectedModelSensorCode;
    }
}
