/*
 * Starts the client. It returns at once if another copy is already running; otherwise it opens the
 * main meeting form.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace NetMeetClient
{
    static class Program
    {
        internal static bool IsExitApp = false;
        public static Mutex Instance = null;
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {            
            if (CheckIsRun("NetMeetClient")) return;
            Application.EnableVisualStyles();
            // Controls can then be changed from threads other than the one that created them
            // without the debug check throwing.
            Control.CheckForIllegalCrossThreadCalls = false;
            Application.Run(new FrmMeetMain());

        }

        public static bool CheckIsRun(string name)
        {
            bool run = false;
            bool firstInstance;
            // firstInstance is false when the named mutex already existed. The static field keeps
            // this handle open, so later launches still find the name after ReleaseMutex.
            Instance = new Mutex(true, name, out firstInstance);
            if (!firstInstance)
            {
                MessageBox.Show("已经启动了一个程序：\r\n" + Application.ExecutablePath, "系统提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                run = true;
            }
            else
            {
                Instance.ReleaseMutex();
            }
            return run;
        }
    }
}
