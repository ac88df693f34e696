/*
 * A content control with one bindable IsBusy flag, false by default, for its template or styles to
 * react to.
 */
namespace Telecom.Flowmeter.Design.Controls
{
    public class LoadingIndicator : System.Windows.Controls.ContentControl
    {
        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }
        

        public static readonly System.Windows.DependencyProperty IsBusyProperty =
            System.Windows.DependencyProperty.Register("IsBusy", typeof(bool), typeof(LoadingIndicator), new System.Windows.PropertyMetadata(false));
    }
}
