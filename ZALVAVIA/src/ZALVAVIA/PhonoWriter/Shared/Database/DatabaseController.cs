using ZALVAVIA.PhonoWriter.Shared.Database.Controllers;

namespace ZALVAVIA.PhonoWriter.Shared.Database
{
    /// <summary>
    /// Gives the controllers of each table of the user database.
    /// </summary>
    public class DatabaseController
    {
        public DatabaseService DatabaseService { get; private set; }

        public DefinitionsController DefinitionsController { get; private set; }
        public DictionariesController DictionariesController { get; private set; }
        public ImagesController ImagesController { get; private set; }
        public RelationshipsController RelationshipsController { get; private set; }
        public WordsController WordsController { get; private set; }

        public DatabaseController(DatabaseService service)
        {
            // Set before any controller is built, because each controller's constructor reads
            // DatabaseService to create its DAO.
            DatabaseService = service;

            // Each controller receives this half-built instance; only DatabaseService is set at
            // that point, so no constructor may read another controller.
            DefinitionsController = new DefinitionsController(this);
            DictionariesController = new DictionariesController(this);
            ImagesController = new ImagesController(this);
            RelationshipsController = new RelationshipsController(this);
            WordsController = new WordsController(this);
        }
    }
}
