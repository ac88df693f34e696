// Stand-in for iTextSharp (not served): the iTextSharp.text side the change log calls (page sizes,
// colours, fonts, phrases and paragraphs, and the Document that lays them out top-down into pages
// of the PDF its PdfWriter writes through the real PDFsharp).
using System;
using System.Collections.Generic;
using System.Linq;
using iTextSharp.text.pdf;
using PdfSharp.Drawing;

namespace iTextSharp.text
{
    /// <summary>A page size in points.</summary>
    public class Rectangle
    {
        public Rectangle(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; }
        public float Height { get; }

        /// <summary>The same size turned by 90 degrees (landscape from portrait).</summary>
        public Rectangle Rotate() => new Rectangle(Height, Width);
    }

    public static class PageSize
    {
        public static readonly Rectangle A4 = new Rectangle(595, 842);
    }

    public static class Element
    {
        public const int ALIGN_LEFT = 0;
        public const int ALIGN_CENTER = 1;
        public const int ALIGN_RIGHT = 2;
    }

    /// <summary>Something Document.Add lays out: a Paragraph or a PdfPTable.</summary>
    public interface IElement
    {
    }

    public class BaseColor
    {
        public static readonly BaseColor BLACK = new BaseColor(0, 0, 0);
        public static readonly BaseColor WHITE = new BaseColor(255, 255, 255);

        public BaseColor(int red, int green, int blue)
        {
            Color = XColor.FromArgb(red, green, blue);
        }

        internal XColor Color { get; }
    }

    public class Font
    {
        public const int NORMAL = 0;
        public const int BOLD = 1;

        private XFont xFont;

        public Font(BaseFont baseFont, float size, int style, BaseColor color)
        {
            BaseFont = baseFont;
            Size = size;
            Style = style;
            Color = color;
        }

        internal BaseFont BaseFont { get; }
        internal float Size { get; }
        internal int Style { get; }
        internal BaseColor Color { get; }

        /// <summary>
        /// Only the BOLD bit of the style reaches the font. iTextSharp also draws the italic,
        /// underline and strikethrough styles.
        /// </summary>
        internal XFont XFont => xFont ?? (xFont = BaseFont.CreateXFont(Size, (Style & BOLD) != 0));

        private static Font defaultFont;

        /// <summary>The font of a phrase or paragraph made without one.</summary>
        internal static Font Default => defaultFont ?? (defaultFont = new Font(BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.IDENTITY_H, BaseFont.EMBEDDED), 12, NORMAL, BaseColor.BLACK));
    }

    /// <summary>Text in one font.</summary>
    public class Phrase
    {
        internal string Content { get; set; } = "";

        public Phrase(string text, Font font)
        {
            Content = text ?? "";
            Font = font;
        }

        protected Phrase()
        {
        }

        public Font Font { get; set; }
    }

    public class Paragraph : Phrase, IElement
    {
        public Paragraph()
        {
        }

        public Paragraph(string text) : base(text, null)
        {
        }

        public Paragraph(string text, Font font) : base(text, font)
        {
        }

        public int Alignment { get; set; } = Element.ALIGN_LEFT;

        public void Add(string text) => Content += text;
    }

    /// <summary>
    /// A document of pages of one size with 36 pt margins. Open starts the first page; Add lays
    /// paragraphs and tables below what is already there, starting a new page where they no longer
    /// fit; Close ends the last page and lets the writer save the file.
    /// </summary>
    public class Document
    {
        private const float Margin = 36;
        private double y;

        public Document(Rectangle pageSize)
        {
            PageSize = pageSize;
        }

        internal Rectangle PageSize { get; }
        internal PdfWriter Writer { get; set; }

        /// <summary>The top edge of the body, in PDF coordinates (from the page bottom).</summary>
        public float Top => PageSize.Height - Margin;

        public float BottomMargin => Margin;

        private double Left => Margin;
        private double Width => PageSize.Width - 2 * Margin;
        private double Bottom => PageSize.Height - Margin;

        public void Open()
        {
            Writer.Open();
            y = Margin;
        }

        /// <summary>
        /// Only Paragraph and PdfPTable are laid out, and any other element throws
        /// ArgumentException. iTextSharp's Document.Add accepts chunks, phrases, lists, images and
        /// more, and returns whether it added the element.
        /// </summary>
        public void Add(IElement element)
        {
            if (element is Paragraph paragraph)
                AddParagraph(paragraph);
            else if (element is PdfPTable table)
                AddTable(table);
            else
                throw new ArgumentException("Cannot lay out " + element?.GetType().Name);
        }

        public void Close() => Writer.Close();

        private void NewPageIfBelow(double height)
        {
            if (y + height > Bottom && y > Margin)
            {
                Writer.NewPage();
                y = Margin;
            }
        }

        private void AddParagraph(Paragraph paragraph)
        {
            Font font = paragraph.Font ?? Font.Default;
            double leading = font.Size * 1.5;
            string text = paragraph.Content.EndsWith("\n") ? paragraph.Content.Substring(0, paragraph.Content.Length - 1) : paragraph.Content;
            foreach (string line in Wrap(text, font.XFont, Width))
            {
                NewPageIfBelow(leading);
                DrawLine(line, font, paragraph.Alignment, Left, y + leading, Width);
                y += leading;
            }
        }

        private void AddTable(PdfPTable table)
        {
            y += table.SpacingBefore;
            double tableWidth = Width * table.WidthPercentage / 100;
            double x0 = Left + (Width - tableWidth) / 2;
            float[] relative = table.Widths ?? Enumerable.Repeat(1f, table.NumberOfColumns).ToArray();
            double[] widths = relative.Select(w => tableWidth * w / relative.Sum()).ToArray();
            var borderPen = new XPen(XColors.Black, 0.5);

            for (int start = 0; start < table.Cells.Count; start += table.NumberOfColumns)
            {
                List<PdfPCell> row = table.Cells.Skip(start).Take(table.NumberOfColumns).ToList();
                var lines = new List<List<string>>();
                double rowHeight = 0;
                for (int c = 0; c < row.Count; c++)
                {
                    PdfPCell cell = row[c];
                    Font font = cell.Phrase.Font ?? Font.Default;
                    lines.Add(Wrap(cell.Phrase.Content, font.XFont, widths[c] - 2 * cell.Padding));
                    rowHeight = Math.Max(rowHeight, lines[c].Count * font.Size * 1.5 + 2 * cell.Padding);
                }
                // A row that does not fit moves whole to the next page and is never split.
                // iTextSharp by default splits a row taller than a page across pages. Here a row
                // too tall even for an empty page is drawn past the bottom margin, because no
                // break is made while y is still at the top.
                NewPageIfBelow(rowHeight);

                double x = x0;
                for (int c = 0; c < row.Count; c++)
                {
                    PdfPCell cell = row[c];
                    Font font = cell.Phrase.Font ?? Font.Default;
                    if (cell.BackgroundColor != null)
                        Writer.Graphics.DrawRectangle(new XSolidBrush(cell.BackgroundColor.Color), x, y, widths[c], rowHeight);
                    Writer.Graphics.DrawRectangle(borderPen, x, y, widths[c], rowHeight);
                    double lineY = y + cell.Padding;
                    foreach (string line in lines[c])
                    {
                        lineY += font.Size * 1.5;
                        DrawLine(line, font, cell.HorizontalAlignment, x + cell.Padding, lineY, widths[c] - 2 * cell.Padding);
                    }
                    x += widths[c];
                }
                y += rowHeight;
            }
        }

        /// <summary>Draws one line in the box's width; its baseline sits a quarter of the leading above lineBottom.</summary>
        private void DrawLine(string line, Font font, int alignment, double x, double lineBottom, double width)
        {
            double baseline = lineBottom - font.Size * 0.375;
            var brush = new XSolidBrush((font.Color ?? BaseColor.BLACK).Color);
            if (alignment == Element.ALIGN_CENTER)
                Writer.Graphics.DrawString(line, font.XFont, brush, x + width / 2, baseline, XStringFormats.BaseLineCenter);
            else if (alignment == Element.ALIGN_RIGHT)
                Writer.Graphics.DrawString(line, font.XFont, brush, x + width, baseline, XStringFormats.BaseLineRight);
            else
                Writer.Graphics.DrawString(line, font.XFont, brush, x, baseline, XStringFormats.BaseLineLeft);
        }

        /// <summary>Breaks text at line feeds, then at spaces (or inside a word too long for the width).</summary>
        private List<string> Wrap(string text, XFont font, double width)
        {
            var result = new List<string>();
            foreach (string textLine in text.Split('\n'))
            {
                string line = "";
                foreach (string word in textLine.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Measure(candidate, font) > width)
                    {
                        result.Add(line);
                        candidate = word;
                    }
                    while (candidate.Length > 1 && Measure(candidate, font) > width)
                    {
                        int fit = candidate.Length - 1;
                        while (fit > 1 && Measure(candidate.Substring(0, fit), font) > width)
                            fit--;
                        result.Add(candidate.Substring(0, fit));
                        candidate = candidate.Substring(fit);
                    }
                    line = candidate;
                }
                result.Add(line);
            }
            return result;
        }

        private double Measure(string text, XFont font) => Writer.Graphics.MeasureString(text, font).Width;
    }
}
