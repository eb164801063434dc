using System.Collections.Generic;
using Microsoft.Data.Sqlite;
using SQLite.Exceptions;
using ZALVAVIA.PhonoWriter.Shared.Database;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace SQLite.Persistance.DAO.SQLite
{
    internal class WordDAO
    {
        /// <summary>
        /// Read takes these columns by position, so their order must stay in step with its indices.
        /// </summary>
        private const string COLUMNS = "id, dictionary, text, balancing, image, hash, correction, definition";

        private DatabaseService _database;

        public WordDAO(DatabaseService database)
        {
            _database = database;
        }

        public int Create(Word word)
        {
            // A null Correction is stored as an empty string, and Read turns NULL back into empty,
            // so Correction never comes back null.
            return _database.Insert("INSERT INTO words (dictionary, text, balancing, image, hash, correction, definition) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                word.DictionaryNumber, word.Text, word.Balancing, word.Image, word.Hash, word.Correction ?? string.Empty, word.Definition);
        }

        /// <summary>
        /// Removes the word and the pairs it belongs to.
        /// </summary>
        public void Delete(Word word)
        {
            // Both deletes run in one transaction, so the word and its pairs go together or not at
            // all.
            _database.InTransaction(() =>
            {
                _database.Execute("DELETE FROM relationships WHERE first = @p0 OR second = @p0", word.Id);
                _database.Execute("DELETE FROM words WHERE id = @p0", word.Id);
            });
        }

        public List<Word> ResearchByDictionary(int dictionary)
        {
            return _database.Query("SELECT " + COLUMNS + " FROM words WHERE dictionary = @p0 ORDER BY id", Read, dictionary);
        }

        public Word ResearchById(int id)
        {
            List<Word> words = _database.Query("SELECT " + COLUMNS + " FROM words WHERE id = @p0", Read, id);
            if (words.Count == 0)
            {
                throw new WordNotFoundException("No word has the id " + id);
            }

            return words[0];
        }

        public void Update(Word word)
        {
            // The dictionary column is never changed here; the row is chosen by Id.
            _database.Execute("UPDATE words SET text = @p0, balancing = @p1, image = @p2, hash = @p3, correction = @p4, definition = @p5 WHERE id = @p6",
                word.Text, word.Balancing, word.Image, word.Hash, word.Correction ?? string.Empty, word.Definition, word.Id);
        }

        private static Word Read(SqliteDataReader reader)
        {
            return new Word(reader.GetInt32(1), reader.GetString(2))
            {
                Id = reader.GetInt32(0),
                Balancing = reader.GetInt32(3),
                Image = reader.GetInt32(4),
                Hash = reader.IsDBNull(5) ? null : reader.GetString(5),
                Correction = reader.IsDBNull(6) ? string.Empty : reader.GetString(6),
                Definition = reader.GetInt32(7)
            };
        }
    }
}
