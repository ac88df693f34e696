/*
 * Cancels keystrokes in text boxes bound to a ParametersValue. Digit parameters accept only
 * digits, and only while the whole text still parses as an unsigned 32-bit number. Other
 * parameters cap the UTF-8 byte length of the text at MaxLength.
 */
using System;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Telecom.Flowmeter.Modules.Reports.Models;
using System.Text;

namespace Telecom.Flowmeter.Modules.Reports.Views
{
    /// <summary>
    /// Interaction logic for SavingSettingsView.xaml
    /// </summary>
    public partial class SavingSettingsView : UserControl
    {
        public SavingSettingsView()
        {
            InitializeComponent();
        }

        private void TextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            TextBox txt = sender as TextBox;
            ParametersValue par = txt.DataContext as ParametersValue;
            if (par != null)
            {
                // Setting Handled drops the keystroke. For example, typing 0 after 4294967295
                // overflows UInt32 and is refused, and a two-byte UTF-8 letter counts as two
                // against MaxLength.
                e.Handled = (par.IsDigite == true) ? (!IsTextAllowed(e.Text) || !IsValid(txt.Text + e.Text)) : (Encoding.UTF8.GetBytes(txt.Text + e.Text).Length > par.MaxLength);
            }
        }

        private static bool IsTextAllowed(string text)
        {
            return Regex.IsMatch(text, "^[0-9]+$");
        }

        private static bool IsValid(string text)
        {
            if (text.Length > 0)
            {
                UInt32 number;

                return (UInt32.TryParse(text, out number));
            }

            return true;
        }
    }
}
