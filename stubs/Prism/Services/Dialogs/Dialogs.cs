// Stand-in for Prism (not served): Prism.Services.Dialogs, dialogs shown by name in a window, with parameters in and a result out.
using System;
using System.Windows;
using System.Windows.Data;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;

namespace Prism.Services.Dialogs
{
    public enum ButtonResult
    {
        /// <summary>The dialog window was closed without a result.</summary>
        None = 0,
        Abort,
        Cancel,
        OK
    }

    public interface IDialogParameters
    {
        void Add(string key, object value);

        bool ContainsKey(string key);

        T GetValue<T>(string key);
    }

    public class DialogParameters : ParametersBase, IDialogParameters
    {
    }

    public interface IDialogResult
    {
        IDialogParameters Parameters { get; }

        ButtonResult Result { get; }
    }

    public class DialogResult : IDialogResult
    {
        public DialogResult() : this(ButtonResult.None)
        {
        }

        public DialogResult(ButtonResult result) : this(result, new DialogParameters())
        {
        }

        public DialogResult(ButtonResult result, IDialogParameters parameters)
        {
            Result = result;
            Parameters = parameters;
        }

        public IDialogParameters Parameters { get; }

        public ButtonResult Result { get; }
    }

    /// <summary>The view model of a dialog.</summary>
    public interface IDialogAware
    {
        string Title { get; }

        /// <summary>Raised by the view model to close its dialog with a result.</summary>
        event Action<IDialogResult> RequestClose;

        bool CanCloseDialog();

        void OnDialogClosed();

        void OnDialogOpened(IDialogParameters parameters);
    }

    public interface IDialogService
    {
        /// <summary>Shows the dialog registered under <paramref name="name"/> and returns at once.</summary>
        void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback);

        /// <summary>Shows the dialog registered under <paramref name="name"/> and returns when it is closed.</summary>
        void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback);
    }

    public class DialogService : IDialogService
    {
        private readonly IContainerProvider _container;

        public DialogService(IContainerProvider container)
        {
            _container = container;
        }

        public void Show(string name, IDialogParameters parameters, Action<IDialogResult> callback)
            => CreateWindow(name, parameters, callback).Show();

        public void ShowDialog(string name, IDialogParameters parameters, Action<IDialogResult> callback)
            => CreateWindow(name, parameters, callback).ShowDialog();

        /// <summary>
        /// Builds the registered view and its view model, hands the view model the parameters and
        /// puts the view in a window whose title follows the view model's Title. The window closes
        /// when the view model raises RequestClose and it agrees in CanCloseDialog; then
        /// OnDialogClosed runs and the callback gets the result (None when the window was closed
        /// without one).
        /// </summary>
        private Window CreateWindow(string name, IDialogParameters parameters, Action<IDialogResult> callback)
        {
            var view = (FrameworkElement)_container.Resolve(typeof(object), name);
            if (view.DataContext == null)
                ViewModelLocationProvider.AutoWireViewModelChanged(view, ViewModelLocator.Bind);
            if (!(view.DataContext is IDialogAware viewModel))
                throw new InvalidOperationException($"The view model of dialog '{name}' does not implement IDialogAware.");

            var window = new Window
            {
                Content = view,
                DataContext = viewModel,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                WindowStartupLocation = WindowStartupLocation.CenterOwner
            };
            window.SetBinding(Window.TitleProperty, new Binding(nameof(IDialogAware.Title)));
            var owner = Application.Current?.MainWindow;
            if (owner != null && owner != window && owner.IsLoaded)
                window.Owner = owner;

            IDialogResult result = null;
            Action<IDialogResult> requestClose = r =>
            {
                result = r;
                window.Close();
            };
            viewModel.RequestClose += requestClose;
            window.Closing += (s, e) => e.Cancel = !viewModel.CanCloseDialog();
            window.Closed += (s, e) =>
            {
                viewModel.RequestClose -= requestClose;
                viewModel.OnDialogClosed();
                callback?.Invoke(result ?? new DialogResult());
                window.Content = null;
                window.DataContext = null;
            };

            viewModel.OnDialogOpened(parameters ?? new DialogParameters());
            return window;
        }
    }
}
