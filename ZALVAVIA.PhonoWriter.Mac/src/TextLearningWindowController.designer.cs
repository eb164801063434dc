namespace ZALVAVIA.PhonoWriter.Mac
{
    partial class TextLearningWindowController
    {
        void ReleaseDesignerOutlets()
        {
        }
    }
}
