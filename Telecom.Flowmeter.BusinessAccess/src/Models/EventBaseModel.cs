/*
 * Base for named event models whose shown text depends on a display mode. Name and Description are
 * stored values, and DisplayText picks one of them according to DisplayMode.
 */
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;

namespace Telecom.Flowmeter.BusinessAccess.Models
{
    // Базовая модель событий
    public class EventBaseModel : BaseModel
    {
        private string _Name;
        private string _Description;
        private EventDisplayModeEnum _DisplayMode;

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
        /// Формат отображения
        /// </summary>
        public EventDisplayModeEnum DisplayMode
        {
            get { return _DisplayMode; }
            set
            {
                // DisplayText is computed, so its change notification is raised here only when
                // SetProperty reports that the mode changed. Subclasses that override DisplayText
                // get this notification through this setter as well.
                if (SetProperty(ref _DisplayMode, value))
                    RaisePropertyChanged("DisplayText");
            }
        }

        /// <summary>
        /// Отображаемое значение
        /// </summary>
        public virtual string DisplayText
        {
            get
            {
                // Any mode other than the two handled returns null, so a bound view shows no text
                // for it.
                switch (DisplayMode)
                {
                    case EventDisplayModeEnum.Messages:
                        return Description;
                    case EventDisplayModeEnum.ErrorCodes:
                        return Name;
                    default:
                        return null;
                }
            }
        }
    }
}
