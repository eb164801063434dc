using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace ZALVAVIA.PhonoWriter.Shared
{
    /// <summary>
    /// The settings, kept as XML in config.xml; each platform derives it so that Open gives its
    /// own type.
    /// </summary>
    public class Configuration : IConfiguration
    {
        private string _filePath;

        public event EventHandler ConfigurationChanged;

        public string Version { get; set; } = string.Empty;
        public bool ActivateLogs { get; set; } = false;
        public int Language { get; set; } = 1;
        public int Dictionary { get; set; } = 1;
        public string EngineName { get; set; } = string.Empty;
        public bool UseSequence { get; set; } = false;
        public List<string> Sequence { get; set; } = new List<string>();
        public string VoiceName { get; set; } = string.Empty;
        public float VoiceVolume { get; set; } = 1.0f;
        public float VoiceSpeed { get; set; } = 1.0f;
        public bool SplashScreenAtStartup { get; set; } = true;
        public bool WhatsNewAtStartup { get; set; } = false;
        public bool StartMinimized { get; set; } = false;
        public bool StartWithWindows { get; set; } = false;
        public bool CheckForUpdatesAtStartup { get; set; } = false;
        public bool ClassicPredictionActivated { get; set; } = true;
        public int ClassicPredictionsMinCharNumber { get; set; } = 1;
        public int ClassicPredictionsNumber { get; set; } = 5;
        public bool PhoneticPredictionActivated { get; set; } = false;
        public int PhoneticMinCharNumber { get; set; } = 3;
        public int PhoneticMaxCharNumber { get; set; } = 20;
        public int PhoneticPredictionNumber { get; set; } = 2;
        public bool FuzzyPredictionActivated { get; set; } = true;
        public int FuzzyPredictionNumber { get; set; } = 3;
        public bool PictographicPrediction { get; set; } = false;
        public bool PictographicHidePictureless { get; set; } = false;
        public bool RemoveEszetts { get; set; } = false;
        public bool AutomaticPaste { get; set; } = false;
        public string Font { get; set; } = "Helvetica";
        public int FontSize { get; set; } = 16;
        public bool Reading { get; set; } = false;
        public bool ShowEditor { get; set; } = true;
        public string DefinitionsFont { get; set; } = "Helvetica";
        public int DefinitionsFontSize { get; set; } = 12;
        public string PredictionsFont { get; set; } = "Helvetica";
        public int PredictionsFontSize { get; set; } = 16;
        public bool PredictionsAudition { get; set; } = false;
        public bool PredictionsDefinition { get; set; } = false;
        public bool ShowButtonPicture { get; set; } = true;
        public bool ShowButtonDefinition { get; set; } = true;
        public bool ShowButtonAudition { get; set; } = true;
        public bool ShowButtonReading { get; set; } = true;
        public bool ShowButtonConfiguration { get; set; } = true;
        public bool ShowWordEditbutton { get; set; } = true;
        public bool UseArrowKeys { get; set; } = true;
        public bool UseFunctionButtons { get; set; } = true;
        public bool UseReturnButton { get; set; } = true;

        /// <summary>
        /// Where UpdateService reads the version and the package of the newest release.
        /// </summary>
        public string UpdateFeed { get; set; } = "https://updates.example/phonowriter/";

        /// <summary>
        /// Reads the file, or gives the defaults when there is none.
        /// </summary>
        public static T Open<T>(string path) where T : Configuration, new()
        {
            // Stays as the result only when no file exists; otherwise the deserialized instance
            // replaces it.
            T configuration = new T();

            if (File.Exists(path))
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    // The file may name only some elements; the others keep the initializer values
                    // above.
                    configuration = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }

            // Set after deserializing because the private path is not part of the XML and would
            // otherwise be lost with the replaced instance.
            configuration._filePath = path;
            // Brings hand-edited or stale values back into range before any caller reads them.
            configuration.Verify();

            return configuration;
        }

        internal void SaveAs(string path)
        {
            _filePath = path;
            Save();
        }

        public void Save()
        {
            // Clamps first, so out-of-range values never reach the file.
            Verify();

            // Creates the folder on first save. Save needs a path from Open or SaveAs first; with
            // none set this call throws.
            Directory.CreateDirectory(Path.GetDirectoryName(_filePath));
            // Truncates any existing file, so a failed serialization can leave it partly written.
            using (FileStream stream = File.Create(_filePath))
            {
                // The runtime type, so properties added by the platform subclass are written and
                // the file reads back as that type.
                new XmlSerializer(GetType()).Serialize(stream, this);
            }

            // Raised only after a completed write, not when Verify alone changes values.
            ConfigurationChanged?.Invoke(this, EventArgs.Empty);
        }

        public void Verify()
        {
            Language = Math.Clamp(Language, 1, 5);
            Dictionary = Math.Clamp(Dictionary, 1, 5);
            VoiceVolume = Math.Clamp(VoiceVolume, 0.0f, 1.0f);
            VoiceSpeed = Math.Clamp(VoiceSpeed, 0.25f, 4.0f);
            ClassicPredictionsMinCharNumber = Math.Clamp(ClassicPredictionsMinCharNumber, 1, 10);
            ClassicPredictionsNumber = Math.Clamp(ClassicPredictionsNumber, 0, 12);
            PhoneticMinCharNumber = Math.Clamp(PhoneticMinCharNumber, 1, 10);
            // Relies on the line above having clamped the minimum into 1..10, so the range is
            // valid and max never ends below min. For example, min 15 and max 5 both become 10.
            PhoneticMaxCharNumber = Math.Clamp(PhoneticMaxCharNumber, PhoneticMinCharNumber, 50);
            PhoneticPredictionNumber = Math.Clamp(PhoneticPredictionNumber, 0, 12);
            FuzzyPredictionNumber = Math.Clamp(FuzzyPredictionNumber, 0, 12);
            FontSize = Math.Clamp(FontSize, 6, 72);
            DefinitionsFontSize = Math.Clamp(DefinitionsFontSize, 6, 72);
            PredictionsFontSize = Math.Clamp(PredictionsFontSize, 6, 72);
            // A file can yield null here; callers can always iterate the result.
            Sequence = Sequence ?? new List<string>();
            Version = Version ?? string.Empty;
            VoiceName = VoiceName ?? string.Empty;
        }
    }
}
