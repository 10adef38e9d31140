/*
 * Polls a motor driver in the background and shows its status in the window. bw_DoWork hands off
 * to ReadMotorStatusLoop, which runs on a worker thread, selects the I2C bus, and then keeps
 * reading speed code, PWM, speed, motor status, boot and fault bytes into shared m_ fields. It
 * stops when cancelled or when communication fails. timer_Tick runs on the UI thread and turns
 * those fields into text, a percentage or curve value, and a chart point; CompleteWork rebuilds
 * the status bar when the worker ends. ExecuteStopOperation and CancelBackWorker stop polling by
 * zeroing DllInterface._sTotalStepCnt, requesting cancellation and stopping the timer, while
 * AutoExit gives a lost link ten seconds to recover.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Text;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using Microsoft.Win32;
using System.Threading;


namespace Prod_FT1601Debugger
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : System.Windows.Window
    {
        /// <summary>
        /// Copies every parameter group of m_sMotorParamCfg (hardware, Hall, drive control,
        /// registers, protection, status and on/off test) field by field into commonConfigSetting.
        /// If either object is null, it returns false and changes nothing; otherwise it returns
        /// true.
        /// </summary>
        private bool UpdateUIDataToUserCfg()
        {
            if (commonConfigSetting == null || m_sMotorParamCfg == null)
                return false;

            commonConfigSetting.m_byFGRD_Sel = m_sMotorParamCfg.m_sFGRDParamHwCfg.byFGRD_Sel;
            commonConfigSetting.m_byBemfHysAdj = m_sMotorParamCfg.m_sFGRDParamHwCfg.byBemfHysAdj;
            commonConfigSetting.m_KpiSelMod = m_sMotorParamCfg.m_sFGRDParamHwCfg.byKpiSelModel;
            commonConfigSetting.m_SpeedPin = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedPin;
            commonConfigSetting.m_byStaDutySel = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySTADutySel;
            commonConfigSetting.m_bySpeedMod = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod;
            commonConfigSetting.m_byPwmFPGA_En = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En;
            commonConfigSetting.m_byQuickSta_En = m_sMotorParamCfg.m_sFGRDParamHwCfg.byQuickSta_En;
            commonConfigSetting.m_bySpdLoop_En = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En;
            commonConfigSetting.m_bySpd_Zoom = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Zoom;
            commonConfigSetting.m_bySpd_100_En = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En;
            commonConfigSetting.m_bySpd_Min = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Min;
            commonConfigSetting.m_bySpd_Max = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Max;
            commonConfigSetting.m_iSpeedMinText = m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMin;
            commonConfigSetting.m_iSpeedMaxText = m_sMotorParamCfg.m_sFGRDParamHwCfg.iSpeedMax;
            commonConfigSetting.m_iKp = m_sMotorParamCfg.m_sFGRDParamHwCfg.iKp;
            commonConfigSetting.m_iKi = m_sMotorParamCfg.m_sFGRDParamHwCfg.iKi;
            commonConfigSetting.m_byDutyStep = m_sMotorParamCfg.m_sFGRDParamHwCfg.byDutyStep;
            commonConfigSetting.m_byCurveSel = m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel;
            commonConfigSetting.m_byPwmOFFDis = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmOFFDis;
            commonConfigSetting.m_byPwmY_On = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_On;
            commonConfigSetting.m_byPwmX_On = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_On;
            commonConfigSetting.m_byPwmY_50 = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_50;
            commonConfigSetting.m_byPwmY_75 = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_75;
            commonConfigSetting.m_byPwmY_Max = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_Max;
            commonConfigSetting.m_byPwmX_P = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_P;
            commonConfigSetting.m_byJiDuiShu = m_sMotorParamCfg.m_sFGRDParamHwCfg.byJiDuiShu;
            commonConfigSetting.m_byISD_DIS = m_sMotorParamCfg.m_sFGRDParamHwCfg.byISDConfig;

            // The Hall control value is copied here and again after the other Hall fields; both
            // copies read the same source, so the result is the same.
            commonConfigSetting.m_byHallInmCtrl = m_sMotorParamCfg.m_sHallCfg.mHallInmCtrl;
            commonConfigSetting.m_byHallPlate = m_sMotorParamCfg.m_sHallCfg.iHallPlate;
            
             commonConfigSetting.m_byModeSel = m_sMotorParamCfg.m_sDriveControlCfg.byModeSel;
             commonConfigSetting.m_byDrvMode = m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode;
             commonConfigSetting.m_iLeadLag0 = m_sMotorParamCfg.m_sDriveControlCfg.iLeadLag0;
             commonConfigSetting.m_byLeadLag1 = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag1;
             commonConfigSetting.m_byLeadLag2 = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2;
             commonConfigSetting.m_byLeadLag3 = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3;
             commonConfigSetting.m_byLeadSrc = m_sMotorParamCfg.m_sDriveControlCfg.byLeadSrc;
             commonConfigSetting.m_byRiseCfg = m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg;
             commonConfigSetting.m_byFallCfg = m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg;
             commonConfigSetting.m_byStaLeadLag = m_sMotorParamCfg.m_sDriveControlCfg.byStaLeadLag;
             commonConfigSetting.m_byRiseCfg_1 = m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg_1;
             commonConfigSetting.m_byBlockCfg = m_sMotorParamCfg.m_sDriveControlCfg.byBlockCfg;
             commonConfigSetting.m_byFallCfg_1 = m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg_1;
             commonConfigSetting.m_byAutoLeadEn = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn;
             commonConfigSetting.m_byAutoLeadAccu = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadAccu;
             commonConfigSetting.m_byAutoLeadRange = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange;
             commonConfigSetting.m_byAutoLeadSeep = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep;
            commonConfigSetting.m_byAutoLeadWin = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadWin;

            commonConfigSetting.m_byHallInv = m_sMotorParamCfg.m_sHallCfg.byHallInv;
            commonConfigSetting.m_byHallInm = m_sMotorParamCfg.m_sHallCfg.byHallInm;
            commonConfigSetting.m_byHallExt = m_sMotorParamCfg.m_sHallCfg.byHallExt;
            commonConfigSetting.m_iHallHos = m_sMotorParamCfg.m_sHallCfg.iHallHos;
            commonConfigSetting.m_iHallHori = m_sMotorParamCfg.m_sHallCfg.iHallHori;

            commonConfigSetting.m_byHallInmCtrl = m_sMotorParamCfg.m_sHallCfg.mHallInmCtrl;

            commonConfigSetting.m_byE1 = m_sMotorParamCfg.m_sRegCfg.byE1;
            commonConfigSetting.m_byE2 = m_sMotorParamCfg.m_sRegCfg.byE2;
            commonConfigSetting.m_byE3 = m_sMotorParamCfg.m_sRegCfg.byE3;
            commonConfigSetting.m_byE4 = m_sMotorParamCfg.m_sRegCfg.byE4;
            commonConfigSetting.m_byE5 = m_sMotorParamCfg.m_sRegCfg.byE5;
            commonConfigSetting.m_byE6 = m_sMotorParamCfg.m_sRegCfg.byE6;

            commonConfigSetting.m_byFaultRB = m_sMotorParamCfg.m_sProtectCfg.byFaultRB;
            commonConfigSetting.m_bySlpDis = m_sMotorParamCfg.m_sProtectCfg.bySlpDis;
            commonConfigSetting.m_byLCPDis = m_sMotorParamCfg.m_sProtectCfg.byLCPDis;
            commonConfigSetting.m_byLCPSel = m_sMotorParamCfg.m_sProtectCfg.byLCPSel;
            commonConfigSetting.m_byOcpDis = m_sMotorParamCfg.m_sProtectCfg.byOcpDis;
            commonConfigSetting.m_byOtpDis = m_sMotorParamCfg.m_sProtectCfg.byOtpDis;
            commonConfigSetting.m_byOvpDis = m_sMotorParamCfg.m_sProtectCfg.byOvpDis;
            commonConfigSetting.m_byStallDis = m_sMotorParamCfg.m_sProtectCfg.byStallDis;
            commonConfigSetting.m_byStallThr = m_sMotorParamCfg.m_sProtectCfg.byStallThr;
            commonConfigSetting.m_byUVLOThr = m_sMotorParamCfg.m_sProtectCfg.byUVLOThr;

            commonConfigSetting.m_bySlaveId = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;
            commonConfigSetting.m_iSpdCtrl = m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl;
            commonConfigSetting.m_byDebugCfg = m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCfg;
            commonConfigSetting.m_byDebugCT = m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT;
            commonConfigSetting.m_wSpdCode = m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpdCode;
            commonConfigSetting.m_wSpeed = m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpeed;
            commonConfigSetting.m_fPwmFin = m_sMotorParamCfg.m_sUserStatusInfoCfg.fPwmfin;
            commonConfigSetting.m_byMotorStatus = m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorStatus;
            commonConfigSetting.m_byBoot = m_sMotorParamCfg.m_sUserStatusInfoCfg.byBoot;




            // The on/off test fields are stored under differently named members, for example
            // byStartDuration goes to m_StartDuringTime and wTotalSetCnt goes to m_TotalTime.
            commonConfigSetting.m_StartDuty = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty;
            commonConfigSetting.m_StartDuringTime = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration;
            commonConfigSetting.m_StopDuty = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty;
            commonConfigSetting.m_StopDuringTime = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration;
            commonConfigSetting.m_TotalTime = m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt;
            commonConfigSetting.m_DirSwitch = m_sMotorParamCfg.m_sOnOffTestCfg.byDirSwitch;

            return true;

        }

        /// <summary>
        /// Stops the motor and resets the run state. The result of the stop command only decides
        /// whether a warning appears; the method always goes on to update buttons and flags, and it
        /// always returns true.
        /// </summary>
        private bool ExecuteStopOperation()
        {
            byte byTest = 0;
            int ret;
            bool bPass;

            // With the new on/off test enabled, the speed control value in the configuration is
            // set to zero before ExecuteDebugOperation runs, so that call works with a zero speed.
            if (checkBox_EnNewOnOffTest.IsChecked == true)
            {
                m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = byTest;
            }

            ret = ExecuteDebugOperation();
            if (ret != 0)
                MessageBox.Show("Failed to stop the motor.", "Warring", MessageBoxButton.OK);

            // When "keep reading" is unchecked, polling ends too: the step count that gates the
            // device reads is zeroed, the worker is cancelled and the display timer stops. When it
            // is checked, the loop and timer keep running after the motor stops.
            if (checkBox_keepreading.IsChecked == false)
            {
                DllInterface._sTotalStepCnt = 0;
                CancelBackWorker();
                timer.Stop();
            }

            // bPass is fixed to true, so the branches below always take their true-valued path.
            bPass = true;

            byTest = m_sMotorParamCfg.m_sOnOffTestCfg.byOnOffTestEn;
            // In external on/off test mode, the on/off display is refreshed and the debug button
            // is disabled. In any other mode, the on/off test button is disabled and the debug and
            // start buttons are enabled.
            if (byTest == (byte)ParamDefine.OnOffTestEnum.eOnOffTestEn_Ext)
            {
                HandleOnoffDisplay(bPass);
                btnDebug.IsEnabled = !bPass;
            }
            else
            {
                btn_OnOffTest.IsEnabled = !bPass;
                btnDebug.IsEnabled = bPass;
                btnStartBw.IsEnabled = bPass;
                
            }
            // These three flags are cleared after every stop, whether or not the stop command
            // reported an error.
            m_bCanceled = true;
            m_bStartFlag = false;
            m_bStopFlag = false;
            return true;
        }

        // Cancel BackgroundWorker
        private void CancelBackWorker()
        {
            // Setting the step count to zero stops the device reads inside ReadMotorStatusLoop
            // straight away. CancelAsync alone is only seen at the top of the worker's next loop
            // pass.
            DllInterface._sTotalStepCnt = 0;
            bw.CancelAsync();
            timer.Stop();
            if (myStoryboard != null)
            {
                // Only the reference to the storyboard is dropped here; the storyboard itself is
                // not stopped by this line.
                myStoryboard = null;
                
            }
            // Blocks the calling thread for 200 ms before returning, which gives the worker time
            // to reach its cancellation check.
            Thread.Sleep(200);
        }

        // 10s later stop reading if communication has not recovered
        private void AutoExit()
        {
            // Runs on its own thread, which ReadMotorStatusLoop starts after a failed read. It
            // checks continueRead about once per millisecond and stops waiting as soon as the loop
            // reports a successful read again.
            DateTime nowa;

            nowa = DateTime.Now;
            while ((DateTime.Now - nowa).Seconds < 10)
            {
                System.Threading.Thread.Sleep(1);
                if (continueRead == true)
                {
                    break;
                }
            }
            if (continueRead == true)
                return;

            // The link has not recovered within the wait, so the user is told and the worker is
            // asked to cancel; the loop then returns -1 on its next pass.
            MessageBox.Show("Unable to continue reading data. Reading Exit!", "Warring", MessageBoxButton.OK);
            bw.CancelAsync();
        }

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            // The loop's return value becomes e.Result, which CompleteWork reads: 0 shows PASS and
            // any other value shows FAIL. A cancelled run goes down CompleteWork's Cancelled
            // branch instead.
            e.Result = ReadMotorStatusLoop(worker, e);
        }
        
        /// <summary>
        /// Returns -1 when cancelled, 2 if the I2C bus type cannot be selected, and 1 when it
        /// leaves after a communication failure. Each pass reads from the device only while
        /// DllInterface._sTotalStepCnt is above zero; otherwise the pass just re-checks
        /// cancellation and the current ret.
        /// </summary>
        private int ReadMotorStatusLoop(object sender, DoWorkEventArgs e)
        {
            /// Checks to see whether the work has been cancelled.
            int ret;
            ret = (int)e.Argument;

            byte byOptType;
            byte byAccType;
            bool ret1;

            // The value passed in as the worker argument is replaced with 0 here, so the result
            // depends only on what happens inside the loop.
            ret = 0;
            m_byFaultCnt = 0;
            // One 64-byte buffer is reused for every read, and each read uses only its first one
            // to five bytes.
            DllInterface.S_ByteArrayDef sDataBuf = new DllInterface.S_ByteArrayDef();
            sDataBuf.byStatusBuf = new byte[64];

            // The bus and access type must be set before any read. If the library rejects them,
            // the loop never starts and 2 is returned.
            byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C;   // I2C Bus
            byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;   // I2C Type
            ret1 = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
            if (!ret1)
            {
                ret = 2;
                return ret;
            }
            DllInterface.S_PreReg sPreReg = new DllInterface.S_PreReg();
            sPreReg.adwRegAdd = new UInt32[DllInterface.MAX_REG_NUM];
            sPreReg.adwRegVal = new UInt32[DllInterface.MAX_REG_NUM];
            // Clears the status registers once before polling begins.
            ClearStatusReg();
            int i32EnableReadNandId = 0;
            

            while (true)
            {
                OutputDebugString("While true\r\n");

                try
                {
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                        return -1;
                    }
                    UInt32 adwValue = 0;
                    int iDevCnt;
                    string szDeviceID;
                    // Reads from the first entry of arrDeviceSN, or from the fixed fallback name
                    // when that list is empty.
                    iDevCnt = arrDeviceSN.Count;
                    if (0 != iDevCnt)
                        szDeviceID = arrDeviceSN.First();
                    else
                        szDeviceID = "Selmerel Device1";
                    // The bus type is selected again at the start of each reading pass, so every
                    // pass begins from the same I2C setting.
                    if (DllInterface._sTotalStepCnt > 0)
                    {
                        byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C;   // I2C Bus
                        byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;   // I2C Type

                        ret1 = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                        if (!ret1)
                        {
                            ret = 2;
                            return ret;
                        }

                        // get 2 bytes,read speedcode
                        adwValue = (byte)DllInterface.E_ID.E_ID_SPEEDCODE_HI;
                        ret = DllInterface.DLL_GPLB32DownloaderGetNandID(szDeviceID, adwValue,
                            ref sDataBuf, 2);
                        if (ret == 0)
                        {
                            // The speed code has nine bits: the first byte is shifted left by one,
                            // and the top bit of the second byte fills bit 0. For example, 0x80
                            // and 0x80 give 256 | 1 = 257, and the possible range is 0 to 511.
                            m_wSpdCode = (UInt16)(sDataBuf.byStatusBuf[0] << 1 | (sDataBuf.byStatusBuf[1] & 0x80) >> 7);


                        }
                        // get 5 bytes,read motor status,fault,speed,PwmFin
                        adwValue = (byte)DllInterface.E_ID.E_ID_PWMFIN_HI;
                        ret = DllInterface.DLL_GPLB32DownloaderGetNandID(szDeviceID, adwValue,
                            ref sDataBuf, 5);
                        if (ret == 0)
                        {
                            // PWM and speed are big-endian 16-bit values from bytes 0–1 and 2–3.
                            // For example, 0x1F and 0x40 give 0x1F40 = 8000. Only the low three
                            // bits of byte 4 are kept as the motor status.
                            m_wPwmFin = (ushort)(sDataBuf.byStatusBuf[0] << 8);
                            m_wPwmFin |= sDataBuf.byStatusBuf[1];
                            m_wSpeed = (ushort)(sDataBuf.byStatusBuf[2] << 8);
                            m_wSpeed |= sDataBuf.byStatusBuf[3];
                            m_byMotorStatus = (byte)(sDataBuf.byStatusBuf[4] & 0x07);


                        }

                        adwValue = (byte)DllInterface.E_ID.E_ID_BOOT;
                        ret = DllInterface.DLL_GPLB32DownloaderGetNandID(szDeviceID, adwValue,
                            ref sDataBuf, 1);
                        if (ret == 0)
                        {
                            // Only the low three bits are kept as the boot value.
                            m_byBoot = (byte)(sDataBuf.byStatusBuf[0] & 0x07);


                        }
                        adwValue = (byte)DllInterface.E_ID.E_ID_FAULTSTATUS;
                        ret = DllInterface.DLL_GPLB32DownloaderGetNandID(szDeviceID, adwValue,
                            ref sDataBuf, 1);
                        if (ret == 0)
                        {
                            // The top bit is masked off, so the fault status ranges from 0 to
                            // 0x7F. A successful read here is what marks the link as alive for
                            // AutoExit.
                            m_byFaultStatus = (byte)(sDataBuf.byStatusBuf[0] & 0x7F);
                            OutputDebugString("m_byFaultStatus666:" + m_byFaultStatus);
                            continueRead = true;
                        }
                        else
                        {
                            // When continueRead is already false, an earlier failure has already
                            // warned the user and started AutoExit. The pass then retries at once,
                            // with no further message.
                            if (continueRead == false)
                            {
                                continue;
                            }
                            // On the first failed read, the read thread is restored and a warning
                            // appears. If m_isExitMsgBoxAuto is set, the warning closes itself
                            // after AUTO_EXIT_MSG_BOX_TIME. continueRead is then cleared and the
                            // ten-second AutoExit watcher starts.
                            RestoreReadThread();
                            if (m_isExitMsgBoxAuto)
                            {
                                MessageBoxTimeoutA((IntPtr)0, "usb communication fail.", "", 0, 0, AUTO_EXIT_MSG_BOX_TIME);
                            }
                            else
                            {
                                MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                            }
                            continueRead = false;
                            ThreadStart threadDelegate = new ThreadStart(()=>{AutoExit();});
                            new Thread(threadDelegate).Start();
                            
                            ret = 1;
                            continue;
                            
                        }

                        // A failed status command ends the loop with 1, and unlike a failed fault
                        // read it does not wait for recovery.
                        ret = GetCommStatusCmd();
                        if (ret != 0)
                        {
                            RestoreReadThread();
                            OutputDebugString("While--ret!=0--2\r\n");
                            if (m_isExitMsgBoxAuto)
                                MessageBoxTimeoutA((IntPtr)0, "usb communication fail.", "", 0, 0, AUTO_EXIT_MSG_BOX_TIME);
                            else
                                MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                            ret = 1;
                            break;
                        }
                        // When the status is 1, the loop rescans the I2C address and device ID. If
                        // the scan fails, or the status is still 1 afterwards, the loop ends with
                        // 1.
                        if (m_byCommunicationStatus == 1)
                        {
                            ret = ScanI2CAddrDevID();
                            if (ret != 0)
                            {
                                if (m_isExitMsgBoxAuto)
                                    MessageBoxTimeoutA((IntPtr)0, "usb communication fail.", "", 0, 0, AUTO_EXIT_MSG_BOX_TIME);
                                else
                                    MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                                ret = 1;
                                break;
                            }
                            if (m_byCommunicationStatus == 1)
                            {
                                ret = 1;
                                break;
                            }
                        }
                    }
                    // ret holds the result of the last step in this pass. Zero marks the read as
                    // passed; anything else ends the loop with 1 and clears i32ReadPass.
                    if (ret == 0)
                    {
                        i32ReadPass = 1;
                    }
                    else
                    {
                        OutputDebugString("While--ret!=0--3\r\n");
                        ret = 1;
                        i32ReadPass = 0;
                        break;
                    }
                    
                    // After a status-7 pass has set m_byFaultCnt, a zero speed sets ret to 1
                    // without leaving the loop. The check below or the next pass's reads can set
                    // it back to 0; if neither does, the next pass's result check ends the loop.
                    if (m_byFaultCnt == 1&&m_wSpeed==0)
                    {
                        OutputDebugString("While--ret!=0--4\r\n");
                        ret = 1;
                    }
                    // For motor status 7, ret is forced back to 0 so the loop goes on. The worker
                    // then pauses for 800 ms if the fault status is 0x4, or for 5 s otherwise. It
                    // also records that a fault was seen and keeps the fault code.
                    if ((m_byMotorStatus == 0x7))
                    {
                        OutputDebugString("While--ms fault\r\n");
                        
                            ret = 0;//7
                        if (m_byFaultStatus == 0x4)
                        {
                            OutputDebugString("While--U/O vol\r\n");
                            System.Threading.Thread.Sleep(800);
                        }
                        else
                        {
                            System.Threading.Thread.Sleep(5000);
                        }
                            m_byFaultCnt = 1;
                            m_byPreFaultCode = m_byFaultStatus;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in a pass is shown to the user, and the loop carries on with
                    // its next pass.
                    MessageBox.Show("Error:" + ex.Message, "Warring", MessageBoxButton.OK);
                }
            }
            return ret;
        }
        /// <summary>
        /// Runs when the worker finishes and shows the outcome in the status bar. Error is checked
        /// first, then Cancelled, and only after that e.Result, because BackgroundWorker throws if
        /// Result is read after a failed or cancelled run.
        /// </summary>
        public void CompleteWork(object sender, RunWorkerCompletedEventArgs e)
        {
            dtEndTime = DateTime.Now;
            TimeSpan ElapsedTime = dtEndTime.Subtract(dtBeginTime);
            string tempTimer = ElapsedTime.ToString();
            // Keeps the first 11 characters of the TimeSpan text, so "00:01:23.4567890" becomes
            // "00:01:23.45".
            string endTimer = tempTimer.Substring(0, 11);

            if (e.Error != null)
            {

                // Items 4 and 5 are assumed to be the LED ellipse and the status text. That holds
                // only while the status bar keeps the six-item order built below: label, state,
                // time label, time, ellipse, text.
                Ellipse ellipse2 = (Ellipse)statusBar1.Items.GetItemAt(4);
                ellipse2.Fill = Brushes.Red;

                TextBlock textBlock2 = (TextBlock)statusBar1.Items.GetItemAt(5);
                textBlock2.Text = "ERROR";
                statusBar1.Items.Refresh();

                string msg = string.Format("An error occurred: {0}", e.Error.Message);
                MessageBox.Show(msg, "Warring", MessageBoxButton.OK);

            }
            else if (e.Cancelled)
            {
                if (myStoryboard != null)
                {
                    myStoryboard = null;
                }

                // The status bar is rebuilt in the same six-item order that CompleteWork and
                // timer_Tick index into, this time with a blue LED and "PAUSE".
                statusBar1.Items.Clear();

                TextBlock textBlock1 = new TextBlock();
                textBlock1.Text = "Device:";
                textBlock1.Width = 50;
                statusBar1.Items.Add(textBlock1);

                TextBlock textBlock2 = new TextBlock();
                textBlock2.Text = "Pause...";
                textBlock2.Width = 70;
                statusBar1.Items.Add(textBlock2);

                TextBlock textBlock3 = new TextBlock();
                textBlock3.Text = "Elaps Time:";
                textBlock3.Width = 80;
                statusBar1.Items.Add(textBlock3);

                TextBlock textBlock4 = new TextBlock();
                textBlock4.Text = endTimer;
                textBlock4.Width = 80;
                statusBar1.Items.Add(textBlock4);

                Ellipse ellipse1 = new Ellipse();
                ellipse1.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                ellipse1.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                ellipse1.Width = 12;
                ellipse1.Height = 12;
                ellipse1.Fill = Brushes.Blue;
                da.AutoReverse = false;

                statusBar1.Items.Add(ellipse1);

                TextBlock textBlock5 = new TextBlock();
                textBlock5.Text = "PAUSE";

                statusBar1.Items.Add(textBlock5);
                // Removes the status LED animation, but unlike the normal-completion branch it
                // keeps the storyboard reference.
                myStaustStoryboard.Remove(StatusLed);
            }
            else
            {
                Brush brusFill;
                string strTemp = "";




                // A result of 0 counts as a pass, with a green LED and m_i32SuccCnt incremented.
                // Any other value stops the timer, shows a red LED and increments m_i32FailCnt.
                // m_dwOkFailFlag is set to 0 or 1 to match.
                if (0 == (int)e.Result)
                {
                    da.AutoReverse = false;
                    strTemp = "PASS";

                    Color color = Color.FromRgb(0, 0xFF, 0);
                    brusFill = new SolidColorBrush(color);
                    m_i32SuccCnt++;
                    m_dwOkFailFlag = 0;
                }
                else
                {
                    timer.Stop();
                    strTemp = "FAIL";

                    Color color = Color.FromRgb(0xFF, 0, 0);
                    brusFill = new SolidColorBrush(color);
                    m_i32FailCnt++;
                    m_dwOkFailFlag = 1;

                }

                // Rebuilds the same six items as in the Cancelled branch, with "Stop..." as the
                // state and the pass or fail colour and text.
                statusBar1.Items.Clear();

                TextBlock textBlock1 = new TextBlock();
                textBlock1.Text = "Device:";
                textBlock1.Width = 50;
                textBlock1.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                statusBar1.Items.Add(textBlock1);

                TextBlock textBlock2 = new TextBlock();
                textBlock2.Text = "Stop...";
                textBlock2.Width = 70;
                textBlock2.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                textBlock2.VerticalAlignment = System.Windows.VerticalAlignment.Stretch;
                statusBar1.Items.Add(textBlock2);


                TextBlock textBlock3 = new TextBlock();
                textBlock3.Text = "Elaps Time:";
                textBlock3.Width = 80;
                statusBar1.Items.Add(textBlock3);

                TextBlock textBlock4 = new TextBlock();
                textBlock4.Text = endTimer;
                textBlock4.Width = 80;
                statusBar1.Items.Add(textBlock4);

                Ellipse ellipse = new Ellipse();
                ellipse.HorizontalAlignment = System.Windows.HorizontalAlignment.Right;
                ellipse.VerticalAlignment = System.Windows.VerticalAlignment.Center;
                ellipse.Width = 12;
                ellipse.Height = 12;
                ellipse.Fill = brusFill;
                da.AutoReverse = false;

                statusBar1.Items.Add(ellipse);

                TextBlock textBlock5 = new TextBlock();
                textBlock5.Width = 80;
                textBlock5.Text = strTemp;

                statusBar1.Items.Add(textBlock5);
                if (myStoryboard != null)
                {
                    myStoryboard = null;
                }
                // The status LED animation is removed before the storyboard field is cleared,
                // because Remove needs the live instance.
                myStaustStoryboard.Remove(StatusLed);
                myStaustStoryboard = null;
            }
        }
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }
        /// <summary>
        /// Runs on the UI thread and reads the m_ fields that ReadMotorStatusLoop writes from the
        /// worker thread. Each tick shows the newest values and adds one point to the speed chart.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
           
            textBox_MotorStatus.Text = "0x" + m_byMotorStatus.ToString("X2");

            StringBuilder sBuilder = new StringBuilder();
            sBuilder.Capacity = 30;
            GetMotorStatusByIndex(sBuilder, m_byMotorStatus);
            lblMessage.Content = sBuilder.ToString();
          

            // With status linking on, the motor status text is mirrored into item 5 of the status
            // bar, so this relies on the six-item layout built by CompleteWork.
            if (checkBox_StatusLink.IsChecked == true)
            {


                Ellipse ellipse2 = (Ellipse)statusBar1.Items.GetItemAt(4);

                TextBlock textBlock2 = (TextBlock)statusBar1.Items.GetItemAt(5);
                textBlock2.Text = lblMessage.Content.ToString();
                statusBar1.Items.Refresh();
            }



            StringBuilder sBuilder2 = new StringBuilder();
            sBuilder2.Capacity = 30;
            // Fills a fault description from the fault code, but only the raw hex code below is
            // written to the window.
            GetFaultStringByIndex(sBuilder2, m_byFaultStatus);

            textBox_FaultStatus.Text = "0x" + m_byFaultStatus.ToString("X2");



            textBox_SpdCode.Text = Convert.ToString(m_wSpdCode);
            double dJiDuiShu = Convert.ToDouble(comboBox_JiDuiShu.SelectedValue);
            // With the speed loop disabled, the speed code is shown as a percentage of 512. For
            // example, 256 / 512 × 100 = 50.
            if (radioBtn_SpdLoopDis.IsChecked == true)
            {
                // percent code
                double dCur = m_wSpdCode / 512.00 * 100.00;
                textBox_SpdCode1.Text = Convert.ToString(dCur);
            }
            else
            {
                // With the speed loop enabled, the code is turned into a percentage (256 / 5.12 =
                // 50) and mapped onto a curve. Below X-on the value is 0, from X-on to X-P it is
                // the minimum speed, from above X-P up to 98 it is interpolated, and above 98 it
                // is the maximum speed.
                double dCur = m_wSpdCode / 5.12;
                try
                {
                    double dXON = Double.Parse(textBlock_PwmXON.Text);
                    double dXP = Double.Parse(textBlock_PwmXP.Text);
                    double dMin = Double.Parse(Spd_Min_TextBox.Text);
                    double dMax = Double.Parse(Spd_Max_TextBox.Text);
                    if (dCur >= dXON && dCur <= dXP)
                    {
                        textBox_SpdCode1.Text = dMin.ToString();
                    }
                    else if ((dCur > dXP) && (dCur <= 98.0))
                    {

                        // For example, with X-P = 20, min = 1000, max = 3000 and dCur = 59, the
                        // interpolation gives 2000.
                        double dTemp = InterpolateCurveValue(dXP, dMin, 98, dMax, dCur);
                        textBox_SpdCode1.Text = dTemp.ToString();
                    }
                    else if (dCur < dXON)
                    {
                        textBox_SpdCode1.Text = "0";
                    }
                    else if (dCur > 98)
                    {
                        textBox_SpdCode1.Text = dMax.ToString();
                    }


                }
                catch (Exception)
                {

                }

            }
            
            // The raw speed is divided by the value selected in comboBox_JiDuiShu and rounded to
            // an integer. For example, 3000 / 2 = 1500, which is plotted against the seconds
            // elapsed since speedStartTime.
            double dSpeed = Convert.ToDouble(m_wSpeed);
            dSpeed = dSpeed / dJiDuiShu;
            int iSpeed = Convert.ToInt32(dSpeed);
            m_outputChart.mOutputPointList.Add((DateTime.Now - speedStartTime).TotalSeconds, iSpeed);
           
            textBox_Speed.Text = Convert.ToString(iSpeed);

            // maxSpeed only ever grows. Once a reading goes above it, it jumps to 1.3 times that
            // reading; for example, 1000 over 900 gives 1300.
            if (iSpeed > maxSpeed)
            {
                maxSpeed = iSpeed * 1.3;
                
            }
            
            
            // PWM is shown as a percentage of 16000, rounded to two places. For example, 8000
            // becomes 50, and 12345 becomes 77.15625, shown as 77.16.
            double dPwmFin = Convert.ToDouble(m_wPwmFin);
            dPwmFin = dPwmFin / 16000.00 * 100.0000;
            dPwmFin = Math.Round(dPwmFin, 2);
            textBox_Pwmfin.Text = Convert.ToString(dPwmFin);
            textBox_Pwmfin1.Text = m_wPwmFin.ToString();
            textBox_boot.Text = Convert.ToString(m_byBoot);
        }
        /// <summary>
        /// Evaluates the straight line through (x1Axis, y1Axis) and (x2Axis, y2Axis) at
        /// currentPoint and rounds the result to a whole number. If the two x values are equal, it
        /// returns 0.
        /// </summary>
        private double InterpolateCurveValue(double x1Axis, double y1Axis, double x2Axis, double y2Axis, double currentPoint)
        {
            // 取x轴2个坐标点

            // 开始正式计算操作
            double down = y2Axis - y1Axis;
            double up = x2Axis - x1Axis;

            // 号码决斗 除号下不能为0
            if (up == 0) { return 0.0f; }

            // With the points (20, 1000) and (98, 3000), the slope is 2000 / 78 ≈ 25.64 and b ≈
            // 487.18, so a point of 59 gives about 2000.
            double slope = down / up;
            double b = y1Axis - slope * x1Axis;
            double result = slope * currentPoint + b;

            // Math.Round here uses banker's rounding, so a value of exactly 2.5 becomes 2 and 3.5
            // becomes 4.
            result = Math.Round(result, 0);

            return result;

        }
    }
}
