/*
 * Controller for the text-learning window, run modally through ShowDialog or shown with Show. On
 * load it caches the content view controller. When the window closes, it clears the text and stops
 * the modal loop, so ShowDialog returns and the next opening starts empty.
 */
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Windows;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("TextLearnerWindowController")]
    public partial class TextLearningWindowController : NSWindowController, IWindow
    {
        #region Properties
        /// <summary>
        /// Set in WindowDidLoad; null before the window loads.
        /// </summary>
        public TextLearningViewController View { get; private set; }
        #endregion


        #region Constructors
        public TextLearningWindowController(System.IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Methods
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
        #endregion

        #region Private Methods
        #endregion

        #region Overrides
        public override void WindowDidLoad()
        {
            View = ContentViewController as TextLearningViewController;
            Window.WillClose += Window_WillClose;
        }
        #endregion

        #region Events
        private void Window_WillClose(object sender, System.EventArgs e)
        {
            // Clears the text before the modal loop ends, so stale text never reappears on the
            // next show.
            View.Reset();
            NSApplication.SharedApplication.StopModal();
        }
        #endregion
    }
}
