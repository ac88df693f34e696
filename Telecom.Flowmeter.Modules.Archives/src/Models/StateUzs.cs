/*
 * Models one bit field of a status word for data binding. It keeps a mask, an expected value and
 * display texts, and SetBitByValue tests a status word against them to set IsMarked. Changes to
 * IsMarked and DisplayMode raise notifications for the dependent IsVisible and DisplayText through
 * Prism's BindableBase.
 */
using Prism.Mvvm;
using System.Diagnostics;
using Telecom.Flowmeter.Design.BitStatus.Enums;
using Telecom.Flowmeter.Design.BitStatus.Models;
using Telecom.Flowmeter.Design.Enums;

namespace Telecom.Flowmeter.Modules.Archives.Models
{
    [DebuggerDisplay("BitMask = {BitMask}, IsSet = {IsMarked}, Group = {Group.GroupName}, Title = {Title}")]
    public class StateUzs : BindableBase
    {
        public string TagName { get; }
        public string Title { get; }
        public BitGroup Group { get; }
        public EventTypeEnum EventType { get; }

        public StateUzs(string title, ulong bitMask, ulong value, string tagName = "", BitGroup group = null, EventTypeEnum eventType = EventTypeEnum.Debug)
        {
            EventType = eventType;
            Title = title;
            BitMask = bitMask;
            var position = 0;
            // Counts the mask's trailing zero bits: mask 0x18 (binary 11000) gives BitPosition 3,
            // and mask 0 leaves it at 0.
            for (var m = bitMask; m != 0 && (m & 1) == 0; m >>= 1)
                position++;
            BitPosition = position;
            TagName = tagName;
            Group = group;
            Value = value;
        }

        /// <summary>
        /// Matches only when the masked bits equal Value exactly. Mask 0x6 with Value 0x4 marks
        /// status 0x4 or 0x5 but not 0x6, and a Value with bits outside the mask never matches.
        /// </summary>
        public void SetBitByValue(ulong status) => IsMarked = (status & BitMask) == Value;

        #region Properties

        public int BitPosition { get; }

        public ulong BitMask { get; }
        private ulong Value { get; }

        private bool _IsMarked;
        public bool IsMarked
        {
            get => _IsMarked;
            private set
            {
                // SetProperty returns false for an unchanged value, so IsVisible is re-announced
                // only on a real change.
                if (SetProperty(ref _IsMarked, value))
                    RaisePropertyChanged(nameof(IsVisible));
            }
        }
        public bool IsVisible
        {
            get
            {
                // Hidden only when unmarked in an OnlyDetectedBitGroup; a null Group stays
                // visible.
                if (!IsMarked && Group is OnlyDetectedBitGroup)
                    return false;
                return true;
            }
        }

        private DisplayMode _DisplayMode;
        public DisplayMode DisplayMode
        {
            get => _DisplayMode;
            set
            {
                if (SetProperty(ref _DisplayMode, value))
                    RaisePropertyChanged(nameof(DisplayText));
            }
        }


        public string DisplayText
        {
            get
            {
                switch (DisplayMode)
                {
                    case DisplayMode.Title: return Title;
                    // Pads the position to two digits, as in "(03) ", before the tag name; any
                    // other mode yields null.
                    case DisplayMode.TagNameDetailed: return $"({BitPosition:00}) {TagName}";
                    default: return null;
                }
            }
        }
        #endregion
    }
}
