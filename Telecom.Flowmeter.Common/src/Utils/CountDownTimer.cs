using System;
using System.Timers;

namespace Telecom.Flowmeter.Common.Utils
{
    /// <summary>
    /// One-shot countdown of minutes and seconds: Restart starts it again from the full time, and
    /// OnTimeLeft is raised once when the time has run out. Used to close a device session that
    /// has been idle too long.
    /// </summary>
    public sealed class CountDownTimer : IDisposable
    {
        private Timer _timer;

        public event ElapsedEventHandler OnTimeLeft;

        public CountDownTimer(int minutes, int seconds)
        {
            var interval = TimeSpan.FromMinutes(minutes) + TimeSpan.FromSeconds(seconds);
            // A zero span would not be accepted by Timer; the shortest countdown is 1 ms.
            _timer = new Timer(Math.Max(1, interval.TotalMilliseconds)) { AutoReset = false };
            _timer.Elapsed += Timer_Elapsed;
        }

        public TimeSpan Interval => TimeSpan.FromMilliseconds(_timer.Interval);

        public bool IsRunning => _timer?.Enabled ?? false;

        public void Restart()
        {
            _timer.Stop();
            _timer.Start();
        }

        public void Stop() => _timer?.Stop();

        private void Timer_Elapsed(object sender, ElapsedEventArgs e) => OnTimeLeft?.Invoke(this, e);

        public void Dispose()
        {
            if (_timer == null)
                return;

            _timer.Elapsed -= Timer_Elapsed;
            _timer.Dispose();
            _timer = null;
        }
    }
}
