// Stand-in for the keypad tool kit, the program that drives the keypads' base station (a
// device). It serves the client's requests on the named pipe "ToolKitArsSev" (one JSON line in,
// one JSON line out) with one base station, ID "1", and its window stands for the keypads: a
// keypad ID and one button per option of the current vote make a press.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ProService;

namespace ToolKitArsSev
{
    public class FrmToolKit : Form
    {
        private readonly TextBox txtKeyID = new TextBox { Text = "1", Width = 80 };
        private readonly FlowLayoutPanel pnlOptions = new FlowLayoutPanel { Dock = DockStyle.Fill };
        private readonly Label lblVote = new Label { Dock = DockStyle.Bottom, Height = 60, Text = "No vote settings" };

        private readonly object mLock = new object();
        private Dictionary<String, KeyData> mPresses = new Dictionary<String, KeyData>();
        private String mVoteJson = "";
        private Stopwatch mVoteClock = Stopwatch.StartNew();

        public FrmToolKit()
        {
            Text = "Keypad Tool Kit - base station 1 connected";
            ClientSize = new Size(420, 220);
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
            top.Controls.Add(new Label { Text = "Keypad ID", AutoSize = true, Margin = new Padding(3, 6, 3, 3) });
            top.Controls.Add(txtKeyID);
            Controls.Add(pnlOptions);
            Controls.Add(top);
            Controls.Add(lblVote);
            FormClosed += (s, e) => Application.Exit();
        }

        /// <summary>A press of the option on the keypad whose ID is typed; a later press of one keypad replaces its earlier one.</summary>
        public void Press(String keyValue)
        {
            lock (mLock)
            {
                mPresses[txtKeyID.Text] = new KeyData { KeyID = txtKeyID.Text, KeyValue = keyValue, Speed = Math.Round(mVoteClock.Elapsed.TotalSeconds, 2) };
            }
        }

        /// <summary>Answers one request; ToExit ends the program once the reply is out.</summary>
        public String Answer(String request, out bool exit)
        {
            JObject pa = JObject.Parse(request);
            JObject reply = new JObject { ["BaseConnectOkIDs"] = "1" };
            exit = pa.ContainsKey("ToExit");
            if (pa.ContainsKey("GetKeyPress"))
            {
                lock (mLock)
                {
                    if (mPresses.Count > 0) reply["GetKeyPress"] = JObject.FromObject(mPresses);
                    mPresses = new Dictionary<String, KeyData>();
                }
            }
            if (pa.ContainsKey("StartVote")) BeginInvoke(new Action(() => SetVote(pa)));
            if (pa.ContainsKey("ShowToolKit")) BeginInvoke(new Action(ShowWindow));
            return reply.ToString(Formatting.None);
        }

        public void ShowWindow()
        {
            Show();
            WindowState = FormWindowState.Normal;
            Activate();
        }

        /// <summary>New settings restart the vote's clock; the same settings sent again keep it.</summary>
        private void SetVote(JObject pa)
        {
            String json = pa.ToString(Formatting.None);
            if (json == mVoteJson) return;
            mVoteJson = json;
            mVoteClock = Stopwatch.StartNew();
            lblVote.Text = "Vote settings: " + json;
            pnlOptions.Controls.Clear();
            int count = pa["ItemCount"] != null ? (int)pa["ItemCount"] : 0;
            for (int i = 1; i <= count; i++)
            {
                String key = Convert.ToChar(64 + i) + "";
                Button btn = new Button { Text = key, Width = 48, Height = 36 };
                btn.Click += (s, e) => Press(key);
                pnlOptions.Controls.Add(btn);
            }
        }

        /// <summary>
        /// The next pipe instance waits before the served one is closed, so that the pipe's socket
        /// stays open and a client that connects in between is not refused.
        /// </summary>
        public void Serve(String pipeName)
        {
            NamedPipeServerStream next = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
            while (true)
            {
                bool exit = false;
                try
                {
                    using (NamedPipeServerStream pipe = next)
                    {
                        pipe.WaitForConnection();
                        next = new NamedPipeServerStream(pipeName, PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
                        String request = new StreamReader(pipe, Encoding.UTF8).ReadLine();
                        if (request == null) continue;
                        StreamWriter writer = new StreamWriter(pipe, new UTF8Encoding(false));
                        writer.WriteLine(Answer(request, out exit));
                        writer.Flush();
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message);
                    Thread.Sleep(100);
                }
                if (exit)
                {
                    BeginInvoke(new Action(Application.Exit));
                    return;
                }
            }
        }

        /// <summary>True when a tool kit already answers on the pipe; it is handed the request.</summary>
        private static bool TellRunning(bool show)
        {
            Param pa = new Param();
            if (show) pa.Pa["ShowToolKit"] = "";
            try
            {
                MyService.GetService("ToolKitArsSev").Request(pa);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>RunBack starts hidden; RunBack Show (or no RunBack) shows the window.</summary>
        [STAThread]
        public static void Main(String[] args)
        {
            bool show = Array.IndexOf(args, "RunBack") < 0 || Array.IndexOf(args, "Show") >= 0;
            // One tool kit owns the base station: under Mono the client cannot find a running one
            // by its process name, so a second start hands its Show on to the first and ends.
            if (TellRunning(show)) return;
            Application.EnableVisualStyles();
            FrmToolKit form = new FrmToolKit();
            IntPtr handle = form.Handle;
            new Thread(() => form.Serve("ToolKitArsSev")) { IsBackground = true }.Start();
            if (show) form.ShowWindow();
            Application.Run();
        }
    }
}
