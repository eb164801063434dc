using SQLite.Persistance.DAO.SQLite;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.PhonoWriter.Shared.Database.Controllers
{
    public class WordsController : AbstractController
    {
        private WordDAO _dao;

        public WordsController(DatabaseController controller) : base(controller)
        {
            _dao = new WordDAO(controller.DatabaseService);
        }

        /// <summary>
        /// Returns the new word's id.
        /// </summary>
        public int Create(Word word)
        {
            // Dictionary.Create assigns the returned id to the word; going through Dictionary
            // keeps its in-memory lists in step with the table.
            return _dao.Create(word);
        }

        public void Delete(Word word)
        {
            _dao.Delete(word);
        }

        /// <summary>
        /// Relationship.GetSecondWord turns WordNotFoundException from here into null.
        /// </summary>
        public Word ResearchById(int id)
        {
            return _dao.ResearchById(id);
        }

        public void Update(Word word)
        {
            _dao.Update(word);
        }
    }
}
