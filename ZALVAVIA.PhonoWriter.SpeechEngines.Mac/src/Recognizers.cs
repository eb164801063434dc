using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Foundation;
using ZALVAVIA.PhonoWriter.SpeechEngines;

namespace ZALVAVIA.PhonoWriter.SpeechEngines.Mac
{
    public class RecognizersManager : IDisposable
    {
        private Dictionary<string, Recognizer> _recognizers;

        public RecognizersManager()
        {
            _recognizers = new Dictionary<string, Recognizer>();
        }

        private void CreateRecognizer(string lang)
        {
            _recognizers.Add(lang, new Recognizer(lang));
        }

        public void Dispose()
        {
            foreach (var r in _recognizers.Values)
            {
                r.Dispose();
            }
        }

        public Recognizer GetRecognizer(string lang)
        {
            return _recognizers[lang];
        }

        public Boolean HasRecognizer(string lang)
        {
            return _recognizers.ContainsKey(lang);
        }

        public void Initialize()
        {
            CreateRecognizer("fr");
        }
    }

    public class Recognizer : IDisposable
    {
        /** Nombre de décodeurs à disposition */
        private const int DECODERS = 5;
        private Pocketsphinx.Config _config;
        private List<DecoderWrapper> _decodersPool;

        public Recognizer(string lang)
        {
            string path = System.IO.Path.Combine(NSBundle.MainBundle.ResourcePath, "Models", lang);

            /** Configure pocketsphinx */
            _config = Pocketsphinx.Decoder.DefaultConfig();
            _config.SetString("-hmm", System.IO.Path.Combine(path, lang));
            _config.SetString("-mdef", System.IO.Path.Combine(path, lang, "mdef"));
            _config.SetString("-lm", System.IO.Path.Combine(path, lang + ".bin"));
            _config.SetString("-dict", System.IO.Path.Combine(path, lang + ".dict"));
            _config.SetFloat("-samprate", 44100.0);
            _config.SetInt("-ds", 4096);
            _config.SetInt("-maxhmmpf", 50000);
            _config.SetBoolean("-verbose", false);
            _config.SetInt("-debug", 0);

            /** Créer la piscine de décodeurs */
            _decodersPool = new List<DecoderWrapper>();
            for (var i = 0; i < DECODERS; i++)
            {
                _decodersPool.Add(new DecoderWrapper(_config));
            }
        }

        public void Dispose()
        {
            for (var i = 0; i < DECODERS; i++)
            {
                _decodersPool[i].Dispose();
            }
        }

        /// <summary>
        /// Obtenir les différents hypothèses du son
        /// </summary>
        /// <param name="data">Stream audio</param>
        /// <param name="text">Texte attendu, utilisé pour améliorer les performances du décodeur</param>
        public List<Result> Process(byte[] data, string text)
        {
            /** Switcher les bytes liés à l'endianness */
            byte[] dataSwapped = new byte[data.Length];
            for (int i = 0; i < data.Length - 1; i += 2)
            {
                dataSwapped[i] = data[i + 1];
                dataSwapped[i + 1] = data[i];
            }

            /** Enrober le son */
            byte[] payload = new byte[20000 + dataSwapped.Length + 2000];
            dataSwapped.CopyTo(payload, 10000);

            /** Chercher un décodeur libre et transcrire l'objet audio */
            for (var i = 0; i < 2; i++)
            {
                foreach (var d in _decodersPool)
                {
                    // Decode gives null while the decoder is busy.
                    var results = d.Decode(payload, text);
                    if (results != null)
                    {
                        return results;
                    }
                }
            }
            
            /** All decoders are busy */
            return new List<Result>();
        }
    }

    public class DecoderWrapper : IDisposable
    {
        private Boolean _ready;
        private Pocketsphinx.Decoder _decoder;

        public DecoderWrapper(Pocketsphinx.Config config)
        {
            _ready = true;
            _decoder = new Pocketsphinx.Decoder(config);
        }

        public Boolean Ready {
            get {
                return _ready;
            }
        }

        private String Clean(String text)
        {
            return text.Replace("' ", "'");
        }

        public List<Result> Decode(byte[] data, string text)
        {
            lock (_decoder)
            {
                if (!_ready) return null;
                _ready = false;
            }

            var results = new List<Result>();
            try
            {
                Console.WriteLine("DecoderWrapper : started for '{0}' (data is {1} long)", text, data.Length);

                /** Traiter le son */
                _decoder.StartUtt();
                _decoder.ProcessRaw(data, data.Length, false, true);
                _decoder.EndUtt();

                Console.WriteLine("HYP = '{0}'", _decoder.Hyp()?.Hypstr);

                var r = new Result();

                /** Ajouter l'hypothèse finale */
                if (_decoder.Hyp() != null)
                {
                    r.text = Clean(_decoder.Hyp().Hypstr);
                    r.value = 1.0f;
                    results.Add(r);
                }

                /** Ajouter les N-Best */
                var i = 0;
                if (_decoder.Nbest() != null && _decoder.Nbest().GetEnumerator() != null)
                {
                    foreach (Pocketsphinx.NBest best in _decoder.Nbest())
                    {
                        /** Déjà existant */
                        if (results.Count(x => x.text == Clean(best.Hypstr)) > 0) continue;

                        r = new Result();
                        r.text = Clean(best.Hypstr);
                        r.value = best.Score;
                        results.Add(r);

                        Console.WriteLine("Best : {0} ({1})", best.Hypstr, best.Score);

                        /** Just a few of them */
                        if (i == 40) break;
                        i++;
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("DecoderWrapper : failed for '{0}' ({1})", text, e.Message);
                results.Clear();
            }
            finally
            {
                _ready = true;
            }
            
            /** Sort results by value */
            results = results.OrderByDescending(o => o.value).ToList();

            return results;
        }

        public void Dispose()
        {
            _decoder.Dispose();
        }
    }
}
