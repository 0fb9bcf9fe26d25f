// Stand-in for the platform's UI thread: one thread running a queue, with its SynchronizationContext.
using System;
using System.Collections.Concurrent;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Headless
{
    sealed class UiThread : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state, bool counts)> queue = new BlockingCollection<(SendOrPostCallback, object, bool)>();
        readonly Thread thread;
        int pending;
        int operations;

        /// <summary>
        /// Runs on the UI thread after each work item; a platform's next frame.
        /// </summary>
        public Action AfterEach;

        public Action<Exception> Unhandled;

        public UiThread()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == thread;

        /// <summary>
        /// Nothing queued or running, and no async void method (an event handler, a Command) still
        /// awaiting. Timer ticks do not count, since a repeating timer never stops.
        /// </summary>
        public bool IsIdle => Volatile.Read(ref pending) == 0 && Volatile.Read(ref operations) == 0;

        public override void Post(SendOrPostCallback d, object state) => Enqueue(d, state, true);

        public void PostTick(Action tick) => Enqueue(_ => tick(), null, false);

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            ExceptionDispatchInfo error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try { d(state); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    finally { done.Set(); }
                }, null);
                done.Wait();
            }
            error?.Throw();
        }

        public override void OperationStarted() => Interlocked.Increment(ref operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref operations);

        public override SynchronizationContext CreateCopy() => this;

        void Enqueue(SendOrPostCallback d, object state, bool counts)
        {
            if (counts)
                Interlocked.Increment(ref pending);
            queue.Add((d, state, counts));
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state, counts) in queue.GetConsumingEnumerable())
            {
                try { callback(state); }
                catch (Exception e) { Unhandled?.Invoke(e); }
                try { AfterEach?.Invoke(); }
                catch (Exception e) { Unhandled?.Invoke(e); }
                if (counts)
                    Interlocked.Decrement(ref pending);
            }
        }
    }
}
