/*
 * Holds the start and end time of a played-back session and the time of its current frame; Current
 * starts at StartDate, and only this assembly moves it.
 */
using System;

namespace Telecom.Flowmeter.Services.Modbus.Broadcast
{
    public class TimeStamp
    {        
        public TimeStamp(DateTime startDate, DateTime endDate)
        {
            StartDate = startDate;
            EndDate = endDate;            
            Current = StartDate;
        }
        public DateTime StartDate { get; private set; }
        public DateTime EndDate { get; private set; }
        public DateTime Current { get; private set; }
        internal void SetCurrent(DateTime current)
        {
            Current = current;
        }
    }
}
