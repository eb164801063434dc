using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ZALVAVIA.PhonoWriter.Shared;
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Shared.Windows;

namespace ZALVAVIA.Tests
{
    /// <summary>
    /// The shared App started as a platform starts it, behind the licence window's Demo choice,
    /// with its user folder in a temporary folder and windows that only keep their state.
    /// </summary>
    internal class TestApp : App
    {
        /// <summary>
        /// Starts the app once for all tests, on first use. Lazy is thread-safe by default and
        /// caches a start failure, rethrowing it on every later use.
        /// </summary>
        private static readonly Lazy<TestApp> _started = new Lazy<TestApp>(Start);
        /// <summary>
        /// A folder unique to each test run, so runs never share a user folder.
        /// </summary>
        private static readonly string _root = Path.Combine(Path.GetTempPath(), "PhonoWriterTests-" + Guid.NewGuid().ToString("N"));

        private readonly TestConstants _constants = new TestConstants(_root);
        private readonly ManualResetEventSlim _running = new ManualResetEventSlim();
        private readonly object _ui = new object();

        public static TestApp Started => _started.Value;

        public static string Root => _root;

        public TestMainWindow Editor => (TestMainWindow)MainWindow;

        public TestPredictionsWindow Predictions => (TestPredictionsWindow)PredictionsWindow;

        /// <summary>
        /// The tests press keys by these codes, and MacAppTests sends the same ones.
        /// </summary>
        protected override int KeyDown => 125;
        protected override int KeyEscape => 53;
        protected override int KeyEnter => 76;
        protected override int KeyF1 => 122;
        protected override int KeyF2 => 120;
        protected override int KeyF3 => 99;
        protected override int KeyF4 => 118;
        protected override int KeyF5 => 96;
        protected override int KeyF6 => 97;
        protected override int KeyF7 => 98;
        protected override int KeyF8 => 100;
        protected override int KeyF9 => 101;
        protected override int KeyF10 => 109;
        protected override int KeyF11 => 103;
        protected override int KeyF12 => 111;
        protected override int KeyReturn => 36;
        protected override int KeyUp => 126;

        public override Constants Constants => _constants;
        public override string Version => "1.0.0";
        public override IConfiguration Configuration { get; protected set; }

        public override IWindow AboutWindow { get; protected set; }
        public override IWindow ConfigurationWindow { get; protected set; }
        public override IDemoWindow DemoWindow { get; protected set; }
        public override IProgressionWindow ProgressionWindow { get; protected set; }
        public override IWindow LicenseWindow { get; protected set; }
        public override IMainWindow MainWindow { get; protected set; }
        public override IPredictionsWindow PredictionsWindow { get; protected set; }
        public override IWindow TextLearningWindow { get; protected set; }
        public override IWindow WordsManagementWindow { get; protected set; }

        private static TestApp Start()
        {
            TestApp app = new TestApp();
            app.Run();
            // Run can return before the start ends. The event is set by UpdateStartup, the last
            // step, and waiting for it is capped at 60 s.
            if (!app._running.Wait(TimeSpan.FromSeconds(60)))
            {
                throw new TimeoutException("The application did not start");
            }

            return app;
        }

        protected override void AlertAlreadyRunning() { }

        /// <summary>
        /// The test host runs as "dotnet", like the SDK's own processes; the Mac app's tests check
        /// a second start.
        /// </summary>
        public override void CheckIfAlreadyRunning() { }

        protected override void AlertNotConnected() { }
        protected override void AlertNoUpdate() { }
        protected override void AlertUpdateDownloadError() { }
        /// <summary>
        /// Declines every offered download.
        /// </summary>
        protected override bool AlertUpdateDownload(string onlineVersion) => false;
        protected override void CloseSplashScreen() { }
        protected override void InitializeSpyService() => SpyService = new TestSpyService();
        /// <summary>
        /// Showing the licence dialog activates the demo, as the Demo button would, so the start
        /// goes on.
        /// </summary>
        protected override void LoadLicenseWindow() => LicenseWindow = new TestWindow(() => License.ActivateDemo());
        protected override void LoadProgressionWindow() => ProgressionWindow = new TestWindow();
        protected override void OnCrash() { }
        protected override void OnDictionaryError() { }
        protected override void ShowSplashScreen() { }

        /// <summary>
        /// One thread at a time, as a main thread would run them.
        /// </summary>
        protected override void DispatchToUI(Action action)
        {
            // A lock is re-entrant, so an action that dispatches again on the same thread does not
            // deadlock.
            lock (_ui)
            {
                action();
            }
        }

        protected override void InitializeWindows()
        {
            AboutWindow = new TestWindow();
            ConfigurationWindow = new TestWindow();
            DemoWindow = new TestWindow();
            MainWindow = new TestMainWindow();
            PredictionsWindow = new TestPredictionsWindow();
            TextLearningWindow = new TestWindow();
            WordsManagementWindow = new TestWindow();
        }

        protected override void LoadConfiguration()
        {
            // Fully qualified, because inside this class the name Configuration binds to the
            // property.
            Configuration = ZALVAVIA.PhonoWriter.Shared.Configuration.Open<Configuration>(Constants.CONFIGURATION_FILE);
        }

        /// <summary>
        /// Called when the configuration is saved, which Run does last.
        /// </summary>
        protected override void UpdateStartup()
        {
            _running.Set();
        }
    }

    internal class TestConstants : Constants
    {
        private readonly string _root;

        public TestConstants(string root)
        {
            _root = root;
        }

        public override string LOCAL_APP_PATH => Path.Combine(_root, "user");
        /// <summary>
        /// Resources and the database come from the build output, while user data and engines go
        /// under the temporary root.
        /// </summary>
        public override string RESOURCES_PATH => Path.Combine(AppContext.BaseDirectory, "Resources");
        public override string DATABASE_FILE => Path.Combine(RESOURCES_PATH, "dictionaries.db");
        public override string IMAGES_PATH => Path.Combine(RESOURCES_PATH, "Images");
        public override string ENGINES_DIRECTORY_PATH => Path.Combine(_root, "engines");
    }

    internal class TestWindow : IWindow, IDemoWindow, IProgressionWindow
    {
        private readonly Action _dialog;

        public TestWindow(Action dialog = null)
        {
            _dialog = dialog;
        }

        public string Message { get; set; }
        public double Value { get; set; }

        public void Close() { }
        public void Hide() { }
        public void Show() { }
        public void ShowDialog() => _dialog?.Invoke();
        bool IDemoWindow.Show() => false;

        public void Update(double progression, string message)
        {
            Value = progression;
            Message = message;
        }
    }

    /// <summary>
    /// The editor: a test raises what typing raises and reads what was applied.
    /// </summary>
    internal class TestMainWindow : IMainWindow
    {
        public event EventHandler<int> KeyDown;
        public event EventHandler<int> KeyUp;
        public event EventHandler<TextFoundArgs> TextFound;
        public event EventHandler<SeparatorFoundArgs> SeparatorFound;
        public event EventHandler PunctuationFound;

        public string PreviousWord { get; set; } = string.Empty;
        public List<string> Applied { get; } = new List<string>();

        /// <summary>
        /// Raises what typing raises. With no subscriber, the null-conditional call does nothing.
        /// </summary>
        public void Type(string word) => TextFound?.Invoke(this, new TextFoundArgs(word, FetchTypeEnum.Typing));
        public void Space() => SeparatorFound?.Invoke(this, new SeparatorFoundArgs(PreviousWord));
        public void Press(int key) => KeyDown?.Invoke(this, key);
        public void Release(int key) => KeyUp?.Invoke(this, key);

        /// <summary>
        /// Records only the prediction, in the order applied.
        /// </summary>
        public void Apply(string input, string prediction) => Applied.Add(prediction);
        public void Activate() { }
        public void BlockKeys(List<int> keys) { }
        public string GetPreviousWord() => PreviousWord;
        public void UnblockKeys(List<int> keys) { }
        public void Close() { }
        public void Hide() { }
        public void Show() { }
        public void ShowDialog() { }
    }

    internal class TestPredictionsWindow : IPredictionsWindow
    {
        private readonly AutoResetEvent _set = new AutoResetEvent(false);
        private List<string> _predictions = new List<string>();

        public event EventHandler<string> PredictionSelected;
        public event EventHandler<string> SelectionDidChange;

        public string DefinitionsFont { get; set; }
        public int DefinitionsFontSize { get; set; }
        public string PredictionsFont { get; set; }
        public int PredictionsFontSize { get; set; }
        /// <summary>
        /// The first row, or null when the list is empty.
        /// </summary>
        public string SelectedPrediction => _predictions.Count > 0 ? _predictions[0] : null;
        public bool Shortcuts { get; set; }

        /// <summary>
        /// The next predictions shown, or null when none come within five seconds.
        /// </summary>
        public List<string> Next()
        {
            // The event is auto-reset, so several sets before one wait count once. Next then
            // returns the list set last, by reference.
            return _set.WaitOne(TimeSpan.FromSeconds(5)) ? _predictions : null;
        }

        public void SetPredictions(List<string> predictions)
        {
            _predictions = predictions;
            _set.Set();
        }

        /// <summary>
        /// Replaces the list without signalling, so a clear does not wake Next.
        /// </summary>
        public void Clear() => _predictions = new List<string>();
        public void SelectNext() { }
        public void SelectPrevious() { }
        public void SetTopmost(bool topmost) { }
        public void Close() { }
        public void Hide() { }
        public void Show() { }
        public void ShowDialog() { }
    }

    internal class TestSpyService : ZALVAVIA.PhonoWriter.Shared.Services.SpyService.SpyService
    {
        public override void Apply(string input, string prediction) { }
        public override void FocusLastWindow() { }
        /// <summary>
        /// Empty strings: no current application and no previous word.
        /// </summary>
        public override string GetCurrentApplication() => string.Empty;
        public override string GetPreviousWord() => string.Empty;
        protected override void OnStart(bool limited) { }
        public override void Stop() { }
    }
}
