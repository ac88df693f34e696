/*
 * Returns a sound speed entered by the user through CustomSound instead of computing one, using
 * the identifier 1011.
 */
using System.Collections.Generic;
using Telecom.Flowmeter.Common.Models;
using Telecom.Flowmeter.Metrology;
using Telecom.Flowmeter.Modules.Calibration.Models.GasUltraSonic;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure
{
    internal class SoundSpeedAirMethod900 : AbstractMethod
    {
        public SoundSpeedAirMethod900()
           : base("So900")
        { }

        protected override void Init()
        {
            CustomSound = new WrapperNumber<float>(1000, 150, 5000);
        }

        public override float Calculate()
        {
            // -1 is returned whenever CustomSound is not valid, so callers receive a negative
            // value instead of the entry that failed validation.
            float custom = -1;
            if(CustomSound.IsValid)
            {
                custom = CustomSound.Value;
            }
            return custom;
        }

        protected override IEnumerable<ComponentModel> GetComponents()
        {
            return null;
        }

        protected override ushort GetId() => 1011;
        
        private WrapperNumber<float> _CustomSound;

        public WrapperNumber<float> CustomSound
        {
            // The wrapper is built lazily from 0 if none has been assigned yet, so the getter
            // never returns null; Init replaces it with a wrapper built from 1000, 150 and 5000.
            get { return _CustomSound ?? (_CustomSound = new WrapperNumber<float>(0)); }
            set { SetProperty(ref _CustomSound, value); }
        }


    }
}
