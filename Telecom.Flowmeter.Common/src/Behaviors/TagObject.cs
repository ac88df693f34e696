/*
 * Lives in an element's Tag and gathers one visibility check per behavior type. The element is
 * Visible only while every check returns true, otherwise Collapsed, and with no checks it stays
 * Visible. Behaviors call UpdatePermission when their inputs change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Telecom.Flowmeter.Common.Behaviors
{
    public class TagObject
    {
        public FrameworkElement AssociatedObject { get; private set; }

        private Dictionary<Type, Func<bool>> PermissionsHandlers { get; set; }

        public TagObject(FrameworkElement element)
        {
            AssociatedObject = element;
            PermissionsHandlers = new Dictionary<Type, Func<bool>>();
        }

        public void AddHandler(Type behaviorType, Func<bool> checkPermission)
        {
            // A second registration for the same behavior type is ignored, and the first check is
            // kept.
            if (PermissionsHandlers.ContainsKey(behaviorType))
                return;

            PermissionsHandlers.Add(behaviorType, checkPermission);

            UpdatePermission();
        }

        public void UpdatePermission()
        {
            if (PermissionsHandlers.Any(a => !a.Value()))
            {
                AssociatedObject.Visibility = Visibility.Collapsed;
                return;
            }

            AssociatedObject.Visibility = Visibility.Visible;
        }
    }
}
