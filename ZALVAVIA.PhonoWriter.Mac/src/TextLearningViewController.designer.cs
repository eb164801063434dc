using Foundation;

namespace ZALVAVIA.PhonoWriter.Mac
{
    partial class TextLearningViewController
    {
        [Outlet]
        AppKit.NSButton Button { get; set; }

        [Outlet]
        AppKit.NSProgressIndicator Spinner { get; set; }

        [Outlet]
        AppKit.NSTextField StatsTextField { get; set; }

        [Outlet]
        AppKit.NSTextView TextView { get; set; }

        [Action("Button_Clicked:")]
        partial void Button_Clicked(AppKit.NSButton sender);

        void ReleaseDesignerOutlets()
        {
            if (Button != null)
            {
                Button.Dispose();
                Button = null;
            }

            if (TextView != null)
            {
                TextView.Dispose();
                TextView = null;
            }

            if (StatsTextField != null)
            {
                StatsTextField.Dispose();
                StatsTextField = null;
            }

            if (Spinner != null)
            {
                Spinner.Dispose();
                Spinner = null;
            }
        }
    }
}
