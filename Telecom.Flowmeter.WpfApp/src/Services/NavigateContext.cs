/*
 * Holds one group of navigation entries for binding: a filtered view showing only enabled entries,
 * the selected entry, and a checked flag. Choosing an entry through SelectedItem or ActiveCommand
 * invokes the redirect action given at construction. OnNavigated and Update instead change the
 * selection by writing the field and raising the change notice themselves, so they start no new
 * navigation.
 */
using Prism.Commands;
using Prism.Mvvm;
using NLog;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Telecom.Flowmeter.WpfApp.Models;

namespace Telecom.Flowmeter.WpfApp.Services
{
    public class NavigateContext : BindableBase
    {

        private bool _IsChecked;
        private Visibility _Visible;
        private NavigateModel _SelectedItem;
        private ICollectionView _ItemsView;
        private readonly Action<NavigateModel> _redirectAction;

        private DelegateCommand<NavigateModel> _ActiveCommand;
        private readonly ILogger _logger;

        public NavigateContext(Action<NavigateModel> redirectAction, IEnumerable<NavigateModel> items, ILogger logger)
        {
            _logger = logger;
            _redirectAction = redirectAction;
            Items = items;
            ActiveCommand = new DelegateCommand<NavigateModel>(redirectAction);

            if (Items != null)
            {
                ItemsView = CollectionViewSource.GetDefaultView(Items);
                // GetDefaultView returns the shared default view of this collection, so the filter
                // applies wherever that view is bound; entries whose IsEnabled is false are
                // hidden.
                ItemsView.Filter = e => ((NavigateModel)e).IsEnabled;
            }

        }

        public DelegateCommand<NavigateModel> ActiveCommand
        {
            get { return _ActiveCommand; }
            set { SetProperty(ref _ActiveCommand, value); }
        }
        /// <summary>
        /// True when any entry is enabled; an empty group gives false.
        /// </summary>
        public bool IsEnabled => Items.Any(e => e.IsEnabled);
        public bool IsChecked
        {
            get { return _IsChecked; }
            set { SetProperty(ref _IsChecked, value); }
        }
        public Visibility Visible
        {
            get { return _Visible; }
            set { SetProperty(ref _Visible, value); }
        }
        public ICollectionView ItemsView
        {
            get { return _ItemsView; }
            set { SetProperty(ref _ItemsView, value); }
        }
        public IEnumerable<NavigateModel> Items { get; set; }
        public NavigateModel SelectedItem
        {
            get => _SelectedItem;
            set
            {
                SetProperty(ref _SelectedItem, value);
                OnSelectedItem(SelectedItem);
            }
        }

        private void OnSelectedItem(NavigateModel selectedItem)
        {
            if (selectedItem == null)
                return;

            _redirectAction.Invoke(selectedItem);
        }

        internal void OnNavigated(string uri)
        {
            // Entries are matched by comparing ViewName with the whole navigated URI string.
            var item = Items.FirstOrDefault(e => e.ViewName == uri);

            if (item is not null)
            {
                if (SelectedItem != item)
                {
                    _SelectedItem = item;
                    RaisePropertyChanged(nameof(SelectedItem));
                }
                // The group stays checked while one of its entries is the current view, and
                // navigating to a view outside it unchecks it.
                IsChecked = true;
            }
            else if (IsChecked)
            {
                IsChecked = false;
            }
        }

        internal void Update(Func<NavigateModel, bool> func)
        {
            foreach (var item in Items)
                item.Update(func);

            // After permissions change, selection moves to the first enabled entry, or to null
            // when none is enabled.
            if (Items.Count() > 0)
            {
                var newItem = Items.FirstOrDefault(e => e.IsEnabled);
                if (newItem != _SelectedItem)
                {
                    _SelectedItem = newItem;
                    RaisePropertyChanged(nameof(SelectedItem));
                }
            }
            ItemsView.Refresh();
        }
    }
}
