/*
 * Declares the read and write actions that a calculator view model must provide.
 */
namespace Telecom.Flowmeter.Modules.OilCalculator.ViewModels
{
    internal interface ICalculator
    {
        void WriteExecute();
        void ReadExecute();
    }
}
