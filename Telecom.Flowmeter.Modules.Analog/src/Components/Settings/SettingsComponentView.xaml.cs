/*
 * Code-behind that takes its view model from the service locator and answers the view model's four
 * dialog requests. For each request it resolves that dialog's view model from the locator, puts it
 * in a window with the dialog view and waits until the window closes. The view model is disposed
 * when this view unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using Prism.Interactivity.InteractionRequest;
using Telecom.Flowmeter.Modules.Analog.Components.Settings.Dialogs;
using Telecom.Flowmeter.Modules.Analog.Components.Settings.Notifications;

namespace Telecom.Flowmeter.Modules.Analog.Components.Settings
{
    public partial class SettingsComponentView : UserControl
    {
        private readonly SettingsComponentViewModel _viewModel;

        public SettingsComponentView()
        {
            InitializeComponent();

            _viewModel = ServiceLocator.Current.GetInstance<SettingsComponentViewModel>();
            DataContext = _viewModel;

            // Each request is shown as a modal window over this view.
            _viewModel.UartConfigureDialogRequest.Raised += (s, e) => ShowDialog(e, new UartConfigureView(), ServiceLocator.Current.GetInstance<UartConfigureViewModel>());
            _viewModel.SlaveConfigureDialogRequest.Raised += (s, e) => ShowDialog(e, new SlaveConfigureView(), ServiceLocator.Current.GetInstance<SlaveConfigureViewModel>());
            _viewModel.CalibrationDialogRequest.Raised += (s, e) => ShowDialog(e, new CalibrationView(), ServiceLocator.Current.GetInstance<CalibrationViewModel>());
            _viewModel.ChangePasswordDialogRequest.Raised += (s, e) => ShowDialog(e, new ChangePasswordView(), ServiceLocator.Current.GetInstance<ChangePasswordViewModel>());

            // The view model is kept only while the view is loaded; Unloaded disposes it.
            Unloaded += (s, e) => _viewModel.Dispose();
        }

        private void ShowDialog(InteractionRequestedEventArgs e, FrameworkElement view, IInteractionRequestAware viewModel)
        {
            var window = new Window
            {
                Title = e.Context.Title,
                Content = view,
                SizeToContent = SizeToContent.WidthAndHeight,
                WindowStartupLocation = WindowStartupLocation.CenterOwner,
                Owner = Window.GetWindow(this)
            };

            // The dialog view model receives the request's context, and it can close the window
            // itself by calling FinishInteraction.
            viewModel.Notification = e.Context;
            viewModel.FinishInteraction = window.Close;
            view.DataContext = viewModel;
            // This runs on every close, whether it comes from FinishInteraction or from the
            // window's own close button. The dialog view model is disposed if it is IDisposable,
            // and then the requester's callback runs.
            window.Closed += (s, a) =>
            {
                (viewModel as IDisposable)?.Dispose();
                e.Callback();
            };
            // The window is modal, so this returns only after it has closed, by which time the
            // Closed handler and the callback have run.
            window.ShowDialog();
        }
    }
}
