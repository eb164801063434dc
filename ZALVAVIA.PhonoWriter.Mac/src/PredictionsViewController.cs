using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.PhonoWriter.Mac
{
    /// <summary>
    /// The predictions as a list, with their F1… keys when Shortcuts is on; the selected word's
    /// picture and definition below when asked for.
    /// </summary>
    [Register("PredictionsViewController")]
    public class PredictionsViewController : NSViewController
    {
        #region Fields
        /// <summary>
        /// The table's data source and delegate read this list directly, so row numbers are
        /// positions in this list.
        /// </summary>
        private List<string> _predictions = new List<string>();
        private NSFont _definitionsFont = NSFont.SystemFontOfSize(12);
        private NSFont _predictionsFont = NSFont.SystemFontOfSize(16);
        #endregion

        #region Events
        /// <summary>
        /// A prediction was clicked.
        /// </summary>
        public event EventHandler<string> PredictionSelected;
        /// <summary>
        /// Raised only when a prediction is selected; an empty list or a cleared selection does not
        /// raise it.
        /// </summary>
        public event EventHandler<string> SelectionDidChange;
        #endregion

        #region Properties
        /// <summary>
        /// A font this computer lacks (null) keeps the previous one.
        /// </summary>
        public NSFont DefinitionsFont
        {
            get { return _definitionsFont; }
            set
            {
                _definitionsFont = value ?? _definitionsFont;
                // Applied to the outlet at once, so the view must already be loaded.
                DefinitionTextField.Font = _definitionsFont;
            }
        }

        public NSFont PredictionsFont
        {
            get { return _predictionsFont; }
            set
            {
                _predictionsFont = value ?? _predictionsFont;
                // Cells are rebuilt with the stored font in GetViewForItem, so reloading is what
                // applies the new font.
                TableView.ReloadData();
            }
        }

        /// <summary>
        /// A new list is shown with its first prediction selected.
        /// </summary>
        public List<string> Predictions
        {
            get { return _predictions; }
            set
            {
                // The caller's list is stored by reference, and the table shows its contents at
                // the next reload.
                _predictions = value;
                TableView.ReloadData();
                if (_predictions.Count > 0)
                {
                    // An empty list selects nothing here, so SelectedPrediction stays null.
                    TableView.SelectRow(0, false);
                }
            }
        }

        public string SelectedPrediction
        {
            // SelectedRow is -1 with no selection; the upper bound covers a row number beyond the
            // current list's end.
            get { return TableView.SelectedRow >= 0 && TableView.SelectedRow < _predictions.Count ? _predictions[(int)TableView.SelectedRow] : null; }
        }

        public bool Shortcuts
        {
            get { return !ShortcutColumn.Hidden; }
            set { ShortcutColumn.Hidden = !value; }
        }

        public bool ShowDefinition
        {
            get { return !DefinitionTextField.Hidden; }
            set { DefinitionTextField.Hidden = !value; }
        }

        public bool ShowPicture
        {
            get { return !ImageView.Hidden; }
            set { ImageView.Hidden = !value; }
        }

        /// <summary>
        /// Looked up by identifier on every access; yields null if no column has that identifier.
        /// </summary>
        private NSTableColumn ShortcutColumn => Array.Find(TableView.TableColumns(), (c) => c.Identifier == "ShortcutColumn");
        #endregion

        #region Constructors
        public PredictionsViewController(IntPtr handle) : base(handle)
        {
        }
        #endregion

        #region Methods
        public void Clear()
        {
            Predictions = new List<string>();
        }

        public void SelectNextPrediction()
        {
            if (_predictions.Count > 0)
            {
                // Clamped at the last row, so repeated calls stay there; with no selection, -1 + 1
                // selects row 0.
                TableView.SelectRow(Math.Min(TableView.SelectedRow + 1, _predictions.Count - 1), false);
            }
        }

        public void SelectPreviousPrediction()
        {
            if (_predictions.Count > 0)
            {
                // Clamped at row 0; with no selection, Max(-2, 0) also selects row 0.
                TableView.SelectRow(Math.Max(TableView.SelectedRow - 1, 0), false);
            }
        }
        #endregion

        #region Overrides
        public override void ViewDidLoad()
        {
            base.ViewDidLoad();

            // The data source and the delegate read _predictions and _predictionsFont directly, so
            // the setters only need to call ReloadData.
            TableView.DataSource = new PredictionsDataSource(this);
            TableView.Delegate = new PredictionsDelegate(this);
            // Nothing is raised when the table's action fires with no row selected.
            TableView.Activated += (sender, e) =>
            {
                if (SelectedPrediction != null)
                {
                    PredictionSelected?.Invoke(this, SelectedPrediction);
                }
            };
            // Replaces the nib's font with the stored one, which defaults to the 12-point system
            // font.
            DefinitionTextField.Font = _definitionsFont;
        }
        #endregion

        #region Events
        /// <summary>
        /// Shows the picture and the definition of the selected word, then tells the selection.
        /// </summary>
        private void TableView_SelectionDidChange()
        {
            string prediction = SelectedPrediction;
            // The first word whose text matches, ignoring case, is used; with no match, the
            // picture and the definition are both cleared.
            Word word = prediction == null ? null : Shared.App.Current.DictionariesManager.CurrentDictionary.Words.Find((w) => string.Equals(w.Text, prediction, StringComparison.InvariantCultureIgnoreCase));

            ImageView.Word = word;
            DefinitionTextField.StringValue = word?.GetDefinition()?.Text ?? string.Empty;

            if (prediction != null)
            {
                SelectionDidChange?.Invoke(this, prediction);
            }
        }
        #endregion

        #region XCode
        [Outlet]
        NSTextField DefinitionTextField { get; set; }

        [Outlet]
        WordImageView ImageView { get; set; }

        [Outlet]
        NSTableView TableView { get; set; }
        #endregion

        private class PredictionsDataSource : NSTableViewDataSource
        {
            private PredictionsViewController _controller;

            public PredictionsDataSource(PredictionsViewController controller)
            {
                _controller = controller;
            }

            public override nint GetRowCount(NSTableView tableView)
            {
                return _controller._predictions.Count;
            }
        }

        private class PredictionsDelegate : NSTableViewDelegate
        {
            private PredictionsViewController _controller;

            public PredictionsDelegate(PredictionsViewController controller)
            {
                _controller = controller;
            }

            public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
            {
                bool shortcut = tableColumn.Identifier == "ShortcutColumn";
                return new NSTextField
                {
                    StringValue = shortcut ? (row < 12 ? "F" + (row + 1) : string.Empty) : _controller._predictions[(int)row],
                    Font = _controller._predictionsFont,
                    Editable = false,
                    Bordered = false
                };
            }

            public override void SelectionDidChange(NSNotification notification)
            {
                _controller.TableView_SelectionDidChange();
            }
        }
    }
}
