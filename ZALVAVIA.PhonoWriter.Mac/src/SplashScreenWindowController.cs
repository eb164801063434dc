using System;
using AppKit;
using Foundation;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// Shown while the program starts; App orders its window out.
    /// </summary>
    [Register("SplashScreenWindowController")]
    public class SplashScreenWindowController : NSWindowController
    {
        public SplashScreenWindowController(IntPtr handle) : base(handle)
        {
        }

        public void Show()
        {
            ShowWindow(this);
        }
    }
}
