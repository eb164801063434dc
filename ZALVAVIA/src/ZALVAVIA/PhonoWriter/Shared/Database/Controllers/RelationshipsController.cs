using System.Collections.Generic;
using SQLite.Persistance.DAO.SQLite;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.PhonoWriter.Shared.Database.Controllers
{
    public class RelationshipsController : AbstractController
    {
        private RelationshipDAO _dao;

        public RelationshipsController(DatabaseController controller) : base(controller)
        {
            _dao = new RelationshipDAO(controller.DatabaseService);
        }

        public List<Relationship> ResearchByFirstWord(Word word)
        {
            return _dao.ResearchByFirstWord(word.Id);
        }

        /// <summary>
        /// Stores the pair with a balancing of one, or adds one to the stored pair's balancing.
        /// </summary>
        public void Strengthen(Word firstWord, Word secondWord)
        {
            _dao.Strengthen(firstWord.Id, secondWord.Id);
        }
    }
}
