/*
 * Runs an ordered list of steps against one instrument plugin and turns their results into a
 * single sequence state. The constructor puts an auto-detection step first, which finds or
 * refreshes the plugin that later steps use. The protected step methods share instrumentPlugin and
 * instrumentData, so data must be read before the license checks that inspect it. Execute decides
 * for each step whether to run, skip or cancel it, from its Enabled flag, its ExecuteCondition,
 * earlier failures and a pending cancel. Each step state change reported by the collection updates
 * the sequence state and is forwarded through StateChanged.
 */
using System;

using GarreBex.BusinessLayer.License;
using GarreBex.BusinessLayer.ProjectTypes;
using GarreBex.BusinessLayer.Utility;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.Util;

namespace GarreBex.Main.Communication
{
    [Serializable]
    public abstract class StepSequence : IStepSequence
    {
        public event StateChangedEventHandler StateChanged;
        public event ProgressEventHandler Progress;

        protected StepCollection steps = new StepCollection();

        /// <summary>
        /// Turns false once any executed step ends in a state other than FinishedOK, including
        /// Cancelled or FinishedNotLicensed, and only Clear sets it back.
        /// </summary>
        protected bool executionSuccessful = true;
        protected bool cancelPending = false;

        private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        protected IInstrumentPlugin instrumentPlugin = null;
        protected IInstrumentPlugin defaultInstrumentPlugin = null;
        protected InstrumentData instrumentData = null;
        protected Step currentStep = null;
        protected StepState sequenceState = StepState.Clear;

        IStep autoDetectionStep = null;

        AutoDetectionOptions autoDetectionOptions;



        public StepSequence()
        {
            steps.StateChanged += new StateChangedEventHandler(steps_StateChanged);
            
            autoDetectionStep = new Step(getConnectedInstrument, Main.Properties.Res.DetectingInstrument);
            steps.Add(autoDetectionStep);
            autoDetectionOptions = AutoDetectionOptions.Instrument;
        }

        public void Execute()
        {
            // Resets every step, the success and cancel flags and the sequence state, so the same
            // sequence can be run again.
            Clear();

            if (autoDetectionOptions == AutoDetectionOptions.Instrument)
            {
                // With full auto-detection, the previous plugin is dropped so that the detection
                // step searches afresh.
                instrumentPlugin = null;
            }
            foreach (Step step in steps)
            {
                currentStep = step;

                if (step.Enabled == false)
                {
                    step.StepState = StepState.Skipped;
                    continue;
                }

                // After a cancel, steps that need a successful sequence are marked Cancelled
                // rather than Skipped. Always and SequenceFailed steps fall through to the normal
                // test below, so clean-up steps still run.
                if (cancelPending)
                {
                    switch (step.ExecuteCondition)
                    {
                        case ExecuteCondition.SequenceSuccessful:
                            step.StepState = StepState.Cancelled;
                            continue;
                        case ExecuteCondition.Always:
                        case ExecuteCondition.SequenceFailed:
                        default:
                            break;
                    }
                }

                // A step runs while everything so far has succeeded, whatever its condition; an
                // Always step runs in any case, and a SequenceFailed step also runs once something
                // has failed. Example: if detection fails, later SequenceSuccessful steps are
                // Skipped, while an Always closeConnection step still runs.
                if (executionSuccessful || step.ExecuteCondition == ExecuteCondition.Always || (executionSuccessful == false && step.ExecuteCondition == ExecuteCondition.SequenceFailed))
                {
                    step.Execute();
                    executionSuccessful &= step.StepState == StepState.FinishedOK;
                }
                else
                {
                    step.StepState = StepState.Skipped;
                }
            }
        }

        public void Clear()
        {
            foreach (IStep step in steps)
            {
                step.Clear();
            }
            // These are set after the step resets, because each step.Clear can raise StateChanged
            // and let updateSequenceState write InProgress.
            executionSuccessful = true;
            cancelPending = false;
            sequenceState = StepState.Clear;
        }

        public virtual void Cancel()
        {
            // Besides setting the flag that Execute reads, this also asks the plugin to stop its
            // current communication and tells the plugin manager to cancel any search.
            cancelPending = true;

            //cancel instrument command
            if (instrumentPlugin != null)
            {
                instrumentPlugin.CancelCommunication();
            }

            InstrumentPluginManager.CancelSearch();
        }

        /// <summary>
        /// Precondition: instrumentPlugin is non-null, normally set by the detection step; no null
        /// check is made.
        /// </summary>
        protected virtual StepState openSerialPort(IStep step)
        {
            return GetStepState(instrumentPlugin.OpenCommunication());
        }

        protected virtual StepState closeSerialPort(IStep step)
        {
            return GetStepState(instrumentPlugin.CloseCommunication());
        }

        protected virtual StepState closeConnection(IStep step)
        {
            System.Threading.Thread.Sleep(500);
            // With no plugin, the status stays Success, so this step can run under
            // ExecuteCondition.Always after a failed detection and still finish OK.
            PluginStatus pluginStatus = PluginStatus.Success;
            if (instrumentPlugin != null)
            {
                //exit most command mode.
                //Useful for cancel command.
                instrumentPlugin.EndCommand();
                instrumentPlugin.EndCommand();
                pluginStatus = instrumentPlugin.CloseCommunication();
            }
            return GetStepState(pluginStatus);
        }

        protected virtual StepState readInstrumentData(IStep step)
        {
            // instrumentData is passed by ref and may be replaced; the later license steps read
            // this field.
            PluginStatus pluginStatus = instrumentPlugin.ReadInstrumentData(ref instrumentData);

            // If the name in the data read differs from the plugin's name, the step fails whatever
            // the plugin status was; a null result falls back to the status mapping.
            if (instrumentData != null && MString.Equals(instrumentPlugin.Name, instrumentData.Name) == false)
            {
                System.Windows.Forms.MessageBox.Show(Main.Properties.Res.SelectCorrectInstrument, Main.Properties.Res.ErrorCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return StepState.FinishedFailed;
            }
            return GetStepState(pluginStatus);
        }

        protected virtual StepState isInstrumentReady(IStep step)
        {
            PluginStatus pluginStatus = instrumentPlugin.IsInstrumentReady();

            // Only NoAnswer gets a message; every other status goes through GetStepState after a
            // 50 ms pause.
            if (PluginStatus.NoAnswer == pluginStatus)
            {
                System.Windows.Forms.MessageBox.Show(Main.Properties.Res.InstrumentNotReady, Main.Properties.Res.ErrorCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return StepState.FinishedFailed;
            }
            
            System.Threading.Thread.Sleep(50);
            return GetStepState(pluginStatus);
        }

        protected virtual StepState checkInstrumentLicense(IStep step)
        {
            // Missing instrument data counts as unlicensed. The state is set on the step and
            // returned, and Cancel makes the remaining SequenceSuccessful steps end as Cancelled.
            if (instrumentData == null || LicenseValidator.IsInstrumentLicensed(instrumentData.Serial) == false)
            {
                step.StepState = StepState.FinishedNotLicensed;
                Cancel();
            }
            else
            {
                step.StepState = StepState.FinishedOK;
            }
            return step.StepState;
        }

        protected virtual StepState checkInstrumentAtLeastLiteLicense(IStep step)
        {
            // The lite license is only checked for plugins that restrict data download; any other
            // plugin passes.
            if (instrumentPlugin.RestrictedDataDownload == true)
            {
                if (instrumentData == null || LicenseValidator.IsInstrumentAtLeastLiteLicensed(instrumentData.Serial) == false)
                {
                    step.StepState = StepState.FinishedNotLicensed;
                    System.Windows.Forms.MessageBox.Show(Main.Properties.Res.RestrictedDataDownloadFormat(instrumentPlugin.Name), Main.Properties.Res.WarningCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    Cancel();
                }
                else
                {
                    step.StepState = StepState.FinishedOK;
                }
            }
            else
            {
                step.StepState = StepState.FinishedOK;
            }

            return step.StepState;
        }
       

        public StepCollection Steps
        {
            get { return steps; }
        }

        public bool CancelPending
        {
            get { return cancelPending; }
        }

        public IInstrumentPlugin InstrumentPlugin
        {
            get { return instrumentPlugin; }
            set { instrumentPlugin = value; }
        }

        public AutoDetectionOptions AutoDetectionOptions
        {
            get { return autoDetectionOptions; }
            set
            {
                // None disables the detection step, so Execute marks it Skipped; any other value
                // enables it.
                autoDetectionStep.Enabled = value != Communication.AutoDetectionOptions.None;
                autoDetectionOptions = value;
            }
        }

        public Step CurrentStep
        {
            get { return currentStep; }
        }

        public StepState SequenceState { get { return sequenceState; } }

        public IInstrumentPlugin DefaultInstrumentPlugin
        {
            get { return defaultInstrumentPlugin; }
            set { defaultInstrumentPlugin = value; }
        }

        protected void OnProgress(IStep step, int progressCount, int total, ThreeStateStatus status)
        {
            if (Progress != null)
                Progress(this, new ProgressEventArgs(step, progressCount, total, status));
        }

        protected void OnStateChanged(Step step)
        {
            if (StateChanged != null)
                StateChanged(this, new StateChangedEventArgs(step));
        }

        private StepState getConnectedInstrument(IStep step)
        {
            // Instrument searches for a connected plugin and passes in the default plugin. Any
            // other option only refreshes the settings of a plugin that is already assigned, and
            // with none assigned the step fails.
            if (AutoDetectionOptions == GarreBex.Main.Communication.AutoDetectionOptions.Instrument)
            {
                // search instrument
                instrumentPlugin = InstrumentPluginManager.GetConnectedInstrumentPlugin(defaultInstrumentPlugin);
            }
            else if (instrumentPlugin != null)
            {
                instrumentPlugin = InstrumentPluginManager.GetInstrumentSettings(instrumentPlugin);
            }

            // No instrument or settings
            if (instrumentPlugin == null)
                System.Windows.Forms.MessageBox.Show(Main.Properties.Res.SelectCorrectInstrument, Main.Properties.Res.ErrorCaption, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);

            return instrumentPlugin != null ? StepState.FinishedOK : StepState.FinishedFailed;
        }

        void steps_StateChanged(object sender, StateChangedEventArgs args)
        {
            // The sequence state is updated before listeners hear of the change, so a handler
            // reading SequenceState sees the new value.
            updateSequenceState(args.Step);
            OnStateChanged(args.Step);
        }

        void updateSequenceState(Step step)
        {

            // Any step other than the last keeps the sequence InProgress; a step not in the
            // collection gives IndexOf -1 and lands here too.
            if (steps.IndexOf(step) != steps.Count - 1)
            {
                sequenceState = StepState.InProgress;
                return;
            }

            switch (step.StepState)
            {
                case StepState.Clear:
                    sequenceState = StepState.Clear;
                    break;
                case StepState.InProgress:
                    sequenceState = StepState.InProgress;
                    break;
                case StepState.Cancelled:
                    sequenceState = StepState.Cancelled;
                    break;
                // When the last step finishes, this runs inside its Execute, before the loop folds
                // that result into executionSuccessful, so the flag reflects only earlier steps.
                // FinishedNotLicensed and Skipped also take this path.
                case StepState.FinishedFailed:
                default:
                    sequenceState = executionSuccessful ? StepState.FinishedOK : StepState.FinishedFailed;
                    break;
            }
        }

        public static StepState GetStepState(PluginStatus pluginStatus)
        {
            // Only Success and Cancelled map to their own states; every other status, including
            // values not listed, is a failure.
            switch (pluginStatus)
            {
                case PluginStatus.UnknownError:
                case PluginStatus.CommunicationError:
                    return StepState.FinishedFailed;
                case PluginStatus.Cancelled:
                    return StepState.Cancelled;
                case PluginStatus.Success:
                    return StepState.FinishedOK;
                case PluginStatus.NoAnswer:
                    return StepState.FinishedFailed;
                default:
                    return StepState.FinishedFailed;

            }
        }

        public static StepState GetStepState(bool success)
        {
            return success ? StepState.FinishedOK : StepState.FinishedFailed;
        }
        




    }
}
