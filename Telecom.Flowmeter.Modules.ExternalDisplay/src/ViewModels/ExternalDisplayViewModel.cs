/*
 * Backs the external display view. It adds no members of its own and only passes the container and
 * the module's localized title to UnloadableViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using Prism;
using Prism.Ioc;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Navigation;
using Unity;
using Telecom.Flowmeter.Infrastructure.ModbusHelpers;
using Telecom.Flowmeter.Services;
using Telecom.Flowmeter.Services.Modbus;
using Telecom.Flowmeter.Services.Modbus.Messages;
using Telecom.Flowmeter.Services.Modbus.Exceptions;
using Telecom.Flowmeter.Common.ViewModels;
using Telecom.Flowmeter.Modules.ExternalDisplay.Properties;

namespace Telecom.Flowmeter.Modules.ExternalDisplay.ViewModels
{
    class ExternalDisplayViewModel : UnloadableViewModel
    {
        /// <summary>
        /// The title text comes from the module's resource file, so changing it there changes the
        /// title given to the base class.
        /// </summary>
        public ExternalDisplayViewModel(IUnityContainer container) : base(container, Resources.ModuleTitle)
        {
        }
    }
}
