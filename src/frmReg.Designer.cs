namespace CryptoRegLib
{
    partial class frmReg
    {
        private void InitializeComponent()
        {
            this.lblApplicationName = new System.Windows.Forms.Label();
            this.lblSerialNumber = new System.Windows.Forms.Label();
            this.lblInstallationDate = new System.Windows.Forms.Label();
            this.lblAttempt = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.lblCompanyName = new System.Windows.Forms.Label();
            this.txtCompanyName = new System.Windows.Forms.TextBox();
            this.lblRegistrationCode = new System.Windows.Forms.Label();
            this.txtRegistrationCode = new System.Windows.Forms.TextBox();
            this.lnkRegistration = new System.Windows.Forms.LinkLabel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblApplicationName
            // 
            this.lblApplicationName.Location = new System.Drawing.Point(12, 9);
            this.lblApplicationName.Name = "lblApplicationName";
            this.lblApplicationName.Size = new System.Drawing.Size(300, 20);
            // 
            // lblSerialNumber
            // 
            this.lblSerialNumber.Location = new System.Drawing.Point(12, 32);
            this.lblSerialNumber.Name = "lblSerialNumber";
            this.lblSerialNumber.Size = new System.Drawing.Size(300, 20);
            // 
            // lblInstallationDate
            // 
            this.lblInstallationDate.Location = new System.Drawing.Point(12, 55);
            this.lblInstallationDate.Name = "lblInstallationDate";
            this.lblInstallationDate.Size = new System.Drawing.Size(300, 20);
            // 
            // lblAttempt
            // 
            this.lblAttempt.Location = new System.Drawing.Point(12, 78);
            this.lblAttempt.Name = "lblAttempt";
            this.lblAttempt.Size = new System.Drawing.Size(300, 20);
            // 
            // lblUserName
            // 
            this.lblUserName.Location = new System.Drawing.Point(12, 107);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(110, 20);
            this.lblUserName.Text = "User name:";
            // 
            // txtUserName
            // 
            this.txtUserName.Location = new System.Drawing.Point(128, 104);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(184, 20);
            // 
            // lblCompanyName
            // 
            this.lblCompanyName.Location = new System.Drawing.Point(12, 133);
            this.lblCompanyName.Name = "lblCompanyName";
            this.lblCompanyName.Size = new System.Drawing.Size(110, 20);
            this.lblCompanyName.Text = "Company:";
            // 
            // txtCompanyName
            // 
            this.txtCompanyName.Location = new System.Drawing.Point(128, 130);
            this.txtCompanyName.Name = "txtCompanyName";
            this.txtCompanyName.Size = new System.Drawing.Size(184, 20);
            // 
            // lblRegistrationCode
            // 
            this.lblRegistrationCode.Location = new System.Drawing.Point(12, 159);
            this.lblRegistrationCode.Name = "lblRegistrationCode";
            this.lblRegistrationCode.Size = new System.Drawing.Size(110, 20);
            this.lblRegistrationCode.Text = "Registration code:";
            // 
            // txtRegistrationCode
            // 
            this.txtRegistrationCode.Location = new System.Drawing.Point(128, 156);
            this.txtRegistrationCode.Name = "txtRegistrationCode";
            this.txtRegistrationCode.Size = new System.Drawing.Size(184, 20);
            // 
            // lnkRegistration
            // 
            this.lnkRegistration.Location = new System.Drawing.Point(12, 185);
            this.lnkRegistration.Name = "lnkRegistration";
            this.lnkRegistration.Size = new System.Drawing.Size(300, 20);
            this.lnkRegistration.Text = "Buy a registration code";
            this.lnkRegistration.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkRegistration_LinkClicked);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(156, 214);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(237, 214);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "Cancel";
            // 
            // frmReg
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(324, 249);
            this.Controls.Add(this.lblApplicationName);
            this.Controls.Add(this.lblSerialNumber);
            this.Controls.Add(this.lblInstallationDate);
            this.Controls.Add(this.lblAttempt);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.lblCompanyName);
            this.Controls.Add(this.txtCompanyName);
            this.Controls.Add(this.lblRegistrationCode);
            this.Controls.Add(this.txtRegistrationCode);
            this.Controls.Add(this.lnkRegistration);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmReg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Registration";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmReg_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.frmReg_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblApplicationName;
        private System.Windows.Forms.Label lblSerialNumber;
        private System.Windows.Forms.Label lblInstallationDate;
        private System.Windows.Forms.Label lblAttempt;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblCompanyName;
        private System.Windows.Forms.TextBox txtCompanyName;
        private System.Windows.Forms.Label lblRegistrationCode;
        private System.Windows.Forms.TextBox txtRegistrationCode;
        private System.Windows.Forms.LinkLabel lnkRegistration;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
