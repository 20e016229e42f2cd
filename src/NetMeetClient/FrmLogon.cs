/*
 * Logon dialog that restores the saved meeting name, address and port. It enables Logon only when
 * a trimmed name is present and VoteClient reports a roster. Logon passes the address, port and a
 * Name/Pwd pair list to VoteClient.NClient and opens it, then saves the settings. When
 * ConnectState is above zero, the same button closes the connection and sets ReLogon instead.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NetMeetClient
{
    internal partial class FrmLogon : Form
    {
        internal FrmLogon()
        {
            InitializeComponent();
        }

        private void FrmLogon_Load(object sender, EventArgs e)
        {
            txtName.Text = Properties.Settings.Default.MeetName;  
            txtIP.Text = Properties.Settings.Default.ConnectAddress;
            // A saved port outside numPort's 0–65535 range makes the Value setter throw; it is
            // ignored, leaving the designer default.
            try{ numPort.Value = Properties.Settings.Default.ConnectPort; } 
            catch{}

            // Runs after the name is restored, so the button state reflects the loaded settings.
            SetEnabled();
        }

        public void ShowMsg(string msg)
        {
            // Invoke shows the message and then resets the cursor and button on the form's UI
            // thread, so ShowMsg can be called from another thread.
            Invoke(new MessageBoxShow(MessageBoxShow_F),msg); 
        }

        private delegate void MessageBoxShow(string msg);

        /// <summary>
        /// Undoes the wait cursor and disabled button set by Logon.
        /// </summary>
        void MessageBoxShow_F(string msg)
        {
            MessageBox.Show(msg);
            this.Cursor = Cursors.Default;
            btnLogon.Enabled = true;
        }

        /// <summary>
        /// Set true when a logon click closes an existing connection, and cleared at the start of
        /// each Logon.
        /// </summary>
        public bool ReLogon = false;
        private void btnRoster_Click(object sender, EventArgs e)
        {
            if (!VoteClient.HasRoster)
            {
                // The roster window opens only when ImportRoster returns more than zero.
                if (VoteClient.ImportRoster() > 0) new FrmRoster().ShowDialog();
            }
            else
            {
                new FrmRoster().ShowDialog();
            }
           
            // The roster may have changed, so the button caption and Logon state are refreshed.
            SetEnabled();
        }
        /// <summary>
        /// On success the wait cursor and disabled button stay as set here; only the error path
        /// restores them, through ShowMsg.
        /// </summary>
        public void Logon()
        {
            try
            {
                ReLogon = false;
                this.Cursor = Cursors.WaitCursor;
                btnLogon.Enabled = false;
                List<KeyValuePair<string,string>> lstClientData = new List<KeyValuePair<string,string>>();

                lstClientData.Add(new KeyValuePair<string,string>("Name",ClientName));   
                lstClientData.Add(new KeyValuePair<string,string>("Pwd",ConnectPwd));
                VoteClient.NClient.Setup(txtIP.Text, (int)numPort.Value, lstClientData);
                VoteClient.NClient.Open();
            }
            catch(Exception ex)
            {
                   ShowMsg(string.Concat(ex));
            }
        }
        
        private void btnLogon_Click(object sender, EventArgs e)
        {
            try
            {
                // A positive ConnectState counts as connected, so this click only closes.
                if (VoteClient.ConnectState > 0)
                { 
                    VoteClient.NClient.Close();
                    
                    ReLogon = true;
                    return;
                }

                // Logon catches its own errors, so the settings below are saved even when opening
                // fails.
                Logon();

                //保存param配置信息
                Properties.Settings.Default.MeetName = txtName.Text;
                Properties.Settings.Default.ConnectAddress = txtIP.Text;

                Properties.Settings.Default.ConnectPort = (int)numPort.Value;
                Properties.Settings.Default.Save();
            }
            catch(Exception ex)
            {
                MessageBox.Show(string.Concat(ex));
            }
        }

        private void btnClearData_Click(object sender, EventArgs e)
        {

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            SetEnabled();
        }

        private string ClientName
        {
            // Only trailing whitespace is removed; a name of spaces alone has length 0 and keeps
            // Logon disabled.
            get { return txtName.Text.TrimEnd(); }
        }
        private string ConnectPwd
        {
            get { return txtPwd.Text.TrimEnd(); }
        }

        private void SetEnabled()
        {
            // Both a non-blank name and a loaded roster are required.
            btnLogon.Enabled = ClientName.Length > 0 && VoteClient.HasRoster;
            if (VoteClient.HasRoster)
            {
                btnRoster.Text = "View Roster(" + VoteClient.RosterCount + ")";
            }
            else
            {
                btnRoster.Text = "Import Roster";
            }
        }
    }
}
