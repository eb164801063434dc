namespace ZALVAVIA.PhonoWriter.Mac
{
    partial class NSViewFirstMouse
    {
        void ReleaseDesignerOutlets()
        {
        }
    }
}
