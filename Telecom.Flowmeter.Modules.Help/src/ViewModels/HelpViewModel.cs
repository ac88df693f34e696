using System;
using System.Diagnostics;
using System.IO;
using Prism.Commands;
using Prism.Mvvm;
using Telecom.Flowmeter.Services.Notification;

namespace Telecom.Flowmeter.Modules.Help.ViewModels
{
    /// <summary>
    /// Opens the help file that is installed next to the program with the program the system
    /// associates with it; a missing file is reported as a warning.
    /// </summary>
    public class HelpViewModel : BindableBase
    {
        public const string HELP_FILE = "Help.pdf";

        private readonly INotificationService _notificationService;

        public HelpViewModel(INotificationService notificationService)
        {
            _notificationService = notificationService;
            ShowHelpCommand = new DelegateCommand(ShowHelp);
        }

        public DelegateCommand ShowHelpCommand { get; }

        public string HelpFilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, HELP_FILE);

        private void ShowHelp()
        {
            try
            {
                if (!File.Exists(HelpFilePath))
                {
                    _notificationService.ShowWarning($"The help file {HelpFilePath} is not found.");
                    return;
                }
                Process.Start(new ProcessStartInfo(HelpFilePath) { UseShellExecute = true });
            }
            catch (Exception e)
            {
                _notificationService.ShowError(e);
            }
        }
    }
}
