/*
 * A date picker control whose template must provide a Calendar named PART_Calendar. Value holds
 * the chosen date, IsDropDownOpen says whether the drop-down is shown, and Minimum and Maximum
 * hold optional bounds. After the template is applied, the calendar's events close the drop-down
 * when a date is picked or the pointer leaves it.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Calendar = System.Windows.Controls.Calendar;

namespace Telecom.Flowmeter.Design.Controls
{
    [TemplatePart(Name = "PART_Calendar", Type = typeof(Calendar))]
    public class DatePicker : Control
    {
        /// <summary>
        /// The default DateTime.Now is read once, when the property is registered, so every picker
        /// with no set Value shares that same moment. Both Value and IsDropDownOpen bind two-way by
        /// default, so changes made here flow back to the bound source.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
          DependencyProperty.Register("Value", typeof(DateTime), typeof(DatePicker), new FrameworkPropertyMetadata(DateTime.Now,
              FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register("IsDropDownOpen", typeof(bool), typeof(DatePicker),
                    new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        private Calendar _partCalendar;
        /// <summary>
        /// Each call adds the two handlers again without removing earlier ones, so the calendar
        /// must exist by the time the template is applied.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The calendar is looked up only once; later template passes reuse the instance
            // already cached.
            if (_partCalendar == null)
            {
                _partCalendar = GetTemplateChild("PART_Calendar") as Calendar;
            }

            _partCalendar.SelectedDatesChanged += PartCalendar_SelectedDatesChanged;
            _partCalendar.MouseLeave += PartCalendar_MouseLeave;
            
        }

        private void PartCalendar_MouseLeave(object sender, MouseEventArgs e)
        {
            // Closing only when the drop-down is open avoids writing the same false value back
            // through the two-way binding.
            if (IsDropDownOpen)
            {
                IsDropDownOpen = false;
            }
        }

        /// <summary>
        /// The drop-down closes as soon as the calendar selection changes, so one click both picks
        /// a date and hides the calendar.
        /// </summary>
        private void PartCalendar_SelectedDatesChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsDropDownOpen)
            {
                IsDropDownOpen = false;
            }
        }


        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register("Minimum", typeof(DateTime?), typeof(DatePicker), new FrameworkPropertyMetadata(null));


        /// <summary>
        /// Null means no lower bound; the "as" cast also gives null if the stored value is not a
        /// DateTime.
        /// </summary>
        public DateTime? Minimum
        {
            get { return this.GetValue(MinimumProperty) as DateTime?; }
            set { SetValue(MinimumProperty, value); }
        }

        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register("Maximum", typeof(DateTime?), typeof(DatePicker), new FrameworkPropertyMetadata(null));

        public DateTime? Maximum
        {
            get { return this.GetValue(MaximumProperty) as DateTime?; }
            set { SetValue(MaximumProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        public DateTime Value
        {
            get { return (DateTime)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
