using System.Windows.Controls;

namespace Telecom.Flowmeter.Design.Controls
{
    /// <summary>
    /// Time field placed by the counters dialog; its look comes from the theme.
    /// </summary>
    public class TimePicker : Control
    {
    }
}
