using System.Linq;
using System.Text;

namespace ZALVAVIA.PhonoWriter.Shared.Predictions.Algorithms.SoundEx
{
    /// <summary>
    /// Lawrence Philips' Double Metaphone: two keys of at most four letters for how a word may be
    /// pronounced ("0" stands for "th", "X" for "sh"), the alternate one for a foreign reading.
    /// </summary>
    public class DoubleMetaphone
    {
        private const int MAX = 4;

        private readonly string _word;
        private readonly int _length;
        private readonly int _last;
        private readonly bool _slavoGermanic;
        private readonly StringBuilder _primary = new StringBuilder();
        private readonly StringBuilder _alternate = new StringBuilder();

        public string PrimaryKey { get; private set; }
        public string AlternateKey { get; private set; }

        /// <summary>
        /// word must not be null. An empty word gives two empty keys, because the loop never runs.
        /// </summary>
        public DoubleMetaphone(string word)
        {
            // _length is taken before padding, so Build stops at the real end of the word.
            _length = word.Length;
            _last = _length - 1;
            // Upper-casing lets lower-case letters, 'ç' and 'ñ' match the cases below. The five
            // spaces let At read ahead without a bounds check, at most current + 4 in LetterJ.
            // They also make a word end look like a following space, which "VAN ", "IER ", "SAN "
            // and " " rely on.
            _word = word.ToUpperInvariant() + "     ";
            _slavoGermanic = _word.Contains('W') || _word.Contains('K') || _word.Contains("CZ") || _word.Contains("WITZ");

            Build();

            PrimaryKey = Truncate(_primary);
            AlternateKey = Truncate(_alternate);
        }

        private static string Truncate(StringBuilder key)
        {
            // One step can add two letters, such as "KS", so a key can pass four and is cut here:
            // "TKSKS" becomes "TKSK".
            return key.Length > MAX ? key.ToString(0, MAX) : key.ToString();
        }

        private void Add(string main)
        {
            Add(main, main);
        }

        private void Add(string main, string alternate)
        {
            _primary.Append(main);
            _alternate.Append(alternate);
        }

        private char At(int position)
        {
            // A negative position reads '\0', which matches no letter; positions past the end read
            // padding spaces.
            return position < 0 ? '\0' : _word[position];
        }

        private bool IsVowel(int position)
        {
            // Bounded by _length, so padding is never a vowel; Y counts as one.
            return position >= 0 && position < _length && "AEIOUY".IndexOf(_word[position]) >= 0;
        }

        private bool StringAt(int start, int length, params string[] options)
        {
            // A window outside the padded word, such as current - 2 at the start, is just false.
            if (start < 0 || start + length > _word.Length)
            {
                return false;
            }

            string part = _word.Substring(start, length);
            return options.Contains(part);
        }

        private bool Germanic()
        {
            // The space is part of the match, so "VAN DAM" is Germanic and "VANDAM" is not.
            return StringAt(0, 4, "VAN ", "VON ") || StringAt(0, 3, "SCH");
        }

        private void Build()
        {
            int current = 0;

            // Initial letters that are not spoken.
            if (StringAt(0, 2, "GN", "KN", "PN", "WR", "PS"))
            {
                // Only the first letter is skipped; "KNIGHT" is coded from its N.
                current++;
            }

            // "Xavier" begins with an S sound.
            if (At(0) == 'X')
            {
                Add("S");
                // Moving past the X keeps the vowel after it from being coded as a leading A.
                current++;
            }

            // Runs until both keys have four letters or the word ends; the longer key keeps
            // growing and Truncate cuts it.
            while ((_primary.Length < MAX || _alternate.Length < MAX) && current < _length)
            {
                char letter = _word[current];
                // Every branch must move current forward by the letters it consumed, or the loop
                // never ends.
                switch (letter)
                {
                    case 'A':
                    case 'E':
                    case 'I':
                    case 'O':
                    case 'U':
                    case 'Y':
                        // A leading vowel always becomes A; inner vowels are dropped.
                        if (current == 0)
                        {
                            Add("A");
                        }
                        current++;
                        break;
                    case 'B':
                        Add("P");
                        current += At(current + 1) == 'B' ? 2 : 1;
                        break;
                    case 'Ç':
                        Add("S");
                        current++;
                        break;
                    case 'C':
                        current = LetterC(current);
                        break;
                    case 'D':
                        if (StringAt(current, 2, "DG"))
                        {
                            // "EDGE" gives AJ and consumes D, G and E; "EDGAR" gives ATKR.
                            if (StringAt(current + 2, 1, "I", "E", "Y"))
                            {
                                Add("J");
                                current += 3;
                            }
                            else
                            {
                                Add("TK");
                                current += 2;
                            }
                        }
                        else
                        {
                            Add("T");
                            current += StringAt(current, 2, "DT", "DD") ? 2 : 1;
                        }
                        break;
                    case 'F':
                    case 'K':
                    case 'N':
                    case 'Q':
                    case 'V':
                        // V is coded F and Q is coded K; a doubled letter counts once.
                        Add(letter == 'F' ? "F" : letter == 'N' ? "N" : letter == 'V' ? "F" : "K");
                        current += At(current + 1) == letter ? 2 : 1;
                        break;
                    case 'G':
                        current = LetterG(current);
                        break;
                    case 'H':
                        // Kept only first or between two vowels.
                        if ((current == 0 || IsVowel(current - 1)) && IsVowel(current + 1))
                        {
                            Add("H");
                            current += 2;
                        }
                        else
                        {
                            current++;
                        }
                        break;
                    case 'J':
                        current = LetterJ(current);
                        break;
                    case 'L':
                        if (At(current + 1) == 'L')
                        {
                            // Spanish "cabrillo", "gallegos".
                            if ((current == _length - 3 && StringAt(current - 1, 4, "ILLO", "ILLA", "ALLE"))
                                || ((StringAt(_last - 1, 2, "AS", "OS") || StringAt(_last, 1, "A", "O")) && StringAt(current - 1, 4, "ALLE")))
                            {
                                // "CABRILLO" gives KPRL, with KPR as the alternate.
                                Add("L", "");
                                current += 2;
                                break;
                            }
                            current += 2;
                        }
                        else
                        {
                            current++;
                        }
                        // Reached for a single L and for a double L outside the Spanish case.
                        Add("L");
                        break;
                    case 'M':
                        // "THUMB" skips the silent B and gives 0M, with TM as the alternate; a
                        // double M counts once.
                        current += (StringAt(current - 1, 3, "UMB") && (current + 1 == _last || StringAt(current + 2, 2, "ER"))) || At(current + 1) == 'M' ? 2 : 1;
                        Add("M");
                        break;
                    case 'Ñ':
                        Add("N");
                        current++;
                        break;
                    case 'P':
                        if (At(current + 1) == 'H')
                        {
                            Add("F");
                            current += 2;
                        }
                        else
                        {
                            Add("P");
                            current += StringAt(current + 1, 1, "P", "B") ? 2 : 1;
                        }
                        break;
                    case 'R':
                        // French "rogier", but not "hochmeier".
                        if (current == _last && !_slavoGermanic && StringAt(current - 2, 2, "IE") && !StringAt(current - 4, 2, "ME", "MA"))
                        {
                            // "ROGIER" gives RJ, with RJR as the alternate.
                            Add("", "R");
                        }
                        else
                        {
                            Add("R");
                        }
                        current += At(current + 1) == 'R' ? 2 : 1;
                        break;
                    case 'S':
                        current = LetterS(current);
                        break;
                    case 'T':
                        current = LetterT(current);
                        break;
                    case 'W':
                        current = LetterW(current);
                        break;
                    case 'X':
                        // French "breaux".
                        if (!(current == _last && (StringAt(current - 3, 3, "IAU", "EAU") || StringAt(current - 2, 2, "AU", "OU"))))
                        {
                            // So "BREAUX" ends at PR.
                            Add("KS");
                        }
                        current += StringAt(current + 1, 1, "C", "X") ? 2 : 1;
                        break;
                    case 'Z':
                        // Chinese pinyin "zhao".
                        if (At(current + 1) == 'H')
                        {
                            Add("J");
                            current += 2;
                            break;
                        }
                        if (StringAt(current + 1, 2, "ZO", "ZI", "ZA") || (_slavoGermanic && current > 0 && At(current - 1) != 'T'))
                        {
                            Add("S", "TS");
                        }
                        else
                        {
                            Add("S");
                        }
                        current += At(current + 1) == 'Z' ? 2 : 1;
                        break;
                    // Everything not listed is skipped: H-less letters with no code, digits,
                    // spaces and accented vowels such as 'É'.
                    default:
                        current++;
                        break;
                }
            }
        }

        /// <summary>
        /// Each LetterX method returns the index after the letters it consumed, and Build assigns
        /// that index to current.
        /// </summary>
        private int LetterC(int current)
        {
            // Germanic "bacher", "macher".
            if (current > 1 && !IsVowel(current - 2) && StringAt(current - 1, 3, "ACH")
                && At(current + 2) != 'I' && (At(current + 2) != 'E' || StringAt(current - 2, 6, "BACHER", "MACHER")))
            {
                Add("K");
                return current + 2;
            }

            if (current == 0 && StringAt(current, 6, "CAESAR"))
            {
                Add("S");
                return current + 2;
            }

            // Italian "chianti".
            if (StringAt(current, 4, "CHIA"))
            {
                Add("K");
                return current + 2;
            }

            if (StringAt(current, 2, "CH"))
            {
                // "michael"
                if (current > 0 && StringAt(current, 4, "CHAE"))
                {
                    Add("K", "X");
                    return current + 2;
                }

                // Greek roots, "chemistry", "chorus".
                if (current == 0 && (StringAt(current + 1, 5, "HARAC", "HARIS") || StringAt(current + 1, 3, "HOR", "HYM", "HIA", "HEM")) && !StringAt(0, 5, "CHORE"))
                {
                    Add("K");
                    return current + 2;
                }

                if (Germanic() || StringAt(current - 2, 6, "ORCHES", "ARCHIT", "ORCHID") || StringAt(current + 2, 1, "T", "S")
                    || ((StringAt(current - 1, 1, "A", "O", "U", "E") || current == 0) && StringAt(current + 2, 1, "L", "R", "N", "M", "B", "H", "F", "V", "W", " ")))
                {
                    Add("K");
                }
                else if (current > 0)
                {
                    if (StringAt(0, 2, "MC"))
                    {
                        Add("K");
                    }
                    else
                    {
                        // "RICHARD" gives RXRT, with RKRT as the alternate.
                        Add("X", "K");
                    }
                }
                else
                {
                    Add("X");
                }

                return current + 2;
            }

            // "czerny"
            if (StringAt(current, 2, "CZ") && !StringAt(current - 2, 4, "WICZ"))
            {
                Add("S", "X");
                return current + 2;
            }

            // "focaccia"
            if (StringAt(current + 1, 3, "CIA"))
            {
                Add("X");
                return current + 3;
            }

            // A double C, but not "McClellan".
            if (StringAt(current, 2, "CC") && !(current == 1 && At(0) == 'M'))
            {
                // "bellocchio" but not "bacchus"
                if (StringAt(current + 2, 1, "I", "E", "H") && !StringAt(current + 2, 2, "HU"))
                {
                    // "accident", "accede", "succeed"
                    if ((current == 1 && At(current - 1) == 'A') || StringAt(current - 1, 5, "UCCEE", "UCCES"))
                    {
                        Add("KS");
                    }
                    else
                    {
                        Add("X");
                    }

                    return current + 3;
                }

                Add("K");
                return current + 2;
            }

            if (StringAt(current, 2, "CK", "CG", "CQ"))
            {
                Add("K");
                return current + 2;
            }

            if (StringAt(current, 2, "CI", "CE", "CY"))
            {
                if (StringAt(current, 3, "CIO", "CIE", "CIA"))
                {
                    Add("S", "X");
                }
                else
                {
                    Add("S");
                }

                return current + 2;
            }

            // A plain C is K; the checks below only decide how many letters it consumes.
            Add("K");

            // "mac caffrey", "mac gregor"
            if (StringAt(current + 1, 2, " C", " Q", " G"))
            {
                // The space and the letter after it are consumed too, so the G of "MAC GREGOR" is
                // not coded again.
                return current + 3;
            }

            if (StringAt(current + 1, 1, "C", "K", "Q") && !StringAt(current + 1, 2, "CE", "CI"))
            {
                return current + 2;
            }

            return current + 1;
        }

        private int LetterG(int current)
        {
            if (At(current + 1) == 'H')
            {
                if (current > 0 && !IsVowel(current - 1))
                {
                    Add("K");
                    return current + 2;
                }

                // "ghislane", "ghiradelli"
                if (current == 0)
                {
                    Add(At(current + 2) == 'I' ? "J" : "K");
                    return current + 2;
                }

                // Parker's rule, "hugh".
                if ((current > 1 && StringAt(current - 2, 1, "B", "H", "D")) || (current > 2 && StringAt(current - 3, 1, "B", "H", "D"))
                    || (current > 3 && StringAt(current - 4, 1, "B", "H")))
                {
                    // "HUGH" gives only H.
                    return current + 2;
                }

                // "laugh", "cough", "rough"
                if (current > 2 && At(current - 1) == 'U' && StringAt(current - 3, 1, "C", "G", "L", "R", "T"))
                {
                    // "LAUGH" gives LF.
                    Add("F");
                }
                else if (current > 0 && At(current - 1) != 'I')
                {
                    Add("K");
                }

                // After an I, nothing is added, so "NIGHT" gives NT.
                return current + 2;
            }

            if (At(current + 1) == 'N')
            {
                if (current == 1 && IsVowel(0) && !_slavoGermanic)
                {
                    // "AGNES" gives AKNS, with ANS as the alternate.
                    Add("KN", "N");
                }
                else if (!StringAt(current + 2, 2, "EY") && At(current + 1) != 'Y' && !_slavoGermanic)
                {
                    // Not "cagney".
                    Add("N", "KN");
                }
                else
                {
                    Add("KN");
                }

                return current + 2;
            }

            // "tagliaro"
            if (StringAt(current + 1, 2, "LI") && !_slavoGermanic)
            {
                Add("KL", "L");
                return current + 2;
            }

            // -ges-, -gep-, -gel-, -gie- at the beginning.
            if (current == 0 && (At(current + 1) == 'Y' || StringAt(current + 1, 2, "ES", "EP", "EB", "EL", "EY", "IB", "IL", "IN", "IE", "EI", "ER")))
            {
                Add("K", "J");
                return current + 2;
            }

            // -ger-, -gy-
            if ((StringAt(current + 1, 2, "ER") || At(current + 1) == 'Y') && !StringAt(0, 6, "DANGER", "RANGER", "MANGER")
                && !StringAt(current - 1, 1, "E", "I") && !StringAt(current - 1, 3, "RGY", "OGY"))
            {
                Add("K", "J");
                return current + 2;
            }

            // Italian "biaggi".
            if (StringAt(current + 1, 1, "E", "I", "Y") || StringAt(current - 1, 4, "AGGI", "OGGI"))
            {
                if (Germanic() || StringAt(current + 1, 2, "ET"))
                {
                    Add("K");
                }
                else if (StringAt(current + 1, 4, "IER "))
                {
                    // Always soft with a French ending.
                    Add("J");
                }
                else
                {
                    Add("J", "K");
                }

                return current + 2;
            }

            Add("K");
            return current + (At(current + 1) == 'G' ? 2 : 1);
        }

        private int LetterJ(int current)
        {
            // Spanish "jose", "san jacinto".
            if (StringAt(current, 4, "JOSE") || StringAt(0, 4, "SAN "))
            {
                // At(current + 4) reads the padding, so a lone "JOSE" is H; "JOSE" gives HS.
                if ((current == 0 && At(current + 4) == ' ') || StringAt(0, 4, "SAN "))
                {
                    Add("H");
                }
                else
                {
                    Add("J", "H");
                }

                // Only the J is consumed; the next letters are coded normally.
                return current + 1;
            }

            if (current == 0)
            {
                // "Yankelovich" and "Jankelowicz".
                Add("J", "A");
            }
            else if (IsVowel(current - 1) && !_slavoGermanic && (At(current + 1) == 'A' || At(current + 1) == 'O'))
            {
                // Spanish "bajador".
                Add("J", "H");
            }
            else if (current == _last)
            {
                Add("J", "");
            }
            else if (!StringAt(current + 1, 1, "L", "T", "K", "S", "N", "M", "B", "Z") && !StringAt(current - 1, 1, "S", "K", "L"))
            {
                Add("J");
            }

            return current + (At(current + 1) == 'J' ? 2 : 1);
        }

        private int LetterS(int current)
        {
            // "island", "isle", "carlisle", "carlysle"
            if (StringAt(current - 1, 3, "ISL", "YSL"))
            {
                return current + 1;
            }

            // "sugar-"
            if (current == 0 && StringAt(current, 5, "SUGAR"))
            {
                Add("X", "S");
                // Only the S is consumed; the U is handled next as an inner vowel.
                return current + 1;
            }

            if (StringAt(current, 2, "SH"))
            {
                // Germanic "holm", "holz".
                Add(StringAt(current + 1, 4, "HEIM", "HOEK", "HOLM", "HOLZ") ? "S" : "X");
                return current + 2;
            }

            // Italian and Armenian.
            if (StringAt(current, 3, "SIO", "SIA") || StringAt(current, 4, "SIAN"))
            {
                if (_slavoGermanic)
                {
                    Add("S");
                }
                else
                {
                    Add("S", "X");
                }

                return current + 3;
            }

            // "smith" matches "schmidt", "snider" matches "schneider"; -sz- in Slavic languages.
            if ((current == 0 && StringAt(current + 1, 1, "M", "N", "L", "W")) || StringAt(current + 1, 1, "Z"))
            {
                Add("S", "X");
                return current + (StringAt(current + 1, 1, "Z") ? 2 : 1);
            }

            if (StringAt(current, 2, "SC"))
            {
                // Schlesinger's rule.
                if (At(current + 2) == 'H')
                {
                    // Dutch "school", "schooner"; "schermerhorn", "schenker".
                    if (StringAt(current + 3, 2, "OO", "ER", "EN", "UY", "ED", "EM"))
                    {
                        if (StringAt(current + 3, 2, "ER", "EN"))
                        {
                            Add("X", "SK");
                        }
                        else
                        {
                            Add("SK");
                        }
                    }
                    else if (current == 0 && !IsVowel(3) && At(3) != 'W')
                    {
                        Add("X", "S");
                    }
                    else
                    {
                        Add("X");
                    }

                    return current + 3;
                }

                // SCI, SCE and SCY give S, others SK; three letters are consumed either way.
                Add(StringAt(current + 2, 1, "I", "E", "Y") ? "S" : "SK");
                return current + 3;
            }

            // French "resnais", "artois".
            if (current == _last && StringAt(current - 2, 2, "AI", "OI"))
            {
                Add("", "S");
            }
            else
            {
                Add("S");
            }

            return current + (StringAt(current + 1, 1, "S", "Z") ? 2 : 1);
        }

        private int LetterT(int current)
        {
            if (StringAt(current, 4, "TION") || StringAt(current, 3, "TIA", "TCH"))
            {
                Add("X");
                return current + 3;
            }

            if (StringAt(current, 2, "TH") || StringAt(current, 3, "TTH"))
            {
                // "thomas", "thames" or Germanic.
                if (StringAt(current + 2, 2, "OM", "AM") || Germanic())
                {
                    Add("T");
                }
                else
                {
                    Add("0", "T");
                }

                return current + 2;
            }

            Add("T");
            return current + (StringAt(current + 1, 1, "T", "D") ? 2 : 1);
        }

        private int LetterW(int current)
        {
            if (StringAt(current, 2, "WR"))
            {
                Add("R");
                return current + 2;
            }

            if (current == 0 && (IsVowel(current + 1) || StringAt(current, 2, "WH")))
            {
                // "Wasserman" matches "Vasserman", "Uomo" matches "Womo".
                if (IsVowel(current + 1))
                {
                    Add("A", "F");
                }
                else
                {
                    Add("A");
                }
            }

            // "Arnow" matches "Arnoff".
            if ((current == _last && IsVowel(current - 1)) || StringAt(current - 1, 5, "EWSKI", "EWSKY", "OWSKI", "OWSKY") || StringAt(0, 3, "SCH"))
            {
                // "ARNOW" gives ARN, with ARNF as the alternate.
                Add("", "F");
                return current + 1;
            }

            // Polish "filipowicz".
            if (StringAt(current, 4, "WICZ", "WITZ"))
            {
                Add("TS", "FX");
                return current + 4;
            }

            // Any other W adds nothing.
            return current + 1;
        }
    }
}
