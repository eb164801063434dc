/*
 * Builds one text cell per word and column and writes edits back into the WordsTableDataSource
 * list it shares with the table. Cells are made once, tagged with their row and reused, so the
 * edit handler finds its word through the tag at edit time. Accepted edits raise WordUpdated; a
 * non-numeric balancing entry is reverted and raises WrongFormat.
 */
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;
using System;

namespace ZALVAVIA.PhonoWriter.Mac
{
    public class WordsTableDelegate : NSTableViewDelegate
    {
        public event EventHandler SelectionChanging;
        public event EventHandler<Word> WordUpdated;
        public event EventHandler WrongFormat;

        private WordsTableDataSource _dataSource;

        public WordsTableDelegate(WordsTableDataSource dataSource)
        {
            _dataSource = dataSource;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // A reused cell is tried first; only a newly created cell gets an edit handler, so
            // each cell has exactly one.
            var view = (NSTextField)tableView.MakeView(tableColumn.Title, this);

            if (view == null)
            {
                view = new NSTextField();
                view.Identifier = tableColumn.Identifier;
                view.BackgroundColor = NSColor.Clear;
                view.Bordered = false;
                view.Editable = tableColumn.Editable;
                
                view.EditingEnded += (sender, e) =>
                {
                    switch (view.Identifier)
                    {
                        // Typing "abc" on row 2 restores Words[2].Balancing, raises WrongFormat
                        // and returns, so no WordUpdated follows.
                        case "BalancingColumn":
                            int balancing;

                            if (int.TryParse(view.StringValue, out balancing))
                            {
                                _dataSource.Words[(int)view.Tag].Balancing = balancing;
                            }
                            else
                            {
                                view.StringValue = _dataSource.Words[(int)view.Tag].Balancing.ToString();
                                WrongFormat?.Invoke(this, new EventArgs());
                                return;
                            }

                            break;

                        case "CorrectionColumn":
                            _dataSource.Words[(int)view.Tag].Correction = view.StringValue;
                            break;
                    }

                    // Reached for every edit except a rejected balancing entry; columns other than
                    // balancing and correction leave the word unchanged.
                    WordUpdated?.Invoke(this, _dataSource.Words[(int)view.Tag]);
                };
            }

            // Set on every call, including reuse, so the handler captured above edits the row the
            // cell shows now.
            view.Tag = row;

            // For any other identifier the cell keeps whatever text it already holds.
            switch (tableColumn.Identifier)
            {
                case "WordColumn":
                    view.StringValue = _dataSource.Words[(int)row].Text;
                    break;

                case "BalancingColumn":
                    view.StringValue = _dataSource.Words[(int)row].Balancing.ToString();
                    break;

                case "CorrectionColumn":
                    view.StringValue = _dataSource.Words[(int)row].Correction;
                    break;
            }

            return view;
        }

        /// <summary>
        /// Reports only that the selection changed; listeners read the row from the table.
        /// </summary>
        public override void SelectionDidChange(NSNotification notification)
        {
            SelectionChanging?.Invoke(this, new EventArgs());
        }
    }
}
