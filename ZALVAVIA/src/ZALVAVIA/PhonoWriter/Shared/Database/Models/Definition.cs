namespace ZALVAVIA.PhonoWriter.Shared.Database.Models
{
    /// <summary>
    /// Word.Definition holds the Id of one of these; Word.GetDefinition loads it through
    /// DefinitionsController.
    /// </summary>
    public class Definition
    {
        public int Id { get; set; }
        public string Text { get; set; }
    }
}
