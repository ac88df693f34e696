/*
 * Holds one diagnostic session of a device as a bindable model, with each property stored through
 * the inherited SetProperty. The time properties keep Duration in step: setting BeginTime or
 * EndTime recomputes Duration as EndTime minus BeginTime whenever EndTime has a value, so the two
 * can be assigned in either order. DisplayResult turns the Result enum into a localized text from
 * the resources.
 */
using System;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Properties;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    // Сеанс диагностики
    public class DiagnosticSessionModel : BaseModel
    {
        private DeviceModel _Device;
        private DateTime _Created;
        private DateTime _BeginTime;
        private DateTime? _EndTime;
        /// <summary>
        /// Duration is a stored field rather than computed on read, so it can also be set directly,
        /// but either time setter overwrites it whenever EndTime is present.
        /// </summary>
        private TimeSpan? _Duration;
        /// <summary>
        /// The id and the Device reference are separate fields, and setting one does not update the
        /// other.
        /// </summary>
        private int _DeviceId;
        private string _Name;
        private string _Description;
        private DiagnosticSessionResultEnum _Result;

        /// <summary>
        /// Путь файла для загрузки в кэш
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// Результат
        /// </summary>
        public DiagnosticSessionResultEnum Result
        {
            get { return _Result; }
            set { SetProperty(ref _Result, value); }
        }

        /// <summary>
        /// Ид Прибора
        /// </summary>
        public int DeviceId
        {
            get { return _DeviceId; }
            set { SetProperty(ref _DeviceId, value); }
        }

        /// <summary>
        /// Прибор
        /// </summary>
        public DeviceModel Device
        {
            get { return _Device; }
            set { SetProperty(ref _Device, value); }
        }

        /// <summary>
        /// Продолжительность
        /// </summary>
        public TimeSpan? Duration
        {
            get { return _Duration; }
            set { SetProperty(ref _Duration, value); }
        }

        /// <summary>
        /// Дата создания
        /// </summary>
        public DateTime Created
        {
            get { return _Created; }
            set { SetProperty(ref _Created, value); }
        }

        /// <summary>
        /// Время начала диагноститки
        /// </summary>
        public DateTime BeginTime
        {
            get { return _BeginTime; }
            set
            {
                SetProperty(ref _BeginTime, value);

                // Duration is recomputed here too, so assigning BeginTime after EndTime still
                // gives the right span; with EndTime unset the subtraction is skipped. Example:
                // with EndTime 10:45 already set, setting BeginTime to 10:00 gives Duration 00:45.
                if (EndTime != null)
                    Duration = EndTime.Value.Subtract(BeginTime);
            }
        }

        /// <summary>
        /// Время окончания диагностики
        /// </summary>
        public DateTime? EndTime
        {
            get { return _EndTime; }
            set
            {
                SetProperty(ref _EndTime, value);

                // The span uses whatever BeginTime holds, so BeginTime should be set first or be
                // set again later; otherwise the span is measured from DateTime's default value.
                // Example: with BeginTime 09:30, setting EndTime to 11:00 gives 01:30.
                if (EndTime != null)
                    Duration = EndTime.Value.Subtract(BeginTime);
            }
        }

        /// <summary>
        /// Название
        /// </summary>
        public string Name
        {
            get { return _Name; }
            set { SetProperty(ref _Name, value); }
        }

        /// <summary>
        /// Описание
        /// </summary>
        public string Description
        {
            get { return _Description; }
            set { SetProperty(ref _Description, value); }
        }

        /// <summary>
        /// Отображаемый результат
        /// </summary>
        public string DisplayResult
        {
            get
            {
                // Only the four listed results map to text, and any other value of Result makes
                // the getter throw FormatException, so a new enum member needs its own case here.
                switch (Result)
                {
                    case DiagnosticSessionResultEnum.Complete:
                        return Resources.Completed;
                    case DiagnosticSessionResultEnum.Progress:
                        return Resources.InProcess;
                    case DiagnosticSessionResultEnum.Canceled:
                        return Resources.Canceled;
                    case DiagnosticSessionResultEnum.Aborted:
                        return Resources.Aborted;
                    default:
                        throw new FormatException();
                }
            }
        }
    }
}
