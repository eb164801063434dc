using Foundation;

namespace ZALVAVIA.PhonoWriter.Mac
{
    partial class LicenseViewController
    {
        [Outlet]
        AppKit.NSTextField ActivationKeyTextField { get; set; }

        [Outlet]
        AppKit.NSTextField FirstNameTextField { get; set; }

        [Outlet]
        AppKit.NSTextField LastNameTextField { get; set; }

        [Outlet]
        AppKit.NSTextField LicenseCodeTextField { get; set; }

        [Outlet]
        AppKit.NSTextField SetupCodeTextField { get; set; }

        [Action("DemoButton_Clicked:")]
        partial void DemoButton_Clicked(AppKit.NSButton sender);

        [Action("ManualButton_Clicked:")]
        partial void ManualButton_Clicked(Foundation.NSObject sender);

        [Action("OnlineButton_Clicked:")]
        partial void OnlineButton_Clicked(AppKit.NSButton sender);

        void ReleaseDesignerOutlets()
        {
            if (FirstNameTextField != null)
            {
                FirstNameTextField.Dispose();
                FirstNameTextField = null;
            }

            if (LastNameTextField != null)
            {
                LastNameTextField.Dispose();
                LastNameTextField = null;
            }

            if (LicenseCodeTextField != null)
            {
                LicenseCodeTextField.Dispose();
                LicenseCodeTextField = null;
            }

            if (SetupCodeTextField != null)
            {
                SetupCodeTextField.Dispose();
                SetupCodeTextField = null;
            }

            if (ActivationKeyTextField != null)
            {
                ActivationKeyTextField.Dispose();
                ActivationKeyTextField = null;
            }
        }
    }
}
