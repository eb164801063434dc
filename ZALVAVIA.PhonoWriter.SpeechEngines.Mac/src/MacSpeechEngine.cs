using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using AppKit;
using Foundation;
using ZALVAVIA.PhonoWriter.SpeechEngines;

namespace ZALVAVIA.PhonoWriter.SpeechEngines.Mac
{
    /// <summary>
    /// The system synthesizer of macOS; for phonetic predictions, its recognisers hear back what
    /// it says.
    /// </summary>
    [Export(typeof(SpeechEngine))]
    public class MacSpeechEngine : SpeechEngine
    {
        /// <summary>
        /// Words a minute at a speed of 1.
        /// </summary>
        private const float RATE = 180;

        private readonly NSSpeechSynthesizer _synthesizer = new NSSpeechSynthesizer();
        private readonly RecognizersManager _recognizers = new RecognizersManager();
        private readonly Dictionary<string, string> _voices;

        public MacSpeechEngine()
        {
            ShortName = "Mac";
            FullName = "macOS speech synthesizer";
            CanPlayAudio = true;

            // The voices by name, with their identifiers.
            _voices = NSSpeechSynthesizer.AvailableVoices.ToDictionary((v) => NSSpeechSynthesizer.AttributesForVoice(v)["VoiceName"].ToString(), (v) => v);
            AvailableVoices = _voices.Keys.ToList();
            AvailableCultures = NSSpeechSynthesizer.AvailableVoices.Select((v) => NSSpeechSynthesizer.AttributesForVoice(v)["VoiceLocaleIdentifier"].ToString().Replace('_', '-')).Distinct().ToList();
            AvailableLanguages = AvailableCultures.Select((c) => c.Split('-')[0]).Distinct().ToList();

            _recognizers.Initialize();
        }

        public override bool IsPlaying => _synthesizer.IsSpeaking;

        public override void Dispose()
        {
            _recognizers.Dispose();
            _synthesizer.Dispose();
        }

        /// <summary>
        /// Says the text into an audio file and hands its samples to the recogniser of the
        /// language; nothing where no recogniser serves it.
        /// </summary>
        public override List<Result> Recognize(string text, string lang, string voice)
        {
            if (!_recognizers.HasRecognizer(lang))
            {
                return new List<Result>();
            }

            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".aiff");
            try
            {
                NSSpeechSynthesizer synthesizer = new NSSpeechSynthesizer();
                if (voice != null && _voices.TryGetValue(voice, out string identifier))
                {
                    synthesizer.SetVoice(identifier);
                }

                synthesizer.StartSpeakingStringtoURL(text, NSUrl.FromFilename(file));
                while (synthesizer.IsSpeaking)
                {
                    Thread.Sleep(10);
                }

                return _recognizers.GetRecognizer(lang).Process(ReadSamples(file), text);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// An unknown name keeps the voice in use.
        /// </summary>
        public override void SetVoiceToUse(string voiceName)
        {
            if (voiceName != null && _voices.TryGetValue(voiceName, out string voice))
            {
                _synthesizer.SetVoice(voice);
            }
        }

        /// <summary>
        /// Speaks with the chosen voice; a speed of 1 is RATE.
        /// </summary>
        public override void Speak(string text, string lang, float volume, float speed)
        {
            _synthesizer.Volume = volume;
            _synthesizer.Rate = RATE * speed;
            _synthesizer.StartSpeakingString(text);
        }

        /// <summary>
        /// The sound data of an AIFF file: its SSND chunk after the offset it gives.
        /// </summary>
        private static byte[] ReadSamples(string file)
        {
            byte[] aiff = File.ReadAllBytes(file);
            for (int position = 12; position + 16 <= aiff.Length;)
            {
                int size = BinaryPrimitives.ReadInt32BigEndian(aiff.AsSpan(position + 4));
                if (Encoding.ASCII.GetString(aiff, position, 4) == "SSND")
                {
                    int offset = BinaryPrimitives.ReadInt32BigEndian(aiff.AsSpan(position + 8));
                    return aiff.AsSpan(position + 16 + offset, size - 8 - offset).ToArray();
                }

                position += 8 + size + (size & 1);
            }

            return new byte[0];
        }
    }
}
