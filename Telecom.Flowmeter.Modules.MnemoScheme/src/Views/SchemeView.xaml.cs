/*
 * Code-behind that shows the scheme view model matching the device type of the current
 * SchemeViewModel. On each DataContext change it disposes and clears the model being shown, then
 * resolves a new one from the Unity container. Unloading the view also disposes and clears the
 * model.
 */
using System;
using System.Windows.Controls;
using CommonServiceLocator;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Modules.MnemoScheme.ViewModels;
using Unity;

namespace Telecom.Flowmeter.Modules.MnemoScheme.Views
{
    public partial class SchemeView : UserControl
    {
        public SchemeView()
        {
            InitializeComponent();
            DataContextChanged += (sender, e) => ShowScheme();
            Unloaded += (sender, e) => CloseScheme();
        }

        /// <summary>
        /// The scheme view models are not registered: the one for the connected device model is
        /// built here from the container and disposed when the view unloads.
        /// </summary>
        private void ShowScheme()
        {
            // Runs first so the previous model is disposed even when the new DataContext is not a
            // SchemeViewModel, or its device type has no case; in both cases the content stays
            // empty.
            CloseScheme();
            if (DataContext is SchemeViewModel scheme)
            {
                var container = ServiceLocator.Current.GetInstance<IUnityContainer>();
                switch (scheme.DeviceType)
                {
                    case DeviceTypeEnum.RENTERA100:
                        SchemeContent.Content = container.Resolve<SchemeRENTERA100ViewModel>();
                        break;
                    case DeviceTypeEnum.RENTERA600:
                        SchemeContent.Content = container.Resolve<SchemeRENTERA600ViewModel>();
                        break;
                    case DeviceTypeEnum.RENTERA700:
                        // RENTERA700 picks its view model by IsCross; the object cast gives both
                        // branches of the conditional a common type.
                        SchemeContent.Content = scheme.IsCross
                            ? (object)container.Resolve<SchemeRENTERA700CrossViewModel>()
                            : container.Resolve<SchemeRENTERA700ViewModel>();
                        break;
                    case DeviceTypeEnum.UZS_1M:
                        SchemeContent.Content = container.Resolve<SchemeUZS1MViewModel>();
                        break;
                    case DeviceTypeEnum.RuMASS_S50:
                        SchemeContent.Content = container.Resolve<SchemeRuMassViewModel>();
                        break;
                }
            }
        }

        private void CloseScheme()
        {
            (SchemeContent.Content as IDisposable)?.Dispose();
            // Clearing the content keeps a later call from disposing the same model a second time.
            SchemeContent.Content = null;
        }
    }
}
