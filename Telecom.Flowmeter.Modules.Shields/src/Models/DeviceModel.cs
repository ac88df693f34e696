/*
 * Holds the descriptive and rated data for one metering device as properties on top of BaseModel.
 * Each setter except the four Korpus ones hands its backing field by reference to the inherited
 * SetProperty. Whatever change handling BaseModel performs therefore runs for those writes only.
 * The empty StaticInformation attribute tags a group of properties that reflection can pick out.
 * The untagged ones are TopModelName, FullModelName, SerialNumber and the eight float limits. No
 * property validates its value, and none reads or updates another.
 */
using Telecom.Flowmeter.BusinessAccess.Models;

using System;

namespace Telecom.Flowmeter.Modules.Shields.Models
{
  /// <summary>
  /// Declared without an access modifier, so it is internal to this assembly, while the
  /// StaticInformation attribute at the end of the file is public.
  /// </summary>
  class DeviceModel : BaseModel
  {
        /// <summary>
        /// String fields stay null until their property is first set, and nothing here gives them
        /// defaults.
        /// </summary>
        private string _manufacturerName;

        private string _topModelName;

        private string _technicalSpecification;

        private string _fullModelName;

        private string _serialNumber;

        /// <summary>
        /// Backs the ManufactureDate property, whose name differs from this field. Dates, weights
        /// and ranges are all stored as free text and are never parsed.
        /// </summary>
        private string _dateOfManufacture;

        private string _weightNetto;

    /// <summary>
    /// Float limits start at 0 until assigned, so an unset pair such as TsrMin and TsrMax reads as
    /// 0 and 0. Nothing checks that a Min value is at most its Max.
    /// </summary>
    private float _tsrMin;

        private float _tsrMax;

        private float _tgazMin;

        private float _tgazMax;

        private float _pmax;

        private float _qmin;

        private float _qmax;

        private float _vmax;

        /// <summary>
        /// Certificate and Ex data are plain strings with no format checks.
        /// </summary>
        private string _exParameters;

        private string _sertificateCompany;

        private string _sertificate;

        private string _maxPower;

        private string _voltageRange;

        private string _workTemperatureRange;

        private string _ingressProtection;

        /// <summary>
        /// Port parameters for the analog, RS485, digital and Ethernet interfaces are each held as
        /// a single string, so their inner structure is whatever the caller writes.
        /// </summary>
        private string _AnalogInParams;

        private string _RS485Params;

        private string _AnalogOutParams;

        private string _DigitalOutParams;

        private string _EthernetParams;

        private string _Accuracy;

        /// <summary>
        /// The Korpus fields are assigned directly by their setters rather than through
        /// SetProperty.
        /// </summary>
        private string _KorpusModel;

        private string _KorpusSerialNumber;

        private string _KorpusManufacturerDate;

        private string _KorpusWeightNetto;

        [StaticInformation]
        public string ManufacturerName
        {
            get { return _manufacturerName; }
            set
            {
                // The field goes by ref so SetProperty can assign it itself. This setter has no
                // write of its own, so the stored value depends entirely on SetProperty.
                SetProperty(ref _manufacturerName, value);
            }
        }

        /// <summary>
        /// Lacks the StaticInformation tag, so attribute-based filtering groups it with
        /// FullModelName and SerialNumber rather than with ManufacturerName.
        /// </summary>
        public string TopModelName
        {
            get { return _topModelName; }
            set
            {
                SetProperty(ref _topModelName, value);
            }
        }

        [StaticInformation]
        public string TechnicalSpecification
        {
            get { return _technicalSpecification; }
            set
            {
                SetProperty(ref _technicalSpecification, value);
            }
        }

        public string FullModelName
        {
            get { return _fullModelName; }
            set
            {
                SetProperty(ref _fullModelName, value);
            }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                SetProperty(ref _serialNumber, value);
            }
        }

        /// <summary>
        /// Reflection over properties sees the name ManufactureDate, not the _dateOfManufacture
        /// field it reads and writes.
        /// </summary>
        [StaticInformation]
        public string ManufactureDate
        {
            get { return _dateOfManufacture; }
            set
            {
                SetProperty(ref _dateOfManufacture, value);
            }
        }

        [StaticInformation]
        public string WeightNetto
        {
            get { return _weightNetto; }
            set
            {
                SetProperty(ref _weightNetto, value);
            }
        }

        /// <summary>
        /// The eight float properties from here to Vmax are untagged and route through SetProperty
        /// like the tagged string ones.
        /// </summary>
        public float TsrMin
        {
            get { return _tsrMin; }
            set { SetProperty(ref _tsrMin, value); }
        }


    public float TsrMax
        {
            get { return _tsrMax; }
            set { SetProperty(ref _tsrMax, value); }
        }

        public float TgazMin
        {
            get { return _tgazMin; }
            set { SetProperty(ref _tgazMin, value); }
        }


        public float TgazMax
        {
            get { return _tgazMax; }
            set { SetProperty(ref _tgazMax, value); }
        }

        public float Pmax
        {
            get { return _pmax; }
            set { SetProperty(ref _pmax, value); }
        }


        public float Qmin
        {
            get { return _qmin; }
            set { SetProperty(ref _qmin, value); }
        }

        public float Qmax
        {
            get { return _qmax; }
            set { SetProperty(ref _qmax, value); }
        }


        public float Vmax
        {
            get { return _vmax; }
            set { SetProperty(ref _vmax, value); }
        }

        [StaticInformation]
        public string ExParameters
        {
            get { return _exParameters; }
            set
            {
                SetProperty(ref _exParameters, value);
            }
        }

        [StaticInformation]
        public string SertificateCompany
        {
            get { return _sertificateCompany; }
            set
            {
                SetProperty(ref _sertificateCompany, value);
            }
        }

        [StaticInformation]
        public string Sertificate
        {
            get { return _sertificate; }
            set
            {
                SetProperty(ref _sertificate, value);
            }
        }
        [StaticInformation]
        public string VoltageRange
        {
            get { return _voltageRange; }
            set
            {
                SetProperty(ref _voltageRange, value);
            }
        }

        [StaticInformation]
        public string MaxPower
        {
            get { return _maxPower; }
            set
            {
                SetProperty(ref _maxPower, value);
            }
        }


        [StaticInformation]
        public string WorkTemperatureRange
        {
            get { return _workTemperatureRange; }
            set
            {
                SetProperty(ref _workTemperatureRange, value);
            }
        }

        [StaticInformation]
        public string IngressProtection
        {
            get { return _ingressProtection; }
            set
            {
                SetProperty(ref _ingressProtection, value);
            }
        }


        [StaticInformation]
        public string AnalogInParams
        {
            get { return _AnalogInParams; }
            set
            {
                SetProperty(ref _AnalogInParams, value);
            }
        }

        [StaticInformation]
        public string RS485Params
        {
            get { return _RS485Params; }
            set
            {
                SetProperty(ref _RS485Params, value);
            }
        }

        [StaticInformation]
        public string DigitalOutParams
        {
            get { return _DigitalOutParams; }
            set
            {
                SetProperty(ref _DigitalOutParams, value);
            }
        }
        [StaticInformation]
        public string AnalogOutParams
        {
            get { return _AnalogOutParams; }
            set
            {
                SetProperty(ref _AnalogOutParams, value);
            }
        }


        [StaticInformation]
        public string EthernetParams
        {
            get { return _EthernetParams; }
            set
            {
                SetProperty(ref _EthernetParams, value);
            }
        }

        [StaticInformation]
        public string Accuracy
        {
            get { return _Accuracy; }
            set
            {
                SetProperty(ref _Accuracy, value);
            }
        }

        /// <summary>
        /// This setter and the three Korpus setters after it write the field directly, so
        /// SetProperty is never called for them. Any change handling it performs is skipped for
        /// these four values even though they are tagged.
        /// </summary>
        [StaticInformation]
        public string KorpusModel
        {
            get { return _KorpusModel; }
            set
            {
                _KorpusModel = value;
            }
        }

        [StaticInformation]
        public string KorpusSerialNumber
        {
            get { return _KorpusSerialNumber; }
            set
            {
                _KorpusSerialNumber = value;
            }
        }

        [StaticInformation]
        public string KorpusWeightNetto
        {
            get { return _KorpusWeightNetto; }
            set
            {
                _KorpusWeightNetto = value;
            }
        }

        [StaticInformation]
        public string KorpusManufacturerDate
        {
            get { return _KorpusManufacturerDate; }
            set
            {
                _KorpusManufacturerDate = value;
            }
        }
    }


    /// <summary>
    /// A marker with no members stores nothing, so its only effect is whether a property carries
    /// it. It has no AttributeUsage, so the defaults apply: any target, one use per member, and
    /// inheritance by derived members.
    /// </summary>
    public class StaticInformation : Attribute
    {
    }
}
