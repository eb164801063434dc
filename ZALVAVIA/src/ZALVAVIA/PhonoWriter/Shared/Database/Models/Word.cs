using SQLite.Exceptions;
using SQLite.Persistance.DAO.SQLite;

namespace ZALVAVIA.PhonoWriter.Shared.Database.Models
{
    public class Word
    {
        /// <summary>
        /// Set by Dictionary.Create from the inserted row; it stays 0 until the word is stored.
        /// </summary>
        public int Id { get; internal set; }
        public int DictionaryNumber { get; private set; }
        public string Text { get; set; }
        public int Balancing { get; set; }
        /// <summary>
        /// The number of the word's picture, 0 when it has none.
        /// </summary>
        public int Image { get; set; }
        public string Hash { get; set; }
        /// <summary>
        /// Starts empty, so a word without a correction never has a null Correction.
        /// </summary>
        public string Correction { get; set; } = string.Empty;
        /// <summary>
        /// The id of the word's definition, 0 when it has none.
        /// </summary>
        public int Definition { get; set; }

        public Word(int dictionaryNumber, string text)
        {
            DictionaryNumber = dictionaryNumber;
            Text = text;
        }

        /// <summary>
        /// Queries the database on every call. ImageNotFoundException gives null; other exceptions
        /// pass through.
        /// </summary>
        public Image GetImage()
        {
            try
            {
                return App.Current.DatabaseController.ImagesController.Research(Image);
            }
            catch (ImageNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// Queries the database on every call. DefinitionNotFoundException gives null; other
        /// exceptions pass through.
        /// </summary>
        public Definition GetDefinition()
        {
            try
            {
                return App.Current.DatabaseController.DefinitionsController.Research(Definition);
            }
            catch (DefinitionNotFoundException)
            {
                return null;
            }
        }
    }
}
