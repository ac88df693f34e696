/*
 * Exports a WPF StackPanel to PDF. Each direct child that is a FrameworkElement is rendered to a
 * PNG in the temp folder and added as an image to one A4 MigraDoc section. The document is then
 * rendered with PDFsharp and saved. The serial passed in is kept in a field and printed in every
 * page footer, along with the creation time and page numbers. RenderToImage returns null for the
 * children it skips, and those add nothing to the document.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MigraDoc.DocumentObjectModel;
using MigraDoc.DocumentObjectModel.Shapes;
using MigraDoc.DocumentObjectModel.Tables;
using MigraDoc.Rendering;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using Unit = MigraDoc.DocumentObjectModel.Unit;

public class StackPanelToPdfConverter
{
    private string serial = "";
    public void SaveStackPanelAsPdf(StackPanel stackPanel, string pdfFilePath, string Serial)
    {
        serial = Serial;
        // Создаем новый документ MigraDoc
        Document document = new Document();
        document.Info.Title = "Reports PDF";
        document.Info.Author = "RENTERA Smart Stream";

        // Создаем секцию
        Section section = document.AddSection();
        section.PageSetup.PageFormat = PageFormat.A4;
        section.PageSetup.LeftMargin = 30;
        section.PageSetup.RightMargin = 10;
        section.PageSetup.TopMargin = 0;
        section.PageSetup.BottomMargin = 30;
        // The footer text is built once, but the renderer fills in the page and section-pages
        // fields on each page, so every page shows its own numbers.
        Paragraph footer = section.Footers.Primary.AddParagraph("Отчет создан: " + DateTime.Now.ToString("dd.MM.yyyy HH:mm       Страница: "));
        footer.AddPageField();
        footer.Add(new Text("       Всего страниц: "));
        footer.AddSectionPagesField();
        footer.Add(new Text($"    Серийный номер прибора: {serial}"));

        footer.Format.Font.Size = 6; // Размер текста подвала

        // Рендерим элементы StackPanel в изображения и добавляем их в документ
        foreach (UIElement element in stackPanel.Children)
        {
            // Only direct children are visited, and RenderToImage rejects nested StackPanels, so
            // their contents do not appear in the PDF.
            if (element is FrameworkElement)
            {
                var child = (FrameworkElement)element;
                var imagePath = RenderToImage(child);
                if (imagePath != null)
                {
                    var image = section.AddImage(imagePath);
                    image.LockAspectRatio = true;
                    // With the aspect ratio locked, the fixed 19 cm width scales the height to
                    // match, so a 600x300 px image becomes 19 x 9.5 cm.
                    image.Width = Unit.FromCentimeter(19);
                }
            }
        }

        // Рендерим документ в PDF
        PdfDocumentRenderer renderer = new PdfDocumentRenderer(true) { Document = document };
        renderer.RenderDocument();
        renderer.PdfDocument.Save(pdfFilePath);
    }
  
    private string RenderToImage(FrameworkElement element)
    {
        // Проверяем высоту элемента, пропускаем элементы с нулевой высотой
        if (element.ActualHeight == 0 || element is StackPanel)
        {
            return null;
        }

        // Задаем размеры для рендеринга
        element.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
        // Measuring with unlimited space and then arranging at DesiredSize gives the element its
        // natural size, which sets the bitmap's pixel dimensions; the int casts truncate
        // fractional sizes.
        element.Arrange(new Rect(0, 0, element.DesiredSize.Width, element.DesiredSize.Height));

        // Создаем "холст" для рендеринга
        RenderTargetBitmap renderTarget = new RenderTargetBitmap(
            (int)element.DesiredSize.Width,
            (int)element.DesiredSize.Height,
            96, 96, // DPI
            PixelFormats.Pbgra32);

        // Рендерим элемент в холст
        renderTarget.Render(element);

        // Сохраняем изображение во временный файл
        string tempImagePath = Path.GetTempFileName() + ".png";

        // The PNG is written to a path made from a temp file name plus ".png", and that path is
        // returned so MigraDoc can load the image.
        var encoder = new PngBitmapEncoder();
        encoder.Frames.Add(BitmapFrame.Create(renderTarget));
        using (var fileStream = new FileStream(tempImagePath, FileMode.Create))
        {
            encoder.Save(fileStream);
        }

        return tempImagePath;
    }
}
