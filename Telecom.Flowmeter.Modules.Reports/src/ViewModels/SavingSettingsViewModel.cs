/*
 * Reads device identification fields and per-channel value pairs from Modbus file record 40000,
 * shows them as an editable list of rows, and writes them back to the device. Init builds eight
 * fixed rows, then starts AddRays, which reads the channel count and appends an A/B row pair for
 * each channel. It also starts ReadValueExecute, which fills the fixed rows and then calls
 * ReadRaysValue to fill the channel rows by matching row names. Writing packs the eight fixed rows
 * into one byte block, sends it as two register ranges, and then hands each channel pair to
 * WriteUint at that channel's own address. Rows 0–7 are always the fixed fields and channel rows
 * follow from row 8 in A/B pairs; both reading and writing depend on that layout.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Resources;
using System.Text;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.Reports.Models;
using Telecom.Flowmeter.Modules.Reports.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Modules.Reports.Views;
using System.Threading.Tasks;
using Unity;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.Printing;
using Microsoft.Win32;
using System.Windows.Xps.Serialization;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Xps;

namespace Telecom.Flowmeter.Modules.Reports.ViewModels
{
    class SavingSettingsViewModel : UnloadableViewModel
    {
        SavedDeviceInfo SavedInfo;
        /// <summary>
        /// Backing list for Parameters; its row order is the record layout used by reads and
        /// writes.
        /// </summary>
        private ObservableCollection<ParametersValue> _Parameters;

        /// <summary>
        /// File number passed to every ReadFileAsync1 and WriteFileAsync1 call in this class.
        /// </summary>
        const ushort FileReport = 40000;
        /// <summary>
        /// Read replies carry five bytes before the register data: a one-register reply is 7 bytes
        /// and a four-register reply is 13 bytes, so copies start at offset 5.
        /// </summary>
        const int shiftDataForModbus = 5;

        /// <summary>
        /// Start register of each channel's A/B pair, spaced 18 registers apart (252 − 234 = 18).
        /// </summary>
        const ushort AddressRay1 = 234;
        const ushort AddressRay2 = 252;
        const ushort AddressRay3 = 270;
        const ushort AddressRay4 = 288;
        const ushort AddressRay5 = 306;
        const ushort AddressRay6 = 324;
        const ushort AddressRay7 = 342;
        const ushort AddressRay8 = 360;

        /// <summary>
        /// Channel start addresses indexed by channel number minus one; used by ReadRaysValue and
        /// WriteRays.
        /// </summary>
        ushort[] AddressRays;
        /// <summary>
        /// Channel count set by AddRays from NumberOfRays; it bounds the loop in WriteRays.
        /// </summary>
        int MaxRay;


        private DelegateCommand _ReadValueCommand;
        private DelegateCommand _WriteValueCommand;

        private IModbus _modbus;
        private INotificationService _notification;
        /// <summary>
        /// Commands are created before Init, and Init starts the device reads immediately, so
        /// values load as soon as the view model is built.
        /// </summary>
        public SavingSettingsViewModel(Unity.IUnityContainer UnitiContainer, IModbus modbus, INotificationService notification) : base(UnitiContainer)
        {
            ReadValueCommand = new DelegateCommand(ReadValueExecute);
            WriteValueCommand = new DelegateCommand(WriteValueExecute);
            _modbus = modbus;
            _notification = notification;
            Init();
        }

        /// <summary>
        /// The order of the eight fixed rows must match the record: ID 10 bytes, three 4-byte
        /// numbers, then four 100-byte text fields, for 422 bytes or 211 registers in total.
        /// </summary>
        public void Init()
        {
            _Parameters = new ObservableCollection<ParametersValue>();

            _Parameters.Add(new ParametersValue() { NameParameter = Resources.IDDeviceName, ValueParameter = "", MaxLength = 10,IsReadOnly=true });
            _Parameters.Add(new ParametersValue() { NameParameter = Resources.SerialNumber, ValueParameter = "", MaxLength = 10, IsDigite = true,IsReadOnly=true });
            _Parameters.Add(new ParametersValue() { NameParameter = Resources.SerialBOI, ValueParameter = "", MaxLength = 10, IsDigite = true});
            _Parameters.Add(new ParametersValue() { NameParameter = Resources.SerialIU, ValueParameter = "", MaxLength = 10, IsDigite = true});
            _Parameters.Add(new ParametersValue() { NameParameter = Resources.Company, ValueParameter = "", MaxLength = 100 });
            _Parameters.Add(new ParametersValue() { NameParameter = Resources.Address, ValueParameter = "", MaxLength = 100 });
            _Parameters.Add(new ParametersValue() { NameParameter = Resources.City, ValueParameter = "", MaxLength = 100 });
            _Parameters.Add(new ParametersValue() { NameParameter = Resources.Country, ValueParameter = "", MaxLength = 100 });
            AddRays();
            // AddRays and ReadValueExecute are async void, so both reads run without being awaited
            // here.
            ReadValueExecute();

            AddressRays = new ushort[] { AddressRay1, AddressRay2, AddressRay3, AddressRay4, AddressRay5, AddressRay6,
                 AddressRay7,AddressRay8 };
        }
     
        private async void WriteValueExecute()
        {
            try
            {
                // Packs only the first eight rows: 10 + 3×4 + 4×100 = 422 bytes, which becomes 211
                // registers.
                var data = GetDataForWrite(PackData(), 8);
                var Data = ConvertBytesArrayToUShortArray(data);
                // Registers 0–6 hold the 10-byte ID and the 4-byte serial number, both read-only
                // rows, so they are skipped; registers 7–110 (104 registers) go out in the first
                // write.
                var Data1 = new ushort[104];
                Array.Copy(Data, 7, Data1, 0, Data1.Length);
                // A failure of the first write is reported and the remaining writes are skipped.
                var pr1 = await _modbus.WriteFileAsync1(FileReport, 7, Data1);
                if (!pr1.IsSuccess)
                {
                    _notification.ShowError(pr1.InnerException.Message);
                    return;
                }
                // The second write starts at register 111 and carries 211 − 104 − 7 = 100
                // registers, covering 111–210. This matches the range read back for City and
                // Country.
                ushort Address = (ushort)(7 + Data1.Length);
                Data1 = new ushort[Data.Length - Data1.Length - 7];
                Array.Copy(Data, Address, Data1, 0, Data1.Length);
                var pr = await _modbus.WriteFileAsync1(FileReport, Address, Data1);
                if (!pr.IsSuccess)
                {
                    _notification.ShowError(pr.InnerException.Message);
                }
                // Channel values go out after the fixed fields; WriteRays is not awaited, so each
                // channel write reports its own errors.
                WriteRays();
            }
            catch (Exception ex)
            {
                _notification.ShowError(ex.Message);

            }
           
        }

        private async void ReadValueExecute()
        {
            // 222 bytes hold the 111 registers read from address 0: ID 0–9, serial 10–13, BOI
            // serial 14–17, IU serial 18–21, Company 22–121, Address 122–221.
            byte[] DeviceInfo = new byte[222];
            byte[] Id = new byte[10];
            byte[] info = new byte[100];
            try
            {
                var Result = await _modbus.ReadFileAsync1(FileReport, 11, 100);

                var result = await _modbus.ReadFileAsync1(FileReport, 0, 111);
                Array.Copy(result.Result, shiftDataForModbus, DeviceInfo, 0, DeviceInfo.Length);
                Array.Copy(DeviceInfo, Id, Id.Length);
                // The ID keeps all ten bytes, including any NULs, while the text fields below have
                // their NULs removed.
                string IDDevice = System.Text.Encoding.Default.GetString(Id);
                // Each serial is built from four bytes with the lowest-addressed byte as the least
                // significant.
                uint serial = ConvertToUInt(DeviceInfo[10], DeviceInfo[11], DeviceInfo[12], DeviceInfo[13]);
                uint SerialBOI = ConvertToUInt(DeviceInfo[14], DeviceInfo[15], DeviceInfo[16], DeviceInfo[17]);
                uint SerialUI = ConvertToUInt(DeviceInfo[18], DeviceInfo[19], DeviceInfo[20], DeviceInfo[21]);
                Array.Copy(DeviceInfo, 22, info, 0, info.Length);
                string Company = System.Text.Encoding.Default.GetString(info);
                Company = Company.Replace("\0", "");
                Array.Copy(DeviceInfo, 122, info, 0, info.Length);
                string Address = System.Text.Encoding.Default.GetString(info);
                Address = Address.Replace("\0", "");
                // The second read covers registers 111–210: City in bytes 0–99 and Country in
                // bytes 100–199.
                result = await _modbus.ReadFileAsync1(FileReport, 111, 100);
                DeviceInfo = new byte[200];
                Array.Copy(result.Result, shiftDataForModbus, DeviceInfo, 0, DeviceInfo.Length);
                Array.Copy(DeviceInfo, info, info.Length);
                string City = System.Text.Encoding.Default.GetString(info);
                City = City.Replace("\0", "");
                Array.Copy(DeviceInfo, 100, info, 0, info.Length);
                string Country = System.Text.Encoding.Default.GetString(info);
                Country = Country.Replace("\0", "");
                // Fixed rows are filled by position, so this relies on the row order built in
                // Init.
                Parameters[0].ValueParameter = IDDevice;
                Parameters[1].ValueParameter = serial.ToString();
                Parameters[2].ValueParameter = SerialBOI.ToString();
                Parameters[3].ValueParameter = SerialUI.ToString();
                Parameters[4].ValueParameter = Company;
                Parameters[5].ValueParameter = Address;
                Parameters[6].ValueParameter = City;
                Parameters[7].ValueParameter = Country;
                // Channel values are read only after the fixed fields succeed, because an
                // exception above skips this call.
                ReadRaysValue();
            }
            catch (Exception ex)
            {
                // Any failure, such as a reply shorter than the copied range, is shown with an
                // extra resource message appended.
                _notification.ShowError(ex.Message + Resources.MesUpdateFirmware);
            }
        }
        /// <summary>
        /// Reads one register at 223 and maps its code to a channel count: 1→1, 2→2, 3→4, 4→2, 5→4,
        /// 6→8. Any other code, or a reply that is not 7 bytes long, gives 0.
        /// </summary>
        private async Task<int> NumberOfRays()
        {
            var ResultRays = await _modbus.ReadFileAsync1(FileReport, 223, 1);
            if (ResultRays.Result.Length == 7)
            {
                int Rays = ConvertToUShort(ResultRays.Result[5], ResultRays.Result[6]);
                switch (Rays)
                {
                    case 1:
                        return 1;
                    case 2:
                        return 2;
                    case 3:
                        return 4;
                    case 4:
                        return 2;
                    case 5:
                        return 4;
                    case 6:
                        return 8;
                }
            }
            return 0;
        }

        /// <summary>
        /// For each channel, reads four registers: reply bytes 5–8 form the A value and bytes 9–12
        /// form the B value.
        /// </summary>
        private async void ReadRaysValue()
        {
          try
          {

            int Rays = await NumberOfRays();

            for (int i = 0; i < Rays; i++)
            {
                var Result = await _modbus.ReadFileAsync1(FileReport, AddressRays[i], 4);
                if (Result.Result.Length == 13)
                {
                    string RayA = string.Format(Resources.RayNumberA, i + 1);
                    string RayB = string.Format(Resources.RayNumberB, i + 1);
                    // Rows are found by their formatted name rather than by index, so a channel
                    // whose rows have not been added yet is simply left unfilled.
                    for (int j = 0; j < Parameters.Count; j++)
                    {
                        if (Parameters[j].NameParameter == RayA)
                        {
                            Parameters[j].ValueParameter = ConvertToUInt(Result.Result[5], Result.Result[6], Result.Result[7],
                                Result.Result[8]).ToString();
                        }
                        if (Parameters[j].NameParameter == RayB)
                        {
                            Parameters[j].ValueParameter = ConvertToUInt(Result.Result[9], Result.Result[10], Result.Result[11],
                                Result.Result[12]).ToString();
                        }
                    }

                }
            }
          }
          catch (Exception ex)
          {
              _notification.ShowError(ex.Message);
          }
        }

        /// <summary>
        /// Adds an A/B row pair only for channels whose four-register read returns a full 13-byte
        /// reply, so a channel that fails the check gets no rows.
        /// </summary>
        private async Task InsertRays(int Rays)
        {
            // This local array shadows the field, so the method does not depend on Init having
            // assigned AddressRays.
            ushort[] AddressRays = new ushort[] { AddressRay1, AddressRay2, AddressRay3, AddressRay4, AddressRay5, AddressRay6,
                 AddressRay7,AddressRay8 };
            // Channel numbers here are 1-based, so they match the names that ReadRaysValue and
            // WriteRays format.
            for (int i = 1; i < Rays + 1; i++)
            {
                var Result = await _modbus.ReadFileAsync1(FileReport, AddressRays[i - 1], 4);
                if (Result.Result.Length == 13)
                {
                    var RayA = string.Format(Resources.RayNumberA, i);
                    var RayB = string.Format(Resources.RayNumberB, i);
                    _Parameters.Add(new ParametersValue() { NameParameter = RayA, IsDigite = true});
                    _Parameters.Add(new ParametersValue() { NameParameter = RayB, IsDigite = true});
                }
            }
        }

        /// <summary>
        /// Channel i is expected at rows 8 + 2i (A) and 9 + 2i (B); for example, channel index 1
        /// uses rows 10 and 11 and the name formatted with 2. A pair is written only when the A
        /// row's name matches.
        /// </summary>
        public void WriteRays()
        {
            for (int i = 0; i < MaxRay; i++)
            {
                if (_Parameters.Count > i + 8)
                {
                    var RayA = string.Format(Resources.RayNumberA, i + 1);
                    if (_Parameters[8 + i * 2].NameParameter == RayA)
                    {
                        string[] Data = { _Parameters[8 + i * 2].ValueParameter, _Parameters[8 + i * 2 + 1].ValueParameter };
                        WriteUint(AddressRays[i], Data);
                    }
                }
            }
        }

        /// <summary>
        /// Each parsed value becomes two registers, low word first; writing stops at the first
        /// unparsable value, so later ones are left out.
        /// </summary>
        public async void WriteUint(ushort Address, string[] valueUInt)
        {
            uint Data = 0;
            ushort[] Result = null;
            // Collects one two-register array per parsed value; Result is re-flattened after each
            // value so it always holds every value parsed so far.
            List<ushort[]> allArr = new List<ushort[]>();
            for (int i = 0; i < valueUInt.Length; i++)
            {
                if (uint.TryParse(valueUInt[i], out Data))
                {
                    var bytes = BitConverter.GetBytes(Data);
                    // On a little-endian machine, 1 gives bytes 01 00 00 00, which become
                    // registers 0x0100 and 0x0000.
                    Result = ConvertBytesArrayToUShortArray(bytes);
                    allArr.Add(Result);
                    Result = allArr.SelectMany(x => x).ToArray();
                }
                else
                {
                    break;
                }
            }
            // Result stays null when the first value fails to parse, and then nothing is written.
            if (Result != null)
            {
                try
                {
                    var pr = await _modbus.WriteFileAsync1(FileReport, Address, Result);
                    await Task.Delay(1200);
                    if (!pr.IsSuccess)
                    {
                        _notification.ShowError(pr.InnerException.Message);
                    }
                }
                catch (Exception ex)
                {
                    _notification.ShowError(ex.Message);
                }
            }
        }

        /// <summary>
        /// MaxRay is set before the rows are inserted, so WriteRays uses the count reported by the
        /// device even if some channel reads fail.
        /// </summary>
        private async void  AddRays()
        {
            try
            {
                MaxRay = await NumberOfRays();
                await InsertRays(MaxRay);
            }
            catch (Exception ex)
            {
                _notification.ShowError(ex.Message);
            }
        }



        /// <summary>
        /// Produces one byte array per row in row order: 4 bytes for numeric rows and MaxLength
        /// bytes for text rows.
        /// </summary>
        private List<byte[]> PackData()
        {
            List<byte[]> list = new List<byte[]>();
            foreach (ParametersValue Parametr in Parameters)
            {
                if (Parametr.IsDigite)
                {
                    // An empty or non-numeric numeric field is packed as four zero bytes.
                    list.Add(IntToBytes(Parametr.ValueParameter));
                }
                else
                {
                    list.Add(StringToBytes(Parametr.ValueParameter, Parametr.MaxLength));
                }
            }
            return list;
        }

        /// <summary>
        /// Each byte pair becomes one register with the first byte as the high byte: {0x12, 0x34}
        /// gives 0x1234. A trailing odd byte is dropped.
        /// </summary>
        private ushort[] ConvertBytesArrayToUShortArray(byte[] data)
        {
            ushort[] Arr = new ushort[data.Length / 2];
            for (int i = 0; i <= data.Length - 2; i += 2)
            {
                Arr[i / 2] = ConvertToUShort(data[i + 1], data[i]);
            }
            return Arr;
        }
        /// <summary>
        /// Encodes with the system default code page and zero-pads to MaxLenght. Text that encodes
        /// to more bytes than that, or a null string, throws inside the try, and the method returns
        /// an all-zero block; for example, 12 bytes of text into a 10-byte field are written as ten
        /// zeros.
        /// </summary>
        private byte[] StringToBytes(string Data, int MaxLenght)
        {
            try
            {
                byte[] newByte = new byte[MaxLenght];
                var bytes = System.Text.Encoding.Default.GetBytes(Data);
                Array.Copy(bytes, newByte, bytes.Length);
                return newByte;
            }
            catch
            {
                return new byte[MaxLenght];
            }
        }
        /// <summary>
        /// Parses as int first, so "-5" is packed as its two's-complement bytes; values above
        /// int.MaxValue, such as "3000000000", fall through to the uint parse.
        /// </summary>
        private byte[] IntToBytes(string Data)
        {
            int data = -1;
            if (!int.TryParse(Data, out data))
            {
                uint udata;
                if (uint.TryParse(Data, out udata))
                {
                    return BitConverter.GetBytes(udata);
                }
                return new byte[4];
            }
            return BitConverter.GetBytes(data);
        }

        private void UnPackData()
        {

        }

        /// <summary>
        /// The setter raises property-change notification through SetProperty; rows are otherwise
        /// changed in place.
        /// </summary>
        public ObservableCollection<ParametersValue> Parameters { get
            {
                return _Parameters; 
            }
            set
            {
                SetProperty(ref _Parameters, value, nameof(Parameters));
            }
        }

        public DelegateCommand ReadValueCommand
        {
            get
            {
                return _ReadValueCommand;
            }
            set
            {
                SetProperty(ref _ReadValueCommand, value, nameof(ReadValueCommand));
            }
        }

        public DelegateCommand WriteValueCommand
        {
            get
            {
                return _WriteValueCommand;
            }
            set
            {
                SetProperty(ref _WriteValueCommand, value, nameof(WriteValueCommand));
            }
        }

        /// <summary>
        /// StartElement is 1-based: 0 or 1 starts at the first array, and 3 skips two arrays. The
        /// selected arrays are then concatenated.
        /// </summary>
        private byte[] GetDataForWrite(List<byte[]> listOfArrays, int TotalElements, int StartElement = 0)
        {
            if (StartElement <= 0)
            {
                return listOfArrays.Take(TotalElements).SelectMany(array => array).ToArray();
            }
            else
            {
                return listOfArrays.Skip(StartElement-1).Take(TotalElements).SelectMany(array => array).ToArray();
            }
         

        }
        /// <summary>
        /// Little-endian assembly: bytes 01 02 03 04 give 0x04030201.
        /// </summary>
        private uint ConvertToUInt(byte a, byte b, byte c, byte d)
        {
            return (uint)((d << 24) | (c << 16) | (b << 8) | (a));
        }
        /// <summary>
        /// a is the low byte and b the high byte: (0x34, 0x12) gives 0x1234.
        /// </summary>
        private ushort ConvertToUShort(byte a, byte b)
        {
            return (ushort)((b << 8) | (a));
        }
    }
}
