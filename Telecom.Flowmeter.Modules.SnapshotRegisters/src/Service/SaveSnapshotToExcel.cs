/*
 * Exports a register snapshot to an Excel workbook with ClosedXML, doing the work on a thread-pool
 * task that the caller awaits. The first sheet lists the device identity as label and value pairs.
 * The second has one row per register: running number, address, name, code, type name, value and
 * description, with the value cell formatted according to the register's type name. On success the
 * user gets a notification naming the file. On failure the user is notified, the exception is
 * logged, and it propagates to the awaiting caller.
 */
using ClosedXML.Excel;
using System;
using System.Linq;
using System.Threading.Tasks;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Models;
using NLog;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Modules.SnapshotRegisters.Properties;

namespace Telecom.Flowmeter.Modules.SnapshotRegisters.Service
{
    internal sealed class SaveSnapshotToExcel
    {
        private ILogger Logger { get; }

        private INotificationService Notify { get; }


        /// <summary>
        /// Logger records unrecognised register types and failures; Notify shows the outcome to the
        /// user.
        /// </summary>
        public SaveSnapshotToExcel(ILogger logger, INotificationService notify)
        {
            Logger = logger;
            Notify = notify;
        }

        public async Task SaveSnapshot(SnapshotModel snapshot, string file)
        {
            // The whole build and save run inside Task.Run, so an exception thrown in the lambda
            // reaches the caller through the awaited task.
            await Task.Run(() =>
            {
                try
                {
                    var workbook = new XLWorkbook();
               
                    var worksheetMain = workbook.Worksheets.Add("Информация");
                    var worksheetRegisters = workbook.Worksheets.Add("Регистры");

                    worksheetMain.Cell(1, 1).Value = "Тип устройства";
                    worksheetMain.Cell(2, 1).Value = "Прошивка";
                    worksheetMain.Cell(3, 1).Value = "Серийный номер";

                    // Identity values go in column B beside the labels in column A. A null
                    // DeviceIdent, DeviceType or SerialNumber throws here and ends in the catch
                    // block, so nothing is saved.
                    worksheetMain.Cell(1, 2).Value = snapshot.DeviceIdent.DeviceType.ToString();
                    worksheetMain.Cell(2, 2).Value = snapshot.DeviceIdent.Firmware.ToString();
                    worksheetMain.Cell(3, 2).Value = snapshot.DeviceIdent.SerialNumber.ToString();

                    worksheetMain.Column(1).Width = 20.0;
                    worksheetMain.Column(2).Width = 50.0;

                    // Register sheet layout: A holds the row number, B the address, C the name, D
                    // the code, E the type name, F the value and G the description. The variable
                    // numbering does not follow the column order.
                    var column = 3;
                    var column1 = 2;
                    var column2 = 4;
                    var column3 = 5;
                    var column4 = 6;
                    var column5 = 7;

                    worksheetRegisters.Cell(1, column).Value = "Имя";
                    worksheetRegisters.Cell(1, column1).Value = "Адрес";
                    worksheetRegisters.Cell(1, column2).Value = "Код";
                    worksheetRegisters.Cell(1, column3).Value = "Тип регистра";
                    worksheetRegisters.Cell(1, column4).Value = "Значение";
                    worksheetRegisters.Cell(1, column5).Value = "Описание";

                    for (int i = 0; i < snapshot.Registers.Count(); i++)
                    {
                        // Row 1 is the header, so register i goes to row i + 2 and is numbered i +
                        // 1. For example, the first register (i = 0) fills row 2 with number 1.
                        var offset = 2;
                        worksheetRegisters.Cell(i + offset, 1).Value = i + 1;

                        worksheetRegisters.Cell(i + offset, column).Value = snapshot.Registers[i].Name?.ToString();
                        worksheetRegisters.Cell(i + offset, column1).Value = snapshot.Registers[i].Address.ToString();
                        worksheetRegisters.Cell(i + offset, column2).Value = snapshot.Registers[i].Code?.ToString();
                        worksheetRegisters.Cell(i + offset, column3).Value = snapshot.Registers[i].RegisterSystemType.Name?.ToString();
                        worksheetRegisters.Cell(i + offset, column5).Value = snapshot.Registers[i].Description?.ToString();

                        // The format is chosen by the short type name. Single and Double get four
                        // decimals, the integer cases get built-in format 1 (whole number), and
                        // String gets the text format "@". Any other name is logged and leaves
                        // only the value cell empty.
                        switch (snapshot.Registers[i].RegisterSystemType.Name)
                        {
                            case "Single":
                                worksheetRegisters.Cell(i + offset, column4).Style.NumberFormat.Format = "0.0000";
                                worksheetRegisters.Cell(i + offset, column4).DataType = XLDataType.Number;
                                // The value is written as its string form with commas turned into
                                // points, so a value rendered as "12,5" under a comma-decimal
                                // culture is stored as "12.5".
                                worksheetRegisters.Cell(i + offset, column4).Value = snapshot.Registers[i].Value?.ToString().Replace(',', '.');
                                break;
                            case "UInt16":
                                worksheetRegisters.Cell(i + offset, column4).Style.NumberFormat.NumberFormatId = 1;
                                worksheetRegisters.Cell(i + offset, column4).DataType = XLDataType.Number;
                                worksheetRegisters.Cell(i + offset, column4).Value = snapshot.Registers[i].Value?.ToString();
                                break;
                            case "Int16":
                                worksheetRegisters.Cell(i + offset, column4).Style.NumberFormat.NumberFormatId = 1;
                                worksheetRegisters.Cell(i + offset, column4).DataType = XLDataType.Number;
                                worksheetRegisters.Cell(i + offset, column4).Value = snapshot.Registers[i].Value?.ToString();
                                break;
                            case "UInt32":
                                worksheetRegisters.Cell(i + offset, column4).Style.NumberFormat.NumberFormatId = 1;
                                worksheetRegisters.Cell(i + offset, column4).DataType = XLDataType.Number;
                                worksheetRegisters.Cell(i + offset, column4).Value = snapshot.Registers[i].Value?.ToString();
                                break;
                            case "UInt64":
                                worksheetRegisters.Cell(i + offset, column4).Style.NumberFormat.NumberFormatId = 1;
                                worksheetRegisters.Cell(i + offset, column4).DataType = XLDataType.Number;
                                worksheetRegisters.Cell(i + offset, column4).Value = snapshot.Registers[i].Value?.ToString();
                                break;
                            case "Double":
                                worksheetRegisters.Cell(i + offset, column4).Style.NumberFormat.Format = "0.0000";
                                worksheetRegisters.Cell(i + offset, column4).DataType = XLDataType.Number;
                                worksheetRegisters.Cell(i + offset, column4).Value = snapshot.Registers[i].Value?.ToString().Replace(',', '.');
                                break;
                            case "String":
                                worksheetRegisters.Cell(i + offset, column4).Style.NumberFormat.Format = "@";
                                worksheetRegisters.Cell(i + offset, column4).Value = snapshot.Registers[i].Value?.ToString();
                                break;
                            default:  Logger.Error("Нераспознанный тип регистра"); break;
                        }
                     
                    }

                    worksheetRegisters.Column(column).Width = 65.0;
                    worksheetRegisters.Column(column1).Width = 7.0;
                    worksheetRegisters.Column(column2).Width = 50.0;
                    worksheetRegisters.Column(column3).Width = 20.0;
                    worksheetRegisters.Column(column4).Width = 20.0;
                    worksheetRegisters.Column(column5).Width = 65.0;
                    // The auto-filter spans the header row from column A to G, covering every
                    // exported column.
                    worksheetRegisters.Range(1, 1, 1, column5).SetAutoFilter();
                    // Marks the register sheet's tab as selected in the saved workbook.
                    worksheetRegisters.SetTabSelected();

                    // SaveAs creates or overwrites the target path, and the success message is
                    // shown only after it returns.
                    workbook.SaveAs(file);
                    Notify.ShowSuccess(string.Format(Resources.SuccessSavedToExcel, file), true);
                }
                catch (Exception exception)
                {
                    // The user is told the file was not saved, the exception is logged, and then
                    // it is rethrown so the caller's await fails too.
                    Notify.ShowError(string.Format(Resources.UnsavedToExcel, file),true); 
                    Logger.Error(exception);
                    throw exception;
                }

            });
        }
    }
}
