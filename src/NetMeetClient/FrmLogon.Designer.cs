namespace NetMeetClient
{
    partial class FrmLogon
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
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnLogon = new System.Windows.Forms.Button();
            this.btnRoster = new System.Windows.Forms.Button();
            this.txtIP = new System.Windows.Forms.TextBox();
            this.lblIP = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtPwd = new System.Windows.Forms.TextBox();
            this.lblPwd = new System.Windows.Forms.Label();
            this.grpSet = new System.Windows.Forms.GroupBox();
            this.numPort = new System.Windows.Forms.NumericUpDown();
            this.btnClearData = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpSet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).BeginInit();
            this.SuspendLayout();
            // 
            // btnLogon
            // 
            this.btnLogon.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnLogon.Location = new System.Drawing.Point(62, 294);
            this.btnLogon.Name = "btnLogon";
            this.btnLogon.Size = new System.Drawing.Size(138, 36);
            this.btnLogon.TabIndex = 4;
            this.btnLogon.Text = "Logon";
            this.btnLogon.UseVisualStyleBackColor = true;
            this.btnLogon.Click += new System.EventHandler(this.btnLogon_Click);
            // 
            // btnRoster
            // 
            this.btnRoster.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnRoster.Location = new System.Drawing.Point(29, 213);
            this.btnRoster.Name = "btnRoster";
            this.btnRoster.Size = new System.Drawing.Size(288, 36);
            this.btnRoster.TabIndex = 3;
            this.btnRoster.Text = "Roster";
            this.btnRoster.UseVisualStyleBackColor = true;
            this.btnRoster.Click += new System.EventHandler(this.btnRoster_Click);
            // 
            // txtIP
            // 
            this.txtIP.Location = new System.Drawing.Point(29, 109);
            this.txtIP.Name = "txtIP";
            this.txtIP.Size = new System.Drawing.Size(186, 24);
            this.txtIP.TabIndex = 0;
            this.txtIP.Text = "192.168.1.100";
            // 
            // lblIP
            // 
            this.lblIP.AutoSize = true;
            this.lblIP.Location = new System.Drawing.Point(29, 89);
            this.lblIP.Name = "lblIP";
            this.lblIP.Size = new System.Drawing.Size(143, 15);
            this.lblIP.TabIndex = 1;
            this.lblIP.Text = "Server IP Address";
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.Location = new System.Drawing.Point(221, 89);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(39, 15);
            this.lblPort.TabIndex = 1;
            this.lblPort.Text = "Port";
            // 
            // txtPwd
            // 
            this.txtPwd.Location = new System.Drawing.Point(29, 171);
            this.txtPwd.Name = "txtPwd";
            this.txtPwd.PasswordChar = '*';
            this.txtPwd.Size = new System.Drawing.Size(288, 24);
            this.txtPwd.TabIndex = 2;
            // 
            // lblPwd
            // 
            this.lblPwd.AutoSize = true;
            this.lblPwd.Location = new System.Drawing.Point(29, 151);
            this.lblPwd.Name = "lblPwd";
            this.lblPwd.Size = new System.Drawing.Size(127, 15);
            this.lblPwd.TabIndex = 1;
            this.lblPwd.Text = "Server Password";
            // 
            // grpSet
            // 
            this.grpSet.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
            this.grpSet.Controls.Add(this.numPort);
            this.grpSet.Controls.Add(this.btnClearData);
            this.grpSet.Controls.Add(this.btnRoster);
            this.grpSet.Controls.Add(this.txtName);
            this.grpSet.Controls.Add(this.txtPwd);
            this.grpSet.Controls.Add(this.txtIP);
            this.grpSet.Controls.Add(this.lblName);
            this.grpSet.Controls.Add(this.lblIP);
            this.grpSet.Controls.Add(this.lblPwd);
            this.grpSet.Controls.Add(this.lblPort);
            this.grpSet.Location = new System.Drawing.Point(33, 16);
            this.grpSet.Name = "grpSet";
            this.grpSet.Size = new System.Drawing.Size(346, 264);
            this.grpSet.TabIndex = 2;
            this.grpSet.TabStop = false;
            // 
            // numPort
            // 
            this.numPort.Location = new System.Drawing.Point(221, 110);
            this.numPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numPort.Name = "numPort";
            this.numPort.Size = new System.Drawing.Size(96, 24);
            this.numPort.TabIndex = 4;
            this.numPort.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numPort.Value = new decimal(new int[] {
            8899,
            0,
            0,
            0});
            // 
            // btnClearData
            // 
            this.btnClearData.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnClearData.Location = new System.Drawing.Point(29, 259);
            this.btnClearData.Name = "btnClearData";
            this.btnClearData.Size = new System.Drawing.Size(288, 36);
            this.btnClearData.TabIndex = 3;
            this.btnClearData.Text = "Clear Local Data";
            this.btnClearData.UseVisualStyleBackColor = true;
            this.btnClearData.Visible = false;
            this.btnClearData.Click += new System.EventHandler(this.btnClearData_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(29, 47);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(288, 24);
            this.txtName.TabIndex = 2;
            this.txtName.Text = "Meeting 1";
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(29, 27);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(151, 15);
            this.lblName.TabIndex = 1;
            this.lblName.Text = "Local Meeting Name";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.Location = new System.Drawing.Point(212, 294);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(138, 36);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Canncel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FrmLogon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(409, 353);
            this.Controls.Add(this.grpSet);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnLogon);
            this.Font = new System.Drawing.Font("宋体", 11F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLogon";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Logon";
            this.Load += new System.EventHandler(this.FrmLogon_Load);
            this.grpSet.ResumeLayout(false);
            this.grpSet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPort)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnLogon;
        private System.Windows.Forms.Button btnRoster;
        private System.Windows.Forms.TextBox txtIP;
        private System.Windows.Forms.Label lblIP;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtPwd;
        private System.Windows.Forms.Label lblPwd;
        private System.Windows.Forms.GroupBox grpSet;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.NumericUpDown numPort;
        private System.Windows.Forms.Button btnClearData;
    }
}
