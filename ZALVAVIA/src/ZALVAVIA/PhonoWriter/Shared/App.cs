/*
 * Hosts the shared part of a word-prediction application: the startup sequence, the wiring between
 * text sources, prediction providers and windows, and the writing back of a chosen prediction.
 * Platform-specific pieces are left abstract and supplied by a subclass: key codes, windows,
 * alerts, the splash screen and UI-thread dispatch. Run must be called first. It creates the log,
 * checks the folders, database, configuration and license, builds the services and windows, and
 * then subscribes the event handlers. From then on, typed text raises TextFound or SeparatorFound,
 * which request predictions. PredictionsFound filters, completes and shows them, and a key press
 * or a window selection leads to Apply, which replaces the current input.
 */
using ZALVAVIA.PhonoWriter.Shared.Classes;
using ZALVAVIA.PhonoWriter.Shared.Database;
using ZALVAVIA.PhonoWriter.Shared.Managers;
using ZALVAVIA.PhonoWriter.Shared.Predictions;
using ZALVAVIA.PhonoWriter.Shared.Predictions.Providers;
using ZALVAVIA.PhonoWriter.Shared.Services;
using ZALVAVIA.PhonoWriter.Shared.Services.Log;
using ZALVAVIA.PhonoWriter.Shared.Services.SpyService;
using ZALVAVIA.PhonoWriter.Shared.Utils;
using ZALVAVIA.PhonoWriter.Shared.Windows;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVAVIA.PhonoWriter.Shared
{
    /// <summary>
    /// Subclasses must set Current-related state, Configuration and the window properties before
    /// Run subscribes to their events.
    /// </summary>
    public abstract class App
    {
        /// <summary>
        /// Created at the start of Run, so methods that log must not be called before Run.
        /// </summary>
        private Log _log = null;
        /// <summary>
        /// Set only when the demo period ends without activation. It then turns off fuzzy and
        /// phonetic predictions, verb couples and next-word requests.
        /// </summary>
        private bool _demo = false;

        /// <summary>
        /// Cleared when a new prediction list arrives. PredictionsWindow_SelectionChanged uses it
        /// to skip speaking the first selection change while reading is on.
        /// </summary>
        private bool _predictionIsSelected;
        private string _previousInput;
        /// <summary>
        /// Last text reported by TextFound, reset to empty on a separator. Apply replaces this text
        /// with the chosen prediction.
        /// </summary>
        private string _currentInput;
        /// <summary>
        /// Holds the latest selection so that a delayed audition can tell whether the user has
        /// since moved to another prediction.
        /// </summary>
        private string _selectedPrediction;

        private DateTime _lastLog = new DateTime(1990, 5, 26);

        /// <summary>
        /// The list currently shown. The function-key handler indexes into it and HasPredictions
        /// reads it, so it is replaced together with each displayed list.
        /// </summary>
        private List<string> _predictions = new List<string>();
        private List<PredictionsProvider> _predictionsProviders;
        /// <summary>
        /// French verb couples loaded in Run, one entry per line as "previousword verb". Being a
        /// set, it drops duplicate lines.
        /// </summary>
        private SortedSet<string> _couples;

        protected abstract int KeyDown { get; }
        protected abstract int KeyEscape { get; }
        protected abstract int KeyEnter { get; }
        protected abstract int KeyF1 { get; }
        protected abstract int KeyF2 { get; }
        protected abstract int KeyF3 { get; }
        protected abstract int KeyF4 { get; }
        protected abstract int KeyF5 { get; }
        protected abstract int KeyF6 { get; }
        protected abstract int KeyF7 { get; }
        protected abstract int KeyF8 { get; }
        protected abstract int KeyF9 { get; }
        protected abstract int KeyF10 { get; }
        protected abstract int KeyF11 { get; }
        protected abstract int KeyF12 { get; }
        protected abstract int KeyReturn { get; }
        protected abstract int KeyUp { get; }

        public static App Current { get; protected set; }

        public abstract Constants Constants { get; }

        public abstract string Version { get; }

        public string Name { get { return "PhonoWriter"; } }

        public License License { get; private set; }

        public DatabaseController DatabaseController { get; private set; }
        public DatabaseService DatabaseService { get; set; }
        public LogService LogService { get; protected set; }

        public DictionariesManager DictionariesManager { get; private set; }
        public SpeechEnginesManager SpeechEnginesManager { get; private set; }

        public PredictionsProvidersManager PredictionsProvidersManager { get; private set; }
        public PredictionsService PredictionsService { get; protected set; }
        public TextProvidersManager TextProvidersManager { get; private set; }

        public SpyService SpyService { get; protected set; }
        public UpdateService UpdateService { get; protected set; }

        public abstract IConfiguration Configuration { get; protected set; }

        public abstract IWindow AboutWindow { get; protected set; }
        public abstract IWindow ConfigurationWindow { get; protected set; }
        public abstract IDemoWindow DemoWindow { get; protected set; }
        public abstract IProgressionWindow ProgressionWindow { get; protected set; }
        public abstract IWindow LicenseWindow { get; protected set; }
        public abstract IMainWindow MainWindow { get; protected set; }
        public abstract IPredictionsWindow PredictionsWindow { get; protected set; }
        public abstract IWindow TextLearningWindow { get; protected set; }
        public abstract IWindow WordsManagementWindow { get; protected set; }

        public List<int> ArrowKeys { get; private set; }
        public List<int> EnterKeys { get; private set; }
        public List<int> FunctionKeys { get; private set; }

        private bool HasPredictions { get { return _predictions.Count > 0; } }

        protected abstract void AlertAlreadyRunning();
        protected abstract void AlertNotConnected();
        protected abstract void AlertNoUpdate();
        protected abstract void AlertUpdateDownloadError();
        protected abstract bool AlertUpdateDownload(string onlineVersion);
        protected abstract void CloseSplashScreen();
        protected abstract void DispatchToUI(Action action);
        protected abstract void InitializeSpyService();
        protected abstract void InitializeWindows();
        protected abstract void LoadConfiguration();
        protected abstract void LoadLicenseWindow();
        protected abstract void LoadProgressionWindow();
        protected abstract void OnCrash();
        protected abstract void OnDictionaryError();
        protected abstract void ShowSplashScreen();
        protected abstract void UpdateStartup();

        /// <summary>
        /// The abstract key properties and Constants are read here, before any derived constructor
        /// body runs, so their overrides must not depend on fields set there.
        /// </summary>
        public App()
        {
            ArrowKeys = new List<int>() { this.KeyDown, this.KeyUp };
            EnterKeys = new List<int>() { this.KeyEnter, this.KeyReturn };
            FunctionKeys = new List<int>() { this.KeyF1, this.KeyF2, this.KeyF3, this.KeyF4, this.KeyF5, this.KeyF6, this.KeyF7, this.KeyF8, this.KeyF9, this.KeyF10, this.KeyF11, this.KeyF12 };

            LogService = new LogService(Constants.LOG_FILE, 3);
            License = new License(Constants.LICENSE_FILE);

            // Exposes this instance globally. The last constructed App wins.
            Current = this;
        }

        /// <summary>
        /// Runs on the UI thread. It teaches the dictionary from the choice, then asks the current
        /// text provider to replace the current input with the prediction.
        /// </summary>
        public void Apply(string prediction)
        {
            DispatchToUI(() =>
            {
                string previousWord = TextProvidersManager.CurrentProvider.GetPreviousWord();
                _log.Debug("Apply [_currentInput : '{0}', _previousInput : '{1}', prediction : '{2}']", _currentInput, previousWord, prediction);

                // Configuration.Dictionary is 1-based, so a setting of 1 selects Dictionaries[0].
                Database.Models.Dictionary dictionary = DictionariesManager.Dictionaries[Configuration.Dictionary - 1];
                if (!String.IsNullOrWhiteSpace(previousWord))
                {
                    // Records that the prediction followed the previous word, but only when there
                    // is a non-blank previous word, such as at sentence start being skipped.
                    PredictionsService.UpdateRelationship(dictionary, previousWord, prediction);
                }

                // Only an exact text match gains weight. A prediction not in the word list, such
                // as a verb couple form, leaves the counts unchanged.
                Database.Models.Word word = dictionary.Words.Find((w) => w.Text == prediction);
                if (word != null)
                {
                    word.Balancing += 1;
                    dictionary.Update(word);
                }

                // Focus goes back to the provider before Apply, so the replacement goes to that
                // text source.
                TextProvidersManager.CurrentProvider.Activate();
                TextProvidersManager.CurrentProvider.Apply(_currentInput, prediction);
            });
        }

        /// <summary>
        /// Copies the bundled database to the user location only when no user copy exists, so
        /// learned words survive restarts.
        /// </summary>
        private void CheckDatabase()
        {
            _log.Info("Checking database");

            if (!File.Exists(Constants.DATABASE_USER_FILE))
            {
                Console.WriteLine(Constants.DATABASE_FILE); 
                File.Copy(Constants.DATABASE_FILE, Constants.DATABASE_USER_FILE);
            }
        }

        /// <summary>
        /// Ensures the local data folder and the custom image folder exist before the database and
        /// migrations use them.
        /// </summary>
        public void CheckFolders()
        {
            if (!Directory.Exists(Constants.LOCAL_APP_PATH))
            {
                Directory.CreateDirectory(Constants.LOCAL_APP_PATH);
            }

            if (!Directory.Exists(Constants.IMAGES_CUSTOM_PATH))
            {
                Directory.CreateDirectory(Constants.IMAGES_CUSTOM_PATH);
            }
        }

        /// <summary>
        /// When notifications is false, as at startup, only a positive result is reported to the
        /// user. Lowering the predictions window lets the alert dialogs appear above it.
        /// </summary>
        public async void CheckForUpdateAsync(bool notifications = false)
        {
            if (notifications) PredictionsWindow.SetTopmost(false);

            try
            {
                if (await UpdateService.CheckForNewerVersion())
                {
                    if (AlertUpdateDownload(UpdateService.OnlineVersion))
                    {
                        try
                        {
                            // A download failure is reported whether or not notifications was
                            // requested.
                            UpdateService.Download();
                        }
                        catch
                        {
                            AlertUpdateDownloadError();
                        }
                    }
                }
                else if (notifications)
                {
                    AlertNoUpdate();
                }
            }
            catch (NoConnectionAvailableException)
            {
                if (notifications) AlertNotConnected();
            }

            if (notifications) PredictionsWindow.SetTopmost(true);
        }

        /// <summary>
        /// The lookup includes this process, so a count above one means another instance with the
        /// same name is running, and this one exits with code 0.
        /// </summary>
        public virtual void CheckIfAlreadyRunning()
        {
            _log.Info("Check for existing process");

            var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            var processes = System.Diagnostics.Process.GetProcessesByName(currentProcess.ProcessName, currentProcess.MachineName);
            if (processes.Length > 1)
            {
                AlertAlreadyRunning();
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// The license dialog is shown whenever the state is not Activated, for example in demo or
        /// unregistered states. The state is checked again afterwards because the dialog may have
        /// changed it.
        /// </summary>
        public void CheckLicense()
        {
            _log.Info("Checking license");

            if (License.Check() != Enumerations.LicenseState.Activated)
            {
                LoadLicenseWindow();
                LicenseWindow.ShowDialog();
            }

            // A wrong license after the dialog ends the process immediately.
            if (License.Check() == Enumerations.LicenseState.Wrong)
            {
                Environment.Exit(0);
            }

            if (License.State == Enumerations.LicenseState.Activated)
            {
                _log.Info("License::FirstName : " + License.FirstName);
                _log.Info("License::LastName : " + License.LastName);
            }
        }

        /// <summary>
        /// Empties the selection and the list, then unblocks the Enter, function and arrow keys so
        /// they reach the target application normally again.
        /// </summary>
        private void ClearPredictions()
        {
            _selectedPrediction = string.Empty;
            _predictions.Clear();

            PredictionsWindow.Clear();

            DispatchToUI(() =>
            {
                TextProvidersManager.UnblockKeys(EnterKeys);
                TextProvidersManager.UnblockKeys(FunctionKeys);
                TextProvidersManager.UnblockKeys(ArrowKeys);
            });
        }

        /// <summary>
        /// Closes the database before saving the configuration.
        /// </summary>
        public void Exit()
        {
            DatabaseService.CloseConnection();
            Configuration.Save();
        }

        /// <summary>
        /// Order matters: the managers must exist before InitializeSpyService and before
        /// dictionaries are loaded, and the local provider is registered last under the key
        /// "localhost".
        /// </summary>
        private void InitializeServices()
        {
            DictionariesManager = new DictionariesManager();

            DispatchToUI(() =>
            {
                // Speech engines are created through the UI dispatcher rather than on the calling
                // thread.
                SpeechEnginesManager = new SpeechEnginesManager();
            });

            TextProvidersManager = new TextProvidersManager();
            PredictionsProvidersManager = new PredictionsProvidersManager();
            PredictionsService = new PredictionsService();

            InitializeSpyService();

            DictionariesManager.Initialize();
            _predictionsProviders = new List<PredictionsProvider>();

            LocalProvider localProvider = new LocalProvider(PredictionsService);
            PredictionsProvidersManager.AddProvider("localhost", localProvider);
        }

        /// <summary>
        /// Both the spy service and the main editor window act as text sources, so the subclass
        /// must have created them in InitializeSpyService and InitializeWindows.
        /// </summary>
        private void RegisterTextProviders()
        {
            TextProvidersManager.RegisterProvider(SpyService);
            TextProvidersManager.RegisterProvider(MainWindow);
        }

        /// <summary>
        /// Startup sequence. Each step depends on the ones before it, so steps should not be
        /// reordered.
        /// </summary>
        public async void Run()
        {
            _log = new Log(LogService, this.GetType().Name);
            _log.Info("{0} {1}", Name, Version);
            _log.Info("Starting...");

            // May exit the process before any folder or database work is done.
            CheckIfAlreadyRunning();
            CheckFolders();
            CheckDatabase();

            DatabaseService = new DatabaseService(Constants.DATABASE_USER_FILE);
            DatabaseController = new DatabaseController(DatabaseService);

            // The configuration file is migrated before LoadConfiguration reads it.
            UpdateService = new UpdateService(Constants.CONFIGURATION_FILE);
            UpdateService.Migrate();

            LoadConfiguration();
            CheckLicense();

            // Guards again after the license check in case the state ended up Wrong.
            if (License.State == Enumerations.LicenseState.Wrong)
            {
                Environment.Exit(0);
            }

            ShowSplashScreen();

            // Database migrations run behind the progression window before any service reads the
            // database.
            UpdateDatabase();

            await Task.Run(() =>
            {
                // Read off the calling thread. The file path is the resources folder, then Verbs,
                // then fr.txt.
                _couples = new SortedSet<string>(File.ReadAllLines(Path.Combine(Constants.RESOURCES_PATH, "Verbs", "fr.txt")));
            });

            InitializeServices();
            InitializeWindows();
            RegisterTextProviders();

            // Handlers are attached only after the services and windows they use exist. Both
            // MainWindow and SpyService feed the same key handlers.
            this.Configuration.ConfigurationChanged += this.Configuration_Changed;

            this.MainWindow.KeyDown += this.ITextProvider_KeyDown;
            this.MainWindow.KeyUp += this.ITextProvider_KeyUp;

            this.PredictionsWindow.PredictionSelected += this.PredictionsWindow_PredictionSelected;
            this.PredictionsWindow.SelectionDidChange += this.PredictionsWindow_SelectionChanged;

            this.PredictionsProvidersManager.PredictionsFound += this.PredictionsProvidersManager_PredictionsFound;

            this.TextProvidersManager.PunctuationFound += this.TextProvidersManager_PunctuationFound;
            this.TextProvidersManager.SeparatorFound += this.TextProvidersManager_SeparatorFound;
            this.TextProvidersManager.TextFound += this.TextProvidersManager_TextFound;

            this.SpyService.CurrentApplicationChanged += this.SpyService_CurrentApplicationChanged;
            this.SpyService.KeyDown += this.ITextProvider_KeyDown;
            this.SpyService.KeyUp += this.ITextProvider_KeyUp;

            CloseSplashScreen();

            ShowWindows();

            // Passing false starts the spy in normal mode. StartDemo passes true once the demo has
            // expired.
            SpyService.Start(false);

            if (Configuration.CheckForUpdatesAtStartup)
            {
                CheckForUpdateAsync();
            }

            // Records the running version in the configuration so later migrations can see it.
            Configuration.Version = Version;
            Configuration.Save();

            if (License.State == Enumerations.LicenseState.Demo)
            {
                StartDemo();
            }
        }

        /// <summary>
        /// Each Show method lowers the predictions window so the modal dialog is visible, restores
        /// it after the dialog closes, and returns focus to the current text provider.
        /// </summary>
        public void ShowAbout()
        {
            PredictionsWindow.SetTopmost(false);
            AboutWindow.ShowDialog();
            PredictionsWindow.SetTopmost(true);
            TextProvidersManager.CurrentProvider.Activate();
        }

        public void ShowConfiguration()
        {
            PredictionsWindow.SetTopmost(false);
            ConfigurationWindow.ShowDialog();
            PredictionsWindow.SetTopmost(true);
            TextProvidersManager.CurrentProvider.Activate();
        }

        public void ShowTextLearning()
        {
            PredictionsWindow.SetTopmost(false);
            TextLearningWindow.ShowDialog();
            PredictionsWindow.SetTopmost(true);
            TextProvidersManager.CurrentProvider.Activate();
        }

        public void ShowWordsManagement()
        {
            PredictionsWindow.SetTopmost(false);
            WordsManagementWindow.ShowDialog();
            PredictionsWindow.SetTopmost(true);
            TextProvidersManager.CurrentProvider.Activate();
        }

        protected void ShowWindows()
        {
            PredictionsWindow.Show();

            if (Configuration.ShowEditor)
            {
                MainWindow.Show();
            }
        }

        /// <summary>
        /// After 2 * 60 * 1000 = 120000 ms, typing capture stops and the demo window is shown. If
        /// the window returns true and the license check then reports Activated, capture resumes
        /// normally. Otherwise demo mode is set and capture restarts with true.
        /// </summary>
        private void StartDemo()
        {
            _log.Debug("Starting demo...");

            Task.Delay(2 * 60 * 1000).ContinueWith((t) =>
            {
                DispatchToUI(() =>
                {
                    PredictionsWindow.SetTopmost(false);
                    SpyService.Stop();

                    if (DemoWindow.Show())
                    {
                        CheckLicense();

                        if (License.State == Enumerations.LicenseState.Activated)
                        {
                            PredictionsWindow.SetTopmost(true);
                            SpyService.Start(false);
                            return;
                        }
                    }

                    _demo = true;
                    SpyService.Start(true);
                    PredictionsWindow.SetTopmost(true);
                });
            });
        }

        /// <summary>
        /// Each progress report is logged as a percentage with two decimals and forwarded to the
        /// progression window on the UI thread. The migration runs between showing and closing that
        /// window.
        /// </summary>
        private void UpdateDatabase()
        {
            LoadProgressionWindow();

            // The handler stays subscribed after the migration. Run calls this method once.
            UpdateService.DatabaseMigrationProgressChanged += (double progression, string message) =>
            {
                _log.Info("{0} : {1:0.00}%", message, progression);

                DispatchToUI(() =>
                {
                    ProgressionWindow.Update(progression, message);
                });
            };

            ProgressionWindow.Show();

            UpdateService.MigrateDatabase(DatabaseService, Constants.IMAGES_CUSTOM_PATH);

            ProgressionWindow.Close();
        }

        /// <summary>
        /// Reapplies every setting that takes effect immediately: startup registration, voice,
        /// current dictionary, editor visibility, fonts and the function-key shortcut display.
        /// </summary>
        protected void Configuration_Changed(object sender, EventArgs e)
        {
            UpdateStartup();

            if (SpeechEnginesManager.CurrentEngine != null)
            {
                SpeechEnginesManager.CurrentEngine.SetVoiceToUse(Configuration.VoiceName);
            }

            // Same 1-based mapping as in Apply.
            DictionariesManager.CurrentDictionary = DictionariesManager.Dictionaries[Configuration.Dictionary - 1];

            if (Configuration.ShowEditor)
            {
                MainWindow.Show();
            }
            else
            {
                MainWindow.Hide();
            }

            PredictionsWindow.DefinitionsFont = Configuration.DefinitionsFont;
            PredictionsWindow.DefinitionsFontSize = Configuration.DefinitionsFontSize;
            PredictionsWindow.PredictionsFont = Configuration.PredictionsFont;
            PredictionsWindow.PredictionsFontSize = Configuration.PredictionsFontSize;
            PredictionsWindow.Shortcuts = Configuration.UseFunctionButtons;
        }

        /// <summary>
        /// Builds the list actually shown: duplicates removed, optional filtering to words with
        /// pictures, French verb couples, and capitalisation, followed by key blocking that matches
        /// the result.
        /// </summary>
        private void PredictionsProvidersManager_PredictionsFound(object sender, Predictions.PredictionsFoundArgs e)
        {
            // Reset so that, when reading is on, the automatic first selection in the new list is
            // not spoken.
            _predictionIsSelected = false;

            DispatchToUI(() =>
            {
                PredictionsWindow.Clear();
            });

            List<string> predictions = e.Predictions.Distinct().ToList();

            // Keeps a prediction only when the first dictionary word with that exact text has an
            // Image value above zero. Predictions missing from the dictionary are dropped.
            if (Configuration.PictographicHidePictureless)
            {
                List<string> predictionsWithPictures = new List<string>();
                List<Database.Models.Word> words = DictionariesManager.GetDictionary((Enumerations.LanguagesEnum)Configuration.Dictionary).Words;

                for (var i = 0; i < predictions.Count; i++)
                {
                    IEnumerable<Database.Models.Word> word = words.Where((w) => w.Text == predictions[i]);
                    if (word.Any() && word.First().Image > 0)
                    {
                        predictionsWithPictures.Add(predictions[i]);
                    }
                }

                predictions = predictionsWithPictures;
            }

            if (!_demo)
            {
                // Free slots left by the configured totals. For example, 5 + 2 + 2 - 6 = 3. A
                // negative result makes Take below return nothing.
                int fillIn = Configuration.ClassicPredictionsNumber + Configuration.FuzzyPredictionNumber + Configuration.PhoneticPredictionNumber - predictions.Count;
                string previousWord = "";

                DispatchToUI(() =>
                {
                    previousWord = TextProvidersManager.CurrentProvider.GetPreviousWord().ToLowerInvariant();
                });

                // Verb couples are only searched in French and when the input has at least two
                // characters.
                if (e.Input.Length > 1 && Configuration.Dictionary == (int)Enumerations.LanguagesEnum.Francais)
                {
                    List<string> verbPredictions = _couples
                                                  .Where((w) => w.StartsWith(previousWord + " " + e.Input, StringComparison.InvariantCultureIgnoreCase))
                                                  .OrderBy((o) => o.Length)
                                                  .Take(9)
                                                  .Select((s) => s.Substring(previousWord.Length + 1))
                                                  .ToList();

                    if (verbPredictions.Count > 0)
                    {
                        // With three or more input characters the couples replace the list. With
                        // exactly two, they only fill the free slots.
                        if (e.Input.Length > 2)
                        {
                            predictions = verbPredictions;
                        }
                        else
                        {
                            predictions.AddRange(verbPredictions.Take(fillIn));
                        }
                    }
                }

                // The && binds before the ||: capitalise when the input starts with an uppercase
                // letter, or when there is no previous word. Only the first character of each
                // prediction is changed.
                if (!String.IsNullOrWhiteSpace(e.Input) && char.IsUpper(e.Input[0]) || previousWord == String.Empty)
                {
                    predictions = predictions.Select((s) => char.ToUpper(s[0]).ToString() + s.Substring(1)).ToList();
                }
            }

            // Appending and capitalising can create duplicates again, so they are removed before
            // storing. _predictions is set before the dispatch so HasPredictions reflects the new
            // list.
            predictions = predictions.Distinct().ToList();
            _predictions = predictions;

            DispatchToUI(() =>
            {
                PredictionsWindow.SetPredictions(predictions);

                // While predictions are shown and the option is on, Enter, function and arrow keys
                // are kept from the target application so they can act on the list. Each group is
                // unblocked otherwise.
                if (HasPredictions && Configuration.UseReturnButton)
                {
                    TextProvidersManager.BlockKeys(EnterKeys);
                }
                else
                {
                    TextProvidersManager.UnblockKeys(EnterKeys);
                }

                if (HasPredictions && Configuration.UseFunctionButtons)
                {
                    TextProvidersManager.BlockKeys(FunctionKeys);
                }
                else
                {
                    TextProvidersManager.UnblockKeys(FunctionKeys);
                }

                if (HasPredictions && Configuration.UseArrowKeys)
                {
                    TextProvidersManager.BlockKeys(ArrowKeys);
                }
                else
                {
                    TextProvidersManager.UnblockKeys(ArrowKeys);
                }
            });
        }

        protected void PredictionsWindow_PredictionSelected(object sender, string prediction)
        {
            Apply(prediction);
        }

        /// <summary>
        /// Speaks the selected prediction after a 200 ms pause, but only if the selection has not
        /// moved on since. When reading is on, the first change after a new list is not spoken and
        /// only arms the flag.
        /// </summary>
        protected void PredictionsWindow_SelectionChanged(object sender, string prediction)
        {
            if (Configuration.PredictionsAudition)
            {
                if (_predictionIsSelected || Configuration.Reading == false)
                {
                    _selectedPrediction = prediction;

                    Task.Delay(200).ContinueWith((action) =>
                    {
                        // A later selection has replaced this one, so this delayed call is
                        // dropped.
                        if (_selectedPrediction != prediction)
                        {
                            return;
                        }

                        DispatchToUI(() =>
                        {
                            SpeechEnginesManager.CurrentEngine.Speak(prediction, LanguageUtil.ConvertLanguageToString(Configuration.Dictionary, true), Configuration.VoiceVolume, Configuration.VoiceSpeed);
                        });
                    });
                }
                else
                {
                    _predictionIsSelected = true;
                }
            }
        }

        protected void SpyService_CurrentApplicationChanged(object sender, EventArgs e)
        {
            ClearPredictions();
        }

        /// <summary>
        /// Up and Down move the selection in the predictions window only when arrow keys are
        /// enabled. They are blocked from the target while predictions exist.
        /// </summary>
        protected void ITextProvider_KeyDown(object sender, int key)
        {
            if (Configuration.UseArrowKeys)
            {
                if (key == this.KeyUp)
                {
                    PredictionsWindow.SelectPrevious();
                }
                else if (key == this.KeyDown)
                {
                    PredictionsWindow.SelectNext();
                }
            }
        }

        /// <summary>
        /// Checked in order: Enter applies the selected prediction when predictions exist, Escape
        /// clears, and F1 to F12 apply the prediction at the same position.
        /// </summary>
        protected void ITextProvider_KeyUp(object sender, int key)
        {
            if (Configuration.UseReturnButton && EnterKeys.Contains(key) && HasPredictions)
            {
                Apply(PredictionsWindow.SelectedPrediction);
            }
            else if (key == this.KeyEscape)
            {
                ClearPredictions();
            }
            else if (Configuration.UseFunctionButtons && FunctionKeys.Contains(key))
            {
                // For example, F3 gives position 2. With only two predictions, 2 is not less than
                // 2, so nothing is applied.
                int position = FunctionKeys.IndexOf(key);
                if (position < _predictions.Count)
                {
                    Apply(_predictions[position]);
                }
            }
        }

        protected void TextProvidersManager_PunctuationFound(object sender, EventArgs e)
        {
            Console.WriteLine("TextProvidersManager_PunctuationFound");
            ClearPredictions();
        }

        /// <summary>
        /// A separator ends the current word. The list is cleared and, outside demo mode, next-word
        /// predictions are requested for the finished word with empty input and zero counts for the
        /// three kinds.
        /// </summary>
        protected void TextProvidersManager_SeparatorFound(object sender, SeparatorFoundArgs e)
        {
            Console.WriteLine("TextProvidersManager_SeparatorFound");
            _currentInput = string.Empty;

            ClearPredictions();

            _previousInput = e.PreviousWord;

            if (!_demo)
            {
                PredictionsProvidersManager.Request(_previousInput, "", (Enumerations.LanguagesEnum)Configuration.Dictionary, 0, 0, 0, 3);
            }
        }

        /// <summary>
        /// Optionally reads the text aloud, then requests predictions when the text differs from
        /// the last value. _currentInput is updated last so the delayed reading can compare against
        /// it.
        /// </summary>
        protected void TextProvidersManager_TextFound(object sender, TextFoundArgs e)
        {
            Console.WriteLine("TextProvidersManager_TextFound");
            if (Configuration.Reading)
            {
                Task.Run(() =>
                {
                    // After 500 ms, the text is spoken only if no newer text has arrived, since
                    // _currentInput was set to e.Text when this handler finished.
                    Thread.Sleep(500);

                    if (_currentInput != e.Text)
                    {
                        return;
                    }

                    DispatchToUI(() =>
                    {
                        SpeechEnginesManager.CurrentEngine.Speak(e.Text, LanguageUtil.ConvertLanguageToString(Configuration.Dictionary, true), Configuration.VoiceVolume, Configuration.VoiceSpeed);
                    });
                });
            }

            if (_currentInput != e.Text)
            {
                // Each kind of prediction is requested only when activated and the text is long
                // enough. The count is zero otherwise. Demo mode also disables fuzzy and phonetic
                // predictions and sets the character limit to 0.
                int classical = Configuration.ClassicPredictionActivated && e.Text.Length >= Configuration.ClassicPredictionsMinCharNumber ? Configuration.ClassicPredictionsNumber : 0;
                int fuzzy = (!_demo && Configuration.FuzzyPredictionActivated && e.Text.Length >= Configuration.FuzzyPredictionNumber) ? Configuration.FuzzyPredictionNumber : 0;
                int phonetic = (!_demo && Configuration.PhoneticPredictionActivated && e.Text.Length >= Configuration.PhoneticMinCharNumber) ? Configuration.PhoneticPredictionNumber : 0;
                int nbMaxChars = _demo ? 0 : 3;

                // Requests are skipped for repeated identical text. Results return through
                // PredictionsFound.
                PredictionsProvidersManager.Request(TextProvidersManager.CurrentProvider.GetPreviousWord(), e.Text, (Enumerations.LanguagesEnum)Configuration.Dictionary, classical, fuzzy, phonetic, nbMaxChars);
            }

            _currentInput = e.Text;
        }
    }
}
