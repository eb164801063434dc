using System.Collections.Generic;
using System.Linq;
using SQLite.Exceptions;
using ZALVAVIA.PhonoWriter.Shared.Database;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace SQLite.Persistance.DAO.SQLite
{
    internal class DictionaryDAO
    {
        private DatabaseService _database;

        public DictionaryDAO(DatabaseService database)
        {
            _database = database;
        }

        /// <summary>
        /// Dictionaries come back ordered by number, each with its words loaded by a separate
        /// query; an empty table throws DictionaryNotFoundException instead of returning an empty
        /// list.
        /// </summary>
        public List<Dictionary> ResearchAll()
        {
            WordDAO words = new WordDAO(_database);
            List<Dictionary> dictionaries = _database.Query("SELECT number, label FROM dictionaries ORDER BY number",
                (reader) => (Number: reader.GetInt32(0), Label: reader.GetString(1)))
                .Select((d) => new Dictionary(d.Number, d.Label, words.ResearchByDictionary(d.Number)))
                .ToList();

            if (dictionaries.Count == 0)
            {
                throw new DictionaryNotFoundException("The database holds no dictionary");
            }

            return dictionaries;
        }
    }
}
