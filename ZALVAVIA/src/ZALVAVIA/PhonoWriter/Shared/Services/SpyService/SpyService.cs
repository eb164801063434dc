using System;
using System.Collections.Generic;
using ZALVAVIA.PhonoWriter.Shared.Classes;

namespace ZALVAVIA.PhonoWriter.Shared.Services.SpyService
{
    /// <summary>
    /// Follows what is typed in other applications; each platform reads their keys and text and
    /// raises the events through the On… methods.
    /// </summary>
    public abstract class SpyService : ISpyService<ISpyProcess>
    {
        /// <summary>
        /// Keys are held as ints, so an enum key and its number match. The set is read and changed
        /// only under its own lock.
        /// </summary>
        private HashSet<int> _blockedKeys = new HashSet<int>();

        public event EventHandler CurrentApplicationChanged;
        public event EventHandler<int> KeyDown;
        public event EventHandler<int> KeyUp;
        public event EventHandler<object> MouseUp;
        public event EventHandler PunctuationFound;
        public event EventHandler<SeparatorFoundArgs> SeparatorFound;
        public event EventHandler<TextFoundArgs> TextFound;

        public bool CurrentProcessIsPhonoWriter { get; set; }
        public bool IsPaused { get; set; }

        public abstract void Apply(string input, string prediction);
        public abstract void FocusLastWindow();
        public abstract string GetCurrentApplication();
        public abstract string GetPreviousWord();
        /// <summary>
        /// Begins to follow the other applications; limited in demo mode.
        /// </summary>
        protected abstract void OnStart(bool limited);
        public abstract void Stop();

        /// <summary>
        /// Brings back the application the text came from.
        /// </summary>
        public void Activate()
        {
            FocusLastWindow();
        }

        /// <summary>
        /// Clears the pause before the platform starts, so a service that was paused reports keys
        /// again.
        /// </summary>
        public void Start(bool limited)
        {
            IsPaused = false;
            OnStart(limited);
        }

        /// <summary>
        /// While paused, only key events are held back. Text, separators and punctuation are still
        /// raised.
        /// </summary>
        public void Pause()
        {
            IsPaused = true;
        }

        public void Resume()
        {
            IsPaused = false;
        }

        public void BlockKey(object key)
        {
            lock (_blockedKeys)
            {
                _blockedKeys.Add(Convert.ToInt32(key));
            }
        }

        public void BlockKeys(List<int> keys)
        {
            // Repeated keys do no harm: the set keeps one of each.
            keys.ForEach((k) => BlockKey(k));
        }

        public void UnblockKey(object key)
        {
            lock (_blockedKeys)
            {
                // Unblocking a key that isn't blocked does nothing.
                _blockedKeys.Remove(Convert.ToInt32(key));
            }
        }

        public void UnblockKeys(List<int> keys)
        {
            keys.ForEach((k) => UnblockKey(k));
        }

        /// <summary>
        /// A blocked key drives the predictions instead of reaching the application.
        /// </summary>
        protected bool IsBlocked(int key)
        {
            lock (_blockedKeys)
            {
                return _blockedKeys.Contains(key);
            }
        }

        public void OnKeyDown(int key)
        {
            if (!IsPaused)
            {
                KeyDown?.Invoke(this, key);
            }
        }

        public void OnKeyUp(int key)
        {
            if (!IsPaused)
            {
                KeyUp?.Invoke(this, key);
            }
        }

        protected void OnCurrentApplicationChanged()
        {
            CurrentApplicationChanged?.Invoke(this, EventArgs.Empty);
        }

        protected void OnPunctuationFound()
        {
            PunctuationFound?.Invoke(this, EventArgs.Empty);
        }

        protected void OnSeparatorFound(string previousWord)
        {
            SeparatorFound?.Invoke(this, new SeparatorFoundArgs(previousWord));
        }

        protected void OnTextFound(string text, FetchTypeEnum fetchType)
        {
            TextFound?.Invoke(this, new TextFoundArgs(text, fetchType));
        }
    }
}
