/*
 * Base for controllers that share one DatabaseController, which subclasses reach through a
 * protected property set only by this constructor.
 */
namespace ZALVAVIA.PhonoWriter.Shared.Database.Controllers
{
    public abstract class AbstractController
    {
        protected DatabaseController DatabaseController { get; private set; }

        public AbstractController(DatabaseController controller)
        {
            DatabaseController = controller;
        }
    }
}
