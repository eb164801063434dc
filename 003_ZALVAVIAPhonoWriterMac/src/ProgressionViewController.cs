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
                // Layout is asked for at once, so a change during a long main-thread task is drawn
                // right away.
                TextField.Layout();
            }
        }

        public double Value
        {
            get => ProgressIndicator.DoubleValue;
            set
            {
                ProgressIndicator.DoubleValue = value;
                ProgressIndicator.Layout();
            }
        }

        public ProgressionViewController (System.IntPtr handle) : base (handle)
        {
        }

        /// <summary>
        /// Sets the message before the value.
        /// </summary>
        public void Update(double progression, string message)
        {
            Message = message;
            Value = progression;
        }
    }
}
