/*
 * Finds speech engines by loading SpeechEngine exports with MEF from the engines directory, then
 * speaks text through whichever engine is current. The constructor builds the catalog and composes
 * this object, which fills Engines through the ImportMany attribute; if any engine was found it
 * picks the first engine and that engine's first voice. Play re-reads the configured dictionary
 * number on each call and passes the volume and speed fields along, while ShowInformations only
 * writes engine details to the log. Dispose releases the engines before the container and the
 * catalog it wraps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;

using ZALVAVIA.PhonoWriter.SpeechEngines;

namespace ZALVAVIA.PhonoWriter.Shared.Managers
{
    public class SpeechEnginesManager : IDisposable
    {
        private string _enginesPath;
        private string _currentVoice;
        private Services.Log.Log _log;
        private CompositionContainer _container;

        /// <summary>
        /// Public fields with no initializer, so both stay 0 until a caller assigns them; Play
        /// reads them on every call.
        /// </summary>
        public float CurrentVoiceSpeed;
        public float CurrentVoiceVolume;

        /// <summary>
        /// Filled by the container during ComposeParts with each SpeechEngine export found in the
        /// directory; it can be null if composition throws, which is why readers check for null.
        /// </summary>
        [ImportMany(typeof(SpeechEngine))]
        public List<SpeechEngine> Engines { get; set; }
        public SpeechEngine CurrentEngine { get; set; }

        public string CurrentVoice
        {
            get
            {
                return _currentVoice;
            }
            set
            {
                _currentVoice = value;

                // Forwards the voice to CurrentEngine, so CurrentEngine must be set before this
                // setter runs; the constructor assigns it first for that reason.
                CurrentEngine.SetVoiceToUse(value);
            }
        }

        public bool HasEngines
        {
            // Covers both a null list, as after a failed composition, and a directory holding no
            // engines.
            get { return Engines != null && Engines.Count > 0; }
        }

        public SpeechEnginesManager()
        {
            _log = new Services.Log.Log(App.Current.LogService, GetType().Name);
            _enginesPath = App.Current.Constants.ENGINES_DIRECTORY_PATH;

            // Composition has to finish before HasEngines is read, because Engines is filled
            // there.
            BuildCatalog();
            
            if (HasEngines)
            {
                CurrentEngine = Engines[0];
                // Index 0 requires the first engine to report at least one voice.
                CurrentVoice = CurrentEngine.AvailableVoices[0];
            }
        }

        private void BuildCatalog()
        {
            AggregateCatalog aggregatedCatalog = new AggregateCatalog();

            if (!Directory.Exists(_enginesPath))
            {
                // DirectoryCatalog throws when its directory is missing, so the directory is
                // created first and an empty one simply yields no engines.
                Directory.CreateDirectory(_enginesPath);
            }

            aggregatedCatalog.Catalogs.Add(new DirectoryCatalog(_enginesPath));
            _container = new CompositionContainer(aggregatedCatalog);

            try
            {
                // Satisfies the ImportMany import on Engines; any failure is only written to the
                // console, leaving the manager without engines rather than ending construction.
                _container.ComposeParts(this);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        public void Dispose()
        {
            if (Engines != null)
            {
                foreach (SpeechEngine engine in Engines)
                {
                    engine.Dispose();
                }
            }

            // The container doesn't dispose the catalog it was given.
            ComposablePartCatalog catalog = _container.Catalog;
            _container.Dispose();
            catalog.Dispose();
        }

        /// <summary>
        /// Linear search on ShortName using ordinal, case-sensitive string equality; returns null
        /// when Engines is null or no engine matches.
        /// </summary>
        private SpeechEngine GetEngineByName(string name)
        {
            if (Engines != null)
            {
                foreach (SpeechEngine engine in Engines)
                {
                    if (engine.ShortName == name)
                    {
                        return engine;
                    }
                }
            }

            return null;
        }

        public void Play(string text)
        {
            // The language string is derived from the 1-based Configuration.Dictionary read at
            // call time, so a dictionary change applies to the next utterance; CurrentEngine must
            // be set, which happens only in the constructor when engines exist or through outside
            // assignment.
            CurrentEngine.Speak(text, Utils.LanguageUtil.ConvertLanguageToString(App.Current.Configuration.Dictionary, true), CurrentVoiceVolume, CurrentVoiceSpeed);
        }

        public void ShowInformations()
        {
            // With no engines it logs one error and stops; otherwise it logs the count, then for
            // each engine its cultures, languages and voices, tab-indented beneath it.
            if (!HasEngines)
            {
                _log.Error("No engines found. Some features will be unavailable.");
                return;
            }

            _log.Info("Engines found : {0}", Engines.Count);

            foreach (SpeechEngine engine in Engines)
            {
                _log.Info("Engine : {0}", engine.FullName);
                _log.Info("\tCultures : {0}", engine.AvailableCultures.Count);

                foreach (string culture in engine.AvailableCultures)
                {
                    _log.Info("\t\tCulture : {0}", culture);
                }

                _log.Info("\tLanguages : {0}", engine.AvailableLanguages.Count);

                foreach (string language in engine.AvailableLanguages)
                {
                    _log.Info("\t\tLanguage : {0}", language);
                }

                _log.Info("\tVoices : {0}", engine.AvailableVoices.Count);

                foreach (string voice in engine.AvailableVoices)
                {
                    _log.Info("\t\tVoice : {0}", voice);
                }
            }
        }
    }
}
