/*
 * Stops the motor before device operations, reads registers back, checks flash data with a CRC,
 * and copies the configuration controls into m_sMotorParamCfg. StopMotorFlow selects the device
 * and reads a status byte, retrying up to three times. It asks or warns the user, then calls
 * StopMotor, which writes two registers and polls m_wSpeed until it reads zero. HandleVerifyFlow
 * reads two 84-byte flash blocks into m_byAdminREfuseBitArr and stores the CRC of one of them in
 * m_wTgtSrcVal. Each DLL read or write here is preceded by DLL_GPLB32SetOptType. The lead-lag
 * slider handlers chain cumulative angles through their text blocks, so a stage's displayed angle
 * depends on the stage before it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Threading;

namespace Prod_FT1601Debugger
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Returns 0 when the status byte reads 0 or 7 or the motor was stopped here. Returns 2
        /// when the option type cannot be set. Returns 1 on a communication failure that persists,
        /// or when the user must stop the motor or cancels. Other nonzero codes from
        /// SetCurrentDevID, GetCommStatus, ScanI2CAddrDevID or StopMotor are passed through
        /// unchanged.
        /// </summary>
        private int StopMotorFlow()
        {
            // A device-selection error ends the flow before any bus setup.
            int  iRetVal = SetCurrentDevID();
            if (iRetVal != 0)
            {
                return iRetVal;
            }
            // The 64-byte buffer must exist before it is passed by ref; the status read fills
            // byStatusBuf[0], which becomes m_byMotorStatus below.
            DllInterface.S_ByteArrayDef sTestRslt = new DllInterface.S_ByteArrayDef();
            sTestRslt.byStatusBuf = new byte[64];

            // Bus and access type must be set before the register read, or the read uses whatever
            // option type was set last.
            byte byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C;
            byte byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;
            bool bSetOptTypeRslt = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
            if (!bSetOptTypeRslt)
            {
                // Code 2 lets callers tell an option-type failure apart from the communication
                // failures, which return 1.
                iRetVal = 2;
                return iRetVal;
            }
            // Register 13 is read with a length of 1, so only byStatusBuf[0] is used.
            uint iAdd = 13;

            // Only the first entry of m_DevList is used; ElementAt(0) throws if the list is empty.
            string strDevSN = m_DevList.ElementAt(0).m_strDevSN;
            int i;
            // Up to three reads. For example, if attempt 0 fails, attempt 1 fails, the rescan
            // succeeds and attempt 2 fails, the loop ends with m_byCommunicationStatus still 1 and
            // the check after the loop returns 1.
            for (i = 0; i < 3; i++)
            {
                // The DLL return value is replaced at once by GetCommStatus, so success is judged
                // only by GetCommStatus and m_byCommunicationStatus.
                iRetVal = DllInterface.DLL_GPLB32DownloaderGetNandID(strDevSN, iAdd, ref sTestRslt, 1);
                iRetVal = GetCommStatus();
                if (iRetVal != 0)
                {
                    MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                    return iRetVal;
                }

                // A status of 1 marks this attempt as failed and leads to a retry; any other value
                // ends the loop with the buffer holding a valid reading.
                if (m_byCommunicationStatus == 1)
                {
                    if (i == 1)
                    {
                        // The I2C address rescan runs only after the second failed attempt, so the
                        // third attempt runs against the rescanned address.
                        iRetVal = ScanI2CAddrDevID();
                        if(iRetVal != 0)
                        {
                            MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                            return iRetVal;
                        }
                        if (m_byCommunicationStatus == 1)
                        {
                            return 1;
                        }
                    }
                }
                else
                {
                    break;
                }
            } 
            // Reached with status 1 only after all three attempts failed without a rescan failure.
            if (m_byCommunicationStatus == 1)
            {
                MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);
                return 1;
            }

            m_byMotorStatus = sTestRslt.byStatusBuf[0];
            i = 0;
            // Status 0 or 7 needs no stop, and the flow returns 0 without touching the motor.
            if ((m_byMotorStatus == 0) || (m_byMotorStatus == 7))
            {
                iRetVal = 0;
            }
            else
            {
                // With a speed mode other than 1 the user is only told to stop the motor, and the
                // flow returns 1. With speed mode 1, the user is asked to confirm unless the
                // current button operation is eBtn_OPT_ON_OFF_TEST, where the stop goes ahead
                // without asking.
                byte bySpeedMode = m_sMotorParamCfg.m_sFGRDParamHwCfg.bySpeedMod;
                MessageBoxResult mRslt;
                if (bySpeedMode != 1)
                {
                    mRslt = MessageBox.Show("Please stop motor first and try again.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    return 1;
                }
				else if (m_eBtnOptType != E_BtnOptType.eBtn_OPT_ON_OFF_TEST)
				{
                    mRslt = MessageBox.Show("Do you want to execute this operation? It will stop motor if you do", "Warning", MessageBoxButton.OKCancel, MessageBoxImage.Warning, MessageBoxResult.OK);
                    if (mRslt == MessageBoxResult.Cancel)
                    {
                        return 1;
                    }
                }

                // A StopMotor failure is returned before the background worker is cancelled.
                iRetVal = StopMotor();
                if (iRetVal != 0)
                {
                    return iRetVal;
                }
                
                // The background worker is cancelled only after a successful stop, followed by a
                // 20 ms pause before returning.
                CancelBackWorker();
                Thread.Sleep(20);
            }
            return iRetVal;
        }
        /// <summary>
        /// Does nothing and returns 0 when m_wSpeed is already 0. Otherwise it writes 0 to
        /// registers 2 and 3, then polls m_wSpeed for up to about 5 s. Returns 2 if the option type
        /// fails, the passthrough's code if the write fails, and 1 on timeout. On success the read
        /// thread is left suspended; on timeout it is left running.
        /// </summary>
        private int StopMotor()
        {
            int iRetVal = 0;
            bool bSetOptTypeRslt = false;

		    if(m_wSpeed != 0)
		    {

                // Both arrays must be allocated at MAX_REG_NUM before the by-ref call;
                // byRegisterNum = 2 limits the request to the first two entries.
                DllInterface.S_PreReg sRegs = new DllInterface.S_PreReg();
                sRegs.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
                sRegs.adwRegVal = new uint[DllInterface.MAX_REG_NUM];

                sRegs.byRegisterNum = 2;

                sRegs.adwRegAdd[0] = 2;// speed addr
                sRegs.adwRegVal[0] = 0;
                sRegs.adwRegAdd[1] = 3;// rpm addr
                sRegs.adwRegVal[1] = 0;

                //bySetOptType
                byte byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C;
                // The option type is set again here because StopMotor can be reached with a
                // different option type left by earlier calls.
                byte byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;
                // The first passthrough argument is 1 here, against 0 in the flash reads of
                // HandleVerifyFlow.
                byte byWriteData = 1;
                bSetOptTypeRslt = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                if (!bSetOptTypeRslt)
                {
                    iRetVal = 2;
                    return iRetVal;
                }

                // The read thread is suspended only for the passthrough and is restored on both
                // the failure and success paths. It is therefore running while the loop below
                // polls m_wSpeed.
                SurspendReadThread();
                iRetVal = DllInterface.DLL_FT8215CmdPassThrough(byWriteData, ref sRegs);
                if (iRetVal != 0)
                {
                    RestoreReadThread();
                    return iRetVal;
                }
                RestoreReadThread();

                // The loop never writes m_wSpeed, so it ends early only if m_wSpeed is changed
                // outside this method. The counter allows 250 polls of 20 ms, which is 5000 ms.
                int iWaitCnt = 0;
                while (m_wSpeed != 0)
                {
                    System.Threading.Thread.Sleep(20);
                    // Once zero is seen, the read thread is suspended and the method waits a
                    // further 150 ms before leaving the loop.
                    if (m_wSpeed == 0)
                    {
                        SurspendReadThread();
                        Thread.Sleep(150);
                        break;
                    }
                    // 5s 内没有读到转速为 0 (读线程已停止时不会再更新转速)
                    if (++iWaitCnt >= 250)
                    {
                        // The timeout returns 1 with the read thread still running, since it was
                        // restored before the loop.
                        MessageBox.Show("Please stop motor first and try again.", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                        return 1;
                    }
                }

                // After the loop there is another 50 ms wait and a second suspend of the read
                // thread before returning iRetVal.
                Thread.Sleep(50);
                // stop read thread
                SurspendReadThread();
            }
            return iRetVal;
        }

        // clear write efuse status, default color is light gray
        private int ClearWriteEfuseStatus()
        {
            ellipse_Verify.Fill = Brushes.LightGray;
            label_VerifyStatus.Content = "";

            return 0;
        }

        //判断判断userReg数据校验
        public int HandleVerifyFlow()
        {
            int iRetVal = 0;
            m_wTgtSrcVal = 0;

            int i;
            DllInterface.S_PreReg sRegs = new DllInterface.S_PreReg();
            sRegs.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            sRegs.adwRegVal = new uint[DllInterface.MAX_REG_NUM];

            // byRegisterNum stays 68 for both passthrough calls below; here it also bounds the
            // zeroing loop.
            sRegs.byRegisterNum = 68;

            for (i = 0; i < sRegs.byRegisterNum; i++)
            {
                sRegs.adwRegAdd[i] = 0;
                sRegs.adwRegVal[i] = 0;
            }

            // The whole array is cleared, so entries past index 167 stay 0.
            for (i = 0; i < DllInterface.MAX_EFUSE_NUM; i++)
                m_byAdminREfuseBitArr[i] = 0;

            ushort wDat = 0;
            ushort wBypassCSUMCode = CRC_SEED;
            byte byDataIdx = 0;
            ushort wFlashAdd = 0x38;
            ushort wFlashAdd2 = 0x8C;
            ushort wFlashNumByte = 84;

            int iIndex = 0;
            // Raw option values are set here and the boolean result is not checked, so a failure
            // shows only through the passthrough's return code.
            byte byOptType = 6;
            byte byAccType = 5;
            DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
            // Request layout: entry 0 carries the flash address and the byte count, and the bytes
            // come back in adwRegVal[1] onward.
            sRegs.adwRegAdd[0] = wFlashAdd;
            sRegs.adwRegVal[0] = wFlashNumByte;

            iRetVal = DllInterface.DLL_FT8215CmdPassThrough(0, ref sRegs);
            if (iRetVal != 0)
            {
                MessageBox.Show("read cflash Fail...");
                return iRetVal;
            }

            // Each returned uint is cut down to its low byte.
            for (iIndex = 0; iIndex < wFlashNumByte; iIndex++)
            {
                m_byAdminREfuseBitArr[iIndex] = (byte)sRegs.adwRegVal[iIndex + 1];
            }

            // The same sRegs is reused; only entry 0 is rewritten, and the first block's bytes
            // have already been copied out.
            sRegs.adwRegAdd[0] = wFlashAdd2;
            sRegs.adwRegVal[0] = wFlashNumByte;

            iRetVal = DllInterface.DLL_FT8215CmdPassThrough(0, ref sRegs);
            if (iRetVal != 0)
            {
                MessageBox.Show("read cflash2 Fail...");
                return iRetVal;
            }

            for (iIndex = 0; iIndex < wFlashNumByte; iIndex++)
            {
                // The offset of 84 puts the second block right after the first, so its byte 0
                // lands at index 84.
                m_byAdminREfuseBitArr[wFlashNumByte + iIndex] = (byte)sRegs.adwRegVal[iIndex + 1];
            }

            // IsChecked is a bool?, so an unchecked or null state selects the second block (index
            // 84); only true selects the first (index 0).
            if (checkBox_Vertify_ccfg1.IsChecked == true)
            {
                byDataIdx = 0;
            }
            else
            {
                byDataIdx = 84;
            }
            // crc16 receives the array, the start index, 84 bytes and the CRC_SEED start value.
            // For example, unchecked gives bytes 84 to 167.
            wDat = crc16(m_byAdminREfuseBitArr, byDataIdx, wFlashNumByte, wBypassCSUMCode);
            m_wTgtSrcVal = wDat;

            return iRetVal;
        }

        /// <summary>
        /// Reads six bytes starting at register 0xE1 into m_byE1..m_byE6 and their text boxes, then
        /// single bytes at 0xF9 and 0x85. A failure on the first read restores the read thread,
        /// shows a message and returns. Failures on the last two reads leave their text boxes
        /// unchanged without a message.
        /// </summary>
        public void btn_ReadBack_Click(object sender, RoutedEventArgs e)
        {
            int i = 0;
            m_byFaultCnt = 0;

            DllInterface.S_ByteArrayDef sTestRslt = new DllInterface.S_ByteArrayDef();
            sTestRslt.byStatusBuf = new byte[64];

            int DeviceCount = arrDeviceSN.Count;
            string strDevSN;
            // The first serial in arrDeviceSN is used; with an empty list a fixed device name
            // string is passed instead.
            if (0 != DeviceCount)
                strDevSN = arrDeviceSN.First();
            else
                strDevSN = "Selmerel Device1";

            // _sTotalStepCnt is shared DllInterface state and is set to 1 as a side effect of this
            // handler, so the block below always runs.
            DllInterface._sTotalStepCnt = 1;
            if (DllInterface._sTotalStepCnt > 0)
            {
                byte byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C;
                byte byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;
                bool bSetOptRslt = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                if (!bSetOptRslt)
                {
                    // An option-type failure is recorded only in i; no read is made and nothing is
                    // shown.
                    i = 2;
                }
                else
                {
                    uint iAdd = 0xE1;
                    // A length of 6 fills byStatusBuf[0..5], one byte per register from 0xE1
                    // upward.
                    i = DllInterface.DLL_GPLB32DownloaderGetNandID(strDevSN, iAdd, ref sTestRslt, 6);
                    if (i == 0)
                    {
                        m_byE1 = (byte)(sTestRslt.byStatusBuf[0] & 0xFF);
                        m_byE2 = (byte)(sTestRslt.byStatusBuf[1] & 0xFF);
                        m_byE3 = (byte)(sTestRslt.byStatusBuf[2] & 0xFF);
                        m_byE4 = (byte)(sTestRslt.byStatusBuf[3] & 0xFF);
                        m_byE5 = (byte)(sTestRslt.byStatusBuf[4] & 0xFF);
                        m_byE6 = (byte)(sTestRslt.byStatusBuf[5] & 0xFF);

                        // Each byte is shown as two lowercase hex digits, e.g. 10 becomes "0x0a".
                        text_0xE1.Text = String.Format("0x{0:x2}", m_byE1);
                        text_0xE2.Text = String.Format("0x{0:x2}", m_byE2);
                        text_0xE3.Text = String.Format("0x{0:x2}", m_byE3);
                        text_0xE4.Text = String.Format("0x{0:x2}", m_byE4);
                        text_0xE5.Text = String.Format("0x{0:x2}", m_byE5);
                        text_0xE6.Text = String.Format("0x{0:x2}", m_byE6);
                    }
                    else
                    {
                        // The read thread is restored only on this failure path; the success path
                        // leaves it as it was.
                        RestoreReadThread();
                        // With m_isExitMsgBoxAuto set, the native message box closes by itself
                        // after AUTO_EXIT_MSG_BOX_TIME; otherwise a modal WPF box waits for OK.
                        if (m_isExitMsgBoxAuto)
                            MessageBoxTimeoutA(IntPtr.Zero, "usb communication fail.", "", 0, 0, AUTO_EXIT_MSG_BOX_TIME);
                        else
                            MessageBox.Show("usb communication fail.", "Warring", MessageBoxButton.OK);

                        return;
                    }

                    // sTestRslt is reused; a length-1 read replaces only byStatusBuf[0].
                    iAdd = 0xF9;
                    i = DllInterface.DLL_GPLB32DownloaderGetNandID(strDevSN, iAdd, ref sTestRslt, 1);
                    byte value;
                    if (i == 0)
                    {
                        value = (byte)(sTestRslt.byStatusBuf[0] & 0xFF);
                        text_0xF9.Text = String.Format("0x{0:x2}", value);
                    }

                    iAdd = 0x85;
                    i = DllInterface.DLL_GPLB32DownloaderGetNandID(strDevSN, iAdd, ref sTestRslt, 1);
                    if (i == 0)
                    {
                        value = (byte)(sTestRslt.byStatusBuf[0] & 0xFF);
                        text_0x85.Text = String.Format("0x{0:x2}", value);
                    }
                }
            }
        }
        #region config
        private void radioBtn_HallInvDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sHallCfg.byHallInv = 0;
        }

        private void radioBtn_HallInvEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sHallCfg.byHallInv = 1;
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected, and the unchecked byte cast turns that
        /// into 255.
        /// </summary>
        private void comboBox_BemfHysAdj_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.byBemfHysAdj = (byte)comboBox_BemfHysAdj.SelectedIndex;
        }

        private void radioBtn_STADutySelDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySTADutySel = 0;
        }

        private void radioBtn_STADutySelEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sFGRDParamHwCfg.bySTADutySel = 1;
        }
        /// <summary>
        /// Switching auto-lead off enables the lead-lag controls and refills both combo boxes with
        /// eight entries each, from resources Cfg_risecfg0..7 and Cfg_fallcfg0..7, selecting index
        /// 2. FindResource throws if a key is missing.
        /// </summary>
        public void radioBtn_AutoLeadDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn = 0;
            LeadLagEnable(true);

            comboBox_risecfg.Items.Clear();
            comboBox_fallcfg.Items.Clear();

            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg0"));
            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg1"));
            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg2"));
            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg3"));
            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg4"));
            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg5"));
            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg6"));
            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg7"));
            comboBox_risecfg.SelectedIndex = 2;

            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg0"));
            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg1"));
            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg2"));
            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg3"));
            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg4"));
            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg5"));
            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg6"));
            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg7"));
            comboBox_fallcfg.SelectedIndex = 2;
        }

        /// <summary>
        /// With auto-lead on, each combo box offers only entries 0 to 2, and index 2 selects the
        /// last one.
        /// </summary>
        public void radioBtn_AutoLeadEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadEn = 1;
            LeadLagEnable(false);

            comboBox_risecfg.Items.Clear();
            comboBox_fallcfg.Items.Clear();

            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg0"));
            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg1"));
            comboBox_fallcfg.Items.Add(this.FindResource("Cfg_fallcfg2"));
            comboBox_fallcfg.SelectedIndex = 2;

            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg0"));
            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg1"));
            comboBox_risecfg.Items.Add(this.FindResource("Cfg_risecfg2"));
            comboBox_risecfg.SelectedIndex = 2;

        }

        public void radioBtn_AutoLeadAccurateDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadAccu = 0;
        }

        public void radioBtn_AutoLeadAccurateEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadAccu = 1;
        }

        private void radioBtn_AutoLeadRangeDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange = 0;
        }

        private void radioBtn_AutoLeadRangeEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadRange = 1;
        }

        /// <summary>
        /// Accepts an integer from 0 to 7. Out-of-range input still reaches the slider before the
        /// error path resets it. For example, "9" shows a message, sets the slider to 9, then
        /// restores it. Text that does not parse throws before the slider is touched.
        /// </summary>
        private void textBox_AutoLeadSeep_LostFocus(object sender, RoutedEventArgs e)
        {
            int iError = 0;
            String sValue = textBox_AutoLeadSeep.Text;

            try
            {
                int itmp = int.Parse(sValue);
                if ((itmp > 7) || (itmp < 0))
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 31.");
                    iError = 1;
                }
                slider_AutoLead.Value = (byte)itmp;
            }
            catch (Exception)
            {
                 MessageBox.Show("invalid value, please input decimal integer between 0 and 15.");
                iError = 1;
            }

            if (iError != 0)
            {
                // After defaults have been loaded, the stored byAutoLeadSeep is restored;
                // otherwise both controls go to 0.
                if (m_byIsLoadDefault == 1)
                {
                    slider_AutoLead.Value = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep;
                    textBox_AutoLeadSeep.Text = m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadSeep.ToString();
                }
                else
                {
                    slider_AutoLead.Value = 0;
                    textBox_AutoLeadSeep.Text = "0";
                }
                    
            }
        }
        

        public void radioBtn_HallextDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sHallCfg.byHallExt = 0;
        }

        public void radioBtn_HallextEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sHallCfg.byHallExt = 1;
        }
        /// <summary>
        /// Convert.ToInt32 rounds half to even, so a slider value of 2.5 stores 2. The value is
        /// written to iHallHori and mirrored into the text box.
        /// </summary>
        public void slider_HallHori_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sld = sender as Slider;

            int dg = Convert.ToInt32(sld.Value);
            
            m_sMotorParamCfg.m_sHallCfg.iHallHori = dg;
            textBox_HallHori.Text = Convert.ToString(dg);
            
        }
        public void slider_HallHori_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // One standard wheel notch has Delta 120 and moves the slider by 1. Integer division
            // makes a Delta of 60 move it by 0.
            slider_HallHori.Value = Convert.ToInt16(slider_HallHori.Value) + e.Delta / 120;
        }
        /// <summary>
        /// Only checks the -8 to 7 range; valid text is not written to the slider or the config
        /// here. Invalid text is replaced by the stored iHallHori once defaults are loaded,
        /// otherwise by the Cfg_HallHoriDef resource string.
        /// </summary>
        private void textBox_HallHori_LostFocus(object sender, RoutedEventArgs e)
        {
            int iError = 0;
            String sValue = textBox_HallHori.Text;

            try
            {
                int itmp = int.Parse(sValue);
                if ((itmp > 7) || (itmp < -8))
                {
                    MessageBox.Show("invalid value, please input decimal integer between -8 and 7.");
                    iError = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between -8 and 7.");
                iError = 1;
            }

            if (iError != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_HallHori.Text = m_sMotorParamCfg.m_sHallCfg.iHallHori.ToString();
                else
                    textBox_HallHori.Text = (String)this.FindResource("Cfg_HallHoriDef");
            }
        }
        public void slider_HallHos_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sld = sender as Slider;

            int dg = Convert.ToInt32(sld.Value);
            
            m_sMotorParamCfg.m_sHallCfg.iHallHos = dg;
            textBox_HallHos.Text = Convert.ToString(dg);
            
        }
        public void slider_HallHos_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            slider_HallHos.Value = Convert.ToInt16(slider_HallHos.Value) + e.Delta / 120;
        }
        /// <summary>
        /// Same pattern as the HallHori check, with the range -32 to 31 and fallback to iHallHos or
        /// Cfg_HallHosDef.
        /// </summary>
        private void textBox_HallHos_LostFocus(object sender, RoutedEventArgs e)
        {
            int iError = 0;
            String sValue = textBox_HallHos.Text;

            try
            {
                int itmp = int.Parse(sValue);
                if ((itmp > 31) || (itmp < -32))
                {
                    MessageBox.Show("invalid value, please input decimal integer between -32 and 31.");
                    iError = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between -32 and 31.");
                iError = 1;
            }

            if (iError != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_HallHos.Text = m_sMotorParamCfg.m_sHallCfg.iHallHos.ToString();
                else
                    textBox_HallHos.Text = (String)this.FindResource("Cfg_HallHosDef");
            }
        }

        /// <summary>
        /// As with the other combo boxes, no selection (-1) is stored as 255.
        /// </summary>
        private void comboBox_DebugConfig_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCfg = (byte)comboBox_DebugConfig.SelectedIndex;
        }

        private void radioBtn_DebugCTDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT = 0;
        }

        private void radioBtn_DebugCTEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sUserStatusInfoCfg.byDebugCT = 1;
        }
        private void comboBox_ModeSel_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }
        

        public void radioBtn_AutoLeadWinDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadWin = 0;
        }

        public void radioBtn_AutoLeadWinEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byAutoLeadWin = 1;
        }
        /// <summary>
        /// Stores iLeadLag0 and shows its angle. When isOPenFile is false, it also reads the
        /// current values of sliders 1 to 3 into the config and recomputes their cumulative angles.
        /// Each stage adds HandleLeadLag123Display of its slider to the previous stage's angle. For
        /// example, if stage 0 gives 3 and each later stage gives 1.5, the blocks show 3°, 4.5°, 6°
        /// and 7.5°. With a file open, only stage 0 changes.
        /// </summary>
        private void slider_LeadLag0_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sld = sender as Slider;

            int dg = Convert.ToInt32(sld.Value);

            m_sMotorParamCfg.m_sDriveControlCfg.iLeadLag0 = dg;
            textBox_LeadLag0.Text = Convert.ToString(dg);

            double dleadAngle = HandleLeadLag0Display(dg);
            textBlock_LeadLag0.Text = Convert.ToString(dleadAngle) + "°";

            if ((isOPenFile == true))
            {
            }
            else
            {
            byte by = (byte)slider_LeadLag1.Value;
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag1 = by;


            double dlagAngle = HandleLeadLag123Display(by);
            dlagAngle += dleadAngle;
            textBlock_LeadLag1.Text = Convert.ToString(dlagAngle) + "°";

            by = (byte)slider_LeadLag2.Value;
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2 = by;

            double dlag2Angle = HandleLeadLag123Display(by);
            dlag2Angle += dlagAngle;
            textBlock_LeadLag2.Text = Convert.ToString(dlag2Angle) + "°";

            by = (byte)slider_LeadLag3.Value;
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3 = by;

            double dlag3Angle = HandleLeadLag123Display(by);
            dlag3Angle += dlag2Angle;
            textBlock_LeadLag3.Text = Convert.ToString(dlag3Angle) + "°";
            }
            
        }
        private void slider_LeadLag0_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Same wheel stepping as the Hall sliders: one 120-unit notch per step.
            slider_LeadLag0.Value = Convert.ToInt16(slider_LeadLag0.Value) + e.Delta / 120;
        }

        /// <summary>
        /// Only checks the -8 to 8 range; invalid text falls back to the stored iLeadLag0 or to
        /// Cfg_leadlagDef.
        /// </summary>
        private void textBox_LeadLag0_LostFocus(object sender, RoutedEventArgs e)
        {
            int iError = 0;
            String sValue = textBox_LeadLag0.Text;

            try
            {
                int itmp = int.Parse(sValue);
                if ((itmp > 8) || (itmp < -8))
                {
                    MessageBox.Show("invalid value, please input decimal integer between -8 and 8.");
                    iError = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between -8 and 8.");
                iError = 1;
            }

            if (iError != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_LeadLag0.Text = m_sMotorParamCfg.m_sDriveControlCfg.iLeadLag0.ToString();
                else
                    textBox_LeadLag0.Text = (String)this.FindResource("Cfg_leadlagDef");
            }
        }
        /// <summary>
        /// The previous stage's angle is taken from textBlock_LeadLag0 by dropping its last
        /// character (the "°" suffix) and parsing the rest. The text must be non-empty, and it must
        /// parse under the current culture, which is also the culture Convert.ToString used to
        /// write it.
        /// </summary>
        private void slider_LeadLag1_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
           
            Slider sld = sender as Slider;

            byte by = (byte)sld.Value;

            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag1 = by;
            textBox_LeadLag1.Text = Convert.ToString(by);

            double dLagAngle = HandleLeadLag123Display(by);
            String strAngle = textBlock_LeadLag0.Text;
            strAngle = strAngle.Substring(0, strAngle.Length - 1);
            dLagAngle += Convert.ToDouble(strAngle);
            textBlock_LeadLag1.Text = Convert.ToString(dLagAngle) + "°";

            // With a file open, stages 2 and 3 keep their old text, so their shown angles are not
            // rebuilt from this stage.
            if ((isOPenFile == true))
            {
            }
            else
            {

            by = (byte)slider_LeadLag2.Value;

            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2 = by;

            double dLag2Angle = HandleLeadLag123Display(by);
            dLag2Angle += dLagAngle;
            textBlock_LeadLag2.Text = Convert.ToString(dLag2Angle) + "°";

            by = (byte)slider_LeadLag3.Value;
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3 = by;

            double dLag3Angle = HandleLeadLag123Display(by);
            dLag3Angle += dLag2Angle;
            textBlock_LeadLag3.Text = Convert.ToString(dLag3Angle) + "°";
            }
            
        }
        private void slider_LeadLag1_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            slider_LeadLag1.Value = Convert.ToInt16(slider_LeadLag1.Value) + e.Delta / 120;
        }
        /// <summary>
        /// byte.Parse throws on negatives and on values over 255, which the catch reports, so only
        /// the upper bound 8 needs an explicit check.
        /// </summary>
        private void textBox_LeadLag1_LostFocus(object sender, RoutedEventArgs e)
        {
            int iError = 0;
            String sValue = textBox_LeadLag1.Text;

            try
            {
                byte btmp = byte.Parse(sValue);
                if ((btmp > 8))
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 8.");
                    iError = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 8.");
                iError = 1;
            }

            if (iError != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_LeadLag1.Text = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag1.ToString();
                else
                    textBox_LeadLag1.Text = (String)this.FindResource("Cfg_leadlag1Def");
            }
        }

        /// <summary>
        /// Builds on the angle shown in textBlock_LeadLag1 in the same way stage 1 builds on stage
        /// 0, and updates stage 3 only when isOPenFile is false.
        /// </summary>
        private void slider_LeadLag2_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sld = sender as Slider;

            byte by = (byte)sld.Value;

            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2 = by;
            textBox_LeadLag2.Text = Convert.ToString(by);

            double dLagAngle = HandleLeadLag123Display(by);
            String strAngle = textBlock_LeadLag1.Text;
            strAngle = strAngle.Substring(0, strAngle.Length - 1);
            dLagAngle += Convert.ToDouble(strAngle);
            textBlock_LeadLag2.Text = Convert.ToString(dLagAngle) + "°";

            if ((isOPenFile == true))
            {
            }
            else
            {
            by = (byte)slider_LeadLag3.Value;
            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3 = by;

            double dLag2Angle = HandleLeadLag123Display(by);
            dLag2Angle += dLagAngle;
            textBlock_LeadLag3.Text = Convert.ToString(dLag2Angle) + "°";
            }
        }
        private void slider_LeadLag2_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            slider_LeadLag2.Value = Convert.ToInt16(slider_LeadLag2.Value) + e.Delta / 120;
        }
        /// <summary>
        /// Falls back to Cfg_leadlag1Def when no defaults are loaded, the same resource used for
        /// stages 1 and 3.
        /// </summary>
        private void textBox_LeadLag2_LostFocus(object sender, RoutedEventArgs e)
        {
            int iError = 0;
            String sValue = textBox_LeadLag2.Text;

            try
            {
                byte btmp = byte.Parse(sValue);
                if ((btmp > 8))
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 8.");
                    iError = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 8.");
                iError = 1;
            }

            if (iError != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_LeadLag2.Text = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag2.ToString();
                else
                    textBox_LeadLag2.Text = (String)this.FindResource("Cfg_leadlag1Def");
            }
        }

        /// <summary>
        /// As the last stage, it only adds its own angle to the text of textBlock_LeadLag2 and
        /// updates nothing downstream.
        /// </summary>
        private void slider_LeadLag3_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sld = sender as Slider;

            byte by = (byte)sld.Value;

            m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3 = by;
            textBox_LeadLag3.Text = Convert.ToString(by);

            double dLag2Angle = HandleLeadLag123Display(by);
            String strAngle = textBlock_LeadLag2.Text;
            strAngle = strAngle.Substring(0, strAngle.Length - 1);
            dLag2Angle += Convert.ToDouble(strAngle);
            textBlock_LeadLag3.Text = Convert.ToString(dLag2Angle) + "°";

        }
        private void slider_LeadLag3_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            slider_LeadLag3.Value = Convert.ToInt16(slider_LeadLag3.Value) + e.Delta / 120;
        }
        #region config
        /// <summary>
        /// The double slider value is truncated by the byte cast and stored as byModeSel.
        /// </summary>
        private void slider_StaModSel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            Slider sld = sender as Slider;

            byte by = (byte)sld.Value;

            m_sMotorParamCfg.m_sDriveControlCfg.byModeSel = by;
        }
        /// <summary>
        /// The wheel adjusts slider_ModelSel by one per 120-unit notch.
        /// </summary>
        private void slider_StaModSel_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            slider_ModelSel.Value = Convert.ToInt16(slider_ModelSel.Value) + e.Delta / 120;
        }
        #endregion
        /// <summary>
        /// Same 0 to 8 check as stages 1 and 2, restoring byLeadLag3 or Cfg_leadlag1Def.
        /// </summary>
        private void textBox_LeadLag3_LostFocus(object sender, RoutedEventArgs e)
        {
            int iError = 0;
            String sValue = textBox_LeadLag3.Text;

            try
            {
                byte btmp = byte.Parse(sValue);
                if ((btmp > 8))
                {
                    MessageBox.Show("invalid value, please input decimal integer between 0 and 8.");
                    iError = 1;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("invalid value, please input decimal integer between 0 and 8.");
                iError = 1;
            }

            if (iError != 0)
            {
                if (m_byIsLoadDefault == 1)
                    textBox_LeadLag3.Text = m_sMotorParamCfg.m_sDriveControlCfg.byLeadLag3.ToString();
                else
                    textBox_LeadLag3.Text = (String)this.FindResource("Cfg_leadlag1Def");
            }
        }
        public void radioBtn_DrvModeDis_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode = 0;
        }

        public void radioBtn_DrvModeEn_Checked(object sender, RoutedEventArgs e)
        {
            m_sMotorParamCfg.m_sDriveControlCfg.byDrvMode = 1;
        }
        /// <summary>
        /// Spins without sleeping until the Seconds component (0 to 59) of the time since
        /// unOptionTime exceeds 3; for example, an elapsed 4.2 s gives 4 and ends the loop. Because
        /// it blocks, calling it on the UI thread would freeze the window. The view change is
        /// therefore posted through the Dispatcher, and the WPF controls are touched only on their
        /// own thread.
        /// </summary>
        private void AutoChangeView()
        {
            while(true){
                if((DateTime.Now-unOptionTime).Seconds>3){
                    break;
                }
            };
            // The posted callback shows outputControl, collapses runningContentControl, sets
            // isShowRunningPoint and clears autoChangeViewThread, all in one step on the UI
            // thread.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Normal,
              new ThreadStart(() =>
              {
                  outputControl.Visibility = Visibility.Visible;
                  runningContentControl.Visibility = Visibility.Collapsed;
                  isShowRunningPoint = true;
                  autoChangeViewThread = null;
              })
            );
        }
        #endregion
    }
}
