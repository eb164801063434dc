/*
 * Immutable event data holding a piece of text together with a FetchTypeEnum value, both set once
 * by the constructor and exposed read-only.
 */
using ZALVAVIA.PhonoWriter.Shared.Enumerations;
using System;

namespace ZALVAVIA.PhonoWriter.Shared.Classes
{
    public class TextFoundArgs : EventArgs
    {
        private string _text;
        private FetchTypeEnum _fetchType;

        public string Text { get { return _text; } }
        public FetchTypeEnum FetchType { get { return _fetchType; } }

        public TextFoundArgs(string text, FetchTypeEnum fetchType)
        {
            _text = text;
            _fetchType = fetchType;
        }
    }
}
