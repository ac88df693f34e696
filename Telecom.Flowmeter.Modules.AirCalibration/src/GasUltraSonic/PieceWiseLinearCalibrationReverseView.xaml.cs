/*
 * Rewrites numeric input in this view's text boxes for the ru-RU culture, where ',' is the decimal
 * separator. Pasted clipboard text and committed grid cell edits have '.' (and, in cells, '/')
 * turned into ',', are parsed as a number and are written back in current-culture format, or
 * cleared when parsing fails.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Telecom.Flowmeter.Modules.AirCalibration.GasUltraSonic
{
    /// <summary>
    /// Interaction logic for PieceWiseLinearCalibrationReverseView.xaml
    /// </summary>
    public partial class PieceWiseLinearCalibrationReverseView : UserControl
    {
        public PieceWiseLinearCalibrationReverseView()
        {
            InitializeComponent();
        }
        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                var text = Clipboard.GetData(DataFormats.UnicodeText) as string;
                // The exact type check skips TextBox subclasses; outside ru-RU the event stays
                // unhandled, so the default paste runs.
                if (text != null && e.OriginalSource.GetType() == typeof(TextBox) && CultureInfo.CurrentCulture.Name == "ru-RU")
                {
                    TextBox textbox = (TextBox)e.OriginalSource;
                    text = text.Replace('.', ',');
                    // The result replaces the whole box content rather than inserting at the
                    // caret, so pasting "1.5" yields "1,5".
                    textbox.Text = double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var newNumber) ? newNumber.ToString() : "";
                    e.Handled = true;
                }
            }
        }

        private void dataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditingElement.GetType() == typeof(TextBox) && CultureInfo.CurrentCulture.Name == "ru-RU")
            {
                TextBox textbox = (TextBox)e.EditingElement;
                string text = textbox.Text.Replace('.', ',').Replace('/', ',');
                // Runs before the binding commits the edit: "2/5" becomes "2,5", which parses to
                // 2.5.
                textbox.Text = double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out var newNumber) ? newNumber.ToString() : "";
            }
        }
    }
}
