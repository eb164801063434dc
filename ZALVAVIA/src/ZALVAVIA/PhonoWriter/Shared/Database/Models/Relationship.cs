using SQLite.Exceptions;

namespace ZALVAVIA.PhonoWriter.Shared.Database.Models
{
    /// <summary>
    /// A word that followed another one; the balancing counts how often.
    /// </summary>
    public class Relationship
    {
        public int FirstWord { get; set; }
        public int SecondWord { get; set; }
        public int Balancing { get; set; }

        public Word GetSecondWord()
        {
            try
            {
                return App.Current.DatabaseController.WordsController.ResearchById(SecondWord);
            }
            catch (WordNotFoundException)
            {
                return null;
            }
        }
    }
}
