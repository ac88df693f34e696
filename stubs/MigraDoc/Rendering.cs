// Stand-in for MigraDoc (not served): renders a MigraDoc.DocumentObjectModel document into a real
// PdfSharp.Pdf.PdfDocument: each section's body flows top-down (a new page where an item no longer
// fits), its footer paragraphs are drawn on every page in the bottom margin with the page fields filled in.
using System;
using System.Collections.Generic;
using System.Text;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using StandIn.PdfFonts;

namespace MigraDoc.Rendering
{
    /// <summary>
    /// Each section starts on a new page; an image taller than the body is shrunk to the body
    /// height, keeping its proportions, and a footer's page number counts from the first page of
    /// the whole document.
    /// </summary>
    public class PdfDocumentRenderer
    {
        private const string FontFamily = "Arial";
        private readonly bool unicode;

        public PdfDocumentRenderer(bool unicode)
        {
            this.unicode = unicode;
        }

        public Document Document { get; set; }

        public PdfDocument PdfDocument { get; private set; }

        public void RenderDocument()
        {
            PdfFontResolver.Install();
            var pdf = new PdfDocument();
            pdf.Info.Title = Document.Info.Title ?? "";
            pdf.Info.Author = Document.Info.Author ?? "";
            foreach (Section section in Document.Sections)
                RenderSection(pdf, section);
            PdfDocument = pdf;
        }

        private void RenderSection(PdfDocument pdf, Section section)
        {
            PageSetup setup = section.PageSetup;
            int firstPageNumber = pdf.PageCount + 1;
            var pages = new List<PdfPage>();
            XGraphics gfx = null;
            double y = 0;

            void NewPage()
            {
                gfx?.Dispose();
                PdfPage page = pdf.AddPage();
                page.Size = (PdfSharp.PageSize)Enum.Parse(typeof(PdfSharp.PageSize), setup.PageFormat.ToString());
                pages.Add(page);
                gfx = XGraphics.FromPdfPage(page);
                y = setup.TopMargin.Point;
            }

            NewPage();
            double width = pages[0].Width.Point - setup.LeftMargin.Point - setup.RightMargin.Point;
            double bottom = pages[0].Height.Point - setup.BottomMargin.Point;
            double bodyHeight = bottom - setup.TopMargin.Point;

            // Only images are laid out: any other body element throws InvalidCastException here,
            // whereas MigraDoc renders paragraphs, tables and other elements too.
            foreach (Image item in section.Elements)
            {
                XImage image = XImage.FromFile(item.Name);
                double w = item.HasWidth ? item.Width.Point : image.PointWidth;
                double h = item.HasWidth && item.LockAspectRatio ? w * image.PointHeight / image.PointWidth : image.PointHeight;
                if (h > bodyHeight)
                {
                    w *= bodyHeight / h;
                    h = bodyHeight;
                }
                if (y + h > bottom && y > setup.TopMargin.Point)
                    NewPage();
                gfx.DrawImage(image, setup.LeftMargin.Point, y, w, h);
                y += h;
            }
            gfx.Dispose();

            for (int i = 0; i < pages.Count; i++)
            {
                using (XGraphics footerGfx = XGraphics.FromPdfPage(pages[i], XGraphicsPdfPageOptions.Append))
                {
                    double footerY = bottom + 4;
                    foreach (Paragraph paragraph in section.Footers.Primary.Paragraphs)
                        footerY = DrawParagraph(footerGfx, paragraph, setup.LeftMargin.Point, footerY, width, firstPageNumber + i, pages.Count);
                }
            }
        }

        /// <summary>Draws the paragraph left-aligned, wrapped at spaces within the width; returns the y below it.</summary>
        private double DrawParagraph(XGraphics gfx, Paragraph paragraph, double x, double y, double width, int pageNumber, int sectionPages)
        {
            var text = new StringBuilder();
            foreach (object item in paragraph.Content)
            {
                if (item is Text t)
                    text.Append(t.Content);
                else
                    text.Append((Paragraph.Field)item == Paragraph.Field.Page ? pageNumber : sectionPages);
            }

            // The font is always Arial regular at the paragraph's size, whereas MigraDoc uses the
            // paragraph's own font name and its bold or italic setting.
            var font = new XFont(FontFamily, paragraph.Format.Font.Size.Point, XFontStyleEx.Regular,
                new XPdfFontOptions(unicode ? PdfFontEncoding.Unicode : PdfFontEncoding.Automatic));
            double lineHeight = font.GetHeight();
            foreach (string line in Wrap(gfx, text.ToString(), font, width))
            {
                gfx.DrawString(line, font, XBrushes.Black, x, y, XStringFormats.TopLeft);
                y += lineHeight;
            }
            return y;
        }

        private static IEnumerable<string> Wrap(XGraphics gfx, string text, XFont font, double width)
        {
            foreach (string paragraphLine in text.Split('\n'))
            {
                string line = "";
                foreach (string word in paragraphLine.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > width)
                    {
                        yield return line;
                        line = word;
                    }
                    else
                    {
                        line = candidate;
                    }
                }
                yield return line;
            }
        }
    }
}

namespace MigraDoc.Rendering.Printing
{
    /// <summary>Printing is not called by the reports; this namespace exists because they import it.</summary>
    internal static class NamespaceAnchor
    {
    }
}
