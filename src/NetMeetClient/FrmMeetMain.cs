/*
 * Main window of a voting client. On load it starts the SDK server and a 300 ms polling timer,
 * registers itself with VoteClient, resets the status bar, loads the roster, asks for logon and
 * reads saved vote data. Each timer tick refreshes the connection state and turns every key press
 * reported by the server into a SendVote message for VoteClient. Records passed to AddData are
 * stored in DicVoteData by KeyID and pushed to the detail and chart windows if those are open. The
 * chart and detail windows live in static fields, so one instance of each is reused. Closing stops
 * the timer, sends a ToExit request and sets Program.IsExitApp.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using ProService;
using NetLib;

namespace NetMeetClient
{
    internal class FrmMeetMain : Form
    {
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tssBaseConnectState;
        private ToolStripStatusLabel tssBaseChannel;
        private ToolStripStatusLabel tssNetConnectState;
        private ToolStripStatusLabel tssMeetState;
        private Panel pnlMain;
        private Panel pnlTools;
        private Button btnShowChart;
        private Button btnLogon;
        private PictureBox picMainScreen;
        private Button btnShowDetail;
        private Button btnClose;
        private ToolStripStatusLabel tssMeetName;
        private Button btnToolKit;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Created and started in Load, and stopped first in FormClosed so that no tick calls the
        /// server during shutdown.
        /// </summary>
        private Timer TmrRun = null;

        /// <summary>
        /// Static so that one chart window and one detail window are shared; the button handlers
        /// create a new one only when IsAvailableForm rejects the stored instance.
        /// </summary>
        static internal FrmVoteChart FmVoteChart = null;
        static internal FrmVoteDetail FmVoteDetail = null;
        /// <summary>
        /// Vote records keyed by KeyID. The field stays null until LoadVoteData runs, and after
        /// that call it is never null.
        /// </summary>
        public Dictionary<string, Dictionary<string,object>> DicVoteData = null;
        //------------------------------------------------------

        //初始化
        internal FrmMeetMain()
        {
            InitializeComponent();
        }

        #region FormEvent-------------------------------------------


        //窗体载入
        private void FrmMeetMain_Load(object sender, EventArgs e)
        {
            try
            {
                // Clears the image that the designer loads from resources.
                picMainScreen.Image = null;

                // The server must be initialized before the timer starts, because every tick calls
                // RefreshConnectState and ServerRequest.
                SDKServer.InitServer();

                TmrRun = new Timer();
                TmrRun.Interval = 300;
                TmrRun.Tick += TmrRun_Tick;
                TmrRun.Enabled = true;

                VoteClient.ClientInit();
                // Gives VoteClient a reference back to this form.
                VoteClient.FmMeetMain = this;

                // Puts every status label into its disconnected or empty state; ShowVoteState("")
                // blanks the status text.
                SetBaseConnectStatus("");
                ShowMeetConnect(false);
                ShowVoteState("");
                tssBaseChannel.Text = "";

                VoteClient.LoadRoster();

                // Close does not end this method, so LoadVoteData below still runs when the logon
                // is not confirmed.
                if (VoteClient.ShowLogon() != DialogResult.OK) Close();

                LoadVoteData();
            }
            catch (Exception ex)
            {
                // Any startup failure is shown with the full exception text, and the form stays
                // open.
                MessageBox.Show("" + ex);
            }
        }

        //窗体显示
        private void FrmMeetMain_Shown(object sender, EventArgs e)
        {
            
        }

        //窗体关闭时
        private void FrmMeetMain_FormClosing(object sender, FormClosingEventArgs e)
        {
             
        }
        //窗体关闭后
        private void FrmMeetMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                // The timer is stopped before the exit request so that polling cannot interleave
                // with it.
                TmrRun.Stop();
                VoteClient.Delay(10);
                try
                {
                    // A failure of the exit request is swallowed, so the exit flag below is still
                    // set.
                    Param pa = new Param();
                    pa.Pa["ToExit"] = "";
                    SDKServer.ServerRequest(pa);
                }
                catch { }

                VoteClient.Delay(100);
            }
            catch { }
            // Set whether or not the steps above threw.
            Program.IsExitApp = true;

        }
        #endregion   

        //定时器处理
        private void TmrRun_Tick(object sender, EventArgs e)
        {
            // Runs every 300 ms on the UI thread.
            SDKServer.RefreshConnectState();
            GetKeyPress();
        }
 
        //信息显示
        private delegate void MessageBoxShow(string msg);

        public void ShowMsg(string msg)
        {
            // Invoke moves the call to the UI thread and blocks the caller until the message box
            // is dismissed.
            this.Invoke(new MessageBoxShow(MessageBoxShow_F), msg);
        }
        private void MessageBoxShow_F(string msg)
        {
            MessageBox.Show(msg);
        }

        //显示图片
        public void ShowMainImg(Image img)
        {
            // Does not marshal, so callers on other threads must switch to the UI thread
            // themselves.
            picMainScreen.Image = img;
        }
     
        public void ShowMeetConnect(bool isConnect)
        {
            tssMeetName.Text = "Meet Name:" + Properties.Settings.Default.MeetName;
            if (isConnect)
            {
                tssNetConnectState.ForeColor = Color.Blue;
                tssNetConnectState.Text = "Service is connected:"
                    + Properties.Settings.Default.ConnectAddress + ":"
                    + Properties.Settings.Default.ConnectPort;
            }
            else
            {
                tssNetConnectState.ForeColor = Color.Red;
                tssNetConnectState.Text = "Service not connected:"
                    + Properties.Settings.Default.ConnectAddress + ":"
                    + Properties.Settings.Default.ConnectPort;
            }
        }

        /// <summary>
        /// Null or empty means not connected, shown in red; anything else is appended to the text
        /// in green.
        /// </summary>
        internal void SetBaseConnectStatus(string connectIDs)
        {
            if (string.IsNullOrEmpty(connectIDs))
            {
                tssBaseConnectState.Text = "Base station not connected";
                tssBaseConnectState.ForeColor = Color.Red;
            }
            else
            {
                tssBaseConnectState.Text = "Base station is connected:" + connectIDs;
                tssBaseConnectState.ForeColor = Color.Green;
            }
        }

        public void ShowVoteState(string voteType)
        {
            tssMeetState.Text = "Status:";
            // "Stop" gives "Status:Stop Response"; "" clears the label; any other value, such as
            // "Start", gives "Status:Start Response".
            switch (voteType)
            {
                case "Stop":
                    tssMeetState.Text += "Stop Response";
                    break;
                case "":
                    tssMeetState.Text = "";
                    break;
                default:
                    tssMeetState.Text += "Start Response";
                    break;

            }
        }
        //关闭
        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        //登录
        private void btnLogon_Click(object sender, EventArgs e)
        {
            VoteClient.ShowLogon();
        }

        //显示图表
        private void btnShowChart_Click(object sender, EventArgs e)
        {
            // Reuses or recreates the chart window, then redraws it from the current data.
            if (!VoteClient.IsAvailableForm(FmVoteChart)) FmVoteChart = new FrmVoteChart();
            FmVoteChart.Show();
            FmVoteChart.BringToFront();
            FmVoteChart.ShowChart();
        }
        //显示详情
        private void btnShowDetail_Click(object sender, EventArgs e)
        {
            if (!VoteClient.IsAvailableForm(FmVoteDetail)) FmVoteDetail = new FrmVoteDetail();
            FmVoteDetail.Show();
            FmVoteDetail.BringToFront();
        }

        //工具集
        private void btnToolKit_Click(object sender, EventArgs e)
        {
            // BeginInvoke defers the toolkit until after this click handler returns.
            this.BeginInvoke(new MethodInvoker(() => { SDKServer.ShowToolKit(); }));
        }

        #region DataFile----------------------------------

        /// <summary>
        /// 保存投票数据文件名
        /// </summary>
        private string VoteDataFile { get { return AppDomain.CurrentDomain.BaseDirectory + "VoteData.dat"; } }

        public void SaveVoteData()
        {
            // When no data has been loaded yet, this call only loads the data and writes nothing.
            if (DicVoteData == null)
            {
                LoadVoteData();
            }
            else
            {
                // The whole dictionary is written as JSON and replaces the file's contents.
                string txt = MyJson.Serialize(DicVoteData);
                System.IO.File.WriteAllText(VoteDataFile, txt);
            }
        }

        public void LoadVoteData()
        {
            // A missing file leaves DicVoteData as it was.
            if (System.IO.File.Exists(VoteDataFile))
            {
                string txt = System.IO.File.ReadAllText(VoteDataFile);
                DicVoteData = MyJson.Deserialize<Dictionary<string, Dictionary<string, object>>>(txt);
            }
            // Guarantees a non-null dictionary when the file is absent or deserializes to null.
            if (DicVoteData == null) DicVoteData = new Dictionary<string, Dictionary<string, object>>();
        }




        #endregion
        /// <summary>
        /// 获取键盘按键信息
        /// </summary>
 
        //获取按键
        public void GetKeyPress()
        {
            // The reply carries the GetKeyPress key only when there are presses to report. Its
            // value is a serialized map of KeyData, and each entry becomes one SendVote message
            // stamped with the local time.
            Param pa = new Param();
            pa.Pa.Add("GetKeyPress", "");
            Param pa2 = SDKServer.ServerRequest(pa);
            if (pa2.Pa.ContainsKey("GetKeyPress"))
            {
                Dictionary<string, KeyData> keyPress = MyService.DeserializeObj<Dictionary<string, KeyData>>(pa2.Pa["GetKeyPress"].ToString());

                foreach (var item in keyPress)
                {
                    Dictionary<string, object> dicData = new Dictionary<string, object>();
                    dicData.Add("SendType", "SendVote");
                    dicData.Add("KeyID", item.Value.KeyID);
                    dicData.Add("KeyValue", item.Value.KeyValue);
                    dicData.Add("Speed", item.Value.Speed);
                    dicData.Add("Time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                    VoteClient.SendMsg(dicData);
                }


            }
        }

        //添加数据
        public void AddData(Dictionary<string, object> dicData)
        {
            // A later record with the same KeyID replaces the earlier one. A null KeyID becomes
            // "". DicVoteData must already exist, which LoadVoteData ensures.
            string keyID = "" + dicData["KeyID"];
            if (DicVoteData.ContainsKey(keyID)) DicVoteData[keyID] = dicData;
            else DicVoteData.Add(keyID, dicData);

            //分会场详情表
            if (VoteClient.IsAvailableForm(FmVoteDetail))
            {
                // The detail window receives only the new record, while the chart below is redrawn
                // in full.
                FmVoteDetail.AddData(dicData);
            }
            //分会场图表
            if (VoteClient.IsAvailableForm(FmVoteChart))
            {
                FmVoteChart.ShowChart();
            }
        }

        #region Designer-------------------------------------------

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The status label texts set here are placeholders that Load overwrites through
        /// SetBaseConnectStatus, ShowMeetConnect and ShowVoteState.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMeetMain));
            this.statusStrip1 = new StatusStrip();
            this.tssBaseConnectState = new ToolStripStatusLabel();
            this.tssBaseChannel = new ToolStripStatusLabel();
            this.tssMeetName = new ToolStripStatusLabel();
            this.tssNetConnectState = new ToolStripStatusLabel();
            this.tssMeetState = new ToolStripStatusLabel();
            this.pnlMain = new Panel();
            this.picMainScreen = new PictureBox();
            this.pnlTools = new Panel();
            this.btnClose = new Button();
            this.btnToolKit = new Button();
            this.btnShowDetail = new Button();
            this.btnShowChart = new Button();
            this.btnLogon = new Button();
            this.statusStrip1.SuspendLayout();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMainScreen)).BeginInit();
            this.pnlTools.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.tssBaseConnectState,
            this.tssBaseChannel,
            this.tssMeetName,
            this.tssNetConnectState,
            this.tssMeetState});
            this.statusStrip1.Location = new Point(0, 489);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(864, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tssBaseConnectState
            // 
            this.tssBaseConnectState.ForeColor = Color.Blue;
            this.tssBaseConnectState.Name = "tssBaseConnectState";
            this.tssBaseConnectState.Size = new Size(83, 17);
            this.tssBaseConnectState.Text = "基站 1 已连接";
            // 
            // tssBaseChannel
            // 
            this.tssBaseChannel.Name = "tssBaseChannel";
            this.tssBaseChannel.Size = new Size(51, 17);
            this.tssBaseChannel.Text = "频点：7";
            this.tssBaseChannel.Visible = false;
            // 
            // tssMeetName
            // 
            this.tssMeetName.Name = "tssMeetName";
            this.tssMeetName.Size = new Size(135, 17);
            this.tssMeetName.Text = "分会场名称：我是会场1";
            // 
            // tssNetConnectState
            // 
            this.tssNetConnectState.ForeColor = Color.Blue;
            this.tssNetConnectState.Name = "tssNetConnectState";
            this.tssNetConnectState.Size = new Size(190, 17);
            this.tssNetConnectState.Text = "服务已连接：192.168.0.119:1199";
            // 
            // tssMeetState
            // 
            this.tssMeetState.Name = "tssMeetState";
            this.tssMeetState.Size = new Size(169, 17);
            this.tssMeetState.Text = "会议状态：正在投票/停止投票";
            // 
            // pnlMain
            // 
            this.pnlMain.BackColor = Color.Black;
            this.pnlMain.Controls.Add(this.picMainScreen);
            this.pnlMain.Controls.Add(this.pnlTools);
            this.pnlMain.Dock = DockStyle.Fill;
            this.pnlMain.Location = new Point(0, 0);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Size = new Size(864, 489);
            this.pnlMain.TabIndex = 3;
            // 
            // picMainScreen
            // 
            this.picMainScreen.BackColor = Color.White;
            this.picMainScreen.Dock = DockStyle.Fill;
            this.picMainScreen.Image = ((Image)(resources.GetObject("picMainScreen.Image")));
            this.picMainScreen.Location = new Point(0, 0);
            this.picMainScreen.Name = "picMainScreen";
            this.picMainScreen.Size = new Size(864, 445);
            this.picMainScreen.SizeMode = PictureBoxSizeMode.Zoom;
            this.picMainScreen.TabIndex = 4;
            this.picMainScreen.TabStop = false;
            // 
            // pnlTools
            // 
            this.pnlTools.BackColor = SystemColors.Control;
            this.pnlTools.Controls.Add(this.btnClose);
            this.pnlTools.Controls.Add(this.btnToolKit);
            this.pnlTools.Controls.Add(this.btnShowDetail);
            this.pnlTools.Controls.Add(this.btnShowChart);
            this.pnlTools.Controls.Add(this.btnLogon);
            this.pnlTools.Dock = DockStyle.Bottom;
            this.pnlTools.Location = new Point(0, 445);
            this.pnlTools.Name = "pnlTools";
            this.pnlTools.Size = new Size(864, 44);
            this.pnlTools.TabIndex = 0;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.btnClose.AutoSize = true;
            this.btnClose.DialogResult = DialogResult.Cancel;
            this.btnClose.Location = new Point(722, 7);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(130, 30);
            this.btnClose.TabIndex = 10;
            this.btnClose.Text = "Exit";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnToolKit
            // 
            this.btnToolKit.Location = new Point(416, 7);
            this.btnToolKit.Name = "btnToolKit";
            this.btnToolKit.Size = new Size(130, 30);
            this.btnToolKit.TabIndex = 4;
            this.btnToolKit.Text = "Tool Kit";
            this.btnToolKit.UseVisualStyleBackColor = true;
            this.btnToolKit.Click += new EventHandler(this.btnToolKit_Click);
            // 
            // btnShowDetail
            // 
            this.btnShowDetail.Location = new Point(280, 7);
            this.btnShowDetail.Name = "btnShowDetail";
            this.btnShowDetail.Size = new Size(130, 30);
            this.btnShowDetail.TabIndex = 3;
            this.btnShowDetail.Text = "Show Detail";
            this.btnShowDetail.UseVisualStyleBackColor = true;
            this.btnShowDetail.Click += new EventHandler(this.btnShowDetail_Click);
            // 
            // btnShowChart
            // 
            this.btnShowChart.Location = new Point(144, 7);
            this.btnShowChart.Name = "btnShowChart";
            this.btnShowChart.Size = new Size(130, 30);
            this.btnShowChart.TabIndex = 2;
            this.btnShowChart.Text = "Show Chart";
            this.btnShowChart.UseVisualStyleBackColor = true;
            this.btnShowChart.Click += new EventHandler(this.btnShowChart_Click);
            // 
            // btnLogon
            // 
            this.btnLogon.Location = new Point(8, 7);
            this.btnLogon.Name = "btnLogon";
            this.btnLogon.Size = new Size(130, 30);
            this.btnLogon.TabIndex = 1;
            this.btnLogon.Text = "Logon";
            this.btnLogon.UseVisualStyleBackColor = true;
            this.btnLogon.Click += new EventHandler(this.btnLogon_Click);
            // 
            // FrmMeetMain
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(864, 511);
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.statusStrip1);
            this.Name = "FrmMeetMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Net Meetting Client";
            this.FormClosing += new FormClosingEventHandler(this.FrmMeetMain_FormClosing);
            this.FormClosed += new FormClosedEventHandler(this.FrmMeetMain_FormClosed);
            this.Load += new EventHandler(this.FrmMeetMain_Load);
            this.Shown += new EventHandler(this.FrmMeetMain_Shown);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMainScreen)).EndInit();
            this.pnlTools.ResumeLayout(false);
            this.pnlTools.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
