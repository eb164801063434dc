using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;
using ZALVAVIA.PhonoWriter.Shared.Utils;
using System.Linq;
using System.IO;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// Edits the words of the dictionary chosen in the combo box; balancing and correction edits
    /// are queued and written on Save.
    /// </summary>
    [Register("WordsManagerViewController")]
    public class WordsManagerViewController : NSViewController
    {
        public NSWindow Window;
        public App App
        {
            get { return ((AppDelegate)NSApplication.SharedApplication.Delegate).App; }
        }

        private Configuration Configuration
        {
            // This getter returns itself, so reading it recurses without end.
            get { return Configuration; }
        }

        /// <summary>
        /// Nothing is selected when the table reports zero selected rows.
        /// </summary>
        private bool HasSelection
        {
            get { return TableView.SelectedRowCount > 0; }
        }

        private List<Word> _words = new List<Word>();
        /// <summary>
        /// Words edited in the table, kept until Save writes them; the same word may be added more
        /// than once.
        /// </summary>
        private List<Word> _wordsToUpdate = new List<Word>();
        private bool _definitionChanged = false;

        /// <summary>
        /// Index into the dictionary list follows the combo box selection, so an item must be
        /// selected before this is used.
        /// </summary>
        private Shared.Database.Models.Dictionary Dictionary
        {
            get { return App.DictionariesManager.Dictionaries[(int)DictionariesComboBox.SelectedIndex]; }
        }

        public WordsManagerViewController (IntPtr handle) : base (handle)
        {
        }

        /// <summary>
        /// Category 3 marks a custom picture, kept in the custom images folder; all other
        /// categories use the bundled folder.
        /// </summary>
        public string GetImagePath(Image image)
        {
            if (image.Category == 3)
            {
                return Path.Combine(Shared.App.Current.Constants.IMAGES_CUSTOM_PATH, image.Number.ToString() + ".png");
            }
            else
            {
                return Path.Combine(Shared.App.Current.Constants.IMAGES_PATH, image.Number.ToString() + ".png");
            }
        }

        public void Reset()
        {
            SearchTextField.StringValue = string.Empty;
            TableView.Clear();
            UpdateDefinition(null);
            UpdatePicture(null);
            UpdateButtons();

            _wordsToUpdate.Clear();
        }

        /// <summary>
        /// A definition is saved only after the user has begun editing and a word is selected; the
        /// flag is cleared once it is stored.
        /// </summary>
        public void Save()
        {
            foreach (Word word in _wordsToUpdate)
            {
                Dictionary.Update(word);
            }

            if (_definitionChanged && TableView.SelectedWord != null)
            {
                string text = DefinitionTextView.String;
                Word word = TableView.SelectedWord;
                word.Definition = Shared.App.Current.DatabaseController.DefinitionsController.Create(text);
                Dictionary.Update(word);
                _definitionChanged = false;
            }
        }

        private void UpdateButtons()
        {
            // Add is enabled only for non-blank text that exactly matches no word already listed.
            AddEditButton.Enabled = !string.IsNullOrWhiteSpace(SearchTextField.StringValue) && _words.Count(w => w.Text.Equals(SearchTextField.StringValue)) == 0;
            ChangePictureButton.Enabled = _words.Count > 0;
            RemoveButton.Enabled = _words.Count > 0 && HasSelection;
        }

        private void UpdateDefinition(Word word)
        {
            // With no word the definition box is hidden and emptied, so text from a previous word
            // never carries over.
            bool hidden = word == null;
            DefinitionTextView.Value = string.Empty;
            DefinitionTextView.Hidden = hidden;

            if (!hidden)
            {
                Definition definition = word.GetDefinition();
                if (definition != null)
                {
                    DefinitionTextView.Value = definition.Text;
                }
            }
        }
        
        private void UpdatePicture(Word word)
        {
            ImageView.Word = word;
        }

        public override void ViewDidLoad()
        {
            base.ViewDidLoad();
            
            SearchTextField.Changed += SearchTextField_Changed;

            TableView.UsesAlternatingRowBackgroundColors = true;
            // With empty selection disallowed, a non-empty table always has a selected row.
            TableView.AllowsEmptySelection = false;
            TableView.SelectionIsChanging += TableView_SelectionIsChanging;
            TableView.WordUpdated += TableView_WordUpdated;
            TableView.WrongFormat += TableView_WrongFormat;

            TableView.TableColumns()[0].Title = NSBundle.MainBundle.GetLocalizedString("Word");
            TableView.TableColumns()[1].Title = NSBundle.MainBundle.GetLocalizedString("Balancing");
            TableView.TableColumns()[2].Title = NSBundle.MainBundle.GetLocalizedString("Correction");

            DefinitionTextView.TextDidBeginEditing += (sender, e) =>
            {
                _definitionChanged = true;
            };

            DefinitionTextView.TextDidEndEditing += (sender, e) =>
            {
                Save();
            };
            
            foreach (var dictionary in Shared.App.Current.DictionariesManager.Dictionaries)
            {
                DictionariesComboBox.Add(new NSString(dictionary.Label));
            }

            // Configuration.Language is treated as 1-based, so language 1 selects the first
            // dictionary.
            DictionariesComboBox.SelectItem(Shared.App.Current.Configuration.Language - 1);
        }

        private void SearchTextField_Changed(object sender, EventArgs e)
        {
            // Any new search drops an unsaved definition edit.
            _definitionChanged = false;
            UpdateDefinition(null);

            string input = SearchTextField.StringValue;

            if (string.IsNullOrWhiteSpace(input))
            {
                TableView.Clear();
                UpdatePicture(null);
                UpdateDefinition(null);
                _words.Clear();
            }
            else
            {
                // Only add words that start with the same text.
                _words = Dictionary.Words.Where(w => w.Text.StartsWith(input, StringComparison.InvariantCulture)).ToList();
                // Matching is a case-sensitive, culture-invariant prefix test on the word text.
                if (_words != null)
                {
                    TableView.Words = _words;
                }
            }

            UpdateButtons();
        }

        private void TableView_SelectionIsChanging(object sender, EventArgs e)
        {
            Word word = TableView.SelectedWord;
            UpdateDefinition(word);
            UpdatePicture(word);
        }

        private void TableView_WordUpdated(object sender, Word word)
        {
            _wordsToUpdate.Add(word);
        }

        private void TableView_WrongFormat(object sender, EventArgs e)
        {
            NSAlert alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Critical,
                InformativeText = NSBundle.MainBundle.GetLocalizedString("Please enter a correct value."),
                MessageText = NSBundle.MainBundle.GetLocalizedString("Wrong format value")
            };

            alert.BeginSheet(Window);
        }

        [Outlet]
        private NSButton AddEditButton { get; set; }

        [Outlet]
        private NSButton ChangePictureButton { get; set; }

        [Outlet]
        private NSTextView DefinitionTextView { get; set; }

        [Outlet]
        private NSComboBox DictionariesComboBox { get; set; }

        [Outlet]
        private WordImageView ImageView { get; set; }

        [Outlet]
        private NSButton RemoveButton { get; set; }

        [Outlet]
        private NSTextField SearchTextField { get; set; }

        [Outlet]
        private WordsTableView TableView { get; set; }

        [Action("AddEditButton_Clicked:")]
        private void AddEditButton_Clicked(NSObject sender)
        {
            string word = SearchTextField.StringValue;
            // The same duplicate test that enables the button is repeated here.
            if (_words.Where(w => w.Text == word).Count() == 0)
            {
                // The new word is appended to the end of the table, so the last row is its row.
                Word newWord = Dictionary.Create(new Word(Dictionary.Number, word));
                TableView.Add(newWord);

                // Select the row that's been added.
                TableView.SelectRow(TableView.RowCount - 1, false);
            }

            UpdateButtons();
        }
        
        [Action("ChangePictureButton_Clicked:")]
        private void ChangePictureButton_Clicked(NSObject sender)
        {
            // Only the first chosen file is used, even though the panel result is a list.
            string path;

            // Configure the panel.
            NSOpenPanel panel = NSOpenPanel.OpenPanel;
            panel.CanChooseFiles = true;
            panel.CanChooseDirectories = false;
            panel.AllowedFileTypes = new string[] { "jpg", "png" };
            panel.AllowsMultipleSelection = false;

            // Get the file
            if (panel.RunModal() == 1)
            {
                // Nab the first file
                var url = panel.Urls[0];

                if (url != null)
                {
                    // Path to the file.
                    path = url.Path;

                    Word word = TableView.SelectedWord;

                    // Custom pictures are given category 3 and flag "C", which is what the removal
                    // code checks for before deleting the file.
                    Image image = new Image();
                    image.Name = word.Text;
                    image.Flag = "C";
                    image.Category = 3;

                    // Add a new image incrementing the number.
                    image.Number = App.DatabaseController.ImagesController.Create(image);

                    // Copy the image to the database and resize it.
                    Console.WriteLine("Uploading {0} to {1}", path, App.Constants.IMAGES_CUSTOM_PATH);
                    ImageUtil.Upload(App.Constants.IMAGES_CUSTOM_PATH, path, image);
                    
                    // Update the database.
                    word.Image = image.Number;
                    Dictionary.Update(word);

                    // Update the UI.
                    UpdatePicture(word);
                }
            }
        }

        [Action("RemoveButton_Clicked:")]
        private void RemoveButton_Clicked(NSObject sender)
        {
            NSAlert alert = new NSAlert()
            {
                AlertStyle = NSAlertStyle.Warning,
                InformativeText = NSBundle.MainBundle.GetLocalizedString("WarningRemoveThisWord"),
                MessageText = NSBundle.MainBundle.GetLocalizedString("RemoveThisWord")
            };

            alert.AddButton(NSBundle.MainBundle.GetLocalizedString("OK"));
            alert.AddButton(NSBundle.MainBundle.GetLocalizedString("Cancel"));

            // OK is added first, so only the first button confirms removal.
            if (alert.RunModal() == (int)NSAlertButtonReturn.First)
            {
                UpdatePicture(null);
                UpdateDefinition(null);

                // Only custom (flag "c", any case) image files are deleted; bundled pictures stay
                // on disk.
                Image image = TableView.SelectedWord.GetImage();
                if (image != null && image.Flag.ToLowerInvariant() == "c")
                {
                    string path = GetImagePath(image);
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                
                // The word is deleted from the database before it leaves the table, because
                // SelectedWord reads the current row.
                Dictionary.Delete(TableView.SelectedWord);
                TableView.Remove(TableView.SelectedWord);
                UpdateButtons();
            }
        }
        
        private void ReleaseDesignerOutlets()
        {
            if (AddEditButton != null) {
                AddEditButton.Dispose ();
                AddEditButton = null;
            }

            if (ChangePictureButton != null) {
                ChangePictureButton.Dispose ();
                ChangePictureButton = null;
            }

            if (DefinitionTextView != null) {
                DefinitionTextView.Dispose ();
                DefinitionTextView = null;
            }

            if (DictionariesComboBox != null) {
                DictionariesComboBox.Dispose ();
                DictionariesComboBox = null;
            }

            if (ImageView != null) {
                ImageView.Dispose ();
                ImageView = null;
            }

            if (RemoveButton != null) {
                RemoveButton.Dispose ();
                RemoveButton = null;
            }

            if (SearchTextField != null) {
                SearchTextField.Dispose ();
                SearchTextField = null;
            }

            if (TableView != null) {
                TableView.Dispose ();
                TableView = null;
            }
        }
    }
}
