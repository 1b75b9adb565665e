namespace SELive.ActivationStarter.Controls.Pages
{
    partial class NoSuitableApplicationFoundPage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoSuitableApplicationFoundPage));
            this.lblNoSuitableAppFound = new System.Windows.Forms.Label();
            this.panTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panTop
            // 
            this.panTop.Controls.Add(this.lblNoSuitableAppFound);
            resources.ApplyResources(this.panTop, "panTop");
            // 
            // panBottom
            // 
            resources.ApplyResources(this.panBottom, "panBottom");
            // 
            // lblNoSuitableAppFound
            // 
            resources.ApplyResources(this.lblNoSuitableAppFound, "lblNoSuitableAppFound");
            this.lblNoSuitableAppFound.Name = "lblNoSuitableAppFound";
            // 
            // NoSuitableApplicationFoundPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "NoSuitableApplicationFoundPage";
            this.panTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label lblNoSuitableAppFound;
    }
}
