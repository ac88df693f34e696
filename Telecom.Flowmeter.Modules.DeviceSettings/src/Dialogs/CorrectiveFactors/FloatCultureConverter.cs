using System;
using System.Globalization;
using System.Windows.Data;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.CorrectiveFactors
{
    /// <summary>
    /// float کی نمایش/ورود با Culture صحیح.
    /// نمایش: با Culture داده‌شده و قالب پارامتر (پیش‌فرض G7).
    /// ورود: قبول جداساز , و . (تبدیل به جداساز اعشار فرهنگ پیش از پارس).
    /// </summary>
    public class FloatCultureConverter : IValueConverter
    {
        /// <summary>
        /// G7 keeps up to seven significant digits, enough for any float.
        /// </summary>
        private const string DefaultFloatFormat = "G7";

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
                return string.Empty;

            var c = culture ?? CultureInfo.CurrentCulture;
            var format = parameter as string;
            if (string.IsNullOrWhiteSpace(format))
                format = DefaultFloatFormat;

            if (value is float f)
                return f.ToString(format, c);
            if (value is double d)
                return d.ToString(format, c);
            if (value is decimal dec)
                return dec.ToString(format, c);

            // Values of other types fall back to ToString() without applying the culture or the
            // format.
            return value.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var s = value as string;

            if (string.IsNullOrWhiteSpace(s))
                return Binding.DoNothing;

            var c = culture ?? CultureInfo.CurrentCulture;
            s = s.Trim();

            // ورودی: ویرگول → نقطه، یا نقطه → ویرگول (همه فرهنگ‌ها پذیرفته شوند)
            var decimalSep = c.NumberFormat.NumberDecimalSeparator;
            // Under a comma culture, "1.5" becomes "1,5". Cultures with any other separator get no
            // swap, which leaves the invariant parse as the only path for dot input.
            if (decimalSep == ",")
                s = s.Replace(".", ",");
            else if (decimalSep == ".")
                s = s.Replace(",", ".");

            // NumberStyles.Float has no AllowThousands, so after the swap a grouped entry like
            // "1,234.5" under a dot culture becomes "1.234.5" and fails both parses; nothing is
            // written back.
            if (float.TryParse(s, NumberStyles.Float, c, out float result))
                return result;

            // پارس با Invariant به‌عنوان راه دوم
            if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out result))
                return result;

            // DoNothing leaves the source value unchanged instead of writing zero or raising a
            // validation error.
            return Binding.DoNothing;
        }
    }
}
