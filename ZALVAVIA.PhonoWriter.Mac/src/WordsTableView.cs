/*
 * Table of words that owns its data source and delegate and re-raises the delegate's events with
 * itself as sender. Words, Add, Clear and Remove all work on the data source's single list and
 * reload afterward so the rows match it.
 */
using AppKit;
using Foundation;
using System;
using System.Collections.Generic;
using ZALVAVIA.PhonoWriter.Shared.Database.Models;

namespace ZALVAVIA.PhonoWriter.Mac
{
    [Register("WordsTableView")]
    public class WordsTableView : NSTableView
    {
        public event EventHandler SelectionIsChanging;
        public event EventHandler<Word> WordUpdated;
        public event EventHandler WrongFormat;

        private WordsTableDataSource _dataSource;
        private WordsTableDelegate _delegate;

        public Word SelectedWord
        {
            get
            {
                // SelectedRow is -1 when nothing is selected, and that case returns null.
                if(SelectedRow > -1)
                {
                    return _dataSource.Words[(int)SelectedRow];
                }

                return null;
            }
        }

        public List<Word> Words
        {
            get
            {
                return _dataSource.Words;
            }
            set
            {
                // Replaces the list object itself, so the caller's list becomes the table's and
                // later Add or Remove calls change it.
                _dataSource.Words = value;
                ReloadData();
            }
        }

        public WordsTableView(IntPtr handle) : base(handle)
        {
            // The delegate gets this same data source so cell edits land in the list the table
            // counts.
            _dataSource = new WordsTableDataSource();
            _delegate = new WordsTableDelegate(_dataSource);
            
            _delegate.SelectionChanging += (sender, e) =>
            {
                SelectionIsChanging?.Invoke(this, new EventArgs());
            };

            _delegate.WordUpdated += (sender, e) =>
            {
                WordUpdated?.Invoke(this, e);
            };

            _delegate.WrongFormat += (sender, e) =>
            {
                WrongFormat?.Invoke(this, new EventArgs());
            };

            DataSource = _dataSource;
            Delegate = _delegate;
        }
        
        public void Add(Word word)
        {
            Words.Add(word);
            ReloadData();
        }

        public void Clear()
        {
            Words.Clear();
            ReloadData();
        }

        public bool Remove(Word word)
        {
            // False when no equal word was in the list; the table is reloaded either way.
            bool removed = Words.Remove(word);
            ReloadData();

            return removed;
        }

        void ReleaseDesignerOutlets()
        {
        }
    }
}
