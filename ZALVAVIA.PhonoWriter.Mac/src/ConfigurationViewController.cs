using System;
using System.Globalization;
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.SpeechEngines;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// One control for each setting the program reads; a number that doesn't parse keeps the
    /// setting's value.
    /// </summary>
    [Register("ConfigurationViewController")]
    public class ConfigurationViewController : NSViewController
    {
        #region Properties
        /// <summary>
        /// Relies on LoadConfiguration having opened the Mac type; for any other type this gives
        /// null.
        /// </summary>
        private Configuration Configuration => Shared.App.Current.Configuration as Configuration;
        #endregion

        #region Constructors
        public ConfigurationViewController(IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Methods
        public void Load()
        {
            // Dictionary is 1-based and combo indices are 0-based, so dictionary 3 selects item 2.
            // The items must be in the manager's order, as ViewDidLoad adds them.
            DictionaryComboBox.SelectItem(Configuration.Dictionary - 1);
            // Set as text, so a voice name missing from the list still shows.
            VoiceComboBox.StringValue = Configuration.VoiceName;
            // Invariant culture matches the float parse in Save, so 0.5 shows as "0.5" and reads
            // back the same in any locale.
            VolumeTextField.StringValue = Configuration.VoiceVolume.ToString(CultureInfo.InvariantCulture);
            SpeedTextField.StringValue = Configuration.VoiceSpeed.ToString(CultureInfo.InvariantCulture);
            Check(ShowEditorButton, Configuration.ShowEditor);
            Check(ClassicButton, Configuration.ClassicPredictionActivated);
            ClassicMinCharTextField.StringValue = Configuration.ClassicPredictionsMinCharNumber.ToString();
            ClassicNumberTextField.StringValue = Configuration.ClassicPredictionsNumber.ToString();
            Check(FuzzyButton, Configuration.FuzzyPredictionActivated);
            FuzzyNumberTextField.StringValue = Configuration.FuzzyPredictionNumber.ToString();
            Check(PhoneticButton, Configuration.PhoneticPredictionActivated);
            PhoneticMinCharTextField.StringValue = Configuration.PhoneticMinCharNumber.ToString();
            PhoneticNumberTextField.StringValue = Configuration.PhoneticPredictionNumber.ToString();
            Check(HidePicturelessButton, Configuration.PictographicHidePictureless);
            Check(ReadingButton, Configuration.Reading);
            Check(AuditionButton, Configuration.PredictionsAudition);
            Check(DefinitionButton, Configuration.PredictionsDefinition);
            Check(PictureButton, Configuration.PictographicPrediction);
            FontTextField.StringValue = Configuration.Font;
            FontSizeTextField.StringValue = Configuration.FontSize.ToString();
            PredictionsFontTextField.StringValue = Configuration.PredictionsFont;
            PredictionsFontSizeTextField.StringValue = Configuration.PredictionsFontSize.ToString();
            DefinitionsFontTextField.StringValue = Configuration.DefinitionsFont;
            DefinitionsFontSizeTextField.StringValue = Configuration.DefinitionsFontSize.ToString();
            Check(ArrowKeysButton, Configuration.UseArrowKeys);
            Check(FunctionKeysButton, Configuration.UseFunctionButtons);
            Check(ReturnKeyButton, Configuration.UseReturnButton);
            Check(UpdatesButton, Configuration.CheckForUpdatesAtStartup);
        }

        /// <summary>
        /// Writes the controls to the configuration and saves it.
        /// </summary>
        public void Save()
        {
            // SelectedIndex is -1 when nothing is selected, and both values are then kept.
            // Otherwise item 0 saves as 1.
            if (DictionaryComboBox.SelectedIndex >= 0)
            {
                // The words manager opens on the Language dictionary.
                Configuration.Dictionary = Configuration.Language = (int)DictionaryComboBox.SelectedIndex + 1;
            }

            // Any text is taken as the voice name, including one the current engine doesn't offer.
            Configuration.VoiceName = VoiceComboBox.StringValue;
            Configuration.VoiceVolume = Number(VolumeTextField, Configuration.VoiceVolume);
            Configuration.VoiceSpeed = Number(SpeedTextField, Configuration.VoiceSpeed);
            Configuration.ShowEditor = Checked(ShowEditorButton);
            Configuration.ClassicPredictionActivated = Checked(ClassicButton);
            Configuration.ClassicPredictionsMinCharNumber = Number(ClassicMinCharTextField, Configuration.ClassicPredictionsMinCharNumber);
            Configuration.ClassicPredictionsNumber = Number(ClassicNumberTextField, Configuration.ClassicPredictionsNumber);
            Configuration.FuzzyPredictionActivated = Checked(FuzzyButton);
            Configuration.FuzzyPredictionNumber = Number(FuzzyNumberTextField, Configuration.FuzzyPredictionNumber);
            Configuration.PhoneticPredictionActivated = Checked(PhoneticButton);
            Configuration.PhoneticMinCharNumber = Number(PhoneticMinCharTextField, Configuration.PhoneticMinCharNumber);
            Configuration.PhoneticPredictionNumber = Number(PhoneticNumberTextField, Configuration.PhoneticPredictionNumber);
            Configuration.PictographicHidePictureless = Checked(HidePicturelessButton);
            Configuration.Reading = Checked(ReadingButton);
            Configuration.PredictionsAudition = Checked(AuditionButton);
            Configuration.PredictionsDefinition = Checked(DefinitionButton);
            Configuration.PictographicPrediction = Checked(PictureButton);
            Configuration.Font = FontTextField.StringValue;
            Configuration.FontSize = Number(FontSizeTextField, Configuration.FontSize);
            Configuration.PredictionsFont = PredictionsFontTextField.StringValue;
            Configuration.PredictionsFontSize = Number(PredictionsFontSizeTextField, Configuration.PredictionsFontSize);
            Configuration.DefinitionsFont = DefinitionsFontTextField.StringValue;
            Configuration.DefinitionsFontSize = Number(DefinitionsFontSizeTextField, Configuration.DefinitionsFontSize);
            Configuration.UseArrowKeys = Checked(ArrowKeysButton);
            Configuration.UseFunctionButtons = Checked(FunctionKeysButton);
            Configuration.UseReturnButton = Checked(ReturnKeyButton);
            Configuration.CheckForUpdatesAtStartup = Checked(UpdatesButton);

            // Saved once, after every field has been written.
            Configuration.Save();
        }
        #endregion

        #region Private Methods
        private static void Check(NSButton button, bool on)
        {
            button.State = on ? NSCellStateValue.On : NSCellStateValue.Off;
        }

        /// <summary>
        /// Only On counts; Off and Mixed both read as unchecked.
        /// </summary>
        private static bool Checked(NSButton button)
        {
            return button.State == NSCellStateValue.On;
        }

        /// <summary>
        /// Integer style with the current culture: " 12 " parses, while an empty field or "12.5"
        /// keeps value.
        /// </summary>
        private static int Number(NSTextField field, int value)
        {
            return int.TryParse(field.StringValue, out int number) ? number : value;
        }

        /// <summary>
        /// Invariant culture, to match Load: "0.75" gives 0.75, while "0,75" fails and keeps value.
        /// </summary>
        private static float Number(NSTextField field, float value)
        {
            return float.TryParse(field.StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : value;
        }
        #endregion

        #region Overrides
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // Filled once when the view loads, in the manager's order, which Load and Save map to
            // Dictionary as index plus one.
            foreach (var dictionary in Shared.App.Current.DictionariesManager.Dictionaries)
            {
                DictionaryComboBox.Add(new NSString(dictionary.Label));
            }

            // With no current engine the voice list stays empty, but the voice field still takes
            // typed text.
            SpeechEngine engine = Shared.App.Current.SpeechEnginesManager.CurrentEngine;
            engine?.AvailableVoices.ForEach((voice) => VoiceComboBox.Add(new NSString(voice)));
        }
        #endregion

        #region XCode
        [Outlet]
        NSButton ArrowKeysButton { get; set; }

        [Outlet]
        NSButton AuditionButton { get; set; }

        [Outlet]
        NSButton ClassicButton { get; set; }

        [Outlet]
        NSTextField ClassicMinCharTextField { get; set; }

        [Outlet]
        NSTextField ClassicNumberTextField { get; set; }

        [Outlet]
        NSButton DefinitionButton { get; set; }

        [Outlet]
        NSTextField DefinitionsFontSizeTextField { get; set; }

        [Outlet]
        NSTextField DefinitionsFontTextField { get; set; }

        [Outlet]
        NSComboBox DictionaryComboBox { get; set; }

        [Outlet]
        NSTextField FontSizeTextField { get; set; }

        [Outlet]
        NSTextField FontTextField { get; set; }

        [Outlet]
        NSButton FunctionKeysButton { get; set; }

        [Outlet]
        NSButton FuzzyButton { get; set; }

        [Outlet]
        NSTextField FuzzyNumberTextField { get; set; }

        [Outlet]
        NSButton HidePicturelessButton { get; set; }

        [Outlet]
        NSButton PhoneticButton { get; set; }

        [Outlet]
        NSTextField PhoneticMinCharTextField { get; set; }

        [Outlet]
        NSTextField PhoneticNumberTextField { get; set; }

        [Outlet]
        NSButton PictureButton { get; set; }

        [Outlet]
        NSTextField PredictionsFontSizeTextField { get; set; }

        [Outlet]
        NSTextField PredictionsFontTextField { get; set; }

        [Outlet]
        NSButton ReadingButton { get; set; }

        [Outlet]
        NSButton ReturnKeyButton { get; set; }

        [Outlet]
        NSButton ShowEditorButton { get; set; }

        [Outlet]
        NSTextField SpeedTextField { get; set; }

        [Outlet]
        NSButton UpdatesButton { get; set; }

        [Outlet]
        NSComboBox VoiceComboBox { get; set; }

        [Outlet]
        NSTextField VolumeTextField { get; set; }
        #endregion
    }
}
