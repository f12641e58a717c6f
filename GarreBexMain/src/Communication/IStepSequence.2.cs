using System;

using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.Main.ConnectionManager;

namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Raised with a step's item progress.
    /// </summary>
    public delegate void ProgressEventHandler(object sender, ProgressEventArgs args);

    /// <summary>
    /// A cancellable, ordered run of instrument steps that reports state and progress.
    /// </summary>
    public interface IStepSequence
    {
        event StateChangedEventHandler StateChanged;
        event ProgressEventHandler Progress;

        void Execute();
        void Clear();
        void Cancel();


        /// <summary>
        /// Gets the status of the current sequence
        /// </summary>
        StepState SequenceState { get; }

        /// <summary>
        /// Passed to the plugin search when detection is set to Instrument.
        /// </summary>
        IInstrumentPlugin DefaultInstrumentPlugin { get; set; }

        /// <summary>
        /// Gets the steps for the current sequence
        /// </summary>
        StepCollection Steps { get; }

        /// <summary>
        /// True from Cancel until the next Clear or Execute.
        /// </summary>
        bool CancelPending { get; }

        /// <summary>
        /// Gets or sets how the communication port will be negotiated
        /// </summary>
        AutoDetectionOptions AutoDetectionOptions { get; set; } 

        /// <summary>
        /// Replaced on every Execute when AutoDetectionOptions is Instrument.
        /// </summary>
        IInstrumentPlugin InstrumentPlugin { get; set; }

        /// <summary>
        /// Gets currently executing step
        /// </summary>
        Step CurrentStep { get; }
    }
}
