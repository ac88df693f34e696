using System;

using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Базовый класс моделей для регистров
    /// </summary>
    public abstract class BaseRegisterModel : BaseModel
    {
        #region Поля

        /// <summary>
        /// Идентификатор категории регистра
        /// </summary>
        private int _RegisterCategoryId = default(int);

        /// <summary>
        /// Единица измерения
        /// </summary>
        private UnitsModel _Units = default(UnitsModel);

        /// <summary>
        /// Идентификатор единицы измерения
        /// </summary>
        private int? _UnitsId = default(int?);

        /// <summary>
        /// Категория регистра
        /// </summary>
        private RegisterCategoryModel _RegisterCategory = default(RegisterCategoryModel);

        /// <summary>
        /// Можно ли обновлять регистр в течении жизненного цикла программы
        /// </summary>
        private bool _CanUpdated = false;

        /// <summary>
        /// Префикс кода регистра
        /// </summary>
        private string _RegisterCodePrefix = default(string);

        /// <summary>
        /// Количество точек
        /// </summary>
        private ushort _NumberOfPoint = default(ushort);

        /// <summary>
        /// Пользователем его нельзя менять 
        /// </summary>
        private bool _IsReadOnly = false;

        /// <summary>
        /// Пользователем его нельзя менять
        /// </summary>
        private bool _IsSystem = false;

        /// <summary>
        /// Адрес регистра
        /// </summary>
        private ushort _Address = default(ushort);

        /// <summary>
        /// Идентификатор регистрового кода
        /// </summary>
        private int? _RegisterCodeId = null;

        /// <summary>
        /// Регистровый код
        /// </summary>
        private RegisterCodeModel _RegisterCode = default(RegisterCodeModel);

        /// <summary>
        /// Идентификатора типа регистра
        /// </summary>
        private int _RegisterTypeId = default(int);

        /// <summary>
        /// Тип регистра
        /// </summary>
        private RegisterTypeModel _RegisterType = default(RegisterTypeModel);

        /// <summary>
        /// Идентификатор группы регистров
        /// </summary>
        private int? _GroupId = default(int?);

        /// <summary>
        /// Группа регистров
        /// </summary>
        private GroupModel _Group = default(GroupModel);

        /// <summary>
        /// Системный тип данных регистра
        /// </summary>
        private Type _RegisterSystemType = default(Type);

        /// <summary>
        /// Описание регистра
        /// </summary>
        private string _Description = default(string);

        /// <summary>
        /// Имя регистра
        /// </summary>
        private string _Name = default(string);

        /// <summary>
        /// Значение по умолчанию
        /// </summary>
        private byte[] _DefaultValue = default(byte[]);

        /// <summary>
        /// Минимальное значение регистра
        /// </summary>
        private byte[] _MinValue = default(byte[]);

        /// <summary>
        /// Максимальное значение регистра
        /// </summary>
        private byte[] _MaxValue = default(byte[]);

        /// <summary>
        /// Должен ли регистр отображаться при опросе значений приборов в реальном времени
        /// </summary>
        private bool _ReadRealTime = default(bool);

        #endregion

        #region Свойства
        /// <summary>
        /// Единица измерения
        /// </summary>
        public UnitsModel Units
        {
            // Each setter goes through SetProperty, which raises PropertyChanged only when the new
            // value differs from the stored one; a same-value assignment is silent.
            get { return _Units; }
            set { SetProperty(ref _Units, value); }
        }

        /// <summary>
        /// Идентификатор единицы измерения
        /// </summary>
        public int? UnitsId
        {
            // Nullable because a register may have no unit; keep it consistent with Units when
            // both are set, since nothing here syncs them.
            get { return _UnitsId; }
            set { this.SetProperty(ref _UnitsId, value); }
        }

        /// <summary>
        /// Идентификатор категории регистра
        /// </summary>
        public int RegisterCategoryId
        {
            get { return _RegisterCategoryId; }
            set { SetProperty(ref _RegisterCategoryId, value); }
        }

        /// <summary>
        /// Категория регистра
        /// </summary>
        public RegisterCategoryModel RegisterCategory
        {
            get { return _RegisterCategory; }
            set { SetProperty(ref _RegisterCategory, value); }
        }


        /// <summary>
        /// Должен ли регистр отображаться при опросе значений приборов в реальном времени
        /// </summary>
        public bool ReadRealTime
        {
            get { return _ReadRealTime; }
            set { SetProperty(ref _ReadRealTime, value); }
        }

        /// <summary>
        /// Количество точек
        /// </summary>
        public ushort NumberOfPoint
        {
            // Width of the register in words; DeviceComplexModel adds it to Address to decide
            // whether the next register is adjacent, so a wrong value splits or merges poll
            // groups.
            get { return _NumberOfPoint; }
            set { SetProperty(ref _NumberOfPoint, value); }
        }

        /// <summary>
        /// Идентификатор регистрового кода
        /// </summary>
        public int? RegisterCodeId
        {
            // Nullable: a register need not have a register code.
            get { return _RegisterCodeId; }
            set { SetProperty(ref _RegisterCodeId, value); }
        }

        /// <summary>
        /// Префикс кода регистра
        /// </summary>
        public string RegisterCodePrefix
        {
            get { return _RegisterCodePrefix; }
            set { SetProperty(ref _RegisterCodePrefix, value); }
        }

        /// <summary>
        /// Регистровый код
        /// </summary>
        public RegisterCodeModel RegisterCode
        {
            get { return _RegisterCode; }
            set { SetProperty(ref _RegisterCode, value); }
        }

        /// <summary>
        /// Идентификатор группы регистров
        /// </summary>
        public int? GroupId
        {
            // Nullable: a register may belong to no group.
            get { return _GroupId; }
            set { SetProperty(ref _GroupId, value); }
        }

        /// <summary>
        /// Группа регистров
        /// </summary>
        public GroupModel Group
        {
            get { return _Group; }
            set { SetProperty(ref _Group, value); }
        }

        /// <summary>
        /// Идентификатора типа регистра
        /// </summary>
        public int RegisterTypeId
        {
            get { return _RegisterTypeId; }
            set { SetProperty(ref _RegisterTypeId, value); }
        }

        /// <summary>
        /// Тип регистра
        /// </summary>
        public RegisterTypeModel RegisterType
        {
            get { return _RegisterType; }
            set { SetProperty(ref _RegisterType, value); }
        }

        /// <summary>
        /// Системный тип данных регистра
        /// </summary>
        public Type RegisterSystemType
        {
            // Runtime CLR type used to interpret the raw byte values below; nothing here checks
            // that it matches NumberOfPoint.
            get { return _RegisterSystemType; }
            set { SetProperty(ref _RegisterSystemType, value); }
        }

        /// <summary>
        /// Имя регистра
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        /// <summary>
        /// Адрес регистра
        /// </summary>
        public ushort Address
        {
            // Registers of one device are keyed by this address in DeviceComplexModel, so two
            // registers with the same address make its constructor throw.
            get { return _Address; }
            set { SetProperty(ref _Address, value); }
        }

        /// <summary>
        /// Описание регистра
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }

        /// <summary>
        /// Значение по умолчанию
        /// </summary>
        public byte[] DefaultValue
        {
            // Raw bytes; the setter stores the array reference, so changing the array's contents
            // later raises no change notification.
            get { return _DefaultValue; }
            set { SetProperty(ref _DefaultValue, value); }
        }

        /// <summary>
        /// Минимальное значение регистра
        /// </summary>
        public virtual byte[] MinValue
        {
            // Virtual so derived register models can compute or restrict the bound; stored as raw
            // bytes like DefaultValue.
            get { return _MinValue; }
            set { SetProperty(ref _MinValue, value); }
        }

        /// <summary>
        /// Максимальное значение регистра
        /// </summary>
        public virtual byte[] MaxValue
        {
            get { return _MaxValue; }
            set { SetProperty(ref _MaxValue, value); }
        }

        /// <summary>
        /// Пользователем его нельзя менять 
        /// </summary>
        public bool IsReadOnly
        {
            // Only a flag on the model; enforcing it is left to callers.
            get { return _IsReadOnly; }
            set { SetProperty(ref _IsReadOnly, value); }
        }

        /// <summary>
        /// Пользователем его нельзя менять
        /// </summary>
        public bool IsSystem
        {
            // System registers are left out of polling groups and real-time lists in
            // DeviceComplexModel, but remain reachable by address.
            get { return _IsSystem; }
            set { SetProperty(ref _IsSystem, value); }
        }

        #endregion


        /// <summary>
        /// Protected: only concrete register models are constructed.
        /// </summary>
        protected BaseRegisterModel() {}
    }
}
