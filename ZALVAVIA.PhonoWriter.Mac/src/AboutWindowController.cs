using System;

using Foundation;
using AppKit;

using ZALVAVIA.PhonoWriter.Shared.Windows;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// Window controller for the about box; Show, Hide and ShowDialog expose it through IWindow.
    /// </summary>
    [Register("AboutWindowController")]
    public class AboutWindowController : NSWindowController, IWindow
    {
        public AboutWindowController(IntPtr handle) : base(handle) { }

        public void Hide()
        {
            Window.OrderOut(this);
        }

        public void Show()
        {
            Window.MakeKeyAndOrderFront(this);
        }

        /// <summary>
        /// Blocks in a modal loop until the window closes.
        /// </summary>
        public void ShowDialog()
        {
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();

            // The style mask and title are set both here and in WindowDidLoad, so whichever runs
            // with a loaded window applies them.
            Window.StyleMask &= ~NSWindowStyle.Resizable;
            Window.Title = "TOPKEK";
        }

        public override void WindowDidLoad()
        {
            base.WindowDidLoad();

            Window.StyleMask &= ~NSWindowStyle.Resizable;
            Window.Title = "TOPKEK";

            Window.WillClose += (sender, e) =>
            {
                NSApplication.SharedApplication.StopModal();
            };
        }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
