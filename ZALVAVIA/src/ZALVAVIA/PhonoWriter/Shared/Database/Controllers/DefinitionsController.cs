using SQLite.Persistance.DAO.SQLite;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.PhonoWriter.Shared.Database.Controllers
{
    public class DefinitionsController : AbstractController
    {
        private DefinitionDAO _dao;

        public DefinitionsController(DatabaseController controller) : base(controller)
        {
            // Uses the parent controller's DatabaseService, so definitions go to the same database
            // as its other controllers.
            _dao = new DefinitionDAO(controller.DatabaseService);
        }

        /// <summary>
        /// Returns the new definition's id.
        /// </summary>
        public int Create(string text)
        {
            return _dao.Create(text);
        }

        /// <summary>
        /// Passes the id straight to the DAO.
        /// </summary>
        public Definition Research(int id)
        {
            return _dao.Research(id);
        }
    }
}
