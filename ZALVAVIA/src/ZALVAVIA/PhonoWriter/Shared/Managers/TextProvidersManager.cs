using System;
using System.Collections.Generic;
using ZALVAVIA.PhonoWriter.Shared.Classes;

namespace ZALVAVIA.PhonoWriter.Shared.Managers
{
    /// <summary>
    /// Passes on what every text provider finds; the provider that raised text last is the one
    /// predictions go to.
    /// </summary>
    public class TextProvidersManager
    {
        private List<ITextProvider> _providers = new List<ITextProvider>();

        public event EventHandler PunctuationFound;
        public event EventHandler<SeparatorFoundArgs> SeparatorFound;
        public event EventHandler<TextFoundArgs> TextFound;

        /// <summary>
        /// The last registered provider until one raises text.
        /// </summary>
        public ITextProvider CurrentProvider { get; private set; }

        public void RegisterProvider(ITextProvider provider)
        {
            _providers.Add(provider);
            CurrentProvider = provider;

            provider.PunctuationFound += (sender, e) =>
            {
                CurrentProvider = provider;
                PunctuationFound?.Invoke(sender, e);
            };
            provider.SeparatorFound += (sender, e) =>
            {
                CurrentProvider = provider;
                SeparatorFound?.Invoke(sender, e);
            };
            provider.TextFound += (sender, e) =>
            {
                CurrentProvider = provider;
                TextFound?.Invoke(sender, e);
            };
        }

        public void BlockKeys(List<int> keys)
        {
            _providers.ForEach((p) => p.BlockKeys(keys));
        }

        public void UnblockKeys(List<int> keys)
        {
            _providers.ForEach((p) => p.UnblockKeys(keys));
        }
    }
}
