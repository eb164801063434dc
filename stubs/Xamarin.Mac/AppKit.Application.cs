// Stands in for Xamarin.Mac on a machine without macOS: the application, its main loop and modal
// loops, alerts, open panels, the workspace and key events. What would appear on a screen is
// printed on the console (see ConsoleCommands).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.Runtime.Loader;
using System.Threading;
using Foundation;

namespace AppKit
{
    /// <summary>
    /// The main thread's queue: actions posted from any thread run there, in order, also inside
    /// the nested loops of modal windows, alerts and panels.
    /// </summary>
    internal static class MainLoop
    {
        private static readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

        internal static Thread Thread { get; private set; }

        internal static void Post(Action action)
        {
            _queue.Add(action);
        }

        internal static void Invoke(Action action)
        {
            if (Thread == null || Thread.CurrentThread == Thread)
            {
                action();
                return;
            }

            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        error = ExceptionDispatchInfo.Capture(e);
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }

            error?.Throw();
        }

        internal static void Run(Func<bool> done)
        {
            while (!done())
            {
                if (_queue.TryTake(out Action action, 50))
                {
                    action();
                }
            }
        }

        internal static void Start()
        {
            Thread = Thread.CurrentThread;
            SynchronizationContext.SetSynchronizationContext(new MainLoopContext());
        }

        private class MainLoopContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => MainLoop.Invoke(() => d(state));
        }
    }

    public class NSApplicationDelegate : NSObject
    {
        public virtual void DidFinishLaunching(NSNotification notification)
        {
        }

        public virtual void WillTerminate(NSNotification notification)
        {
        }
    }

    public class NSApplication : NSResponder
    {
        private readonly Stack<ModalSession> _sessions = new Stack<ModalSession>();

        public static NSApplication SharedApplication { get; private set; }

        public NSApplicationDelegate Delegate { get; set; }

        /// <summary>
        /// The main menu's items: selector and the storyboard id of their target.
        /// </summary>
        internal List<Tuple<string, string>> MenuItems { get; } = new List<Tuple<string, string>>();
        internal string DelegateId { get; set; }

        internal NSWindow ModalWindow => _sessions.Count > 0 ? _sessions.Peek().Window : null;

        /// <summary>
        /// A system framework's stand-in is the library beside the binaries that bears its name.
        /// </summary>
        public static void Init()
        {
            SharedApplication = new NSApplication();
            AssemblyLoadContext.Default.ResolvingUnmanagedDll += (assembly, name) =>
            {
                string path = Path.Combine(AppContext.BaseDirectory, "lib" + Path.GetFileName(name) + ".so");
                return name.StartsWith("/System/Library/Frameworks/") && File.Exists(path) ? NativeLibrary.Load(path) : IntPtr.Zero;
            };
        }

        /// <summary>
        /// Loads the main storyboard's application scene, starts the console and runs the main
        /// loop on this thread until the application terminates.
        /// </summary>
        public static void Main(string[] args)
        {
            MainLoop.Start();
            NSStoryboard.FromName(NSBundle.MainBundle.InfoDictionary["NSMainStoryboardFile"].ToString(), null).LoadApplication(SharedApplication);
            MainLoop.Post(() => SharedApplication.Delegate?.DidFinishLaunching(new NSNotification("NSApplicationDidFinishLaunchingNotification", SharedApplication)));
            ConsoleCommands.Start();
            MainLoop.Run(() => false);
        }

        public nint RunModalForWindow(NSWindow window)
        {
            ModalSession session = new ModalSession(window);
            _sessions.Push(session);
            window.MakeKeyAndOrderFront(this);

            MainLoop.Run(() => session.Stopped);

            return -1000;
        }

        public void StopModal()
        {
            if (_sessions.Count > 0)
            {
                _sessions.Pop().Stopped = true;
            }
        }

        [Action("terminate:")]
        public void Terminate(NSObject sender)
        {
            // Quitting always goes ahead here. AppKit first asks the delegate's
            // ApplicationShouldTerminate, which can refuse.
            Delegate?.WillTerminate(new NSNotification("NSApplicationWillTerminateNotification", this));
            Console.Out.Flush();
            Environment.Exit(0);
        }

        public void PreventWindowOrdering()
        {
        }

        private class ModalSession
        {
            public ModalSession(NSWindow window)
            {
                Window = window;
            }

            public NSWindow Window { get; private set; }
            public bool Stopped { get; set; }
        }
    }

    public enum NSAlertStyle
    {
        Warning,
        Informational,
        Critical
    }

    public enum NSAlertButtonReturn
    {
        First = 1000,
        Second = 1001,
        Third = 1002
    }

    /// <summary>
    /// Printed when it opens; the console's "alert N" answers it with its Nth button.
    /// </summary>
    public class NSAlert : NSObject
    {
        private static readonly List<NSAlert> _open = new List<NSAlert>();
        private readonly List<NSButton> _buttons = new List<NSButton>();
        private nint _response;

        public NSAlertStyle AlertStyle { get; set; }
        public string MessageText { get; set; } = string.Empty;
        public string InformativeText { get; set; } = string.Empty;

        internal static NSAlert Current => _open.LastOrDefault();

        public NSButton AddButton(string title)
        {
            NSButton button = new NSButton { Title = title };
            _buttons.Add(button);
            return button;
        }

        public nint RunModal()
        {
            Open();
            MainLoop.Run(() => !_open.Contains(this));
            return _response;
        }

        public nint RunSheetModal(NSWindow window)
        {
            return RunModal();
        }

        /// <summary>
        /// Shown on the window without waiting for the answer.
        /// </summary>
        public void BeginSheet(NSWindow window)
        {
            Open();
        }

        internal bool Answer(int button)
        {
            if (button < 1 || button > Math.Max(1, _buttons.Count))
            {
                return false;
            }

            _response = 999 + button;
            _open.Remove(this);
            return true;
        }

        private void Open()
        {
            if (_buttons.Count == 0)
            {
                AddButton("OK");
            }

            _open.Add(this);
            Console.WriteLine("[alert] {0} | {1} | {2}", MessageText, InformativeText, string.Join(", ", _buttons.Select((b) => b.Title)));
        }
    }

    /// <summary>
    /// Printed when it opens; the console's "open PATH" chooses the file, "open" cancels.
    /// </summary>
    public class NSOpenPanel : NSObject
    {
        internal static NSOpenPanel Current { get; private set; }
        private bool _answered;

        public static NSOpenPanel OpenPanel => new NSOpenPanel();

        public bool CanChooseFiles { get; set; } = true;
        public bool CanChooseDirectories { get; set; }
        public bool AllowsMultipleSelection { get; set; }
        public string[] AllowedFileTypes { get; set; } = new string[0];
        public NSUrl[] Urls { get; private set; } = new NSUrl[0];

        public nint RunModal()
        {
            Current = this;
            Console.WriteLine("[panel] open {0}", string.Join(", ", AllowedFileTypes));
            MainLoop.Run(() => _answered);
            Current = null;
            return Urls.Length > 0 ? 1 : 0;
        }

        internal void Answer(string path)
        {
            // The path is taken as typed. It is not checked against AllowedFileTypes,
            // CanChooseFiles or CanChooseDirectories, as the real panel does.
            Urls = string.IsNullOrEmpty(path) ? new NSUrl[0] : new[] { NSUrl.FromFilename(path) };
            _answered = true;
        }
    }

    public enum NSApplicationActivationOptions
    {
        ActivateAllWindows = 1,
        ActivateIgnoringOtherWindows = 2
    }

    public class NSRunningApplication : NSObject
    {
        public static NSRunningApplication CurrentApplication { get; } = new NSRunningApplication();

        public string LocalizedName => NSBundle.MainBundle.InfoDictionary["CFBundleName"]?.ToString();
        public int ProcessIdentifier => Environment.ProcessId;

        /// <summary>
        /// Does nothing and always answers true; AppKit brings the application forward.
        /// </summary>
        public bool Activate(NSApplicationActivationOptions options) => true;
    }

    public class NSWorkspaceApplicationEventArgs : NSNotificationEventArgs
    {
        public NSWorkspaceApplicationEventArgs(NSNotification notification) : base(notification)
        {
        }

        public NSRunningApplication Application => Notification.Object as NSRunningApplication;
    }

    /// <summary>
    /// Only this application runs here: it stays the frontmost one.
    /// </summary>
    public class NSWorkspace : NSObject
    {
        public static NSWorkspace SharedWorkspace { get; } = new NSWorkspace();

        public NSRunningApplication FrontmostApplication => NSRunningApplication.CurrentApplication;

        public bool OpenFile(string path)
        {
            // The file is only printed, never opened, and true comes back even for a missing path,
            // where AppKit answers false.
            Console.WriteLine("[open] {0}", path);
            return true;
        }

        public static class Notifications
        {
            /// <summary>
            /// Never raised: no other application becomes active here.
            /// </summary>
            public static NSObject ObserveDidActivateApplication(EventHandler<NSWorkspaceApplicationEventArgs> handler) => new NSObject();
        }
    }

    public enum NSEventType
    {
        KeyDown = 10,
        KeyUp = 11
    }

    [Flags]
    public enum NSEventMask : ulong
    {
        KeyDown = 1 << 10,
        KeyUp = 1 << 11
    }

    public delegate NSEvent LocalEventHandler(NSEvent theEvent);

    public class NSEvent : NSObject
    {
        private static readonly List<Tuple<NSObject, NSEventMask, LocalEventHandler>> _monitors = new List<Tuple<NSObject, NSEventMask, LocalEventHandler>>();

        internal NSEvent(NSEventType type, ushort keyCode, NSWindow window)
        {
            Type = type;
            KeyCode = keyCode;
            Window = window;
        }

        public NSEventType Type { get; private set; }
        public ushort KeyCode { get; private set; }
        public NSWindow Window { get; private set; }

        public static NSObject AddLocalMonitorForEventsMatchingMask(NSEventMask mask, LocalEventHandler handler)
        {
            NSObject monitor = new NSObject();
            _monitors.Add(Tuple.Create(monitor, mask, handler));
            return monitor;
        }

        public static void RemoveMonitor(NSObject monitor)
        {
            _monitors.RemoveAll((m) => m.Item1 == monitor);
        }

        /// <summary>
        /// Hands the event to the local monitors; null when one swallowed it.
        /// </summary>
        internal static NSEvent Dispatch(NSEvent e)
        {
            NSEventMask mask = e.Type == NSEventType.KeyDown ? NSEventMask.KeyDown : NSEventMask.KeyUp;
            foreach (var monitor in _monitors.Where((m) => m.Item2.HasFlag(mask)).ToList())
            {
                e = monitor.Item3(e);
                if (e == null)
                {
                    break;
                }
            }

            return e;
        }
    }
}
