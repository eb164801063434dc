namespace ZALVAVIA.PhonoWriter.Mac
{
    partial class ProgressionWindowController
    {
        void ReleaseDesignerOutlets()
        {
        }
    }
}
