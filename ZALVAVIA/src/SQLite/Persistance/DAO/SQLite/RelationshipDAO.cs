using System.Collections.Generic;
using ZALVAVIA.PhonoWriter.Shared.Database;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace SQLite.Persistance.DAO.SQLite
{
    internal class RelationshipDAO
    {
        private DatabaseService _database;

        public RelationshipDAO(DatabaseService database)
        {
            _database = database;
        }

        public List<Relationship> ResearchByFirstWord(int firstWord)
        {
            return _database.Query("SELECT first, second, balancing FROM relationships WHERE first = @p0",
                (reader) => new Relationship { FirstWord = reader.GetInt32(0), SecondWord = reader.GetInt32(1), Balancing = reader.GetInt32(2) }, firstWord);
        }

        public void Strengthen(int firstWord, int secondWord)
        {
            // The first call stores the pair with balancing 1 and each later call adds 1, so three
            // calls leave 3. ON CONFLICT needs a unique index on (first, second); (a, b) and (b,
            // a) are separate rows.
            _database.Execute("INSERT INTO relationships (first, second, balancing) VALUES (@p0, @p1, 1) ON CONFLICT (first, second) DO UPDATE SET balancing = balancing + 1",
                firstWord, secondWord);
        }
    }
}
