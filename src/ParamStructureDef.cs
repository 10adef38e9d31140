/*
 * Groups a device's configuration and status blocks as sequential-layout structs, with one public
 * field per block, so the values can be read, edited and handed to marshaling code through one
 * ParamStructureDef instance. The block fields are structs, so the instance holds its own copies
 * and callers change them in place through the m_s fields. The constructor links the instance to
 * the running application's main window, so it must be created once that window exists.
 * ParamDefine holds a named value for the on/off test enable byte.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

namespace Prod_FT1601Debugger
{
    public partial class ParamStructureDef
    {
        /// <summary>
        /// Sequential layout keeps fields in declaration order with natural alignment when
        /// marshaled: the 18 bytes fill offsets 0 to 17, iKp starts at 20 after 2 padding bytes,
        /// and iSpeedMin starts at 36 after the six bytes at 28 to 33.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_FGRDParamHwCfg
        {
            public byte byFGRD_Sel;
            public byte bySpeedMod;
            public byte byPwmFPGA_En;
            public byte byQuickSta_En;
            public byte bySpdLoop_En;
            public byte byCurveSel;
            public byte byPwmOFFDis;
            public byte byDutyStep;
            public byte byPwmY_On;
            public byte byPwmX_On;
            public byte byPwmY_50;
            public byte byPwmY_75;
            public byte byPwmY_Max;
            public byte byPwmX_P;
            public byte bySpd_Zoom;
            public byte bySpd_Min;
            public byte bySpd_Max;
            public byte bySpd_100_En;
            public int iKp;
            public int iKi;
            public byte byJiDuiShu;
            public byte byBemfHysAdj;
            public byte bySTADutySel;
            public byte byKpiSelModel;
            public byte bySpeedPin;
            public byte byISDConfig;
            public int iSpeedMin;
            public int iSpeedMax;
            /// <summary>
            /// A bool field is marshaled by default as a 4-byte Win32 BOOL, which makes this struct
            /// non-blittable and gives it a marshaled size of 48 bytes.
            /// </summary>
            public bool bEnHallWrite;
        }
        /// <summary>
        /// The sixteen leading bytes fill offsets 0 to 15, so iLeadLag0 sits at offset 16 with no
        /// padding and the last five bytes follow from 20.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_DriveControlCfg
        {
            public byte byAtmd;
            public byte byAvgssel;
            public byte byCfltsel;
            public byte byHeessel;
            public byte byModeSel;
            public byte byRiseCfg;
            public byte byFallCfg;
            public byte byStaLeadLag;
            public byte byRiseCfg_1;
            public byte byBlockCfg;
            public byte byFallCfg_1;
            public byte byAutoLeadEn;
            public byte byAutoLeadAccu;
            public byte byAutoLeadRange;
            public byte byAutoLeadSeep;
            public byte byAutoLeadWin;
            public int iLeadLag0;
            public byte byLeadLag1;
            public byte byLeadLag2;
            public byte byLeadLag3;
            public byte byDrvMode;
            public byte byLeadSrc;
        };
        /// <summary>
        /// One padding byte follows the three leading bytes, so iHallHori starts at offset 4 and
        /// iHallHos at 8.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_HallCfg
        {
            public byte byHallInm;
            public byte byHallExt;
            public byte byHallInv;
            public int iHallHori;
            public int iHallHos;
            public byte mHallInmCtrl;
            public byte iHallPlate;
        };
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_RegCfg
        {
            public byte byE1;
            public byte byE2;
            public byte byE3;
            public byte byE4;
            public byte byE5;
            public byte byE6;
            public byte byF9;
            public byte by85;
        };
        /// <summary>
        /// Every field is one byte, so the struct has no padding and marshals to 10 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_ProtectCfg
        {
            public byte byFaultRB;// boot release or keep fault 
            public byte bySlpDis;
            public byte byLCPDis;
            public byte byLCPSel;
            public byte byOcpDis;
            public byte byOtpDis;
            public byte byOvpDis;
            public byte byStallDis;
            public byte byStallThr;
            public byte byUVLOThr;
        };
       /// <summary>
       /// Three padding bytes follow bySlaveId, which puts iSpdCtrl at offset 4, the two ushorts at
       /// 8 and 10, fPwmfin at 12 and the five status bytes at 16 to 20.
       /// </summary>
       [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_UserStatusInfoCtrlCfg
        {
            public byte bySlaveId;
            public int iSpdCtrl;
            public ushort wSpdCode;
            public ushort wSpeed;
            public float fPwmfin;
            public byte byMotorStatus;
            public byte byBoot;
            public byte byDebugCfg;
            public byte byDebugCT;
            public byte byMotorDir;
        };
        /// <summary>
        /// One padding byte follows the five leading bytes, which puts the UInt16 counters at
        /// offsets 6 to 13, each limited to 0 to 65535. The doubles are aligned to 8 and start at
        /// 16.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_OnOffTestCfg
        {
            // ON_OFF压力测试
            public byte byOnOffTestEn;
            public byte byStartDuty;
            public byte byStopDuty;
            public byte byStartDuration;
            public byte byStopDuration;
            public UInt16 wTotalSetCnt;
            public UInt16 wExecutedCnt;
            public UInt16 wFailCnt;
            public UInt16 wPassCnt;
            public double dTgtSpeed;
            public double dMinDetectTime;
            public double dMaxDetectTime;
            public byte byDirSwitch;
        };
        /// <summary>
        /// A struct with no fields still has a size of one byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct S_SpecialRegCfg
        {
        };

        /// <summary>
        /// Copying one of these blocks into a local and editing the copy leaves the stored block
        /// unchanged, so edits must go through the field itself.
        /// </summary>
        public S_FGRDParamHwCfg m_sFGRDParamHwCfg;
        public S_DriveControlCfg m_sDriveControlCfg;
        public S_HallCfg m_sHallCfg;
        public S_RegCfg m_sRegCfg;
        public S_ProtectCfg m_sProtectCfg;
        public S_UserStatusInfoCtrlCfg m_sUserStatusInfoCfg;
        public S_SpecialRegCfg m_sSpecialRegCfg;
        public S_OnOffTestCfg m_sOnOffTestCfg;
        public ParamStructureDef()
        {
            // Outside a running WPF application, Application.Current is null and this line throws.
            // The cast yields null when no main window is set yet and throws if the main window is
            // of another type.
            mainWindow = (MainWindow)(Application.Current.MainWindow);
        }
        MainWindow _mainWindow;
        public  MainWindow mainWindow
        {
            get { return _mainWindow; }
            set { _mainWindow = value; }
        }

    }

    public class ParamDefine
    {
        // ON_OFF压力测试使能, byOnOffTestEn
        public enum OnOffTestEnum
        {
            /// <summary>
            /// This is the only named value. Any other byte in byOnOffTestEn has no name here.
            /// </summary>
            eOnOffTestEn_Ext = 1
        }
    }
}
