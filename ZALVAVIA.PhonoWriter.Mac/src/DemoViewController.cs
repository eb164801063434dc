using System;

using Foundation;
using AppKit;
using CoreGraphics;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// View controller for the demo prompt; it reports the user's choice through DidConfirm and
    /// does not close any window itself.
    /// </summary>
    [Register("DemoViewController")]
    public class DemoViewController : NSViewController
    {
        [Outlet]
        NSButton ActivateButton { get; set; }

        [Outlet]
        NSButton ContinueButton { get; set; }

        [Outlet]
        NSTextField TextField { get; set; }

        [Outlet]
        NSTextField TitleTextField { get; set; }

        /// <summary>
        /// Raised with true when Activate is clicked and false when Continue is clicked; nothing is
        /// raised if no handler is attached.
        /// </summary>
        public event EventHandler<bool> DidConfirm;

        public DemoViewController(IntPtr handle) : base(handle) { }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // The layer must exist before the background color and corner radius below are set,
            // since Layer is only created when WantsLayer is on.
            ActivateButton.WantsLayer = true;
            ActivateButton.Layer.BackgroundColor = NSColor.FromRgb(0.22f, 0.5f, 0.8f).CGColor;
            ActivateButton.Layer.CornerRadius = 5;
            ActivateButton.Layer.BorderWidth = 0;

            // The title is rebuilt as an attributed string because a plain Title cannot carry the
            // white color and font; later changes to Title replace this styling.
            NSMutableAttributedString title = new NSMutableAttributedString(ActivateButton.Title);

            // Covers the whole title, e.g. "Activate" gives location 0 and length 8.
            NSRange range = new NSRange(0, title.Length);

            NSMutableParagraphStyle paragraphStyle = new NSMutableParagraphStyle();

            paragraphStyle.Alignment = NSTextAlignment.Center;

            title.AddAttribute(NSStringAttributeKey.ForegroundColor, NSColor.White, range);
            title.AddAttribute(NSStringAttributeKey.ParagraphStyle, paragraphStyle, range);
            title.AddAttribute(NSStringAttributeKey.Font, NSFont.UserFontOfSize(16), range);

            ActivateButton.AttributedTitle = title;

            this.ContinueButton.WantsLayer = true;
        }

        [Action("ActivateButton_Clicked:")]
        void ActivateButton_Clicked(NSObject sender)
        {
            DidConfirm?.Invoke(this, true);
        }

        [Action("ContinueButton_Clicked:")]
        void ContinueButton_Clicked(NSObject sender)
        {
            DidConfirm?.Invoke(this, false);
        }

        /// <summary>
        /// Disposes each outlet once and nulls it, so a second call does nothing.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (ActivateButton != null)
            {
                ActivateButton.Dispose();
                ActivateButton = null;
            }

            if (ContinueButton != null)
            {
                ContinueButton.Dispose();
                ContinueButton = null;
            }

            if (TextField != null)
            {
                TextField.Dispose();
                TextField = null;
            }

            if (TitleTextField != null)
            {
                TitleTextField.Dispose();
                TitleTextField = null;
            }
        }
    }
}
