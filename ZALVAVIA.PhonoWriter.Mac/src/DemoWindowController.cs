/*
 * Runs the demo window as a modal dialog and returns the user's yes/no answer. Show enters the
 * application modal loop. The view's DidConfirm event stores the answer and closes the window, and
 * the window's WillClose handler stops the modal loop. Control then returns to Show, which hands
 * back the stored answer.
 */
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared;
using ZALVAVIA.PhonoWriter.Shared.Windows;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("DemoWindowController")]
    public partial class DemoWindowController : NSWindowController, IDemoWindow
    {
        #region Properties
        public DemoViewController View => ContentViewController as DemoViewController;
        #endregion

        #region Private Fields
        /// <summary>
        /// Kept between runs: if the window closes without DidConfirm, Show returns the previous
        /// answer, which is false the first time.
        /// </summary>
        private bool response;
        #endregion

        #region Constructors
        public DemoWindowController(System.IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Methods
        public void Hide()
        {
            Window.OrderOut(this);
        }

        public bool Show()
        {
            ShowDialog();
            return response;
        }

        void IWindow.Show()
        {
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
            base.WindowDidLoad();
            View.DidConfirm += (sender, e) =>
            {
                response = e;
                this.Window.Close();
            };
            Window.WillClose += (sender, e) =>
            {
                NSApplication.SharedApplication.StopModal();
            };
        }
        #endregion
    }
}
