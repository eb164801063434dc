using System.IO;
using AppKit;
using Foundation;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// The bundled files are in the bundle's resources.
    /// </summary>
    public class Constants : ZALVAVIA.PhonoWriter.Shared.Constants
    {
        public NSColor COLOR => NSColor.FromRgb(0.22f, 0.5f, 0.8f);

        public override string RESOURCES_PATH => NSBundle.MainBundle.ResourcePath;
        public override string DATABASE_FILE => Path.Combine(RESOURCES_PATH, "dictionaries.db");
        public override string IMAGES_PATH => Path.Combine(RESOURCES_PATH, "Images");
        public override string ENGINES_DIRECTORY_PATH => Path.Combine(RESOURCES_PATH, "Engines");
    }
}
