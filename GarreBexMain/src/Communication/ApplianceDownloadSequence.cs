/*
 * Downloads appliance records from an instrument into the browser data set as a chain of steps
 * registered in the constructor, running from opening the serial port to closing the connection.
 * The measurement download runs on the step's own thread. A separate storing thread empties a
 * queue that the plugin's DataItemRead handler fills, so storing overlaps reading. The storer is
 * created in storeInstrumentData, and wantSaveDuplicates and readMeasurements both use it, so
 * those steps rely on that step having run first.
 */
using System;
using System.Collections.Generic;
using GarreBex.InstrumentPlugins;
using GarreBex.Main.Communication;
using GarreBex.BusinessLayer;
using System.Collections;
using System.Windows.Forms;
using GarreBex.BusinessLayer.DataSetTableAdapters;
using System.Globalization;
using System.Threading;
using GarreBex.BusinessLayer.License;

namespace GarreBex.Main.Communication
{
    public class ApplianceDownloadSequence : StepSequence
    {
        private InstrumentPlugins.Appliances appliances;
        private ApplianceDataStorer applianceDataStorer;
        private BrowserDataSet browserDataSet;
        /// <summary>
        /// Shared by the event handler, which adds items, and the storing thread, which takes them;
        /// enqueue and dequeue both lock on the queue itself.
        /// </summary>
        private Queue<Appliance> applianceQueue = new Queue<Appliance>();
        private bool storeDuplicates;
        /// <summary>
        /// Set only after ReadAppliances returns; store() keeps looping until this is true and the
        /// queue is empty.
        /// </summary>
        private bool downloadingFinished;
        /// <summary>
        /// The storing step has no work delegate of its own; store() sets its state, item count and
        /// progress from the storing thread.
        /// </summary>
        private Step dataStoringStep;
        private InstrumentData adapterData;
        private NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

        public ApplianceDownloadSequence(BrowserDataSet browserDataSet)
        {
            this.browserDataSet = browserDataSet;

            steps.Add(openSerialPort, Properties.Res.OpeningSerialPort);
            steps.Add(isInstrumentReady, StepActionType.BackgroundAction);
            steps.Add(readInstrumentData, Properties.Res.ReadingInstrumentData);
            addLiteLicenseCheckStep();
            steps.Add(storeInstrumentData, Properties.Res.StoringInstrumentData);
            addCheckDuplicatesStep();
            steps.Add(readMeasurements, Properties.Res.ReadingMeasurements, StepActionType.MultiItemAction);
            steps.Add((DoWorkDelegate)null, Properties.Res.StoringMeasurements, StepActionType.MultiItemAction);
            dataStoringStep = steps[-1] as Step;
            steps.Add(closeConnection, Properties.Res.ClosingConnection);
            // Closing has ExecuteCondition.Always so the connection is closed regardless of the
            // sequence state.
            steps[-1].ExecuteCondition = ExecuteCondition.Always;
        }

        private void addLiteLicenseCheckStep()
        {
            steps.Add(checkInstrumentAtLeastLiteLicense, StepActionType.BackgroundAction);
        }

        public override void Cancel()
        {
            base.Cancel();
            // The storer is null until storeInstrumentData has run, so an earlier cancel only
            // reaches the base sequence.
            if (applianceDataStorer != null)
            {
                applianceDataStorer.CancelStoring();
            }
        }

        private void addCheckDuplicatesStep()
        {
            steps.Add(wantSaveDuplicates, StepActionType.BackgroundAction);
        }

        protected override StepState readInstrumentData(IStep step)
        {
            StepState ret = base.readInstrumentData(step);
            // Adapter data is read only when the base read succeeded and the plugin supports it;
            // its status then becomes the step result.
            if (ret == StepState.FinishedOK && instrumentPlugin.IsReadAdapterData)
            {
                PluginStatus pluginStatus = instrumentPlugin.ReadAdapterData(out adapterData);
                ret = GetStepState(pluginStatus);
            }

            return ret;
        }


        private StepState readMeasurements(IStep step)
        {
            logger.Trace("Data download started.");

            // detach event handler, if attached previously
            instrumentPlugin.DataItemRead -= new InstrumentPlugins.Interfaces.DataItemEventHandler(instrumentPlugin_ApplianceRead);
            // attach event handler
            instrumentPlugin.DataItemRead += new InstrumentPlugins.Interfaces.DataItemEventHandler(instrumentPlugin_ApplianceRead);

            applianceDataStorer.InstrumentPlugin = instrumentPlugin;
            // Reset so a repeated execution starts with an empty queue and a storing loop that
            // waits for new items.
            applianceQueue.Clear();
            downloadingFinished = false;
            // Stays 0 unless ReadApplianceCount sets it; that number becomes the item count of
            // both the reading and the storing step.
            int applianceCount = 0;

            // first try to read count of appliances
            instrumentPlugin.ReadApplianceCount(ref applianceCount);

            // start storing immediately after receiving 
            Thread storingThread = new Thread(() => store(applianceCount));
            // The storing thread takes the caller's UI culture so the resource texts it shows,
            // such as the duplicate warning, use the same language.
            storingThread.CurrentUICulture = System.Globalization.CultureInfo.CurrentUICulture;
            storingThread.Start();

            // Set the count of all the appliances to show the proper progress
            CurrentStep.ItemCount = applianceCount;
            CurrentStep.AddExecutionTime();

            // start downloading appliances from instrument (this thread will be blocked until finish)
            appliances = new InstrumentPlugins.Appliances();
            PluginStatus pluginStatus = instrumentPlugin.ReadAppliances(appliances);
            // Written only after ReadAppliances returns, which lets store() end once it has
            // drained what remains in the queue.
            downloadingFinished = true;
            step.StepState = GetStepState(pluginStatus);

            // wait until storing finishes
            storingThread.Join();

            LicenseValidator.IsInstrumentLicensed(instrumentData.Serial);
            logger.Trace("Data download finished.");

            // This is the reading status only; the storing step gets its own state in store().
            return step.StepState;
        }

        /// <summary>
        /// Reports read progress, then queues one item per read. When an item is not meant for
        /// storing, a blank Appliance with PrepareForStore false is queued so store() still counts
        /// it.
        /// </summary>
        private void instrumentPlugin_ApplianceRead(object o, InstrumentPlugins.DataItemEventArgs args)
        {
            OnProgress(CurrentStep, args.DataItemNumber, args.DataItemCount, Common.GetThreeStateStatus(args.Success));

            if (args.PrepareForStore)
            {
                lock (applianceQueue)
                {
                    // The "as" cast yields null for a data item that is not an Appliance; store()
                    // counts such an entry as a Failure.
                    applianceQueue.Enqueue(args.DataItem as Appliance);
                }
            }
            else
            {
                Appliance a = new Appliance();
                a.PrepareForStore = false;
                lock (applianceQueue)
                {
                    applianceQueue.Enqueue(a);
                }
            }

            CurrentStep.AddExecutionTime();
        }

        private StepState storeInstrumentData(IStep step)
        {
            // The &= keeps every store call running after an earlier one fails, while any single
            // false still makes the step fail.
            bool success = true;
            applianceDataStorer = new ApplianceDataStorer(browserDataSet);
            applianceDataStorer.InstrumentPlugin = instrumentPlugin;


            // store translations first
            success &= applianceDataStorer.StoreTranslations();

            // then the instrument data itself
            success &= applianceDataStorer.StoreInstrumentData(instrumentData);

            // Adapter data exists only if readInstrumentData read it successfully.
            if (instrumentPlugin.IsReadAdapterData && adapterData != null)
            {
                success &= applianceDataStorer.StoreAdapterData(adapterData);
            }

            return GetStepState(success);
        }

        private StepState wantSaveDuplicates(IStep step)
        {
            // The question is asked only when the plugin reports the "UniqueCode" property;
            // otherwise duplicates are always stored.
            if (applianceDataStorer.InstrumentPlugin.SupportedAdditionalProperties.Contains("UniqueCode"))
            {
                // we need this option only for instruments where we can check duplicates
                DialogResult duplicateResult = MessageBox.Show(Properties.Res.WantToSaveDuplicates, Properties.Res.QuestionCaption, MessageBoxButtons.YesNo);
                storeDuplicates = duplicateResult == DialogResult.Yes;
                return StepState.FinishedOK;
            }
            else
            {
                storeDuplicates = true;
                return StepState.FinishedOK;
            }
        }

        private void store(int count)
        {
            int index = 0;
            int skipCount = 0;
            bool success = true;

            dataStoringStep.StepState = StepState.InProgress;
            dataStoringStep.ItemCount = count;
            dataStoringStep.AddExecutionTime();

            // Cancelling breaks out of the loop and leaves any remaining items in the queue.
            while (!downloadingFinished || applianceQueue.Count > 0)
            {
                if (cancelPending)
                {
                    break;
                }

                // Polls every 100 ms while the download is still running and nothing is queued.
                while (!downloadingFinished && applianceQueue.Count == 0)
                {
                    // sleep some time before re-testing conditions
                    Thread.Sleep(100);
                    continue;
                }

                Appliance a = null;

                lock (applianceQueue)
                {
                    if (applianceQueue.Count == 0)
                    {
                        // The queue can be empty here if downloading finished meanwhile; continue
                        // goes back to the outer condition, which then ends the loop.
                        continue;
                    }

                    a = applianceQueue.Dequeue();
                }

                ThreeStateStatus status = ThreeStateStatus.Failure;

                if (a != null)
                {
                    if (!a.PrepareForStore)
                    {
                        // report only count, is enough for the non-persistent instrument
                        // items are stored directly in the measuring
                        status = ThreeStateStatus.Success;
                    }
                    else
                    {
                        status = applianceDataStorer.StoreAppliance(a, storeDuplicates);
                    }
                }

                // Skip counts as neither success nor failure. For example, 10 items with 2 skips
                // and no failures give FinishedOK and a warning reporting 2.
                if (status == ThreeStateStatus.Skip)
                {
                    skipCount++;
                }

                OnProgress(dataStoringStep, ++index, count, status);
                // A single Failure makes the whole storing step FinishedFailed.
                success = success && !(status == ThreeStateStatus.Failure);
                dataStoringStep.AddExecutionTime();
            }

            dataStoringStep.StepState = success ? StepState.FinishedOK : StepState.FinishedFailed;
            
            if (skipCount > 0)
            {
                // only operator's attention
                MessageBox.Show(Properties.Res.DuplicateAppliancesWarningFormat(skipCount), Properties.Res.InfoCaption, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }
}
