/*
 * Holds the word list behind the words table and reports its length as the row count; cell text
 * comes from WordsTableDelegate.
 */
using AppKit;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;
using System;
using System.Collections.Generic;

namespace ZALVAVIA.PhonoWriter.Mac
{
    public class WordsTableDataSource : NSTableViewDataSource
    {
        public List<Word> Words = new List<Word>();

        public override nint GetRowCount(NSTableView tableView)
        {
            return Words.Count;
        }
    }
}
