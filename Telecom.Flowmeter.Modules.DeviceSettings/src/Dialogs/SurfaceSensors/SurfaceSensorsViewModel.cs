/*
 * Drives a four-step wizard that edits groups of device registers for surface-mounted sensors:
 * pipe, medium, sensor and sensor installation. Init builds one SetParam table per step, each row
 * wrapping a register fetched from the Modbus service, and stores the tables in _tables under keys
 * 1 to 4. Visible holds the current step and Items the table on show. Forward and Reverse change
 * the step, swap the selection list through SetNameItem and read the new table again. OnWriteTable
 * writes the current table and moves on only when every row succeeds. The SelectedMaterial setter
 * copies preset numbers from MaterialDictionary into fixed rows.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.SurfaceSensors.Models;
using Telecom.Flowmeter.Services.Modbus;
using CommonServiceLocator;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.Models;
using System.Windows;
using System.Linq;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.SurfaceSensors
{
    internal class SurfaceSensorsViewModel : Prism.Mvvm.BindableBase
    {
        private readonly IModbus ModbusService;
        private readonly INotificationService NotificationService;
        


        /// <summary>
        /// Init builds Table1 to Table4 and also stores each one in _tables under its step number.
        /// The SelectedMaterial setter indexes Table1 and Table3 directly by row position.
        /// </summary>
        public ObservableCollection<SetParam> Table1 { get; set; }
        public ObservableCollection<SetParam> Table2 { get; set; }
        public ObservableCollection<SetParam> Table3 { get; set; }
        public ObservableCollection<SetParam> Table4 { get; set; }
        public ObservableCollection<SetParam> Table5 { get; set; }

        private ObservableCollection<string> _materialNames;
        /// <summary>
        /// Maps step number to table. Forward uses Count to wrap around, so the keys must run from
        /// 1 with no gaps.
        /// </summary>
        private Dictionary<int,ObservableCollection<SetParam>> _tables;
        private ObservableCollection<SetParam> _items;
        private string _SelectedMaterial;
        private string _NameItem;
        private int _visible;
        private Visibility _HeaderVisible;
        /// <summary>
        /// Set only by the Visible setter and read only by ParameterText.
        /// </summary>
        private string StepInfo;

        public DelegateCommand ReadTable1Command { get; }
        public DelegateCommand WriteTable1Command { get; }
        public DelegateCommand ForwardCommand { get; }
        public DelegateCommand ReverseCommand { get; }

        /// <summary>
        /// For Visible 2 this reads "Параметры среды. Шаг 2".
        /// </summary>
        public string ParameterText => $"{StepInfo}. Шаг {Visible}";
        public ObservableCollection<SetParam> Items
        {
            get => _items;
            private set => SetProperty(ref _items, value);
        }

        public ObservableCollection<string> MaterialNames
        {
            get => _materialNames;
            private set => SetProperty(ref _materialNames, value);
        }

        public string SelectedMaterial
        {
            get => _SelectedMaterial;
            set
            {
                SetProperty(ref _SelectedMaterial, value);
                // The preset applied depends on the step. On step 1 the chosen material fills
                // Table1 row 2 (transverse wave speed); for example, "Титан" puts 3125 there. On
                // step 3 the chosen sensor model fills Table3 rows 1 to 3; for example, "КТМ-900,
                // 1MГц" gives 3800, 28 and 1000. On steps 2 and 4 only the field changes. The
                // dictionary indexers throw if the value is null or is not a key of that step's
                // dictionaries.
                if (Visible == 1)
                {
                    Table1[2].Value.Value = MaterialDictionary.Materials[value];
                }
                else if (Visible == 3)
                {
                    Table3[1].Value.Value = MaterialDictionary.ConstantOfSensor[value];
                    Table3[2].Value.Value = MaterialDictionary.USTransitTime[value];
                    Table3[3].Value.Value = MaterialDictionary.Frequency[value];

                }
            }
        }

        public string NameItem
        {
            get => _NameItem;
            set => SetProperty(ref _NameItem, value);
        }

        public Visibility HeaderVisible
        {
            get => _HeaderVisible;
            set => SetProperty(ref _HeaderVisible, value);
        }
        
        
        
        public SurfaceSensorsViewModel(IModbus modbusService,INotificationService notificationService)
            
        {
           ModbusService = modbusService;
           
           // Tables and commands are created only when the ReadonlyFeature register, converted to
           // ushort, equals 1200. For any other value only HeaderVisible is set to Collapsed, and
           // the tables, the commands and NotificationService stay null.
           if ((ushort)ModbusConverter.Convert1(ModbusService.GetRegisterByCode(RegisterCodeEnum.ReadonlyFeature).Value, typeof(ushort)) !=(ushort)1200)
           {
               HeaderVisible = Visibility.Collapsed;
           }
           else
           {
               HeaderVisible = Visibility.Visible;
               NotificationService = notificationService;
               // Init runs before the commands are created. Every command works on _tables and
               // Visible, which Init sets up.
               Init();

               ReadTable1Command = new DelegateCommand(OnReadTable);
               WriteTable1Command = new DelegateCommand(OnWriteTable);
               ForwardCommand = new DelegateCommand(Forward);
               ReverseCommand = new DelegateCommand(Reverse);
           }
       
            
        }

        private void Init()
        {
            #region constant
            // Step 1 starts with the material list, and SetNameItem puts it back whenever the
            // wizard returns to step 1.
            MaterialNames = new ObservableCollection<string>(MaterialDictionary.Materials.Keys);

            _tables = new Dictionary<int, ObservableCollection<SetParam>>();
            NameItem = "Материал";
            #endregion
            
            
            #region fill TableMaterialTube
            // Row order matters: the SelectedMaterial setter writes into Table1[2] by index.
            Table1 = new ObservableCollection<SetParam>
            {
                new SetParam { Description = "Внутренний диаметр трубопровода, м", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceInsideDiameter)) },

                new SetParam { Description = "Толщина стенки трубопровода, м", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceWallThickness)) },

                new SetParam { Description = "Скорость поперечных волн, м/с", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceVelocityOfTransverseWaves)) },

                new SetParam { Description = "Шероховатость, м", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceRoughness)) },
            };

            _tables.Add(1, Table1);
            #endregion

            #region Fill Table Medium
            Table2 = new ObservableCollection<SetParam>
            {
                new SetParam { Description = "Максимальная скорость звука в среде [м/с]", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceSpeedOfSoundMax)) },

                new SetParam { Description = "Минимальная скорость звука в среде [м/с]", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceSpeedOfSoundMin))},

                new SetParam { Description = "Максимальная скорость среды [м/с]", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceMediumSpeedMax)) },

                new SetParam { Description = "Плотность среды [кг/м3]", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceMediumDensity)) },

                new SetParam { Description = "Кинематическая вязкость среды [м2/с]", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceMediumKinematicViscosity)) },
            };

            _tables.Add(2, Table2);
            #endregion

            #region Fill Table sensor
            // The SelectedMaterial setter fills rows 1 to 3 by index from ConstantOfSensor,
            // USTransitTime and Frequency, in that order, so the rows must keep these positions.
            Table3 = new ObservableCollection<SetParam>
            {
                new SetParam { Description = "Коэффициент коррекции  Ks по температуре),", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceTemperatureDependenceCoefficient)) },

                new SetParam { Description = "Постоянная сенсора. Ks = Vs/sin(gamma) при 20°С,", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceSensorConstant)), isReadOnly = false},

                new SetParam { Description = "Время прохождения УЗ сигнала через сенсоры в [мкс]", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceUltrasoundSignalTransmissionTime)), isReadOnly = false },

                new SetParam { Description = "Частота [КГц]", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceADCClockFrequency,"Row1")), isReadOnly = false }
            };

            _tables.Add(3, Table3);
            #endregion

            #region Fill Table установка сенсоров
            // OnWriteTable skips rows 2 and 3 (the calculated minimum and maximum sensor
            // distance), so this step never writes them.
            Table4 = new ObservableCollection<SetParam>
            {
                new SetParam { Description = "Схема установки сенсоров", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceSensorInstallationScheme)) },
              
                new SetParam { Description = "Число отражений от стенки ", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceNumberOfReflections)) },
               
                new SetParam { Description = "Минимальное расчетное расстояние между сенсорами", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceMinCalculatedDistanceBetweenSensors)), isReadOnly = false },

                new SetParam { Description = "Максимальное расчетное расстояние между сенсорами", Value = new WrapperRegister(ModbusService.GetRegisterByCode(RegisterCodeEnum.SurfaceMaxCalculatedDistanceBetweenSensors)), isReadOnly = false },
            };

            _tables.Add(4, Table4);
            #endregion

            // Setting Visible to 1 also sets StepInfo to the pipe label. Init issues no read; a
            // table is first read through ReadTable1Command or a step change.
            Visible = 1;

            Items = _tables[Visible];
        }

        private void OnReadTable()
        {
            // Calls Read once per row of the current step's table, in table order.
            foreach (SetParam item in _tables[Visible])
            {
                item.Value.Read();     
            }
        }
        
        private void Forward()
        {
            // Wraps around: with four tables, step 2 becomes 3 (2 % 4 + 1) and step 4 becomes 1 (4
            // % 4 + 1).
            Visible = (Visible % _tables.Count) + 1;
            SetNameItem(Visible);
            
            Items = _tables[Visible];
            // Every step change reads the newly shown table from the device again.
            OnReadTable();
        }

        private void Reverse()
        {
            // Unlike Forward, Reverse stops at step 1 and does not wrap.
            if (Visible > 1)
            {
                Visible = Visible - 1;
                SetNameItem(Visible);
                Items = _tables[Visible];
                OnReadTable();
            }
        }

        /// <summary>
        /// Only steps 1 and 3 have a preset list. For steps 2 and 4, MaterialNames and NameItem
        /// keep the values from the previous step. Step 3 takes its keys from USTransitTime, which
        /// SelectedMaterial also uses together with ConstantOfSensor and Frequency.
        /// </summary>
        private void SetNameItem(int num)
        {
            if (num == 1)
            {
                MaterialNames = new ObservableCollection<string>(MaterialDictionary.Materials.Keys);
                NameItem = "Материал";
            }
            else if (num==3)
            {
                MaterialNames = new ObservableCollection<string>(MaterialDictionary.USTransitTime.Keys);
                NameItem = "Модель сенсора";
            }
        }

        private void OnWriteTable()
        {
            // Set to true when any row fails validation or a write fails. It then blocks the move
            // to the next step.
            bool ValidFeature = false;
            
            for (int i = 0; i < _tables[Visible].Count; i++)
            {
                SetParam item = _tables[Visible][i];
                // An invalid row is not written but still blocks advancing. The loop carries on,
                // so the remaining valid rows are still written.
                if (item.Value.IsValid)
                {
                    // On step 4, rows 2 and 3 are never written, even when they are valid, and
                    // they do not block advancing.
                    if (Visible == 4 && (i==2 || i==3) )
                    {
                        continue;
                    }
                    else
                    {
                        Promise result = item.Value.Write();
                        // A null Promise counts as success. On failure the inner exception's
                        // message is shown and the loop goes on to the next row.
                        if (result != null && !result.IsSuccess)
                        {
                            NotificationService.ShowError(result.InnerException.Message, true);
                            ValidFeature = true;
                        }
                    }
                   

                }
                else
                {
                    ValidFeature = true;
                }
            }

            // Moves on only after a fully successful write. Forward then reads the next table, and
            // from step 4 it wraps to step 1.
            if (!ValidFeature)
            {
                Forward();
            }

        }
        
        public int Visible
        {
            get => _visible;
            set
            {
                SetProperty(ref _visible, value);
                // Steps 3 and 4 share the sensor label. A value outside 1 to 4 keeps the previous
                // StepInfo.
                switch (value)
                {
                    case 1:
                        StepInfo = "Параметры трубопровода";
                        break;
                    case 2:
                        StepInfo = "Параметры среды";
                        break;
                    case 3:
                    case 4:
                        StepInfo = "Параметры сенсора";
                        break;
                }
                
                // ParameterText is computed and has no backing field, so its change is raised
                // here, after _visible and StepInfo are updated.
                RaisePropertyChanged("ParameterText");
            }
        }
    }
}
