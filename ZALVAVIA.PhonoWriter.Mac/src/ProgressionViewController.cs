/*
 * View controller for a progress display with a message field and a progress indicator, each
 * redrawn as soon as it changes.
 */
using AppKit;
using Foundation;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("ProgressionViewController")]
    public partial class ProgressionViewController : NSViewController
    {
        public string Message 
        {
            get=> TextField.StringValue;
            set
            {
                TextField.StringValue = value;
                // Drawn at once, so a change during a long main-thread task is shown right away.
                TextField.Display();
            }
        }

        public double Value
        {
            get => ProgressIndicator.DoubleValue;
            set
            {
                ProgressIndicator.DoubleValue = value;
                // The same immediate redraw as Message, applied to the bar.
                ProgressIndicator.Display();
            }
        }

        public ProgressionViewController (System.IntPtr handle) : base (handle)
        {
        }

        /// <summary>
        /// Sets the message before the value; each setter redraws only its own control.
        /// </summary>
        public void Update(double progression, string message)
        {
            Message = message;
            Value = progression;
        }
    }
}
