namespace ZALVAVIA.PhonoWriter.Mac
{
    partial class DemoWindowController
    {
        void ReleaseDesignerOutlets()
        {
        }
    }
}
