using System;

using Foundation;
using AppKit;
using CoreAnimation;

using ZALVAVIA.PhonoWriter.Shared;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// View controller for the about box content; it shows the app version over the app's color.
    /// </summary>
    [Register("AboutViewController")]
    public class AboutViewController : NSViewController
    {
        [Outlet]
        NSTextField VersionTextField { get; set; }

        public AboutViewController(IntPtr handle) : base(handle) { }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            // A layer set this way replaces any existing one, so the background comes only from
            // the Constants color.
            var layer = new CALayer();
            layer.BackgroundColor = ((Constants)App.Current.Constants).COLOR.CGColor;
            View.Layer = layer;

            // The localized "Version" string is used as a format string, so it must contain a {0}
            // placeholder for App.Current.Version.
            VersionTextField.Cell.Title = string.Format(NSBundle.MainBundle.GetLocalizedString("Version", null, null), App.Current.Version);
        }

        void ReleaseDesignerOutlets()
        {
            if (VersionTextField != null)
            {
                VersionTextField.Dispose();
                VersionTextField = null;
            }
        }
    }
}
