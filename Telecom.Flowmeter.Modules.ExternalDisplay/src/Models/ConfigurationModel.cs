/*
 * Holds a display's settings and its screen collection together. The copying constructor and Clone
 * deep-copy both parts through their own Clone methods, so editing a copy leaves the source
 * unchanged.
 */
using Prism.Mvvm;
using System;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.Models
{
    internal sealed class ConfigurationModel : BindableBase, ICloneable
    {
        private SettingsModel _Settings;
        private ScreenCollection _Screens;

        public SettingsModel Settings
        {
            get => _Settings;
            set => SetProperty(ref _Settings, value);
        }
        public ScreenCollection Screens
        {
            get => _Screens;
            set => SetProperty(ref _Screens, value);
        }

        public ConfigurationModel()
        {
            // Starts with default settings and an empty screen list, never nulls.
            this.Settings = new SettingsModel();
            this.Screens = new ScreenCollection();
        }

        public ConfigurationModel(SettingsModel model, ScreenCollection screens)
        {
            this.Settings = (SettingsModel)model.Clone();
            // ScreenCollection.Clone returns screens ordered and renumbered by Number.
            this.Screens = (ScreenCollection)screens.Clone();
        }

        #region ICloneable
        public object Clone()
        {
            return new ConfigurationModel(this.Settings, this.Screens);
        }
        #endregion ICloneable
    }
}
