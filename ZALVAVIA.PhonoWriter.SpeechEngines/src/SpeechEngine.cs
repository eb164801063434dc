/*
 * Abstract base for speech engines: subclasses fill in names, capabilities and culture, language
 * and voice lists through protected setters, and implement recognition, speaking, voice choice and
 * disposal; Result pairs a text with a float.
 */
using System.Collections.Generic;

namespace ZALVAVIA.PhonoWriter.SpeechEngines
{
    public abstract class SpeechEngine
    {
        public string ShortName { get; protected set; }
        public string FullName { get; protected set; }

        public bool CanPlayAudio { get; protected set; }
        /// <summary>
        /// Virtual, so a subclass can compute the playing state instead of storing it.
        /// </summary>
        public virtual bool IsPlaying { get; protected set; }

        public List<string> AvailableCultures { get; protected set; }
        public List<string> AvailableLanguages { get; protected set; }
        public List<string> AvailableVoices { get; protected set; }

        /// <summary>
        /// The three lists stay null until a derived constructor assigns them.
        /// </summary>
        protected SpeechEngine() { }

        public abstract List<Result> Recognize(string text, string lang, string voice);

        public abstract void Dispose();
        public abstract void Speak(string text, string lang, float volume, float speed);
        public abstract void SetVoiceToUse(string voiceName);
    }

    public struct Result
    {
        public string text;
        public float value;
    }
}
