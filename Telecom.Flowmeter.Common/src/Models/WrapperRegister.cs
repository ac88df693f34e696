using System;
using System.Linq;
using CommonServiceLocator;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Properties;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.Modbus;

namespace Telecom.Flowmeter.Common.Models
{
    /// <summary>
    /// Обертка для валидации значений регистра
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("IsValid = {IsValid}, Register = {Register}, Value = {Value}")]
    public class WrapperRegister : WrapperBase, IWrapperBinding, IWrapperValidate, IDisposable
    {
        /// <summary>
        /// Событие изменения валидности поля
        /// </summary>
        public event EventHandler<bool> IsValidChanged;

        private bool _IsValid = true;
        private RegisterModel _Register;
        private IModbus _modbusService;

        private object _Value;
        /// <summary>
        /// Хэш инициализированного значения
        /// </summary>
        private int _valueHash;

        private byte[] _MinValue;
        private byte[] _MaxValue;

        /// <summary>
        /// Reads from the device at once, so constructing one performs synchronous device I/O.
        /// </summary>
        public WrapperRegister(RegisterModel register)
        {
            _Register = register;
            Read();
        }

        /// <summary>
        /// Установить значение
        /// </summary>
        private void SetValue()
        {
            // A failed conversion is ignored, leaving IsInit false and the wrapper invalid until a
            // later read succeeds.
            try
            {
                if (_Register.Value != null)
                {
                    Value = _Register.Value.Convert(_Register.RegisterSystemType);
                    // The hash is reset on each read, so a fresh read clears any pending change.
                    _valueHash = Value.GetHashCode();
                    IsInit = true;
                }
            }
            catch { }
        }

        /// <summary>
        /// Был ли инициализирована в обертка
        /// </summary>
        public bool IsInit { get; private set; }

        /// <summary>
        /// Сервис по работе с регистрами
        /// </summary>
        private IModbus ModbusService
        {
            // Resolved on first use through the service locator, so that must be set up before any
            // write.
            get { return _modbusService ?? (_modbusService = ServiceLocator.Current.GetInstance<IModbus>()); }
        }

        /// <summary>
        /// Получить и установить значение, который можно привести к типу объекта регистра
        /// </summary>
        public object Value
        {
            get
            {
                return _Value;
            }
            set
            {
                // The value is coerced to the register's type where possible, so typed text is
                // held as the register's number type.
                SetProperty(ref _Value, SetValue(value));
            }
        }

        /// <summary>
        /// Установить значение, которое можно привести к типу объекта регистра
        /// </summary>
        /// <param name="value"></param>
        private object SetValue(object value)
        {
            try
            {
                if (value == null)
                    return null;

                if (Register.RegisterSystemType == value.GetType())
                    return value;

                return Convert.ChangeType(value, Register.RegisterSystemType);
            }
            catch
            {
                // A value that cannot be converted is kept as given; IsChanged then sees it and a
                // write converts it again.
                return value;
            }
        }

        public bool IsValid
        {
            // A wrapper whose register never gave a value stays invalid whatever the rules report.
            get => IsInit && _IsValid;
            set
            {
                _IsValid = value;
                IsValidChanged?.Invoke(this, IsValid);
            }
        }

        public RegisterModel Register => _Register;

        public Type SystemType => Register?.RegisterSystemType;

        public byte[] MinValue
            => _MinValue 
            ?? (_MinValue = GetMinValue(SystemType));

        public byte[] MaxValue
            => _MaxValue 
            ?? (_MaxValue = GetMaxValue(SystemType));

        public bool IsChanged
        {
            get
            {
                // A null value never counts as a change.
                if (Value == null)
                    return false;

                return Value.GetHashCode() != _valueHash;
            }
            
        }

        /// <summary>
        /// Принудительно синхронно обновить значение с устройства
        /// </summary>
        public void Read()
        {
            if (Register == null)
                return;

            // Value and its hash are updated only when the device read reports success.
            if (Register.Read())
            {
                SetValue();
                RaisePropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// Принудительно асинхронно обновить значение с устройства
        /// </summary>
        public async Task ReadAsync()
        {
            if (Register == null)
                return;

            if (await Register.ReadAsync())
            {
                SetValue();
                RaisePropertyChanged(nameof(Value));
            }
        }

        /// <summary>
        /// Получить минимальное значение байтами
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected override byte[] GetMinValue(Type type)
        {
            // Bounds stored on the register win over the full-range defaults of its type.
            if(Register?.MinValue != null)
                return Register?.MinValue;

            return base.GetMinValue(type);
        }

        /// <summary>
        /// Получить максимальное значение байтами
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        protected override byte[] GetMaxValue(Type type)
        {
            if (Register?.MaxValue != null)
                return Register?.MaxValue;

            return base.GetMaxValue(type);
        }

        /// <summary>
        /// Записать значение в устройство если оно было изменено, Тип значения приводиться к типу регистра
        /// </summary>
        /// <param name="monopolyObject">Объект для загрузки контента, если значене не указывать данные будут загружаться в начальный шаблон</param>
        /// <returns></returns>
        public async Task<Promise> WriteAsync(object monopolyObject = null)
        {
            // Order matters: unchanged values skip the device, invalid ones fail before any
            // conversion, and bytes equal to the last read skip the write.
            if (IsChanged == false)
                return new Promise();

            if (!IsValid)
                return new Promise(new FormatException(Resources.IncorrectlyValues));

            // если значения равны, регистр не записывается в устройство
            if (Value.Convert(_Register.RegisterSystemType).SequenceEqual(_Register.Value))
                return new Promise();

            // The hash moves to the new value only when the write succeeds, so a failed write
            // stays pending and can be retried.
            return ChangeValueHash(await ModbusService.WriteRegisterAsync(_Register, Value.Convert(_Register.RegisterSystemType), true, monopolyObject));
        }

        /// <summary>
        /// Записать значение в устройство если оно было изменено, Тип значения приводиться к типу регистра
        /// </summary>
        /// <returns></returns>
        public Promise Write()
        {
            if (IsChanged == false)
                return new Promise();

            if (!IsValid)
                return new Promise(new FormatException(Resources.IncorrectlyValues));

            // Same checks as WriteAsync, in the same order.
            if (Value.Convert(_Register.RegisterSystemType).SequenceEqual(_Register.Value))
                return new Promise();

            return ChangeValueHash(ModbusService.WriteRegister(_Register, Value.Convert(_Register.RegisterSystemType), true));
        }

        private Promise ChangeValueHash(Promise promise)
        {
            if (promise.IsSuccess)
                _valueHash = Value.GetHashCode();

            return promise;
        }

        /// <summary>
        /// Clearing the register makes Read a no-op and SystemType null; the instance should not be
        /// used afterwards.
        /// </summary>
        public void Dispose()
        {
            _modbusService = null;
            _Register = null;
            Value = null;
            IsValidChanged = null;
            _MinValue = null;
            _MaxValue = null;
        }
    }
}
