/*
 * Hosts the splitter settings panel and shows its configuration dialog as a modal window owned by
 * the panel's window. The constructor binds a view model taken from the service locator and
 * handles the view model's configure request. Each request gets a fresh view and view model. The
 * dialog's view model is disposed and the request's callback is run when the window closes. The
 * panel's view model is disposed when the panel unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using Prism.Interactivity.InteractionRequest;
using Telecom.Flowmeter.Modules.Splitter.Components.Settings.Dialogs;

namespace Telecom.Flowmeter.Modules.Splitter.Components.Settings
{
    public partial class SettingsComponentView : UserControl
    {
        private readonly SettingsComponentViewModel _viewModel;

        public SettingsComponentView()
        {
            InitializeComponent();

            // The view model comes from the service locator rather than the constructor, so the
            // container decides whether it is shared or new.
            _viewModel = ServiceLocator.Current.GetInstance<SettingsComponentViewModel>();
            DataContext = _viewModel;

            // The configuration request is shown as a modal window over this view.
            _viewModel.SettingsConfigureDialogRequest.Raised += (s, e) => ShowDialog(e, new SettingsConfigureView(), ServiceLocator.Current.GetInstance<SettingsConfigureViewModel>());

            // Disposing on Unloaded is what detaches the view model from the panel's lifetime.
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

            // Notification and FinishInteraction are set before the window opens, so the dialog
            // can read its context and close itself at once.
            viewModel.Notification = e.Context;
            // Closing through FinishInteraction raises Closed below, which disposes the dialog's
            // view model and runs the callback.
            viewModel.FinishInteraction = window.Close;
            view.DataContext = viewModel;
            window.Closed += (s, a) =>
            {
                (viewModel as IDisposable)?.Dispose();
                e.Callback();
            };
            // ShowDialog blocks until the window closes, so the Closed handler has already run by
            // the time it returns.
            window.ShowDialog();
        }
    }
}
