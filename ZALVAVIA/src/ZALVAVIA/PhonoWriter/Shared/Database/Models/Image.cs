namespace ZALVAVIA.PhonoWriter.Shared.Database.Models
{
    public class Image
    {
        public int Number { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// "C" for a picture the user chose, kept in the custom images folder.
        /// </summary>
        public string Flag { get; set; }
        /// <summary>
        /// 3 for a picture the user chose.
        /// </summary>
        public int Category { get; set; }
    }
}
