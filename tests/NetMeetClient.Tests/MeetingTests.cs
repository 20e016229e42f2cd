/*
 * Runs the client against the meeting server process and a fake tool kit on its pipe.
 * LoggedOnClient is a class fixture that points Settings at the server, saves a one-entry roster,
 * opens the main window and logs on through the dialog; every MeetingTests test shares that
 * logged-on client. The tests drive the server through console commands and the tool kit through
 * queued key presses, then poll on the UI thread for the result. LogonRefusalTests use the socket
 * client directly to check the connect state after refused or failed logons, and that logon errors
 * leave the dialog usable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NetMeetClient.Properties;
using Xunit;

namespace NetMeetClient.Tests
{
    /// <summary>The client as started and logged on by a user, with the meeting server and a tool kit.</summary>
    public sealed class LoggedOnClient : IDisposable
    {
        /// <summary>
        /// This password is the one typed into txtPwd below, so the logon succeeds.
        /// </summary>
        internal readonly MeetServer Server = new MeetServer("pw");
        internal readonly FakeToolKit ToolKit = new FakeToolKit();
        internal readonly FrmMeetMain Main;
        /// <summary>
        /// The file is deleted at setup and teardown so that answers saved by earlier runs cannot
        /// turn up in LoadVoteData.
        /// </summary>
        public static readonly string VoteDataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VoteData.dat");

        public LoggedOnClient()
        {
            Program.IsExitApp = false;
            File.Delete(VoteDataFile);
            Settings.Default.ConnectAddress = "127.0.0.1";
            Settings.Default.ConnectPort = Server.Port;
            VoteClient.DicRoster = new Dictionary<string, List<string>>
            {
                { "", new List<string> { "ID", "Name" } },
                { "1001", new List<string> { "1001", "Alice" } },
            };
            // The roster is saved before the window opens, and the logon test expects this exact
            // roster to reach the server.
            VoteClient.SaveRoster();
            Main = Ui.Call(() => new FrmMeetMain());
            Ui.Post(() => Main.Show());
            Ui.WaitFor(() => VoteClient.FmLogon != null && VoteClient.FmLogon.Visible, "the logon dialog");
            Ui.Call(() =>
            {
                // Address and port come from the Settings written above, so only the password has
                // to be typed.
                Their.Field<TextBox>(VoteClient.FmLogon, "txtPwd").Text = "pw";
                Their.Field<Button>(VoteClient.FmLogon, "btnLogon").PerformClick();
            });
            // Waits until the window is visible and ConnectState reaches the value the tests treat
            // as logged on.
            Ui.WaitFor(() => Main.Visible && VoteClient.ConnectState == 2, "the logon");
        }

        public string Status(string label)
        {
            // Status labels are private fields, so they are read by reflection and on the UI
            // thread.
            return Ui.Call(() => Their.Field<ToolStripStatusLabel>(Main, label).Text);
        }

        public void Dispose()
        {
            Ui.Call(() => Main.Close());
            Server.Dispose();
            ToolKit.Dispose();
            // Roster.dat is the file that SaveRoster wrote in the constructor.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Roster.dat"));
            File.Delete(VoteDataFile);
            Program.IsExitApp = false;
        }
    }

    public class MeetingTests : IClassFixture<LoggedOnClient>
    {
        private readonly LoggedOnClient mClient;
        public MeetingTests(LoggedOnClient client) { mClient = client; }

        /// <summary>
        /// A live view of the main window's answers keyed by keypad ID. It is read inside WaitFor
        /// conditions, and those run on the UI thread.
        /// </summary>
        private Dictionary<string, Dictionary<string, object>> Votes
        {
            get { return mClient.Main.DicVoteData; }
        }

        private void Answer(string keyID, string keyValue, double speed)
        {
            mClient.ToolKit.Press(keyID, keyValue, speed);
            // Press only queues the answer, which reaches the client the next time the client
            // polls the tool kit. The helper therefore waits until that keypad's answer holds the
            // new value.
            Ui.WaitFor(() => Votes.ContainsKey(keyID) && (string)Votes[keyID]["KeyValue"] == keyValue, "the answer's acknowledgement");
        }

        [Fact]
        public void Logon_ShowsTheConnection_AndSendsTheRoster()
        {
            Assert.Equal("Service is connected:127.0.0.1:" + mClient.Server.Port, mClient.Status("tssNetConnectState"));
            // The expected JSON puts the header row under the empty key, followed by each ID with
            // its row.
            Ui.WaitFor(() => mClient.Server.Output.Contains("\"SendType\":\"SendRoster\",\"\":[\"ID\",\"Name\"],\"1001\":[\"1001\",\"Alice\"]"), "the roster");
        }

        [Fact]
        public void Vote_StartAndStop_ShowTheirStatus_ReachTheToolKit_AndKeepTheAnswers()
        {
            // "start 4" opens a vote with four options. The StartVote and ItemCount settings are
            // expected to be passed on to the tool kit.
            mClient.Server.Command("start 4");
            Ui.WaitFor(() => mClient.Status("tssMeetState") == "Status:Start Response", "the start");
            Ui.WaitFor(() => mClient.ToolKit.Requests.Any(r => r.Contains("\"StartVote\":\"Vote\"") && r.Contains("\"ItemCount\":4")), "the vote settings at the tool kit");
            Answer("5", "D", 2.5);

            mClient.Server.Command("stop");
            Ui.WaitFor(() => mClient.Status("tssMeetState") == "Status:Stop Response", "the stop");
            // Keypad 5 answered D, the fourth option, so the tally holds 1 under "4/D".
            Assert.Equal(1, VoteClient.GetVoteItemCount()["4/D"]);

            // A new window that loads the saved data must find the answer again, so stopping the
            // vote is expected to write VoteData.dat.
            FrmMeetMain restarted = Ui.Call(() => new FrmMeetMain());
            restarted.LoadVoteData();
            Assert.Equal("D", restarted.DicVoteData["5"]["KeyValue"]);
        }

        [Fact]
        public void KeyPresses_GoToTheServer_AndTheirAcksFillTheDetailGrid_OneRowPerKeypad()
        {
            // The detail window is opened before the presses so that it receives their
            // acknowledgements.
            Ui.Call(() => Their.Field<Button>(mClient.Main, "btnShowDetail").PerformClick());
            Answer("7", "B", 1.5);
            // A second press from the same keypad replaces the first. The server output is
            // expected to carry C with speed 3.25.
            Answer("7", "C", 3.25);
            Assert.Contains("\"SendType\":\"SendVote\",\"KeyID\":\"7\",\"KeyValue\":\"C\",\"Speed\":3.25", mClient.Server.Output);

            Ui.Call(() =>
            {
                DataGridView grid = Their.Field<DataGridView>(FrmMeetMain.FmVoteDetail, "dgvData");
                // Single throws if keypad 7 has two rows, so this line checks the
                // one-row-per-keypad rule.
                DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().Single(r => "7".Equals(r.Cells["colKeyID"].Value));
                Assert.Equal("C", row.Cells["colKeyValue"].Value);
                Assert.Equal(3.25, Convert.ToDouble(row.Cells["colKeySpeed"].Value));
                FrmMeetMain.FmVoteDetail.Close();
            });
        }

        [Fact]
        public void ClearVote_EmptiesTheAnswers()
        {
            Answer("9", "A", 1);
            mClient.Server.Command("clear");
            // The clear command is expected to empty the whole answer dictionary.
            Ui.WaitFor(() => Votes.Count == 0, "the answers to clear");
        }

        [Fact]
        public void ImageFrame_ShowsInTheMainWindow()
        {
            string path = Path.Combine(Path.GetTempPath(), "main-screen-test.png");
            using (var bitmap = new Bitmap(8, 6)) bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Png);
            // The server is given a local file path. The 8-pixel width checked below shows that
            // this very image was loaded.
            mClient.Server.Command("image " + path);
            Ui.WaitFor(() => Their.Field<PictureBox>(mClient.Main, "picMainScreen").Image != null, "the image");
            Assert.Equal(8, Ui.Call(() => Their.Field<PictureBox>(mClient.Main, "picMainScreen").Image.Width));
        }
    }

    public class LogonRefusalTests
    {
        /// <summary>
        /// Logs on with the socket client alone, without the dialog. It returns the ConnectState
        /// seen at the first message or socket error; later events are ignored because the value is
        /// kept only while it is still 0.
        /// </summary>
        private static int Logon(int port, string password)
        {
            VoteClient.ClientInit();
            int stateOnLogonAnswer = 0;
            bool closed = false;
            VoteClient.NClient.SessionClosed += () => closed = true;
            VoteClient.NClient.MessageReceived += value => { if (stateOnLogonAnswer == 0) stateOnLogonAnswer = VoteClient.ConnectState; };
            VoteClient.NClient.WebsocketError += e => { if (stateOnLogonAnswer == 0) stateOnLogonAnswer = VoteClient.ConnectState; };
            VoteClient.NClient.Setup("127.0.0.1", port, new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Name", "Meeting 2"),
                new KeyValuePair<string, string>("Pwd", password),
            });
            // The socket is opened on the UI thread, as the logon dialog would open it.
            Ui.Call(() => VoteClient.NClient.Open());
            Ui.WaitFor(() => stateOnLogonAnswer != 0, "the logon's answer");
            VoteClient.NClient.Close();
            // Its late close would reset the shared state while the next logon's answer is read.
            Ui.WaitFor(() => closed, "the socket to close");
            return stateOnLogonAnswer;
        }

        [Fact]
        public void WrongPassword_IsRefused_AndUnreachableServer_IsAnError()
        {
            using (var server = new MeetServer("pw"))
            {
                // With a wrong password the state is expected to be -2, and the server logs the
                // refusal with the meeting name.
                Assert.Equal(-2, Logon(server.Port, "nope"));
                Assert.Contains("Logon refused: Meeting 2", server.Output);
            }
            // A free port has no listener behind it, and that is expected to give state -1.
            Assert.Equal(-1, Logon(Their.FreePort(), "pw"));
        }

        [Fact]
        public void LogonErrors_ShowTheirMessage_AndLeaveLogonUsable()
        {
            VoteClient.ClientInit();
            FrmLogon logon = Ui.Call(() => { var form = new FrmLogon(); form.Show(); return form; });
            Button button = Their.Field<Button>(logon, "btnLogon");
            // A host name that cannot be parsed makes the logon fail with a message naming
            // UriFormatException.
            Ui.Call(() => Their.Field<TextBox>(logon, "txtIP").Text = "no such host");
            // Post is used because the modal message box would block a Call.
            Ui.Post(() => logon.Logon());
            CloseMessage("UriFormatException");
            // Once the message is closed, the button and the default cursor must come back within
            // three seconds.
            Ui.WaitFor(() => button.Enabled && logon.Cursor == Cursors.Default, "the logon button and cursor back", 3000);

            // From the socket's thread, as the server's refusal comes, with the cross-thread check on.
            Ui.Call(() => { button.Enabled = false; Control.CheckForIllegalCrossThreadCalls = true; });
            Exception error = null;
            // ShowMsg runs on a plain thread with the cross-thread check on, so touching a control
            // directly from there would throw into error.
            var socketThread = new System.Threading.Thread(() => { try { logon.ShowMsg("Wrong password"); } catch (Exception e) { error = e; } });
            socketThread.Start();
            CloseMessage("Wrong password");
            socketThread.Join();
            Ui.Call(() => { Control.CheckForIllegalCrossThreadCalls = false; logon.Close(); });
            Assert.Null(error);
            // Showing the refusal message is expected to re-enable the button that was disabled
            // above.
            Assert.True(button.Enabled);
        }

        /// <summary>Closes the message box showing text (Mono's message box keeps it in msgbox_text).</summary>
        private static void CloseMessage(string text)
        {
            // Picks the newest open message-box form by its type name.
            Func<Form> box = () => Application.OpenForms.Cast<Form>().LastOrDefault(f => f.GetType().Name == "MessageBoxForm");
            Ui.WaitFor(() => box() != null && Their.Field<string>(box(), "msgbox_text").Contains(text), "the message " + text);
            Ui.Call(() => box().Close());
        }
    }
}
