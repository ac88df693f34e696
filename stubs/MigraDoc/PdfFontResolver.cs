// Stand-in for MigraDoc and iTextSharp (not served): the font resolver both stand-ins give the real
// PDFsharp 6.2.4, whose Core build finds no fonts by itself on Linux. Built into both assemblies.
using System;
using System.IO;
using PdfSharp.Fonts;

namespace StandIn.PdfFonts
{
    /// <summary>
    /// A family name that names a font file is served from that file; any other family from the
    /// system's sans font: Windows' Arial, else Debian's DejaVu Sans (package fonts-dejavu-core).
    /// </summary>
    internal sealed class PdfFontResolver : IFontResolver
    {
        private static readonly object Gate = new object();

        /// <summary>Sets the resolver once, before PDFsharp's first font operation, unless one is set.</summary>
        internal static void Install()
        {
            lock (Gate)
            {
                if (GlobalFontSettings.FontResolver == null)
                    GlobalFontSettings.FontResolver = new PdfFontResolver();
            }
        }

        private static string FindSans(bool bold)
        {
            string windowsFonts = Environment.GetFolderPath(Environment.SpecialFolder.Fonts);
            string[] candidates =
            {
                windowsFonts.Length == 0 ? null : Path.Combine(windowsFonts, bold ? "arialbd.ttf" : "arial.ttf"),
                bold ? "/usr/share/fonts/truetype/dejavu/DejaVuSans-Bold.ttf" : "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"
            };
            foreach (string file in candidates)
                if (file != null && File.Exists(file))
                    return file;
            return null;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            if (File.Exists(familyName))
                return new FontResolverInfo(Path.GetFullPath(familyName), bold, italic);
            string boldFile = bold ? FindSans(true) : null;
            if (boldFile != null)
                return new FontResolverInfo(boldFile, false, italic);
            string regular = FindSans(false)
                ?? throw new FileNotFoundException("No font file found: install fonts-dejavu-core.");
            return new FontResolverInfo(regular, bold, italic);
        }

        public byte[] GetFont(string faceName) => File.ReadAllBytes(faceName);
    }
}
