/*
 * Wraps the words manager window so shared code can show, hide or run it modally. WindowDidLoad
 * hands the window to WordsManagerViewController and hooks closing, which saves the view's edits,
 * resets it and ends the modal session begun by ShowDialog.
 */
using AppKit;
using Foundation;
using System;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("WordsManagerWindowController")]
    public class WordsManagerWindowController : NSWindowController, Shared.Windows.IWindow
    {
        private WordsManagerViewController view;

        public WordsManagerWindowController (IntPtr handle) : base (handle)
        {
        }

        public void Hide()
        {
            Window.OrderOut(this);
        }

        public void Show()
        {
            ShowWindow(this);
        }

        public void ShowDialog()
        {
            NSApplication.SharedApplication.RunModalForWindow(Window);
        }

        public override void WindowDidLoad()
        {
            view = ContentViewController as WordsManagerViewController;
            view.Window = Window;

            Window.WillClose += Window_WillClose;
        }

        private void Window_WillClose(object sender, EventArgs e)
        {
            // Save comes before Reset so edits are written before the view is cleared.
            view.Save();
            view.Reset();

            NSApplication.SharedApplication.StopModal();
        }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
