/*
 * Describes one navigation entry: the view to open with its parameters, a title, three bitmaps
 * taken from application resources, and optional allow and deny lists for users, connection type,
 * device group and device type. Update runs a caller-supplied predicate over the entry and stores
 * the answer in IsEnabled, which NavigateContext uses to filter its list.
 */
using Prism.Mvvm;
using Prism.Regions;
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using Telecom.Flowmeter.BusinessAccess.Enums;

namespace Telecom.Flowmeter.WpfApp.Models
{
    public class NavigateModel : BindableBase
    {
        public NavigateModel(string title, string viewName, string staticImage, string activeImage, string inActiveImage, UsersEnum[] allowUsers=null, UsersEnum[] denyUsers = null, ConnectionTypeEnum[] allowConnectionType = null, DeviceGroupEnum[] allowDeviceGroup = null, DeviceTypeEnum[]? allowDeviceType = null, NavigationParameters parameters = null)
        {
            Parameters = parameters;
            ViewName = viewName;
            Title = title;
            // Each image argument is a resource key; a null key skips the lookup, and a key that
            // is missing or does not hold a BitmapImage leaves the property null.
            if (activeImage != null)
            {
                ActiveImage = Application.Current.Resources[activeImage] as BitmapImage;
            }
            if (inActiveImage != null)
            {
                InActiveImage = Application.Current.Resources[inActiveImage] as BitmapImage;
            }
            if (staticImage != null)
            {
                StaticImage = Application.Current.Resources[staticImage] as BitmapImage;
            }
            AllowUsers = allowUsers;
            DenyUsers = denyUsers;
            AllowDeviceGroup = allowDeviceGroup;
            AllowConnectionType = allowConnectionType;
            AllowDeviceType = allowDeviceType;
        }

        public NavigationParameters Parameters { get; }

        public DeviceTypeEnum[]? AllowDeviceType { get; }
        public DeviceGroupEnum[] AllowDeviceGroup { get; }
        public ConnectionTypeEnum[] AllowConnectionType { get; }
        public UsersEnum[] AllowUsers { get; }

        public UsersEnum[] DenyUsers { get; }

        /// <summary>
        /// Set only by Update, so it stays false until Update first runs.
        /// </summary>
        public bool IsEnabled { get; private set; }
        public string Title { get; }
        /// <summary>
        /// Settable so the event log entry can be switched between its two views after
        /// construction.
        /// </summary>
        public string ViewName { get; set; }
        public BitmapImage ActiveImage { get; internal set; }

        public BitmapImage InActiveImage { get; internal set; }

        public BitmapImage StaticImage { get; internal set; }

        internal void Update(Func<NavigateModel, bool> func)
        {
            IsEnabled = func(this);
        }
    }
}
