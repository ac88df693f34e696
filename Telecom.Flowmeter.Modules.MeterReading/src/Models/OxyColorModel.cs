/*
 * Bindable colour entry for a numbered plot series. It starts from a hex colour string and can be
 * changed through the system colour dialog. The command passes the model itself to the static
 * handler, which replaces Brush when the user confirms, so bindings pick up the new colour.
 */
using Prism.Commands;
using Prism.Mvvm;
using System.Windows.Forms;
using System.Windows.Media;

namespace Telecom.Flowmeter.Modules.MeterReading.Models
{
    class OxyColorModel : BindableBase
    {
        private int _Index;
        private string _Name;
        private SolidColorBrush _Brush;
        private DelegateCommand<OxyColorModel> _SpecifyColorCommand;
        public OxyColorModel(int index, string colorHex)
        {
            Index = index;
            Name = $"График {Index}";
            // ColorConverter throws if colorHex is not a colour string it recognises.
            Color color = (Color)ColorConverter.ConvertFromString(colorHex);
            Brush = new SolidColorBrush(color);
            SpecifyColorCommand = new DelegateCommand<OxyColorModel>(SpecifyColorExecute);
        }

        /// <summary>
        /// model must be non-null, so the view has to pass this instance as the command parameter.
        /// Cancelling the dialog leaves Brush unchanged.
        /// </summary>
        public static void SpecifyColorExecute(OxyColorModel model)
        {
            ColorDialog dialog = new ColorDialog();
            dialog.FullOpen = true;
            // Only R, G and B seed the dialog, so the current alpha is not carried in.
            dialog.Color = System.Drawing.Color.FromArgb(model.Brush.Color.R, model.Brush.Color.G, model.Brush.Color.B);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                model.Brush = new SolidColorBrush(Color.FromArgb(dialog.Color.A, dialog.Color.R, dialog.Color.G, dialog.Color.B));
            }
        }

        public DelegateCommand<OxyColorModel> SpecifyColorCommand
        {
            get => _SpecifyColorCommand;
            set => SetProperty(ref _SpecifyColorCommand, value);
        }

        public int Index
        {
            get => _Index;
            set => SetProperty(ref _Index, value);
        }

        public string Name
        {
            get => _Name;
            set => SetProperty(ref _Name, value);
        }

        public SolidColorBrush Brush
        {
            get => _Brush;
            set => SetProperty(ref _Brush, value);
        }
    }
}
