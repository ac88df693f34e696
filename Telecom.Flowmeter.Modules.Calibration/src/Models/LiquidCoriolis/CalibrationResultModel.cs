/*
 * Holds the result of one checked quantity: a mean and a dispersion, each with its limit, and a
 * pass flag worked out once in the constructor. The private setters raise PropertyChanged, and
 * nothing outside the class can change the values.
 */
using Prism.Mvvm;
using System;
using System.Runtime.CompilerServices;

namespace Telecom.Flowmeter.Modules.Calibration.Models.LiquidCoriolis
{
    class CalibrationResultModel : BindableBase
    {

        public CalibrationResultModel(string name, double avg, double avgLim, double disp, double dispLim)
        {
            this.Name = name;
            this.Avg = avg;
            this.AvgLim = avgLim;
            this.Disp = disp;
            this.DispLim = dispLim;
            // The check passes only when the absolute mean is within AvgLim and Disp is within
            // DispLim. Example: avg −0.03, avgLim 0.05, disp 0.02, dispLim 0.01 gives false,
            // because the dispersion is over its limit. A NaN input makes its comparison false, so
            // Result is false.
            this.Result = (Math.Abs(this.Avg) <= this.AvgLim) & (this.Disp <= this.DispLim);
        }

        string _Name;
        public string Name
        {
            get { return _Name; }
            private set { this.SetProperty(ref this._Name, value); }
        }

        double _Avg;
        public double Avg
        {
            get { return _Avg; }
            private set { this.SetProperty(ref this._Avg, value); }
        }

        double _Disp;
        public double Disp
        {
            get { return _Disp; }
            private set { this.SetProperty(ref this._Disp, value); }
        }

        double _AvgLim;
        public double AvgLim
        {
            get { return _AvgLim; }
            private set { this.SetProperty(ref this._AvgLim, value); }
        }

        double _DispLim;
        public double DispLim
        {
            get { return _DispLim; }
            private set { this.SetProperty(ref this._DispLim, value); }
        }


        bool _Result;
        public bool Result
        {
            get { return _Result; }
            private set { this.SetProperty(ref this._Result, value); }
        }
    }
}
