/*
 * Holds the shared state of the main window: constants for Windows device-change messages and a
 * 16-bit CRC, pass/fail counters, timers, worker threads, animations and two configuration objects
 * exposed through properties. It also declares two native calls, one for debugger output and one
 * for a message box that closes itself.
 */
namespace Prod_FT1601Debugger
{
    using System;
    using System.ComponentModel;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Media.Animation;
    using System.Windows.Threading;
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// One second, in the same millisecond unit that the timed message box takes.
        /// </summary>
        private const int AUTO_EXIT_MSG_BOX_TIME = 1000; // Millisecond
        private const bool SW_SIMULATOR = false;
        public const int WM_DEVICE_CHANGE = 0x0219; // 537
        /// <summary>
        /// The wParam value that comes with WM_DEVICE_CHANGE when a device is added; the one below
        /// is for a device that has been fully removed.
        /// </summary>
        private const int DBT_DEVICEARRIVAL = 0x8000; // 32768
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004; // 32772
        public const int ONOFF_SIMULATE_MOTOR = 1;
        /// <summary>
        /// In hex these are 0xFFFF and 0x1021, the starting value and generator polynomial of a
        /// 16-bit CRC.
        /// </summary>
        public const ushort CRC_SEED = 65535;
        public const ushort POLY16 = 4129;
        public string FOLDER_ICON;
        public string TAG_ICON;
        public string EDITABLE_ICON;
        private byte m_byIsLoadDefault;
        private ushort m_wHubIndex;
        private ushort m_wPortIndex;
        private string m_strFilePath;
        private bool m_isExitMsgBoxAuto = false;
        private uint m_dwOkFailFlag;
        private DateTime dtBeginTime;
        private DateTime dtEndTime;
        private Storyboard myStoryboard;
        private Storyboard myStaustStoryboard;
        private DispatcherTimer timer;
        /// <summary>
        /// Run counters start at zero and are public, so other code can read and reset them.
        /// </summary>
        public int m_i32TotalCnt = 0;
        public int m_i32SuccCnt = 0;
        public int m_i32FailCnt = 0;
        public BackgroundWorker bw = new BackgroundWorker();
        string m_strWriteBinFile;
        byte m_byWriteBufSrcMode;
        /// <summary>
        /// These timers are created along with the window, but no interval or tick handler is set
        /// here.
        /// </summary>
        DispatcherTimer Downloadtimer = new DispatcherTimer();
        DispatcherTimer OnTimer = new DispatcherTimer();
        DispatcherTimer OffTimer = new DispatcherTimer();
        private Thread timeThread = null;
        string _strCurPath;
        private ParamStructureDef motorParamCfg;
        private FileScriptParser commonConfig;
        private DoubleAnimation da;
        private DoubleAnimation daStatusLed;
        public int i32OptVal = -1;
        private E_BtnOptType m_eBtnOptType = E_BtnOptType.Type_None;
        private string m_strFailRemark;
        public ushort m_wTgtSrcVal = 0;
        private DateTime unOptionTime;
        private Thread autoChangeViewThread = null;
        private GraphChart m_GraphChart = new GraphChart();
        private RunningSpeedCurve m_outputChart = new RunningSpeedCurve();
        private Thread CollectPointThread = null;
        private DateTime startTime;
        private Thread speedCurve = null;
        internal DateTime speedStartTime;
        
        [DllImport("kernel32.dll", CharSet=System.Runtime.InteropServices.CharSet.Auto)]
        public static extern void OutputDebugString(string message);
        /// <summary>
        /// The A suffix takes ANSI strings, which matches the default string marshaling when no
        /// CharSet is given.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int MessageBoxTimeoutA(System.IntPtr hWnd, string msg, string caps, int type, int Id, int time);

        /// <summary>
        /// Passes straight through to the backing field with no checks, so a null value is stored
        /// as given.
        /// </summary>
        public ParamStructureDef m_sMotorParamCfg { get => motorParamCfg; set => motorParamCfg = value; }
        public FileScriptParser commonConfigSetting { get => commonConfig; set => commonConfig = value; }
    }
}
