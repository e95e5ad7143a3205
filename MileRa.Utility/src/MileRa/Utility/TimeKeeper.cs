/*
 * Counts down a millisecond timeout on a Stopwatch: Set restarts the watch and stores the timeout,
 * the query methods compare elapsed time against it, and Sleep blocks until it runs out.
 */
using System.Threading;
using System.Diagnostics;
using NLog;

namespace MileRa.Utility
{
    public class TimeKeeper
    { 

        private Stopwatch _stopWatch = new Stopwatch();

        /// <summary>
        /// Timeout in milliseconds, counted from the last Set call.
        /// </summary>
        private long _timeout;

        /// <summary>
        /// A zero timeout means isRunning is false at once and Sleep returns immediately.
        /// </summary>
        public TimeKeeper()
            : this(0)
        { 
        }

        public TimeKeeper(long interval)
        {
            Set(interval);
        }

        public bool isRunning()
        { 
            return _stopWatch.ElapsedMilliseconds < _timeout;
        }

        public long GetRemainingTime()
        { 
            return _timeout - _stopWatch.ElapsedMilliseconds;
        }

        public long GetElapsedTime()
        {
            return _stopWatch.ElapsedMilliseconds;
        }

        public void Sleep()
        {
            // Remaining time is read again after each wake, so an early return from Thread.Sleep
            // leads to another sleep instead of ending the wait; with 5 ms remaining it sleeps 6
            // ms.
            for(long msec = GetRemainingTime(); 0 < msec; msec = GetRemainingTime())
            { 
                Thread.Sleep((int)msec + 1);
            }
        }

        public void Sleep(long interval)
        {
            Set(interval).Sleep();
        }

        /// <summary>
        /// Returns this so a call can chain, as Sleep(long) does.
        /// </summary>
        public TimeKeeper Set(long interval)
        { 
            _stopWatch.Reset();
            _stopWatch.Start();
            _timeout = interval;

            return this;
        }
    }
}
