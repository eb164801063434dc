using System.Collections.Generic;
using SQLite.Exceptions;
using ZALVAVIA.PhonoWriter.Shared.Database;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace SQLite.Persistance.DAO.SQLite
{
    internal class ImageDAO
    {
        private DatabaseService _database;

        public ImageDAO(DatabaseService database)
        {
            _database = database;
        }

        public int Create(Image image)
        {
            return _database.Insert("INSERT INTO images (name, flag, category) VALUES (@p0, @p1, @p2)", image.Name, image.Flag, image.Category);
        }

        /// <summary>
        /// No matching number throws ImageNotFoundException, so the result is never null. Columns
        /// are read by position, so the SELECT order must match.
        /// </summary>
        public Image Research(int number)
        {
            List<Image> images = _database.Query("SELECT number, name, flag, category FROM images WHERE number = @p0",
                (reader) => new Image { Number = reader.GetInt32(0), Name = reader.GetString(1), Flag = reader.GetString(2), Category = reader.GetInt32(3) }, number);
            if (images.Count == 0)
            {
                throw new ImageNotFoundException("No image has the number " + number);
            }

            return images[0];
        }
    }
}
