using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Classes;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// The editor: what is typed in its text view is followed for predictions.
    /// </summary>
    [Register("MainViewController")]
    public class MainViewController : NSViewController
    {
        #region Fields
        /// <summary>
        /// Key-down codes that get swallowed. Since this is a set, blocking a key twice and
        /// unblocking it once leaves it unblocked.
        /// </summary>
        private readonly HashSet<int> _blockedKeys = new HashSet<int>();
        private NSObject _keyMonitor;
        #endregion

        #region Events
        /// <summary>
        /// new hides the KeyDown and KeyUp methods inherited from NSResponder; these events carry
        /// only the key code.
        /// </summary>
        public new event EventHandler<int> KeyDown;
        public new event EventHandler<int> KeyUp;
        public event EventHandler<TextFoundArgs> TextFound;
        public event EventHandler<SeparatorFoundArgs> SeparatorFound;
        public event EventHandler PunctuationFound;
        #endregion

        #region Constructors
        public MainViewController(IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Methods
        /// <summary>
        /// Replaces the word being typed with the prediction.
        /// </summary>
        public void Apply(string input, string prediction)
        {
            NSRange word = TextUtils.FindWordBoundries(TextView.Value, TextView.SelectedRange);
            TextView.Replace(word, prediction);
            // The caret goes after the inserted prediction: a word at 10 replaced by "house"
            // leaves it at 15.
            TextView.SelectedRange = new NSRange(word.Location + prediction.Length, 0);
        }

        public void BlockKeys(List<int> keys)
        {
            _blockedKeys.UnionWith(keys);
        }

        public string GetPreviousWord()
        {
            return TextUtils.GetPreviousWord(TextView.Value, (int)TextView.SelectedRange.Location);
        }

        public void UnblockKeys(List<int> keys)
        {
            _blockedKeys.ExceptWith(keys);
        }
        #endregion

        #region Overrides
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            TextView.TextDidChange += TextView_TextDidChange;

            // Every key of the editor is passed on; a blocked key drives the predictions and
            // doesn't reach the text.
            _keyMonitor = NSEvent.AddLocalMonitorForEventsMatchingMask(NSEventMask.KeyDown | NSEventMask.KeyUp, (NSEvent e) =>
            {
                // A local monitor sees every key event of the app, so events of other windows pass
                // on untouched.
                if (e.Window != View.Window)
                {
                    return e;
                }

                if (e.Type == NSEventType.KeyUp)
                {
                    // Key-up is always passed on and never blocked.
                    KeyUp?.Invoke(this, e.KeyCode);
                    return e;
                }

                KeyDown?.Invoke(this, e.KeyCode);
                // Listeners hear a blocked key before it is dropped; returning null keeps it from
                // the text view.
                return _blockedKeys.Contains(e.KeyCode) ? null : e;
            });
        }
        #endregion

        #region Events
        private void TextView_TextDidChange(object sender, EventArgs e)
        {
            // Runs on every change with the caret position; TextUtils decides which of the three
            // events is raised.
            TextUtils.Find(TextView.Value, (int)TextView.SelectedRange.Location,
                () => PunctuationFound?.Invoke(this, EventArgs.Empty),
                (previousWord) => SeparatorFound?.Invoke(this, new SeparatorFoundArgs(previousWord)),
                (word) => TextFound?.Invoke(this, new TextFoundArgs(word, FetchTypeEnum.Typing)));
        }
        #endregion

        #region XCode
        [Outlet]
        NSTextView TextView { get; set; }
        #endregion
    }
}
