/*
 * Bindable entry pairing a byte id with a firing order value and naming it from that order.
 */
using Prism.Mvvm;
using Telecom.Flowmeter.Modules.PathDiagnostics.Properties;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.PathDiagnostics.Models
{
    class ShotOrderModel : BindableBase
    {
        #region Поля

        private byte _Id;
        private string _Name;
        private ulong _Order;


        #endregion

        #region Свойства
        public byte Id
        {
            get { return _Id; }
            set { SetProperty(ref _Id, value); }
        }
        public string Name
        {
            get { return _Name; }
            private set { SetProperty(ref _Name, value); }
        }
        public ulong Order
        {
            get { return _Order; }
            // Setting Order after construction does not change Name, which is computed only in the
            // constructor.
            set { SetProperty(ref _Order, value); }
        }
        #endregion


        public ShotOrderModel(byte id, ulong order)
        {
            Id = id;
            Order = order;
            // Even orders map to side A and odd orders to side B of the same path, counted from 1:
            // order 0 gives path 1 A, 1 gives path 1 B, 4 gives path 3 A, 5 gives path 3 B.
            if (Order % 2 == 0)
            {
                Name = string.Format(Resources.PathA, Order / 2 + 1);
            }
            else
            {
                Name = string.Format(Resources.PathB, (Order - 1) / 2 + 1);
            }
        }
    }
}
