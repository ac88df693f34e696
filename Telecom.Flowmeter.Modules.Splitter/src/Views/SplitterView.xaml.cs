/*
 * Code-behind with no logic of its own: the constructor only builds the layout declared in the
 * matching XAML.
 */
using System.Windows
  ;
using System.Windows.Controls;

namespace Telecom.Flowmeter.Modules.Splitter.Views
{
    /// <summary>
    /// Логика взаимодействия для SplitterView.xaml
    /// </summary>
    public partial class SplitterView : UserControl
    {
        public SplitterView()
        {
            InitializeComponent();
        }
    }
}
