using Foundation;

namespace ZALVAVIA.PhonoWriter.Mac
{
    partial class ProgressionViewController
    {
        [Outlet]
        AppKit.NSProgressIndicator ProgressIndicator { get; set; }

        [Outlet]
        AppKit.NSTextField TextField { get; set; }

        void ReleaseDesignerOutlets()
        {
            if (TextField != null)
            {
                TextField.Dispose();
                TextField = null;
            }

            if (ProgressIndicator != null)
            {
                ProgressIndicator.Dispose();
                ProgressIndicator = null;
            }
        }
    }
}
