/*
 * Downloads the instrument's check-box lists and stores each one in a data-list data set while the
 * download is still running. readList is the producer: its DataItemRead handler queues each
 * received item under a lock. storeList runs on a second thread, dequeues and writes the items,
 * and sets the storing step's state and progress. The two threads share itemQueue and
 * downloadingFinished, and readList joins the storing thread before it returns, so storing has
 * ended when the next step runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GarreBex.InstrumentPlugins;
using GarreBex.BusinessLayer;
using GarreBex.Main.Properties;
using GarreBex.Util;
using System.Threading;
using System.Globalization;


namespace GarreBex.Main.Communication
{
    public class CheckBoxDownloadSequence : DownloadSequence
    {
        private CheckBoxList cbList;
        /// <summary>
        /// Filled by readCount through the ref argument and stays -1 until then; it is the expected
        /// total for both the reading and the storing step.
        /// </summary>
        private int itemCount = -1;
        private Queue<CheckBoxListItems> itemQueue = new Queue<CheckBoxListItems>();
        private Step storingListStep;
        /// <summary>
        /// Set once ReadCheckBoxList returns; storeList keeps draining itemQueue until this is true
        /// and the queue is empty.
        /// </summary>
        private bool downloadingFinished;

        public CheckBoxDownloadSequence(CheckBoxList cbList)
        {
            this.cbList = cbList;

            steps.Add(openSerialPort, Res.OpeningSerialPort);
            steps.Add(isInstrumentReady, StepActionType.BackgroundAction);
            steps.Add(readInstrumentData, Res.ReadingInstrumentData);
            addLiteLicenseCheckStep();
            steps.Add(readCount, StepActionType.BackgroundAction);
            steps.Add(readList, Res.ReadingList, StepActionType.MultiItemAction);
            // Registered with no work delegate: storeList, started from readList, sets this step's
            // state, item count and progress itself.
            steps.Add((DoWorkDelegate)null, Res.StoringList, StepActionType.MultiItemAction);
            storingListStep = steps[-1] as Step;
            steps.Add(closeConnection, StepActionType.BackgroundAction);
            // Ending the transfer and communication happens only after a failed step; the serial
            // port is closed by the last step in every case.
            steps[-1].ExecuteCondition = ExecuteCondition.SequenceFailed;
            steps.Add(closeSerialPort, Res.ClosingConnection);
            steps[-1].ExecuteCondition = ExecuteCondition.Always;
        }

        private void addLiteLicenseCheckStep()
        {
            steps.Add(checkInstrumentAtLeastLiteLicense, StepActionType.BackgroundAction);
        }


        private StepState readCount(IStep step)
        {
            return GetStepState(instrumentPlugin.ReadCheckBoxCount(ref itemCount));
        }

        private StepState readList(IStep step)
        {
            // Removing before adding keeps a single subscription if this step runs again on the
            // same plugin, so each item is queued once.
            instrumentPlugin.DataItemRead -= new GarreBex.InstrumentPlugins.Interfaces.DataItemEventHandler(instrumentPlugin_ItemRead);
            instrumentPlugin.DataItemRead += new GarreBex.InstrumentPlugins.Interfaces.DataItemEventHandler(instrumentPlugin_ItemRead);

            itemQueue.Clear();
            downloadingFinished = false;

            // The storing thread gets the caller's UI culture, so any resource text resolved on it
            // uses the same language.
            Thread storingThread = new Thread(delegate() { storeList(itemCount); }) { CurrentUICulture = CultureInfo.CurrentUICulture };
            storingThread.Start();

            CurrentStep.ItemCount = itemCount;
            CurrentStep.AddExecutionTime();

            // Items reach the queue through instrumentPlugin_ItemRead while this call runs;
            // setting the flag afterwards tells the storing loop that no more are coming.
            PluginStatus pStatus = instrumentPlugin.ReadCheckBoxList(cbList);

            downloadingFinished = true;

            step.StepState = GetStepState(pStatus);

            // Waits until the storing loop has drained the queue or broken on cancel, so this step
            // never returns while items are still being written.
            storingThread.Join();

            return step.StepState;
        }

        /// <summary>
        /// Each iteration stores one item and records Success, Skip or Failure for it. Example with
        /// itemCount 3 and items A, A, B: the first A is added (Success), the second A is found
        /// among the rows already added to this group (Skip), B is added (Success); progress goes
        /// 1/3, 2/3, 3/3 and the step ends FinishedOK.
        /// </summary>
        private void storeList(int itemCount)
        {
            bool success = true;
            int resultIndex = 0;

            storingListStep.StepState = StepState.InProgress;
            storingListStep.ItemCount = itemCount;
            storingListStep.AddExecutionTime();

            DataListsDataSet dataSet = DataListsDataSet.Create(((DataListType)NewDataListType.CheckBoxes).Name, InstrumentPlugin);
            DataListsDataSet.DataListGroupsRow dataListGroupRow = dataSet.CreateDataListGroup(instrumentData.Name + "_" + instrumentData.Serial, InstrumentPlugin);

            while (downloadingFinished == false || itemQueue.Count > 0)
            {
                if(cancelPending)
                    break;

                // Polls every 100 ms while the reader is still running and nothing is queued, and
                // stops waiting as soon as an item arrives or the download ends.
                while (downloadingFinished == false && itemQueue.Count == 0)
                    Thread.Sleep(100);

                CheckBoxListItems cbItem;
                lock(itemQueue)
                {
                    // The queue can still be empty here when the download finished with nothing
                    // left; continue re-tests the outer condition, which then ends the loop.
                    if (itemQueue.Count == 0)
                        continue;
                    cbItem = itemQueue.Dequeue();
                }

                ThreeStateStatus result = ThreeStateStatus.Failure;
                // The as cast in instrumentPlugin_ItemRead yields null for a data item of another
                // type, and such an item leaves result at Failure.
                if (cbItem != null)
                {
                    if (DataTableHelper.Find(dataSet.DataListItems, new string[] { "DataListGroupId", "Name" }, new object[]{dataListGroupRow.DataListGroupId, cbItem.Name}) != null) // Check if DataListItem name exists (DataListGroup + DataListName should be a primary key)
                    {
                        result = ThreeStateStatus.Skip;
                    }
                    else
                    {
                        try
                        {
                            DataListsDataSet.DataListItemsRow dataListItemsRow = dataSet.DataListItems.NewDataListItemsRow();
                            dataListItemsRow.DataListGroupsRow = dataListGroupRow;
                            dataListItemsRow.Value = cbItem.Value ?? "";
                            dataListItemsRow.Name = cbItem.Name ?? "";
                            dataSet.DataListItems.AddDataListItemsRow(dataListItemsRow);

                            foreach (CheckBoxItem cbListItem in cbItem)
                            {
                                DataListsDataSet.CheckBoxRow cbRow = dataSet.CheckBox.NewCheckBoxRow();
                                cbRow.DataListItemsRow = dataListItemsRow;
                                cbRow.FunctionIndex = cbListItem.FunctionIndex;
                                cbRow.FunctionName = cbListItem.FunctionName ?? "";
                                cbRow.Ref = cbListItem.Reference;
                                // Trim throws on a null limit or result string; the catch below
                                // then records the item as Failure.
                                cbRow.LowerLimit = cbListItem.LimitLo.Trim();
                                cbRow.UpperLimit = cbListItem.LimitHi.Trim();
                                cbRow.Status = cbListItem.Status;
                                cbRow.Result = cbListItem.Result.Trim();
                                cbRow.FunctionGroup = cbListItem.Group;
                                dataSet.CheckBox.AddCheckBoxRow(cbRow);
                            }
                            result = Common.GetThreeStateStatus(dataSet.Update());
                        }
                        catch
                        {
                            result = ThreeStateStatus.Failure;
                        }
                    }
                }
                // resultIndex counts every processed item, including skipped and failed ones, so
                // progress runs from 1 up to itemCount.
                OnProgress(storingListStep, ++resultIndex, itemCount, result);
                // Any result other than Success or Skip marks the whole storing step as failed.
                success = success && (result == ThreeStateStatus.Success || result == ThreeStateStatus.Skip);
                storingListStep.AddExecutionTime();
            }
            storingListStep.StepState = success ? StepState.FinishedOK : StepState.FinishedFailed;
        }

        protected override StepState closeConnection(IStep step)
        {
            // The returned state comes from CloseCommunication alone; the result of
            // EndDataListTransfer is not checked.
            Thread.Sleep(500);
            // No command end after list transfer
            instrumentPlugin.EndDataListTransfer((DataListType)NewDataListType.CheckBoxes);

            return GetStepState(instrumentPlugin.CloseCommunication());
        }

        /// <summary>
        /// Enqueues under the same lock that storeList dequeues with, then reports reading progress
        /// using the plugin's own item number and count.
        /// </summary>
        private void instrumentPlugin_ItemRead(object o, DataItemEventArgs args)
        {
            CurrentStep.AddExecutionTime();
            lock (itemQueue)
                itemQueue.Enqueue(args.DataItem as CheckBoxListItems);
            OnProgress(CurrentStep, args.DataItemNumber, args.DataItemCount, Common.GetThreeStateStatus(args.Success));
        }
    }
}
