/*
 * Implements the shared application class for the Mac, supplying AppKit alerts, window creation,
 * configuration loading, key codes and main-thread dispatch. Every window controller comes from
 * the "Main" storyboard loaded in the constructor. InitializeWindows creates most controllers at
 * once and publishes them through the shared window interfaces. The license, progression and
 * splash windows are created on first request and then reused. InitializeWindows reads
 * Configuration for the predictions font, so LoadConfiguration has to run before it, and
 * CloseSplashScreen relies on the controller that ShowSplashScreen creates.
 */
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Mac;
using ZALVAVIA.PhonoWriter.Shared;
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Shared.Database;
using System;
using System.Xml.Serialization;
using ZALVAVIA.PhonoWriter.Shared.Windows;
using ZALVAVIA.PhonoWriter.Shared.Services.SpyService;
using System.Diagnostics.CodeAnalysis;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "<Pending>")]
    public sealed class App : ZALVAVIA.PhonoWriter.Shared.App
    {
        #region Constants
        /// <summary>
        /// Created once with the App; the Constants property returns this same instance on every
        /// read, so all callers share it.
        /// </summary>
        private readonly Constants _constants = new Constants();
        #endregion

        #region Fields
        /// <summary>
        /// Loaded once in the constructor. Every controller here is instantiated from it by
        /// identifier, so each identifier must name a controller of the cast type, or the `as` cast
        /// gives null.
        /// </summary>
        private NSStoryboard _storyboard;
        #endregion

        #region Properties
        /// <summary>
        /// Read from the bundle's CFBundleVersion entry on every access; nothing is cached.
        /// </summary>
        override public string Version => NSBundle.MainBundle.InfoDictionary[new NSString("CFBundleVersion")].ToString();

        /// <summary>
        /// Each window is exposed twice: as the override typed by a shared interface, and as the
        /// concrete controller for Mac code. InitializeWindows or the Load methods point both at
        /// the same object.
        /// </summary>
        override public IWindow AboutWindow { get; protected set; }
        public AboutViewController AboutViewController { get; private set; }
        public AboutWindowController AboutWindowController { get; private set; }
        override public IWindow ConfigurationWindow { get; protected set; }
        public ConfigurationViewController ConfigurationViewController { get; private set; }
        public ConfigurationWindowController ConfigurationWindowController { get; private set; }
        override public Shared.IDemoWindow DemoWindow { get; protected set; }
        public DemoViewController DemoViewController { get; private set; }
        public DemoWindowController DemoWindowController { get; private set; }
        override public IWindow LicenseWindow { get; protected set; }
        public LicenseViewController LicenseViewController { get; private set; }
        public LicenseWindowController LicenseWindowController { get; private set; }
        override public IMainWindow MainWindow { get; protected set; }
        public MainViewController MainViewController { get; private set; }
        public MainWindowController MainWindowController { get; private set; }
        override public Shared.IPredictionsWindow PredictionsWindow { get; protected set; }
        public PredictionsViewController PredictionsViewController { get; private set; }
        public PredictionsWindowController PredictionsWindowController { get; private set; }
        override public IProgressionWindow ProgressionWindow { get; protected set; }
        public ProgressionViewController ProgressionViewController { get; private set; }
        public ProgressionWindowController ProgressionWindowController { get; private set; }
        public SplashScreenWindowController SplashScreenWindowController { get; private set; }
        public TextLearningViewController TextLearnerViewController { get; private set; }
        override public IWindow TextLearningWindow { get; protected set; }
        public TextLearningWindowController TextLearnerWindowController { get; private set; }
        override public IWindow WordsManagementWindow { get; protected set; }
        public WordsManagerWindowController WordsManagerWindowController { get; private set; }

        override public Shared.Constants Constants => _constants;
        /// <summary>
        /// Null until LoadConfiguration assigns it.
        /// </summary>
        override public Shared.IConfiguration Configuration { get; protected set; }

        #region Keys
        /// <summary>
        /// Fixed macOS virtual key codes, one per named key, handed to the shared base class
        /// through these overrides.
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
        #endregion
        #endregion

        #region Constructors
        public App()
        {
            // A null bundle argument loads the storyboard named Main from the main bundle; this
            // happens before any window method can run.
            _storyboard = NSStoryboard.FromName("Main", null);
        }
        #endregion

        #region Methods

        #region Private Methods
        #endregion

        #region Overrides
        protected override void AlertAlreadyRunning()
        {
            NSAlert alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Informational,
                InformativeText = NSBundle.MainBundle.GetLocalizedString("AlreadyRunning"),
                MessageText = NSBundle.MainBundle.GetLocalizedString("PhonoWriter")
            };
            // Blocks until the user dismisses the alert.
            alert.RunSheetModal(null);
        }
        protected override void AlertNotConnected()
        {
            // There is no separate offline message: a missing connection shows the same "update
            // not available" alert.
            AlertNoUpdate();
        }
        protected override void AlertNoUpdate()
        {
            NSAlert alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Informational,
                MessageText = NSBundle.MainBundle.GetLocalizedString("UpdateNotAvailable")
            };
            alert.RunSheetModal(null);
        }
        protected override bool AlertUpdateDownload(string onlineVersion)
        {
            // The online version is formatted into the localized UpdateAvailable text, and Yes and
            // No buttons are added. The method returns true only when Yes is clicked.
            NSAlert alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Informational,
                MessageText = string.Format(NSBundle.MainBundle.GetLocalizedString("UpdateAvailable"), onlineVersion)
            };

            alert.AddButton(NSBundle.MainBundle.GetLocalizedString("Yes"));
            alert.AddButton(NSBundle.MainBundle.GetLocalizedString("No"));
            // The first added button, here "Yes".
            return alert.RunSheetModal(null) == (int)NSAlertButtonReturn.First;
        }
        protected override void AlertUpdateDownloadError()
        {
        }
        protected override void CloseSplashScreen()
        {
            // This only hides the splash window, and the controller is kept. The controller is
            // created in ShowSplashScreen, so that method must have run first.
            SplashScreenWindowController.Window.OrderOut(NSApplication.SharedApplication);        
        }
        protected override void DispatchToUI(Action action)
        {
            // Runs the action on the main thread, where AppKit calls from this class have to
            // happen.
            NSApplication.SharedApplication.InvokeOnMainThread(action);
        }
        protected override void InitializeSpyService()
        {
            SpyService = new Services.SpyService.SpyService();
        }
        protected override void InitializeWindows()
        {
            #region Main (pc)
            /**** Main ****/
            MainWindowController = _storyboard.InstantiateControllerWithIdentifier("MainWindow") as MainWindowController;
            // A window controller's View returns its content view controller, which is kept here
            // for direct access.
            MainViewController = MainWindowController.View;
            #endregion

            #region Predictions (pc)
            /**** Predictions ****/
            PredictionsWindowController = _storyboard.InstantiateControllerWithIdentifier("PredictionsWindow") as PredictionsWindowController;
            PredictionsViewController = PredictionsWindowController.View;
            // Needs Configuration already loaded, because the font is built from its Font name and
            // FontSize.
            PredictionsViewController.PredictionsFont = NSFont.FromFontName(Configuration.Font, (nfloat)Configuration.FontSize);
            PredictionsViewController.PredictionSelected += (sender, e) =>
            {
            };
            #endregion

            #region Configuration (pc)
            /**** Configuration ****/
            ConfigurationWindowController = _storyboard.InstantiateControllerWithIdentifier("ConfigurationWindow") as ConfigurationWindowController;
            ConfigurationViewController = ConfigurationWindowController.View;
            // Closing the configuration window makes the predictions window topmost again; the
            // words manager below does the same.
            ConfigurationWindowController.Window.WillClose += (sender, e) =>
            {
                PredictionsWindowController.SetTopmost(true);
            };
            #endregion

            #region WordsManager (pc)
            /**** WordsManager ****/
            WordsManagerWindowController = _storyboard.InstantiateControllerWithIdentifier("WordsManagerWindow") as WordsManagerWindowController;
            WordsManagerWindowController.Window.WillClose += (sender, e) =>
            {
                PredictionsWindowController.SetTopmost(true);
            };
            #endregion

            #region TextLearner (pc)
            /**** Text Learner ****/
            TextLearnerWindowController = _storyboard.InstantiateControllerWithIdentifier("TextLearnerWindow") as TextLearningWindowController;
            #endregion

            #region Demo (pc)
            /**** Demo ****/
            DemoWindowController = _storyboard.InstantiateControllerWithIdentifier("DemoWindow") as DemoWindowController;
            #endregion

            AboutWindowController = _storyboard.InstantiateControllerWithIdentifier("AboutWindow") as AboutWindowController;

            // Publishes the controllers through the shared interfaces. Until this block runs,
            // those properties are null to the shared code.
            MainWindow = MainWindowController;
            PredictionsWindow = PredictionsWindowController;
            WordsManagementWindow = WordsManagerWindowController;
            ConfigurationWindow = ConfigurationWindowController;
            TextLearningWindow = TextLearnerWindowController;
            DemoWindow = DemoWindowController;
            AboutWindow = AboutWindowController;
        }

        protected override void LoadConfiguration()
        {
            // Opens the file named by Constants as the Mac Configuration type and stores the
            // result for the rest of the app.
            Configuration = ZALVAVIA.PhonoWriter.Shared.Configuration.Open<Configuration>(Constants.CONFIGURATION_FILE);
        }
        protected override void LoadLicenseWindow()
        {
            #region Windows
            // Created on the first call and reused on later calls; LicenseWindow is reassigned to
            // the same controller each time.
            if(LicenseWindowController == null)
            {
                LicenseWindowController = _storyboard.InstantiateControllerWithIdentifier("LicenseWindow") as LicenseWindowController;
            }
            #endregion
            LicenseWindow = LicenseWindowController;
        }
        protected override void LoadProgressionWindow()
        {
            // Created lazily, in the same way as the license window.
            if (ProgressionWindowController == null)
            {
                ProgressionWindowController = _storyboard.InstantiateControllerWithIdentifier("ProgressionWindow") as ProgressionWindowController;
            }
            ProgressionWindow = ProgressionWindowController;
        }
        protected override void OnCrash()
        {
        }
        protected override void OnDictionaryError()
        {
        }
        protected override void ShowSplashScreen()
        {
            // Created only once, so later calls show the same splash controller again.
            if(SplashScreenWindowController == null)
                SplashScreenWindowController = _storyboard.InstantiateControllerWithIdentifier("SplashScreenWindow") as SplashScreenWindowController;

            SplashScreenWindowController.Show();
        }
        protected override void UpdateStartup()
        {
        }
        #endregion
        #endregion
    }
}
