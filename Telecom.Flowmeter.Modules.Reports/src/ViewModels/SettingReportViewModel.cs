/*
 * Builds printable FixedDocument reports from report views, placing each view on its own page with
 * a footer. The footer holds the meter's date and time, the current computer time, and the page
 * number and count. The constructor shows the combined four-page report at once; the other
 * commands replace Document with a single-page report. Saving writes the current Document to an
 * XPS file. Opening an XPS file returns its first document and keeps the package open until
 * Dispose.
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.Reports.Models;
using Telecom.Flowmeter.Modules.Reports.Properties;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Notification;
using Telecom.Flowmeter.Services.Modbus.Extensions;
using Telecom.Flowmeter.Services.Modbus.Promises;
using Telecom.Flowmeter.Modules.Reports.Views;
using Unity;
using System.Windows.Documents;
using System.Windows.Xps.Packaging;
using System.Printing;
using System.IO;
using Microsoft.Win32;
using System.Windows.Xps.Serialization;
using System.Windows;
using System.Windows.Controls;

using System.Windows.Xps;

namespace Telecom.Flowmeter.Modules.Reports.ViewModels
{
    class SettingReportViewModel : UnloadableViewModel
    {
        /// <summary>
        /// Backing field for Document, which the view binds to.
        /// </summary>
        public FixedDocument _document;
        public DelegateCommand PrintDocument { get; private set; }
        public DelegateCommand SaveDocument { get; private set; }

        public DelegateCommand ParameterReport { get; private set; }

        public DelegateCommand MeterReport { get; private set; }
        public DelegateCommand ParameterReport1 { get; private set; }

        public DelegateCommand ParameterReport2 { get; private set; }
     

  
        IModbus _modbusService;
        /// <summary>
        /// XPS packages opened by ReadDocumentf stay open so their pages remain loadable, and are
        /// closed together in Dispose.
        /// </summary>
        private readonly List<XpsDocument> _readPackages = new List<XpsDocument>();
        /// <summary>
        /// Footer offsets from the bottom and left edges of the page, in device-independent units.
        /// </summary>
        private const double DistanceBottomFooter = 10;
        private const double DistanceLeftFooter = 200;
     
        public SettingReportViewModel(IUnityContainer container, IModbus modbusService) :base(container)
        {
            _modbusService = modbusService;
            SaveDocument = new DelegateCommand(SaveDocumentf);
            ParameterReport = new DelegateCommand(ParameterReportShow);
            ParameterReport1 = new DelegateCommand(ParameterRepor1tShow);
            ParameterReport2 = new DelegateCommand(ParameterRepor2tShow);
            MeterReport = new DelegateCommand(MeterReportShow);
            // The combined report becomes the initial Document.
            PrintStartReport();
        }

        public override void Dispose()
        {
            foreach (var readPackage in _readPackages)
            {
                readPackage.Close();
            }
            _readPackages.Clear();
            base.Dispose();
        }
        /// <summary>
        /// Takes the device date/time register value, converts it to uint, then to a date, and
        /// formats it with the current culture.
        /// </summary>
        public string DateTimeFromMeter()
        {
            return ModbusConverter.ConvertToDate((uint)ModbusConverter.Convert1(_modbusService.GetRegisterByCode(RegisterCodeEnum.R0070DateTimeDevice).Value, typeof(uint))).ToString();
        }
        public void ParameterReportShow()
        {
            // Builds the four views as one document, one page each, in this order.
            Document = CreateReports(new UserControl[] { new ReportDeviceInfoView(), new ParameterReportView(), new ParameterReport1View(),new ParameterReport2View() });
        }

        public void ParameterRepor1tShow()
        {
            // Each show method creates new view instances, because a UIElement can have only one
            // parent and the earlier pages keep theirs.
            Document = CreateReport(new ParameterReport1View());
        }

        public void ParameterRepor2tShow()
        {
            Document = CreateReport(new ParameterReport2View());
        }
        public void MeterReportShow()
        {
            Document = CreateReport(new ReportDeviceInfoView());
        }
        public void PrintStartReport()
        {
            ParameterReportShow();
        }

        /// <summary>
        /// Does nothing when the dialog is cancelled.
        /// </summary>
        public void SaveDocumentf()
        {
            SaveFileDialog saveFile = new SaveFileDialog();
            saveFile.Filter = "XPS Files (*.xps)|*.xps";
            bool? userClickedOk = saveFile.ShowDialog();
            if (userClickedOk == true)
            {

                // An existing file chosen in the dialog is removed first, so it is overwritten.
                if (File.Exists(saveFile.FileName))
                {
                    File.Delete(saveFile.FileName);
                }
                using (XpsDocument xpsDoc = new XpsDocument(saveFile.FileName, FileAccess.Write))
                {
                    XpsDocumentWriter xw = XpsDocument.CreateXpsDocumentWriter(xpsDoc);
                    xw.Write(Document);
                }
            }
        }
        /// <summary>
        /// Returns the first document of the package's sequence without assigning it to Document,
        /// or null when the dialog is cancelled.
        /// </summary>
        public FixedDocument ReadDocumentf()
        {
            OpenFileDialog openFile = new OpenFileDialog();
            openFile.Filter = "XPS Files (*.xps)|*.xps";

            bool? userClickedOk = openFile.ShowDialog();
            FixedDocument doc;
            if (userClickedOk == true)
            {
                // The package stays open while its pages load; it is closed on Dispose.
                var package = new XpsDocument(openFile.FileName, FileAccess.Read);
                _readPackages.Add(package);
                {
                    doc = package.GetFixedDocumentSequence().References.First().GetDocument(false);
                }
            }
            else
            {
                return null;
            }
            return doc;
        }
        public FixedDocument Document { get { return _document; } set { SetProperty(ref _document, value, nameof(Document)); } }
        /// <summary>
        /// Passes the meter time, the current time, the page number and the page count as format
        /// arguments 0 to 3 of the footer resource.
        /// </summary>
        public TextBlock Footer(int Page,int Pages)
        {
            TextBlock footer = new TextBlock();
            footer.FontSize = 9;
            footer.Text = string.Format(Properties.Resources.Footer,DateTimeFromMeter(), DateTime.Now, Page,Pages);
            FixedPage.SetBottom(footer, DistanceBottomFooter);
            FixedPage.SetLeft(footer, DistanceLeftFooter);
            return footer;
        }
        /// <summary>
        /// Produces a single page numbered 1 of 1. The footer is added before the view, so the view
        /// is drawn over it where they overlap.
        /// </summary>
        private FixedDocument CreateReport(UserControl userControl)
        {
            FixedDocument document = new FixedDocument();
            PageContent page = new PageContent();
            FixedPage fixedPage = new FixedPage();
            fixedPage.Children.Add(Footer(1,1));
            fixedPage.Children.Add(userControl);
            page.Child = fixedPage;
            document.Pages.Add(page);
            return document;
        }

        /// <summary>
        /// Page numbers run from 1 to Pages.Length, so each footer shows its own position and the
        /// total page count.
        /// </summary>
        private FixedDocument CreateReports(UserControl[] Pages)
        {
            FixedDocument document = new FixedDocument();
            for(int i=0;i< Pages.Length;i++)
            {
                FixedPage fixedPage = new FixedPage();
                PageContent page = new PageContent();
                fixedPage.Children.Add(Footer(i+1, Pages.Length));
                fixedPage.Children.Add(Pages[i]);
                page.Child = fixedPage;
                document.Pages.Add(page);
            }
            return document;
        }
    }
}
