/*
 * Shows live readings for one path of the first measuring point. When the user picks a path, the
 * SelectedPath setter caches that path's three registers, and each RegistersRequest event from the
 * Modbus service converts those registers into SpeedOfSound, WorkTimePos and WorkTimeNeg for
 * binding. The constructor subscribes to the event before Init selects the first path, and Dispose
 * must be called to unsubscribe.
 */
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Common.Extensions;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.MeasuringPoints;
using Telecom.Flowmeter.Services.Modbus.Models;
using Telecom.Flowmeter.Services.Units;

namespace Telecom.Flowmeter.Modules.MeterReading.ViewModels.LiquidUltraSonic
{
    class PathValuesViewModel : BindableBase, IDisposable
    {
        private readonly IModbus _modbusService;
        private readonly IUnitsService _unitsService;

        /// <summary>
        /// These three fields cache the registers of the selected path. The SelectedPath setter
        /// rebuilds them and the event handler reads them, and a null entry means no register was
        /// found for that path.
        /// </summary>
        private RegisterModel _velocityOfSoundR;
        private RegisterModel _workTimePosR;
        private RegisterModel _workTimeNegR;
        private double _SpeedOfSound;
        private double _WorkTimePos;
        private double _WorkTimeNeg;
        private ObservableCollection<IPath> _Paths;
        private IPath _SelectedPath;

        public PathValuesViewModel(IModbus modbusService, IUnitsService unitsService)
        {
            _modbusService = modbusService;
            _unitsService = unitsService;
            // Through this subscription the service holds a reference to this instance until
            // Dispose removes the handler.
            _modbusService.RegistersRequest += ModbusService_RegistersRequest;

            Init();
        }

        private void Init()
        {
            // First() throws if there are no measuring points, and Paths.First() below throws if
            // that point has no paths.
            IMeasurePoint measurePoint = _modbusService.DeviceProperties.MeasuringPoints.First();
            Paths = new ObservableCollection<IPath>(measurePoint.Paths);
            // Assigning through the property runs the setter, so the registers of the first path
            // are cached before any reading is shown.
            SelectedPath = Paths.First();
        }

        private void ModbusService_RegistersRequest(RegistersRequestModel request)
        {
            // InvokeAsync queues the updates on the dispatcher, so the handler returns without
            // waiting and the bound properties change on the UI thread.
            DispatcherExtension.Dispatcher.InvokeAsync(() =>
            {
                // Any exception thrown during conversion is caught and dropped. Properties
                // assigned before the throw keep their new values, and the rest keep their old
                // ones.
                try
                {
                    if (_velocityOfSoundR != null)
                    {
                        // The converted value is narrowed to float before being stored in the
                        // double property, so speed of sound carries float precision while both
                        // work times stay double.
                        SpeedOfSound = (float)ModbusConverter.Convert1(_velocityOfSoundR.Value, _velocityOfSoundR.RegisterSystemType);
                    }
                    else
                    {
                        // A missing register shows as 0 rather than keeping the value from a
                        // previously selected path.
                        SpeedOfSound = 0;
                    }

                    if (_workTimePosR != null)
                    {
                        WorkTimePos = (double)ModbusConverter.Convert1(_workTimePosR.Value, _workTimePosR.RegisterSystemType);
                    }
                    else
                    {
                        WorkTimePos = 0;
                    }

                    if (_workTimeNegR != null)
                    {
                        WorkTimeNeg = (double)ModbusConverter.Convert1(_workTimeNegR.Value, _workTimeNegR.RegisterSystemType);
                    }
                    else
                    {
                        WorkTimeNeg = 0;
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        public void Dispose()
        {
            _modbusService.RegistersRequest -= ModbusService_RegistersRequest;
        }

        public IPath SelectedPath
        {
            get { return _SelectedPath; }
            set
            {
                // The registers are looked up again even when SetProperty finds the same path and
                // raises no change.
                SetProperty(ref _SelectedPath, value);
                // The cache is cleared before the lookups, so a null path, or a path with no
                // matching register, makes the handler publish 0.
                _workTimePosR = null;
                _workTimeNegR = null;
                _velocityOfSoundR = null;

                if (SelectedPath != null)
                {
                    // Lookups here use the path's Code rather than a measuring point, so each path
                    // resolves its own registers.
                    _workTimePosR = _modbusService.GetRegisterByCode(RegisterCodeEnum.ExtraWorkTimePos, SelectedPath.Code);
                    _workTimeNegR = _modbusService.GetRegisterByCode(RegisterCodeEnum.ExtraWorkTimeNeg, SelectedPath.Code);
                    _velocityOfSoundR = _modbusService.GetRegisterByCode(RegisterCodeEnum.VelocityOfSound, SelectedPath.Code);
                }
            }
        }

        public ObservableCollection<IPath> Paths
        {
            get { return _Paths; }
            set { SetProperty(ref _Paths, value); }
        }

        public double SpeedOfSound
        {
            get { return _SpeedOfSound; }
            set { SetProperty(ref _SpeedOfSound, value); }
        }

        public double WorkTimePos
        {
            get { return _WorkTimePos; }
            set { SetProperty(ref _WorkTimePos, value); }
        }

        public double WorkTimeNeg
        {
            get { return _WorkTimeNeg; }
            set { SetProperty(ref _WorkTimeNeg, value); }
        }

        /// <summary>
        /// The caption is read from the units service on every get, and no change notification is
        /// raised for it here.
        /// </summary>
        public string SpeedCaption => _unitsService.Captions.SpeedCaption.Caption;
    }

}
