/*
 * Opens the main window with no server running. It checks that the logon dialog comes up filled
 * from Settings, that both status labels show no connection, and that cancelling logon closes the
 * window and sets Program.IsExitApp. A second test expects a tool kit request to a pipe name
 * nobody serves to fail within a second instead of hanging.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using NetMeetClient.Properties;
using ProService;
using Xunit;

namespace NetMeetClient.Tests
{
    public class ClientStartTests
    {
        [Fact]
        public void MainWindow_OpensLogonFilledFromSettings_AndCancelEndsTheProgram()
        {
            // IsExitApp is static and other tests open main windows too, so it is reset before and
            // after this test.
            Program.IsExitApp = false;
            FrmMeetMain main = Ui.Call(() => new FrmMeetMain());
            // Post is used rather than Call because showing the window brings up the modal logon
            // dialog, and a blocking Call would not return until that dialog closed.
            Ui.Post(() => main.Show());
            Ui.WaitFor(() => VoteClient.FmLogon != null && VoteClient.FmLogon.Visible, "the logon dialog");
            Ui.Call(() =>
            {
                FrmLogon logon = VoteClient.FmLogon;
                Assert.Equal(Settings.Default.MeetName, Their.Field<TextBox>(logon, "txtName").Text);
                Assert.Equal(Settings.Default.ConnectAddress, Their.Field<TextBox>(logon, "txtIP").Text);
                Assert.Equal(Settings.Default.ConnectPort, (int)Their.Field<NumericUpDown>(logon, "numPort").Value);
                Assert.Equal("Net Meetting Client", main.Text);
                Assert.Equal("Service not connected:" + Settings.Default.ConnectAddress + ":" + Settings.Default.ConnectPort,
                    Their.Field<ToolStripStatusLabel>(main, "tssNetConnectState").Text);
                Assert.Equal("Base station not connected", Their.Field<ToolStripStatusLabel>(main, "tssBaseConnectState").Text);
                Their.Field<Button>(logon, "btnCancel").PerformClick();
            });
            Ui.WaitFor(() => main.IsDisposed, "the main window to close");
            Assert.True(Program.IsExitApp);
            Program.IsExitApp = false;
        }

        [Fact]
        public void ToolKitRequest_FailsAtOnce_WhenNothingListens()
        {
            var clock = Stopwatch.StartNew();
            // No server is started under this pipe name, so the request has nothing to connect to.
            Assert.ThrowsAny<Exception>(() => MyService.GetService("NoToolKitListensHere").Request(new Param()));
            Assert.True(clock.ElapsedMilliseconds < 1000, "took " + clock.ElapsedMilliseconds + " ms");
        }
    }
}
