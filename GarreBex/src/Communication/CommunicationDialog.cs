using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using GarreBex.InstrumentPlugins;
using GarreBex.InstrumentPlugins.Interfaces;
using GarreBex.Main;
using GarreBex.Main.Communication;
using NLog;

using Res = GarreBex.Main.Properties.Res;

namespace GarreBex.Communication
{
	/// <summary>
	/// Runs one communication sequence with an instrument: the user picks the instrument among the
	/// plug-ins given (or lets it be found on the serial ports), starts the sequence, which runs off
	/// the window's thread, and follows it in one StepControl per step shown. Cancel stops a running
	/// sequence; the window closes with OK when the last run succeeded.
	/// </summary>
	public partial class CommunicationDialog : Form
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();

		private readonly IStepSequence sequence;
		private readonly Dictionary<IStep, StepControl> stepControls = new Dictionary<IStep, StepControl>();
		private InstrumentPluginCollection instrumentPlugins = new InstrumentPluginCollection();
		private bool enableInstrumentSelection = true;
		private bool running;
		private bool succeeded;
		private bool closeWhenFinished;

		protected CommunicationDialog()
		{
			this.InitializeComponent();
		}

		public CommunicationDialog(IStepSequence sequence) : this()
		{
			this.sequence = sequence;
			this.sequence.StateChanged += new StateChangedEventHandler(this.sequence_StateChanged);
			this.sequence.Progress += new ProgressEventHandler(this.sequence_Progress);
			foreach (IStep step in sequence.Steps)
			{
				this.addStepControl(step);
			}
			this.fillInstruments();
		}

		/// <summary>
		/// The plug-ins the user chooses among. A single plug-in is chosen at once; with several the
		/// choice starts at the automatic detection.
		/// </summary>
		public InstrumentPluginCollection InstrumentPlugins
		{
			get { return this.instrumentPlugins; }
			set
			{
				this.instrumentPlugins = value ?? new InstrumentPluginCollection();
				this.fillInstruments();
			}
		}

		/// <summary>False keeps the instrument given (or the automatic detection) fixed.</summary>
		public bool EnableInstrumentSelection
		{
			get { return this.enableInstrumentSelection; }
			set
			{
				this.enableInstrumentSelection = value;
				this.instrumentComboBox.Enabled = value && !this.running;
			}
		}

		private void fillInstruments()
		{
			this.instrumentComboBox.Items.Clear();
			this.instrumentComboBox.Items.Add(new InstrumentItem(null));
			foreach (IInstrumentPlugin plugin in this.instrumentPlugins)
			{
				this.instrumentComboBox.Items.Add(new InstrumentItem(plugin));
			}
			this.instrumentComboBox.SelectedIndex = this.instrumentPlugins.Count == 1 ? 1 : 0;
		}

		private void addStepControl(IStep step)
		{
			// Steps without a description work in the background and are not shown.
			if (string.IsNullOrEmpty(step.Description) || this.stepControls.ContainsKey(step))
			{
				return;
			}
			StepControl control = new StepControl(step);
			control.Width = this.stepsPanel.ClientSize.Width - SystemInformation.VerticalScrollBarWidth - 6;
			this.stepControls.Add(step, control);
			this.stepsPanel.Controls.Add(control);
		}

		/// <summary>
		/// The automatic detection searches the ports for any instrument, asking the only plug-in given
		/// first; a chosen plug-in is asked at the port of the settings.
		/// </summary>
		private void applyInstrumentSelection()
		{
			InstrumentItem item = this.instrumentComboBox.SelectedItem as InstrumentItem;
			if (item == null || item.Plugin == null)
			{
				this.sequence.AutoDetectionOptions = AutoDetectionOptions.Instrument;
				this.sequence.DefaultInstrumentPlugin = this.instrumentPlugins.Count == 1 ? this.instrumentPlugins[0] : null;
			}
			else
			{
				this.sequence.AutoDetectionOptions = AutoDetectionOptions.Settings;
				this.sequence.DefaultInstrumentPlugin = item.Plugin;
				this.sequence.InstrumentPlugin = item.Plugin;
			}
		}

		private void startButton_Click(object sender, EventArgs e)
		{
			this.applyInstrumentSelection();
			this.running = true;
			this.succeeded = false;
			this.startButton.Enabled = false;
			this.instrumentComboBox.Enabled = false;
			this.cancelButton.Text = Res.Cancel;
			this.cancelButton.Enabled = true;

			Thread worker = new Thread(this.run);
			worker.IsBackground = true;
			worker.CurrentCulture = CultureInfo.CurrentCulture;
			worker.CurrentUICulture = CultureInfo.CurrentUICulture;
			// The steps show message boxes from this thread.
			worker.SetApartmentState(ApartmentState.STA);
			worker.Start();
		}

		private void run()
		{
			try
			{
				this.sequence.Execute();
			}
			catch (Exception ex)
			{
				logger.ErrorException("Communication sequence failed.", ex);
			}
			this.BeginInvoke(new MethodInvoker(this.sequenceFinished));
		}

		private void sequenceFinished()
		{
			this.running = false;
			this.succeeded = this.sequence.SequenceState == StepState.FinishedOK;
			this.startButton.Enabled = true;
			this.instrumentComboBox.Enabled = this.enableInstrumentSelection;
			this.cancelButton.Text = Res.Close;
			this.cancelButton.Enabled = true;
			if (this.closeWhenFinished)
			{
				this.Close();
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			if (this.running)
			{
				this.cancelButton.Enabled = false;
				this.sequence.Cancel();
			}
			else
			{
				this.DialogResult = this.succeeded ? DialogResult.OK : DialogResult.Cancel;
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// A running sequence is cancelled first; the window closes when it has ended.
			if (this.running)
			{
				e.Cancel = true;
				this.closeWhenFinished = true;
				this.cancelButton.Enabled = false;
				this.sequence.Cancel();
				return;
			}
			this.DialogResult = this.succeeded ? DialogResult.OK : DialogResult.Cancel;
			base.OnFormClosing(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			this.sequence.StateChanged -= new StateChangedEventHandler(this.sequence_StateChanged);
			this.sequence.Progress -= new ProgressEventHandler(this.sequence_Progress);
			base.OnFormClosed(e);
		}

		private void sequence_StateChanged(object sender, StateChangedEventArgs args)
		{
			IStep step = args.Step;
			this.BeginInvoke(new MethodInvoker(delegate
			{
				// A step may be added to the sequence while it runs.
				this.addStepControl(step);
				StepControl control;
				if (this.stepControls.TryGetValue(step, out control))
				{
					control.UpdateState();
				}
			}));
		}

		private void sequence_Progress(object sender, ProgressEventArgs args)
		{
			StepControl control;
			if (args.Step != null && this.stepControls.TryGetValue(args.Step, out control))
			{
				int counter = args.Counter;
				int total = args.Total;
				ThreeStateStatus status = args.Status;
				this.BeginInvoke(new MethodInvoker(delegate { control.UpdateCounter(counter, total, status); }));
			}
		}

		/// <summary>An entry of the instrument list: a plug-in, or null for the automatic detection.</summary>
		private class InstrumentItem
		{
			public readonly IInstrumentPlugin Plugin;

			public InstrumentItem(IInstrumentPlugin plugin)
			{
				this.Plugin = plugin;
			}

			public override string ToString()
			{
				return this.Plugin == null ? "Automatic detection" : this.Plugin.Name;
			}
		}
	}
}
