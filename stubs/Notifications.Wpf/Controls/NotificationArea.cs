// Stand-in for Notifications.Wpf (not served): the list in a window where notifications appear,
// found by its Name, placed in the corner its Position names; each message leaves after its time.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Notifications.Wpf.Controls
{
    public enum NotificationPosition
    {
        TopLeft = 0,
        TopRight = 1,
        BottomLeft = 2,
        BottomRight = 3
    }

    public class NotificationArea : ItemsControl
    {
        public static readonly DependencyProperty PositionProperty = DependencyProperty.Register(
            nameof(Position), typeof(NotificationPosition), typeof(NotificationArea),
            new PropertyMetadata(NotificationPosition.BottomRight, (d, e) => ((NotificationArea)d).Place()));

        /// <summary>Loaded areas by name.</summary>
        private static readonly Dictionary<string, NotificationArea> Areas = new Dictionary<string, NotificationArea>();

        public NotificationArea()
        {
            Place();
            Loaded += (s, e) => Areas[Name ?? string.Empty] = this;
            Unloaded += (s, e) =>
            {
                if (Areas.TryGetValue(Name ?? string.Empty, out var area) && area == this)
                    Areas.Remove(Name ?? string.Empty);
            };
        }

        public NotificationPosition Position
        {
            get => (NotificationPosition)GetValue(PositionProperty);
            set => SetValue(PositionProperty, value);
        }

        private void Place()
        {
            var position = Position;
            HorizontalAlignment = position == NotificationPosition.TopLeft || position == NotificationPosition.BottomLeft
                ? HorizontalAlignment.Left
                : HorizontalAlignment.Right;
            VerticalAlignment = position == NotificationPosition.TopLeft || position == NotificationPosition.TopRight
                ? VerticalAlignment.Top
                : VerticalAlignment.Bottom;
        }

        internal static void Show(string areaName, object content, TimeSpan expiration)
        {
            if (!Areas.TryGetValue(areaName ?? string.Empty, out var area))
                return;

            var item = CreateItem(content);
            area.Items.Add(item);

            var timer = new DispatcherTimer(DispatcherPriority.Normal, area.Dispatcher) { Interval = expiration };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                area.Items.Remove(item);
            };
            timer.Start();
        }

        /// <summary>
        /// The content is shown as it is, through the DataTemplate the resources hold for its type
        /// (its text when there is none).
        /// </summary>
        private static FrameworkElement CreateItem(object content)
        {
            return new ContentControl { Content = content, Margin = new Thickness(4) };
        }
    }
}
