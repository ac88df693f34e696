/*
 * Shows the liquid ultrasonic sheet by placing a new ReadableFormUltraSonicView on the single page
 * of a FixedDocument. CreateReport builds the page in the constructor, and Document is the
 * bindable result.
 */
using NLog;
using Prism.Mvvm;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Documents;
using Telecom.Flowmeter.BusinessAccess.Enums;
using Telecom.Flowmeter.BusinessAccess.Models;
using Telecom.Flowmeter.Modules.Shields.Views;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Extensions;

namespace Telecom.Flowmeter.Modules.Shields.ViewModels
{
    class ShieldLiquidUltraSonicViewModel : BindableBase
    {
        private NLog.ILogger _logger;
        List<RegisterModel> _Registers = new List<RegisterModel>();
        public FixedDocument _document = null;
        public ShieldLiquidUltraSonicViewModel(NLog.ILogger logger)
        {
            _logger = logger;
            Document = CreateReport(new ReadableFormUltraSonicView());
        }
        /// <summary>
        /// The control is added as the sole child of one FixedPage; an element that already has a
        /// WPF parent cannot be added again.
        /// </summary>
        private FixedDocument CreateReport(UserControl userControl)
        {
            FixedDocument document = new FixedDocument();
            PageContent pageContent1 = new PageContent();
            FixedPage fixedPage = new FixedPage();
            fixedPage.Children.Add(userControl);
            pageContent1.Child = fixedPage;
            document.Pages.Add(pageContent1);
            return document;
        }
        public FixedDocument Document
        {
            get => _document;
            set => SetProperty(ref _document, value);
        }

        /// <summary>
        /// Drops the document reference only, without notifying bound views through SetProperty.
        /// </summary>
        public void Dispose()
        {
            _document = null;
        }
    }
}
