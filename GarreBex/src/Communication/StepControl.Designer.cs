namespace GarreBex.Communication
{
    partial class StepControl
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StepControl));
            this.statePicture = new System.Windows.Forms.PictureBox();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.successLabel = new System.Windows.Forms.Label();
            this.failLabel = new System.Windows.Forms.Label();
            this.successCountLabel = new System.Windows.Forms.Label();
            this.failCountLabel = new System.Windows.Forms.Label();
            this.elapsedTimeLabel = new System.Windows.Forms.Label();
            this.remainingTimeLabel = new System.Windows.Forms.Label();
            this.remainingTime = new System.Windows.Forms.Label();
            this.elapsedTime = new System.Windows.Forms.Label();
            this.loadingCircle = new GarreBex.WindowsComponents.LoadingCircle();
            this.progressBar = new GarreBex.WindowsComponents.XpProgressBar();
            this.skipLabel = new System.Windows.Forms.Label();
            this.skipCountLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.statePicture)).BeginInit();
            this.SuspendLayout();
            // 
            // statePicture
            // 
            this.statePicture.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.statePicture, "statePicture");
            this.statePicture.Name = "statePicture";
            this.statePicture.TabStop = false;
            // 
            // descriptionLabel
            // 
            resources.ApplyResources(this.descriptionLabel, "descriptionLabel");
            this.descriptionLabel.Name = "descriptionLabel";
            // 
            // successLabel
            // 
            resources.ApplyResources(this.successLabel, "successLabel");
            this.successLabel.MinimumSize = new System.Drawing.Size(71, 13);
            this.successLabel.Name = "successLabel";
            // 
            // failLabel
            // 
            resources.ApplyResources(this.failLabel, "failLabel");
            this.failLabel.MinimumSize = new System.Drawing.Size(71, 13);
            this.failLabel.Name = "failLabel";
            // 
            // successCountLabel
            // 
            this.successCountLabel.ForeColor = System.Drawing.Color.Green;
            resources.ApplyResources(this.successCountLabel, "successCountLabel");
            this.successCountLabel.Name = "successCountLabel";
            // 
            // failCountLabel
            // 
            this.failCountLabel.ForeColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.failCountLabel, "failCountLabel");
            this.failCountLabel.Name = "failCountLabel";
            // 
            // elapsedTimeLabel
            // 
            resources.ApplyResources(this.elapsedTimeLabel, "elapsedTimeLabel");
            this.elapsedTimeLabel.Name = "elapsedTimeLabel";
            // 
            // remainingTimeLabel
            // 
            resources.ApplyResources(this.remainingTimeLabel, "remainingTimeLabel");
            this.remainingTimeLabel.Name = "remainingTimeLabel";
            // 
            // remainingTime
            // 
            resources.ApplyResources(this.remainingTime, "remainingTime");
            this.remainingTime.Name = "remainingTime";
            // 
            // elapsedTime
            // 
            resources.ApplyResources(this.elapsedTime, "elapsedTime");
            this.elapsedTime.Name = "elapsedTime";
            // 
            // loadingCircle
            // 
            this.loadingCircle.Active = false;
            this.loadingCircle.Color = System.Drawing.Color.RoyalBlue;
            this.loadingCircle.InnerCircleRadius = 5;
            resources.ApplyResources(this.loadingCircle, "loadingCircle");
            this.loadingCircle.Name = "loadingCircle";
            this.loadingCircle.NumberSpoke = 12;
            this.loadingCircle.OuterCircleRadius = 11;
            this.loadingCircle.RotationSpeed = 100;
            this.loadingCircle.SpokeThickness = 2;
            this.loadingCircle.StylePreset = GarreBex.WindowsComponents.LoadingCircle.StylePresets.MacOSX;
            // 
            // progressBar
            // 
            resources.ApplyResources(this.progressBar, "progressBar");
            this.progressBar.ColorBackground = System.Drawing.Color.White;
            this.progressBar.ColorBarBorder = System.Drawing.Color.FromArgb(170, 240, 170);
            this.progressBar.ColorBarCenter = System.Drawing.Color.FromArgb(10, 150, 10);
            this.progressBar.ColorText = System.Drawing.Color.Black;
            this.progressBar.GradientStyle = GarreBex.WindowsComponents.GradientMode.Horizontal;
            this.progressBar.Name = "progressBar";
            this.progressBar.Position = 0;
            this.progressBar.PositionMax = 100;
            this.progressBar.PositionMin = 0;
            this.progressBar.TextShadowAlpha = ((byte)(50));
            // 
            // skipLabel
            // 
            resources.ApplyResources(this.skipLabel, "skipLabel");
            this.skipLabel.MinimumSize = new System.Drawing.Size(65, 13);
            this.skipLabel.Name = "skipLabel";
            // 
            // skipCountLabel
            // 
            this.skipCountLabel.ForeColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.skipCountLabel, "skipCountLabel");
            this.skipCountLabel.Name = "skipCountLabel";
            // 
            // StepControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.skipLabel);
            this.Controls.Add(this.skipCountLabel);
            this.Controls.Add(this.loadingCircle);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.elapsedTime);
            this.Controls.Add(this.remainingTime);
            this.Controls.Add(this.failLabel);
            this.Controls.Add(this.failCountLabel);
            this.Controls.Add(this.successCountLabel);
            this.Controls.Add(this.remainingTimeLabel);
            this.Controls.Add(this.elapsedTimeLabel);
            this.Controls.Add(this.successLabel);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.statePicture);
            this.Name = "StepControl";
            this.Resize += new System.EventHandler(this.StepControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.statePicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox statePicture;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.Label successLabel;
        private System.Windows.Forms.Label failLabel;
        private System.Windows.Forms.Label successCountLabel;
        private System.Windows.Forms.Label failCountLabel;
        protected GarreBex.WindowsComponents.XpProgressBar progressBar;
        protected GarreBex.WindowsComponents.LoadingCircle loadingCircle;
        private System.Windows.Forms.Label elapsedTimeLabel;
        private System.Windows.Forms.Label remainingTimeLabel;
        private System.Windows.Forms.Label remainingTime;
        private System.Windows.Forms.Label elapsedTime;
        private System.Windows.Forms.Label skipLabel;
        private System.Windows.Forms.Label skipCountLabel;
    }
}
