// Stand-in for Prism (not served): the XAML namespace "http://prismlibrary.com/" for the attached properties.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]
[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Regions")]
