/*
 * Contract for a source of typed text: it raises key-down, text, separator and punctuation events,
 * blocks or unblocks lists of key codes, returns the previous word, and writes a chosen prediction
 * back through Apply. ISpyService builds on it.
 */
using System;
using System.Collections.Generic;

namespace ZALVAVIA.PhonoWriter.Shared.Classes
{
    public interface ITextProvider
    {
        event EventHandler<int> KeyDown;
        event EventHandler<TextFoundArgs> TextFound;
        event EventHandler<SeparatorFoundArgs> SeparatorFound;
        event EventHandler PunctuationFound;

        void Apply(string input, string prediction);
        void Activate();
        void BlockKeys(List<int> keys);
        string GetPreviousWord();
        void UnblockKeys(List<int> keys);
    }
}
