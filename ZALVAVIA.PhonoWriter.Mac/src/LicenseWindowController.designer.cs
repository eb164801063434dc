namespace ZALVAVIA.PhonoWriter.Mac
{
    partial class LicenseWindowController
    {
        void ReleaseDesignerOutlets()
        {
        }
    }
}
