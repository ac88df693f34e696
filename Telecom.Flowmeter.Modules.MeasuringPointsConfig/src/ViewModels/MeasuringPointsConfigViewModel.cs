/*
 * Top-level view model of the measuring-points screen. At construction it builds MeasurePointModel
 * items from the base class's ModbusService device properties. Selecting a measuring point or a
 * path in the view swaps ViewModel to a new setup view model for that item, and the view displays
 * it. The base class's Modbus, notification and logging services are passed down to each child
 * view model.
 */
using Prism.Commands;
using System.Linq;
using System.Collections.Generic;
using Unity;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.BusinessAccess.Accessories.Networking;
using Telecom.Flowmeter.Modules.MeasuringPointsConfig.Models;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.BusinessAccess.Enums;
using NLog;
using Telecom.Flowmeter.Modules.MeasuringPointsConfig.Properties;

namespace Telecom.Flowmeter.Modules.MeasuringPointsConfig.ViewModels
{
    internal class MeasuringPointsConfigViewModel : UnloadableViewModel
    {
        #region Variables
        private ICollection<MeasurePointModel> _MeasurePoints;

        private object _SelectedItem;
        private object _ViewModel;
        #endregion

        #region Initialization
        public MeasuringPointsConfigViewModel(IUnityContainer container) : base(container, Properties.Resources.ModuleTitle)
        {
            Init();
        }

        private void Init()
        {
            // ToArray takes a fixed snapshot of the device's measuring points; later changes to
            // that device list do not appear here until a new instance is created.
            MeasurePoints = ModbusService.DeviceProperties.MeasuringPoints.Select(e => new MeasurePointModel(e)).ToArray();
           
        }

        public override void Dispose()
        {   
            base.Dispose();
        }
        #endregion

        #region Commands & Actions
        public object SelectedItem
        {
            get => _SelectedItem;
            set
            {
                // The type checks run even when SetProperty finds the same value, so reselecting
                // an item still builds a fresh child view model. That child resolves its registers
                // again.
                SetProperty(ref _SelectedItem, value);

                // A selection of any other type, including null, leaves the previous ViewModel in
                // place.
                if (SelectedItem is MeasurePointModel)
                    ViewModel = new MeasurePointSetupViewModel(SelectedItem as MeasurePointModel, ModbusService, NotificationService, Logger);

                else if (SelectedItem is PathModel)
                    ViewModel = new PathSetupViewModel(SelectedItem as PathModel, ModbusService, NotificationService, Logger);
            }
        }

        public object ViewModel
        {
            get => _ViewModel;
            set => SetProperty(ref _ViewModel, value);
        }
        #endregion

        #region Properties
        public ICollection<MeasurePointModel> MeasurePoints
        {
            get => _MeasurePoints;
            set => SetProperty(ref _MeasurePoints, value);
        }

        #endregion
    }
}
