/*
 * Builds, loads and burns an e-fuse image for the FA1601 chip from the main window. Generating
 * packs values from sPreReg into m_byWEfuseBitArr, one bit per byte starting at entry 48. It then
 * computes a CRC over entries 56..139 and saves the whole array as a timestamped .bin; opening a
 * file instead reads such an image into m_byREfuseBitArr. m_byWriteBufSrcMode (1 after generate, 2
 * after open) decides which array the write button burns, and bcfgValue records whether entries
 * 48..55 hold any set bit. Burning reads the chip through DllInterface, writes the first blank
 * 84-entry region, and sets m_wDownloadFlag, which Downloadtimer_Tick turns into the PASS/FAIL
 * indicator.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using System.IO;
using System.Windows.Media.Animation;

namespace Prod_FT1601Debugger
{
    public partial class MainWindow : Window
    {
        //**********************************************************************************************
        //                                  Button Operation
        //**********************************************************************************************
        // Get necessary parameter for Spdctrl of area F.
        private void text_Spdctrl_KeyDown(object sender, KeyEventArgs e)
        {
            // Acts on Enter only. A parse failure, a result above 255 in Convert.ToByte, or a
            // combo string too short for Substring throws here and lands in the catch below, which
            // only shows the message.
            try
            {
                if (e.Key == Key.Enter)
                {
                    // An empty box is ignored, so pressing Enter on a cleared field changes no
                    // setting.
                    if (text_Spdctrl.Text == "")
                        return;

                    // The radio button picks the unit. With the speed loop disabled the entry is a
                    // percent of byQ8; otherwise it is a count scaled against the Spd_Zoom combo
                    // value.
                    if (radioBtn_SpdLoopDis.IsChecked == true)
                    {
                        if (Convert.ToDouble(text_Spdctrl.Text) < 0 || Convert.ToDouble(text_Spdctrl.Text) > 100)
                        {
                            MessageBox.Show("The range of text_Spdctrl is 0%~100%!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                        double SpdctrlPercent = Convert.ToDouble(text_Spdctrl.Text);
                        // Scales the percent into the raw range: 100 gives byQ8 itself, 50 gives
                        // half of it.
                        double iTmpValue = byQ8 * SpdctrlPercent / 100;
                        // Math.Round defaults to round-half-to-even, so an exact 2.5 becomes 2 and
                        // 3.5 becomes 4 before the byte conversion.
                        iTmpValue = Math.Round(iTmpValue);

                        Int32 iSpdCtrl = Convert.ToByte(iTmpValue);

                        //QCommon1 update motor param:
                        m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = iSpdCtrl;
                        slider_Spdctrl.Value = iSpdCtrl;
                        // The box is rewritten from the stored raw value, so the user sees the
                        // quantized result rather than exactly what was typed.
                        text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(iSpdCtrl));
                    }
                    else
                    {
                        string strSelItem = Convert.ToString(comboBox_SpdZoom.SelectedValue);
                        // Drops the last four characters of the selected item and parses the rest
                        // as the zoom limit. A string shorter than four characters makes Substring
                        // throw.
                        strSelItem = strSelItem.Substring(0, (strSelItem.Length - 4));
                        Int32 iSelItemValue = Convert.ToInt32(strSelItem);
                        // Unlike the percent path this parses an integer, so a decimal entry
                        // throws a FormatException that the catch reports.
                        if (Convert.ToInt32(text_Spdctrl.Text) < 0 || Convert.ToInt32(text_Spdctrl.Text) > iSelItemValue)
                        {
                            MessageBox.Show("The range of text_Spdctrl is 0 ~ Spd_Zoom!", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                        Int32 SpdctrlNum = Convert.ToInt32(text_Spdctrl.Text);

                        // Maps 0..zoom proportionally onto 0..byQ8. A zoom limit of 0 makes this
                        // conversion throw, and the catch reports it.
                        Int32 iSpdCtrl = Convert.ToByte(SpdctrlNum * byQ8 / iSelItemValue);

                        //QCommon1 update motor param:
                        m_sMotorParamCfg.m_sUserStatusInfoCfg.iSpdCtrl = iSpdCtrl;
                        slider_Spdctrl.Value = iSpdCtrl;
                        text_Spdctrl.Text = Convert.ToString(HandleSpdctrlDisplay(strSelItem, iSpdCtrl));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("ERROR:" + ex.Message);
            }
        }

        /// <summary>
        /// Generate and save generic bin file for Q-Common1 tool or efuse burning-recorder
        /// </summary>
        private void btn_Generate_Click(object sender, RoutedEventArgs e)
        {
            AllInputFiledLostFocus();
            isTestBuildEFuse = false;
            // byVersion is fixed at 7, so the FA1601 file name below is always the one used.
            byte byVersion = 7;                     //7 for FA1601
            // The yyyyMMdd_HHmmss timestamp gives each generate its own file under UserConfigFile
            // in the current directory, unless two generates fall within the same second.
            string strBinFileName = string.Format("{0:yyyyMMdd_HHmmss}", DateTime.Now);
            if (byVersion == 7)
            {
                strBinFileName = Environment.CurrentDirectory + "\\UserConfigFile\\FA1601_" + strBinFileName + ".bin";
            }
            m_strWriteBinFile = strBinFileName;
            textBox_CodeFile.Text = m_strWriteBinFile;
            byte byDebugMode = 0;   //normal mode
            int iRet = 0;

            // Cleared before CreateDebugOrDwnFile so that no bits from an earlier generate or an
            // earlier image carry into this one.
            System.Array.Clear(m_byWEfuseBitArr, 0, m_byWEfuseBitArr.Length);
            iRet = this.CreateDebugOrDwnFile(byDebugMode);
            
            // Any nonzero result from CreateDebugOrDwnFile counts as failure, and no file is
            // written.
            if (iRet != 0)
            {
                MessageBox.Show("create bin file failed..", "Warring");
                return;
            }

            int i = 0;
            byte byStartMemP = 48;
            byte byValidLen = 11;
            byte byPadNum = 1;
            UInt16 wCrc;
            UInt16 u16InitVal0 = CRC_SEED;

            // m_byEfuseArr is the byte staging area. Byte 0 gets the flag from address 134, and
            // bytes 1..11 get the first eleven sPreReg values.
            for (i = 0; i < m_byEfuseArr.Length; i++)
                m_byEfuseArr[i] = 0;


            // Searches for register address 134 and keeps only bit 0x08 of its value, unshifted,
            // so byte 0 is either 0 or 8. If the address is absent, byte 0 stays 0.
            for (i = 0; i < 1024; i++)
            {
                if (sPreReg.adwRegAdd[i] == 134)
                {
                    m_byEfuseArr[0] = (byte)(sPreReg.adwRegVal[i] & 0x08);
                    break;
                }
            }

            for (i = 0; i < byValidLen; i++)
            {
                m_byEfuseArr[i + byPadNum] = (byte)sPreReg.adwRegVal[i];
            }

            // Now 12, so that the pad byte is counted in the conversion.
            byValidLen += byPadNum;

            wCrc = 0;

            // Spreads the 12 staged bytes into 96 one-bit entries at 48..143, least significant
            // bit first. A byte 0 of 8 sets only entry 51.
            ConvertRegByte2MtpBitBuf(byValidLen, byStartMemP, m_byEfuseArr);

            {
                // The CRC covers entries 56..139: all bits of staged bytes 1..10 plus the low four
                // bits of byte 11. The flag entries 48..55 are left out.
                byStartMemP = 56;
                UInt16 wLen = 84;
                wCrc = crc16(m_byWEfuseBitArr, byStartMemP, wLen, u16InitVal0);
            }
            string strCrcRslt = string.Format("0x{0:X4}", wCrc);
            OutputDebugString(strCrcRslt);
            string strCodeFile = textBox_CodeFile.Text;
            // The path box was just set above, so the label is filled on this path.
            if (strCodeFile.Length > 0)
                label_SrcCrc.Content = strCrcRslt;

            bool bWriteFlag = true;
            String sPath = m_strWriteBinFile;

            // Saves the whole bit array, one file byte per entry, not just the packed range. A
            // nonzero result ends the method before the address, timer and mode are updated.
            iRet = WriteEfuse2Bin(bWriteFlag, m_byWEfuseBitArr, sPath);
            if (iRet != 0)
                return;

            {
                byStartMemP = 0x85;
                // Builds the shown I2C address from entries 134 and 133, which are bits 6 and 5 of
                // staged byte 10 (sPreReg value index 9). With both set it is (1 << 1) + 1 + 48 =
                // 51, shown as 0x33, so the range is 0x30..0x33.
                byte byI2cAddr = (byte)((m_byWEfuseBitArr[byStartMemP + 1] << 1) + m_byWEfuseBitArr[byStartMemP] + 48);
                strCrcRslt = string.Format("0x{0:X2}", byI2cAddr);
                label_Bin_I2CAddr.Content = strCrcRslt;
            }
            // Once running, the timer makes Downloadtimer_Tick repaint the PASS/FAIL indicator
            // from m_wDownloadFlag.
            Downloadtimer.Start();

            // Mode 1 makes btn_WriteEfuse_Click burn m_byWEfuseBitArr instead of the opened-file
            // buffer.
            m_byWriteBufSrcMode = 1;

            bcfgValue = 0;
            // bcfgValue counts the set entries in 48..55. These come only from staged byte 0, so
            // it is nonzero exactly when address 134 was found with bit 0x08 set.
            for (i = 48; i < 56; i++)
            {
                bcfgValue += m_byWEfuseBitArr[i];
            }
            if (bcfgValue != 0)
            {
                label_write_ext_hall.Content = "Bin Will Write External Hall!";
            }
            else
            {
                label_write_ext_hall.Content = "";
            }

            if (checkBox_SimulateComm.IsChecked == true)
            {
                LogWriteDataToTxt();
            }
        }

        /// <summary>
        /// Download bin to eeprom: Burning to chip when window comes up
        /// </summary>
        private void btn_WriteEfuse_Click(object sender, RoutedEventArgs e)
        {
            // A disabled ReadID button is taken as the sign that no device is connected.
            if (btn_ReadID.IsEnabled == false)
            {
                MessageBox.Show("please connect device...", "Warning", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                return;
            }

            // An empty path box means neither generate nor open has succeeded, so there is no
            // image to burn.
            string strCodeFile = textBox_CodeFile.Text;
            if (strCodeFile.Length == 0)
            {
                MessageBox.Show("code file is empty, please generate or open first.");
                return;
            }


            int iRet = 0;
            // Reading is suspended and the motor stopped before any bus traffic. Each early return
            // below calls RestoreReadThread, while the successful path ends in EntryI2c.
            SurspendReadThread();
            iRet = StopMotorFlow();
            if (iRet != 0)
            {
                RestoreReadThread();
                return;
            }
            ClearWriteEfuseStatus();

            m_wDownloadFlag = 0;
            // The bar is rebuilt in a fixed order: 0 Device, 1 status, 2 elapsed label, 3 elapsed
            // time, 4 ellipse, 5 message, 6 progress bar. Later code fetches items 3 and 6 by
            // index, so adding or reordering items breaks those casts.
            statusBar1.Items.Clear();

            TextBlock t_Device = new TextBlock();
            t_Device.Text = "Device:";   // 写入状态栏
            t_Device.Width = 50;
            t_Device.HorizontalAlignment = HorizontalAlignment.Left;
            this.statusBar1.Items.Add(t_Device);
            TextBlock t_D_Status = new TextBlock();
            t_D_Status.Text = "downloading...";   // 写入状态栏
            t_D_Status.Width = 80;
            t_D_Status.HorizontalAlignment = HorizontalAlignment.Left;
            t_D_Status.VerticalAlignment = VerticalAlignment.Stretch;
            this.statusBar1.Items.Add(t_D_Status);
            TextBlock t_ElapsTime = new TextBlock();
            t_ElapsTime.Text = "Elaps Time:";   // 写入状态栏
            t_ElapsTime.Width = 80;
            this.statusBar1.Items.Add(t_ElapsTime);
            TextBlock t_E_Time = new TextBlock();
            t_E_Time.Text = "00:00:00";   // 写入状态栏
            t_E_Time.Width = 80;
            this.statusBar1.Items.Add(t_E_Time);

            Ellipse t_progressLabel = new Ellipse();
            t_progressLabel.HorizontalAlignment = HorizontalAlignment.Right;
            t_progressLabel.VerticalAlignment = VerticalAlignment.Center;
            t_progressLabel.Width = 12;
            t_progressLabel.Height = 12;
            t_progressLabel.Fill = Brushes.YellowGreen;
            this.statusBar1.Items.Add(t_progressLabel);

            TextBlock t_progressMsg = new TextBlock();
            t_progressMsg.Text = lblMessage.Content.ToString();   // 写入状态栏
            t_progressMsg.Width = 80;
            statusBar1.Items.Add(t_progressMsg);

            ProgressBar progressbar1 = new ProgressBar();
            progressbar1.Width = 480;
            progressbar1.Height = 20;
            Duration duration = new Duration(TimeSpan.FromSeconds(1));
            // Animates the bar to 20% over one second as the first progress step.
            DoubleAnimation doubleanimation1 = new DoubleAnimation(20, duration);
            progressbar1.BeginAnimation(ProgressBar.ValueProperty, doubleanimation1);
            ToolTip pTooltip1 = new ToolTip();
            pTooltip1.Content = "write efs: 20%";
            progressbar1.ToolTip = pTooltip1;
            statusBar1.Items.Add(progressbar1);

            // Start of the elapsed time shown in item 3 after the write.
            dtBeginTime = System.DateTime.Now;

            int i = 0;
            int devIndex = 0;
            int ii = 0;
            // Used as a command block, as the indexing below shows. adwRegAdd[0] holds the start
            // address and adwRegVal[0] the entry count, with data from adwRegVal[1] on, so chip
            // entry n sits at adwRegVal[n + 1].
            DllInterface.S_PreReg sSrcRegInfo;
            sSrcRegInfo = new DllInterface.S_PreReg();
            sSrcRegInfo.adwRegAdd = new uint[DllInterface.MAX_REG_NUM];
            sSrcRegInfo.adwRegVal = new uint[DllInterface.MAX_REG_NUM];
            // This register write goes over external I2C with 8-bit access, before the access mode
            // is switched for the e-fuse commands.
            sPreCcfgReg.byRegisterNum = 1;
            sPreCcfgReg.adwRegAdd[0] = 0x04;
            sPreCcfgReg.adwRegVal[0] = 0x01;            //device work mode =1:efuse record;  0:flash-recorder

            byte byAccType = (byte)DllInterface.E_OptMem.eOPTI2C08B;
            byte byOptType = (byte)DllInterface.E_OptBus.eOPTEXTI2C;
            bool bRslt = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);

            iRet = DllInterface.DLL_FT8215CmdPassThrough(1, ref sPreCcfgReg);
            if (iRet != 0)
            {
                MessageBox.Show("Write Register Failed!");
                statusBar1.Items.Remove(progressbar1);
                RestoreReadThread();
                return;
            }

            bool bIntern = false;
            {
                // Access and operation type 5 are used for reading, while 133 is set later before
                // each write. A failed SetOptType returns at once.
                byAccType = 5;
                byOptType = 5;
                bRslt = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                if (!bRslt)
                {
                    iRet = 2;
                    RestoreReadThread();
                    return;
                }
                // Reads entries 0..139 in one command, so they land in adwRegVal[1..140].
                byte dwRegNum = 140;
                sSrcRegInfo.adwRegAdd[0] = 0;
                sSrcRegInfo.adwRegVal[0] = dwRegNum;
                iRet = DllInterface.DLL_FT8215CmdPassThrough(0, ref sSrcRegInfo);
                if (iRet != 0)
                {
                    MessageBox.Show("read cflash1 Fail...");
                    statusBar1.Items.Remove(progressbar1);
                    RestoreReadThread();
                    return;
                }

                // adwRegVal[52] is chip entry 51, the single bit that a staged byte 0 of 8 sets.
                // Any value other than 1 leaves bIntern true, meaning that bit is still unburned.
                byte hall_flag = (byte)sSrcRegInfo.adwRegVal[52];
                if (hall_flag != 0x01)
                {
                    bIntern = true;
                    label_ext_hall.Content = "External Hall Is Usable!";
                }
                else
                {
                    label_ext_hall.Content = "External Hall Is Used!";
                }
                // Sums chip entries 56..139 as bytes; zero means the first 84-entry region is
                // blank.
                Int32 iTmp = 0;
                for (i = 56; i < dwRegNum; i++)
                {
                    iTmp += (byte)sSrcRegInfo.adwRegVal[i + 1];
                }

                // Compares those 84 chip entries with entries 56..139 of the buffer chosen by
                // m_byWriteBufSrcMode, stopping at the first difference.
                bool bIsSame = true;
                for (i = 0; i < 84; i++)
                {
                    if (m_byWriteBufSrcMode == 2)
                    {
                        if (m_byREfuseBitArr[i + 56] != sSrcRegInfo.adwRegVal[i + 57])
                        {
                            bIsSame = false;
                            break;
                        }
                    }
                    else
                    {
                        if (m_byWEfuseBitArr[i + 56] != sSrcRegInfo.adwRegVal[i + 57])
                        {
                            bIsSame = false;
                            break;
                        }
                    }
                }
                // A filled, identical first region ends the write unless a hall bit still has to
                // be added (bcfgValue nonzero and entry 51 unburned). In that case iTmp is
                // nonzero, so control goes to the second-region branch.
                if (iTmp != 0 && bIsSame == true)
                {
                    if (bcfgValue == 0 || bIntern == false)
                    {
                        statusBar1.Items.Remove(progressbar1);
                        MessageBox.Show("Using The Same Bin File, Nothing Changed.");
                        RestoreReadThread();
                        return;
                    }
                }

                // Item 6 is the progress bar added above; it is moved to 60%.
                ProgressBar p1 = (ProgressBar)statusBar1.Items.GetItemAt(6);
                Duration dd1 = new Duration(TimeSpan.FromSeconds(1));
                DoubleAnimation dda1 = new DoubleAnimation(60, dd1);
                p1.BeginAnimation(ProgressBar.ValueProperty, dda1);
                ToolTip pTooltip2 = new ToolTip();
                pTooltip2.Content = "writing efs:60%";
                p1.ToolTip = pTooltip2;
                statusBar1.Items.Refresh();

                // A blank first region is burned here after confirmation; otherwise the code
                // checks the second region at 140..223.
                if (iTmp == 0)
                {
                    if (MessageBox.Show("Please Confirm The First Burning!", "Warring", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                    {
                        statusBar1.Items.Remove(progressbar1);
                        RestoreReadThread();
                        return;
                    }
                    byOptType = 133;
                    byAccType = 5;
                    bRslt = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                    if (!bRslt)
                    {
                        iRet = 2;
                        RestoreReadThread();
                        return;
                    }
                    byte dwStartAdd = 0;
                    byte dwLoadOffset = 0;
                    // When the hall bit must be added, the write starts at entry 48 and spans 92
                    // entries. The 8 flag entries fill adwRegVal[1..8], and offset 8 puts the 84
                    // data entries at adwRegVal[9..92], covering 48..139 without a gap.
                    if (bIntern && bcfgValue != 0)
                    {
                        dwLoadOffset = 8;
                        dwRegNum = 92;

                        dwStartAdd = 48;
                        for (i = 48; i < 56; i++)
                        {
                            if (m_byWriteBufSrcMode == 2)
                                sSrcRegInfo.adwRegVal[i + 1 - dwStartAdd] = m_byREfuseBitArr[i];
                            else
                                sSrcRegInfo.adwRegVal[i + 1 - dwStartAdd] = m_byWEfuseBitArr[i];
                        }
                    }
                    else
                    {
                        // Without a hall bit, only the 84 data entries are written from address
                        // 56.
                        dwRegNum = 84;
                        dwStartAdd = 56;
                    }

                    sSrcRegInfo.adwRegAdd[0] = dwStartAdd;
                    sSrcRegInfo.adwRegVal[0] = dwRegNum;

                    // The header already holds the write count, so these variables are reused as
                    // loop length and source offset: source entries 56..139 follow the load
                    // offset.
                    dwRegNum = 84;
                    dwStartAdd = 56;
                    if (m_byWriteBufSrcMode == 1)
                    {
                        for (i = 0; i < dwRegNum; i++)
                            sSrcRegInfo.adwRegVal[dwLoadOffset + 1 + i] = m_byWEfuseBitArr[i + dwStartAdd];
                    }
                    else if (m_byWriteBufSrcMode == 2)
                    {
                        for (i = 0; i < dwRegNum; i++)
                            sSrcRegInfo.adwRegVal[dwLoadOffset + 1 + i] = m_byREfuseBitArr[i + dwStartAdd];
                    }
                    // Command 1 writes. On failure the fail count rises, m_wDownloadFlag 2 makes
                    // the timer show FAIL, and the total is updated.
                    iRet = DllInterface.DLL_FT8215CmdPassThrough(1, ref sSrcRegInfo);    //Challenge efuse
                    if (iRet != 0)
                    {
                        m_dwFailCnt++;
                        textBox_FailedCnt.Text = m_dwFailCnt.ToString();
                        m_wDownloadFlag = 2;
                        MessageBox.Show("write cflash1 Fail...");
                        statusBar1.Items.Remove(progressbar1);
                        m_dwTotalCnt = m_dwPassCnt + m_dwFailCnt;
                        textBox_TotalCnt.Text = m_dwTotalCnt.ToString();
                        RestoreReadThread();
                        return;
                    }
                    // Flag 1 makes the next timer tick show PASS.
                    m_dwPassCnt++;
                    m_wDownloadFlag = 1;
                    textBox_PassedCnt.Text = m_dwPassCnt.ToString();
                }
                else
                {
                    byAccType = 5;
                    byOptType = 5;
                    bRslt = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                    if (!bRslt)
                    {
                        iRet = 2;
                        RestoreReadThread();
                        return;
                    }
                    // Reads entries 0..223 so that the second region 140..223 appears at
                    // adwRegVal[141..224].
                    dwRegNum = 224;
                    sSrcRegInfo.adwRegAdd[0] = 0;
                    sSrcRegInfo.adwRegVal[0] = dwRegNum;
                    iRet = DllInterface.DLL_FT8215CmdPassThrough(0, ref sSrcRegInfo);
                    if (iRet != 0)
                    {
                        MessageBox.Show("read cflash2 Fail...");
                        statusBar1.Items.Remove(progressbar1);
                        RestoreReadThread();
                        return;
                    }

                    // Sums chip entries 140..223; zero means the second region is blank.
                    Int32 iTmp1 = 0;
                    for (i = 140; i < dwRegNum; i++)
                    {
                        iTmp1 += (byte)sSrcRegInfo.adwRegVal[i + 1];
                    }
                    bIsSame = true;
                    // The second region is checked against the same source entries 56..139 as the
                    // first.
                    for (i = 0; i < 84; i++)
                    {
                        if (m_byWriteBufSrcMode == 2)
                        {
                            if (m_byREfuseBitArr[i + 56] != sSrcRegInfo.adwRegVal[i + 141])
                            {
                                bIsSame = false;
                                break;
                            }
                        }
                        else
                        {
                            if (m_byWEfuseBitArr[i + 56] != sSrcRegInfo.adwRegVal[i + 141])
                            {
                                bIsSame = false;
                                break;
                            }
                        }
                    }
                    // Unlike the first-region check, an identical second region ends the write
                    // whatever the hall state.
                    if (iTmp1 != 0 && bIsSame == true)
                    {
                        statusBar1.Items.Remove(progressbar1);
                        MessageBox.Show("Using The Same Bin File, Nothing Changed.");
                        RestoreReadThread();
                        return;
                    }
                    if (iTmp1 == 0)
                    {
                        if (MessageBox.Show("Please Confirm The Second Burning!", "Warring", MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                        {
                            statusBar1.Items.Remove(progressbar1);
                            RestoreReadThread();
                            return;
                        }
                        byOptType = 133;
                        byAccType = 5;
                        bRslt = DllInterface.DLL_GPLB32SetOptType(byOptType, byAccType);
                        if (!bRslt)
                        {
                            iRet = 2;
                            RestoreReadThread();
                            return;
                        }
                        // Normally the same 84 source entries 56..139 are written to chip address
                        // 140.
                        byte dwLoadAddr = 56;
                        byte dwWriteAddr = 140;
                        byte dwLoadOffset = 0;
                        dwRegNum = 84;
                        // With a hall bit to add, the write starts at 48 and spans 176 entries: 8
                        // flag entries at adwRegVal[1..8] and zeros for 56..139 at
                        // adwRegVal[9..92]. The last pass of that loop leaves dwLoadOffset at 139
                        // + 1 - 48 = 92, so the 84 data entries fill adwRegVal[93..176], which is
                        // chip 140..223.
                        if (bIntern && bcfgValue != 0)
                        {
                            dwWriteAddr = 48;
                            dwRegNum = 176;
                            dwLoadOffset = 0;
                            for (i = 48; i < 140; i++)
                            {
                                if (i < 56)
                                {
                                    if (m_byWriteBufSrcMode == 2)
                                        sSrcRegInfo.adwRegVal[i + 1 - 48] = m_byREfuseBitArr[i];
                                    else
                                        sSrcRegInfo.adwRegVal[i + 1 - 48] = m_byWEfuseBitArr[i];
                                }
                                else
                                {
                                    sSrcRegInfo.adwRegVal[i + 1 - 48] = 0x00;
                                    dwLoadOffset = (byte)(i + 1 - 48);
                                }
                            }
                        }
                        sSrcRegInfo.adwRegAdd[0] = dwWriteAddr;
                        sSrcRegInfo.adwRegVal[0] = dwRegNum;
                        // The header keeps 176 or 84; dwRegNum is reused as the copy length.
                        dwRegNum = 84;
                        if (m_byWriteBufSrcMode == 1)
                        {
                            for (i = 0; i < dwRegNum; i++)
                                sSrcRegInfo.adwRegVal[dwLoadOffset + 1 + i] = m_byWEfuseBitArr[i + dwLoadAddr];
                        }
                        else if (m_byWriteBufSrcMode == 2)
                        {
                            for (i = 0; i < dwRegNum; i++)
                                sSrcRegInfo.adwRegVal[dwLoadOffset + 1 + i] = m_byREfuseBitArr[i + dwLoadAddr];
                        }
                        iRet = DllInterface.DLL_FT8215CmdPassThrough(1, ref sSrcRegInfo);    //Challenge efuse
                        if (iRet != 0)
                        {
                            m_dwFailCnt++;
                            textBox_FailedCnt.Text = m_dwFailCnt.ToString();
                            m_wDownloadFlag = 2;
                            MessageBox.Show("write cflash2 Fail...");
                            statusBar1.Items.Remove(progressbar1);
                            m_dwTotalCnt = m_dwPassCnt + m_dwFailCnt;
                            textBox_TotalCnt.Text = m_dwTotalCnt.ToString();
                            RestoreReadThread();
                            return;
                        }
                        m_dwPassCnt++;
                        m_wDownloadFlag = 1;
                        textBox_PassedCnt.Text = m_dwPassCnt.ToString();
                    }
                    else
                    {
                        // Both regions already hold data that differs from the buffer, so no blank
                        // region is left to burn.
                        statusBar1.Items.Remove(progressbar1);
                        MessageBox.Show("This chip can not be programmed!");
                        RestoreReadThread();
                        return;
                    }
                }
            }

            System.Threading.Thread.Sleep(10);

            TimeSpan ts;
            string sTmprslt;
            string sRslt;
            TextBlock t_ElapsTime1;
            dtEndTime = System.DateTime.Now;
            ts = dtEndTime.Subtract(dtBeginTime);
            sTmprslt = ts.ToString();  //计算耗费时间
            // TimeSpan's default text is hh:mm:ss followed by seven fraction digits. Keeping 11
            // characters leaves hundredths, so 00:00:01.2345678 becomes 00:00:01.23.
            sRslt = sTmprslt.Substring(0, 11);

            // Item 3 is the elapsed-time text block.
            t_ElapsTime1 = (TextBlock)statusBar1.Items.GetItemAt(3);
            t_ElapsTime1.Text = sRslt;
            statusBar1.Items.Refresh();

            //update Progress Bar to 100%
            ProgressBar p2 = (ProgressBar)statusBar1.Items.GetItemAt(6);
            Duration dd2 = new Duration(TimeSpan.FromSeconds(1));
            DoubleAnimation dda2 = new DoubleAnimation(100, dd2);
            p2.BeginAnimation(ProgressBar.ValueProperty, dda2);
            ToolTip pTooltip3 = new ToolTip();
            pTooltip3.Content = "downloading:100%";
            p2.ToolTip = pTooltip3;
            statusBar1.Items.Refresh();

            // The total is recomputed from pass and fail counts so that it matches both text
            // boxes.
            m_dwTotalCnt = m_dwPassCnt + m_dwFailCnt;
            textBox_TotalCnt.Text = m_dwTotalCnt.ToString();

            // On success EntryI2c is called here in place of RestoreReadThread.
            EntryI2c();
        }

        //Input bin file to open, get all the payload-data from file.
        private void btn_Open_Click(object sender, RoutedEventArgs e)
        {
            int iTmp = 0;
            Microsoft.Win32.OpenFileDialog openDlg = new Microsoft.Win32.OpenFileDialog();
            openDlg.InitialDirectory = Environment.CurrentDirectory + "\\UserConfigFile";
            openDlg.Filter = "Bin files(*.Bin,*.bin)|*.Bin;*.bin|All files (*.*)|*.*";
            openDlg.FilterIndex = 1;
            openDlg.RestoreDirectory = true;
            bool? flag = true;
            string strTmp;

            // ShowDialog returns a nullable bool, and only true loads the file. Cancelling leaves
            // both buffers and the mode as they were.
            if (openDlg.ShowDialog() == flag)
            {
                strTmp = openDlg.FileName;
                DoOpenOperation(strTmp);
            }
            // Recomputed after the dialog so the hall label reflects whichever buffer the write
            // button will burn.
            bcfgValue = 0;
            for (iTmp = 48; iTmp < 56; iTmp++ )
            {
                // 取消或打开失败时仍按当前要写入的缓冲区计算
                bcfgValue += (m_byWriteBufSrcMode == 2) ? m_byREfuseBitArr[iTmp] : m_byWEfuseBitArr[iTmp];
            }
            if (bcfgValue != 0)
            {
                label_write_ext_hall.Content = "Bin Will Write External Hall!";
            }
            else
            {
                label_write_ext_hall.Content = "";
            }
        }

        private void checkBox_EnableWritingMode_Click(object sender, RoutedEventArgs e)
        {

        }

        private void textBox_PassedCnt_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void textBox_FailedCnt_LostFocus(object sender, RoutedEventArgs e)
        {

        }

        private void textBox_PassedCnt_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void textBox_FailedCnt_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// byDebugMode is not forwarded. The result of InitParamBeforeDebug is returned unchanged,
        /// and btn_Generate_Click treats any nonzero value as failure.
        /// </summary>
        int CreateDebugOrDwnFile(byte byDebugMode)
        {
            return this.InitParamBeforeDebug();
        }

        




        /// <summary>
        /// Bitwise CRC-16, most significant bit first, seeded with u16shift and using POLY16, with
        /// no reflection and no final XOR. It reads length bytes from buf[wStartAddr] on. Every
        /// eighth step loads the next byte into the high half of tmp, and on each step the top bit
        /// of data XOR tmp decides whether the shifted register takes the polynomial. Each one-bit
        /// entry here feeds eight input bits, seven zeros then the bit, so 84 entries take 672
        /// steps.
        /// </summary>
        UInt16 crc16(byte[] buf, UInt16 wStartAddr, UInt16 length, UInt16 u16shift)
        {
            UInt16 data;
            UInt16 tmp = 0;
            UInt16 flag;
            int i = wStartAddr;
            data = u16shift;
            for (int j = 0; j < length * 8; j++)
            {
                if (j % 8 == 0) tmp = (UInt16)(buf[i++] << 8);
                flag = (UInt16)(data ^ tmp);
                data <<= 1;
                tmp <<= 1;
                if ((flag & 0x8000) != 0) data ^= POLY16;
            }
            return data;
        }




        /// <summary>
        /// Same expansion as the overload below, except that it reads the low eight bits of each
        /// psPreReg.adwRegVal entry and always starts at entry 48. byByteNum values yield byByteNum
        /// * 8 entries, and 0 is always returned.
        /// </summary>
        int ConvertRegByte2MtpBitBuf(byte byByteNum, DllInterface.S_PreReg psPreReg)
        {
            int i = 0;
            int j = 0;
            int k = 0;
            byte byStartMemP = 48;

            for (i = 0; i < byByteNum; i++)
            {
                j = i * 8;
                for (k = 0; k < 8; k++)
                {
                    m_byWEfuseBitArr[byStartMemP + j + k] = (byte)((psPreReg.adwRegVal[i] >> k) & 1);
                }
            }

            return 0;
        }

        /// <summary>
        /// Expands byByteNum bytes of psPreReg into m_byWEfuseBitArr from bStartAddr, one 0/1 entry
        /// per bit, least significant bit first. Byte i lands in entries bStartAddr + 8i through
        /// bStartAddr + 8i + 7, so 0x08 at i = 0 with start 48 sets entry 51 and clears 48..50 and
        /// 52..55. All eight entries are overwritten either way, and 0 is always returned.
        /// </summary>
        int ConvertRegByte2MtpBitBuf(byte byByteNum, byte bStartAddr, byte[] psPreReg)
        {
            int i = 0;
            int j = 0;
            int k = 0;
            byte byStartMemP = bStartAddr;

            for (i = 0; i < byByteNum; i++)
            {
                j = i * 8;
                for (k = 0; k < 8; k++)
                {
                    m_byWEfuseBitArr[byStartMemP + j + k] = (byte)((psPreReg[i] >> k) & 1);
                }
            }

            return 0;
        }

        /// <summary>
        /// Fills six check entries for each 22-entry block of one-bit entries, starting at entry
        /// 128. Entries 0..15 of a block are data, and 16..21 receive XOR parities of fixed data
        /// subsets; 18 and 19 are inverted by the ~ before masking to one bit. i32Len counts
        /// entries from 128, so 44 covers the blocks at 128 and 150. The buffer is changed in
        /// place, and 0 is always returned.
        /// </summary>
        ushort calcECC(byte[] dwBuf, ushort i32Len)
        {
            byte byStart = 128;
            for (int i = byStart; i < i32Len + byStart; i += 22)
            {
                dwBuf[(16 + i)] = (byte)((dwBuf[(1 + i)] ^ dwBuf[(2 + i)] ^ dwBuf[(3 + i)] ^ dwBuf[(5 + i)] ^ dwBuf[(8 + i)] ^ dwBuf[(9 + i)] ^ dwBuf[(11 + i)] ^ dwBuf[(14 + i)]) & 1);
                dwBuf[(17 + i)] = (byte)((dwBuf[(0 + i)] ^ dwBuf[(1 + i)] ^ dwBuf[(2 + i)] ^ dwBuf[(4 + i)] ^ dwBuf[(6 + i)] ^ dwBuf[(8 + i)] ^ dwBuf[(10 + i)] ^ dwBuf[(12 + i)]) & 1);
                dwBuf[(18 + i)] = (byte)(~(dwBuf[(0 + i)] ^ dwBuf[(3 + i)] ^ dwBuf[(4 + i)] ^ dwBuf[(7 + i)] ^ dwBuf[(9 + i)] ^ dwBuf[(10 + i)] ^ dwBuf[(13 + i)] ^ dwBuf[(15 + i)]) & 1);
                dwBuf[(19 + i)] = (byte)(~(dwBuf[(0 + i)] ^ dwBuf[(1 + i)] ^ dwBuf[(5 + i)] ^ dwBuf[(6 + i)] ^ dwBuf[(7 + i)] ^ dwBuf[(11 + i)] ^ dwBuf[(12 + i)] ^ dwBuf[(13 + i)]) & 1);
                dwBuf[(20 + i)] = (byte)((dwBuf[(2 + i)] ^ dwBuf[(3 + i)] ^ dwBuf[(4 + i)] ^ dwBuf[(5 + i)] ^ dwBuf[(6 + i)] ^ dwBuf[(7 + i)] ^ dwBuf[(14 + i)] ^ dwBuf[(15 + i)]) & 1);
                dwBuf[(21 + i)] = (byte)((dwBuf[(8 + i)] ^ dwBuf[(9 + i)] ^ dwBuf[(10 + i)] ^ dwBuf[(11 + i)] ^ dwBuf[(12 + i)] ^ dwBuf[(13 + i)] ^ dwBuf[(14 + i)] ^ dwBuf[(15 + i)]) & 1);
            }
            return 0;
        }

        /// <summary>
        /// bWriteFlag picks the direction: true writes the whole buffer to the file, false reads
        /// the file into the buffer. The result is 0 on success, 1 on an exception or a null
        /// buffer, and 2 when a file to read has the wrong length.
        /// </summary>
        int WriteEfuse2Bin(bool bWriteFlag, byte[] pbyDataBuf, string strFilePath)
        {
            int iRet = 0;
            if (bWriteFlag)
            {
                FileStream fs = null;
                try
                {
                    fs = new FileStream(strFilePath, FileMode.OpenOrCreate);
                    BinaryWriter bw = new BinaryWriter(fs);

                    if (pbyDataBuf == null)
                    {
                        MessageBox.Show("write buffer invalid.");
                        fs.Close();
                        return 1;
                    }
                    bw.Write(pbyDataBuf);

                    bw.Close();
                    fs.Close();
                    iRet = 0;
                }
                catch (Exception e)
                {
                    if (fs != null)
                        fs.Close();
                    MessageBox.Show(e.Message);
                    iRet = 1;
                }
            }
            else
            {
                FileStream fs;
                try
                {
                    fs = new FileStream(strFilePath, FileMode.Open);
                    BinaryReader br = new BinaryReader(fs);
                    // Only a file exactly MAX_EFUSE_NUM bytes long is read. Any other length
                    // leaves the buffer untouched and returns 2.
                    if (fs.Length == DllInterface.MAX_EFUSE_NUM)
                    {
                        br.Read(pbyDataBuf, 0, (int)fs.Length);
                        iRet = 0;
                    }
                    else
                        iRet = 2;

                    br.Close();
                    fs.Close();
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                    iRet = 1;
                }
            }
            return iRet;
        }

        /// <summary>
        /// Repaints the verify indicator on every tick. Flag 0, set when a write starts, leaves it
        /// unchanged; 1 paints it green with PASS and 2 paints it red with FAIL.
        /// </summary>
        private void Downloadtimer_Tick(object sender, EventArgs e)
        {
            if (m_wDownloadFlag == 1)
            {
                OutputDebugString("1");
                System.Windows.Media.Color color = System.Windows.Media.Color.FromRgb(0, 255, 0);
                System.Windows.Media.Brush brush = new SolidColorBrush(color);
                ellipse_Verify.Fill = brush;
                label_VerifyStatus.Content = "PASS";
            }
            else if (m_wDownloadFlag == 2)
            {
                OutputDebugString("2");
                ellipse_Verify.Fill = Brushes.Red;
                label_VerifyStatus.Content = "FAIL";
            }
        }

        /// <summary>
        /// Loads a saved image into m_byREfuseBitArr, shows its CRC and I2C address the same way
        /// generate does, then switches the write source to that buffer. It returns 0 in every
        /// case, so callers cannot tell success from failure by the result.
        /// </summary>
        int DoOpenOperation(string sPath)
        {
            UInt16 wCrc = 0;
            int iRet = 0;

            // On an exception WriteEfuse2Bin has already shown the message and returned 1. Nothing
            // below runs, so the path, labels and mode stay as before.
            iRet = WriteEfuse2Bin(false, m_byREfuseBitArr, sPath);
            if (iRet == 0)
            {
                textBox_CodeFile.Text = sPath;
                textBox_CodeFile.ToolTip = sPath;
                m_strWriteBinFile = sPath;

                byte byVersion = 7;      //7 for FA1601
                byte byStartMemP;
                UInt16 wLen;
                UInt16 u16InitVal0 = CRC_SEED;

                if (byVersion == 7)
                {
                    // Same 84-entry CRC range and address bits as generate, so a file saved there
                    // and reopened here should show the same CRC and address.
                    byStartMemP = 56;
                    wLen = 84;
                    wCrc = crc16(m_byREfuseBitArr, byStartMemP, wLen, u16InitVal0);

                    byStartMemP = 0x85;
                    byte byI2cAddr = (byte)((m_byREfuseBitArr[byStartMemP + 1] << 1) + m_byREfuseBitArr[byStartMemP] + 48);
                    label_Bin_I2CAddr.Content = string.Format("0x{0:X2}", byI2cAddr);
                }
                string strCrcRslt = string.Format("0x{0:X4}", wCrc);
                label_SrcCrc.Content = strCrcRslt;

                // Mode 2 makes the write button burn the opened buffer instead of the generated
                // one.
                m_byWriteBufSrcMode = 2;
                Downloadtimer.Start();
            }
            else if (iRet == 2)
            {
                // On a wrong-length file the timer is stopped, so the indicator no longer
                // refreshes. The buffer, path and mode keep their previous values.
                Downloadtimer.Stop();

                MessageBox.Show("invalid file length.");
                return 0;
            }

            return 0;
        }
    }
}
