using System.Reflection;
using System.Resources;
using System.Windows;

[assembly: AssemblyVersion("1.0.27.25")]

[assembly: AssemblyCompany("Example Instruments")]
[assembly: AssemblyCopyright("Copyright © 2020 \"Example Instruments\"")]
