/*
 * Exports change-log entries to a PDF file that the user picks. The constructor does all the work:
 * it turns the entries into a DataTable, asks for a target path with a save dialog, chooses a
 * font, and writes a title, device details and a table sorted newest first. It then reports the
 * outcome through the notification service. HeaderFooter is attached as the page event handler, so
 * every page gets a page number and each page after the first gets a one-line header repeating the
 * device details.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using iTextSharp.text;
using iTextSharp.text.pdf;
using Microsoft.Win32;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Models;
using Telecom.Flowmeter.Modules.ChangeLogRegister.Properties;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.ChangeLogRegister.Writer
{
    internal class PdfFileCreator
    {
        public PdfFileCreator(ObservableCollection<LogRegisterModel> data, string deviceName, string serial, INotificationService notification)
        {
            INotificationService service = notification;
            // This conversion runs before the try block, so an exception here reaches the caller
            // instead of the notification service.
            DataTable table = ToDataTable(data);
            try
            {
            SaveFileDialog saveFileDialog = new SaveFileDialog
            {
                Title = Resources.SaveToPDF,
                Filter = $@"PDF {Resources.Files} (*.pdf)|*.pdf",
                DefaultExt = "pdf",
                AddExtension = true
            };

            bool? dialog = saveFileDialog.ShowDialog();

            string fullName = string.Empty;

            
            // Cancelling or closing the dialog yields false or null; either one ends the export
            // with an error notification and no file.
            if (dialog != true)
            {
                service.ShowError(Resources.SaveCancelled, true);
                return;
            }
            fullName = saveFileDialog.FileName;

            // Tries to get Arial font, if not exists it will fallback to Helvetica
            string fontPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "ARIALUNI.TTF");
            
            if (!File.Exists(fontPath))
            {
                fontPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "arial.ttf");
            }

            BaseFont bfArial;
            // If loading the chosen font file throws, the built-in Helvetica is used instead.
            try
            {
                bfArial = BaseFont.CreateFont(fontPath, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            }
            catch
            {
                bfArial = BaseFont.CreateFont(BaseFont.HELVETICA, BaseFont.IDENTITY_H, BaseFont.EMBEDDED);
            }
            
            // Definicije fonta
            Font titleFont = new Font(bfArial, 14, Font.BOLD, BaseColor.BLACK);
            Font normalFont = new Font(bfArial, 10, Font.NORMAL, BaseColor.BLACK);
            Font headerFont = new Font(bfArial, 10, Font.BOLD, BaseColor.WHITE);

            // Kreiraj dokument
            Document document = new Document(iTextSharp.text.PageSize.A4.Rotate());
            // FileMode.Create overwrites an existing file at the chosen path.
            PdfWriter writer = PdfWriter.GetInstance(document, new FileStream(fullName, FileMode.Create));
            // The header text is built once and drawn by HeaderFooter only on the pages after the
            // first, where the title and the info block do not appear.
            string infoHeaderString = $"{Resources.TitleModule}   {Resources.DeviceType}: {deviceName}   {Resources.SerialNumber} {serial}    {Resources.UnloadingDate} {DateTime.Now:dd.MM.yyyy HH:mm:ss}";
            HeaderFooter headerFooter = new HeaderFooter(bfArial, infoHeaderString);
            // The page event is set before Open so that OnEndPage also runs for the first page.
            writer.PageEvent = headerFooter;

            document.Open();

            // Naslov
            Paragraph title = new Paragraph(Resources.TitleModule, titleFont);
            title.Alignment = Element.ALIGN_CENTER;
            document.Add(title);

            // Dodatne informacije
            document.Add(new Paragraph("\n"));
            Paragraph info = new Paragraph();
            info.Font = normalFont;
            info.Add($"{Resources.DeviceType}: {deviceName}\n");
            info.Add($"{Resources.SerialNumber} {serial}\n");
            info.Add($"{Resources.UnloadingDate} {DateTime.Now:dd.MM.yyyy HH:mm:ss}\n");
            document.Add(info);

            // Kreiraj tabelu sa 8 kolona
            DataView view = table.DefaultView;
            // DESC puts the newest entries first, and ToTable copies the rows in the view's sorted
            // order, which the row loop below relies on.
            view.Sort = $"{Resources.Date} DESC";
            DataTable sortTable = view.ToTable();
            PdfPTable pdfTable = new PdfPTable(sortTable.Columns.Count);
            // These are relative weights for the eight columns from ToDataTable, in order, with
            // the widest going to the register name; SetWidths fails if the column count differs.
            pdfTable.SetWidths(new float[] { 0.9f, 0.9f, 0.8f, 0.9f, 1.6f, 1f, 1f, 0.9f });
            pdfTable.WidthPercentage = 100;
            pdfTable.SpacingBefore = 10;

            // Dodaj headere
            foreach (DataColumn column in sortTable.Columns)
            {
                PdfPCell cell = new PdfPCell(new Phrase(column.ColumnName, headerFont));
                cell.BackgroundColor = new BaseColor(0, 102, 204); // Plava boja
                cell.HorizontalAlignment = Element.ALIGN_CENTER;
                cell.Padding = 8;
                pdfTable.AddCell(cell);
            }

            // Dodaj podatke
            foreach (DataRow row in sortTable.Rows)
            {
                for (int i = 0; i < sortTable.Columns.Count; i++)
                {
                    // Dates print through DateTime.ToString, so their format follows the current
                    // culture.
                    PdfPCell cell = new PdfPCell(new Phrase(row[i]?.ToString() ?? "", normalFont));
                    cell.HorizontalAlignment = Element.ALIGN_CENTER;
                    cell.Padding = 5;
                    pdfTable.AddCell(cell);
                }
            }

            document.Add(pdfTable);
            // Closing writes the last page, which also fires OnEndPage, and completes the file
            // before success is reported.
            document.Close();
            service.ShowInfo(Resources.FileSavedSuccesfully, true);
            }
            catch (Exception e)
            {
                // Any failure from font loading through writing, such as a target file that is
                // locked, is shown with the exception's message.
                service.ShowError(e.Message, true);
            }
        }
        
        /// <summary>
        /// Builds eight columns whose localized names become the PDF headers, plus one row per
        /// entry in collection order. Each entry's date offset is converted to local time, and a
        /// null RegisterProfile or User on an entry throws here.
        /// </summary>
        public static DataTable ToDataTable(ObservableCollection<LogRegisterModel> collection)
        {
            DataTable dataTable = new DataTable("LogRegisterData");
            dataTable.Columns.Add(Resources.ParamRelativeNum, typeof(int));
            dataTable.Columns.Add(Resources.ParamDeviceIndex, typeof(int));
            dataTable.Columns.Add(Resources.ParamDate, typeof(DateTime));
            dataTable.Columns.Add(Resources.ParamRegisterAddress, typeof(string));
            dataTable.Columns.Add(Resources.ParamRegisterName, typeof(string));
            dataTable.Columns.Add(Resources.ParamOldValue, typeof(string));
            dataTable.Columns.Add(Resources.ParamNewValue, typeof(string));
            dataTable.Columns.Add(Resources.ParamUser, typeof(string));

            foreach (LogRegisterModel log in collection)
            {
                dataTable.Rows.Add(
                    log.EntryRelativeNum,
                    log.EntryMemoryIndex,
                    log.EntryDate.LocalDateTime,
                    log.RegisterProfile.Address,
                    log.RegisterProfile.Name,
                    log.DisplayOldValue,
                    log.DisplayNewValue,
                    log.User.Name
                );
            }

            return dataTable;
        }
    }

    /// <summary>
    /// Draws text straight onto the page canvas at fixed coordinates after each page has been laid
    /// out.
    /// </summary>
    public class HeaderFooter : PdfPageEventHelper
    {
        private BaseFont baseFont;
        private string headerText;

        public HeaderFooter(BaseFont font, string header)
        {
            this.baseFont = font;
            this.headerText = header;
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            PdfContentByte canvas = writer.DirectContent;
            // Every text operation has to sit between BeginText and EndText.
            canvas.BeginText();
            canvas.SetFontAndSize(baseFont, 10);
            canvas.SetRGBColorFill(0, 0, 0);

            // The first page already shows the title and device details, so the repeated header is
            // skipped there; y 570 lies near the top of a landscape A4 page, which is 595 points
            // high.
            if (writer.PageNumber != 1)
            {
                // Header
                canvas.ShowTextAligned(Element.ALIGN_LEFT, headerText, 40, 570, 0);
            }

            // Footer
            canvas.ShowTextAligned(Element.ALIGN_RIGHT, $"{Resources.Page} {writer.PageNumber}", document.Top + 240, document.BottomMargin - 10, 0);
            // With the default 36-point margins on landscape A4, Top is 559, so the page number is
            // right-aligned at x 799 and y 26, near the bottom-right corner.
            canvas.EndText();
        }
    }
}
