using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace ZALVAVIA.Tests
{
    /// <summary>
    /// The jobs of the Mac app, one after the other: a second instance would be told the program
    /// already runs.
    /// </summary>
    public class MacAppTests
    {
        /// <summary>
        /// Reads the row index in brackets from a dump line, e.g. "[2] ShortcutColumn=F3 | ..."
        /// gives 2. A line without brackets leaves an empty group, and int.Parse then throws.
        /// </summary>
        private static int Row(string dumpLine)
        {
            return int.Parse(Regex.Match(dumpLine, @"\[(\d+)\]").Groups[1].Value);
        }

        [Fact]
        public void StartMigratesTheUserFolderShowsTheWindowsAndSavesTheVersion()
        {
            using (MacApp app = new MacApp().Start())
            {
                app.Expect("[window] shown LicenseWindow");
                app.Send("click LicenseWindow DemoButton_Clicked");
                app.Expect("[window] shown SplashScreenWindow");
                app.Expect("[window] shown ProgressionWindow");
                app.Expect("[window] closed ProgressionWindow");
                app.Expect("[window] ordered out SplashScreenWindow");
                app.Expect("[window] shown PredictionsWindow");
                app.Expect("[window] shown MainWindow");
                app.Send("quit");

                // Quitting is expected to end the process with code 0.
                Assert.Equal(0, app.WaitForExit());
                // The version saved at the end of the start is the bundle's, the same one the
                // About window shows.
                Assert.Equal("3.0.0", app.Setting("Version"));
                Assert.True(Directory.Exists(Path.Combine(app.UserFolder, "Images")));
                // After the migration, every word is expected to have a hash.
                Assert.Equal(0L, app.Query("SELECT COUNT(*) FROM words WHERE hash IS NULL", (r) => r.GetInt64(0)).Single());
            }
        }

        [Fact]
        public void ASecondStartIsToldTheProgramRunsAndEnds()
        {
            // The first instance must be running before the second starts. The usings dispose the
            // second before the first.
            using (MacApp first = new MacApp().StartInDemo())
            using (MacApp second = new MacApp().Start())
            {
                second.Expect("[alert] PhonoWriter | PhonoWriter is already running. | OK");
                second.Send("alert 1");

                Assert.Equal(0, second.WaitForExit());
                // Answering the alert ends the second instance before it shows any window.
                Assert.DoesNotContain("[window] shown", second.Output);
                Assert.Equal(0, first.Quit());
            }
        }

        [Fact]
        public void LicenceWindowAlertsTheFirstFailureOfEachActivationAndClosingItEndsTheProgram()
        {
            using (MacApp app = new MacApp().Start())
            {
                app.Expect("[window] shown LicenseWindow");
                app.Send("click LicenseWindow ManualButton_Clicked");
                app.Expect("[alert] The activation failed. | Please enter your first name. | OK");
                // Send sends its commands in order, so the fields are filled before the button is
                // clicked again.
                app.Send("alert 1", "set LicenseWindow FirstNameTextField Ada", "set LicenseWindow LastNameTextField Lovelace",
                         "set LicenseWindow LicenseCodeTextField ABCD-12345", "set LicenseWindow ActivationKeyTextField 42", "click LicenseWindow ManualButton_Clicked");
                app.Expect("[alert] The activation failed. | The activation key is not valid. | OK");
                app.Send("alert 1", "click LicenseWindow OnlineButton_Clicked");
                app.Expect("[alert] The activation failed. | The activation server can't be reached.");
                app.Send("alert 1", "close LicenseWindow");

                Assert.Equal(0, app.WaitForExit());
                // Closing the licence window without activating ends the program before the
                // predictions window opens.
                Assert.DoesNotContain("[window] shown PredictionsWindow", app.Output);
            }
        }

        [Fact]
        public void EditorPredictionsAreAppliedByKeysAndClicksAndClearedByEscapeAndPunctuation()
        {
            using (MacApp app = new MacApp().StartInDemo())
            {
                app.Send("type MainWindow TextView je ");
                // After "je ", the next words of "je" are shown, with mange third, on F3.
                app.ExpectInDump("PredictionsWindow", "[2] ShortcutColumn=F3 | PredictionColumn=mange");
                // The key codes are those TestApp maps. 125 is down, which moves from the first
                // row to the second, and 76 is enter, which applies it, so "vais" follows "je".
                app.Send("key MainWindow 125", "key MainWindow 76");
                app.ExpectInDump("MainWindow", "\"je vais\"");

                // The leading space separates the new word from the text already applied.
                app.Send("type MainWindow TextView  je man");
                app.ExpectInDump("PredictionsWindow", "[0] ShortcutColumn=F1 | PredictionColumn=mange");
                // 36 is return, which applies the first row, mange.
                app.Send("key MainWindow 36");
                app.ExpectInDump("MainWindow", "\"je vais je mange\"");

                app.Send("type MainWindow TextView  mai");
                // Any second row will do. Its text is taken after the last '=' of the dump line.
                string second = app.ExpectInDump("PredictionsWindow", "[1] ShortcutColumn=F2 | PredictionColumn=");
                // 120 is F2, which applies the second row whatever its text.
                app.Send("key MainWindow 120");
                app.ExpectInDump("MainWindow", "\"je vais je mange " + second.Split('=').Last() + "\"");

                app.Send("type MainWindow TextView  pom");
                int pomme = Row(app.ExpectInDump("PredictionsWindow", "PredictionColumn=pomme"));
                // Clicking a row applies it, so the row number is read from the dump rather than
                // assumed.
                app.Send("click PredictionsWindow TableView " + pomme);
                app.ExpectInDump("MainWindow", " pomme\"");

                // 53 is escape, which empties the predictions list.
                app.Send("key MainWindow 53");
                app.ExpectInDump("PredictionsWindow", "TableView NSTableView rows=0");
                app.Send("type MainWindow TextView  bon");
                app.ExpectInDump("PredictionsWindow", "PredictionColumn=bonjour");
                // Punctuation empties the list as well.
                app.Send("type MainWindow TextView .");
                app.ExpectInDump("PredictionsWindow", "TableView NSTableView rows=0");
            }
        }

        [Fact]
        public void ApplyingAndTextLearningStoreWordsAndPairs()
        {
            using (MacApp app = new MacApp().StartInDemo())
            {
                app.Send("type MainWindow TextView le cha");
                app.Send("click PredictionsWindow TableView " + Row(app.ExpectInDump("PredictionsWindow", "PredictionColumn=chat")));
                app.ExpectInDump("MainWindow", "\"le chat\"");

                // "zorglub mange une pomme" has 4 words and 3 adjacent pairs: zorglub-mange,
                // mange-une, une-pomme.
                app.Send("menu showTextLearning:", "set TextLearnerWindow TextView zorglub mange une pomme");
                app.ExpectInDump("TextLearnerWindow", "StatsTextField NSTextField \"4 words, 3 pairs\"");
                app.Send("click TextLearnerWindow Button");
                app.Expect("[alert] Text learning | The words and their pairs were learnt. | OK");
                app.Send("alert 1", "close TextLearnerWindow");
                app.Expect("[window] closed TextLearnerWindow");
                Assert.Equal(0, app.Quit());

                // A pair's balancing, looked up by the texts of its two words in dictionary 1.
                string pair = "SELECT r.balancing FROM relationships r JOIN words a ON a.id = r.first JOIN words b ON b.id = r.second WHERE a.dictionary = 1 AND a.text = @p0 AND b.dictionary = 1 AND b.text = @p1";
                Assert.Equal(7, app.Query(pair, (r) => r.GetInt32(0), "le", "chat").Single());
                // A pair that did not exist before learning is expected to start at 1.
                Assert.Equal(1, app.Query(pair, (r) => r.GetInt32(0), "zorglub", "mange").Single());
                Assert.Equal(6, app.Query(pair, (r) => r.GetInt32(0), "une", "pomme").Single());
                // Expects the word's balancing after one application, written as a sum so the one
                // added stands apart.
                Assert.Equal(63 + 1, app.Query("SELECT balancing FROM words WHERE dictionary = 1 AND text = 'chat'", (r) => r.GetInt32(0)).Single());
            }
        }

        [Fact]
        public void ReadingSpeaksTheTypedTextAfterAPauseAndAuditionTheSelectedPrediction()
        {
            using (MacApp app = new MacApp("<Reading>true</Reading><PredictionsAudition>true</PredictionsAudition>").StartInDemo())
            {
                app.Send("type MainWindow TextView bonjour");
                app.Expect("[speech] Thomas, 180, 1: bonjour");
                app.Send("key MainWindow 125");
                // Down selects the second row, and with audition on, that row's text is spoken
                // next.
                string second = app.ExpectInDump("PredictionsWindow", "[1] ShortcutColumn=F2 | PredictionColumn=").Split('=').Last();
                app.Expect("[speech] Thomas, 180, 1: " + second);
            }
        }

        [Fact]
        public void PhoneticPredictionsHaveTheEngineSayTheInputToItsRecogniser()
        {
            using (MacApp app = new MacApp("<PhoneticPredictionActivated>true</PhoneticPredictionActivated>").StartInDemo())
            {
                app.Send("type MainWindow TextView maison");

                app.Expect("DecoderWrapper : started for 'maison'");
                app.Expect("HYP = ''");
            }
        }

        [Fact]
        public void ToolbarTogglesAreShownAndSavedAndItsLastButtonOpensTheConfiguration()
        {
            using (MacApp app = new MacApp().StartInDemo())
            {
                app.Send("click PredictionsWindow PictureToolBarItem", "click PredictionsWindow DefinitionToolBarItem",
                         "click PredictionsWindow AuditionToolBarItem", "click PredictionsWindow ReadingToolBarItem");
                // The reading item's image shows the toggle's new state.
                app.ExpectInDump("PredictionsWindow", "ReadingToolBarItem NSToolbarItem image=PredictionsReading.png");
                app.Send("click PredictionsWindow ConfigurationToolBarItem");
                app.Expect("[window] shown ConfigurationWindow");
                app.Send("close ConfigurationWindow");
                Assert.Equal(0, app.Quit());

                // Each of the four toggles was clicked once and is saved as on.
                Assert.Equal(new[] { "true", "true", "true", "true" }, new[] { "PictographicPrediction", "PredictionsDefinition", "PredictionsAudition", "Reading" }.Select(app.Setting));
            }
        }

        [Fact]
        public void ConfigurationWindowSavesItsSettingsWhichApplyAtOnce()
        {
            using (MacApp app = new MacApp().StartInDemo())
            {
                app.Send("menu showConfiguration:", "click ConfigurationWindow ShowEditorButton", "click ConfigurationWindow DictionaryComboBox 1",
                         "click ConfigurationWindow VoiceComboBox 2", "set ConfigurationWindow ClassicNumberTextField 2",
                         "set ConfigurationWindow PredictionsFontSizeTextField big", "close ConfigurationWindow");
                // Turning ShowEditor off hides the editor at once, not at the next start.
                app.Expect("[window] ordered out MainWindow");
                app.Send("type MainWindow TextView th");
                // Dictionary combo index 1 is saved as dictionary 2, so the combo index is not the
                // saved value.
                app.ExpectInDump("PredictionsWindow", "[0] ShortcutColumn=F1 | PredictionColumn=The");
                // The classic number of 2 limits the list to two rows.
                app.ExpectInDump("PredictionsWindow", "TableView NSTableView rows=2");
                Assert.Equal(0, app.Quit());

                // A font size that is not a number is expected to leave 16 saved.
                Assert.Equal(new[] { "false", "2", "Alex", "2", "16" }, new[] { "ShowEditor", "Dictionary", "VoiceName", "ClassicPredictionsNumber", "PredictionsFontSize" }.Select(app.Setting));
            }
        }

        [Fact]
        public void WordsManagementEditsSearchesAddsRemovesAndPicturesWords()
        {
            string picture = Path.Combine(MacApp.Root, "ZALVAVIA", "Resources", "Images", "1.png");
            using (MacApp app = new MacApp().StartInDemo())
            {
                app.Send("menu showWordsManagement:", "set WordsManagerWindow SearchTextField mais");
                // Row 0 is taken by another match, so maison is on row 1.
                app.ExpectInDump("WordsManagerWindow", "[1] WordColumn=maison | BalancingColumn=");
                app.Send("click WordsManagerWindow TableView 1", "edit WordsManagerWindow TableView 1 BalancingColumn lots");
                // A balancing that is not a number is refused with this alert and is not saved.
                app.Expect("[alert] Wrong format value | Please enter a correct value. | OK");
                app.Send("alert 1", "edit WordsManagerWindow TableView 1 BalancingColumn 777", "set WordsManagerWindow DefinitionTextView Une maison.");
                app.Send("click WordsManagerWindow ChangePictureButton");
                app.Expect("[panel] open jpg, png");
                app.Send("open " + picture);
                // The chosen picture is copied into the user folder's Images, and the image view
                // shows the copy's path.
                string image = app.ExpectInDump("WordsManagerWindow", "ImageView WordImageView image=" + Path.Combine(app.UserFolder, "Images"));

                // Searching a word that is not found, then clicking AddEditButton, adds that word.
                app.Send("set WordsManagerWindow SearchTextField zorglub", "click WordsManagerWindow AddEditButton");
                app.ExpectInDump("WordsManagerWindow", "[0] WordColumn=zorglub");
                app.Send("click WordsManagerWindow RemoveButton");
                // Removing asks first. The first button confirms, and the word's pairs go with it.
                app.Expect("[alert] Remove this word? | The word and its pairs will be removed from the dictionary. | OK, Cancel");
                app.Send("alert 1", "close WordsManagerWindow");
                app.Expect("[window] closed WordsManagerWindow");
                Assert.Equal(0, app.Quit());

                // The copied picture must still exist after the program ends.
                Assert.True(File.Exists(image.Split('=').Last()));
                Assert.Equal("777 Une maison. 3", app.Query("SELECT w.balancing || ' ' || d.text || ' ' || i.category FROM words w JOIN definitions d ON d.id = w.definition JOIN images i ON i.number = w.image WHERE w.dictionary = 1 AND w.text = 'maison'", (r) => r.GetString(0)).Single());
                Assert.Empty(app.Query("SELECT id FROM words WHERE text = 'zorglub'", (r) => r.GetInt32(0)));
            }
        }

        [Fact]
        public void AboutShowsTheBundleVersion()
        {
            using (MacApp app = new MacApp().StartInDemo())
            {
                app.Send("menu showAbout:", "dump AboutWindow");
                app.Expect("VersionTextField NSTextField \"Version 3.0.0\"");
                app.Send("close AboutWindow", "menu terminate:");

                Assert.Equal(0, app.WaitForExit());
            }
        }

        [Fact]
        public void UpdatesAskThenDownloadANewerPackageAndAlertWhenTheFeedCantBeReached()
        {
            // The trailing slash makes the feed a folder, so names resolved against it stay inside
            // it instead of replacing its last segment.
            string feed = new Uri(Path.Combine(MacApp.Root, "stubs", "update") + "/").AbsoluteUri;
            using (MacApp app = new MacApp("<UpdateFeed>" + feed + "</UpdateFeed>").StartInDemo())
            {
                app.Send("menu checkForUpdates:");
                app.Expect("[alert] PhonoWriter 3.1.0 is available. Download it now? |  | Yes, No");
                app.Send("alert 1");
                // The package is downloaded to the home's Downloads and then opened.
                app.Expect("[open] " + Path.Combine(app.Home, "Downloads", "PhonoWriter.pkg"));

                Assert.True(File.Exists(Path.Combine(app.Home, "Downloads", "PhonoWriter.pkg")));
            }

            // A folder that does not exist is expected to give the "no newer version" alert, not
            // an error.
            using (MacApp app = new MacApp("<UpdateFeed>" + feed + "missing/</UpdateFeed>").StartInDemo())
            {
                app.Send("menu checkForUpdates:");
                app.Expect("[alert] No newer version of PhonoWriter is available. |  | OK");
            }
        }

        [Fact]
        public void DemoWindowAfterTwoMinutesActivatesThroughTheLicenceWindowThenPredictsLess()
        {
            using (MacApp app = new MacApp().StartInDemo())
            {
                app.Send("type MainWindow TextView mai");
                // In demo mode, "mai" is expected to offer Ami, a prediction that does not begin
                // with the input.
                app.ExpectInDump("PredictionsWindow", "PredictionColumn=Ami");

                // The demo window comes after two minutes, so the wait is 150000 ms, two and a
                // half minutes.
                app.Expect("[window] shown DemoWindow", 150000);
                app.Send("click DemoWindow ActivateButton");
                app.Expect("[window] shown LicenseWindow");
                app.Send("click LicenseWindow DemoButton_Clicked", "type MainWindow TextView s");
                app.ExpectInDump("PredictionsWindow", "[0] ShortcutColumn=F1 | PredictionColumn=mais");

                // Only the output after the last table dump is searched, so the earlier Ami row
                // does not count.
                Assert.DoesNotContain("PredictionColumn=Ami", app.Output.Substring(app.Output.LastIndexOf("TableView NSTableView", StringComparison.Ordinal)));
            }
        }
    }
}
