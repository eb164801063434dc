using System;
using System.Collections.Generic;

using ZALVAVIA.PhonoWriter.Shared.Database.Models;
using ZALVAVIA.PhonoWriter.Shared.Enumerations;

namespace ZALVAVIA.PhonoWriter.Shared.Managers
{
    /// <summary>
    /// Holds the dictionaries read from the database; Initialize must run first, since Dictionaries
    /// and GetDictionary read a list that is null until then.
    /// </summary>
    public sealed class DictionariesManager
    {
        private Services.Log.Log _log;
        private Database.Models.Dictionary _dictionary;
        private List<Database.Models.Dictionary> _dictionaries;

        public event EventHandler DictionaryChanged;

        public Database.Models.Dictionary CurrentDictionary
        {
            get { return _dictionary; }
            set
            {
                //If it is the same value, skip this part of the code (avoid infinite loop)
                if (value == _dictionary)
                {
                    return;
                }

                _dictionary = value;
                // The new value must not be null, because this log line reads its Label and Words.
                _log.Info("Dictionary : {0} [{1} words]", _dictionary.Label, _dictionary.Words.Count);

                //Throw event to update the UI
                DictionaryChanged?.Invoke(this, null);
            }
        }

        public List<Database.Models.Dictionary> Dictionaries
        {
            get { return _dictionaries; }
        }

        public DictionariesManager()
        {
            _log = new Services.Log.Log(App.Current.LogService, GetType().Name);
            _log.Info("Initializing...");
        }

        /// <summary>
        /// Returns the loaded dictionary of the given language
        /// </summary>
        /// <param name="language">int : 1 for FR, 2 for EN,...</param>
        public Database.Models.Dictionary GetDictionary(int language)
        {
            // Languages are numbered from 1 and the list from 0, so Deutsch (3) reads
            // _dictionaries[2]. This relies on the list being ordered by language number.
            return _dictionaries[language - 1];
        }

        /// <summary>
        /// Returns the loaded dictionary of the given language
        /// </summary>
        /// <param name="language">LanguagesEnum : LanguagesEnum.Francais, LanguagesEnum.English,...</param>
        public Database.Models.Dictionary GetDictionary(LanguagesEnum language)
        {
            return GetDictionary((int)language);
        }

        /// <summary>
        /// Loads dictionaries from database
        /// </summary>
        public bool Initialize()
        {
            _log.Info("Loading dictionaries...");

            _dictionaries = App.Current.DatabaseController.DictionariesController.ResearchAllDictionaries();

            // Only null counts as failure here. The current dictionary is then chosen below.
            if (_dictionaries == null)
            {
                _log.Fatal("Dictionaries not found...");
                return false;
            }

            // Configuration.Dictionary is 1-based, as everywhere else.
            CurrentDictionary = _dictionaries[App.Current.Configuration.Dictionary - 1];

            return true;
        }
    }
}
