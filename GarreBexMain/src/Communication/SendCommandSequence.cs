using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using GarreBex.Main.Properties;
using GarreBex.InstrumentPlugins;

namespace GarreBex.Main.Communication
{
	/// <summary>
	/// <see cref="StepSequence"/> for sending a command message to instrument.
	/// </summary>
	public class SendCommandSequence: StepSequence
	{
		private string message;
		private DataList dataList = new DataList(DataListType.Appliances);
		
		/// <summary>
		/// Constructs new instance of <see cref="SendCommandSequence"/> 
		/// </summary>
		/// <param name="message">Message to send to instrument.</param>
		public SendCommandSequence(string message)
		{
			this.message = message;

			// Steps run in the order added, so the port is opened and instrument data read before
			// the license check and the command itself.
			steps.Add(new DoWorkDelegate(openSerialPort), Res.OpeningSerialPort);
			steps.Add(new DoWorkDelegate(readInstrumentData), Res.ReadingInstrumentData);
			addLicenseCheckStep();
			steps.Add(new DoWorkDelegate(sendMessage), Res.ProcessingJob);
			// The command is ended here only when an earlier step failed; after a successful run
			// the port is still closed by the next step.
			steps.Add(new DoWorkDelegate(closeConnection), StepActionType.BackgroundAction);
			steps[-1].ExecuteCondition = ExecuteCondition.SequenceFailed;
			steps.Add(new DoWorkDelegate(closeSerialPort), Res.ClosingConnection);
			steps[-1].ExecuteCondition = ExecuteCondition.Always;

		}

		/// <summary>
		/// These calls are compiled in only when one of the listed symbols is defined; in other
		/// builds no license step is added.
		/// </summary>
		[Conditional("RELEASE"), Conditional("CA"), Conditional("MIVATOR")]
		private void addLicenseCheckStep()
		{
			steps.Add(new DoWorkDelegate(checkInstrumentLicense), StepActionType.BackgroundAction);
		}

		/// <summary>
		/// Step for sending message to instrument.
		/// </summary>
		/// <param name="step">Current step.</param>
		/// <returns>Step result state.</returns>
		private StepState sendMessage(IStep step)
		{

			return GetStepState(instrumentPlugin.SendMessage(message));
		}

		private StepState deleteList(IStep step)
		{
			return GetStepState(instrumentPlugin.ClearDataList(dataList.DataListType));
		}

		/// <summary>
		/// Step for ending command and closing communication.
		/// </summary>
		/// <param name="step">Current step.</param>
		/// <returns>Step result state.</returns>
		protected override StepState closeConnection(IStep step)
		{
			// Throws exception in connection with TimerThread when time was adjusted, because TimerThread doesn't have any more data for requests.
			// No other solution found.
			Thread.Sleep(500);
			
			instrumentPlugin.EndCommand();
			return GetStepState(instrumentPlugin.CloseCommunication());
		}

		private StepState itemCountWarning(IStep step)
		{
			// Items above the type's capacity are dropped after a warning; e.g. 120 items with
			// capacity 100 removes the 20 from index 100.
			if (dataList.Count > dataList.DataListType.Capacity)
			{
				MessageBox.Show(string.Format(Res.ItemCountWarning, dataList.DataListType.Capacity), Res.InfoCaption, MessageBoxButtons.OK);
				dataList.RemoveRange(dataList.DataListType.Capacity, dataList.Count - dataList.DataListType.Capacity);
			}
			return StepState.FinishedOK;
		}

		private void instrumentPlugin_ItemSent(object o, DataItemEventArgs args)
		{
			OnProgress(CurrentStep, args.DataItemNumber, args.DataItemCount, Common.GetThreeStateStatus(args.Success));
			CurrentStep.AddExecutionTime();
		}
	}
}
