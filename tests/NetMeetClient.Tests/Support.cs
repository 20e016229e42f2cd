/*
 * Shared test plumbing. Ui runs one STA thread with a message loop where every form is created and
 * touched, and offers a blocking Call, a non-blocking Post and a polling WaitFor. Their reaches
 * private members by reflection, finds the solution root and picks a free loopback port.
 * MeetServer runs the server stub as a dotnet process, collects its console output and sends it
 * commands. FakeToolKit serves the ToolKitArsSev pipe, recording each request and answering with
 * connected base "1" plus, when key presses are asked for, the next queued press.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NetMeetClient.Tests
{
    /// <summary>One UI thread with its own message loop, as the program has; forms live there.</summary>
    static class Ui
    {
        private static Control sControl;

        private static Control Loop()
        {
            // The first call builds the loop thread and later calls reuse the same control.
            if (sControl != null) return sControl;
            var ready = new ManualResetEventSlim();
            var thread = new Thread(() =>
            {
                sControl = new Control();
                // Reading Handle creates the window on this thread, so Invoke on the control runs
                // here. Ready is set only afterwards, so callers never get a control without a
                // handle.
                IntPtr handle = sControl.Handle;
                ready.Set();
                // Application.Run with no form keeps the loop alive for the whole run, and
                // IsBackground lets the process exit without stopping it.
                Application.Run();
            }) { IsBackground = true };
            // Windows Forms needs an STA thread.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            ready.Wait();
            return sControl;
        }

        /// <summary>
        /// Invoke blocks until the delegate has run on the UI thread, then passes its result back.
        /// </summary>
        public static T Call<T>(Func<T> func) { return (T)Loop().Invoke(func); }
        public static void Call(Action action) { Loop().Invoke(action); }
        /// <summary>For calls that stay inside a modal dialog.</summary>
        public static void Post(Action action) { Loop().BeginInvoke(action); }

        public static void WaitFor(Func<bool> condition, string what, int ms = 15000)
        {
            var clock = Stopwatch.StartNew();
            // The condition runs on the UI thread, so it may read forms. It is polled every 50 ms
            // until ms runs out (15 s by default), and then a TimeoutException names what was
            // awaited.
            while (!Call(condition))
            {
                if (clock.ElapsedMilliseconds > ms) throw new TimeoutException("Waited in vain for " + what);
                Thread.Sleep(50);
            }
        }
    }

    static class Their
    {
        public static T Field<T>(object owner, string name)
        {
            // Only non-public instance fields are found; an unknown name leaves GetField null and
            // throws on GetValue.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static object CallStatic(Type type, string name, params object[] args)
        {
            return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }

        public static string Root
        {
            get
            {
                string dir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(dir, "NetMeetClient.sln"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
                return dir;
            }
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a port. The listener is stopped at once, so the port
            // is only likely free, not reserved.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>The meeting server stand-in in its own process, its console driven by the test.</summary>
    sealed class MeetServer : IDisposable
    {
        private readonly Process mProcess;
        private readonly StringBuilder mOutput = new StringBuilder();
        public readonly int Port = Their.FreePort();

        public MeetServer(string password)
        {
            // The stub gets the port and the password as arguments, with the DLL path quoted in
            // case it contains spaces.
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(Their.Root, "stubs/MeetServer/bin/Debug/net10.0/MeetServer.dll") + "\" " + Port + " " + password)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true
            };
            mProcess = Process.Start(info);
            // The handler is attached before BeginOutputReadLine so that no line is missed. Lines
            // arrive on another thread, hence the lock that Output shares.
            mProcess.OutputDataReceived += (s, e) => { lock (mOutput) mOutput.AppendLine(e.Data); };
            mProcess.BeginOutputReadLine();
            // The stub prints "Commands:" once it is ready to accept input.
            Ui.WaitFor(() => Output.Contains("Commands:"), "the meeting server");
        }

        public string Output { get { lock (mOutput) return mOutput.ToString(); } }

        public void Command(string line)
        {
            mProcess.StandardInput.WriteLine(line);
            // Flush sends the command now instead of leaving it in the buffer.
            mProcess.StandardInput.Flush();
        }

        public void Dispose()
        {
            if (!mProcess.HasExited) mProcess.Kill();
        }
    }

    /// <summary>Plays the keypad tool kit on its pipe: connected base "1", the presses queued by the test.</summary>
    sealed class FakeToolKit : IDisposable
    {
        /// <summary>
        /// Whole request lines kept in arrival order for tests to search.
        /// </summary>
        public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();
        private readonly ConcurrentQueue<KeyData> mPresses = new ConcurrentQueue<KeyData>();
        /// <summary>
        /// Volatile because Dispose sets it on another thread while Serve reads it.
        /// </summary>
        private volatile bool mStop;

        public FakeToolKit()
        {
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Press(string keyID, string keyValue, double speed)
        {
            mPresses.Enqueue(new KeyData { KeyID = keyID, KeyValue = keyValue, Speed = speed });
        }

        private void Serve()
        {
            // The next instance waits before the served one closes, so the pipe stays open.
            var next = new NamedPipeServerStream("ToolKitArsSev", PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
            while (!mStop)
            {
                using (var pipe = next)
                {
                    pipe.WaitForConnection();
                    // The next instance is created as soon as a client connects, before the reply,
                    // so a new client always finds a listener.
                    next = new NamedPipeServerStream("ToolKitArsSev", PipeDirection.InOut, NamedPipeServerStream.MaxAllowedServerInstances);
                    // Each connection carries one request line and gets one JSON line back.
                    string request = new StreamReader(pipe).ReadLine();
                    Requests.Enqueue(request);
                    var reply = new JObject { ["BaseConnectOkIDs"] = "1" };
                    KeyData press;
                    // Presses go only to GetKeyPress requests, one per request, keyed by keypad
                    // ID.
                    if (request.Contains("GetKeyPress") && mPresses.TryDequeue(out press))
                        reply["GetKeyPress"] = JObject.FromObject(new Dictionary<string, KeyData> { { press.KeyID, press } });
                    var writer = new StreamWriter(pipe);
                    writer.WriteLine(reply.ToString(Formatting.None));
                    writer.Flush();
                }
            }
            // The loop ends only after a connection has been served, which leaves one waiting
            // instance to dispose here.
            next.Dispose();
        }

        public void Dispose()
        {
            mStop = true;
            // A dummy request wakes the blocked WaitForConnection so that the loop can see mStop
            // and end. A failure of that request is ignored.
            try { ProService.MyService.GetService("ToolKitArsSev").Request(new ProService.Param()); } catch { }
        }
    }
}
