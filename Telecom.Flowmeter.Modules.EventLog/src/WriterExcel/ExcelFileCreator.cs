/*
 * Exports an event log to an .xlsx file, with all the work done in the constructor after the user
 * picks a path in a save dialog. It writes a title block from resources, today's date, the device
 * name and the serial. It inserts the event rows as an Excel table whose own header sits on row 6.
 * It then writes a grouped header from the second DataTable's column names onto row 5, merging
 * placeholder names, and colours data cells holding the codes 3 to 8.
 */
using System;
using System.Data;
using ClosedXML.Excel;
using Microsoft.Win32;
using Telecom.Flowmeter.Modules.EventLog.Properties;

namespace Telecom.Flowmeter.Modules.EventLog.WriterExcel
{
    class ExcelFileCreator
    {
        public ExcelFileCreator(DataTable dataTable, DataTable Header, string DeviceName, string serial)          
        {
            using (XLWorkbook wb = new XLWorkbook())
            {
                var dlg2 = new Microsoft.Win32.SaveFileDialog();
                dlg2.AddExtension = true;
                dlg2.DefaultExt = ".xlsx";
                // ShowDialog returns a nullable bool, and only an explicit true counts as
                // confirmation. False or null returns below, before any sheet is added or saved.
                var result2 = dlg2.ShowDialog();
                string filePath = string.Empty;
                // Row 5 holds the grouped header and row 6 (tempColNum) holds the inserted table's
                // header, so data rows begin at row 7, which the colouring loop depends on.
                int ColNumber = 5;
                int tempColNum = ColNumber + 1;
                IXLWorksheet ws;
                IXLTable table;


                if (result2 == true)
                {
                    filePath = dlg2.FileName;
                }
                else
                {
                    return;
                }
                ws = wb.Worksheets.Add("Sheet1");

                ws.Cell(1, 1).Value = Resources.EventLog;
                ws.Cell(1, 3).Value = Resources.Date;
                ws.Cell(1, 4).Value = DateTime.Today.ToString();
                ws.Cell(1, 6).Value = Resources.DeviceType;
                ws.Cell(1, 8).Value = DeviceName;
                ws.Cell(1, 9).Value = Resources.SerialNumber;
                ws.Cell(1, 11).Value = serial;

                ws.Cell(3, 1).Value = Resources.DescriptionEvents;
                ws.Cell(3, 3).Value = Resources.Events;
                ws.Cell(4, 3).Value = Resources.Events1;
              
               table = ws.Cell(tempColNum, 1).InsertTable(dataTable);
                // Names are written from column 1, but styling targets column i+3. For n header
                // columns, the centred, bordered cells are therefore columns 3 through n.
                for (int i = 0; i < Header.Columns.Count; i++)
                {
                    ws.Cell(ColNumber, i+1).Value = Header.Columns[i].ColumnName;
                    if (i < Header.Columns.Count - 2)
                    {
                        ws.Cell(ColNumber, i + 3).Style.Alignment.Horizontal = XLAlignmentHorizontalValues.Center;   
                        ws.Cell(ColNumber, i + 3).Style.Border.SetOutsideBorder(XLBorderStyleValues.Medium);
                        ws.Cell(ColNumber, i + 3).Style.Border.SetOutsideBorderColor(XLColor.FromArgb(153, 204, 255));
                    }
                }

                int k = 1;

                ws.Cell(ColNumber, 1).Value = "";
                // Column 1 was blanked and k starts at 1. Each name containing "Column" extends a
                // merge from the last named cell k up to p. For example, names A, B, Column3,
                // Column4, C merge columns 2–3, then 2–4, and k moves to 5. The last p lies past
                // the written cells, so its empty value only resets k.
                for (int p = 2; p < Header.Columns.Count + 2; p++)
                {
                    if (ws.Cell(ColNumber, p).Value.ToString().Contains("Column"))
                    {
                        
                        ws.Range(ws.Cell(ColNumber, k), ws.Cell(ColNumber, p)).Merge();
                    }
                    else
                    {
                        k = p;
                    }
                    
                }



                if (table != null)
                {
                    int tableRow = table.RowCount();
                    int tableCol = table.ColumnCount();

                    ws.Range(7, 3, tableRow+6, tableCol+2);

                    // Checks rows 7 to tableRow+6 and columns 3 to tableCol+1, so the first two
                    // columns are never coloured. Values are compared as text: a 5 becomes red
                    // with white font, a 3 yellow with the default font, and any other value is
                    // left unchanged.
                    for (int i = 7; i < tableRow+7; i++)
                    {
                        for (int j = 3; j < tableCol+2; j++)
                        {
                            var cellValue = ws.Cell(i, j).Value.ToString();
                        
                            if (cellValue == "3")
                            {
                                ws.Cell(i,j).Style.Fill.SetBackgroundColor(XLColor.Yellow);
                            }

                            if (cellValue == "4")
                            {
                                ws.Cell(i, j).Style.Fill.SetBackgroundColor(XLColor.Blue);
                            }

                            if (cellValue == "5")
                            {
                                ws.Cell(i, j).Style.Fill.SetBackgroundColor(XLColor.Red);
                            }
                        
                            if (cellValue == "6")
                            {
                                ws.Cell(i, j).Style.Fill.SetBackgroundColor(XLColor.YellowGreen);
                            }

                            if (cellValue == "7")
                            {
                                ws.Cell(i, j).Style.Fill.SetBackgroundColor(XLColor.BlueGreen);
                            }

                            if (cellValue == "8")
                            {
                            ws.Cell(i, j).Style.Fill.SetBackgroundColor(XLColor.Raspberry);
                            }
                            
                            if (cellValue == "4" || cellValue == "5" || cellValue == "6" || cellValue == "7"  || cellValue == "8")
                            ws.Cell(i, j).Style.Font.FontColor = XLColor.White;
                        }
                    }
                }
                wb.SaveAs(filePath);
            }
        }
    }

    
}
