/*
 * A content control that exposes one bindable IndicatorContext value of type IBusyIndicator, for
 * templates or bindings to read.
 */
using Telecom.Flowmeter.Design.BusyIndicators;

namespace Telecom.Flowmeter.Design.Controls
{
    public class BusyIndicator : System.Windows.Controls.ContentControl
    {
        public static readonly System.Windows.DependencyProperty IndicatorContextProperty =
            System.Windows.DependencyProperty.Register("IndicatorContext", typeof(IBusyIndicator), typeof(BusyIndicator));
        public BusyIndicator()
        {
        }

        public IBusyIndicator IndicatorContext
        {
            // The "as" cast yields null both when nothing is set and when the stored value is not
            // an IBusyIndicator.
            get { return this.GetValue(IndicatorContextProperty) as IBusyIndicator; }
            set { SetValue(IndicatorContextProperty, value); }
        }
    }

}
