// Stand-in for Mono.Android, the Android API, which exists only on Android devices. Only the
// types and members the Android head (005) calls, doing their work on this machine: this file is
// the part of the device that the rest of the stand-in shares (its settings, the main looper, the
// activity stack, and what the user would see: toasts, dialogs and opened URIs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Android.App
{
    /// <summary>The device the activities run on; the device stand-in sets it up before the launch.</summary>
    internal static class DeviceHost
    {
        public static string PackageName { get; set; } = "";
        public static string DataFolder { get; set; } = "";
        /// <summary>The app's Resources folder (anim, layout, values, drawable).</summary>
        public static string ResourcesFolder { get; set; } = "";
        public static int ScreenWidth { get; set; } = 480;
        public static int ScreenHeight { get; set; } = 800;
        public static int DensityDpi { get; set; } = 240;
        public static Assembly? AppAssembly { get; set; }

        public static MainLooper Looper { get; } = new();
        public static List<Activity> BackStack { get; } = new();
        public static Activity? Current => BackStack.LastOrDefault();
        public static List<string> Toasts { get; } = new();
        public static List<string> OpenedUris { get; } = new();
        public static List<AlertDialog> Dialogs { get; } = new();
        public static bool Finished { get; set; }

        /// <summary>Creates the activity and runs its OnCreate, as the launcher and StartActivity do.</summary>
        public static void Launch(Type activityType)
        {
            var noHistory = Current?.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true;
            if (noHistory)
            {
                BackStack.RemoveAt(BackStack.Count - 1);
            }

            var activity = (Activity)Activator.CreateInstance(activityType)!;
            BackStack.Add(activity);
            activity.Create(null);
        }

        /// <summary>Maps an id of the app's Resource class back to its resource name.</summary>
        public static string ResourceName(string kind, int id)
        {
            var resource = AppAssembly?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType(kind) != null)
                ?? throw new InvalidOperationException("The app has no Resource class.");
            return resource.GetNestedType(kind)!.GetFields().First(f => (int)f.GetValue(null)! == id).Name;
        }
    }

    /// <summary>
    /// Android's main looper: one UI thread that runs what is posted to it, in order, each item no
    /// sooner than its time. The thread that calls Run is the UI thread.
    /// </summary>
    internal sealed class MainLooper : SynchronizationContext
    {
        private readonly object _gate = new();
        private readonly List<(DateTime Due, long Order, Action Work)> _queue = new();
        private long _order;

        public Thread? UiThread { get; private set; }

        public bool IsUiThread => Thread.CurrentThread == UiThread;

        public void Attach()
        {
            UiThread = Thread.CurrentThread;
            SetSynchronizationContext(this);
        }

        public void PostDelayed(TimeSpan delay, Action work)
        {
            lock (_gate)
            {
                _queue.Add((DateTime.UtcNow + delay, _order++, work));
                Monitor.PulseAll(_gate);
            }
        }

        public override void Post(SendOrPostCallback d, object? state) => PostDelayed(TimeSpan.Zero, () => d(state));

        public override void Send(SendOrPostCallback d, object? state)
        {
            if (IsUiThread)
            {
                d(state);
                return;
            }

            using var done = new ManualResetEventSlim();
            Exception? error = null;
            Post(_ =>
            {
                try
                {
                    d(state);
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    done.Set();
                }
            }, null);
            done.Wait();
            if (error != null)
            {
                throw error;
            }
        }

        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Runs due work until the time is up.</summary>
        public void Run(TimeSpan duration)
        {
            var end = DateTime.UtcNow + duration;
            while (true)
            {
                Action? work = null;
                lock (_gate)
                {
                    var now = DateTime.UtcNow;
                    var due = _queue.Where(q => q.Due <= now).OrderBy(q => q.Due).ThenBy(q => q.Order).FirstOrDefault();
                    if (due.Work != null)
                    {
                        _queue.Remove(due);
                        work = due.Work;
                    }
                    else if (now >= end)
                    {
                        return;
                    }
                    else
                    {
                        var next = _queue.Count == 0 ? end : _queue.Min(q => q.Due);
                        var wait = (next < end ? next : end) - now;
                        Monitor.Wait(_gate, wait > TimeSpan.Zero ? wait : TimeSpan.Zero);
                    }
                }

                work?.Invoke();
            }
        }

        /// <summary>
        /// Runs work until nothing has been due for the quiet time, or the limit is reached, so a
        /// command's effects show before the screen is printed.
        /// </summary>
        public void RunUntilQuiet(TimeSpan quiet, TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            var lastWork = DateTime.UtcNow;
            while (DateTime.UtcNow < end && DateTime.UtcNow - lastWork < quiet)
            {
                bool hasDue;
                lock (_gate)
                {
                    hasDue = _queue.Any(q => q.Due <= DateTime.UtcNow);
                }

                Run(TimeSpan.FromMilliseconds(10));
                if (hasDue)
                {
                    lastWork = DateTime.UtcNow;
                }
            }
        }
    }
}
