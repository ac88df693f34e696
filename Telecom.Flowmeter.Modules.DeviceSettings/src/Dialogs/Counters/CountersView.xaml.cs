using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.Counters
{
    /// <summary>
    /// Логика взаимодействия для CountersView.xaml
    /// </summary>
    public partial class CountersView : TabItem
    {
        #region Constructors

        /// <summary>
        /// Создает экземпляр визуального представления типа
        /// <see cref="CountersView"/>.
        /// </summary>
        public CountersView() => InitializeComponent();

        #endregion
    }
}
