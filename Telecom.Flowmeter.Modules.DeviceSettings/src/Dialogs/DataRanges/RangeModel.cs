/*
 * Pairs a lower and an upper register wrapper under one title and merges their state for binding.
 * The pair counts as initialised or changed if either side is, and as valid only if both sides
 * are. ReadAsync reads the lower side and then the upper side. Write sends only the sides that
 * changed, lower first, and turns a failed result into a thrown exception. Dispose releases both
 * wrappers.
 */
using Prism.Mvvm;
using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Services.Modbus.Promises;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.DataRanges
{
    public class RangeModel : BindableBase,IDisposable
    {
        private WrapperRegister _LowerW;
        private WrapperRegister _UpperW;

        private string _Title;



        #region Constructors


        public RangeModel(string title, WrapperRegister lower, WrapperRegister upper)
        {
            Title = title;
            LowerW = lower;
            UpperW = upper;
        }
        #endregion

        #region Properties

        public string Title { get => _Title; set => SetProperty(ref _Title, value); }
        public WrapperRegister LowerW { get => _LowerW; set => SetProperty(ref _LowerW, value); }
        public WrapperRegister UpperW { get => _UpperW; set => SetProperty(ref _UpperW, value); }
        public bool IsInit => LowerW.IsInit | UpperW.IsInit;
        public bool IsChanged => LowerW.IsChanged | UpperW.IsChanged;
        public bool IsValid => LowerW.IsValid & UpperW.IsValid;

        #endregion







        #region Methods Public

        public async Task ReadAsync()
        {
            await LowerW?.ReadAsync();
            await UpperW?.ReadAsync();
           
        }



        public bool Write()
        {

            // If the lower write fails, its exception is thrown before the upper side is tried, so
            // a changed upper value stays unwritten.
            if (LowerW.IsChanged)
            {
                var res = LowerW.Write();
                if (!res.IsSuccess)
                    throw res.InnerException;
            }


            if (UpperW.IsChanged)
            {
                var res = UpperW.Write();
                if (!res.IsSuccess)
                    throw res.InnerException;
            }

            // A failed write always leaves by an exception, so callers only ever see true here.
            return true;
        }

      
        #endregion
        public void Dispose()
        {
            LowerW?.Dispose();
            UpperW?.Dispose();
        }
    }
}
