/*
 * Writes an exception's text, stamped with the current time and this library's assembly name and
 * version, to a per-day text file under LogDir. It can also show the exception in a message box
 * first. If opening or writing the file fails, the failure is shown in a message box and nothing
 * is rethrown.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

namespace GeneralLib
{
    /// <summary>
    /// 记录日志文件，确保程序稳定。
    /// </summary>
    public static class SystemLog
    {
		/// <summary>
		/// 用于写日志的文件对象
		/// </summary>
        private static System.IO.StreamWriter writerLog;
		
		/// <summary>
		/// 将错误信息写日志，显示错误信息
		/// </summary>
		/// <param name="exceptionTXT">对象的异常信息</param>
        public static void WriterLog(Exception exceptionTXT, string msg="")
        {
			// Always shows the message box before logging.
			WriterLog(exceptionTXT, true, msg);
        }

		/// <summary>
        /// 将错误信息写日志，可以设置是否显示错误信息
		/// </summary>
		/// <param name="ex">对象的异常信息</param>
		/// <param name="showMessageBox">是否显示错误信息</param>
        public static void WriterLog(Exception ex, bool showMessageBox, string msg = "")
        {
            string exName = Assembly.GetExecutingAssembly().GetName().Name + " " +
                            Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string exinfo = System.DateTime.Now.ToString() + "\r\n" +
                            exName + "\r\n" +
                            ex.ToString();
            // The extra message is appended right after the exception text, with no separator.
            if(!string.IsNullOrEmpty(msg)) exinfo += msg;

            try
            {
                // LogDir is prefixed with no separator added, so it must end with a directory
                // separator, or the date becomes part of the file name; an empty LogDir gives a
                // path relative to the working directory.
                string newLogDir = LogDir + DateTime.Now.ToString("yyyyMMdd") + ".txt";

                if (showMessageBox)
                {
                    MessageBox.Show(ex.ToString(), exName);
                }

                // AppendText creates the day's file if it is absent and otherwise appends, so each
                // call adds one entry to that file.
                writerLog = File.AppendText(newLogDir);   //判断原有文件内容，然后再次写入
                writerLog.WriteLine(exinfo);
                writerLog.Flush(); 
            }
            catch (Exception e1)
            {
                // A logging failure replaces the original report; the caller's exception is not
                // rethrown.
                MessageBox.Show(e1.ToString(), exName);
            }
            finally
            {
                if (writerLog != null) writerLog.Close();
            }
        } 

        /// <summary>
        /// 日志目录
        /// </summary>
        public static string LogDir = "";
    }
}
