/*
 * Streams a device-data-writing task into an .xlsx workbook with up to two sheets: one row per
 * frame of decoded register values, and one row per sensor reading with its raw bytes and the
 * fields that follow them. GetReportAsync creates the package, the stylesheet and whichever
 * worksheet parts the task asks for, and writes the workbook's sheet list. CreateReport then loads
 * each stored fragment from SQLite, deserializes it through a restricted binder and appends rows
 * with forward-only OpenXmlWriter instances. The worksheet parts and the cancellation token live
 * in fields that GetReportAsync sets and the helpers read, so one instance serves one report at a
 * time. Cell style indexes written by the row helpers point at positions in the stylesheet built
 * here, and progress is reported as a running count of frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using NLog;
using Telecom.Flowmeter.BusinessAccess;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Services.DeviceDataWriting.Properties;
using Telecom.Flowmeter.Services.DeviceDataWriting.Serializables;

namespace Telecom.Flowmeter.Services.DeviceDataWriting
{
    /// <summary>
    /// Turns the stored fragments of one writing task into spreadsheet rows; GetReportAsync is its
    /// only public entry point.
    /// </summary>
    internal class BuildExcel
    {
        /// <summary>
        /// Called after each frame with the number of frames written so far across all fragments,
        /// not a fraction; it may be null.
        /// </summary>
        private readonly Action<double> _progressChanged;

        /// <summary>
        /// Code page 1251 decoder, used only for string registers in Convert.
        /// </summary>
        private Encoding _encoding;
        private ILogger _logger;

        private ISqliteAccessService _sqliteAccessService;
        /// <summary>
        /// Stays null unless the task lists path numbers; a null part means no sensor sheet, and
        /// every sensor helper then skips its work.
        /// </summary>
        private WorksheetPart _sensorsWorkSheetPart;
        /// <summary>
        /// Stays null unless the task lists registers; null means no register sheet and no register
        /// rows.
        /// </summary>
        private WorksheetPart _registersWorkSheetPart;
        /// <summary>
        /// Copied from GetReportAsync so the frame loop can stop between frames.
        /// </summary>
        private CancellationToken _cancelToken;

        /// <summary>
        /// Count of raw data bytes at the start of each sensor record, each shown in its own cell;
        /// it is also the offset of the CRC that follows them.
        /// </summary>
        private const int DATA_LENGTH = 226;
        private const int CODE_PAGE = 1251;

        public BuildExcel(ISqliteAccessService sqliteAccessService, Action<double> progressChanged, ILogger logger)
        {
            _sqliteAccessService = sqliteAccessService;
            _logger = logger;
            _progressChanged = progressChanged;

            _encoding = Encoding.GetEncoding(CODE_PAGE);
        }

        /// <summary>
        /// Runs the whole build on a task-pool thread and completes once the package has been
        /// written to outputStream. If token is cancelled before the work starts, the task is
        /// cancelled without writing; once it is running, cancellation only stops further frames
        /// from being written. Any exception is logged and rethrown, so the returned task faults.
        /// </summary>
        public Task GetReportAsync(Stream outputStream, DeviceDataWritingTaskModel deviceDataWritingTask,
            CancellationToken token)
        {
            _cancelToken = token;

            return Task.Factory.StartNew(() =>
            {
                try
                {
                    // Disposing the document at the end of this block flushes the finished package
                    // into outputStream, so every part must be fully written inside it.
                    using (var document = SpreadsheetDocument.Create(outputStream, SpreadsheetDocumentType.Workbook))
                    {
                        // Add a WorkbookPart to the document.
                        document.AddWorkbookPart();

                        // Saved before any sheet is written because the row helpers refer to these
                        // formats by index.
                        var stylesPart = document.WorkbookPart.AddNewPart<WorkbookStylesPart>();

                        stylesPart.Stylesheet = GenerateStyleSheet();
                        stylesPart.Stylesheet.Save();

                        // Which sheets exist depends on the task's settings, not on what the
                        // stored fragments contain.
                        if (deviceDataWritingTask.PathNumbers != null && deviceDataWritingTask.PathNumbers.Length > 0)
                        {
                            _sensorsWorkSheetPart = document.WorkbookPart.AddNewPart<WorksheetPart>();
                        }

                        if (deviceDataWritingTask.Registers != null && deviceDataWritingTask.Registers.Length > 0)
                        {
                            _registersWorkSheetPart = document.WorkbookPart.AddNewPart<WorksheetPart>();
                        }

                        // Must follow the AddNewPart calls, since each sheet entry needs the
                        // relationship id of an existing part.
                        CreateSheets(document);

                        CreateReport(deviceDataWritingTask);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Error(ex);

                    throw ex;
                }

            }, token);
        }

        /// <summary>
        /// Writes both worksheets in one pass over the task's fragments, keeping a separate row
        /// counter per sheet. Rows start at 2 because row 1 is the header. The header is written
        /// only once, before the first fragment's frames, and takes its register columns from that
        /// fragment's metadata alone.
        /// </summary>
        private void CreateReport(DeviceDataWritingTaskModel deviceDataWritingTask)
        {
            var rowIndex1 = 2;
            var rowIndex2 = 2;

            double progress = 0;

            var isHeadersCreated = false;

            OpenXmlWriter xmlWriter1 = null;
            OpenXmlWriter xmlWriter2 = null;
            try
            {
                // Fragments are processed in the order returned here, and each frame's rows follow
                // in that order.
                var fragmentModels = _sqliteAccessService.DeviceDataWritingFragments.GetAll(deviceDataWritingTask.Id);

                // With no fragments and no sheet parts, there is nothing to write.
                if (fragmentModels.Count == 0 && _registersWorkSheetPart == null && _sensorsWorkSheetPart == null)
                {
                    return;
                }

                // Each writer opens Worksheet, writes the column widths (which must precede
                // SheetData) and leaves SheetData open for the rows; the finally block closes
                // both.
                if (_registersWorkSheetPart != null)
                {
                    xmlWriter1 = OpenXmlWriter.Create(_registersWorkSheetPart);
                    xmlWriter1.WriteStartElement(new Worksheet());
                    CreateRegisterColumns(xmlWriter1);
                    xmlWriter1.WriteStartElement(new SheetData());
                }

                if (_sensorsWorkSheetPart != null)
                {
                    xmlWriter2 = OpenXmlWriter.Create(_sensorsWorkSheetPart);
                    xmlWriter2.WriteStartElement(new Worksheet());
                    CreateSensorColumns(xmlWriter2);
                    xmlWriter2.WriteStartElement(new SheetData());
                }

                foreach (var fragmentModel in fragmentModels)
                {
                    var result = GetFragment(fragmentModel);

                    if (!isHeadersCreated)
                    {
                        // Both header methods ignore a null writer, so a sheet that does not exist
                        // is skipped without a check here.
                        CreateHeaderForRegisters(xmlWriter1, result.Info);
                        CreateHeaderForSensors(xmlWriter2);

                        isHeadersCreated = true;
                    }

                    if (result.Frames != null)
                    {
                        foreach (var frame in result.Frames)
                        {
                            // The break leaves only this fragment's frame loop; later fragments
                            // are still loaded, but each writes no rows.
                            if (_cancelToken.IsCancellationRequested)
                            {
                                break;
                            }

                            // Register rows need metadata to decode their values; sensor rows do
                            // not, so they are written even when Info is null.
                            if (result.Info != null)
                            {
                                CreateRegisterRows(xmlWriter1, result.Info, frame, ref rowIndex1);
                            }

                            CreateSensorRows(xmlWriter2, frame, ref rowIndex2);

                            // Example: two fragments of 50 frames each report the values 1 through
                            // 100.
                            progress++;

                            _progressChanged?.Invoke(progress);
                        }
                    }
                }
            }
            finally
            {
                // Closing the elements here, even after an exception, keeps each part's XML
                // correctly nested before the package is disposed.
                if (xmlWriter1 != null)
                {
                    xmlWriter1.WriteEndElement(); //SheetData
                    xmlWriter1.WriteEndElement(); //Worksheet

                    xmlWriter1.Dispose();
                }

                if (xmlWriter2 != null)
                {
                    xmlWriter2.WriteEndElement(); //SheetData

                    // MergeCells must come after SheetData in a worksheet. C1:HT1 spans the 226
                    // columns C through HT that hold the raw sensor bytes (C is column 3, and 3 +
                    // 226 − 1 = 228, which is HT), so the single SensorData header cell covers
                    // them all.
                    xmlWriter2.WriteStartElement(new MergeCells());

                    xmlWriter2.WriteStartElement(new MergeCell { Reference = "C1:HT1" });
                    xmlWriter2.WriteEndElement(); //MergeCell

                    xmlWriter2.WriteEndElement(); //MergeCells

                    xmlWriter2.WriteEndElement(); //Worksheet

                    xmlWriter2.Dispose();
                }
            }
        }

        /// <summary>
        /// Column A (time) is 24 wide and column B (sensor label) 17; the byte columns keep the
        /// default width.
        /// </summary>
        private void CreateSensorColumns(OpenXmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(new Columns());

            xmlWriter.WriteStartElement(new Column(), new[] { new OpenXmlAttribute("min", null, "1"),
                new OpenXmlAttribute("max", null, "1"),
                new OpenXmlAttribute("width", null, "24"),
                new OpenXmlAttribute("customWidth", null, "1") });
            xmlWriter.WriteEndElement(); //Column

            xmlWriter.WriteStartElement(new Column(), new[] { new OpenXmlAttribute("min", null, "2"),
                new OpenXmlAttribute("max", null, "2"),
                new OpenXmlAttribute("width", null, "17"),
                new OpenXmlAttribute("customWidth", null, "1") });
            xmlWriter.WriteEndElement(); //Column

            xmlWriter.WriteEndElement(); //Columns
        }

        private void CreateRegisterColumns(OpenXmlWriter xmlWriter)
        {
            xmlWriter.WriteStartElement(new Columns());

            xmlWriter.WriteStartElement(new Column(), new[] { new OpenXmlAttribute("min", null, "1"),
                new OpenXmlAttribute("max", null, "1"),
                new OpenXmlAttribute("width", null, "24"),
                new OpenXmlAttribute("customWidth", null, "1") });
            xmlWriter.WriteEndElement(); //Column

            // One width setting covers columns 2 to 100; register columns beyond 100 get the
            // default width.
            xmlWriter.WriteStartElement(new Column(), new[] { new OpenXmlAttribute("min", null, "2"),
                new OpenXmlAttribute("max", null, "100"),
                new OpenXmlAttribute("width", null, "17"),
                new OpenXmlAttribute("customWidth", null, "1") });
            xmlWriter.WriteEndElement(); //Column

            xmlWriter.WriteEndElement(); //Columns
        }

        /// <summary>
        /// Each sensor entry yields two rows, one for its A reading and one for its B reading, and
        /// advances the shared row counter by two. Sensor numbers are derived from the path: path n
        /// gives sensors 2n−1 and 2n, so path 3 labels its rows 5 and 6.
        /// </summary>
        private void CreateSensorRows(OpenXmlWriter xmlWriter, Frame frame, ref int rowIndex)
        {
            if (xmlWriter == null || frame.Sensors == null)
            {
                return;
            }

            foreach (Sensor s in frame.Sensors)
            {
                var index = s.PathNumber * 2;
                var index1 = index - 1;

                SensorPrint(xmlWriter, s.SensorA, s.CreatedSensorA, index1, rowIndex);

                rowIndex++;

                SensorPrint(xmlWriter, s.SensorB, s.CreatedSensorB, index, rowIndex);

                rowIndex++;
            }
        }

        /// <summary>
        /// Writes one row laid out as time, label, the 226 data bytes, then the fields decoded from
        /// the bytes after them. sensorData must hold at least 250 bytes: the CRC at 226–227, two
        /// doubles at 228–235 and 236–243, single bytes at 244 and 245, and a 32-bit value at
        /// 246–249. A shorter array makes BitConverter or the indexer throw, which fails the whole
        /// report.
        /// </summary>
        private void SensorPrint(OpenXmlWriter xmlWriter, byte[] sensorData, DateTime created, int sensorIndex,
            int rowIndex)
        {
            xmlWriter.WriteStartElement(new Row(), new[] { new OpenXmlAttribute("r", null, rowIndex.ToString()) });

            InsertCell(xmlWriter, created);

            // Resources.Sensor is a format string that takes the sensor number.
            InsertCell(xmlWriter, string.Format(Resources.Sensor, sensorIndex));

            for (int j = 0; j < DATA_LENGTH; j++)
            {
                InsertCell(xmlWriter, sensorData[j]);
            }

            // BitConverter reads these fields in the machine's byte order.
            var crc = BitConverter.ToUInt16(sensorData, DATA_LENGTH);
            var dataTime = BitConverter.ToDouble(sensorData, 228);
            var timeError = BitConverter.ToDouble(sensorData, 236);
            var agc = sensorData[244];
            var snr = sensorData[245];
            var id = BitConverter.ToUInt32(sensorData, 246);

            // The CRC is written as four-digit uppercase hex text, so 4660 appears as 0x1234.
            InsertCell(xmlWriter, string.Format("0x{0}", crc.ToString("X4")));
            // These land under the Error, Time1, Time2, AGC, SNR and ID headers in that order.
            // Their decoded types pick the cell style in InsertCell: doubles get style 5, and the
            // bytes and the uint get style 4.
            InsertCell(xmlWriter, dataTime);
            InsertCell(xmlWriter, timeError);
            InsertCell(xmlWriter, agc);
            InsertCell(xmlWriter, snr);
            InsertCell(xmlWriter, id);

            xmlWriter.WriteEndElement(); //Row
        }

        /// <summary>
        /// Writes one row per frame: the frame time in column A, then one cell per register.
        /// </summary>
        private void CreateRegisterRows(OpenXmlWriter xmlWriter, MetaInfo[] metaInfo, Frame frame, ref int rowIndex)
        {
            if (xmlWriter == null)
            {
                return;
            }

            // Rows carry explicit r attributes, so the counter must rise strictly from one call to
            // the next.
            xmlWriter.WriteStartElement(new Row(), new[] { new OpenXmlAttribute("r", null, rowIndex.ToString()) });

            InsertCell(xmlWriter, frame.Created);

            // Register i is decoded with metaInfo[i], so the frame's registers must come in the
            // same order as the metadata and be no more in number. A frame whose read failed has
            // none, and its row holds only the time.
            for (int i = 0; i < frame.Registers?.Length; i++)
            {
                InsertCell(xmlWriter, Convert(frame.Registers[i].Value, metaInfo[i].SystemType));
            }

            xmlWriter.WriteEndElement(); //Row

            rowIndex++;
        }
        /// <summary>
        /// Chooses the cell type and style from the runtime type of value. The s attribute is an
        /// index into CellFormats from GenerateStyleSheet: 2 is bordered text, 4 the integer format
        /// and 5 the four-decimal number.
        /// </summary>
        private void InsertCell(OpenXmlWriter xmlWriter, object value)
        {
            if (value is DateTime)
            {
                // Dates are written as formatted text rather than date serials, so the sheet shows
                // exactly what Resources.DateTimeFormat produces.
                xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                    new OpenXmlAttribute("s", null, "2") });
                xmlWriter.WriteElement(new CellValue(((DateTime)value).ToString(Resources.DateTimeFormat)));
                xmlWriter.WriteEndElement(); //Cell
            }
            else if (value is double)
            {
                // Only NaN is replaced with 0 here.
                if (double.IsNaN((double)value))
                {
                    value = 0d;
                }

                xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "n"),
                    new OpenXmlAttribute("s", null, "5") });
                // Invariant culture keeps the decimal separator as '.', as the file format needs,
                // whatever the thread's culture.
                xmlWriter.WriteElement(new CellValue(System.Convert.ToDouble(value).ToString(System.Globalization.CultureInfo.InvariantCulture)));
                xmlWriter.WriteEndElement(); //Cell
            }
            else if (value is float)
            {
                if (float.IsNaN((float)value))
                {
                    value = 0f;
                }

                xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "n"),
                    new OpenXmlAttribute("s", null, "5") });
                xmlWriter.WriteElement(new CellValue(System.Convert.ToSingle(value).ToString(System.Globalization.CultureInfo.InvariantCulture)));
                xmlWriter.WriteEndElement(); //Cell
            }
            else if (value is uint || value is ushort || value is ulong || value is byte)
            {
                xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "n"),
                    new OpenXmlAttribute("s", null, "4") });
                xmlWriter.WriteElement(new CellValue(value.ToString()));
                xmlWriter.WriteEndElement(); //Cell
            }
            else
            {
                // Strings, signed integers and null all end up here; null writes an empty text
                // cell, which keeps the later cells in their columns.
                xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                    new OpenXmlAttribute("s", null, "2") });
                xmlWriter.WriteElement(new CellValue(value?.ToString() ?? string.Empty));
                xmlWriter.WriteEndElement(); //Cell
            }
        }

        /// <summary>
        /// Writes header row 1 for the register sheet, 60 high so the wrapped titles fit. Each
        /// register column is titled Name(Address), e.g. Flow(12), in the same order as metaInfo
        /// and so as the values in CreateRegisterRows. A null metaInfo leaves only the Time header.
        /// </summary>
        private void CreateHeaderForRegisters(OpenXmlWriter xmlWriter, MetaInfo[] metaInfo)
        {
            if (xmlWriter == null)
            {
                return;
            }

            xmlWriter.WriteStartElement(new Row(), new[] { new OpenXmlAttribute("r", null, "1"),
                new OpenXmlAttribute("ht", null, "60"),
                new OpenXmlAttribute("customHeight", null, "1") });


            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue(Resources.Time));
            xmlWriter.WriteEndElement(); //Cell

            foreach (var info in metaInfo ?? new MetaInfo[0])
            {
                xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                    new OpenXmlAttribute("s", null, "1") });
                xmlWriter.WriteElement(new CellValue($"{info.Name}({info.Address})"));
                xmlWriter.WriteEndElement(); //Cell
            }

            xmlWriter.WriteEndElement(); //Row
        }

        /// <summary>
        /// Writes header row 1 for the sensor sheet; it must match the column layout of
        /// SensorPrint.
        /// </summary>
        private void CreateHeaderForSensors(OpenXmlWriter xmlWriter)
        {
            if (xmlWriter == null)
            {
                return;
            }

            xmlWriter.WriteStartElement(new Row(), new[] { new OpenXmlAttribute("r", null, "1"),
                new OpenXmlAttribute("ht", null, "30"),
                new OpenXmlAttribute("customHeight", null, "1") });


            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue(Resources.Time));
            xmlWriter.WriteEndElement(); //Cell

            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue(Resources.Sensors));
            xmlWriter.WriteEndElement(); //Cell

            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue(Resources.SensorData));
            xmlWriter.WriteEndElement(); //Cell

            // Adds 225 empty styled cells after the SensorData cell, filling D1 through HT1, so
            // the merge range C1:HT1 has a cell for each of the 226 byte columns.
            for (int i = 1; i < DATA_LENGTH; i++)
            {
                xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                    new OpenXmlAttribute("s", null, "1") });
                xmlWriter.WriteEndElement(); //Cell
            }

            // These six titles sit over the CRC, the two doubles, AGC, SNR and ID written by
            // SensorPrint.
            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue("Error"));
            xmlWriter.WriteEndElement(); //Cell

            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue("Time1"));
            xmlWriter.WriteEndElement(); //Cell

            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue("Time2"));
            xmlWriter.WriteEndElement(); //Cell

            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue("AGC"));
            xmlWriter.WriteEndElement(); //Cell

            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue("SNR"));
            xmlWriter.WriteEndElement(); //Cell

            xmlWriter.WriteStartElement(new Cell(), new[] { new OpenXmlAttribute("t", null, "str"),
                new OpenXmlAttribute("s", null, "1") });
            xmlWriter.WriteElement(new CellValue("ID"));
            xmlWriter.WriteEndElement(); //Cell

            xmlWriter.WriteEndElement(); //Row
        }
        /// <summary>
        /// Reads one fragment's bytes and deserializes them with BinaryFormatter, limited by
        /// FragmentBinder. Any failure, including a refused type, is logged and replaced by a new
        /// Fragment, so one unreadable fragment does not stop the report.
        /// </summary>
        private Fragment GetFragment(DeviceDataWritingFragmentModel fragmentModel)
        {
            try
            {
                var data = _sqliteAccessService.DeviceDataWritingFragments.GetData(fragmentModel.Id);

                using (var ms = new MemoryStream(data))
                {
                    var formatter = new BinaryFormatter { Binder = new FragmentBinder() };

                    return (Fragment)formatter.Deserialize(ms);
                }
            }
            catch (Exception ex)
            {
                _logger.Error(ex);

                return new Fragment();
            }
        }

        /// <summary>
        /// Writes the workbook part's XML listing the sheets, with the registers sheet first when
        /// both exist. Each Sheet links to its worksheet part through the relationship id from
        /// GetIdOfPart. Sheet ids 1 and 2 are fixed, so a workbook with only the sensor sheet holds
        /// sheet id 2 alone.
        /// </summary>
        private void CreateSheets(SpreadsheetDocument document)
        {
            using (var writer = OpenXmlWriter.Create(document.WorkbookPart))
            {
                writer.WriteStartElement(new Workbook());
                writer.WriteStartElement(new Sheets());

                if (_registersWorkSheetPart != null)
                {
                    writer.WriteElement(new Sheet
                    {
                        Name = Resources.Registers, SheetId = 1,
                        Id = document.WorkbookPart.GetIdOfPart(_registersWorkSheetPart)
                    });
                }

                if (_sensorsWorkSheetPart != null)
                {
                    writer.WriteElement(new Sheet
                    {
                        Name = Resources.Sensors2, SheetId = 2,
                        Id = document.WorkbookPart.GetIdOfPart(_sensorsWorkSheetPart)
                    });
                }

                writer.WriteEndElement(); //Sheets
                writer.WriteEndElement(); //Workbook
            }
        }

        /// <summary>
        /// Builds the styles that other methods refer to by index, so entries must not be
        /// reordered: font 0 is regular, font 1 bold, fill 2 solid green and border 1 thin on four
        /// sides. Cell format 1 is the header (bold, green, centered, wrapped), 2 bordered text, 4
        /// built-in number format 1 and 5 custom format 164 with four decimals. Custom number
        /// formats use ids of 164 or above, since lower ids are built in.
        /// </summary>
        private Stylesheet GenerateStyleSheet()
        {
            return new Stylesheet(
                new NumberingFormats(
                    new NumberingFormat { NumberFormatId = 164, FormatCode = "0.0000" }
                ),
                new Fonts(
                    new Font(
                        new FontSize { Val = 11 },
                        new Color { Rgb = "000000" },
                        new FontName { Val = "Calibri" }),
                    new Font(
                        new Bold(),
                        new FontSize { Val = 11 },
                        new Color { Rgb = "000000" },
                        new FontName { Val = "Calibri" }),
                    new Font(
                        new Italic(),
                        new FontSize { Val = 11 },
                        new Color { Rgb = "000000" },
                        new FontName { Val = "Calibri" }),
                    new Font(
                        new FontSize { Val = 16 },
                        new Color { Rgb = "000000" },
                        new FontName { Val = "Times New Roman" })
                ), //Fonts
                new Fills(
                    new Fill(new PatternFill { PatternType = PatternValues.None }),
                    new Fill(
                        new PatternFill(new ForegroundColor { Rgb = "FFFFFF00" })
                        {
                            PatternType =
                                PatternValues.Solid
                        }),
                    new Fill(
                        new PatternFill(new ForegroundColor { Rgb = "70AD47" })
                        {
                            PatternType =
                                PatternValues.Solid
                        })
                ), //Fills
                new Borders(
                    new Border( //Border index=0
                        new LeftBorder(), new RightBorder(), new TopBorder(), new BottomBorder(), new DiagonalBorder()),
                    new Border( //Border index=1
                        new LeftBorder(new Color { Auto = true }) { Style = BorderStyleValues.Thin },
                        new RightBorder(new Color { Auto = true }) { Style = BorderStyleValues.Thin },
                        new TopBorder(new Color { Auto = true }) { Style = BorderStyleValues.Thin },
                        new BottomBorder(new Color { Auto = true }) { Style = BorderStyleValues.Thin },
                        new DiagonalBorder())),
                new CellFormats(
                    new CellFormat { FontId = 0, FillId = 0, BorderId = 0 }, //CellFormats index=0

                    new CellFormat
                        //CellFormats index=1
                        { FontId = 1, FillId = 2, BorderId = 1, ApplyFill = true,
                            Alignment =
                                new Alignment
                                {
                                    Horizontal = HorizontalAlignmentValues.Center,
                                    Vertical = VerticalAlignmentValues.Center
                                    ,
                                    WrapText = true
                                }
                        }, new CellFormat
                        //CellFormats index=2
                        { FontId = 0, FillId = 0, BorderId = 1, ApplyBorder = true,
                            Alignment =
                                new Alignment { Vertical = VerticalAlignmentValues.Center }
                        }, new CellFormat
                        //CellFormats index=3
                        {
                            FontId = 0,
                            FillId = 0,
                            BorderId = 1,
                            NumberFormatId = 2,
                            ApplyBorder = true,
                            ApplyNumberFormat = true,
                            Alignment =
                                new Alignment { Vertical = VerticalAlignmentValues.Center },
                        },
                    new CellFormat
                    {
                        FontId = 0,
                        FillId = 0,
                        BorderId = 1,
                        NumberFormatId = 1,
                        ApplyBorder = true,
                        ApplyNumberFormat = true,
                        Alignment =
                            new Alignment { Vertical = VerticalAlignmentValues.Center }
                    },
                    new CellFormat
                    {
                        FontId = 0,
                        FillId = 0,
                        BorderId = 1,
                        NumberFormatId = 164,
                        ApplyBorder = true,
                        ApplyNumberFormat = true,
                        Alignment =
                            new Alignment { Vertical = VerticalAlignmentValues.Center }
                    })
            ); //CellFormats
        }

        /// <summary>
        /// Decodes a register's raw bytes into the type named by its metadata, reading from offset
        /// 0 in the machine's byte order; the array must be at least as long as the target type, or
        /// BitConverter throws. A null array or an unlisted type returns null, which InsertCell
        /// writes as an empty cell.
        /// </summary>
        private object Convert(byte[] obj, Type toType)
        {
            if (obj == null)
            {
                return null;
            }

            if (toType == typeof(uint))
            {
                return BitConverter.ToUInt32(obj, 0);
            }

            if (toType == typeof(int))
            {
                return BitConverter.ToInt32(obj, 0);
            }

            if (toType == typeof(ushort))
            {
                return BitConverter.ToUInt16(obj, 0);
            }

            if (toType == typeof(short))
            {
                return BitConverter.ToInt16(obj, 0);
            }

            if (toType == typeof(float))
            {
                // Float infinities and NaN become 0 before they reach the sheet; doubles are not
                // checked here, and InsertCell replaces only their NaN.
                return ValidateFloat(BitConverter.ToSingle(obj, 0));
            }

            if (toType == typeof(ulong))
            {
                return BitConverter.ToUInt64(obj, 0);
            }

            if (toType == typeof(long))
            {
                return BitConverter.ToInt64(obj, 0);
            }

            if (toType == typeof(double))
            {
                return BitConverter.ToDouble(obj, 0);
            }

            if (toType == typeof(string))
            {
                // Every zero byte is removed, not just trailing padding, before decoding with code
                // page 1251; e.g. the bytes 41 00 42 00 read as AB.
                return _encoding.GetString(obj.Where(e => e != 0).ToArray());
            }

            return null;
        }

        /// <summary>
        /// Maps non-finite floats to 0 and passes every other value through unchanged.
        /// </summary>
        private float ValidateFloat(float value)
        {
            if (float.IsInfinity(value) || float.IsNaN(value))
            {
                return 0;
            }

            return value;
        }

        /// <summary>
        /// Resolves type names found in stored fragment data, refusing any type that a stored fragment
        /// does not hold.
        /// </summary>
        private sealed class FragmentBinder : SerializationBinder
        {
            /// <summary>
            /// Called for every type named in the stream, nested ones included, so a refusal
            /// anywhere rejects the whole fragment.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Only the simple name is compared; the version, culture and key parts of the
                // assembly name play no part in the check.
                var name = new AssemblyName(assemblyName).Name;

                // Only the fragment types of this assembly (Serializables) and, from mscorlib, the
                // holder that a serialized System.Type (MetaInfo.SystemType) is written as are
                // resolved. Delegate holders are always refused, and any other type fails the whole
                // deserialization.
                if ((name == "mscorlib" ? typeName != "System.UnitySerializationHolder"
                        : name != typeof(Fragment).Assembly.GetName().Name || !typeName.StartsWith(typeof(Fragment).Namespace + ".", StringComparison.Ordinal))
                    || typeName == "System.DelegateSerializationHolder")
                {
                    throw new SerializationException(string.Format("Type {0} is not allowed", typeName));
                }

                // Binds using the full assembly-qualified name; Type.GetType returns null if it
                // cannot load the type.
                return Type.GetType(string.Format("{0}, {1}", typeName, assemblyName));
            }
        }
    }
}
