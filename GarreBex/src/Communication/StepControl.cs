/*
 * Shows one step's progress as a row: its description, a state icon, a font that marks the state,
 * success, fail and skip counters, a progress bar, and elapsed and remaining times. The owner
 * calls UpdateState after the step's state changes, and UpdateCounter once per processed item.
 * Entering Progress resets the counters and starts a one-second thread-pool timer, which refreshes
 * both times. Finished, Failed and UserSkipped stop that timer. Callers and the timer may be on
 * other threads, so the helper methods that write to controls check InvokeRequired and marshal
 * through Invoke.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using GarreBex.Main.Communication;
using GarreBex.Properties;
using GarreBex.Main;

namespace GarreBex.Communication
{
    public partial class StepControl : UserControl
    {
        /// <summary>
        /// Shared by every instance. UpdateState picks bold for Progress, italic for Pending and
        /// regular for the other states.
        /// </summary>
        private static readonly Font regularFont = new Font(DefaultFont, FontStyle.Regular);
        private static readonly Font boldFont = new Font(DefaultFont, FontStyle.Bold);
        private static readonly Font italicFont = new Font(DefaultFont, FontStyle.Italic);

        /// <summary>
        /// Only non-automatic steps are shrunk to this height, since they have no counters or times
        /// to show. Automatic steps keep the designer's height.
        /// </summary>
        private readonly int basicHeight = 24;
        private int successCount;
        private int failCount;
        private int skipCount;
        /// <summary>
        /// DateTime.MinValue means "not running", and displayElapsedTime then shows 00:00.
        /// </summary>
        private DateTime startTime = DateTime.MinValue;
        /// <summary>
        /// Created only for automatic steps, so startTimer and stopTimer must check for null.
        /// </summary>
        private System.Threading.Timer timer;
        private IStep step;
        /// <summary>
        /// Serializes UpdateCounter so that concurrent callers cannot interleave their increments
        /// and display updates.
        /// </summary>
        private object locker = new object();

        public StepControl(IStep step)
        {
			InitializeComponent();

            Step = step;
            descriptionLabel.Text = step.Description;

            if (step.StepActionType != StepActionType.Automatic)
                Height = basicHeight;

			if (step.StepActionType == StepActionType.Automatic)
			{
				TimerCallback timerCallback = displayElapsedTime;
				// Infinite due time and period keep the timer idle until startTimer is called.
				timer = new System.Threading.Timer(timerCallback, null, Timeout.Infinite, Timeout.Infinite);
				Disposed += delegate { timer.Dispose(); };
			}
        }

        /// <summary>
        /// The timer is not in components, so Dispose leaves it alone; it is released by the Disposed handler and here.
        /// </summary>
        ~StepControl()
        {
            if (timer != null)
                timer.Dispose();
        }

        public void UpdateState()
        {
			Enabled = true;

			// Ready and Progress both zero the counters. Only Ready clears the bar, so in Progress
			// the old bar stays until the first UpdateCounter.
			switch (step.StepState)
            {
				case StepState.Ready:
					statePicture.Image = null;
					modifyFont(regularFont);

					successCount = 0;
					failCount = 0;
					skipCount = 0;

					updateCounters();
					clearProgressBar();
					startTime = DateTime.MinValue;
					break;

				case StepState.Progress:
					statePicture.Image = null;
					modifyFont(boldFont);

					successCount = 0;
					failCount = 0;
					skipCount = 0;
					// Taken before startTimer, whose first callback fires at once and subtracts
					// this value.
					startTime = DateTime.Now;

					startTimer();
					updateCounters();
					break;

				case StepState.Pending:
					statePicture.Image = null;
					modifyFont(italicFont);
					break;

				case StepState.Finished:
					statePicture.Image = Resources.ok;
					modifyFont(regularFont);

					stopTimer();
					startTime = DateTime.MinValue;
					break;

				// A user-skipped step gets the same error icon as a failed one.
				case StepState.UserSkipped:
				case StepState.Failed:
					statePicture.Image = Resources.error;
					modifyFont(regularFont);

					stopTimer();
					startTime = DateTime.MinValue;
					break;
			}

            // The spinner runs and is visible only while the step is in Progress.
            updateLoadingCircle(step.StepState == StepState.Progress);
        }

        private void startTimer()
        {
            // Due time 0 fires the callback immediately, then every 1000 ms.
            if (timer != null)
                timer.Change(0, 1000);
        }

        private void stopTimer()
        {
            if (timer != null)
                timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void updateLoadingCircle(bool active)
        {
            if (loadingCircle.InvokeRequired)
                loadingCircle.Invoke(new EventHandler(delegate
                {
                    loadingCircle.Active = active;
                    loadingCircle.Visible = active;
                }));
            else
            {
                loadingCircle.Active = active;
                loadingCircle.Visible = active;
            }
        }

        public void UpdateCounter(int number, int total, ThreeStateStatus status)
        {
            // Non-automatic steps have no counters, so their updates are ignored.
            if (step.StepActionType != StepActionType.Automatic)
                return;

            Monitor.Enter(locker);
			// Any status other than the three listed leaves the counts unchanged, but the labels
			// and bar are still refreshed.
			switch (status)
			{
				case ThreeStateStatus.Passed:
					successCount++;
					break;
				case ThreeStateStatus.Failed:
					failCount++;
					break;
				case ThreeStateStatus.Skipped:
					skipCount++;
					break;
			}
            updateCounters();
            updateProgressBar(number, total);
            Monitor.Exit(locker);
        }

        public IStep Step
        {
            get { return step; }
            set { step = value; }
        }

        private void modifyFont(Font font)
        {
            if (InvokeRequired)
                Invoke(new EventHandler(delegate
                {
                    descriptionLabel.Font = font;

                    successCountLabel.Font = font;
                    successLabel.Font = font;
                    failCountLabel.Font = font;
                    failLabel.Font = font;
                    skipCountLabel.Font = font;
                    skipLabel.Font = font;
                }));
            else
            {
                descriptionLabel.Font = font;

                successCountLabel.Font = font;
                successLabel.Font = font;
                failCountLabel.Font = font;
                failLabel.Font = font;
                skipCountLabel.Font = font;
                skipLabel.Font = font;
            }
        }

        private void updateCounters()
        {
            if (InvokeRequired)
                Invoke(new EventHandler(delegate
                {
                    successCountLabel.Text = successCount.ToString();
                    failCountLabel.Text = failCount.ToString();
                    skipCountLabel.Text = skipCount.ToString();
                }));
            else
            {
                successCountLabel.Text = successCount.ToString();
                failCountLabel.Text = failCount.ToString();
                skipCountLabel.Text = skipCount.ToString();
            }
        }

        private void updateProgressBar(int number, int total)
        {
            if (progressBar.InvokeRequired)
                progressBar.Invoke(new EventHandler(delegate
                {
                    updateProgressBarWorker(number, total);
                }));
            else
                updateProgressBarWorker(number, total);
        }

        private void updateProgressBarWorker(int number, int total)
        {
            // A total of 0 empties the bar instead of dividing by zero. clearProgressBar relies on
            // this.
            if (total != 0)
            {
                // Integer percent, truncated. For example, number 3 and total 8 give 300 / 8 = 37,
                // and the text "3 / 8".
                progressBar.Position = 100 * number / total;
                progressBar.Text = string.Format("{0} / {1}", number, total);
            }
            else
            {
                progressBar.Position = 0;
                progressBar.Text = string.Empty;
            }
        }

        private void clearProgressBar()
        {
            updateProgressBar(0, 0);
        }

        private void StepControl_Resize(object sender, EventArgs e)
        {
            // Elapsed time sits 10 px after its caption. Remaining time is pinned 3 px from the
            // right edge, with its caption 10 px to its left.
            elapsedTime.Left = elapsedTimeLabel.Right + 10;
            remainingTime.Left = Width - remainingTime.Width - 3;
			remainingTimeLabel.Left = remainingTime.Left - 10 - remainingTimeLabel.Width;
        }

        private void displayElapsedTime(object o)
        {
            TimeSpan elapsed;

            // Before startTime is set, or after it is reset to MinValue, the elapsed time shows
            // zero rather than the time since MinValue.
            if (startTime.Equals(DateTime.MinValue))
                elapsed = TimeSpan.Zero;
            else
                elapsed = DateTime.Now.Subtract(startTime);
            displaySpan(elapsedTime, elapsed);

            // The remaining time comes from the step itself, not from this control.
            displaySpan(remainingTime, step.RemainingTime);
        }

        private void displaySpan(Control control, TimeSpan timeSpan)
        {
            if (control.InvokeRequired)
                control.Invoke(new EventHandler(delegate
                {
                    control.Text = getTimeSpan(timeSpan);
                }));
            else
                control.Text = getTimeSpan(timeSpan);
        }

        private string getTimeSpan(TimeSpan timeSpan)
        {
            // Only the Minutes and Seconds components are used, so hours are dropped. For example,
            // 1 h 5 min 7 s shows as "05:07".
            return string.Format("{0}:{1}", timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
        }
    }
}
