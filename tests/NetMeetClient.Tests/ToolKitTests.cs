/*
 * Starts the real tool kit in the background and polls until the main window's base-station label
 * shows base 1 connected. It then sends ToExit and expects the process to end and the label to
 * return to not connected.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ProService;
using Xunit;

namespace NetMeetClient.Tests
{
    public class ToolKitTests
    {
        [Fact]
        public void StatusBar_ShowsBaseStation_WhileToolKitRuns_UntilToExitEndsIt()
        {
            Program.IsExitApp = false;
            SDKServer.Service = MyService.GetService(SDKServer.GetSevName());
            FrmMeetMain main = Ui.Call(() => new FrmMeetMain());
            VoteClient.FmMeetMain = main;
            ToolStripStatusLabel label = Their.Field<ToolStripStatusLabel>(main, "tssBaseConnectState");
            Process toolKit = Process.Start(Path.Combine(Their.Root, "src/NetMeetClient/bin/Debug/net48/ToolKitArsSev/ToolKitArsSev.exe"), "RunBack");

            // The refresh is repeated on each poll, on the UI thread, until the tool kit answers.
            Ui.WaitFor(() => { SDKServer.RefreshConnectState(); return label.Text == "Base station is connected:1"; }, "the base station");

            var pa = new Param();
            pa.Pa["ToExit"] = "";
            SDKServer.ServerRequest(pa);
            // The tool kit gets ten seconds to exit after ToExit.
            Assert.True(toolKit.WaitForExit(10000));
            Ui.Call(() => SDKServer.RefreshConnectState());
            Assert.Equal("Base station not connected", label.Text);
        }
    }
}
