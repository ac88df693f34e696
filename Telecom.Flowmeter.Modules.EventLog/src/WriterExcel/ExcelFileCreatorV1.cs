/*
 * Exports the event rows to an .xlsx file chosen in a save dialog, and returns without writing if
 * the dialog is not confirmed. It writes a fixed Russian title block with today's date, the device
 * name and the serial. The rows are sorted newest first and inserted as a table from row 6, with
 * no grouped header and no colouring.
 */
using System;
using System.Data;
using ClosedXML.Excel;
using Microsoft.Win32;

namespace Telecom.Flowmeter.Modules.EventLog.WriterExcel
{
    class ExcelFileCreatorV1
    {
        public ExcelFileCreatorV1(DataTable dataTable, DataTable Header, string DeviceName, string serial)
        {
            using (XLWorkbook wb = new XLWorkbook())
            {
                var dlg2 = new Microsoft.Win32.SaveFileDialog();
                dlg2.AddExtension = true;
                dlg2.DefaultExt = ".xlsx";
                var result2 = dlg2.ShowDialog();
                string filePath = string.Empty;
                int ColNumber = 5 + 1;
                DataTable tempTable;
                if (result2 == true)
                {
                    filePath = dlg2.FileName;
                }
                else
                {
                    return;
                }
                var ws = wb.Worksheets.Add("Sheet1");

                ws.Cell(1, 1).Value = "Журнал событий";
                ws.Cell(1, 3).Value = "Дата выгрузки:";
                ws.Cell(1, 4).Value = DateTime.Today.ToString();
                ws.Cell(1, 6).Value = "Тип устройства:";
                ws.Cell(1, 8).Value = DeviceName;
                ws.Cell(1, 9).Value = "Серийный номер:";
                ws.Cell(1, 11).Value = serial;

                DataView dv = dataTable.DefaultView;
                // The sort needs a column named exactly "Дата" in dataTable. ToTable copies the
                // rows in view order, so the inserted table follows that order.
                dv.Sort = "Дата DESC";
                tempTable = dv.ToTable();
                ws.Cell(ColNumber, 1).InsertTable(tempTable);

                wb.SaveAs(filePath);
            }
        }
    }



}
