/*
 * Uploads a collection of appliance rows to an instrument as a step sequence, with two threads
 * that share a queue. The constructor lists the steps in order. `readMeasurements` starts a sender
 * thread running `send`, then fills `applianceQueue` with the rows and raises `readingFinished`
 * when done. `send` drains the queue under a lock, passes each compatible appliance to the plugin
 * through `sendAppliance`, and reports progress on a step that has no delegate of its own.
 * `readMeasurements` waits for the sender to finish before its step completes, so the closing step
 * always runs after all sending has stopped.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using GarreBex.BusinessLayer;
using System.Globalization;
using GarreBex.Main.Communication;
using GarreBex.Main.Properties;
using GarreBex.InstrumentPlugins;

namespace GarreBex.Main.Communication
{
	/// <summary>
	/// <see cref="StepSequence"/> for uploading appliances to instrument.
	/// </summary>
	public class ApplianceUploadSequence: StepSequence
	{
		private ApplianceRowCollection applianceRows;
		/// <summary>
		/// Shared by the reading step and the sender thread; every Enqueue and Dequeue happens
		/// inside lock(applianceQueue).
		/// </summary>
		private Queue<BrowserDataSet.AppliancesRow> applianceQueue = new Queue<BrowserDataSet.AppliancesRow>();
		/// <summary>
		/// This placeholder step has no work delegate; `send` sets its state, item count and
		/// progress from the sender thread.
		/// </summary>
		private Step dataSendingStep;
		/// <summary>
		/// Set to true by `readMeasurements` after the last row is queued; the sender then exits
		/// once the queue is empty.
		/// </summary>
		private bool readingFinished = false;
		private bool cutTextCkeckBoxChecked =false;

		/// <summary>
		/// Constructs new instance of <see cref="ApplianceUploadSequence"/> 
		/// </summary>
		/// <param name="applianceRows">Parameter which contains appliance information.</param>
		public ApplianceUploadSequence(ApplianceRowCollection applianceRows)
		{
			this.applianceRows = applianceRows;

			steps.Add(new DoWorkDelegate(openSerialPort), Res.OpeningSerialPort);
			steps.Add(new DoWorkDelegate(isInstrumentReady), StepActionType.BackgroundAction);
			steps.Add(new DoWorkDelegate(readInstrumentData), Res.ReadingInstrumentData);
			addLicenseCheckStep();
			steps.Add(new DoWorkDelegate(readMeasurements), Res.ReadingMeasurements, StepActionType.MultiItemAction);
			// The null delegate means the sequence runs no work of its own here; this entry only
			// shows the sending progress.
			steps.Add(null, Res.SendingMeasurements, StepActionType.MultiItemAction);
			dataSendingStep = steps[-1] as Step;
			steps.Add(new DoWorkDelegate(closeConnection), Res.ClosingConnection);
			
			steps[-1].ExecuteCondition = ExecuteCondition.Always;
		}

		/// <summary>
		/// Calls to this method are compiled only when RELEASE, CA or MIVATOR is defined; in other
		/// builds the sequence has no license check step.
		/// </summary>
		[Conditional("RELEASE"), Conditional("CA"), Conditional("MIVATOR")]
		private void addLicenseCheckStep()
		{
			steps.Add(new DoWorkDelegate(checkInstrumentLicense), StepActionType.BackgroundAction);
		}

		/// <summary>
		/// Sends queued appliances to instrument.
		/// </summary>
		/// <param name="count">Number of appliances to send.</param>
		private void send(int count)
		{
			int progress = 0;
			int incompatibleCount = 0;
			bool success = true;
			dataSendingStep.StepState = StepState.InProgress;
			dataSendingStep.ItemCount = count;
			dataSendingStep.AddExecutionTime();
			// If the plugin rejects the count, the result is marked failed, but the appliances are
			// still sent.
			PluginStatus status = instrumentPlugin.SendApplianceCount(count);
			if (status != PluginStatus.Success) success = false;
			while (true)
			{
				if (cancelPending) break;
				while (!readingFinished && applianceQueue.Count == 0) Thread.Sleep(100);
				BrowserDataSet.AppliancesRow appliancesRow;
				lock (applianceQueue)
				{
					if (applianceQueue.Count == 0)
					{
						// The queue is empty and reading is done, so every queued row has been
						// handled; with reading still running, the loop waits again.
						if (readingFinished) break;
						continue;
					}
					appliancesRow = applianceQueue.Dequeue();
				}
				ThreeStateStatus sendStatus = ThreeStateStatus.Failure;
				// Rows whose PATS type is "MULTI", and rows whose upload plugins don't include
				// this plugin, are skipped and counted as incompatible rather than failed.
				bool isMulti = !appliancesRow.PATSRow.IsTypeNull() && appliancesRow.PATSRow.Type.Equals("MULTI");
				if (!appliancesRow.UploadPlugins.Contains(InstrumentPlugin) || isMulti)
				{
					sendStatus = ThreeStateStatus.Skip;
				}
				else if (appliancesRow.GetAppliance() != null)
				{
					status = sendAppliance(appliancesRow.GetAppliance());
					// Lack of memory on the instrument cancels the whole sequence and stops
					// sending at once.
					if (status == PluginStatus.NotEnoughMemory)
					{
						Cancel();
						success = false;
						dataSendingStep.StepState = StepState.FinishedFailed;
						MessageBox.Show(Res.NotEnoughMemory, Res.InfoCaption, MessageBoxButtons.OK);
						break;
					}
					sendStatus = Common.GetThreeStateStatus(status == PluginStatus.Success);
				}
				if (sendStatus == ThreeStateStatus.Skip) incompatibleCount++;
				OnProgress(dataSendingStep, ++progress, count, sendStatus);
				success = success && (sendStatus != ThreeStateStatus.Failure);	// suppose no failure
				dataSendingStep.AddExecutionTime();
			}
			dataSendingStep.StepState = success ? StepState.FinishedOK : StepState.FinishedFailed;
			if (incompatibleCount != 0)
			{
				MessageBox.Show(Res.IncompatibleInstrumentWarningFormat(incompatibleCount),  Res.InfoCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
			// The warning about cut texts is suppressed while CutTextCkeckBoxChecked is true; the
			// plugin flag is reset so the next upload starts clear.
			if (!cutTextCkeckBoxChecked && instrumentPlugin.IsTextAreBeingCut)
			{
				MessageBox.Show(Res.TextAreBeingCutted, Res.InfoCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				instrumentPlugin.IsTextAreBeingCut = false;
			}
		}
		/// <summary>
		/// Resends only while the plugin answers NoAction; any other status, Success included, is
		/// returned at once. Three NoAction answers in a row give retryCounter 3 and a Failure
		/// result.
		/// </summary>
		private PluginStatus sendAppliance(Appliance appliance)
		{
			// how many times will be appliance sent in case of instrument takes no action
			int applianceSendingRetryCount = 3;
			int retryCounter = 0;
			PluginStatus status;
			do
			{
				status = instrumentPlugin.SendAppliance(appliance);
				if (status == PluginStatus.NoAction)
				{
					retryCounter++;
				}
				else
				{
					return status;
				}
			}
			while (status != PluginStatus.Success && retryCounter < applianceSendingRetryCount);
			return PluginStatus.Failure;		//something weng wrong
		}

		private StepState readMeasurements(IStep step)
		{
			readingFinished = false;
			// The sender thread starts before any rows are queued and consumes them while this
			// loop is still adding more.
			Thread sendThread = new Thread((ThreadStart)delegate
			{
				send(applianceRows.Count);
			});
			// The sender thread takes the caller's UI culture, so the Res strings in its message
			// boxes are localized the same way.
			sendThread.CurrentUICulture = CultureInfo.CurrentUICulture;
			sendThread.Start();
			StepState status = StepState.FinishedOK;
			applianceQueue.Clear();
			CurrentStep.ItemCount = applianceRows.Count;
			CurrentStep.AddExecutionTime();

			foreach (BrowserDataSet.AppliancesRow row in applianceRows)
			{
				if (cancelPending)
				{
					status = StepState.FinishedFailed;
					break;
				}
				lock (applianceQueue)
				{
					applianceQueue.Enqueue(row);
				}
				// IndexOf gives the 1-based position; for example, the third row of ten reports 3
				// of 10.
				OnProgress(step, applianceRows.IndexOf(row) + 1, applianceRows.Count, ThreeStateStatus.Success);
				CurrentStep.AddExecutionTime();
			}
			readingFinished = true;
			step.StepState = status;

			// Waiting here keeps the step from completing while appliances are still being sent.
			sendThread.Join();
			return step.StepState;
		}

		public bool CutTextCkeckBoxChecked
		{
			get { return cutTextCkeckBoxChecked; }
			set { cutTextCkeckBoxChecked = value; }
		}
	}
}
