/*
 * Bundles one device with its register profiles and registers, and builds three views of the
 * registers once, in the constructor: a map by address, contiguous address blocks for batched
 * polling, and the real-time subset of those blocks. Grouping runs first because the real-time
 * view is filtered out of the grouped blocks. The setters are private and only the constructor
 * calls them, so the views are never rebuilt afterwards. Property changes go through Prism's
 * SetProperty notification.
 */
using System.Collections.Generic;
using System.Linq;

using Prism.Mvvm;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    /// <summary>
    /// Комплекс модели данных(в основном для реального времени)
    /// </summary>
    public class DeviceComplexModel : BindableBase
    {
        private DeviceModel _Device = default(DeviceModel);
        private RegisterProfileModel[] _RegisterProfiles = default(RegisterProfileModel[]);
        private RegisterModel[] _Registers = default(RegisterModel[]);
        private RegisterModel[][] _groupedRegisters = default(RegisterModel[][]);
        private RegisterModel[][] _realTimeRegisters = default(RegisterModel[][]);
        private Dictionary<ushort, RegisterModel> _DictionaryRegisters = default(Dictionary<ushort, RegisterModel>);


        public DeviceComplexModel(DeviceModel device, RegisterProfileModel[] registerProfiles, RegisterModel[] registers)
        {
            Device = device;
            RegisterProfiles = registerProfiles;
            Registers = registers;
            // ToDictionary throws on a null registers array or on two registers sharing an
            // Address, so addresses must be unique; the result is copied into a plain Dictionary.
            _DictionaryRegisters = new Dictionary<ushort, RegisterModel>(Registers.ToDictionary(a => a.Address));
            // System registers are left out of grouping, and so out of the real-time view too, but
            // GetByAddress still finds them.
            _groupedRegisters = RegisterGrouping(Registers.Where(a => !a.IsSystem));
            // Must run after the line above, because GetRealTimeRegisters reads _groupedRegisters.
            _realTimeRegisters = GetRealTimeRegisters();
        }

        /// <summary>
        /// Получить регистр по его адресу
        /// </summary>
        /// <param name="address">Адрес регистра</param>
        /// <returns>Регистр</returns>
        public RegisterModel GetByAddress(ushort address)
        {
            if (DictionaryRegisters.ContainsKey(address))
            {
                return DictionaryRegisters[address];
            }
            // An unknown address yields null rather than an exception.
            return null;
        }

        /// <summary>
        /// Коллекция регистров для быстрого доступа, ключ - адрес регистра, значение - регистр
        /// </summary>
        public IReadOnlyDictionary<ushort, RegisterModel> DictionaryRegisters
        {
            get { return _DictionaryRegisters; }
        }

        private RegisterModel[][] GetRealTimeRegisters()
        {
            List<RegisterModel[]> result = new List<RegisterModel[]>();
            foreach (var groupedRegister in _groupedRegisters)
            {
                // Each block keeps its address order after filtering, but it may now have gaps
                // where non-real-time registers were dropped; blocks left empty are discarded.
                List<RegisterModel> registers = groupedRegister.Where(a => a.ReadRealTime).ToList();
                if (registers.Count() > 0)
                {
                    result.Add(registers.ToArray());
                }
            }

            return result.ToArray();
        }

        private RegisterModel[][] RegisterGrouping(IEnumerable<RegisterModel> registers)
        {
            return RegisterGroupingExecute(registers);
        }

        /// <summary>
        /// Сгруппировать регистры
        /// </summary>
        /// <param name="registers">Коллекция регистров</param>
        /// <returns>Сгруппированные регистры</returns>
        private RegisterModel[][] RegisterGroupingExecute(IEnumerable<RegisterModel> registers)
        {
            const ushort MAX_NUMBER_OF_WORDS = 125;  // Максимальное число слов
            // Walks the registers in address order and starts a new block whenever the next
            // register does not begin exactly where the previous one ends, or when adding it would
            // bring the block's point total to 125 or more. For example, registers at 0 (2
            // points), 2 (2 points) and 10 (1 point) give the blocks [0, 2] and [10]. Three
            // contiguous 60-point registers give [60, 60] and [60], since 120 + 60 is not below
            // 125.
            List<RegisterModel> ordered = registers.OrderBy(a => a.Address).ToList();
            List<RegisterModel[]> result = new List<RegisterModel[]>();

            RegisterModel current = null;
            RegisterModel prev = null;
            List<RegisterModel> temp = null;
            foreach (var rg in ordered)
            {
                current = rg;
                // Only the first register opens the initial block here; every later register goes
                // through the comparison below.
                if (prev == null)
                {
                    temp = new List<RegisterModel>();
                    temp.Add(current);
                }
                // The address sum is computed as int, so a register near 65535 does not wrap
                // around into a false match.
                if (current != null && prev != null)
                {
                    //Если регистры соседние
                    if (prev.Address + prev.NumberOfPoint == current.Address)
                    {
                        //Если количество точек не будет превышать ограничение (MAX_NUMBER_OF_WORDS)
                        if (temp.Sum(a => a.NumberOfPoint) + current.NumberOfPoint < MAX_NUMBER_OF_WORDS)
                        {
                            temp.Add(current);
                        }
                        else
                        {
                            result.Add(temp.ToArray());
                            temp = new List<RegisterModel>();
                            temp.Add(current);
                        }
                    }
                    else
                    {
                        result.Add(temp.ToArray());
                        temp = new List<RegisterModel>();
                        temp.Add(current);
                    }
                }
                prev = rg;
            }

            // temp is null only when no registers were given, which yields an empty array;
            // otherwise the last open block is flushed here.
            if (temp != null)
            {
                result.Add(temp.ToArray());
            }
            return result.ToArray();
        }

        /// <summary>
        /// Сгруппированные регистры(для оптимизации опроса)
        /// </summary>
        public IReadOnlyList<IReadOnlyList<RegisterModel>> GroupedRegisters
        {
            get { return _groupedRegisters; }
        }

        /// <summary>
        /// Регистры, доступные для чтения в реальном времени
        /// </summary>
        public IReadOnlyList<IReadOnlyList<RegisterModel>> RealTimeRegisters
        {
            get { return _realTimeRegisters; }
        }

        #region Свойства
        /// <summary>
        /// Прибор
        /// </summary>
        public DeviceModel Device
        {
            get { return _Device; }

            private set { SetProperty(ref _Device, value); }
        }

        /// <summary>
        /// Профили регистров(на данный прибор)
        /// </summary>
        public RegisterProfileModel[] RegisterProfiles
        {
            get { return _RegisterProfiles; }
            private set { SetProperty(ref _RegisterProfiles, value); }
        }
        /// <summary>
        /// Регистры (на данный прибор)
        /// </summary>
        public RegisterModel[] Registers
        {
            get { return _Registers; }
            private set { SetProperty(ref _Registers, value); }
        } 


        #endregion
    }
}
