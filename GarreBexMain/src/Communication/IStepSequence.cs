using System;
using GarreBex.InstrumentPlugins.Interfaces;

namespace GarreBex.Main.Communication
{
    /// <summary>
    /// Interface to support list sequence. Sequence is valid only if it has a plugin assigned
    /// </summary>
    public interface IStepSequence
    {
        /// <summary>
        /// Event to notify about the progress. 
        /// Event is raised only once after adding a Step to the Steps property or after changing a step's state.
        /// For continous progress bar, use IStep.StateChanged event and RemainingTime property to estimate.
        /// </summary>
        event ProgressEventHandler Progress;

        /// <summary>
        /// Instrument plugin for accessing an instrument
        /// </summary>
        IInstrumentPlugin InstrumentPlugin
        { get; set; }

        /// <summary>
        /// Steps to execute - enables adding steps to the sequence
        /// </summary>
        StepCollection Steps 
        { get; }

        /// <summary>
        /// Options for automatic detection of the instrument.
        /// </summary>
        AutoDetectionOptions AutoDetectionOptions
        { get; set; }

        /// <summary>
        /// Default instrument plugin to use in automatic detection.
        /// </summary>
        IInstrumentPlugin DefaultInstrumentPlugin
        { get; set; }

        /// <summary>
        /// State of current sequence.
        /// </summary>
        StepState SequenceState
        { get; }

        /// <summary>
        /// Event raised when the specific sequence state is changed.
        /// Conditional steps can be added to the sequence during the event handling.
        /// Allows dynamic creation of steps based on any change of state in sequnece or any step within.
        /// </summary>
        event StateChangedEventHandler StateChanged;

        /// <summary>
        /// Executes the sequence.
        /// </summary>
        void Execute();

        /// <summary>
        /// Cancels the sequence - must be called from another thread, otherwise there would be no effect (operation would finish)
        /// </summary>
        void Cancel();

        /// <summary>
        /// Reinitializes the sequence.
        /// </summary>
        void Clear();
    }
}
