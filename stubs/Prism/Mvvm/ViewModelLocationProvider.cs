// Stand-in for Prism (not served): Prism.Mvvm.ViewModelLocationProvider, finds and builds the view model of a view.
using System;
using System.Collections.Generic;

namespace Prism.Mvvm
{
    public static class ViewModelLocationProvider
    {
        private static readonly Dictionary<string, Func<object>> _factories = new Dictionary<string, Func<object>>();
        private static readonly Dictionary<string, Type> _typeFactories = new Dictionary<string, Type>();
        private static Func<Type, object> _defaultViewModelFactory = Activator.CreateInstance;

        /// <summary>The view's view model comes from <paramref name="factory"/>; a null result leaves the view as it is.</summary>
        public static void Register<T>(Func<object> factory) => _factories[typeof(T).ToString()] = factory;

        /// <summary>The view's view model is a <typeparamref name="VM"/> built by the container.</summary>
        public static void Register<T, VM>() => _typeFactories[typeof(T).ToString()] = typeof(VM);

        /// <summary>Set by PrismApplication so that view models are built by the container.</summary>
        internal static void SetDefaultViewModelFactory(Func<Type, object> factory) => _defaultViewModelFactory = factory;

        /// <summary>
        /// Builds the view model of <paramref name="view"/> and hands it to <paramref name="setDataContextCallback"/>:
        /// a registered factory first, then a registered type, then the naming convention
        /// (X.Views.FooView → X.ViewModels.FooViewModel in the view's assembly).
        /// </summary>
        public static void AutoWireViewModelChanged(object view, Action<object, object> setDataContextCallback)
        {
            var viewType = view.GetType();
            object viewModel;
            if (_factories.TryGetValue(viewType.ToString(), out var factory))
            {
                viewModel = factory();
            }
            else
            {
                if (!_typeFactories.TryGetValue(viewType.ToString(), out var viewModelType))
                    viewModelType = ConventionViewModelType(viewType);
                if (viewModelType == null) return;
                viewModel = _defaultViewModelFactory(viewModelType);
            }
            if (viewModel != null)
                setDataContextCallback(view, viewModel);
        }

        private static Type ConventionViewModelType(Type viewType)
        {
            var name = viewType.FullName.Replace(".Views.", ".ViewModels.");
            name += name.EndsWith("View") ? "Model" : "ViewModel";
            return viewType.Assembly.GetType(name);
        }
    }
}
