/*
 * Disposable polling job with Begin, End, an async request step taking an object argument, and a
 * calibration result.
 */
using System;
using System.Threading.Tasks;
using Telecom.Flowmeter.Modules.Calibration.Models.LiquidCoriolis;

namespace Telecom.Flowmeter.Modules.Calibration.Infrastructure
{
    internal interface IPollingProcess : IDisposable
    {
        Task RequestAsync(object monopolyObject);

        void Begin();

        void End();

        CalibrationResultModel Result { get; }
    }
}
