using System.Collections.Generic;
using SQLite.Exceptions;
using SQLite.Persistance.DAO.SQLite;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.PhonoWriter.Shared.Database.Controllers
{
    public class DictionariesController : AbstractController
    {
        private DictionaryDAO _dao;

        public DictionariesController(DatabaseController controller) : base(controller)
        {
            _dao = new DictionaryDAO(controller.DatabaseService);
        }

        /// <summary>
        /// The dictionaries ordered by number, each with its words; null when there is none.
        /// </summary>
        public List<Dictionary> ResearchAllDictionaries()
        {
            try
            {
                return _dao.ResearchAll();
            }
            catch (DictionaryNotFoundException)
            {
                return null;
            }
        }
    }
}
