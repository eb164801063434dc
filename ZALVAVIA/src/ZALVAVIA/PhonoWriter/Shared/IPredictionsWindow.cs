/*
 * Window that lists prediction strings given to SetPredictions, moves the selection with
 * SelectNext and SelectPrevious, and reports selections as plain strings through
 * PredictionSelected and SelectionDidChange. Its four font properties share names with those in
 * IConfiguration, and SetTopmost and Shortcuts adjust how the window behaves.
 */
using System;
using System.Collections.Generic;

using ZALVAVIA.PhonoWriter.Shared.Windows;

namespace ZALVAVIA.PhonoWriter.Shared
{
    public interface IPredictionsWindow : IWindow
    {
        event EventHandler<string> PredictionSelected;
        event EventHandler<string> SelectionDidChange;

        string DefinitionsFont { get; set; }
        int DefinitionsFontSize { get; set; }

        string PredictionsFont { get; set; }
        int PredictionsFontSize { get; set; }

        string SelectedPrediction { get; }
        bool Shortcuts { get; set; }

        void Clear();
        void SelectNext();
        void SelectPrevious();
        void SetPredictions(List<string> predictions);
        void SetTopmost(bool topmost);
    }
}
