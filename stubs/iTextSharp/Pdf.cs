// Stand-in for iTextSharp (not served): the iTextSharp.text.pdf side the change log calls (the
// writer that turns a Document into a PDF file through the real PDFsharp, page events, fonts,
// tables and the direct content of a page).
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using StandIn.PdfFonts;

namespace iTextSharp.text.pdf
{
    /// <summary>Writes the pages the document lays out into the stream, which Close saves and closes.</summary>
    public class PdfWriter
    {
        private readonly Document document;
        private readonly Stream stream;
        private PdfDocument pdf;

        private PdfWriter(Document document, Stream stream)
        {
            this.document = document;
            this.stream = stream;
            DirectContent = new PdfContentByte(this);
        }

        public static PdfWriter GetInstance(Document document, Stream os)
        {
            var writer = new PdfWriter(document, os);
            document.Writer = writer;
            return writer;
        }

        /// <summary>Told at the end of each page, while the page can still be drawn on.</summary>
        public PdfPageEventHelper PageEvent { get; set; }

        /// <summary>Draws straight onto the current page at PDF coordinates.</summary>
        public PdfContentByte DirectContent { get; }

        /// <summary>The number of the current page, from 1.</summary>
        public int PageNumber { get; private set; }

        internal XGraphics Graphics { get; private set; }

        internal double PageHeight => document.PageSize.Height;

        internal void Open()
        {
            PdfFontResolver.Install();
            pdf = new PdfDocument();
            NewPage();
        }

        internal void NewPage()
        {
            EndPage();
            PdfPage page = pdf.AddPage();
            page.Width = document.PageSize.Width;
            page.Height = document.PageSize.Height;
            Graphics = XGraphics.FromPdfPage(page);
            PageNumber++;
        }

        private void EndPage()
        {
            if (Graphics == null)
                return;
            PageEvent?.OnEndPage(this, document);
            Graphics.Dispose();
            Graphics = null;
        }

        internal void Close()
        {
            EndPage();
            pdf.Save(stream, true);
        }
    }

    public class PdfPageEventHelper
    {
        public virtual void OnEndPage(PdfWriter writer, Document document)
        {
        }
    }

    /// <summary>
    /// A font: a TrueType file named by path, or the standard Helvetica, which PDFsharp gets from
    /// the system's sans font (see PdfFontResolver).
    /// </summary>
    public class BaseFont
    {
        public const string HELVETICA = "Helvetica";
        public const string IDENTITY_H = "Identity-H";
        public const bool EMBEDDED = true;

        private readonly string family;
        private readonly string encoding;

        private BaseFont(string family, string encoding)
        {
            this.family = family;
            this.encoding = encoding;
        }

        /// <summary>Loads the font now, so a missing or unreadable file throws here.</summary>
        public static BaseFont CreateFont(string name, string encoding, bool embedded)
        {
            if (name != HELVETICA && !File.Exists(name))
                throw new FileNotFoundException("Font file not found", name);
            PdfFontResolver.Install();
            var font = new BaseFont(name, encoding);
            font.CreateXFont(10, false);
            return font;
        }

        internal XFont CreateXFont(double size, bool bold)
        {
            var options = new XPdfFontOptions(encoding == IDENTITY_H ? PdfFontEncoding.Unicode : PdfFontEncoding.Automatic);
            return new XFont(family, size, bold ? XFontStyleEx.Bold : XFontStyleEx.Regular, options);
        }
    }

    /// <summary>Cells added row by row, NumberOfColumns to a row; widths are relative.</summary>
    public class PdfPTable : IElement
    {
        public PdfPTable(int numColumns)
        {
            NumberOfColumns = numColumns;
        }

        internal int NumberOfColumns { get; }
        internal float[] Widths { get; private set; }
        internal List<PdfPCell> Cells { get; } = new List<PdfPCell>();

        /// <summary>Share of the page body's width.</summary>
        public float WidthPercentage { get; set; } = 80;

        /// <summary>Space above the table, in points.</summary>
        public float SpacingBefore { get; set; }

        public void SetWidths(float[] relativeWidths)
        {
            if (relativeWidths.Length != NumberOfColumns)
                throw new ArgumentException("Wrong number of columns.");
            Widths = relativeWidths;
        }

        public void AddCell(PdfPCell cell) => Cells.Add(cell);
    }

    public class PdfPCell
    {
        public PdfPCell(Phrase phrase)
        {
            Phrase = phrase;
        }

        internal Phrase Phrase { get; }

        public BaseColor BackgroundColor { get; set; }

        public int HorizontalAlignment { get; set; } = Element.ALIGN_LEFT;

        public float Padding { get; set; } = 2;
    }

    /// <summary>Text drawn at PDF coordinates (points from the bottom left corner) on the writer's current page.</summary>
    public class PdfContentByte
    {
        private readonly PdfWriter writer;
        private XFont font;
        private XColor fill = XColors.Black;

        internal PdfContentByte(PdfWriter writer)
        {
            this.writer = writer;
        }

        /// <summary>PDFsharp opens and closes the PDF text object itself for each string drawn.</summary>
        public void BeginText()
        {
        }

        public void EndText()
        {
        }

        public void SetFontAndSize(BaseFont bf, float size) => font = bf.CreateXFont(size, false);

        public void SetRGBColorFill(int red, int green, int blue) => fill = XColor.FromArgb(red, green, blue);

        /// <summary>Draws text whose baseline starts, centres or ends at (x, y), turned by rotation degrees.</summary>
        public void ShowTextAligned(int alignment, string text, float x, float y, float rotation)
        {
            XGraphics gfx = writer.Graphics;
            double top = writer.PageHeight - y;
            XStringFormat format = alignment == Element.ALIGN_CENTER ? XStringFormats.BaseLineCenter
                : alignment == Element.ALIGN_RIGHT ? XStringFormats.BaseLineRight
                : XStringFormats.BaseLineLeft;
            XGraphicsState state = gfx.Save();
            if (rotation != 0)
                gfx.RotateAtTransform(-rotation, new XPoint(x, top));
            gfx.DrawString(text, font, new XSolidBrush(fill), x, top, format);
            gfx.Restore(state);
        }
    }
}
