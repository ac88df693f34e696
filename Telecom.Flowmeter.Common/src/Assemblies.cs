using System.Reflection;

namespace Telecom.Flowmeter.Common
{
    /// <summary>
    /// Facts about the program's assemblies; Version is the version of the started program, which
    /// the shell's title shows.
    /// </summary>
    public static class Assemblies
    {
        public static string Version =>
            (Assembly.GetEntryAssembly() ?? typeof(Assemblies).Assembly).GetName().Version.ToString();
    }
}
