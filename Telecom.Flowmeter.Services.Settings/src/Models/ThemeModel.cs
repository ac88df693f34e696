namespace Telecom.Flowmeter.Services.Settings.Models
{
    /// <summary>
    /// A colour theme: its name is the Themes folder of Telecom.Flowmeter.Design.
    /// </summary>
    public class ThemeModel
    {
        public string Name { get; set; }

        /// <summary>
        /// True for the theme in use.
        /// </summary>
        public bool IsSelected { get; set; }

        public override string ToString() => Name;
    }
}
