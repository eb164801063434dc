/*
 * Exposes the progress view's Message, Value and Update to shared code through IProgressionWindow,
 * forwarding each one to ProgressionViewController. Show brings the window to the front as the key
 * window. ShowDialog displays it without a modal loop, so the caller keeps running and can keep
 * pushing updates.
 */
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Windows;
using System;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("ProgressionWindowController")]
    public partial class ProgressionWindowController : NSWindowController, IProgressionWindow
    {
        #region Properties
        /// <summary>
        /// Hides the base View with the typed content controller; it is null if the storyboard
        /// content is of another type.
        /// </summary>
        new ProgressionViewController View => ContentViewController as ProgressionViewController;
        public string Message
        {
            get => View.Message;
            set => View.Message = value;
        }
        public double Value
        {
            get => View.Value;
            set => View.Value = value;
        }
        #endregion

        #region Constructors
        public ProgressionWindowController (IntPtr handle) : base (handle)
        {
        }
        #endregion

        #region Methods
        public void Hide()
        {
            this.Window.OrderOut(this);
        }

        public void Show()
        {
            Window.MakeKeyAndOrderFront(this);
        }

        public void ShowDialog()
        {
            this.ShowWindow(this);
        }

        public void Update(double progression, string message)
        {
            View.Update(progression, message);
        }
        #endregion
    }
}
