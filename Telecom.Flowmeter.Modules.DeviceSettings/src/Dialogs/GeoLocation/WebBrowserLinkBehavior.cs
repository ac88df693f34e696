/*
 * When attached to a WebBrowser, hands it to the GeoLocationViewModel found in its DataContext.
 * Any other DataContext, or one not yet set, leaves the browser unlinked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace Telecom.Flowmeter.Modules.DeviceSettings.Dialogs.GeoLocation
{
    internal class WebBrowserLinkBehavior : Behavior<WebBrowser>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            if (this.AssociatedObject.DataContext is GeoLocationViewModel model)
            {
                model.LoadWebBrowser(this.AssociatedObject);
            }
        }
    }
}
