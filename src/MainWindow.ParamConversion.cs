/*
 * Moves motor settings between the WPF controls and the shared m_sMotorParamCfg object, and packs
 * that object into the byte image m_byEfuseArr at indices 0 to 22. ConverUIToParam parses text
 * boxes, combo boxes, radio buttons and sliders into the config. CalculateEfuseParam reads only
 * that config and InnerMode, so its image matches the screen only after ConverUIToParam has run.
 * The on/off test handler parses its own timing fields into the same config, resets the counters,
 * sets the two timer intervals and the start duty, and then calls ExecuteDebugOperation and starts
 * timeThread.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Threading;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Starts an on/off test. It builds a log path, parses the duty, duration and count fields,
        /// resets the counters, configures OnTimer and OffTimer, applies the start duty, runs one
        /// debug operation and starts the timing thread. Nothing here catches exceptions, so a bad
        /// field aborts the click part way, and the fields parsed before it stay written.
        /// </summary>
        private void btn_OnOffTest_Display_Click(object sender, RoutedEventArgs e)
        {
            //设置文件路径
            DateTime now = DateTime.Now;
            // The name resolves to whole seconds, so two clicks within the same second produce the
            // same m_strFilePath.
            string strTime = now.ToString("yyyy_MM_dd_HH_mm_ss");
            m_strFilePath = Environment.CurrentDirectory + @"\log\FA1611_" + strTime + ".xls";
            bool bIsEverySet = false;
            HandleOnoffDisplay(bIsEverySet);
            
            byte byTmpValue = 0;
            // Set before anything else. ConverUIToParam overwrites iSpdCtrl only for the DEBUG and
            // STOP types, so under this type it keeps the start duty assigned below.
            m_eBtnOptType = E_BtnOptType.eBtn_OPT_ON_OFF_TEST;
            //S1
            string strTmpValue = textBox_StartDuty.Text;
            // Convert.ToByte with base 10 throws FormatException on empty or non-digit text and
            // OverflowException outside 0 to 255. For example, "300" fails and leaves the earlier
            // fields unchanged.
            byTmpValue = System.Convert.ToByte(strTmpValue, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty = byTmpValue;

            //S2
            strTmpValue = textBox_StopDuty.Text;
            byTmpValue = System.Convert.ToByte(strTmpValue, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuty = byTmpValue;

            //T1
            strTmpValue = textBox_StartDurationTime.Text;
            byTmpValue = System.Convert.ToByte(strTmpValue, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration = byTmpValue;

            //T2
            strTmpValue = textBox_StopDurationTime.Text;
            byTmpValue = System.Convert.ToByte(strTmpValue, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration = byTmpValue;

            ushort wTmpValue = 0;
            //TotalOnOffCnt
            strTmpValue = textBox_TotalOnOffCnt.Text;
            // The total count is 16-bit, from 0 to 65535. A larger entry throws before the
            // counters below are reset.
            wTmpValue = System.Convert.ToUInt16(strTmpValue, 10);
            m_sMotorParamCfg.m_sOnOffTestCfg.wTotalSetCnt = wTmpValue;         

            //ExecutedCnt
            m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt = 0;

            //FailCnt
            m_sMotorParamCfg.m_sOnOffTestCfg.wFailCnt = 0;			

            // Reads the counters back from the config, just zeroed above, so the display shows the
            // run starting from 0 done and 0 failed.
            wTmpValue = m_sMotorParamCfg.m_sOnOffTestCfg.wExecutedCnt;
            textBox_DoneCnt.Text = wTmpValue.ToString();
            wTmpValue = m_sMotorParamCfg.m_sOnOffTestCfg.wFailCnt;
            textBox_FailCnt.Text = wTmpValue.ToString();

            byte byStartDuration = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuration;                
            byte byStopDuration = m_sMotorParamCfg.m_sOnOffTestCfg.byStopDuration;

            // Durations are whole seconds taken from a byte. For example, T1 = 5 and T2 = 3 give a
            // 5 s on interval and a 3 s off interval.
            OnTimer.Interval = TimeSpan.FromSeconds(byStartDuration);
            OffTimer.Interval = TimeSpan.FromSeconds(byStopDuration);

            // Copies the start duty into the speed control value before ExecuteDebugOperation
            // runs, so that operation sees S1. For example, S1 = 80 gives iSpdCtrl = 80.
            byTmpValue = m_sMotorParamCfg.m_sOnOffTestCfg.byStartDuty;
            //set speed
            m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = byTmpValue;
            ExecuteDebugOperation();
            // IsChecked is a nullable bool, so an indeterminate (null) box counts as unchecked
            // here.
            if (checkBox_SimulateComm.IsChecked == true)
            {
                LogWriteDataToTxt();
            }

            OutputDebugString("begin onoff test..\r\n");
            // Resets the run flags for a new test: not finished, not cancelled, start set, stop
            // cleared.
            m_bFinishedTest = false;       
            m_bCanceled = false;
            m_bStartFlag = true;
            m_bStopFlag = false;
            //启动计时
            if ((timeThread.ThreadState == ThreadState.Unstarted))
            {
                timeThread.Start();
            }                
        }       
        
        /// <summary>
        /// Packs the config into m_byEfuseArr. Each field is masked to its width and shifted to its
        /// bit position, and fields wider than the space left in a byte carry on into the next
        /// byte. Examples: DutyStep bit 0 goes to byte 1 bit 7 and bit 1 to byte 2 bit 0.
        /// StaLeadLag bit 0 goes to byte 2 bit 7 and bits 1-4 to byte 3. FallCfg bit 0 goes to byte
        /// 3 bit 7 and bits 1-2 to byte 4. PwmX_On bit 0 goes to byte 5 bit 7 and bits 1-5 to byte
        /// 6. The method always returns true.
        /// </summary>
        private bool CalculateEfuseParam()
        {            
            int  iTmpValue = 0;                        
            //驱动参数设置          
            byte byBemfHysAdj = m_sMotorParamCfg.m_sFGRDParamHwCfg.byBemfHysAdj;
            byte byLCPDis = m_sMotorParamCfg.m_sProtectCfg.byLCPDis;
            byte byLCPSel = m_sMotorParamCfg.m_sProtectCfg.byLCPSel;
            byte byHallInv = m_sMotorParamCfg.m_sHallCfg.byHallInv;
            byte bySpeedMod = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod;
            byte bySpdLoop_En = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En;
            byte byQuickSta_En = m_sMotorParamCfg.m_sFGRDParamHwCfg.byQuickSta_En;
            // The masked fields never overlap, so + gives the same result as | and the sum stays
            // at most 255, which keeps Convert.ToByte from throwing. Example: QuickSta_En = 1,
            // SpdLoop_En = 1, BemfHysAdj = 2 and the rest 0 give 0x80 + 0x40 + 0x02 = 0xC2.
            m_byEfuseArr[0] = Convert.ToByte(((byQuickSta_En & 0x01) << 7) + ((bySpdLoop_En & 0x01) << 6) + ((bySpeedMod & 0x01) << 5)
                + ((byHallInv & 0x01) << 4) + ((byLCPSel & 0x01) << 3) + ((byLCPDis & 0x01) << 2) + ((byBemfHysAdj & 0x3)));
            byte bySlpDis = m_sMotorParamCfg.m_sProtectCfg.bySlpDis;
            byte byCurveSel = m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel;
            byte byFGRD_Sel = m_sMotorParamCfg.m_sFGRDParamHwCfg.byFGRD_Sel;
            byte byFaultRB = m_sMotorParamCfg.m_sProtectCfg.byFaultRB;
            byte byDutyStep = m_sMotorParamCfg.m_sFGRDParamHwCfg.byDutyStep;
            // Byte 1: DutyStep bit 0 in bit 7, FaultRB in bits 5-6, FGRD_Sel in bits 2-4, CurveSel
            // in bit 1, SlpDis in bit 0. For example, FGRD_Sel = 5 adds 0x14.
            m_byEfuseArr[1] = Convert.ToByte(((byDutyStep & 0x01) << 7) + ((byFaultRB & 0x3) << 5) + ((byFGRD_Sel & 0x7) << 2) + ((byCurveSel & 0x01) << 1) + (bySlpDis & 0x01));

            byte bySTADutySel = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySTADutySel;
            byte byStallDis = m_sMotorParamCfg.m_sProtectCfg.byStallDis;
            byte byAutoLeadEn = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn;
            byte byModeSel = m_sMotorParamCfg.m_sDriveControlCfg.byModeSel;
            byte byISDConfig = m_sMotorParamCfg.m_sFGRDParamHwCfg.byISDConfig;
            byte byStaLeadLag = m_sMotorParamCfg.m_sDriveControlCfg.byStaLeadLag;
            // The last term carries DutyStep bit 1 into bit 0. For example, DutyStep = 3 sets byte
            // 1 bit 7 and byte 2 bit 0. ModeSel takes bits 4-5.
            m_byEfuseArr[2] = Convert.ToByte(((byStaLeadLag & 0x1) << 7) + ((byISDConfig & 0x1) << 6) + ((byModeSel & 0x3) << 4) + ((byAutoLeadEn & 0x1) << 3)
                + ((byStallDis & 0x1) << 2) + ((bySTADutySel & 0x1) << 1) + ((byDutyStep & 0x2) >> 1));

            byte byRiseCfg = m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg;
            byte byFallCfg = m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg;
            // StaLeadLag bits 1-4 fill the low nibble. For example, StaLeadLag = 0x13 puts bit 0 =
            // 1 into byte 2 bit 7 and (0x12 >> 1) = 9 into bits 0-3 here.
            m_byEfuseArr[3] = Convert.ToByte((byFallCfg & 0x1) << 7 | ((byRiseCfg & 0x7) << 4) | ((byStaLeadLag & 0x1E) >> 1));

            int    iLeadLag0 = m_sMotorParamCfg.m_sDriveControlCfg.iLeadLag0;
            byte byLeadLag1 = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag1;
            byte byLeadLag2 = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2;
            byte byAutoLeadWin = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadWin;
            byte byAutoLeadAccu = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadAccu;
            byte byAutoLeadRange = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange;
            byte byAutoLeadSeep = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep;
            byte byTmpData = 0;
            byte byLeadLag3 = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3;
            byte byPwmX_On = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_On;
            byte byLeadSrc = m_sMotorParamCfg.m_sDriveControlCfg.byLeadSrc;
            // Bytes 4 and 5 change layout with AutoLeadEn and InnerMode. In every branch byte 4
            // bits 0-1 hold FallCfg bits 1-2 and byte 5 bit 7 holds PwmX_On bit 0.
            if (m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn == 0)
            {
                // Manual lead/lag layout: LeadLag0 low 4 bits go to byte 4 bits 2-5 and LeadLag1
                // bits 0-1 to bits 6-7, while LeadLag1 bit 2 opens byte 5. For example, LeadLag1 =
                // 5 sets byte 4 bit 6 and byte 5 bit 0. Masking the int LeadLag0 with 0xF keeps
                // even a negative value within 0 to 15.
                byTmpData = Convert.ToByte(((byFallCfg & 0x6) >> 1) | ((iLeadLag0 & 0xF) << 2) | ((byLeadLag1 & 0x3) << 6));
                m_byEfuseArr[5] = Convert.ToByte(((byLeadLag1 & 0x4) >> 2) | ((byLeadLag2 & 0x7) << 1) | ((byLeadLag3 & 0x7) << 4) | ((byPwmX_On & 0x1) << 7));
            }
            else
            {
                // With auto lead on, AutoLeadSeep takes byte 4 bits 4-6 and LeadSrc and
                // AutoLeadRange take byte 5 bits 1-3. InnerMode also packs AutoLeadAccu into byte
                // 4 bit 7 and AutoLeadWin into byte 5 bit 0, and outside it those two bits stay 0.
                if (InnerMode)
                {
                    byTmpData = Convert.ToByte(((byFallCfg & 0x6) >> 1) | ((byAutoLeadSeep & 0x7) << 4) | ((byAutoLeadAccu & 0x1) << 7));
                    m_byEfuseArr[5] = Convert.ToByte(((byAutoLeadWin & 0x01)) | ((byLeadSrc & 0x1) << 1) | ((byAutoLeadRange & 0x3) << 2) | ((byPwmX_On & 0x1) << 7));
                }
                else
                {
                    byTmpData = Convert.ToByte(((byFallCfg & 0x6) >> 1) | ((byAutoLeadSeep & 0x7) << 4));
                    m_byEfuseArr[5] = Convert.ToByte(((byLeadSrc & 0x1) << 1) | ((byAutoLeadRange & 0x3) << 2) | ((byPwmX_On & 0x1) << 7));
                }
            }
            m_byEfuseArr[4] = Convert.ToByte((byTmpData & 0xFF));
            byte byPwmX_P = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_P;
            // Byte 6: PwmX_On bits 1-5 in bits 0-4 and PwmX_P bits 0-2 in bits 5-7. PwmX_P bits
            // 3-4 carry on into byte 7 bits 0-1 in both branches below.
            m_byEfuseArr[6] = Convert.ToByte(((byPwmX_On & 0x3E) >> 1) | ((byPwmX_P & 0x7) << 5));
            byte bySlaveId = m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId;
            byte byPlatThr_Res = 0;
            byte byAlarmSource = 0;
            byte bySpeedPin = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedPin;
            // Bytes 7 to 9 hold the PwmY curve points when the speed loop is off, and the
            // Spd_Min/Spd_Max limits when it is on.
            if (m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En == 0)
            {
                byte byPwmY_On = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_On;
                byte byPwmY_50 = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_50;
                byte byPwmY_75 = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_75;
                byte byPwmY_Max = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_Max;
                // PwmY_On takes byte 7 bits 2-6. PwmY_50 is split: bit 0 goes to byte 7 bit 7 and
                // bits 1-4 to byte 8 bits 0-3. PwmY_75 bits 0-3 fill byte 8's high nibble.
                m_byEfuseArr[7] = Convert.ToByte(((byPwmX_P & 0x18) >> 3) | ((byPwmY_On & 0x1F) << 2) | ((byPwmY_50 & 0x1) << 7));
                m_byEfuseArr[8] = Convert.ToByte(((byPwmY_50 & 0x1E) >> 1) | ((byPwmY_75 & 0x0F) << 4));
                switch (bySpeedPin)
                {
                    case 0x00:
                        byPlatThr_Res = 0;
                        byAlarmSource = 0;
                        break;
                    case 0x01:
                        byPlatThr_Res = 0x01;
                        byAlarmSource = 0x00;
                        break;
                    case 0x02:
                        byPlatThr_Res = 0;
                        byAlarmSource = 0x01;
                        break;
                    default:
                        break;
                }
                // Byte 9: PwmY_75 bit 4 in bit 0, PwmY_Max low 4 bits in bits 1-4, slave id bits
                // 0-1 in bits 5-6, SpeedPin bit 0 in bit 7. SpeedPin bit 1 goes to byte 10 bit 0
                // below.
                m_byEfuseArr[9] = Convert.ToByte(((byPwmY_75 & 0x10) >> 4) | ((byPwmY_Max & 0x0F) << 1) | ((bySlaveId & 0x3) << 5) | ((bySpeedPin & 0x1) << 7));
            }
            else
            {
                byte bySpd_Zoom = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Zoom;
                byte bySpd_100_En = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En;
                byte bySpd_Min = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Min;
                byte bySpd_Max = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Max;
                // Spd_Min bits 0-1 take byte 7 bits 6-7 and its bits 2-6 take byte 8 bits 0-4.
                // Spd_100_En sits in bit 5 and Spd_Zoom in bits 2-4.
                m_byEfuseArr[7] = Convert.ToByte(((bySpd_100_En & 0x1) << 5) | ((bySpd_Min & 0x3) << 6) | ((bySpd_Zoom & 0x7) << 2) | ((byPwmX_P & 0x18) >> 3));
                m_byEfuseArr[8] = Convert.ToByte(((bySpd_Min & 0x7C) >> 2) | ((bySpd_Max & 0x7) << 5));
                // Spd_Max is split 3 + 5. For example, Spd_Max = 200 (0xC8) puts 0 into byte 8
                // bits 5-7 and 0xC8 >> 3 = 25 into byte 9 bits 0-4. SpeedPin bit 0 is not placed
                // in byte 9 on this path.
                m_byEfuseArr[9] = Convert.ToByte(((bySpd_Max & 0xF8) >> 3) | ((bySlaveId & 0x3) << 5));
            }
            byte byDrvMode = m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode;
            byte byKpiSelModel = m_sMotorParamCfg.m_sFGRDParamHwCfg.byKpiSelModel;
            // + binds tighter than |, so this is a | (b + c). The fields occupy bits 0, 1 and 2-3
            // without overlap, so the result is the same as OR-ing all three.
            m_byEfuseArr[10] = Convert.ToByte(((bySpeedPin & 0x2) >> 1) | ((byDrvMode & 0x1) << 1) + ((byKpiSelModel & 0x3) << 2));

            iTmpValue = m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl;
            // Only the low 8 bits of the int speed value are kept. For example, 300 packs as 44,
            // so the mask also keeps Convert.ToByte from overflowing.
            m_byEfuseArr[11] = Convert.ToByte(((iTmpValue & 0xFF)));

            // Fixed at 1, so byte 12 bit 0 is always set.
            byte byEnPwmFPGASrc = 1;
            byte byPwmFPGA_En = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En;
            byte byDebugPara = 0;
            byte byEnDebug = 0;
            // Debug configs 1 to 4 enable debug with parameter 0 to 3. Config 0 and any other
            // value leave both at 0, which is normal operation.
            switch (m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCfg)
            {
                case 0x00:
                    //正常工作方式
                    byEnDebug = 0;
                    byDebugPara = 0;                    
                    break;
                case 0x01:
                    byEnDebug = 1;
                    byDebugPara = 0;
                    break;
                case 0x02:
                    byEnDebug = 1;
                    byDebugPara = 1;
                    break;
                case 0x03:
                    byEnDebug = 1;
                    byDebugPara = 2;
                    break;
                case 0x04:
                    byEnDebug = 1;
                    byDebugPara = 3;
                    break;
            }
            byte byDebugCT = m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT;
            // Byte 12: EnDebug in bit 7, DebugCT in bit 6, DebugPara in bits 4-5, PwmFPGA_En in
            // bit 1, the fixed source bit in bit 0. Bits 2-3 are always 0.
            m_byEfuseArr[12] = Convert.ToByte(((byEnDebug & 0x1) << 7) + ((byDebugCT & 0x1) << 6) + ((byDebugPara & 0x3) << 4)
                + ((byPwmFPGA_En & 0x1) << 1) + (byEnPwmFPGASrc & 0x1));  
 
            // InnerMode fills bytes 13 to 22 from the config. Otherwise bytes 13 to 20 and 22 are
            // zero and byte 21 carries only HallExt in bit 3.
            if (InnerMode)
            {
                byte byHallExt = m_sMotorParamCfg.m_sHallCfg.byHallExt;
                byte byOTPDis = m_sMotorParamCfg.m_sProtectCfg.byOtpDis;
                byte bymLockRotaDis = 0;
                byte byOTPSel = 0;
                byte byHallInm = m_sMotorParamCfg.m_sHallCfg.byHallInm;
                byte byHallInmCtrl = m_sMotorParamCfg.m_sHallCfg.mHallInmCtrl;
                byte byPlatDyn_STAEn = 0;
                // OTPSel, mLockRotaDis and PlatDyn_STAEn are fixed at 0 here, so only HallInmCtrl
                // (bit 4) and OTPDis (bit 0) vary in byte 13.
                m_byEfuseArr[13] = Convert.ToByte(((byPlatDyn_STAEn & 0x1) << 7) + ((byHallInmCtrl & 0x01) << 4)
                + ((byOTPSel & 0x3) << 2) + ((bymLockRotaDis & 0x1) << 1) + (byOTPDis & 0x1));
                // Bytes 14 to 19 are raw register values, parsed from hex text in ConverUIToParam
                // and copied without masking.
                byte byE1 = m_sMotorParamCfg.m_sRegCfg.byE1;
                m_byEfuseArr[14] = byE1;
                byte byE2 = m_sMotorParamCfg.m_sRegCfg.byE2;
                m_byEfuseArr[15] = byE2;
                byte byE3 = m_sMotorParamCfg.m_sRegCfg.byE3;
                m_byEfuseArr[16] = byE3;
                byte byE4 = m_sMotorParamCfg.m_sRegCfg.byE4;
                m_byEfuseArr[17] = byE4;
                byte byE5 = m_sMotorParamCfg.m_sRegCfg.byE5;
                m_byEfuseArr[18] = byE5;
                byte byE6 = m_sMotorParamCfg.m_sRegCfg.byE6;
                m_byEfuseArr[19] = byE6;

                bool bEnHallWrite = m_sMotorParamCfg.m_sFGRDParamHwCfg.bEnHallWrite;
                int iHallHos = m_sMotorParamCfg.m_sHallCfg.iHallHos;
                int iHallHori = m_sMotorParamCfg.m_sHallCfg.iHallHori;
                // With hall writing enabled, HallHos takes bits 0-4 and HallHori bits 0-2 take
                // bits 5-7, while HallHori bit 3 goes to byte 21 bit 0. For example, HallHori = 9
                // gives 0x20 here and sets byte 21 bit 0.
                if (bEnHallWrite)
                {
                    m_byEfuseArr[20] = Convert.ToByte(((iHallHori & 0x7) << 5) | (iHallHos & 0x1F));
                }
                else
                {
                    m_byEfuseArr[20] = 0;
                }

                byte byPwmOFFDis = m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmOFFDis;
                byte bymOVPDis = m_sMotorParamCfg.m_sProtectCfg.byOvpDis;
                byte bymOCPDis = m_sMotorParamCfg.m_sProtectCfg.byOcpDis;
                byte byUVLOThr = m_sMotorParamCfg.m_sProtectCfg.byUVLOThr;
                if (bEnHallWrite)
                {
                    // Same layout as the else branch, plus HallHori bit 3 in bit 0. HallInm takes
                    // bit 6, UVLOThr bit 5, OCP bit 4, HallExt bit 3, OVP bit 2, PwmOFFDis bit 1.
                    m_byEfuseArr[21] = Convert.ToByte(((byHallInm & 0x01) << 6) + ((byUVLOThr & 0x01) << 5) + ((bymOCPDis & 0x01) << 4) + ((byHallExt & 0x01) << 3)
                   + ((bymOVPDis & 0x01) << 2) + ((byPwmOFFDis & 0x01) << 1) + ((iHallHori & 0x08) >> 3));
                }
                else
                {
                    m_byEfuseArr[21] = Convert.ToByte(((byHallInm & 0x01) << 6) + ((byUVLOThr & 0x01) << 5) + ((bymOCPDis & 0x01) << 4) + ((byHallExt & 0x01) << 3)
                  + ((bymOVPDis & 0x01) << 2) + ((byPwmOFFDis & 0x01) << 1));
                }
                byte byF9 = m_sMotorParamCfg.m_sRegCfg.byF9;
                m_byEfuseArr[22] = byF9;
            }
            else
            {
                byte byHallExt = m_sMotorParamCfg.m_sHallCfg.byHallExt;
                // The zero loop covers indices 13 to 20, and bytes 21 and 22 are set just below.
                for (int i = 13; i < 21; i++)
                {
                    m_byEfuseArr[i] = 0;
                }
                bySlpDis = m_sMotorParamCfg.m_sProtectCfg.bySlpDis;
                m_byEfuseArr[21] = Convert.ToByte(((byHallExt & 0x0001) << 3));
                m_byEfuseArr[22] = 0;
            }
            
            return true;
        }
        
        /// <summary>
        /// Copies every control into m_sMotorParamCfg. It returns false only when the config object
        /// is null. A parse exception propagates and leaves the fields assigned before it updated.
        /// Radio polarity is not uniform: most "Dis" buttons store 0 when checked, but PwmOFFDis,
        /// PwmISDDis, SlpDis, LCPDis, OcpDis, OtpDis, OvpDis, StallDis and UVLOThrDis store 1 when
        /// checked.
        /// </summary>
        private bool ConverUIToParam()
        {
            if (null == m_sMotorParamCfg)
            {
                return false;
            }

            //SlvID
            string strTmpValue = textBox_SlvID.Text;
            // The slave id is typed in hex and reduced to 3 bits. For example, "1F" = 31 becomes
            // 7, and text that is not hex or is above FF throws.
            byte slaveId = System.Convert.ToByte(strTmpValue, 16);
            slaveId = (byte)(slaveId & 0x07);
            m_sMotorParamCfg.m_sUserStatusInfoCfg.bySlaveId = slaveId;          
            // SelectedIndex is -1 when nothing is selected. Unless overflow checking is on, that
            // casts to 255, which the packing masks then cut to all ones in the field's width.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byFGRD_Sel = (byte)(comboBox_FGRD.SelectedIndex);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byBemfHysAdj = (byte)(comboBox_BemfHysAdj.SelectedIndex);

            bool? bIsRadioBtnChecked            ;
            bIsRadioBtnChecked = radioBtn_SpeedModDis.IsChecked;
            // GetValueOrDefault() and == true both treat null as unchecked, so an indeterminate
            // radio button falls into the else branch.
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod = 1;
            }

            bIsRadioBtnChecked = radioBtn_PwmFPGADis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmFPGA_En = 1;
            }
            
            bIsRadioBtnChecked = radioBtn_QuickSTADis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byQuickSta_En = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byQuickSta_En = 1;
            }
            
            bIsRadioBtnChecked = radioBtn_SpdLoopDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpdLoop_En = 1;
            }
            
            bIsRadioBtnChecked = radioBtn_CurveSELDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byCurveSel = 1;
            }
            
            bIsRadioBtnChecked = radioBtn_PwmOFFDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmOFFDis = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmOFFDis = 0;
            }
            
            bIsRadioBtnChecked = radioBtn_Spd100Dis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_100_En = 1;
            }
            
            bIsRadioBtnChecked = radioBtn_STADutySelDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySTADutySel = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.bySTADutySel = 1;
            }
            
            bIsRadioBtnChecked = radioBtn_PwmISDDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byISDConfig = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sFGRDParamHwCfg.byISDConfig = 0;
            }
            
            bIsRadioBtnChecked = radioBtn_HallPlateDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sHallCfg.iHallPlate = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sHallCfg.iHallPlate = 1;
            }
            // Combo indices become field values directly, so the item order in each combo defines
            // the encoding.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Zoom = (byte)(comboBox_SpdZoom.SelectedIndex);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byDutyStep = (byte)(comboBox_DutyStep.SelectedIndex);
            // byte.Parse reads decimal text using the current culture and throws on empty text or
            // values above 255. The packer later masks each value to its bit width, for example
            // PwmY_On to 5 bits.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_On = byte.Parse(textBox_PwmYON.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_On = byte.Parse(textBox_PwmXON.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_50 = byte.Parse(textBox_PwmY50.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_75 = byte.Parse(textBox_PwmY75.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmY_Max = byte.Parse(textBox_PwmYMax.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byPwmX_P = byte.Parse(textBox_PwmXP.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Min = byte.Parse(spd_min_int.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpd_Max = byte.Parse(spd_max_int.Text);
            // Kp and Ki are stored here, but CalculateEfuseParam does not read them.
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iKp = int.Parse(textBox_Kp.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.iKi = int.Parse(textBox_Ki.Text);
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byJiDuiShu = (byte)(comboBox_JiDuiShu.SelectedIndex);

            // The drive mode radio is honoured only in InnerMode. Otherwise DrvMode is forced to
            // 1, which sets byte 10 bit 1.
            if (InnerMode)
            {
                bIsRadioBtnChecked = radioBtn_DrvModeDis.IsChecked;
                if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
                {
                    m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode = 0;
                }
                else
                {
                    m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode = 1;
                }
            }
            else
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode = 1;
            }
            
            bIsRadioBtnChecked = radioBtn_AutoLeadDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn = 1;
            }
            
            bIsRadioBtnChecked = radioBtn_AutoLeadWinDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadWin = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadWin = 1;
            }
            
            bIsRadioBtnChecked = radioBtn_AutoLeadAccurateDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadAccu = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadAccu = 1;
            }

            bIsRadioBtnChecked = radioBtn_AutoLeadRangeDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange = 0;
            }
            else
            {
                // Gives three range states: Dis checked → 0, third option checked → 2, otherwise →
                // 1. This fits the 2-bit AutoLeadRange field.
                bool? bIsRadioBtnChecked1 = radioBtn_AutoLeadRangeThrid.IsChecked;
                if (bIsRadioBtnChecked1.GetValueOrDefault() && bIsRadioBtnChecked1 == true)
                {
                    m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange = 2;
                }
                else
                    m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange = 1;
            }

            bIsRadioBtnChecked = radioBtn_AutoLeadSrcZero.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byLeadSrc = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sDriveControlCfg.byLeadSrc = 1;
            }
            
                // The manual lead/lag values are parsed even when auto lead is on, so bad text
                // here fails the whole conversion, although the packer then ignores them.
                m_sMotorParamCfg.m_sDriveControlCfg.iLeadLag0 = int.Parse(textBox_LeadLag0.Text);
                m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag1 = byte.Parse(textBox_LeadLag1.Text);
                m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2 = byte.Parse(textBox_LeadLag2.Text);
                m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3 = byte.Parse(textBox_LeadLag3.Text);
                m_sMotorParamCfg.m_sDriveControlCfg.byStaLeadLag = byte.Parse(textBox_StaLeadLag.Text);
            m_sMotorParamCfg.m_sDriveControlCfg.byRiseCfg = (byte)(comboBox_risecfg.SelectedIndex);
            m_sMotorParamCfg.m_sDriveControlCfg.byFallCfg = (byte)(comboBox_fallcfg.SelectedIndex);
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep = byte.Parse(textBox_AutoLeadSeep.Text);

            // The slider's double value is truncated by the cast. For example, 2.7 becomes 2, and
            // the packer keeps its low 2 bits.
            m_sMotorParamCfg.m_sDriveControlCfg.byModeSel = (byte)(slider_ModelSel.Value);
            bIsRadioBtnChecked = radioBtn_HallextDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sHallCfg.byHallExt = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sHallCfg.byHallExt = 1;
            }
            bIsRadioBtnChecked = radioBtn_HallInvDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sHallCfg.byHallInv = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sHallCfg.byHallInv = 1;
            }
            m_sMotorParamCfg.m_sHallCfg.byHallInm = (byte)(comboBox_HallInm.SelectedIndex);
            m_sMotorParamCfg.m_sHallCfg.iHallHos = int.Parse(textBox_HallHos.Text);
            m_sMotorParamCfg.m_sHallCfg.iHallHori = int.Parse(textBox_HallHori.Text);

            strTmpValue = "";           

            byte byTmp = 0;
            strTmpValue = text_0xE1.Text;
            // Register bytes are typed in hex. For example, "A5" parses to 0xA5 and "1A5" throws
            // OverflowException.
            byTmp = System.Convert.ToByte(strTmpValue, 16);
            m_sMotorParamCfg.m_sRegCfg.byE1 = byTmp;
            strTmpValue = text_0xE2.Text;
            byTmp = System.Convert.ToByte(strTmpValue, 16);
            m_sMotorParamCfg.m_sRegCfg.byE2 = byTmp;
            strTmpValue = text_0xE3.Text;
            byTmp = System.Convert.ToByte(strTmpValue, 16);
            m_sMotorParamCfg.m_sRegCfg.byE3 = byTmp;
            strTmpValue = text_0xE4.Text;
            byTmp = System.Convert.ToByte(strTmpValue, 16);
            m_sMotorParamCfg.m_sRegCfg.byE4 = byTmp;
            strTmpValue = text_0xE5.Text;
            byTmp = System.Convert.ToByte(strTmpValue, 16);
            m_sMotorParamCfg.m_sRegCfg.byE5 = byTmp;
            strTmpValue = text_0xE6.Text;
            byTmp = System.Convert.ToByte(strTmpValue, 16);
            m_sMotorParamCfg.m_sRegCfg.byE6 = byTmp;

            strTmpValue = text_0xF9.Text;
            byTmp = System.Convert.ToByte(strTmpValue, 16);
            m_sMotorParamCfg.m_sRegCfg.byF9 = byTmp;            
            strTmpValue = text_0x85.Text;
            byTmp = System.Convert.ToByte(strTmpValue, 16);
            m_sMotorParamCfg.m_sRegCfg.by85 = byTmp;

            m_sMotorParamCfg.m_sProtectCfg.byFaultRB = (byte)(comboBox_FaultRB.SelectedIndex);
            m_sMotorParamCfg.m_sProtectCfg.byLCPSel = (byte)(comboBox_LCPSel.SelectedIndex);
            bIsRadioBtnChecked = radioBtn_SlpDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sProtectCfg.bySlpDis = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sProtectCfg.bySlpDis = 0;
            }
                      
            bIsRadioBtnChecked = radioBtn_LCPDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sProtectCfg.byLCPDis = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sProtectCfg.byLCPDis = 0;
            }
            bIsRadioBtnChecked = radioBtn_OcpDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sProtectCfg.byOcpDis = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sProtectCfg.byOcpDis = 0;
            }
            bIsRadioBtnChecked = radioBtn_OtpDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sProtectCfg.byOtpDis = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sProtectCfg.byOtpDis = 0;
            }
            bIsRadioBtnChecked = radioBtn_OvpDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sProtectCfg.byOvpDis = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sProtectCfg.byOvpDis = 0;
            }
            bIsRadioBtnChecked = radioBtn_StallDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sProtectCfg.byStallDis = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sProtectCfg.byStallDis = 0;
            }
            bIsRadioBtnChecked = radioBtn_StallThrDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sProtectCfg.byStallThr = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sProtectCfg.byStallThr = 1;
            }
            bIsRadioBtnChecked = radioBtn_UVLOThrDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sProtectCfg.byUVLOThr = 1;
            }
            else
            {
                m_sMotorParamCfg.m_sProtectCfg.byUVLOThr = 0;
            }

            // The speed value comes from the slider only for the DEBUG operation and is 0 for
            // STOP. Any other type, such as the on/off test, keeps the value already in the
            // config. Convert.ToInt32(double) rounds half to even, so 2.5 gives 2.
            if (m_eBtnOptType == E_BtnOptType.eBtn_OPT_DEBUG)
            {
                m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = Convert.ToInt32(slider_Spdctrl.Value);
            }
            if (m_eBtnOptType == E_BtnOptType.eBtn_OPT_STOP)
                m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = 0;
            // The index 0 to 4 selects the debug mode that CalculateEfuseParam expands into byte
            // 12.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCfg = (byte)(comboBox_DebugConfig.SelectedIndex);
            bIsRadioBtnChecked = radioBtn_DebugCTDis.IsChecked;
            if (bIsRadioBtnChecked.GetValueOrDefault() && bIsRadioBtnChecked == true)
            {
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT = 0;
            }
            else
            {
                m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT = 1;
            }
            
                // These status values are parsed as decimal using the current culture.
                // Single.Parse may therefore expect a comma as the decimal separator in some
                // locales.
                m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpdCode = Convert.ToUInt16(textBox_SpdCode.Text);
                m_sMotorParamCfg.m_sUserStatusInfoCfg.wSpeed = Convert.ToUInt16(textBox_Speed.Text);
                m_sMotorParamCfg.m_sUserStatusInfoCfg.fPwmfin = Single.Parse(textBox_Pwmfin.Text);
           

            m_sMotorParamCfg.m_sUserStatusInfoCfg.byBoot = Convert.ToByte(textBox_boot.Text);
            // Unlike boot, the motor status text is parsed as hex.
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byMotorStatus = Convert.ToByte(textBox_MotorStatus.Text, 16);
            return true;
        }
    }
}
