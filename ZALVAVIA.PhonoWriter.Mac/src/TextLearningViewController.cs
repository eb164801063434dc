/*
 * Learns words and word sequences from pasted text. On every text change, UpdateStatus splits the
 * text into words, rebuilds the list of adjacent word pairs, and shows the word count and the
 * number of distinct pairs. Clicking the button saves into the dictionary chosen in the
 * configuration. A lone word is simply created; otherwise each pair creates both words and updates
 * their relationship in the predictions service. Save runs on the main thread after a short
 * background delay, with the button disabled and a spinner running in the meantime.
 */
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("TextLearnerViewController")]
    public partial class TextLearningViewController : NSViewController
    {
        #region Properties
        private ZALVAVIA.PhonoWriter.Shared.App App => ZALVAVIA.PhonoWriter.Shared.App.Current;
        #endregion

        #region Constructors
        public TextLearningViewController (IntPtr handle) : base (handle)
        {
            pairs = new List<Tuple<string, string>>();
            // A word is any run of letters, digits or underscores.
            regex = new Regex(@"(\w+)", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        }
        #endregion

        #region Methods
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            // Placeholder stats that the UpdateStatus call just below replaces.
            StatsTextField.StringValue = string.Format(NSBundle.MainBundle.GetLocalizedString("TextLearningStats"), 0, 0);
            TextView.TextDidChange += TextView_TextDidChange;

            UpdateStatus();
        }

        public void Reset()
        {
            TextView.TextStorage.MutableString.SetString(NSString.Empty);
            // Called directly so the stats, the pairs and the button all match the now empty text.
            UpdateStatus();
        }

        #endregion

        #region Private Methods
        private void Save()
        {
            // Configuration.Dictionary is 1-based, so a value of 1 selects the first entry.
            Dictionary dictionary = App.DictionariesManager.Dictionaries[App.Configuration.Dictionary - 1];
            string text = TextView.String;

            MatchCollection matches = regex.Matches(text);

            // A single word has no pair, so it is stored alone. With zero words, the else branch
            // finds no pairs and saves nothing.
            if (matches.Count == 1)
            {
                dictionary.Create(new Word(dictionary.Number, matches[0].Value));
            }
            else
            {
                // Uses pairs as last built by UpdateStatus, duplicates included, so a repeated
                // pair is created and related once per occurrence.
                foreach (Tuple<string, string> pair in pairs)
                {
                    Word word = dictionary.Create(new Word(dictionary.Number, pair.Item1));
                    Word prediction = dictionary.Create(new Word(dictionary.Number, pair.Item2));

                    App.PredictionsService.UpdateRelationship(dictionary, word.Text, prediction.Text);
                }
            }
        }

       
        private void UpdateStatus()
        {
            string text = TextView.Value;
            MatchCollection matches = regex.Matches(text);
            pairs.Clear();
            int valids = 0;
            // Stops one short of the end so that i + 1 stays valid; n words give n - 1 pairs.
            for (int i = 0; i < matches.Count - 1; i++)
            {
                Tuple<string, string> pair = new Tuple<string, string>(matches[i].Value, matches[i + 1].Value);

                // valids counts distinct pairs, while pairs keeps every occurrence. For example,
                // "a b a b" gives 4 words and the pairs (a,b), (b,a), (a,b), so valids is 2.
                if (!pairs.Contains(pair))
                {
                    valids++;
                }
                pairs.Add(pair);
            }

            StatsTextField.StringValue = string.Format(NSBundle.MainBundle.GetLocalizedString("TextLearningStats"), matches.Count, valids);
            // Enabled for at least one word, which matches the single-word case in Save.
            Button.Enabled = matches.Count > 0;
        }
        #endregion

        #region Overrides
        #endregion

        #region Events
        private void TextView_TextDidChange(object sender, EventArgs e)
        {
            UpdateStatus();
        }

        partial void Button_Clicked(NSButton sender)
        {
            Button.Enabled = false;
            Spinner.StartAnimation(this);

            Task.Run(() =>
            {
                // The short sleep on a worker thread, followed by the hop back to the main thread,
                // lets the current event finish. The disabled button and spinner are then drawn
                // before Save occupies the main thread.
                Thread.Sleep(20);
                InvokeOnMainThread(() =>
                {
                    // Save runs on the main thread because it reads TextView.
                    Save();
                    Spinner.StopAnimation(this);
                    Button.Enabled = true;

                    NSAlert alert = new NSAlert() { AlertStyle = NSAlertStyle.Informational, InformativeText = NSBundle.MainBundle.GetLocalizedString("TextLearningSave"), MessageText = NSBundle.MainBundle.GetLocalizedString("TextLearning") };
                    alert.RunSheetModal(View.Window);
                });
            });
        }
        #endregion

        #region Other
        private List<Tuple<string, string>> pairs;
        private Regex regex;
        #endregion
    }
}
