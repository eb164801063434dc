using System;
using Foundation;

namespace ZALVAVIA.PhonoWriter.Mac
{
    public class TextUtils
    {
        /// <summary>
        /// Widens a caret position to the whole word around it, e.g. "hi there" at 5 gives location
        /// 3, length 5.
        /// </summary>
        public static NSRange FindWordBoundries(string text, NSRange position)
        {
            // A negative location is moved to 0 before scanning.
            if(position.Location < 0)
            {
                position.Location = 0;
            }

            NSRange range = new NSRange(position.Location, 0);

            bool found = false;

            // Walks left until just after a separator or the start of the text.
            while(range.Location > 0 && !found)
            {
                found = IsInvalidChar(text[(int)range.Location - 1]);

                if (!found)
                {
                    range.Location--;
                }
            }

            found = false;

            // Then grows the length until a separator or the end of the text; a caret placed on a
            // separator gives length 0.
            while ((range.Location + range.Length) < text.Length && !found)
            {
                found = IsInvalidChar(text[(int)(range.Location + range.Length)]);

                if(!found)
                {
                    range.Length++;
                }
            }

            return range;
        }

        /// <summary>
        /// Tells what typing at the caret found: punctuation, a separator after the previous word,
        /// or the word at the caret.
        /// </summary>
        public static void Find(string text, int caret, Action punctuation, Action<string> separator, Action<string> word)
        {
            char last = caret > 0 ? text[caret - 1] : ' ';

            if (char.IsPunctuation(last))
            {
                punctuation();
            }
            else if (IsInvalidChar(last))
            {
                separator(GetPreviousWord(text, caret));
            }
            else
            {
                NSRange range = FindWordBoundries(text, new NSRange(caret, 0));
                word(text.Substring((int)range.Location, (int)range.Length));
            }
        }

        /// <summary>
        /// The word before the one at the caret, e.g. "je" in "je man" with the caret at the end.
        /// </summary>
        public static string GetPreviousWord(string text, int caret)
        {
            int end = (int)FindWordBoundries(text, new NSRange(caret, 0)).Location;
            while (end > 0 && IsInvalidChar(text[end - 1]))
            {
                end--;
            }

            int start = (int)FindWordBoundries(text, new NSRange(end, 0)).Location;
            return text.Substring(start, end - start);
        }

        public static bool IsInvalidChar(char c)
        {
            // e.g. whitespace, tab, punctuation
            return char.IsWhiteSpace(c) || char.IsSeparator(c) || char.IsPunctuation(c);
        }
    }
}
