using System.Collections.Generic;
using ZALVAVIA.PhonoWriter.Shared.Database;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace SQLite.Persistance.DAO.SQLite
{
    internal class DefinitionDAO
    {
        private DatabaseService _database;

        public DefinitionDAO(DatabaseService database)
        {
            _database = database;
        }

        public int Create(string text)
        {
            return _database.Insert("INSERT INTO definitions (text) VALUES (@p0)", text);
        }

        /// <summary>
        /// An id with no row throws DefinitionNotFoundException, so callers never receive null.
        /// </summary>
        public Definition Research(int id)
        {
            List<Definition> definitions = _database.Query("SELECT id, text FROM definitions WHERE id = @p0",
                (reader) => new Definition { Id = reader.GetInt32(0), Text = reader.GetString(1) }, id);
            if (definitions.Count == 0)
            {
                throw new DefinitionNotFoundException("No definition has the id " + id);
            }

            return definitions[0];
        }
    }
}
