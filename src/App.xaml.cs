/*
 * Prepares the working folders before the main window appears and catches exceptions left
 * unhandled on the UI dispatcher thread. Startup creates the UserConfigFile and log folders under
 * the current directory, then shows a MainWindow. The exception handler appends the error to
 * log\ErrInfo.log, sends it to the debugger and a message box, and marks it handled so the
 * application keeps running.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Runtime.InteropServices;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        /// <summary>
        /// Sends text to the Windows debug output, where an attached debugger or debug-output
        /// viewer can show it; the exception handler below uses it.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public static extern void OutputDebugString(string message); 

        [DllImport("kernel32.dll")]
        static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool binitialState, string lpName);

        [DllImport("user32.dll")]
        static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);

        [DllImport("user32.dll")]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern long GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        static extern long SendMessage(IntPtr hWnd, int wMsg, int wParam, int lParam);

        [DllImport("kernel32.dll")]
        static extern bool SetEvent(IntPtr lpHandle);

        // MainWindow 的控件由代码创建, 没有 MainWindow.xaml: 启动时直接创建并显示主窗口
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // CreateDirectory has no effect if the folder already exists, so running this on every
            // startup does not fail.
            System.IO.Directory.CreateDirectory(Environment.CurrentDirectory + @"\UserConfigFile");
            System.IO.Directory.CreateDirectory(Environment.CurrentDirectory + @"\log");
            new MainWindow().Show();
        }

        private void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            string strPath = Environment.CurrentDirectory + @"\log\ErrInfo.log";
            // Recreates the log folder in case it was removed after startup, so the writer below
            // does not fail on a missing directory.
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(strPath));
            // The true argument opens the file for appending, so each exception adds a time line
            // and the full exception text to the end of the same file.
            System.IO.StreamWriter writer = new System.IO.StreamWriter(strPath, true);
            writer.WriteLine(@"Time:" + DateTime.Now.ToString());
            writer.WriteLine(e.Exception.ToString());
            writer.Close();
            OutputDebugString("Exception:" + e.Exception.Message);
            MessageBox.Show(e.Exception.ToString(), "Exception");
            // Marking the exception handled stops WPF from shutting the application down after the
            // message box closes.
            e.Handled = true;
        }
    }

}
