using SQLite.Persistance.DAO.SQLite;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.PhonoWriter.Shared.Database.Controllers
{
    public class ImagesController : AbstractController
    {
        private ImageDAO _dao;

        public ImagesController(DatabaseController controller) : base(controller)
        {
            _dao = new ImageDAO(controller.DatabaseService);
        }

        /// <summary>
        /// Returns the new image's number.
        /// </summary>
        public int Create(Image image)
        {
            return _dao.Create(image);
        }

        /// <summary>
        /// Word.GetImage calls this with its Image number and turns ImageNotFoundException into
        /// null; other exceptions pass through.
        /// </summary>
        public Image Research(int number)
        {
            return _dao.Research(number);
        }
    }
}
