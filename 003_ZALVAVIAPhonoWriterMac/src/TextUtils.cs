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

        public static bool IsInvalidChar(char c)
        {
            // e.g. whitespace, tab, punctuation
            return char.IsWhiteSpace(c) || char.IsSeparator(c) || char.IsPunctuation(c);
        }
    }
}
