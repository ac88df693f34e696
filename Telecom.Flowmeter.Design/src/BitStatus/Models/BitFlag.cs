using Prism.Mvvm;
using Telecom.Flowmeter.Design.BitStatus.Enums;
using Telecom.Flowmeter.Design.Enums;

namespace Telecom.Flowmeter.Design.BitStatus.Models
{
    /// <summary>
    /// One event bit of a device status word, marked when a decoded status has it set.
    /// </summary>
    public class BitFlag : BindableBase
    {
        private bool _IsMarked;
        private DisplayMode _DisplayMode;

        public BitFlag(string title, ulong bitMask, string tagName, BitGroup group, EventTypeEnum eventType)
        {
            Title = title;
            BitMask = bitMask;
            TagName = tagName;
            Group = group;
            EventType = eventType;
            // The mask holds one bit, so its position is the number of trailing zeros: mask 8 is
            // position 3.
            while (bitMask > 1 && (bitMask & 1) == 0)
            {
                bitMask >>= 1;
                BitPosition++;
            }
        }

        public string Title { get; }
        public string TagName { get; }
        public BitGroup Group { get; }
        public EventTypeEnum EventType { get; }
        public ulong BitMask { get; }
        public int BitPosition { get; }

        public bool IsMarked
        {
            get => _IsMarked;
            private set
            {
                if (SetProperty(ref _IsMarked, value))
                    RaisePropertyChanged(nameof(IsVisible));
            }
        }

        /// <summary>
        /// A bit of an only-detected group is hidden while it is not marked.
        /// </summary>
        public bool IsVisible => IsMarked || !(Group is OnlyDetectedBitGroup);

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
                    case DisplayMode.TagNameDetailed: return $"({BitPosition:00}) {TagName}";
                    default: return null;
                }
            }
        }

        /// <summary>
        /// Marks the flag when every bit of its mask is set in the status word.
        /// </summary>
        public void SetBitByValue(ulong status) => IsMarked = (status & BitMask) == BitMask;
    }
}
