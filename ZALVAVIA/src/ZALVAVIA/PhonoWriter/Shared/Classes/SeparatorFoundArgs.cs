/*
 * Event data carrying a previous word with surrounding white space trimmed; the parameterless
 * constructor leaves the word empty.
 */
using System;

namespace ZALVAVIA.PhonoWriter.Shared.Classes
{
    public class SeparatorFoundArgs : EventArgs
    {
        private string _previousWord;

        public string PreviousWord { get { return _previousWord; } }

        public SeparatorFoundArgs()
        {
            _previousWord = string.Empty;
        }

        public SeparatorFoundArgs(string previousWord)
        {
            _previousWord = previousWord.Trim();
        }
    }
}
