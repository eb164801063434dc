/*
 * Handles clicks without letting them activate or raise the window. The view refuses first-mouse
 * clicks and first-responder status, and asks AppKit to delay window ordering for mouse events. On
 * mouse-down it then cancels that ordering.
 */
using AppKit;
using Foundation;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("NSViewFirstMouse")]
    public partial class NSViewFirstMouse : NSView
    {
        #region Constructors
        public NSViewFirstMouse(System.IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Overrides
        public override bool AcceptsFirstMouse(NSEvent theEvent)
        {
            return false;
        }

        public override bool BecomeFirstResponder()
        {
            return false;
        }

        public override bool AcceptsFirstResponder()
        {
            return false;
        }

        public override bool ShouldDelayWindowOrderingForEvent(NSEvent theEvent)
        {
            return true;
        }

        public override void MouseDown(NSEvent theEvent)
        {
            // The base MouseDown is not called, so the click has no other effect on the view.
            NSApplication.SharedApplication.PreventWindowOrdering();
        }
        #endregion
    }
}
