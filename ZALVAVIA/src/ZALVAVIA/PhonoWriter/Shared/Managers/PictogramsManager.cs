/*
 * Looks up the pictogram image whose Number equals a word's Image value, searching the held image
 * list.
 */
using System.Collections.Generic;
using System.Linq;

using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.PhonoWriter.Shared.Managers
{
    public class PictogramsManager
    {
        private List<Database.Models.Image> _images;

        public PictogramsManager()
        {

        }

        public void Initialize()
        {
            
        }

        public Image Get(Word word)
        {
            // Single throws InvalidOperationException unless exactly one image has the matching
            // Number, so image numbers must be unique.
            return _images.Single(w => w.Number == word.Image);
        }
    }
}
