// Stand-in for MigraDoc (not served): the document object model the reports fill (a document of
// sections with page setup, a footer of paragraphs with page fields, images); rendered to PDF by
// MigraDoc.Rendering.PdfDocumentRenderer over the real PDFsharp.
using System.Collections.Generic;
using MigraDoc.DocumentObjectModel.Shapes;

namespace MigraDoc.DocumentObjectModel
{
    /// <summary>A length; numbers convert to it as points.</summary>
    public struct Unit
    {
        public Unit(double point) { Point = point; }

        public double Point { get; }

        public static Unit FromCentimeter(double centimeter) => new Unit(centimeter * 72 / 2.54);

        public static implicit operator Unit(double point) => new Unit(point);
    }

    /// <summary>Page sizes; the name matches PdfSharp.PageSize.</summary>
    public enum PageFormat
    {
        A4
    }

    public class Document
    {
        public DocumentInfo Info { get; } = new DocumentInfo();

        internal List<Section> Sections { get; } = new List<Section>();

        public Section AddSection()
        {
            var section = new Section();
            Sections.Add(section);
            return section;
        }
    }

    public class DocumentInfo
    {
        public string Title { get; set; }
        public string Author { get; set; }
    }

    public class PageSetup
    {
        public PageFormat PageFormat { get; set; } = PageFormat.A4;
        public Unit LeftMargin { get; set; } = Unit.FromCentimeter(2.5);
        public Unit RightMargin { get; set; } = Unit.FromCentimeter(2.5);
        public Unit TopMargin { get; set; } = Unit.FromCentimeter(2.5);
        public Unit BottomMargin { get; set; } = Unit.FromCentimeter(2.5);
    }

    /// <summary>A run of pages with one page setup; its body flows top-down, its footer repeats on each page.</summary>
    public class Section
    {
        public PageSetup PageSetup { get; } = new PageSetup();

        public HeadersFooters Footers { get; } = new HeadersFooters();

        internal List<Image> Elements { get; } = new List<Image>();

        public Image AddImage(string fileName)
        {
            var image = new Image(fileName);
            Elements.Add(image);
            return image;
        }
    }

    public class HeadersFooters
    {
        public HeaderFooter Primary { get; } = new HeaderFooter();
    }

    public class HeaderFooter
    {
        internal List<Paragraph> Paragraphs { get; } = new List<Paragraph>();

        public Paragraph AddParagraph(string text)
        {
            var paragraph = new Paragraph();
            paragraph.Add(new Text(text));
            Paragraphs.Add(paragraph);
            return paragraph;
        }
    }

    /// <summary>Text and page fields, filled in per page when rendered.</summary>
    public class Paragraph
    {
        internal enum Field { Page, SectionPages }

        /// <summary>Holds Text and Field items in order.</summary>
        internal List<object> Content { get; } = new List<object>();

        public ParagraphFormat Format { get; } = new ParagraphFormat();

        public void Add(Text text) => Content.Add(text);

        public void AddPageField() => Content.Add(Field.Page);

        public void AddSectionPagesField() => Content.Add(Field.SectionPages);
    }

    public class ParagraphFormat
    {
        public Font Font { get; } = new Font();
    }

    public class Font
    {
        public Unit Size { get; set; } = 10;
    }

    public class Text
    {
        public Text(string content) { Content = content; }

        internal string Content { get; }
    }
}
