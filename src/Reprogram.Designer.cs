namespace CyraTro
{
    partial class Reprogram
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblReprogram = new System.Windows.Forms.Label();
            this.pbReprogram = new System.Windows.Forms.ProgressBar();
            this.bwReprogramFirmware = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblReprogram
            // 
            this.lblReprogram.AutoSize = true;
            this.lblReprogram.Location = new System.Drawing.Point(12, 9);
            this.lblReprogram.Name = "lblReprogram";
            this.lblReprogram.Size = new System.Drawing.Size(163, 13);
            this.lblReprogram.TabIndex = 0;
            this.lblReprogram.Text = "Reprogramming the firmware...";
            // 
            // pbReprogram
            // 
            this.pbReprogram.Location = new System.Drawing.Point(12, 30);
            this.pbReprogram.Name = "pbReprogram";
            this.pbReprogram.Size = new System.Drawing.Size(260, 20);
            this.pbReprogram.TabIndex = 1;
            // 
            // bwReprogramFirmware
            // 
            this.bwReprogramFirmware.WorkerReportsProgress = true;
            this.bwReprogramFirmware.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bwReprogramFirmware_DoWork);
            this.bwReprogramFirmware.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bwReprogramFirmware_ProgressChanged);
            this.bwReprogramFirmware.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bwReprogramFirmware_RunWorkerCompleted);
            // 
            // Reprogram
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 62);
            this.ControlBox = false;
            this.Controls.Add(this.pbReprogram);
            this.Controls.Add(this.lblReprogram);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Reprogram";
            this.ShowInTaskbar = false;
            this.Text = "Reprogram Firmware";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblReprogram;
        private System.Windows.Forms.ProgressBar pbReprogram;
        public System.ComponentModel.BackgroundWorker bwReprogramFirmware;
    }
}
