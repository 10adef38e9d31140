/*
 * Declares the managed side of a native USB downloader library: its P/Invoke entry points, the
 * enums and sequential structs they exchange, and a static callback that receives device and task
 * events. The callback reads an S_GPL32DownloaderCallbackParam and switches on its eParamType. It
 * records task progress in the static fields _sTotalStepCnt, _sCurrentStepCnt, _dwDevStatus and
 * _strTextChanged. Because these fields are static, every DllInterface instance and every device
 * share one copy of them. Struct field order, sizes and character sets have to match the native
 * layout exactly, or the marshaller misreads the data.
 */
using System;
using System.Text;
using System.Windows;
using System.Runtime.InteropServices;

//Call C++ dll
namespace Prod_FT1601Debugger
{
    using WORD = System.UInt16;
    using DWORD = System.UInt32;

    class DllInterface
    {
        /// <summary>
        /// This enum is marshalled as a 32-bit integer inside the callback struct. Only the first
        /// three members are numbered explicitly, so the rest continue from 2: DONE_TASK_STEP is 3,
        /// END_TASK 4, TEXT_CHANGED 5, WRITE_CODE_FILE 6, SET_PROGRESS_MAX_POS 7, SET_PROGRESS_POS
        /// 8 and SEND_TRACK_INFO 9. Inserting or reordering a member shifts these numbers and
        /// breaks the mapping to the native values.
        /// </summary>
        public enum E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE
        {
            eGPL32_DOWNLOADER_CALLBACK_DEVICE_PLUGGED = 0,
            eGPL32_DOWNLOADER_CALLBACK_DEVICE_UNPLUGGED = 1,
            eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK = 2,
            eGPL32_DOWNLOADER_CALLBACK_DONE_TASK_STEP,
            eGPL32_DOWNLOADER_CALLBACK_END_TASK,
            eGPL32_DOWNLOADER_CALLBACK_TEXT_CHANGED,
            eGPL32_DOWNLOADER_CALLBACK_WRITE_CODE_FILE,
            eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_MAX_POS,
            eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_POS,
            eGPL32_DOWNLOADER_CALLBACK_SEND_TRACK_INFO
        };

        // DLL_GPLB32SetOptType 的总线和访问方式: 经 I2C 读写状态和参数寄存器时用这一对
        public enum E_OptBus
        {
            eOPTEXTI2C = 1
        };

        public enum E_OptMem
        {
            eOPTI2C08B = 2
        };

        // 状态寄存器地址: 速度指令 0x02-0x03, PwmFin 0x09-0x0A, 速度 0x0B-0x0C, 电机状态 0x0D
        public enum E_ID
        {
            E_ID_SPEEDCODE_HI = 0x02,
            E_ID_PWMFIN_HI = 0x09,
            E_ID_BOOT = 0x0E,
            E_ID_FAULTSTATUS = 0x0F
        };

        /// <summary>
        /// These are the codes the callback derives from each event type, and they do not equal the
        /// enum values: DEVICE_PLUGGED (0) becomes CBCODE_DEVICEPLUGED (1), and
        /// SET_PROGRESS_MAX_POS (7) becomes CBCODE_BEGINSUBTASK (8).
        /// </summary>
        public const int CBCODE_DEVICEPLUGED = 1;
        public const int CBCODE_DEVICEPULLOUTED = 2;
        public const int CBCODE_BEGINTASK = 3;
        public const int CBCODE_DOTASK = 4;
        public const int CBCODE_ENDTASK = 5;
        public const int CBCODE_STATUSTXTCHANGED = 6;
        public const int CBCODE_BEGINSUBTASK = 8;
        public const int CBCODE_DOSUBTASK = 9;
        public const int CBCODE_WRITECODEFILE = 16;
        public const int CBCODE_RESETTYPE = 17;
        public const int CBCODE_SENDTRACKINFO = 18;

        /// <summary>
        /// The callback receives this struct by reference. The marshaller lays out sParam, then the
        /// 32-bit eParamType, then sStatusParam in declaration order, so swapping two fields
        /// changes every offset after them.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_GPL32DownloaderCallbackParam
        {
            public S_UParam sParam;
            public E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE eParamType;
            public S_StatusParam sStatusParam;
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_UParam
        {
            public DWORD dwParam;

            /// <summary>
            /// ByValTStr with the Unicode charset embeds 256 UTF-16 characters (512 bytes) in the
            /// struct. The last slot holds the terminator, so at most 255 characters survive
            /// marshalling.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
            public string ptszParam;
        };

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_StatusParam
        {
            public Byte byFlag;
            public WORD wCBCode;
            /// <summary>
            /// This is an embedded 64-character buffer, so a serial longer than 63 characters is
            /// cut off.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
            public string ptszDevSN;
            /// <summary>
            /// This field is pointer-sized, so the struct's size differs between 32-bit and 64-bit
            /// processes and has to match the bitness of the native build.
            /// </summary>
            public IntPtr hStatusReportWnd;
        };

        public const int MAX_EFUSE_NUM = 1024;
        public const int MAX_REG_NUM = 384;
        public const int MAX_VALUE = 250;

        /// <summary>
        /// This register batch is passed by reference to the pass-through calls. Each array is
        /// copied inline as exactly MAX_REG_NUM elements: 384 check bytes and two 1536-byte DWORD
        /// tables. All three arrays therefore need that length before the call, because a shorter
        /// embedded array makes marshalling throw.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_PreReg
        {
            public WORD byRegisterNum;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
            public Byte[] byCheckOpt;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
            public DWORD[] adwRegAdd;

            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_REG_NUM)]
            public DWORD[] adwRegVal;

        };

        /// <summary>
        /// DLL_GPDwnLibGetUSBPortInfoByIdx fills this struct by reference. By default bool marshals
        /// as a 4-byte Win32 BOOL, and tszDevSN is a fixed inline array of 250 UTF-16 characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_DevMapInfo
        {
            // Display Status
            public bool bDisplayd;
            public UInt16 wHubIndex;
            public UInt16 wPortIndex;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = MAX_VALUE)]
            public Char[] tszDevSN;
        }

        /// <summary>
        /// The native side calls this delegate with the cdecl convention, unlike the StdCall
        /// imports below, and passes the event struct by reference.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate void PFN_GPL32DownloaderCallback(ref S_GPL32DownloaderCallbackParam psParam);

        //Run DLL function,定义C++中相应的类与函数
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean DLL_GPL32DownloaderInitialize(String ptszConfigFile, String ptszScriptFile, PFN_GPL32DownloaderCallback pfnCallback);
        /// <summary>
        /// On current Windows, CharSet.Auto resolves to Unicode, so String arguments in these
        /// imports go out as UTF-16, just like the explicitly Unicode import.
        /// </summary>
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean DLL_GPL32DownloaderEnumerateDevices();
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 DLL_GPL32DownloaderGetDeviceCount();
        /// <summary>
        /// The StringBuilder is marshalled as a writable buffer of its Capacity, so the caller sets
        /// a capacity large enough for the serial before calling.
        /// </summary>
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 DLL_GPL32DownloaderGetDeviceSerial(Int32 i32DeviceIndex, System.Text.StringBuilder strBldDevSn);
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean DLL_GPL32DownloadPlugInDevice(WORD wHubId, WORD wPortId, String ptszDeviceSN);
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean DLL_GPL32DownloadPlugOutDevice(WORD wHubId, WORD wPortId, String ptszDeviceSN);
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean DLL_GPL32DownloaderSelectDevice(String ptszDeviceSN);
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean DLL_GPL32DownloaderCloseDevice(Int32 i32DeviceIndex);
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 DLL_GPLB32DownloaderUninit(String ptszDevSN);
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 DLL_GPL32DownloadUninitUSBAgentLib();
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean DLL_GPDwnLibGetUSBPortInfoByIdx(Int32 i32DevIndex, ref S_DevMapInfo psMapInfo);
        /// <summary>
        /// This import takes the option enums cast to Byte, for example 1 and 2 for the I2C pair
        /// declared above.
        /// </summary>
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean DLL_GPLB32SetOptType(Byte byOptType, Byte byAccType);
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 DLL_GPLB32CmdPassThrough(Byte byWriteData, ref S_PreReg psPreReg);
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 DLL_FT8215CmdPassThrough(Byte byWriteData, ref S_PreReg psPreReg);
        /// <summary>
        /// pbyNandID is the 64-byte S_ByteArrayDef passed by reference, so byStatusBuf must hold 64
        /// elements before the call. The struct has room for 64 bytes of data.
        /// </summary>
        [DllImport("FTechUsbWrapperDllU.dll", SetLastError = false, CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
        public static extern Int32 DLL_GPLB32DownloaderGetNandID(String ptszDeviceSN, DWORD dwStartAddr, ref S_ByteArrayDef pbyNandID, DWORD dwDataCnt);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_ByteArrayDef
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
            public Byte[] byStatusBuf;
        };

        /// <summary>
        /// _DeviceStatusCallback writes this progress state. BEGIN_TASK sets the total step count,
        /// DONE_TASK_STEP sets the current step and TEXT_CHANGED sets the text. The three task
        /// events set _dwDevStatus to 4, 2 and 3 respectively.
        /// </summary>
        public static int _sTotalStepCnt;
        public static int _sCurrentStepCnt;
        public static String _strTextChanged;
        public static DWORD _dwDevStatus;

        /// <summary>
        /// The members are numbered implicitly from IDLE = 0 to IPD = 9, so RUN is 4 and FAULT is
        /// 7.
        /// </summary>
        public enum E_GPL32_MORTO_STATUS_TYPE
        {
            eFT8213_MOTOR_STATUS_IDLE,
            eFT8213_MOTOR_STATUS_INITIAL,
            eFT8213_MOTOR_STATUS_ISD,
            eFT8213_MOTOR_STATUS_START,
            eFT8213_MOTOR_STATUS_RUN,
            eFT8213_MOTOR_STATUS_BRAKE,
            eFT8213_MOTOR_STATUS_ALIGN,
            eFT8213_MOTOR_STATUS_FAULT,
            eFT8213_MOTOR_STATUS_SLEEP,
            eFT8213_MOTOR_STATUS_IPD,
        }

        /// <summary>
        /// A delegate held in a field stays reachable while this instance does. This matters for
        /// any delegate handed to native code, because the garbage collector does not see native
        /// references.
        /// </summary>
        private PFN_GPL32DownloaderCallback pfnStatusCallback = _DeviceStatusCallback;
        public DllInterface()
        {
            // Application.Current.MainWindow can only be read on the UI thread, so construct this
            // class there and after the main window is set. A null window leaves mainWindow null,
            // and a window of another type throws InvalidCastException.
            mainWindow = (MainWindow)System.Windows.Application.Current.MainWindow;
        }
        private MainWindow m_mainWindow;
        public MainWindow mainWindow
        {
            set
            {
                m_mainWindow = value;
            }
            get
            {
                return m_mainWindow;
            }
        }

        /// <summary>
        /// The callback copies values out of the struct before the switch. The device serial
        /// defaults to sStatusParam.ptszDevSN, but for TEXT_CHANGED the string comes from
        /// sParam.ptszParam instead.
        /// </summary>
        public static void _DeviceStatusCallback(ref S_GPL32DownloaderCallbackParam pParam)
        {
            String strTmp = "";
            UInt32 dwCallback = 0;
            // dwTmp starts as the raw event number. Each case then replaces it with the event's
            // numeric payload, or with 0 for plug and unplug events.
            DWORD dwTmp = (UInt32)pParam.eParamType;
            String strTmpDevSN = pParam.sStatusParam.ptszDevSN;
            switch (pParam.eParamType)
            {
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_PLUGGED:
                    dwCallback = CBCODE_DEVICEPLUGED;
                    dwTmp = 0;
                    break;
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DEVICE_UNPLUGGED:
                    dwCallback = CBCODE_DEVICEPULLOUTED;
                    dwTmp = 0;
                    break;
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_BEGIN_TASK:
                    {
                        dwCallback = CBCODE_BEGINTASK;
                        dwTmp = pParam.sParam.dwParam;

                        // The total step count comes straight from dwParam. A later DONE_TASK_STEP
                        // value can be compared against it to show progress.
                        _sTotalStepCnt = (int)dwTmp;
                        _dwDevStatus = 4;
                        break;
                    }
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_DONE_TASK_STEP:
                    {
                        dwCallback = CBCODE_DOTASK;
                        // The cast keeps only the low 16 bits, so a dwParam of 0x00010005 records
                        // step 5.
                        dwTmp = (UInt16)pParam.sParam.dwParam;

                        _sCurrentStepCnt = (int)dwTmp;
                        _dwDevStatus = 2;
                        break;
                    }
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_END_TASK:
                    {
                        dwCallback = CBCODE_ENDTASK;
                        dwTmp = pParam.sParam.dwParam;

                        // END_TASK records status 3 but leaves both step counters as they were, so
                        // the last step count stays readable after the task ends.
                        _dwDevStatus = 3;
                        break;
                    }
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_TEXT_CHANGED:
                    {
                        dwCallback = CBCODE_STATUSTXTCHANGED;
                        strTmp = pParam.sParam.ptszParam;
                        // Here _strTextChanged receives the text payload itself, not the device
                        // serial.
                        strTmpDevSN = pParam.sParam.ptszParam;

                        _strTextChanged = strTmpDevSN;
                        break;
                    }
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_WRITE_CODE_FILE:
                    {
                        dwCallback = CBCODE_WRITECODEFILE;
                        strTmp = pParam.sParam.ptszParam;
                        break;
                    }
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_MAX_POS:
                    dwCallback = CBCODE_BEGINSUBTASK;
                    dwTmp = pParam.sParam.dwParam;
                    break;
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_SET_PROGRESS_POS:
                    dwCallback = CBCODE_DOSUBTASK;
                    dwTmp = pParam.sParam.dwParam;
                    break;
                case E_GPL32_DOWNLOADER_CALLBACK_PARAM_TYPE.eGPL32_DOWNLOADER_CALLBACK_SEND_TRACK_INFO:
                    {
                        dwCallback = CBCODE_SENDTRACKINFO;
                        strTmp = pParam.sParam.ptszParam;
                        break;
                    }
            }
        }
    }
}
