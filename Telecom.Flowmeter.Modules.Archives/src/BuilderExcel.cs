/*
 * Builds an .xlsx report from an array of archive records and writes it to a stream supplied by
 * the caller. The public CreateReport creates the package, a stylesheet, one worksheet part and
 * the workbook's sheet list. It then streams the worksheet XML in a fixed order: column widths, a
 * title row, a header row at row 4, and data rows starting at row 5. The header is chosen by
 * reflection over the DisplayExtAttribute on T's properties. The resulting property/DataType pairs
 * drive every data row, so cells line up under their headers, and raw uint values are turned into
 * dates or durations where the attribute asks for it. The "s" style indices written in InsertCell
 * and CreateHeader are positions in the CellFormats list from GenerateStyleSheet, so the two must
 * be changed together.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Telecom.Flowmeter.Modules.Archives.Models;
using Telecom.Flowmeter.Modules.Archives.Properties;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.Archives
{
    /// <summary>
    /// Stateless apart from the four constructor values. Each CreateReport call builds a complete,
    /// independent workbook.
    /// </summary>
    internal class BuilderExcel<T> where T : class
    {
        /// <summary>
        /// Picks the title label in TypeArchive and, for the two special record types, which
        /// DisplayExtAttribute set filters the header columns.
        /// </summary>
        private Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType _archiveType;
        /// <summary>
        /// Used together with _archiveType in CreateHeader to choose between the Set1, Set2 and
        /// Set3 column filters.
        /// </summary>
        private bool _isOldArchive;
        private string _serialNumber;
        private string _deviceName;
        /// <summary>
        /// Only stores the values. The serial and device name go verbatim into the title text, so
        /// null values appear there as empty text.
        /// </summary>
        public BuilderExcel(Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType archiveType, bool IsOldArchive, string serial, string deviceName)
        {
            _archiveType = archiveType;
            _serialNumber = serial;
            _deviceName = deviceName;
            _isOldArchive = IsOldArchive;
        }

        /// <summary>
        /// Validates the stream, then builds the package parts in dependency order. The stylesheet
        /// and worksheet part must exist before CreateSheets, which needs the worksheet part's
        /// relationship id. Disposing the document at the end of the using block is what flushes
        /// the package into outputStream.
        /// </summary>
        public void CreateReport(Stream outputStream, T[] models, String workSheetName)
        {
            if (outputStream == null)
                throw new ArgumentNullException("outputStream", Resources.FileUploadingNotFound);

            if (!outputStream.CanWrite)
                throw new Exception(Resources.FileIsReadOnly);

            using (var document = SpreadsheetDocument.Create(outputStream, SpreadsheetDocumentType.Workbook))
            {
                // The workbook part has to exist before any part can be added under it.
                document.AddWorkbookPart();
                var wbStylesPart = document.WorkbookPart.AddNewPart<WorkbookStylesPart>();
                wbStylesPart.Stylesheet = GenerateStyleSheet();
                wbStylesPart.Stylesheet.Save();
                var worksheetPart = document.WorkbookPart.AddNewPart<WorksheetPart>();

                CreateSheets(document, worksheetPart, workSheetName);

                CreateReport(models, worksheetPart);
            }
        }

        /// <summary>
        /// Streams the sheet XML with OpenXmlWriter rather than building a DOM, so memory does not
        /// grow with the number of records. Any exception from the steps is replaced by a generic
        /// Exception carrying the CreatingReportError resource text.
        /// </summary>
        private void CreateReport(T[] models, WorksheetPart worksheetPart)
        {
            OpenXmlWriter xmlWriter = OpenXmlWriter.Create(worksheetPart);
            try
            {
                // Worksheet children are written in schema order: Columns must come before
                // SheetData.
                xmlWriter.WriteStartElement(new Worksheet());
                CreateColumns(xmlWriter);
                xmlWriter.WriteStartElement(new SheetData());
                SetTitle(xmlWriter);

                var headerCreatedProps = CreateHeader(xmlWriter);
                CreateRows(models, headerCreatedProps, xmlWriter);
            }
            catch
            {
                throw new Exception(Resources.CreatingReportError);
            }
            finally
            {
                // These two end elements close SheetData and then Worksheet, which were opened in
                // the try block.
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.Dispose();
            }
        }

        /// <summary>
        /// Writes one row per model, with one cell per header property in header order. The "r"
        /// attribute numbers rows explicitly from 5 because the header sits at row 4. For example,
        /// three models produce rows 5, 6 and 7. An empty models array writes no data rows.
        /// </summary>
        private void CreateRows(T[] models, Tuple<PropertyInfo, Type>[] properties, OpenXmlWriter xmlWriter)
        {
            try
            {
                var index = 5;
                foreach (T model in models)
                {
                    var rowAttr = new OpenXmlAttribute("r", null, index.ToString());
                    xmlWriter.WriteStartElement(new Row(), rowAttr);

                    foreach (var prop in properties)
                    {
                        var value = prop.Item1.GetValue(model);
                        // A null DataType means the attribute asked for no conversion, so the
                        // property value is written as it is.
                        if (prop.Item2 == null)
                            this.InsertCell(xmlWriter, value);
                        else
                            this.InsertCell(xmlWriter, this.ConvertType(value, prop.Item2));
                    }

                    xmlWriter.WriteEndElement();
                    index += 1;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Emits the first row without an "r" attribute, so it becomes row 1. Rows 2 and 3 are
        /// never written and stay blank. The empty cell comes first so that the title text lands in
        /// column B.
        /// </summary>
        private void SetTitle(OpenXmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(new Row());

            DateTime now = DateTime.Now;
            // The "00" format only sets a minimum of two digits, so day and month are zero-padded
            // while the year prints in full.
            string dt = string.Format("{0:00}.{1:00}.{2:00}", now.Day, now.Month, now.Year);

            string text = string.Format("{0} {1} от {2}, серийный номер прибора: {3}", TypeArchive(),
                                                                                    _deviceName,
                                                                                    dt,
                                                                                    _serialNumber);
            SetText(xmlWriter, "");
            SetText(xmlWriter, text);
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Maps the archive type to its title label. Any other enum value falls back to an empty
        /// label.
        /// </summary>
        private string TypeArchive()
        {
            switch (this._archiveType)
            {
                case Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType.Minute:
                    return "Минутный архив";
                case Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType.Hour:
                    return "Часовой архив";
                case Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType.Day:
                    return "Дневной архив";
                case Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType.Month:
                    return "Месячный архив";
                case Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType.Custom:
                    return "Пользовательский архив";
                case Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType.Consist:
                    return "Архив состава";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Writes an inline string cell ("t"="str") with no "s" attribute, so it takes style 0 from
        /// the stylesheet.
        /// </summary>
        private void SetText(OpenXmlWriter xmlWriter, string text)
        {
            xmlWriter.WriteStartElement(new Cell(),
                new OpenXmlAttribute("t", null, "str")
                );
            xmlWriter.WriteElement(new CellValue(text));
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Picks the cell type and style from the runtime type of the value. DateTime and TimeSpan
        /// are written as formatted text (style 2), so Excel does not treat them as date serials.
        /// float and double become numbers with style 5, four decimals. Unsigned integers use style
        /// 4, whole numbers. Everything else, including signed integers, decimals, strings and
        /// null, goes through Convert.ToString as text with style 2.
        /// </summary>
        private void InsertCell(OpenXmlWriter xmlWriter, object value)
        {
            if (value is DateTime)
            {
                xmlWriter.WriteStartElement(new Cell(),
                    new OpenXmlAttribute("t", null, "str"),
                    new OpenXmlAttribute("s", null, "2"));
                xmlWriter.WriteElement(new CellValue(((DateTime)value).ToString("dd.MM.yyyy HH:mm:ss")));
                xmlWriter.WriteEndElement();
            }
            else if (value is TimeSpan)
            {
                xmlWriter.WriteStartElement(new Cell(),
                                    new OpenXmlAttribute("t", null, "str"),
                                    new OpenXmlAttribute("s", null, "2"));
                xmlWriter.WriteElement(new CellValue(((TimeSpan)value).ToString()));
                xmlWriter.WriteEndElement();
            }
            else if (value is float || value is double)
            {
                xmlWriter.WriteStartElement(new Cell(),
                                                    new OpenXmlAttribute("t", null, "n"),
                                                    new OpenXmlAttribute("s", null, "5")); //номер в стилях, по умолчанию у Cell стиль = 0(text,left alignment)
                // Invariant culture always uses '.' as the decimal separator, which is what the
                // numeric cell value requires whatever the current locale is.
                xmlWriter.WriteElement(new CellValue(Convert.ToDouble(value).ToString(CultureInfo.InvariantCulture))); //CultureInfo.InvariantCulture - для правильного разделения дробных частей чисел
                xmlWriter.WriteEndElement();
            }
            else if (value is uint || value is ushort || value is ulong || value is byte)
            {
                xmlWriter.WriteStartElement(new Cell(),
                                new OpenXmlAttribute("t", null, "n"),
                                new OpenXmlAttribute("s", null, "4"));
                xmlWriter.WriteElement(new CellValue(value.ToString()));
                xmlWriter.WriteEndElement();
            }
            else
            {
                xmlWriter.WriteStartElement(new Cell(),
                                    new OpenXmlAttribute("t", null, "str"),
                                    new OpenXmlAttribute("s", null, "2"));
                xmlWriter.WriteElement(new CellValue(Convert.ToString(value)));
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Converts only a uint source. It becomes a DateTime through the Modbus converter's
        /// Unix-time conversion, or a TimeSpan of that many seconds. Any other pairing, and any
        /// exception raised during conversion, returns the original value unchanged.
        /// </summary>
        private object ConvertType(object value, Type type)
        {
            try
            {
                if (type == typeof(DateTime) && value is uint)
                {
                    return ModbusConverter.ConvertUnixTimeToDate((uint)value);
                }
                else if (type == typeof(TimeSpan) && value is uint)
                {
                    // Multiplies seconds by 10,000,000 ticks per second. The cast to long comes
                    // before the multiplication so the product cannot overflow uint. For example,
                    // 90 becomes 900,000,000 ticks, which prints as 00:01:30.
                    return new TimeSpan((long)(uint)value * 10000000);
                }

                return value;
            }
            catch
            {
                return value;
            }
        }

        /// <summary>
        /// Writes header row 4 with a fixed 60-point height and returns the property/DataType pairs
        /// in the same order as the header cells. CreateRows relies on that order for column
        /// alignment.
        /// </summary>
        private Tuple<PropertyInfo, Type>[] CreateHeader(OpenXmlWriter xmlWriter)
        {
            try
            {
                var rowAttr = new OpenXmlAttribute("r", null, "4");
                var heightAttr = new OpenXmlAttribute("ht", null, "60");
                var customHeightAttr = new OpenXmlAttribute("customHeight", null, "1");
                xmlWriter.WriteStartElement(new Row(), rowAttr, heightAttr, customHeightAttr);

                var propertyCreateProps = new List<Tuple<PropertyInfo, Type>>();

                var type = typeof(T);
                var properties = type.GetProperties();
                // The two named record types are narrowed to one attribute set chosen by archive
                // kind and age. Consist with a new archive uses Set2, any other type with a new
                // archive uses Set1, and any other type with an old archive uses Set3. A Consist
                // old archive keeps all properties.
                if (type.Name == "UzsArchiveRecordDto" || type.Name == "GasUltraSonicRecordDto")
                {
                    if (_archiveType != Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType.Consist && !_isOldArchive)
                        properties = properties.Where(p => p.GetCustomAttributes<DisplayExtAttribute>().Any(attr => attr.Set1)).ToArray();
                    if (_archiveType == Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType.Consist && !_isOldArchive)
                        properties = properties.Where(p => p.GetCustomAttributes<DisplayExtAttribute>().Any(attr => attr.Set2)).ToArray();
                    if (_archiveType != Telecom.Flowmeter.Modules.Archives.Enum.ArchiveType.Consist && _isOldArchive)
                        properties = properties.Where(p => p.GetCustomAttributes<DisplayExtAttribute>().Any(attr => attr.Set3)).ToArray();
                }

                // Properties without a DisplayExtAttribute produce neither a header cell nor a
                // data column.
                foreach (var prop in properties)
                {
                    var attrs = prop.GetCustomAttributes(typeof(DisplayExtAttribute), false);

                    if (attrs != null && attrs.Length > 0)
                    {
                        // Only the first DisplayExtAttribute on a property supplies the header
                        // text and the conversion type.
                        var attr = attrs[0] as DisplayExtAttribute;

                        if (attr != null)
                        {
                            xmlWriter.WriteStartElement(new Cell(), new OpenXmlAttribute("t", null, "str") /*тип текстовый*/ , new OpenXmlAttribute("s", null, "1") /*номер в стилях, по умолчанию у Cell стиль = 0(text,left alignment)*/ );
                            xmlWriter.WriteElement(new CellValue(attr.Name));
                            xmlWriter.WriteEndElement();

                            propertyCreateProps.Add(new Tuple<PropertyInfo, Type>(prop, attr.DataType));
                        }
                    }
                }

                return propertyCreateProps.ToArray();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                // Closes the header row even when the loop throws, keeping the writer's element
                // nesting consistent for the outer finally in CreateReport.
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// Sets custom widths only for columns B and C, where the title starts and the first header
        /// columns sit. All other columns keep the default width.
        /// </summary>
        private void CreateColumns(OpenXmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(new DocumentFormat.OpenXml.Spreadsheet.Columns());
            xmlWriter.WriteStartElement(new DocumentFormat.OpenXml.Spreadsheet.Column(),
                new OpenXmlAttribute("min", null, "2"),
                new OpenXmlAttribute("max", null, "2"),
                new OpenXmlAttribute("width", null, "13.4"),
                new OpenXmlAttribute("customWidth", null, "1"));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteStartElement(new DocumentFormat.OpenXml.Spreadsheet.Column(),
                new OpenXmlAttribute("min", null, "3"),
                new OpenXmlAttribute("max", null, "3"),
                new OpenXmlAttribute("width", null, "12.4"),
                new OpenXmlAttribute("customWidth", null, "1"));
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Writes the workbook XML with a single sheet, id 1. The sheet is linked to the worksheet
        /// part by its relationship id, and its name falls back to the Report resource when no name
        /// is given.
        /// </summary>
        private void CreateSheets(SpreadsheetDocument document, WorksheetPart worksheetPart, String workSheetName)
        {
            using (OpenXmlWriter xmlWriter = OpenXmlWriter.Create(document.WorkbookPart))
            {
                xmlWriter.WriteStartElement(new Workbook());
                xmlWriter.WriteStartElement(new DocumentFormat.OpenXml.Spreadsheet.Sheets());

                xmlWriter.WriteElement(new Sheet() { Name = workSheetName ?? Resources.Report, SheetId = 1, Id = document.WorkbookPart.GetIdOfPart(worksheetPart) });

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
            }
        }

        /// <summary>
        /// The order of each collection defines its ids. Fonts, fills and borders are referenced by
        /// position from the CellFormats entries, and each CellFormat's position is the "s" value
        /// written on cells.
        /// </summary>
        private Stylesheet GenerateStyleSheet()
        {
            Stylesheet stylesheet = new Stylesheet(
                    new NumberingFormats(
                        new NumberingFormat()
                        {
                            FormatCode = "0.0000",
                            NumberFormatId = 164
                        }
                    ),
                    new Fonts(
                            new Font(                                   //id=0
                                    new FontSize() { Val = 11 },
                                    new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = "000000" },
                                    new FontName() { Val = "Calibri" })
                            ,
                            new Font(                                   //id=1
                                    new Bold(),
                                    new FontSize() { Val = 11 },
                                    new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = "000000" },
                                    new FontName() { Val = "Calibri" })
                            ,
                            new Font(                                   //id=2
                                    new Italic(),
                                    new FontSize() { Val = 11 },
                                    new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = "000000" },
                                    new FontName() { Val = "Calibri" })
                            ,
                            new Font(                                   //id=3
                                    new FontSize() { Val = 16 },
                                    new DocumentFormat.OpenXml.Spreadsheet.Color() { Rgb = "000000" },
                                    new FontName() { Val = "Times New Roman" })
                    ),
                    new Fills(
                            new Fill(                                   //id=0
                                    new PatternFill()
                                    {
                                        PatternType = PatternValues.None
                                    }
                            ),
                            new Fill(                                   //id=1
                                    new PatternFill(
                                        new ForegroundColor { Rgb = "FFFFFF00" }
                                        )
                                    {
                                        // A solid pattern is needed for the foreground colour to
                                        // be drawn as the cell background.
                                        PatternType = PatternValues.Solid
                                    }
                            ),
                            new Fill(                                   //id=2
                                    new PatternFill(
                                        new ForegroundColor { Rgb = "70AD47" }
                                        )
                                    {
                                        // Fill id 2 is the fill that header style 1 applies.
                                        PatternType = PatternValues.Solid
                                    }
                            )
                    ),
                    new Borders(//Создаем первый столбец границы id=0
                           new Border(
                                    new LeftBorder(),
                                    new RightBorder(),
                                    new TopBorder(),
                                    new BottomBorder(),
                                    new DiagonalBorder()),
                    //создаем границы для таблицы
                           new Border(
                                    new LeftBorder(
                                        new DocumentFormat.OpenXml.Spreadsheet.Color { Auto = true }
                                        )
                                    { Style = BorderStyleValues.Thin },
                                    new RightBorder(
                                        new DocumentFormat.OpenXml.Spreadsheet.Color { Auto = true }
                                        )
                                    { Style = BorderStyleValues.Thin },
                                    new TopBorder(
                                        new DocumentFormat.OpenXml.Spreadsheet.Color { Auto = true }
                                        )
                                    { Style = BorderStyleValues.Thin },
                                    new BottomBorder(
                                        new DocumentFormat.OpenXml.Spreadsheet.Color { Auto = true }
                                        )
                                    { Style = BorderStyleValues.Thin },
                                    new DiagonalBorder())
                    ),
                    new CellFormats(
                            new CellFormat // normal text
                            {
                                FontId = 0,
                                FillId = 0,
                                BorderId = 0
                            },
                            new CellFormat(new Alignment
                            {
                                Horizontal = HorizontalAlignmentValues.Center,
                                Vertical = VerticalAlignmentValues.Center,
                                WrapText = true
                            }) // реестр
                            {
                                // Style 1, used for header cells: bold font, fill 2, thin borders,
                                // centred and wrapped so long names fit the 60-point row.
                                FontId = 1,
                                FillId = 2,
                                BorderId = 1,
                                ApplyFill = true
                            },
                            new CellFormat(new Alignment
                            {
                                Vertical = VerticalAlignmentValues.Center,

                            })// строки в реестре
                            {
                                // Style 2, used for text, date and duration cells: regular font
                                // with thin borders.
                                FontId = 0,
                                FillId = 0,
                                BorderId = 1,
                                ApplyBorder = true
                            }
                            , new CellFormat(
                                 new Alignment
                                 {
                                     Vertical = VerticalAlignmentValues.Center
                                 })
                            {
                                // Style 3 uses built-in number format 2, which shows two decimals.
                                FontId = 0,
                                FillId = 0,
                                BorderId = 1,
                                NumberFormatId = 2,
                                ApplyBorder = true,
                                ApplyNumberFormat = true
                            },
                            new CellFormat(
                                 new Alignment
                                 {
                                     Vertical = VerticalAlignmentValues.Center
                                 })
                            {
                                // Style 4, used for unsigned integers: built-in number format 1, a
                                // whole number with no decimals.
                                FontId = 0,
                                FillId = 0,
                                BorderId = 1,
                                NumberFormatId = 1,
                                ApplyBorder = true,
                                ApplyNumberFormat = true
                            },
                            new CellFormat(
                                 new Alignment
                                 {
                                     Vertical = VerticalAlignmentValues.Center
                                 })
                            {
                                // Style 5, used for float and double values: the custom format 164
                                // defined above, "0.0000", which shows four decimals.
                                FontId = 0,
                                FillId = 0,
                                BorderId = 1,
                                NumberFormatId = 164,
                                ApplyBorder = true,
                                ApplyNumberFormat = true
                            }
                    )
                );

            // The stylesheet is returned unsaved. CreateReport assigns it to the styles part and
            // saves it there.
            return stylesheet;
        }
    }
}
