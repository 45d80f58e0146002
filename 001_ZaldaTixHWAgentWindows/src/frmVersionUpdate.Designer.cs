namespace ZaldaTix.HWAgent.Windows
{
    partial class frmVersionUpdate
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmVersionUpdate));
            this.lblCurrentVersionLabel = new System.Windows.Forms.Label();
            this.lblLatestVersionLabel = new System.Windows.Forms.Label();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.btnSkipThisVersion = new System.Windows.Forms.Button();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.lblCurrentVersion = new System.Windows.Forms.Label();
            this.lblLatestVersion = new System.Windows.Forms.Label();
            this.lblCompatWarning = new System.Windows.Forms.Label();
            this.lblUpToDate = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblUpdateStatus = new System.Windows.Forms.Label();
            this.pnlHome = new System.Windows.Forms.Panel();
            this.pnlHomeMain = new System.Windows.Forms.Panel();
            this.lblLoadError = new System.Windows.Forms.Label();
            this.chkAutoCheck = new System.Windows.Forms.CheckBox();
            this.gpHomeCommand = new System.Windows.Forms.GroupBox();
            this.btnCheck = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.pnlHome.SuspendLayout();
            this.pnlHomeMain.SuspendLayout();
            this.gpHomeCommand.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCurrentVersionLabel
            // 
            this.lblCurrentVersionLabel.AutoSize = true;
            this.lblCurrentVersionLabel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lblCurrentVersionLabel.Location = new System.Drawing.Point(28, 24);
            this.lblCurrentVersionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCurrentVersionLabel.Name = "lblCurrentVersionLabel";
            this.lblCurrentVersionLabel.Size = new System.Drawing.Size(126, 21);
            this.lblCurrentVersionLabel.TabIndex = 0;
            this.lblCurrentVersionLabel.Text = "Current Version: ";
            // 
            // lblLatestVersionLabel
            // 
            this.lblLatestVersionLabel.AutoSize = true;
            this.lblLatestVersionLabel.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lblLatestVersionLabel.Location = new System.Drawing.Point(28, 57);
            this.lblLatestVersionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLatestVersionLabel.Name = "lblLatestVersionLabel";
            this.lblLatestVersionLabel.Size = new System.Drawing.Size(114, 21);
            this.lblLatestVersionLabel.TabIndex = 1;
            this.lblLatestVersionLabel.Text = "Latest Version: ";
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Text = "notifyIcon1";
            this.notifyIcon1.Visible = true;
            // 
            // btnSkipThisVersion
            // 
            this.btnSkipThisVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSkipThisVersion.Location = new System.Drawing.Point(4, 16);
            this.btnSkipThisVersion.Margin = new System.Windows.Forms.Padding(2);
            this.btnSkipThisVersion.Name = "btnSkipThisVersion";
            this.btnSkipThisVersion.Size = new System.Drawing.Size(119, 33);
            this.btnSkipThisVersion.TabIndex = 2;
            this.btnSkipThisVersion.Text = "Skip This Version";
            this.btnSkipThisVersion.UseVisualStyleBackColor = true;
            this.btnSkipThisVersion.Visible = false;
            this.btnSkipThisVersion.Click += new System.EventHandler(this.btnSkipThisVersion_Click);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.Location = new System.Drawing.Point(127, 16);
            this.btnUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(92, 33);
            this.btnUpdate.TabIndex = 1;
            this.btnUpdate.Text = "Update Now";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Visible = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // lblCurrentVersion
            // 
            this.lblCurrentVersion.AutoSize = true;
            this.lblCurrentVersion.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lblCurrentVersion.Location = new System.Drawing.Point(171, 24);
            this.lblCurrentVersion.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCurrentVersion.Name = "lblCurrentVersion";
            this.lblCurrentVersion.Size = new System.Drawing.Size(16, 21);
            this.lblCurrentVersion.TabIndex = 3;
            this.lblCurrentVersion.Text = "-";
            // 
            // lblLatestVersion
            // 
            this.lblLatestVersion.AutoSize = true;
            this.lblLatestVersion.Font = new System.Drawing.Font("Segoe UI", 12F);
            this.lblLatestVersion.Location = new System.Drawing.Point(171, 57);
            this.lblLatestVersion.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLatestVersion.Name = "lblLatestVersion";
            this.lblLatestVersion.Size = new System.Drawing.Size(16, 21);
            this.lblLatestVersion.TabIndex = 4;
            this.lblLatestVersion.Text = "-";
            // 
            // lblCompatWarning
            // 
            this.lblCompatWarning.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblCompatWarning.ForeColor = System.Drawing.Color.Red;
            this.lblCompatWarning.Location = new System.Drawing.Point(26, 137);
            this.lblCompatWarning.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblCompatWarning.Name = "lblCompatWarning";
            this.lblCompatWarning.Size = new System.Drawing.Size(514, 38);
            this.lblCompatWarning.TabIndex = 5;
            this.lblCompatWarning.Text = "The current version is no longer compatible. Upgrade to the latest version to ensure it functions properly.";
            this.lblCompatWarning.Visible = false;
            // 
            // lblUpToDate
            // 
            this.lblUpToDate.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblUpToDate.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblUpToDate.Location = new System.Drawing.Point(26, 137);
            this.lblUpToDate.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblUpToDate.Name = "lblUpToDate";
            this.lblUpToDate.Size = new System.Drawing.Size(481, 21);
            this.lblUpToDate.TabIndex = 6;
            this.lblUpToDate.Text = "You are already on the latest version.";
            this.lblUpToDate.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(28, 150);
            this.progressBar.Margin = new System.Windows.Forms.Padding(2);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(168, 25);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 2;
            this.progressBar.Visible = false;
            // 
            // lblUpdateStatus
            // 
            this.lblUpdateStatus.AutoSize = true;
            this.lblUpdateStatus.Location = new System.Drawing.Point(212, 160);
            this.lblUpdateStatus.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblUpdateStatus.Name = "lblUpdateStatus";
            this.lblUpdateStatus.Size = new System.Drawing.Size(80, 15);
            this.lblUpdateStatus.TabIndex = 7;
            this.lblUpdateStatus.Text = "Update Status";
            this.lblUpdateStatus.Visible = false;
            // 
            // pnlHome
            // 
            this.pnlHome.Controls.Add(this.pnlHomeMain);
            this.pnlHome.Controls.Add(this.gpHomeCommand);
            this.pnlHome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHome.Location = new System.Drawing.Point(0, 0);
            this.pnlHome.Name = "pnlHome";
            this.pnlHome.Size = new System.Drawing.Size(544, 259);
            this.pnlHome.TabIndex = 10;
            // 
            // pnlHomeMain
            // 
            this.pnlHomeMain.Controls.Add(this.lblLoadError);
            this.pnlHomeMain.Controls.Add(this.chkAutoCheck);
            this.pnlHomeMain.Controls.Add(this.progressBar);
            this.pnlHomeMain.Controls.Add(this.lblUpdateStatus);
            this.pnlHomeMain.Controls.Add(this.lblUpToDate);
            this.pnlHomeMain.Controls.Add(this.lblCompatWarning);
            this.pnlHomeMain.Controls.Add(this.lblLatestVersion);
            this.pnlHomeMain.Controls.Add(this.lblCurrentVersionLabel);
            this.pnlHomeMain.Controls.Add(this.lblLatestVersionLabel);
            this.pnlHomeMain.Controls.Add(this.lblCurrentVersion);
            this.pnlHomeMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHomeMain.Location = new System.Drawing.Point(0, 0);
            this.pnlHomeMain.Name = "pnlHomeMain";
            this.pnlHomeMain.Size = new System.Drawing.Size(544, 203);
            this.pnlHomeMain.TabIndex = 8;
            // 
            // lblLoadError
            // 
            this.lblLoadError.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.lblLoadError.ForeColor = System.Drawing.Color.Red;
            this.lblLoadError.Location = new System.Drawing.Point(28, 137);
            this.lblLoadError.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLoadError.Name = "lblLoadError";
            this.lblLoadError.Size = new System.Drawing.Size(507, 38);
            this.lblLoadError.TabIndex = 10;
            this.lblLoadError.Text = "The current version is no longer compatible. Upgrade to the latest version to ensure it functions properly.";
            this.lblLoadError.Visible = false;
            // 
            // chkAutoCheck
            // 
            this.chkAutoCheck.AutoSize = true;
            this.chkAutoCheck.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.chkAutoCheck.Location = new System.Drawing.Point(26, 97);
            this.chkAutoCheck.Name = "chkAutoCheck";
            this.chkAutoCheck.Size = new System.Drawing.Size(223, 23);
            this.chkAutoCheck.TabIndex = 8;
            this.chkAutoCheck.Text = "Automatically check for updates";
            this.chkAutoCheck.UseVisualStyleBackColor = true;
            this.chkAutoCheck.CheckedChanged += new System.EventHandler(this.chkAutoCheck_CheckedChanged);
            // 
            // gpHomeCommand
            // 
            this.gpHomeCommand.Controls.Add(this.btnCheck);
            this.gpHomeCommand.Controls.Add(this.btnSkipThisVersion);
            this.gpHomeCommand.Controls.Add(this.btnClose);
            this.gpHomeCommand.Controls.Add(this.btnUpdate);
            this.gpHomeCommand.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gpHomeCommand.Location = new System.Drawing.Point(0, 203);
            this.gpHomeCommand.Name = "gpHomeCommand";
            this.gpHomeCommand.Size = new System.Drawing.Size(544, 56);
            this.gpHomeCommand.TabIndex = 10;
            this.gpHomeCommand.TabStop = false;
            // 
            // btnCheck
            // 
            this.btnCheck.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.btnCheck.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCheck.Location = new System.Drawing.Point(5, 15);
            this.btnCheck.Margin = new System.Windows.Forms.Padding(2);
            this.btnCheck.Name = "btnCheck";
            this.btnCheck.Size = new System.Drawing.Size(92, 33);
            this.btnCheck.TabIndex = 4;
            this.btnCheck.Text = "Check";
            this.btnCheck.UseVisualStyleBackColor = true;
            this.btnCheck.Visible = false;
            this.btnCheck.Click += new System.EventHandler(this.btnCheck_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(455, 16);
            this.btnClose.Margin = new System.Windows.Forms.Padding(2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(78, 33);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // frmVersionUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(544, 259);
            this.Controls.Add(this.pnlHome);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmVersionUpdate";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ZaldaTix Hardware Agent Update";
            this.Load += new System.EventHandler(this.frmVersionUpdate_Load);
            this.pnlHome.ResumeLayout(false);
            this.pnlHomeMain.ResumeLayout(false);
            this.pnlHomeMain.PerformLayout();
            this.gpHomeCommand.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lblCurrentVersionLabel;
        private System.Windows.Forms.Label lblLatestVersionLabel;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.Label lblCurrentVersion;
        private System.Windows.Forms.Label lblLatestVersion;
        private System.Windows.Forms.Label lblCompatWarning;
        private System.Windows.Forms.Label lblUpToDate;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lblUpdateStatus;
        private System.Windows.Forms.Button btnSkipThisVersion;
        private System.Windows.Forms.Panel pnlHome;
        private System.Windows.Forms.GroupBox gpHomeCommand;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Panel pnlHomeMain;
        private System.Windows.Forms.CheckBox chkAutoCheck;
        private System.Windows.Forms.Button btnCheck;
        private System.Windows.Forms.Label lblLoadError;
    }
}
