/*
 * Region behavior that, when views leave a region, disposes each view and its view model and
 * clears its DataContext, then asks Windows to trim the process working set once peak memory use
 * has passed 500 MiB.
 */
using Prism.Regions;
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows;

namespace Telecom.Flowmeter.WpfApp.Behaviors
{
    internal class DisposeClosedViewsBehavior : RegionBehavior
    {
        [DllImport("KERNEL32.DLL", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
                internal static extern bool SetProcessWorkingSetSize(IntPtr pProcess, IntPtr
                dwMinimumWorkingSetSize, IntPtr dwMaximumWorkingSetSize);

        protected override void OnAttach()
        {
            Region.Views.CollectionChanged += Views_CollectionChanged;
        }

        private void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action != NotifyCollectionChangedAction.Remove)
                return;

            foreach (var item in e.OldItems)
            {
                if (item is FrameworkElement element)
                {
                    (element.DataContext as IDisposable)?.Dispose();

                    // Clearing the DataContext drops the view's reference to the disposed view
                    // model, so bindings no longer point at it.
                    element.DataContext = null;
                }

                if (item is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }

            var prc = Process.GetCurrentProcess();
            if (prc == null)
                return;

            // 500 * 1024 * 1024 is 524,288,000 bytes; passing -1 for both sizes tells
            // SetProcessWorkingSetSize to remove as many pages as it can from the working set, and
            // since a peak never falls, every later removal trims again.
            if (prc.PeakWorkingSet64 > (500 * 1024 * 1024))
                SetProcessWorkingSetSize(prc.Handle, new IntPtr(-1), new IntPtr(-1));

        }
    }
}
