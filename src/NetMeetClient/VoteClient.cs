/*
 * Holds the client's shared state and handles traffic from the meeting server. ClientInit creates
 * the NetClient and hooks its events. Text messages are read as JSON dictionaries that drive
 * logon, vote clearing, vote start and single answers, and they update whichever forms are open;
 * binary messages are shown as images. The roster imported from Excel lives in DicRoster, is saved
 * as JSON beside the executable and is sent after logon. DicVotePar is forwarded to the toolkit
 * service and defines the options that GetVoteItemCount tallies.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using NetLib;
using System.Drawing;
using ProService;
using GeneralLib;
using System.Diagnostics;

namespace NetMeetClient
{
    class VoteClient
    {

        internal static NetClient NClient = null;
        internal static FrmMeetMain FmMeetMain = null;
        internal static FrmLogon FmLogon = null;
        internal static String KeyLogon = "KeyLogon";
        internal static String KeyStartVote = "StartVote";

        /// <summary>
        /// 0 closed, 1 session open, 2 logged on, -1 socket error, -2 logon refused.
        /// </summary>
        private static int mConnectState = 0;

        static String FileRoster = AppDomain.CurrentDomain.BaseDirectory + "Roster.dat";

        /// <summary>
        /// Rows keyed by their first cell, with the first sheet row stored under the empty key.
        /// </summary>
        public static Dictionary<String, List<String>> DicRoster = null;

        public static Dictionary<String, Object> DicVotePar = new Dictionary<string, object>();

        internal static void ClientInit()
        {
            MGA.Init();

            NClient = new NetClient();

            NClient.SessionConnected += new NetClient.DelSessionConnected(NClient_SessionConnected);
            NClient.SessionClosed += new NetClient.DelSessionClosed(NClient_SessionClosed);
            NClient.WebsocketError += new NetClient.DelWebsocketError(NClient_WebsocketError);
            NClient.MessageReceived += new NetClient.DelMessageReceived(NClient_MessageReceived);
            NClient.DataReceived += new NetClient.DelDataReceived(NClient_DataReceived);            
        }

        internal static DialogResult ShowLogon()
        {
            DialogResult result = DialogResult.None;

            // Shown modally. FmLogon is set only while the dialog is open, so the socket handlers
            // can reach it.
            FmLogon = new FrmLogon();
            FmLogon.ShowDialog();
            result = FmLogon.DialogResult;
            FmLogon = null;

            if (IsVisibleForm(FmMeetMain))
            {
                FmMeetMain.ShowMeetConnect( mConnectState == 2);
            }

            return result;
        }

        internal static int ConnectState
        {
            get
            {
                return mConnectState;
            }
        }

        private static void NClient_SessionConnected()
        {
            mConnectState = 1;
        }

        private static void NClient_SessionClosed()
        {
            mConnectState = 0;
            // If the logon dialog is still showing and its ReLogon flag is set, logon is retried
            // at once.
            if(IsVisibleForm(FmMeetMain))
            {
                FmMeetMain.ShowMeetConnect(mConnectState == 2);
            }

            if (IsVisibleForm(FmLogon))
            {
                if(FmLogon.ReLogon)FmLogon.Logon();
            }
        }

        public static bool IsAvailableForm(Form frm)
        {
            return frm != null && !frm.IsDisposed;
        }
        public static bool IsVisibleForm(Form frm)
        {
            return VoteClient.IsAvailableForm(frm) && frm.Visible;
        }
        private static void NClient_WebsocketError(Exception e)
        {
            mConnectState = -1;

            String strErr = e + "";
            // Only refused and timed-out sockets get a plain message; other errors show the
            // exception text. The text goes to the logon dialog if it is visible, else to the main
            // form.
            if (e is SocketException)
            {
                SocketException se = e as SocketException ;
                if (se.SocketErrorCode == SocketError.ConnectionRefused)
                    strErr = "The remote service may not be started, or the connection address and port are incorrect.";//远程服务可能没有启动，或者连接地址与端口不正确
                else if (se.SocketErrorCode == SocketError.TimedOut)
                    strErr = "Connection timed out, maybe the connection address is incorrect.";//连接超时，可能连接地址不正确
            }
            if (IsVisibleForm(FmLogon))
                FmLogon.ShowMsg(strErr);
            else if (IsVisibleForm(FmMeetMain))
                FmMeetMain.ShowMsg(strErr);
        }

        private static void NClient_MessageReceived(String value)
        {
            // One message can carry several of the keys below, and each block is checked in turn.
            Dictionary<String, Object> rpa = MyJson.Deserialize<Dictionary<String, Object>>(value);

            if (rpa.ContainsKey(KeyLogon))
            {
                String strState = rpa[KeyLogon] + "";
                if (strState == "OK")
                {
                    mConnectState = 2;
                    if (IsVisibleForm(FmLogon))
                    {
                        FmLogon.DialogResult = DialogResult.OK;
                        FmLogon.Close();
                    }

                    // Sends the roster as one message: "SendType" plus one entry per row,
                    // including the first row under "". DicRoster must not be null here.
                    Dictionary<String, Object> padata = new Dictionary<string, object>();
                    padata.Add("SendType", "SendRoster");
                    foreach (KeyValuePair<String, List<String>> pair in VoteClient.DicRoster)
                        padata.Add(pair.Key, pair.Value);
                    SendMsg(padata);
                }
                else
                {
                    // Any state other than "OK" is treated as the refusal text.
                    mConnectState = -2;
                    if (IsVisibleForm(FmLogon))
                    {
                        FmLogon.ShowMsg(strState);
                    }
                }
            }
          

            if (rpa.ContainsKey("ClearVote"))
            {
                // Empties and saves the stored answers and the detail grid; the redrawn chart then
                // gets zero for each option.
                if (IsVisibleForm(FmMeetMain))
                {
                    FmMeetMain.DicVoteData.Clear();
                    FmMeetMain.SaveVoteData();
                }

                if (IsVisibleForm(FrmMeetMain.FmVoteDetail))
                {
                    FrmMeetMain.FmVoteDetail.ClearData();
                }

                if (IsVisibleForm(FrmMeetMain.FmVoteChart))
                {
                    FrmMeetMain.FmVoteChart.ShowChart();
                }
                
            }

            if (rpa.ContainsKey(KeyStartVote))
            {
                if (IsVisibleForm(FmMeetMain))
                {
                    String vcmd = rpa[KeyStartVote] + "";
                    // The whole message, StartVote included, becomes the vote parameters and goes
                    // to the toolkit service. This happens only while the main form is visible.
                    DicVotePar = rpa;
                    SetVotePar();
                    FmMeetMain.ShowVoteState(vcmd);
                    FmMeetMain.SaveVoteData();
                }
                if (IsVisibleForm(FrmMeetMain.FmVoteChart))
                {
                    FrmMeetMain.FmVoteChart.ShowChart();
                }
            }

            // Each answer goes through the main form, which also stores it in DicVoteData; with no
            // main form the answer is not shown.
            if(rpa.ContainsKey("SendVoteAck") && IsAvailableForm(FmMeetMain))
            {
                Dictionary<String, Object> pa = new Dictionary<string, object>();
                // Each of these four keys must be present, because the indexer throws on a missing
                // key.
                pa.Add("KeyID", rpa["KeyID"]);
                pa.Add("KeyValue", rpa["KeyValue"]);
                pa.Add("Speed", rpa["Speed"]);
                pa.Add("Time", rpa["Time"]);
                FmMeetMain.AddData(pa);
            }
        }

        public static bool HasRoster
        {
            get
            {
                return DicRoster != null && DicRoster.Count > 0;
            }
        }
        public static int RosterCount
        {
            get
            {
                // Leaves out the first row kept under "". Example: that row plus 30 people gives
                // 31 entries and a count of 30.
                int iCnt = 0;
                if (DicRoster != null)
                    iCnt = DicRoster.Count - 1;
                return iCnt;
            }
        }
        public static long ImportRoster()
        {
            int iCnt = 0;
            // A cancelled dialog gives "", which fails File.Exists, so 0 is returned and the old
            // roster is kept.
            String strPath = OpenFileDialog("Excel(*.xls;*.xlsx)|*.xls;*.xlsx", "");
            if (!File.Exists(strPath)) return iCnt;

            ExcelOper oper = new ExcelOper();
            oper.OpenExcel(strPath);
            String[,] vs = oper.ImportToSheetBySheetNum(1);
            oper.CloseExcel();
            // An empty sheet, or a file that cannot be read, gives no grid and nothing is imported.
            if (vs == null) return iCnt;
            int iRows = vs.GetLength(0);
            int iCols = vs.GetLength(1);

            // From here the old roster is replaced. It is saved only when the sheet has at least
            // one cell.
            DicRoster = new Dictionary<string, List<string>>();
            if (iRows > 0 && iCols > 0)
            {
                for (int row = 0; row < iRows; row++)
                {
                    List<String> lstRow = new List<string>();
                    for(int col = 0;col < iCols;col++)
                    {
                        lstRow.Add(vs[row,col]);
                    }
                    // A repeated key keeps its first row. Example: the first row plus rows keyed
                    // 1, 2, 2 gives the entries "", 1 and 2, and a return value of 3.
                    if (row > 0)
                    {
                        String key = vs[row, 0];
                        if (!DicRoster.ContainsKey(key))
                            DicRoster.Add(key, lstRow);
                    }
                    else
                    {
                        DicRoster.Add( "", lstRow);
                    }
                }
                iCnt = DicRoster.Count;
                SaveRoster();
            }


            return iCnt;
        }

        public static void LoadRoster()
        {
            // A missing file, or JSON that yields null, leaves an empty roster rather than null.
            if (File.Exists(FileRoster))
            {
                String strRoster = File.ReadAllText(FileRoster);
                DicRoster = MyJson.Deserialize<Dictionary<String, List<String>>>(strRoster);
            }
            if (DicRoster == null) DicRoster = new Dictionary<string, List<string>>();
        }

        public static void SaveRoster()
        {
            // With nothing in memory this loads from disk instead of writing, so the file is never
            // overwritten with an empty roster.
            if (DicRoster == null) 
            {
                LoadRoster();
                return;    
            }
            String strRoster = MyJson.Serialize(DicRoster);
            File.WriteAllText(FileRoster, strRoster);
        }

        public static void SetVotePar()
        {
            Param pa = new Param();
            // The request carries the DicVotePar dictionary itself; errors are hidden by
            // ServerRequest.
            pa.Pa =  VoteClient.DicVotePar;
            
            SDKServer.ServerRequestSDK(pa);

        }

        public static Dictionary<String, double> GetVoteItemCount()
        {
            Dictionary<String, double> DicOut = new Dictionary<string, double>();
            Dictionary<String, double> dic = new Dictionary<string, double>();
            Dictionary<String, String> dicText = new Dictionary<string, string>();
            int itemCount = 0;
            if (DicVotePar.ContainsKey("ItemCount")) itemCount = DicVotePar["ItemCount"].Convert().ToInt;
            // Options are lettered from 65 up: ItemCount 3 gives A, B and C, labelled "1/A",
            // "2/B" and "3/C".
            for (int i = 1; i <= itemCount; i++)
            {
                String key = Convert.ToChar(64 + i) + "";
                dic.Add(key, 0);
                dicText.Add( key, i + "/" + key);
            }

            if (VoteClient.IsAvailableForm(FmMeetMain))
            {
                // Answers whose KeyValue is not one of the letters are ignored. Example: ItemCount
                // 2 with answers A, A, B and C gives "1/A" = 2 and "2/B" = 1.
                foreach (KeyValuePair<String, Dictionary<string, object>> pair in FmMeetMain.DicVoteData)
                {
                    String vkey = pair.Value["KeyValue"] + "";
                    if (dic.ContainsKey(vkey)) dic[vkey] += 1;
                }
            }

            foreach (KeyValuePair<String, double> pair in dic)
            {
                DicOut.Add(dicText[pair.Key], pair.Value);
            }

            return DicOut;
        }

        public static void SendMsg(Dictionary<String, Object> data)
        {
            String sendData = MyJson.Serialize(data);
            NClient.Send(sendData);
        }
        public static void Delay(long ms)
        {
            // Waits ms milliseconds while pumping window messages, so the UI keeps responding and
            // other event handlers can run during the wait.
            Stopwatch sw = Stopwatch.StartNew();
            while (sw.ElapsedMilliseconds < ms)
                Application.DoEvents();
        }

        private static void NClient_DataReceived(byte[] value)
        {
            if (IsVisibleForm(FmMeetMain))
            {
                // Binary frames are treated as images. A frame that cannot be decoded gives null,
                // which is passed on to the main form.
                Image img = DataToImage(value);
                FmMeetMain.ShowMainImg(img);
            }
        }
        private static Image DataToImage(byte[] imgData)
        {
            Image image = null;
            try
            {
                // The stream is kept open, because an Image from Image.FromStream needs its stream
                // for as long as the image is used.
                MemoryStream m = new MemoryStream(imgData);
                image = Image.FromStream(m);
            }
            catch
            {
            }
            return image;
        }

        public static String OpenFileDialog(String sFilter = "(*.*)|*.*", String dir = "")
        {
            String file = "";
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                // With no folder given, the dialog opens in the application directory. Returns ""
                // on cancel or on any exception.
                if (dir == "")
                {
                    dir = AppDomain.CurrentDomain.BaseDirectory;
                    openFileDialog.InitialDirectory = dir;
                }

                openFileDialog.Filter = sFilter;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    file = openFileDialog.FileName;
                }
            }
            catch
            {
            }

            return file;
        }

        public static String SaveFileDialog(String sFilter = "(*.*)|*.*", String dir = "")
        {
            String file = "";
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                if (dir == "")
                {
                    dir = AppDomain.CurrentDomain.BaseDirectory;
                    saveFileDialog.InitialDirectory = dir;
                }

                saveFileDialog.Filter = sFilter;
                // Adds the filter's extension when none is typed and asks before replacing an
                // existing file.
                saveFileDialog.AddExtension = true;
                saveFileDialog.OverwritePrompt = true;
                saveFileDialog.ValidateNames = true;

                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                    file = saveFileDialog.FileName;
            }
            catch
            {
            }

            return file;
        }
    }
    
}
