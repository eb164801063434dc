// Stands in for Xamarin.Mac on a machine without macOS: NSSpeechSynthesizer, the speech device.
// Speaking prints "[speech] voice, rate, volume: text"; speaking to a file writes a short silent
// AIFF file.
using System;
using System.Buffers.Binary;
using System.Globalization;
using System.IO;
using System.Linq;
using Foundation;

namespace AppKit
{
    public class NSSpeechSynthesizer : NSObject
    {
        private const int FRAMES = 11025;

        private static readonly string[][] _voices =
        {
            new[] { "com.apple.speech.synthesis.voice.thomas", "Thomas", "fr_FR" },
            new[] { "com.apple.speech.synthesis.voice.amelie", "Amelie", "fr_CA" },
            new[] { "com.apple.speech.synthesis.voice.Alex", "Alex", "en_US" },
            new[] { "com.apple.speech.synthesis.voice.anna", "Anna", "de_DE" },
            new[] { "com.apple.speech.synthesis.voice.alice", "Alice", "it_IT" },
            new[] { "com.apple.speech.synthesis.voice.monica", "Monica", "es_ES" }
        };

        public NSSpeechSynthesizer()
        {
            Voice = DefaultVoice;
        }

        public static string[] AvailableVoices => _voices.Select((v) => v[0]).ToArray();
        public static string DefaultVoice => _voices[0][0];

        public string Voice { get; private set; }
        public float Rate { get; set; } = 180;
        public float Volume { get; set; } = 1;
        /// <summary>
        /// Speaking takes no time here: it is printed at once.
        /// </summary>
        public bool IsSpeaking => false;

        public static NSDictionary AttributesForVoice(string voice)
        {
            string[] attributes = _voices.FirstOrDefault((v) => v[0] == voice);
            return attributes == null ? new NSDictionary() : NSDictionary.FromObjectsAndKeys(
                new NSObject[] { new NSString(attributes[0]), new NSString(attributes[1]), new NSString(attributes[2]) },
                new NSObject[] { new NSString("VoiceIdentifier"), new NSString("VoiceName"), new NSString("VoiceLocaleIdentifier") });
        }

        /// <summary>
        /// A null voice gives false here and leaves the voice as it was; AppKit takes null as a
        /// request for the default voice.
        /// </summary>
        public bool SetVoice(string voice)
        {
            if (!AvailableVoices.Contains(voice))
            {
                return false;
            }

            Voice = voice;
            return true;
        }

        public bool StartSpeakingString(string text)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "[speech] {0}, {1}, {2}: {3}", AttributesForVoice(Voice)["VoiceName"], Rate, Volume, text));
            return true;
        }

        /// <summary>
        /// Writes a quarter of a second of silence: 16-bit mono samples at 44.1 kHz.
        /// </summary>
        public bool StartSpeakingStringtoURL(string text, NSUrl url)
        {
            // The text is never used: AppKit writes the spoken text into the file, while this stub
            // always writes the same silence.
            byte[] aiff = new byte[54 + FRAMES * 2];
            void Write(int position, string id, int size)
            {
                System.Text.Encoding.ASCII.GetBytes(id).CopyTo(aiff, position);
                BinaryPrimitives.WriteInt32BigEndian(aiff.AsSpan(position + 4), size);
            }

            Write(0, "FORM", aiff.Length - 8);
            System.Text.Encoding.ASCII.GetBytes("AIFF").CopyTo(aiff, 8);
            Write(12, "COMM", 18);
            BinaryPrimitives.WriteInt16BigEndian(aiff.AsSpan(20), 1);
            BinaryPrimitives.WriteInt32BigEndian(aiff.AsSpan(22), FRAMES);
            BinaryPrimitives.WriteInt16BigEndian(aiff.AsSpan(26), 16);
            new byte[] { 0x40, 0x0E, 0xAC, 0x44 }.CopyTo(aiff, 28);
            Write(38, "SSND", 8 + FRAMES * 2);

            File.WriteAllBytes(url.Path, aiff);
            return true;
        }
    }
}
