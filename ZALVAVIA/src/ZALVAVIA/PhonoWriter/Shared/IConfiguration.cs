/*
 * Application settings contract: each member is a read-write property covering version, logging,
 * language and dictionary choice, speech engine and voice, startup behaviour, the classic,
 * phonetic, fuzzy and pictographic prediction options, fonts, and which buttons and keys are shown
 * or used. Implementers also expose Save, Verify and a ConfigurationChanged event for listeners.
 */
using System;
using System.Collections.Generic;

namespace ZALVAVIA.PhonoWriter.Shared
{
    public interface IConfiguration
    {
        string Version { get; set; }

        bool ActivateLogs { get; set; }

        int Language { get; set; }

        /// <summary>
        /// 1-based: DictionariesManager reads element Dictionary - 1 of the loaded dictionaries.
        /// SpeechEnginesManager.Play also converts it to the spoken language string.
        /// </summary>
        int Dictionary { get; set; }

        string EngineName { get; set; }

        bool UseSequence { get; set; }

        List<string> Sequence { get; set; }

        string VoiceName { get; set; }

        /// <summary>
        /// VoiceVolume and VoiceSpeed are floats, the same type as
        /// SpeechEnginesManager.CurrentVoiceVolume and CurrentVoiceSpeed, which Play hands to the
        /// engine.
        /// </summary>
        float VoiceVolume { get; set; }

        float VoiceSpeed { get; set; }

        bool SplashScreenAtStartup { get; set; }

        bool WhatsNewAtStartup { get; set; }

        bool StartMinimized { get; set; }

        bool StartWithWindows { get; set; }

        bool CheckForUpdatesAtStartup { get; set; }

        bool ClassicPredictionActivated { get; set; }

        /// <summary>
        /// Each prediction kind has an on/off flag followed by integer limits; only the phonetic
        /// kind has both a minimum and a maximum character count.
        /// </summary>
        int ClassicPredictionsMinCharNumber { get; set; }

        int ClassicPredictionsNumber { get; set; }

        bool PhoneticPredictionActivated { get; set; }

        int PhoneticMinCharNumber { get; set; }

        int PhoneticMaxCharNumber { get; set; }

        int PhoneticPredictionNumber { get; set; }

        bool FuzzyPredictionActivated { get; set; }

        int FuzzyPredictionNumber { get; set; }

        bool PictographicPrediction { get; set; }

        bool PictographicHidePictureless { get; set; }

        bool RemoveEszetts { get; set; }

        bool AutomaticPaste { get; set; }

        string Font { get; set; }

        int FontSize { get; set; }

        bool Reading { get; set; }

        bool ShowEditor { get; set; }

        /// <summary>
        /// These four font settings share names and types with the font properties of
        /// IPredictionsWindow.
        /// </summary>
        string DefinitionsFont { get; set; }

        int DefinitionsFontSize { get; set; }

        string PredictionsFont { get; set; }

        int PredictionsFontSize { get; set; }

        bool PredictionsAudition { get; set; }

        bool PredictionsDefinition { get; set; }

        bool ShowButtonPicture { get; set; }

        bool ShowButtonDefinition { get; set; }

        bool ShowButtonAudition { get; set; }

        bool ShowButtonReading { get; set; }

        bool ShowButtonConfiguration { get; set; }

        bool ShowWordEditbutton { get; set; }

        bool UseArrowKeys { get; set; }

        bool UseFunctionButtons { get; set; }

        bool UseReturnButton { get; set; }

        /// <summary>
        /// The contract does not say which calls raise this event, and plain EventHandler carries
        /// no data naming the setting that changed.
        /// </summary>
        event EventHandler ConfigurationChanged;

        void Save();
        void Verify();
    }
}
