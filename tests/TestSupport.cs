using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using Xunit;

// The stand-in router and the Wi-Fi stand-in are shared by the whole process, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MileRa.Tests
{
    /// <summary>
    /// Plays the UI thread for the view models: BackgroundWorker completions and command updates are
    /// posted here and run on the test thread by Pump, which records a step's exception in Errors and
    /// goes on.
    /// </summary>
    public sealed class UiThread : SynchronizationContext, IDisposable
    {
        readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> queue = new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();
        readonly SynchronizationContext previous = Current;
        public readonly List<Exception> Errors = new List<Exception>();

        public UiThread()
        {
            SetSynchronizationContext(this);
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            queue.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            d(state);
        }

        /// <summary>
        /// Runs posted work until done() holds or the time runs out; returns done().
        /// </summary>
        public bool Pump(Func<bool> done, int timeoutMs = 20000)
        {
            var watch = Stopwatch.StartNew();
            while (!done())
            {
                var left = timeoutMs - (int)watch.ElapsedMilliseconds;
                KeyValuePair<SendOrPostCallback, object> item;
                if (left <= 0 || !queue.TryTake(out item, left)) return done();
                try
                {
                    item.Key(item.Value);
                }
                catch (Exception e)
                {
                    Errors.Add(e);
                }
            }
            return true;
        }

        public void Dispose()
        {
            SetSynchronizationContext(previous);
        }
    }
}
