/*
 * Downloads one data list from an instrument and stores its items in a new data set, as a step
 * sequence with two threads that share a queue. The steps open the port, check readiness, read
 * instrument data and a lite license, and read the item count. `readList` then subscribes to the
 * plugin's DataItemRead event and starts a storing thread. While `ReadDataList` runs, the event
 * handler enqueues each item, and `storeList` dequeues the items and writes them as rows.
 * `readList` sets `downloadingFinished` and waits for the storing thread, so all queued items are
 * stored before the closing steps run.
 */
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using GarreBex.Main.Communication;
using GarreBex.Main.Properties;
using GarreBex.BusinessLayer;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using System.Globalization;

namespace GarreBex.Main.Communication
{
	/// <summary>
	/// <see cref="StepSequence"/> for downloading list from instrument.
	/// </summary>
	public class DataListDownloadSequence: StepSequence
	{
		
		private DataList dataList;
		private Step storingListStep;
		/// <summary>
		/// Stays -1 until `readCount` fills it through the out parameter; it is used as the
		/// expected total in progress reports.
		/// </summary>
		private int itemCount = -1;
		/// <summary>
		/// Filled by the event handler and drained by the storing thread, both under
		/// lock(itemQueue).
		/// </summary>
		private Queue<DataListItem> itemQueue = new Queue<DataListItem>();
		private bool downloadingFinished = false;
		
		/// <summary>
		/// Constructs new instance of <see cref="DataListDownloadSequence"/> 
		/// </summary>
		/// <param name="dataList">Destination dataList object to read list into.</param>
		public DataListDownloadSequence(DataList dataList)
		{
			this.dataList = dataList;

			steps.Add(new DoWorkDelegate(openSerialPort), Res.OpeningSerialPort);
			steps.Add(new DoWorkDelegate(isInstrumentReady), StepActionType.BackgroundAction);
			steps.Add(new DoWorkDelegate(readInstrumentData), Res.ReadingInstrumentData);
			// Unlike the other sequences, this license check is added in every build, since the
			// method has no Conditional attribute.
			addLiteLicenseCheckStep();
			steps.Add(new DoWorkDelegate(readCount), StepActionType.BackgroundAction);
			steps.Add(new DoWorkDelegate(readList), Res.ReadingList, StepActionType.MultiItemAction);
			steps.Add(null, Res.StoringList, StepActionType.MultiItemAction);
			storingListStep = steps[-1] as Step;
			steps.Add(new DoWorkDelegate(closeConnection), StepActionType.BackgroundAction);
			// The transfer is ended explicitly only when the sequence failed; `closeSerialPort`
			// runs in every case.
			steps[-1].ExecuteCondition = ExecuteCondition.SequenceFailed;
			steps.Add(new DoWorkDelegate(closeSerialPort), Res.ClosingConnection);
			steps[-1].ExecuteCondition = ExecuteCondition.Always;

		}

		private void addLiteLicenseCheckStep()
		{
			steps.Add(new DoWorkDelegate(checkInstrumentAtLeastLiteLicense), StepActionType.BackgroundAction);
		}

		/// <summary>
		/// Step for reading count (size) of instrument dataList.
		/// </summary>
		/// <param name="step">Current step.</param>
		/// <returns>Step result state.</returns>
		private StepState readCount(IStep step)
		{
			return GetStepState(instrumentPlugin.ReadDataListCount(dataList.DataListType, out itemCount));
		}
		
		/// <summary>
		/// Step for reading dataList items from instrument.
		/// </summary>
		/// <param name="step">Current step.</param>
		/// <returns>Step result state.</returns>
		private StepState readList(IStep step)
		{
			// Removing the handler before adding it keeps it attached once, even when the step
			// runs again on the same plugin.
			instrumentPlugin.DataItemRead -= new DataItemEventHandler(instrumentPlugin_ItemRead);
			instrumentPlugin.DataItemRead += new DataItemEventHandler(instrumentPlugin_ItemRead);
			itemQueue.Clear();
			downloadingFinished = false;
			Thread storingThread = new Thread((ThreadStart)delegate
			{
				storeList(itemCount);
			});
			storingThread.CurrentUICulture = CultureInfo.CurrentUICulture;
			storingThread.Start();
			CurrentStep.ItemCount = itemCount;
			CurrentStep.AddExecutionTime();
			// Blocks until the plugin has read the whole list; items come in through
			// `instrumentPlugin_ItemRead` while it runs.
			PluginStatus status = instrumentPlugin.ReadDataList(dataList);
			downloadingFinished = true;
			step.StepState = GetStepState(status);
			// The step state is set before the join, but the step returns only after every queued
			// item has been stored.
			storingThread.Join();
			return step.StepState;
		}

		private void storeList(int itemCount)
		{
			bool success = true;
			int count = 0;
			int duplicates = 0;
			storingListStep.StepState = StepState.InProgress;
			storingListStep.ItemCount = itemCount;
			
			storingListStep.AddExecutionTime();
			// Each download creates a fresh data set named after the list type, with a single
			// group that owns all the rows.
			DataListsDataSet ds = DataListsDataSet.Create(dataList.DataListType.Name, InstrumentPlugin);
			DataListsDataSet.DataListGroupsRow dataListGroup = ds.AddDataListGroup(Res.Group, InstrumentPlugin);
			// The loop also continues after the download ends, so items still in the queue are
			// stored.
			while (!downloadingFinished || itemQueue.Count > 0)
			{
				if (cancelPending) break;
				while (!downloadingFinished && itemQueue.Count == 0) Thread.Sleep(100);
				DataListsDataSet.DataListItemsRow row;
				DataListItem dataListItem;
				lock (itemQueue)
				{
					// `continue` goes back to the loop test, which ends the loop once downloading
					// is finished and the queue is empty.
					if (itemQueue.Count == 0) continue;
					dataListItem = itemQueue.Dequeue();
				}
				ThreeStateStatus status = ThreeStateStatus.Failure;
				// The handler's `as` cast gives null for items that are not DataListItem; these
				// are counted as duplicates and skipped, not stored.
				if (dataListItem != null)
				{
					row = ds.DataListItems.NewDataListItemsRow();
					row.DataListGroupsRow = dataListGroup;
					row.Value = dataListItem.Value;
					row.Name = dataListItem.Name;
					ds.DataListItems.AddDataListItemsRow(row);
					// Each row is saved on its own, so one failed Update marks only that item
					// failed and the loop goes on.
					status = Common.GetThreeStateStatus(ds.Update());
				}
				else
				{
					status = ThreeStateStatus.Skip;
					duplicates++;
				}
				OnProgress(storingListStep, ++count, itemCount, status);
				success = success && (status != ThreeStateStatus.Failure);	// suppose no failure
				storingListStep.AddExecutionTime();
			}
			storingListStep.StepState = success ? StepState.FinishedOK : StepState.FinishedFailed;
			Thread.Sleep(100);
			if (duplicates != 0)
			{
				MessageBox.Show(Res.DuplicateDataListWarningFormat(duplicates),  Res.InfoCaption, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			}
		}

		/// <summary>
		/// Step for ending ongoing data list(s) transfer.
		/// </summary>
		/// <param name="step">Current step.</param>
		/// <returns>Step result state.</returns>
		protected override StepState closeConnection(IStep step)
		{
			// Throws exception in connection with TimerThread when time was adjusted, because TimerThread doesn't have any more data for requests.
			// No other solution found.
			Thread.Sleep(500);
			
			// Tells the instrument to stop the transfer for this list type before the
			// communication is closed.
			instrumentPlugin.EndDataListTransfer(dataList.DataListType);
			return GetStepState(instrumentPlugin.CloseCommunication());
		}
		
		private void instrumentPlugin_ItemRead(object o, DataItemEventArgs args)
		{
			CurrentStep.AddExecutionTime();
			lock (itemQueue)
			{
				// Runs on the plugin's side of the read; the queue is locked because the storing
				// thread dequeues at the same time.
				itemQueue.Enqueue(args.DataItem as DataListItem);
			}
			OnProgress(CurrentStep, args.DataItemNumber, args.DataItemCount, Common.GetThreeStateStatus(args.Success));
		}
	}
}
