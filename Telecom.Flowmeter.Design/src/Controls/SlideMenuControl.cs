/*
 * A ComboBox that exposes HasItemsMenu for templates to bind to; the property is true only when
 * the box holds more than one item.
 */
namespace Telecom.Flowmeter.Design.Controls
{
    using System.Collections.Specialized;
    using System.Windows;
    using System.Windows.Controls;

    public class SlideMenuControl : ComboBox
    {
        public static readonly DependencyProperty HasItemsMenuProperty = DependencyProperty.Register("HasItemsMenu", typeof(bool), typeof(SlideMenuControl), new PropertyMetadata(false));

        public bool HasItemsMenu
        {
            get { return (bool)GetValue(HasItemsMenuProperty); }
            private set { SetValue(HasItemsMenuProperty, value); }
        }

        #region Методы

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);

            // Recomputed on every item change, so one item gives false and two give true; before
            // the first change it keeps its default of false.
            HasItemsMenu = Items.Count > 1;
        }
        #endregion
    }
}
