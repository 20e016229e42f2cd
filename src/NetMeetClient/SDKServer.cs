/*
 * Wraps requests to a local toolkit service reached through MyService under a fixed name, and
 * starts the toolkit executable when it is not running. Requests go through ServerRequest, which
 * turns a failure, or an app that is exiting, into an empty Param. RefreshConnectState reads the
 * connected base IDs, shows them on the main form and re-sends the vote parameters when they
 * change.
 */
using System;
using NetLib;
using System.Windows.Forms;
using GeneralLib;
using ProService;
using System.Diagnostics;
using NetMeetClient.Properties;
using System.IO;

namespace NetMeetClient
{
    public class SDKServer
    {
        public static MyService Service = null;
        public static void InitServer()
        {
            Service = MyService.GetService(GetSevName());
            // Starts the toolkit with the argument "RunBack" only when no process with its name
            // exists yet.
            RunToolKit("RunBack");
            RefreshConnectState();
        }
       
        public static String GetSevName(bool reverse = false)
        {
            return "ToolKitArsSev";
        }

        private static String PreBaseIDOK = "";
        public static String GetBaseConnectOkIDs()
        {
            String strID = "";
            Param paIn = new Param();
            // Sends an empty request. The result is the reply's "BaseConnectOkIDs" entry, or ""
            // when that entry is missing or the request failed.
            Param paOut = ServerRequest(paIn);
            if (paOut.Pa.ContainsKey("BaseConnectOkIDs")) strID = paOut.Pa["BaseConnectOkIDs"].ToString();
            return strID;
        }
        public static void RefreshConnectState()
        {
            String strID = GetBaseConnectOkIDs();
            bool isConnect = strID.Length > 0;

            if (VoteClient.IsAvailableForm(VoteClient.FmMeetMain))
            {
                VoteClient.FmMeetMain.SetBaseConnectStatus(strID);
            }

            // Re-sends only on a non-empty change. "" to "1" re-sends and "1" to "1" does not. "1"
            // to "" does not re-send, but it resets the stored value, so the next "1" re-sends.
            if (strID.Length > 0 && PreBaseIDOK != strID)
            {
                VoteClient.SetVotePar();
            }
            PreBaseIDOK = strID;
        }

        public static Param ServerRequest(Param pa)
        {
            Param pr = new Param();

            try
            {
                if (Program.IsExitApp) return pr;

                // An exception leaves pr as the empty Param, so callers see missing keys instead
                // of errors.
                pr = Service.Request(pa);
            }
            catch
            {
            }

            return pr;
        }

        public static void ShowToolKit()
        {
            try
            {
                if (Program.IsExitApp) return;

                Param pa = new Param();
                pa.Pa.Add("ShowToolKit", "");
                // Called directly, not through ServerRequest, so a failed request reaches the
                // catch and the toolkit is launched with "RunBack Show".
                Service.Request(pa);
            }
            catch
            {
                RunToolKit("RunBack Show");

            }
        }

       

        public static String ToolKitName
        {
            get
            {
                return Settings.Default.ToolKitName;
            }
        }

        public static bool RunToolKit(String arg)
        {
            bool isRun = false;

            Process[] ps = Process.GetProcessesByName(ToolKitName);
            if (ps == null || ps.Length < 1)
            {
                String pName = ToolKitName;
                // Example: a toolkit name T resolves to T\T.exe under the application's base
                // directory. Returns true only when this call started the process.
                String path = AppDomain.CurrentDomain.BaseDirectory + pName + "\\" + pName + ".exe";
                if (File.Exists(path))
                {
                    Process.Start(path, arg);
                    isRun = true;
                }
            }

            return isRun;
        }

        public static void ServerRequestSDK(Param pa)
        {
            ServerRequest(pa);
        }

        public static bool IsStartRushAnswer = false;
        public static void RushAnswerStart()
        {
            Param pa = new Param();
            pa.Pa.Add("StartVote", "RushAnswer");
            ServerRequest(pa);
            // Set even when the request failed, since ServerRequest hides errors.
            IsStartRushAnswer = true;
        }

        public static void RushAnswerStop()
        {
            IsStartRushAnswer = false;
            Param pa = new Param();
            pa.Pa.Add("StartVote", "Stop");
            ServerRequest(pa);
        }
    }
}
